// Stand-in for Google Play Games for Unity (GooglePlayGames, GooglePlayGames.BasicApi; absent here): the platform
// initializes and activates at once; sign-in and scores go through UnityEngine.Social.
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        // The default configuration asks for nothing the stand-in keeps.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            return new PlayGamesPlatform();
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
