namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries no data; its type alone asks the main window to show the cockpit.
    /// </summary>
    public class OpenCockpitMessage
    {
    }
}
