/*
 * Turns a Button into a drop-down, so that clicking it opens the button's own ContextMenu directly
 * below it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
namespace Zenmezo.Behaviors
{
    public class DropDownButtonBehavior : Behavior<Button>
    {
        public DropDownButtonBehavior()
        {
               
        }
        protected override void OnAttached()
        {
            base.OnAttached();
            // Passing true makes the handler run even when another handler has already marked
            // Click as handled.
            base.AssociatedObject.AddHandler(Button.ClickEvent, new RoutedEventHandler(AssociatedObject_Click), true);
        }
        private void AssociatedObject_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;            
            if (button != null)
            {
                // A button with no ContextMenu clicks as usual and nothing opens; placement is set
                // on every click so the menu anchors to this button.
                if (button.ContextMenu != null)
                {
                    button.ContextMenu.PlacementTarget = button;
                    button.ContextMenu.Placement = PlacementMode.Bottom;
                    button.ContextMenu.IsOpen = true;
                }                
            }
        }
        protected override void OnDetaching()
        {
            base.OnDetaching();
            base.AssociatedObject.RemoveHandler(Button.ClickEvent, new RoutedEventHandler(AssociatedObject_Click));
        }
    }
}
