/*
 * Code-behind for a WPF user control whose constructor only loads the content defined in its XAML;
 * it holds no state or logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Charts;
using Zenmezo.ViewModels;

namespace Zenmezo.Views.Absences
{
    /// <summary>
    /// Interaction logic for AbsenceStatisticsControl.xaml
    /// </summary>
    public partial class AbsenceStatisticsControl : UserControl
    {
        public AbsenceStatisticsControl()
        {
            InitializeComponent();
        }
    }
}
