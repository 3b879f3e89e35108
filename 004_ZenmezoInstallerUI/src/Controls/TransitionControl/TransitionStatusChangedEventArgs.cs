/*
 * Carries the status TransitionPresenter reports when a run starts, is interrupted or completes.
 */
using System;

namespace Zenmezo.Installer.UI.Controls.TransitionControl
{
    public class TransitionStatusChangedEventArgs : EventArgs
    {
        public TransitionStatusChangedEventArgs(TransitionStatus status)
        {
            Status = status;
        }

        public TransitionStatus Status { get; }
    }
}
