using System;
using System.Threading;

namespace Cyterix.Wpf.Mvvm.Helpers
{
    /// <summary>
    /// Runs an action once after a delay; deferring again restarts the delay. The action runs on
    /// the synchronization context (the UI thread) that created it.
    /// </summary>
    public class DeferredAction
    {
        private readonly Timer timer;

        private DeferredAction(Action action)
        {
            var context = SynchronizationContext.Current;
            timer = new Timer(_ =>
            {
                if (context == null)
                    action();
                else
                    context.Post(__ => action(), null);
            });
        }

        public static DeferredAction Create(Action action)
        {
            return new DeferredAction(action);
        }

        public void Defer(TimeSpan delay)
        {
            timer.Change(delay, Timeout.InfiniteTimeSpan);
        }

        public void Cancel()
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
        }
    }
}
