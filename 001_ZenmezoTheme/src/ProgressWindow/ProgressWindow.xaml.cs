/*
 * Shows a WPF progress window for a running task. The constructor sets up the progress bar, and
 * UpdateProgressWindow copies each ProgressMessage's non-null fields onto the window.
 * FinishProgressWindow, or a message marked finished, enables the OK button. Clicking OK plays the
 * CloseAnimation storyboard, whose Completed handler closes the window, while a message with
 * CanClose true closes it at once. The bindable properties notify listeners through
 * PropertyChanged.
 */
namespace Zenmezo.Theme.ProgressWindow
{
    public partial class ProgressWindow : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged
    {
        private string _header;
        private string _description;
        private bool _isOkButtonEnabled;
        private string _descriptionToolTip;

        // A Storyboard in Window.Resources gets no generated field, so it is fetched from there.
        private System.Windows.Media.Animation.Storyboard CloseAnimation => (System.Windows.Media.Animation.Storyboard)FindResource("CloseAnimation");

        private readonly log4net.ILog Logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public ProgressWindow(bool isIndeterminate, double minimum = 0, double maximum = 0)
        {
            this.InitializeComponent();
            // Subscribed once here; OnAnimationCompleted detaches it before closing.
            this.CloseAnimation.Completed += new System.EventHandler(this.OnAnimationCompleted);
            this.ProgressBar.IsIndeterminate = isIndeterminate;
            this.ProgressBar.Minimum = minimum;
            // With both bounds left at 0, RangeBase coerces any Value to 0, so a determinate bar
            // needs a real range passed in.
            this.ProgressBar.Maximum = maximum;
            // Starts disabled; FinishProgressWindow later enables it through this notifying
            // property.
            this.IsOkButtonEnabled = false;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public string Header
        {
            get => this._header;
            set
            {
                // Null is ignored, so Header can be replaced but never cleared.
                if (value == null)
                    return;
                this._header = value;
                this.RaisePropertyChanged(nameof(Header));
            }
        }

        public string Description
        {
            get => this._description;
            set
            {
                // Same rule as Header: null leaves the current text in place.
                if (value == null)
                    return;
                this._description = value;
                this.RaisePropertyChanged(nameof(Description));
            }
        }

        public string DescriptionToolTip
        {
            get => this._descriptionToolTip;
            set
            {
                this._descriptionToolTip = value;
                this.RaisePropertyChanged(nameof(DescriptionToolTip));
            }
        }

        public bool IsOkButtonEnabled
        {
            get => this._isOkButtonEnabled;
            set
            {
                this._isOkButtonEnabled = value;
                this.RaisePropertyChanged(nameof(IsOkButtonEnabled));
            }
        }

        public void FinishProgressWindow()
        {
            IsOkButtonEnabled = true;
        }

        public void UpdateProgressWindow(ProgressMessage message)
        {
            // A finished message sets the OK button's IsEnabled directly, not IsOkButtonEnabled,
            // and ignores every other field of that message.
            if (message.IsFinished.HasValue && message.IsFinished.Value)
            {
                OkButton.IsEnabled = true;
            }
            else
            {
                if (message.Title != null)
                    ProgressBarWindow.Title = message.Title;
                if (message.Header != null)
                    ProgressBarWindow.Header = message.Header;
                if (message.Description != null)
                    ProgressBarWindow.Description = message.Description;
                // RangeBase coerces the value into Minimum..Maximum, so 150 with a maximum of 100
                // shows as 100.
                if (message.Progress.HasValue)
                    ProgressBar.Value = (double) message.Progress.Value;
                // Only an explicit true closes; null or false returns after the fields above are
                // applied.
                if (!message.CanClose.HasValue || message.CanClose.GetValueOrDefault() != true)
                    return;
                // WPF allows DialogResult only on a window opened with ShowDialog and throws
                // InvalidOperationException otherwise.
                DialogResult = true;
                Close();
            }
        }

        private void OnAnimationCompleted(object sender, System.EventArgs e)
        {
            // Detached first so the handler cannot run again for this window.
            CloseAnimation.Completed -= new System.EventHandler(OnAnimationCompleted);
            Close();
        }

        private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The close animation's Completed handler closes the window.
            CloseAnimation.Begin(this);
        }

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is pressed, so other buttons return here.
            if (e.ChangedButton != System.Windows.Input.MouseButton.Left)
                return;
            DragMove();
        }
    }
}
