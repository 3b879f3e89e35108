/*
 * Carries what one transition run needs: the hosting presenter, the picture of the old content,
 * the live new content, both content objects, and the run's length and easing.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Zenmezo.Installer.UI.Controls.TransitionControl
{
    /// <summary>
    /// Contains information about the transition.
    /// </summary>
    public class TransitionContext
    {
        public FrameworkElement Host { get; internal set; }
        public FrameworkElement OldVisualElement { get; internal set; }
        public FrameworkElement CurrentVisualElement { get; internal set; }
        public Brush OldVisualBrush { get; internal set; }
        public TimeSpan Duration { get; internal set; }
        /// <summary>
        /// When null, PageTransition uses the raw progress, so the run goes at an even pace.
        /// </summary>
        public IEasingFunction Easing { get; internal set; }
        public object OldContent { get; internal set; }
        public object CurrentContent { get; internal set; }
    }
}
