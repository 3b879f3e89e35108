using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Zenmezo.Installer.UI.Controls.Animation;
using Zenmezo.Installer.UI.Controls.Extensions;
using Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders;
using Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders.PerspectiveTransition;
using Zenmezo.Installer.UI.Enums;
using RelativeSource = System.Windows.Data.RelativeSource;
using DesignerProperties = System.ComponentModel.DesignerProperties;

namespace Zenmezo.Installer.UI.Controls.TransitionControl
{
    /// <summary>
    /// Represents a control that allows to smoothly transition between two values or states. 
    /// </summary>
    [TemplatePart(Name = ContentPresenterPartName, Type = typeof(TransitionPresenter))]
    public sealed class TransitionControl : ContentControl
    {
        /// <summary>
        /// Identifies the <see cref="IsTransitionIdleProperty"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty IsTransitionIdleProperty;

        /// <summary>
        /// Identifies the <see cref="EasingProperty"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty EasingProperty =
            DependencyProperty.Register(nameof(Easing), typeof(IEasingFunction), typeof(TransitionControl),
                null);

        /// <summary>
        /// Identifies the <see cref="TransitionProperty"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty TransitionProperty =
            DependencyProperty.Register(nameof(Transition), typeof(TransitionProvider),
                typeof(TransitionControl), null);

        /// <summary>
        /// Identifies the <see cref="DurationProperty"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register(nameof(Duration), typeof(TimeSpan), typeof(TransitionControl),
                new PropertyMetadata(TimeSpan.FromSeconds(RadAnimation.GetDurationSecondsForLength(500))));

        /// <summary>
        /// Read-only key; the public IsTransitionIdleProperty is taken from it in the static
        /// constructor. Defaults to true, so the control counts as idle before any transition has
        /// started.
        /// </summary>
        private static readonly DependencyPropertyKey IsTransitionIdlePropertyKey =
            DependencyPropertyExtensions.RegisterReadOnly(nameof(IsTransitionIdle), typeof(bool),
                typeof(TransitionControl),
                new PropertyMetadata(true));

        /// <summary>
        /// Must match the element name in the control template. Without a TransitionPresenter under
        /// this name, contentPresenter stays null.
        /// </summary>
        private const string ContentPresenterPartName = "PART_ContentPresenter";

        private const string InitializingTransitionStateName = "InitializingTransition";
        private const string TransitionInitializedStateName = "TransitionInitialized";

        private const string TransitionStatesStateGroupName = "TransitionStates";

        /// <summary>
        /// Identifies the <see cref="TransitionTypeProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TransitionTypeProperty =
            DependencyProperty.Register("TransitionType", typeof(TransitionType), typeof(TransitionControl),
                new PropertyMetadata(TransitionType.Pixelate, OnTransitionTypeChanged));

        private TransitionPresenter contentPresenter;
        /// <summary>
        /// Initializes static members of the <see cref="TransitionControl"/> class.
        /// </summary>
        static TransitionControl()
        {
            // Static field initializers all run before this body, so the key is already registered
            // even though it is declared further down.
            IsTransitionIdleProperty = IsTransitionIdlePropertyKey.DependencyProperty;
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TransitionControl),
                new FrameworkPropertyMetadata(typeof(TransitionControl)));
        }

        private static void OnTransitionTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (TransitionControl)d;
            // The property is registered only on TransitionControl, so the sender is always one.
            control.SetTransition((TransitionType)e.NewValue);
        }

        /// <summary>
        /// Gets or sets the <see cref="TransitionType"/> to be applied to default <see cref="TransitionControl"/>.
        /// </summary>
        /// <value>The type of the transition.</value>
        public TransitionType TransitionType
        {
            get { return (TransitionType)GetValue(TransitionTypeProperty); }
            set { SetValue(TransitionTypeProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransitionControl"/> class.
        /// </summary>
        public TransitionControl()
        {
        }

        /// <summary>
        /// Gets or sets the easing function. 
        /// </summary>
        /// <value>The easing.</value>
        public IEasingFunction Easing
        {
            get { return (IEasingFunction)GetValue(EasingProperty); }
            set { SetValue(EasingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the transition provider. 
        /// </summary>
        /// <value>The transition.</value>
        public TransitionProvider Transition
        {
            get { return (TransitionProvider)GetValue(TransitionProperty); }
            set { SetValue(TransitionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the duration of the transition. 
        /// </summary>
        /// <value>The duration.</value>
        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is transition idle. 
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is transition idle; otherwise, <c>false</c>.
        /// </value>
        public bool IsTransitionIdle
        {
            get { return (bool)GetValue(IsTransitionIdleProperty); }
            private set { SetValue(IsTransitionIdlePropertyKey, value); }
        }

        /// <summary>
        /// Occurs when status of the inner <see cref="TransitionPresenter"/> has been changed.
        /// </summary>
        public event EventHandler<TransitionStatusChangedEventArgs> TransitionStatusChanged;

        /// <summary>
        /// Occurs when the transition is about to be triggered.
        /// </summary>
        public event EventHandler<TriggeringTransitionEventArgs> TriggeringTransition;

        /// <summary>
        /// Occurs when is going to trigger transition on the inner <see cref="TransitionPresenter"/>.
        /// </summary>
        /// <param name="sender">The inner <see cref="TransitionPresenter"/>.</param>
        /// <param name="e">The event data.</param>
        private void OnTriggeringTransition(object sender, TriggeringTransitionEventArgs e)
        {
            // Re-raises the presenter's event with this control as the sender.
            OnTriggeringTransition(e);
        }

        /// <summary>
        /// Occurs when status of the inner <see cref="TransitionPresenter"/> has been changed.
        /// </summary>
        /// <param name="sender">The inner <see cref="TransitionPresenter"/>.</param>
        /// <param name="e">The event data.</param>
        private void OnContentPresenterTransitionStatusChanged(object sender, TransitionStatusChangedEventArgs e)
        {
            // Re-raises the presenter's event with this control as the sender.
            OnContentPresenterTransitionStatusChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="TriggeringTransition"/> event.
        /// </summary>
        /// <param name="e">The <see cref="TriggeringTransitionEventArgs"/> instance containing the event data.</param>
        private void OnTriggeringTransition(TriggeringTransitionEventArgs e)
        {
            TriggeringTransition?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="TransitionStatusChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="TransitionStatusChangedEventArgs"/> instance containing the event data.</param>
        private void OnContentPresenterTransitionStatusChanged(TransitionStatusChangedEventArgs e)
        {
            switch (e.Status)
            {
                // Only Started and Completed change IsTransitionIdle; any other status leaves
                // it as it was.
                case TransitionStatus.Started:
                    this.IsTransitionIdle = false;
                    break;
                case TransitionStatus.Completed:
                    this.IsTransitionIdle = true;
                    break;
            }

            // Handlers run after IsTransitionIdle has been updated, so they see the new value.
            TransitionStatusChanged?.Invoke(this, e);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // When the template is replaced, the old presenter's animation is stopped and its
            // handlers are detached. Otherwise the discarded presenter could keep raising events
            // into this control, and a presenter that is reused would get doubled handlers.
            if ((this.contentPresenter != null))
            {
                this.contentPresenter.StopAnimation();
                this.contentPresenter.TransitionStatusChanged -= this.OnContentPresenterTransitionStatusChanged;
                this.contentPresenter.TriggeringTransition -= this.OnTriggeringTransition;
            }

            // The result is null when the template has no TransitionPresenter part.
            // PrepareAnimation and StartAnimation dereference this field, so they need an applied
            // template.
            this.contentPresenter = this.GetTemplateChild(ContentPresenterPartName) as TransitionPresenter;

            if (this.contentPresenter != null)
            {
                this.contentPresenter.TransitionStatusChanged += this.OnContentPresenterTransitionStatusChanged;
                this.contentPresenter.TriggeringTransition += this.OnTriggeringTransition;
            }
        }

        /// <summary>
        /// Prepares the visual effect applied through transition.
        /// </summary>
        public void PrepareAnimation()
        {
            // Needs OnApplyTemplate to have found PART_ContentPresenter; otherwise
            // contentPresenter is null here.
            this.contentPresenter.PrepareAnimation();
        }

        /// <summary>
        /// Starts the visual effect applied through transition.
        /// </summary>
        public void StartAnimation()
        {
            // Needs OnApplyTemplate to have found PART_ContentPresenter; otherwise
            // contentPresenter is null here.
            this.contentPresenter.StartAnimation();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Controls.ContentControl.Initialized"/> event. This method is invoked whenever <see cref="P:System.Windows.Controls.ContentControl.IsInitialized"/> is set to true internally.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs"/> that contains the event data.</param>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        // A page reference
        internal UserControl PreviousPage { get; set; }
        internal UserControl CurrentPage { get; set; }

        /// <summary>
        /// The provider is swapped before Content changes, so this page change uses the requested
        /// effect. The TransitionType property itself is not updated.
        /// </summary>
        public void ShowPage(UserControl _Content, TransitionType _Type)
        {
            SetTransition(_Type);

            // PreviousPage only moves forward once a page has been shown, so after the first call
            // it is still null.
            if (CurrentPage != null)
                PreviousPage = CurrentPage;

            CurrentPage = _Content;
            Content = CurrentPage;
        }

        /// <summary>
        /// Only Fade, MotionBlurredZoom, PerspectiveRotation and SlideAndZoom set Duration. The
        /// other types keep the last Duration set. For example, Fade followed by Roll runs Roll at
        /// 300 ms.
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
                // Unlisted values fall back to SlideAndZoom but keep the current Duration rather
                // than the 700 ms of the explicit case.
                default:
                    Transition = new SlideAndZoomTransition();
                    break;
            }
        }
    }
}
