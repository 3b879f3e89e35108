/*
 * Button with two extra dependency properties, a corner radius and a text margin, that a style or
 * template can bind to. They are registered without metadata, so each starts at its type's default
 * value.
 */
using System.Windows;
using System.Windows.Controls;

namespace PELNERO
{
    public class SimpleButton : Button
    {
        public static readonly DependencyProperty BorderCornerRadiusProperty =
            DependencyProperty.Register("BorderCornerRadius", typeof(CornerRadius), typeof(SimpleButton));

        public CornerRadius BorderCornerRadius
        {
            get { return (CornerRadius)GetValue(BorderCornerRadiusProperty); }
            set { SetValue(BorderCornerRadiusProperty, value); }
        }

        public static readonly DependencyProperty TextMarginProperty =
            DependencyProperty.Register("TextMargin", typeof(Thickness), typeof(SimpleButton));

        public Thickness TextMargin
        {
            get { return (Thickness)GetValue(TextMarginProperty); }
            set { SetValue(TextMarginProperty, value); }
        }
    }
}
