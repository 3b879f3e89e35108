namespace Zenmezo.Messages
{
    /// <summary>
    /// Asks the window whose DataContext is the given view model to close. The main window
    /// compares ViewModel, the dialogs compare WindowDataContext.
    /// </summary>
    public class CloseWindowMessage
    {
        public object ViewModel { get; set; }

        public object WindowDataContext { get; set; }
    }
}
