namespace Zenmezo.Messages
{
    /// <summary>
    /// Sent when a database error reached the main window.
    /// </summary>
    public class UnhandledDatabaseExceptionDetectedMessage
    {
        public bool CloseApplicationOnOk { get; set; }
    }
}
