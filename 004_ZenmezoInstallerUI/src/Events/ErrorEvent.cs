using System;

namespace Zenmezo.Installer.UI.Events;

/// <summary>
/// Sent before the error page is shown, with its text and what retry runs.
/// </summary>
public class ErrorEvent
{
    public ErrorEvent(string errorMessage, Action retryAction)
    {
        ErrorMessage = errorMessage;
        RetryAction = retryAction;
    }

    public string ErrorMessage { get; }

    /// <summary>
    /// Null when there is nothing to retry.
    /// </summary>
    public Action RetryAction { get; }
}
