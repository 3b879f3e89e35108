namespace Zenmezo.Installer.UI.Events;

/// <summary>
/// Sent over the IMessenger; it carries no data.
/// </summary>
public class CloseInstallerRequestedEvent
{
}
