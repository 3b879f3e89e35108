using System.Diagnostics;

namespace Zenmezo
{
    /// <summary>
    /// The web addresses the help, donate and support commands open.
    /// </summary>
    public static class PrivacyNoticeFile
    {
        public static string HelpOnlineUrl => "https://privacy.example/help";

        public static string DonateRemainingsUrl => "https://privacy.example/buy";

        public static string LatestReleaseUrl => "https://privacy.example/support";
    }

    /// <summary>
    /// Opens addresses in the user's default browser.
    /// </summary>
    public class ApplicationServices
    {
        public static ApplicationServices Default { get; } = new ApplicationServices();

        public void WebBrowser(string url)
        {
            Process.Start(url);
        }
    }
}
