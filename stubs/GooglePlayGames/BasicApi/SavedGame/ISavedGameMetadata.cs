// Stand-in for the Google Play Games plugin's ISavedGameMetadata (an opened saved-game slot).
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameMetadata
    {
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
    }
}
