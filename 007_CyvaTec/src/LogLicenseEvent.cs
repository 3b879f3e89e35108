using System;

namespace CyvaTec
{
    public enum LogLicenseEventType
    {
        Info,
        Warning,
        Error,
    }

    /// <summary>
    /// Handler for the log events LicenseCheck raises around its native calls.
    /// </summary>
    public delegate void LogLicenseEvent(string message, LogLicenseEventType eventType, Exception ex);
}
