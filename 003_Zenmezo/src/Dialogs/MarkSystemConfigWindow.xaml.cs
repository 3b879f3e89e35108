/*
 * Window code-behind whose constructor only builds the controls declared in its paired XAML
 * markup.
 */
using System.Windows;

namespace Zenmezo.Dialogs
{
    /// <summary>
    /// 工时系统配置窗体
    /// </summary>
    public partial class MarkSystemConfigWindow
    {
        public MarkSystemConfigWindow()
        {
            InitializeComponent();
        }

        private void Window_OnLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
