namespace CyvaTec
{
    /// <summary>
    /// Buffer sizes and parameter keys shared with the native licensing library.
    /// </summary>
    public static class LicenseConstants
    {
        public const int LIC_MAX_STR_KEY_LEN = 256;
        public const int LIC_MAX_STR_VAL_LEN = 4096;

        public const string Key_LicenseServer = "licenseServer";
        public const string Key_PingServer = "pingServer";
        public const string Key_LogFilePath = "logFilePath";
        public const string Key_LogFlags = "logFlags";
    }
}
