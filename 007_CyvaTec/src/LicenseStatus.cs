namespace CyvaTec
{
    /// <summary>
    /// Result of a call into the native licensing library. Only Ok comes from the library as a
    /// success; NotChecked means no call has completed, ErrorInternal a request refused before
    /// any native call.
    /// </summary>
    public enum LicenseStatus
    {
        LicenseStatus_Ok = 0,
        LicenseStatus_ErrorInternal = 1,
        LicenseStatus_NotChecked = 2,
    }
}
