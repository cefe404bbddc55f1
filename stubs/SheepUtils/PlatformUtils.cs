// Stand-in for SheepUtils' platform calls: no Android store here.
namespace SheepUtils
{
    public static class PlatformUtils
    {
        public static string getAndroidInstallerName() => "";
    }
}
