using System.Windows;

namespace Cyterix.Wpf.Mvvm.ViewModels
{
    /// <summary>
    /// View model of a dialog window: the window whose DataContext it is closes on CloseDialog.
    /// </summary>
    public abstract class DialogViewModelBase : ViewModelBase
    {
        protected void CloseDialog()
        {
            foreach (Window window in Application.Current.Windows)
            {
                if (ReferenceEquals(window.DataContext, this))
                {
                    window.Close();
                    return;
                }
            }
        }
    }
}
