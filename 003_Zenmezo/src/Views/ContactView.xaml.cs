/*
 * Shows a guardian's contact data and opens a text block's context menu below it when the block is
 * left-clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Zenmezo.ViewModels;

namespace Zenmezo.Views
{
    /// <summary>
    /// Interaction logic for ContactView.xaml
    /// </summary>
    public partial class ContactView : UserControl
    {
        public ContactView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to the parameterless constructor so the XAML is loaded before DataContext is set.
        /// </summary>
        public ContactView(GuardianViewModel guardianViewModel) : this()
        {
            DataContext = guardianViewModel;
        }

        private void ContactDataTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var tb = sender as TextBlock;
            // Clicks on blocks without a context menu are ignored.
            if (tb != null && tb.ContextMenu != null)
            {
                tb.ContextMenu.PlacementTarget = tb;
                tb.ContextMenu.Placement = PlacementMode.Bottom;
                tb.ContextMenu.IsOpen = true;
            }
        }
    }
}
