// Stand-in for the Google Play Games plugin's PlayGamesPlatform: configuration, activation and the saved-games client.
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        private PlayGamesClientConfiguration configuration;
        private bool isActivated;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public ISavedGameClient SavedGame { get; private set; }

        private PlayGamesPlatform()
        {
            SavedGame = new SavedGameClient();
        }

        /// <summary>
        /// The saved-games client answers Success only after Activate, with a configuration that
        /// enabled saved games.
        /// </summary>
        internal bool IsSavedGamesReady
        {
            get { return isActivated && configuration != null && configuration.IsEnablingSavedGames; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance.configuration = configuration;
        }

        public static PlayGamesPlatform Activate()
        {
            Instance.isActivated = true;
            return Instance;
        }
    }
}
