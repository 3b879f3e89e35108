/*
 * Extends the standard CheckBox with four styling dependency properties: a check mark width and
 * height, a text margin and a vector brush. The class only stores these values and has no change
 * callbacks, so any visual effect comes from a style or template that binds to them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Cyterix.Wpf.Controls.Editors
{
    public class SynCheckBox : CheckBox
    {
        /// <summary>
        /// Registered without metadata, so the two sizes default to 0, TextMargin to a zero
        /// Thickness and VectorColor to null until a style sets them.
        /// </summary>
        public static readonly DependencyProperty CheckMarkWidthProperty =
            DependencyProperty.Register("CheckMarkWidth", typeof (double), typeof (SynCheckBox));

        public static readonly DependencyProperty CheckMarkHeightProperty =
            DependencyProperty.Register("CheckMarkHeight", typeof (double), typeof (SynCheckBox));

        public static readonly DependencyProperty TextMarginProperty =
            DependencyProperty.Register("TextMargin", typeof (Thickness), typeof (SynCheckBox));

        public static readonly DependencyProperty VectorColorProperty =
            DependencyProperty.Register("VectorColor", typeof (SolidColorBrush), typeof (SynCheckBox));

        public double CheckMarkWidth
        {
            get { return (double) GetValue(CheckMarkWidthProperty); }
            set { SetValue(CheckMarkWidthProperty, value); }
        }

        public double CheckMarkHeight
        {
            get { return (double) GetValue(CheckMarkHeightProperty); }
            set { SetValue(CheckMarkHeightProperty, value); }
        }

        public Thickness TextMargin
        {
            get { return (Thickness) GetValue(TextMarginProperty); }
            set { SetValue(TextMarginProperty, value); }
        }

        public SolidColorBrush VectorColor
        {
            get { return (SolidColorBrush) GetValue(VectorColorProperty); }
            set { SetValue(VectorColorProperty, value); }
        }
    }
}
