/*
 * Plain data holder with two public, mutable string fields and no logic.
 */
namespace Elravex.Hotfix{
    public class DownloadPackage {
        public string updateUrl;
        public string build;
    }
}
