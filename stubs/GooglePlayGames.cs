// Stand-in for the Google Play Games plug-in, a sign-in service: only the namespaces that
// RankingButton's using lines name.
namespace GooglePlayGames
{
    public class PlayGamesPlatform { }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration { }
}
