// Stand-in for the Google Play Games plugin's saved-games service: slots kept in memory, callbacks answered at once.
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public class SavedGameClient : ISavedGameClient
    {
        /// <summary>
        /// The cloud slots by file name. A test may put bytes here, e.g. bad ones, or clear it.
        /// </summary>
        public static readonly Dictionary<string, byte[]> slots = new Dictionary<string, byte[]>();

        private class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public string Description { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
        }

        private static SavedGameRequestStatus Status
        {
            get
            {
                // Readiness here depends only on Activate and the configuration; the plugin also
                // needs a signed-in user.
                return PlayGamesPlatform.Instance.IsSavedGamesReady
                    ? SavedGameRequestStatus.Success
                    : SavedGameRequestStatus.AuthenticationError;
            }
        }

        /// <summary>
        /// One slot a file name, so there is never a conflict to resolve; a new slot starts empty.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            SavedGameRequestStatus status = Status;
            if (status != SavedGameRequestStatus.Success)
            {
                completedCallback(status, null);
                return;
            }

            if (!slots.ContainsKey(filename))
            {
                slots.Add(filename, new byte[0]);
            }
            // The metadata returned here has no description and zero play time even for a slot
            // committed before, since only bytes are stored; the plugin returns what was last
            // committed.
            completedCallback(status, new Metadata { Filename = filename });
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            SavedGameRequestStatus status = Status;
            if (status != SavedGameRequestStatus.Success)
            {
                completedCallback(status, null);
                return;
            }

            slots[metadata.Filename] = (byte[])updatedBinaryData.Clone();
            Metadata updated = new Metadata
            {
                Filename = metadata.Filename,
                Description = updateForMetadata.UpdatedDescription ?? metadata.Description,
                TotalTimePlayed = updateForMetadata.UpdatedPlayedTime ?? metadata.TotalTimePlayed,
            };
            completedCallback(status, updated);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameRequestStatus status = Status;
            if (status != SavedGameRequestStatus.Success)
            {
                completedCallback(status, null);
                return;
            }

            completedCallback(status, (byte[])slots[metadata.Filename].Clone());
        }
    }
}
