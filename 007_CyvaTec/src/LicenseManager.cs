namespace CyvaTec
{
    /// <summary>
    /// Entry points for a host program: the licence window and the licence refresh, both over
    /// LicenseCheck.
    /// </summary>
    public static class LicenseManager
    {
        /// <summary>
        /// Shows the licence window with the fields the settings ask for.
        /// </summary>
        public static bool? ShowDialog(ClientSettings.Settings settings)
        {
            return new LicenseManagerWindow(settings).ShowDialog();
        }

        /// <summary>
        /// Checks the licence again; the native library may go online.
        /// </summary>
        public static LicenseStatus UpdateLicenseStatus()
        {
            return UpdateLicenseStatus(false);
        }

        /// <summary>
        /// Checks the licence again, online when forceInternetCheck is set.
        /// </summary>
        public static LicenseStatus UpdateLicenseStatus(bool forceInternetCheck)
        {
            return LicenseCheck.Check(forceInternetCheck, false);
        }
    }
}
