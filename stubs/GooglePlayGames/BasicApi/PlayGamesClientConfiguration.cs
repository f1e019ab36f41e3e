// Stand-in for the Google Play Games plugin's PlayGamesClientConfiguration and its Builder.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool IsEnablingSavedGames { get; private set; }

        public class Builder
        {
            private bool enableSavedGames;

            public Builder EnableSavedGames()
            {
                enableSavedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                // Only the saved-games flag is carried; the plugin's configuration holds more
                // settings.
                return new PlayGamesClientConfiguration { IsEnablingSavedGames = enableSavedGames };
            }
        }
    }
}
