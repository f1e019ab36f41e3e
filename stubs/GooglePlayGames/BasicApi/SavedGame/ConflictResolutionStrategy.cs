// Stand-in for the Google Play Games plugin's ConflictResolutionStrategy (which version wins a conflict).
namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime = 1,
    }
}
