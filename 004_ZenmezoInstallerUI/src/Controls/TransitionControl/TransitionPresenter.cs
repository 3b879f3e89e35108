/*
 * Grid that shows its Content through a ContentPresenter and, on each change, animates from a
 * bitmap picture of the previous content to the new one. A content change first runs
 * PrepareAnimation, which stops any running transition and renders the presenter into a
 * Rectangle's brush. It then swaps the content and calls StartAnimation, which builds a fresh
 * Transition from the provider with a TransitionContext. Completed, or an interrupting
 * StopAnimation, leads to EndTransition, which restores the presenter and raises
 * TransitionStatusChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects;
using Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders;

namespace Zenmezo.Installer.UI.Controls.TransitionControl
{
    /// <summary>
    /// Shows Content; when it changes, a picture of the old content is laid over the new one and the
    /// provider's transition runs from the one to the other.
    /// </summary>
    public class TransitionPresenter : Grid
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(TransitionPresenter),
                new PropertyMetadata(null, OnContentChanged));

        public static readonly DependencyProperty TransitionProperty =
            DependencyProperty.Register(nameof(Transition), typeof(TransitionProvider), typeof(TransitionPresenter), null);

        /// <summary>
        /// Defaults to zero; it becomes the Transition's Duration and so its timer interval.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register(nameof(Duration), typeof(TimeSpan), typeof(TransitionPresenter),
                new PropertyMetadata(TimeSpan.Zero));

        public static readonly DependencyProperty EasingProperty =
            DependencyProperty.Register(nameof(Easing), typeof(IEasingFunction), typeof(TransitionPresenter), null);

        private readonly ContentPresenter currentPresenter = new ContentPresenter();
        /// <summary>
        /// Holds the picture of the old content; it is collapsed between runs and ignores hit tests
        /// so clicks reach the new content beneath it.
        /// </summary>
        private readonly Rectangle oldVisual = new Rectangle { IsHitTestVisible = false, Visibility = Visibility.Collapsed };
        /// <summary>
        /// Set only while a run is going; StopAnimation checks it to tell whether there is a run to
        /// interrupt.
        /// </summary>
        private Transition transition;
        /// <summary>
        /// The Content value before the latest change, passed on as TransitionContext.OldContent.
        /// </summary>
        private object oldContent;

        public TransitionPresenter()
        {
            // Keeps transforms such as a slide in from the right from drawing outside the
            // presenter.
            ClipToBounds = true;
            Children.Add(currentPresenter);
            // Added second, so the picture draws over the new content.
            Children.Add(oldVisual);
        }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public TransitionProvider Transition
        {
            get { return (TransitionProvider)GetValue(TransitionProperty); }
            set { SetValue(TransitionProperty, value); }
        }

        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        public IEasingFunction Easing
        {
            get { return (IEasingFunction)GetValue(EasingProperty); }
            set { SetValue(EasingProperty, value); }
        }

        public event EventHandler<TransitionStatusChangedEventArgs> TransitionStatusChanged;

        public event EventHandler<TriggeringTransitionEventArgs> TriggeringTransition;

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var presenter = (TransitionPresenter)d;
            // The picture must be taken before the new content replaces the old one in
            // currentPresenter, or it would show the new content.
            presenter.PrepareAnimation();
            presenter.oldContent = e.OldValue;
            presenter.currentPresenter.Content = e.NewValue;
            presenter.StartAnimation();
        }

        /// <summary>
        /// Stops a running transition and takes a picture of the content shown now.
        /// </summary>
        public void PrepareAnimation()
        {
            StopAnimation();

            // Sizes are truncated, e.g. 300.7 by 200.4 gives a 300 by 200 bitmap.
            var width = (int)currentPresenter.ActualWidth;
            var height = (int)currentPresenter.ActualHeight;
            // A presenter with no size yet, as before the first content is laid out, gives no
            // picture; the null Fill makes StartAnimation skip the run.
            if (width == 0 || height == 0)
            {
                oldVisual.Fill = null;
                return;
            }

            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(currentPresenter);
            oldVisual.Fill = new ImageBrush(bitmap);
        }

        /// <summary>
        /// Runs the transition from the picture to the current content. Without a provider, or with
        /// nothing shown before, the content simply appears.
        /// </summary>
        public void StartAnimation()
        {
            if (Transition == null || oldVisual.Fill == null)
                return;

            TriggeringTransition?.Invoke(this, new TriggeringTransitionEventArgs());

            oldVisual.Visibility = Visibility.Visible;
            // A new Transition for each run, so no timer or state carries over from an earlier
            // one.
            transition = Transition.CreateTransition();
            transition.Context = new TransitionContext
            {
                Host = this,
                OldVisualElement = oldVisual,
                CurrentVisualElement = currentPresenter,
                OldVisualBrush = oldVisual.Fill,
                Duration = Duration,
                Easing = Easing,
                OldContent = oldContent,
                CurrentContent = Content
            };
            transition.Completed += OnTransitionCompleted;

            TransitionStatusChanged?.Invoke(this, new TransitionStatusChangedEventArgs(TransitionStatus.Started));
            transition.StartAnimation();
        }

        public void StopAnimation()
        {
            if (transition == null)
                return;

            // Unhooked first, because transition.StopAnimation raises Completed, which would
            // otherwise end the run again as Completed after it is reported Interrupted.
            transition.Completed -= OnTransitionCompleted;
            transition.StopAnimation();
            EndTransition(TransitionStatus.Interrupted);
        }

        private void OnTransitionCompleted(object sender, EventArgs e)
        {
            EndTransition(TransitionStatus.Completed);
        }

        /// <summary>
        /// Hides the picture and gives the current content back its full opacity and place.
        /// </summary>
        private void EndTransition(TransitionStatus status)
        {
            transition = null;
            oldVisual.Visibility = Visibility.Collapsed;
            oldVisual.Opacity = 1;
            currentPresenter.Opacity = 1;
            currentPresenter.RenderTransform = Transform.Identity;

            TransitionStatusChanged?.Invoke(this, new TransitionStatusChangedEventArgs(status));
        }
    }
}
