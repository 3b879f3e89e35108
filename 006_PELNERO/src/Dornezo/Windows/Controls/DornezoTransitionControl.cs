/*
 * Hosts content in a templated TransitionPresenter part and lets callers switch pages with a
 * chosen transition effect. ShowPage maps a TransitionType to a TransitionProvider and sometimes a
 * Duration, records the page being replaced and then sets Content. OnApplyTemplate finds the
 * presenter part and subscribes to its events. Status events update IsTransitionIdle before they
 * are re-raised with this control as sender. PrepareAnimation and StartAnimation call the part
 * directly, so they need a template that has already been applied and contains the part.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Zenmezo.Installer.UI.Controls.Animation;
using Zenmezo.Installer.UI.Controls.Extensions;
using Zenmezo.Installer.UI.Controls.TransitionControl;
using Zenmezo.Installer.UI.Enums;
using Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders;
using Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders.PerspectiveTransition;


namespace Dornezo.Windows.Controls
{
    /// <summary>
    /// A control that displays its content with an animated transition whenever the content changes.

    /// </summary>
    [TemplatePart(Name = ContentPresenterPartName, Type = typeof(TransitionPresenter))]
    public class DornezoTransitionControl : ContentControl
    {
        #region Constructors

        static DornezoTransitionControl()
        {
            // Makes WPF look up the theme style keyed by this type instead of the one for
            // ContentControl.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DornezoTransitionControl), new FrameworkPropertyMetadata(typeof(DornezoTransitionControl)));
        }

        public DornezoTransitionControl()
        {
        }

        #endregion // Constructors

        #region Public Properties

        /// <summary>
        /// Raised after IsTransitionIdle has been updated from the same status, with this control
        /// as sender.
        /// </summary>
        public event EventHandler<TransitionStatusChangedEventArgs> TransitionStatusChanged;
        /// <summary>
        /// Passes the presenter part's TriggeringTransition through unchanged, with this control as
        /// sender.
        /// </summary>
        public event EventHandler<TriggeringTransitionEventArgs> TriggeringTransition;

        public IEasingFunction Easing { get { return (IEasingFunction)GetValue(EasingProperty); } set { SetValue(EasingProperty, value); } }
        public static readonly DependencyProperty EasingProperty = DependencyProperty.Register("Easing", typeof(IEasingFunction), typeof(DornezoTransitionControl), new PropertyMetadata(null));

        public TransitionProvider Transition
        {
            get { return (TransitionProvider)GetValue(TransitionProperty); }
            set { SetValue(TransitionProperty, value); }
        }
        public static readonly DependencyProperty TransitionProperty = DependencyProperty.Register("Transition", typeof(TransitionProvider), typeof(DornezoTransitionControl), new PropertyMetadata(null));

        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }
        /// <summary>
        /// The default is computed once, at registration, from RadAnimation's helper for a length
        /// of 500. SetTransition overwrites it only for Fade, MotionBlurredZoom,
        /// PerspectiveRotation and SlideAndZoom.
        /// </summary>
        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register("Duration", typeof(TimeSpan), typeof(DornezoTransitionControl), new PropertyMetadata(TimeSpan.FromSeconds(RadAnimation.GetDurationSecondsForLength(500))));

        /// <summary>
        /// Callers can only read this. It starts true, and only presenter status events change it.
        /// </summary>
        public bool IsTransitionIdle
        {
            get { return (bool)GetValue(IsTransitionIdleProperty); }
            private set { SetValue(IsTransitionIdlePropertyKey, value); }
        }
        private static readonly DependencyPropertyKey IsTransitionIdlePropertyKey = DependencyPropertyExtensions.RegisterReadOnly("IsTransitionIdle", typeof(bool), typeof(DornezoTransitionControl), new PropertyMetadata(true));
        public static readonly DependencyProperty IsTransitionIdleProperty = IsTransitionIdlePropertyKey.DependencyProperty;
        #endregion // Public Properties

        #region Event Handlers

        private void OnTriggeringTransition(object sender, TriggeringTransitionEventArgs e)
        {
            OnTriggeringTransition(e);
        }

        private void OnContentPresenterTransitionStatusChanged(object sender, TransitionStatusChangedEventArgs e)
        {
            OnContentPresenterTransitionStatusChanged(e);
        }

        #endregion // Event Handlers

        #region Event Methods

        protected virtual void OnTriggeringTransition(TriggeringTransitionEventArgs e)
        {
            if (TriggeringTransition != null)
            {
                TriggeringTransition(this, e);
            }
        }

        /// <summary>
        /// Only Started and Completed change IsTransitionIdle. Other statuses are still forwarded,
        /// with the flag left as it was.
        /// </summary>
        protected virtual void OnContentPresenterTransitionStatusChanged(TransitionStatusChangedEventArgs e)
        {
            switch (e.Status)
            {
                case TransitionStatus.Started: IsTransitionIdle = false; break;
                case TransitionStatus.Completed: IsTransitionIdle = true; break;
            }
            if (TransitionStatusChanged != null)
            {
                TransitionStatusChanged(this, e);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Occurs when the control template is being applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // When the template is re-applied, this stops the old part's animation and detaches
            // the handlers, so the old presenter can no longer raise events through this control
            // and nothing is forwarded twice.
            if (contentPresenter != null)
            {
                contentPresenter.StopAnimation();
                contentPresenter.TransitionStatusChanged -= OnContentPresenterTransitionStatusChanged;
                contentPresenter.TriggeringTransition -= OnTriggeringTransition;
            }

            // The as-cast gives null when the part is missing or has another type. In that case no
            // handlers are attached and no events are forwarded.
            contentPresenter = GetTemplateChild(ContentPresenterPartName) as TransitionPresenter;

            if (contentPresenter != null)
            {
                contentPresenter.TransitionStatusChanged += OnContentPresenterTransitionStatusChanged;
                contentPresenter.TriggeringTransition += OnTriggeringTransition;
            }
        }

        /// <summary>
        /// Requires OnApplyTemplate to have found PART_ContentPresenter, because the call goes
        /// straight to that field.
        /// </summary>
        public void PrepareAnimation()
        {
            contentPresenter.PrepareAnimation();
        }

        public void StartAnimation()
        {
            contentPresenter.StartAnimation();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Assigned only in OnApplyTemplate.
        /// </summary>
        private TransitionPresenter contentPresenter;

        private const string ContentPresenterPartName = "PART_ContentPresenter";
        private const string InitializingTransitionStateName = "InitializingTransition";
        private const string TransitionInitializedStateName = "TransitionInitialized";
        private const string TransitionStatesStateGroupName = "TransitionStates";

        #endregion // Private Fields

        /// <summary>
        /// PreviousPage holds the page shown before the latest ShowPage. It stays null until a
        /// second page is shown.
        /// </summary>
        internal UserControl PreviousPage { get; set; }
        internal UserControl CurrentPage { get; set; }

        /// <summary>
        /// Transition and Duration are assigned before Content changes, so they hold the new values
        /// when the content change happens. For example, ShowPage(a, Fade) then ShowPage(b, Roll)
        /// uses RollTransition but keeps the 300 ms Duration left over from Fade.
        /// </summary>
        public void ShowPage(UserControl _Content, TransitionType _Type)
        {
            SetTransition(_Type);

            // Without this guard, the first call would copy a null CurrentPage into PreviousPage.
            // With it, PreviousPage only ever receives a page that was actually shown.
            if (CurrentPage != null)
            {
                PreviousPage = CurrentPage;
            }

            CurrentPage = _Content;
            this.Content = CurrentPage;
        }

        /// <summary>
        /// Each case creates a new provider instance. Cases that set no Duration keep whatever
        /// value it last held, either the default or one set by an earlier call.
        /// </summary>
        private void SetTransition(TransitionType _Type)
        {
            switch (_Type)
            {
                case TransitionType.Fade:
                    Transition = new FadeTransition();
                    Duration = TimeSpan.FromMilliseconds(300);
                    break;
                case TransitionType.FlipWarp:
                    Transition = new FlipWarpTransition();
                    break;
                case TransitionType.LinearFade:
                    Transition = new LinearFadeTransition();
                    break;
                case TransitionType.MotionBlurredZoom:
                    Transition = new MotionBlurredZoomTransition();
                    Duration = TimeSpan.FromMilliseconds(400);
                    break;
                case TransitionType.PerspectiveRotation:
                    Transition = new PerspectiveRotationTransition();
                    Duration = TimeSpan.FromMilliseconds(300);
                    break;
                case TransitionType.Pixelate:
                    Transition = new PixelateTransition();
                    break;
                case TransitionType.Roll:
                    Transition = new RollTransition();
                    break;
                case TransitionType.SlideAndZoom:
                    Transition = new SlideAndZoomTransition();
                    Duration = TimeSpan.FromMilliseconds(700);
                    break;
                case TransitionType.Wave:
                    Transition = new WaveTransition();
                    break;
                // Any value not listed above falls back to SlideAndZoom, and Duration is left
                // unchanged, unlike the explicit SlideAndZoom case, which sets 700 ms.
                default:
                    this.Transition = new SlideAndZoomTransition();
                    break;
            }
        }
    }
}
