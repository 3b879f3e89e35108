/*
 * Code-behind for a DevExpress dialog window: the constructor loads its XAML controls, and the OK
 * and Cancel handlers set DialogResult to true or false, which closes the window when it was
 * opened with ShowDialog.
 */
using System.Windows;

namespace Zenmezo.Dialogs
{
    /// <summary>
    /// 导出工时周报个人统计窗体
    /// </summary>
    public partial class PrintWeekIndividualReportWindow : DevExpress.Xpf.Core.DXWindow
    {
        public PrintWeekIndividualReportWindow()
        {
            InitializeComponent();
        }
        
        private void PrintWeekIndividualReportWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
