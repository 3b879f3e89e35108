/*
 * Extends the DevExpress ComboBoxEdit so that a popup closing in normal mode accepts the current
 * selection, unless the last mouse press hit an element inside a popup border control. A class
 * handler, registered once in the static constructor, hit-tests each PreviewMouseDown on any
 * PopupBorderControl. It stores the result in a static flag that every instance's PopupClosing
 * handler reads.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace Zenmezo.Views
{
    public class SynComboBoxEdit : ComboBoxEdit
    {
        /// <summary>
        /// Static, so one press sets it for all combo boxes, and each new instance resets it to
        /// false.
        /// </summary>
        private static bool isMouseInsideSearch = false;

        static SynComboBoxEdit() //--CTOR
        {
            EventManager.RegisterClassHandler(typeof(PopupBorderControl),
                UIElement.PreviewMouseDownEvent,
                new MouseButtonEventHandler(OnPopupBorderControlPreviewMouseDown));
        }

        public SynComboBoxEdit() //--CTOR
        {
            base.PopupClosing += SynComboBoxEdit_PopupClosing;
            isMouseInsideSearch = 1 == 0;
        }

        private static void OnPopupBorderControlPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var control = sender as PopupBorderControl;

            if (control == null)
                return;

            // HitTest returns null when no visible element lies under the pointer within the
            // control.
            if (VisualTreeHelper.HitTest(control, Mouse.GetPosition(control)) != null)
            {
                isMouseInsideSearch = 1 == 1;
            }
            else
            {
                isMouseInsideSearch = 1 == 0;
            }
        }

        private void SynComboBoxEdit_PopupClosing(object sender, ClosePopupEventArgs e)
        {
            if (!isMouseInsideSearch)
            {
                // Other close modes leave EditValue unchanged.
                if (e.CloseMode == PopupCloseMode.Normal)
                {
                    AcceptPopupValue(); // this will set EditValue with current selected item
                }
            }
        }
    }
}
