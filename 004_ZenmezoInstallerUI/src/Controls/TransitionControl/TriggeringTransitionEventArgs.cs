using System;

namespace Zenmezo.Installer.UI.Controls.TransitionControl
{
    /// <summary>
    /// Raised just before a transition starts; it carries no data.
    /// </summary>
    public class TriggeringTransitionEventArgs : EventArgs
    {
    }
}
