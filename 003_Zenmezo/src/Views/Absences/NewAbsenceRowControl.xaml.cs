/*
 * Makes Enter act like Tab inside the new-absence row: when the key is released, focus moves from
 * the focused element to the next one, or to the previous one with Shift.
 */
using System.Windows;
using System.Windows.Input;
using Keyboard = System.Windows.Input.Keyboard;

namespace Zenmezo.Views.Absences
{
    public partial class NewAbsenceRowControl
    {
        public NewAbsenceRowControl()
        {
            InitializeComponent();
            PreviewKeyUp += OnPreviewKeyUp;
        }

        private void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter) return;


            // Modifiers equals Shift only when Shift is the sole modifier held, so
            // Ctrl+Shift+Enter still moves forward.
            var request = new TraversalRequest((Keyboard.Modifiers == ModifierKeys.Shift) ? FocusNavigationDirection.Previous : FocusNavigationDirection.Next);
            if (Keyboard.FocusedElement is UIElement elementWithFocus)
                elementWithFocus.MoveFocus(request);

            e.Handled = true;
        }
    }
}
