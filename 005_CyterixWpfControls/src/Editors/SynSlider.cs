/*
 * Slider that lets a drag begin when the left button is already held as the pointer enters the
 * thumb. It also carries a ShowValue flag, false by default, which this class does not read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Cyterix.Wpf.Controls.Editors
{
    public class SynSlider : Slider
    {
        public static readonly DependencyProperty ShowValueProperty =
            DependencyProperty.Register("ShowValue", typeof(bool), typeof(SynSlider));

        private Thumb _thumb;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template can be applied more than once, so the old thumb's handler is removed
            // before the new thumb is found.
            if (_thumb != null)
            {
                _thumb.MouseEnter -= thumb_MouseEnter;
            }

            _thumb = (GetTemplateChild("PART_Track") as Track)?.Thumb;

            if (_thumb != null)
            {
                _thumb.MouseEnter += thumb_MouseEnter;
            }
        }

        private void thumb_MouseEnter(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // A synthetic left-button-down raised on the thumb makes it act as if it were
                // pressed there, which starts its drag.
                var eventArgs = new MouseButtonEventArgs(e.MouseDevice,
                    e.Timestamp, MouseButton.Left);
                eventArgs.RoutedEvent = MouseLeftButtonDownEvent;
                (sender as Thumb).RaiseEvent(eventArgs);
            }
        }

        public bool ShowValue
        {
            get { return (bool)GetValue(ShowValueProperty); }
            set { SetValue(ShowValueProperty, value); }
        }
    }
}
