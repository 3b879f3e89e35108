using System.Windows;

namespace Cyterix.Wpf.Controls.Windows
{
    /// <summary>
    /// Window of the library; base of SynSplashScreenWindow.
    /// </summary>
    public class SynWindow : Window
    {
    }
}
