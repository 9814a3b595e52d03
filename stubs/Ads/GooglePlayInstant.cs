// Stand-in for Google Play Instant (GooglePlayInstant): the game was not installed from an instant
// app here, so the install intent carries no extras.
namespace GooglePlayInstant
{
    public static class InstallLauncher
    {
        public static string GetPostInstallIntentStringExtra(string name) { return null; }
    }
}
