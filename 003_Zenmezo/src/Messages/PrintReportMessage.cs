namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries no data; its type alone asks the main window to print the current view.
    /// </summary>
    public class PrintReportMessage
    {
    }
}
