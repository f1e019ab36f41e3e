// Stand-in for the Google Play Games plugin's SavedGameRequestStatus (the answer of a saved-game call).
namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -4,
    }
}
