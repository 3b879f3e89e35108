/*
 * Code-behind for the marks scale grid: it commits edits as they happen and starts the grid with
 * no current row.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;

namespace Zenmezo.Views.Marks
{
    /// <summary>
    /// Interaction logic for MarksScaleManager.xaml
    /// </summary>
    public partial class MarksScaleManager : UserControl
    {
        public MarksScaleManager()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// PostEditor pushes the editor's value into the row while editing, not only when the cell
        /// loses focus.
        /// </summary>
        private void MarksScaleTableView_OnCellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            TableView tableView = sender as TableView;
            if (tableView != null)
            {
                tableView.PostEditor();
            }
        }

        private void MarksScaleTableView_OnLoaded(object sender, RoutedEventArgs e)
        {
            TableView tableView = sender as TableView;
            if (tableView != null)
            {
                // Clearing CurrentItem on load leaves no row focused or selected at first.
                tableView.Grid.CurrentItem = null;
            }
        }
    }
}
