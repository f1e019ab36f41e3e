// Stand-in for the Google Play Games plugin's SavedGameMetadataUpdate and its Builder.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public class SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        /// <summary>
        /// No cover image can be set, unlike the plugin's builder.
        /// </summary>
        public class Builder
        {
            private string description;
            private TimeSpan? playedTime;

            public Builder WithUpdatedDescription(string description)
            {
                this.description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                this.playedTime = playedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { UpdatedDescription = description, UpdatedPlayedTime = playedTime };
            }
        }
    }
}
