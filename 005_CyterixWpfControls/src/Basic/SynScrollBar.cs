/*
 * Extends ScrollBar with four dependency properties, ThumbSize, VisibleSize, ExpandedSize and
 * IsExpandingAllowed, registered with no metadata, so they default to 0.0 and false and raise no
 * change callbacks. Nothing in this class reads them; they only carry values for whatever binds to
 * them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Cyterix.Wpf.Controls.Basic
{
    public class SynScrollBar : ScrollBar
    {
        public static readonly DependencyProperty ThumbSizeProperty = DependencyProperty.Register("ThumbSize", typeof(double), typeof(SynScrollBar));
        public double ThumbSize { get { return (double)GetValue(ThumbSizeProperty); } set { SetValue(ThumbSizeProperty, value); } }
        public static readonly DependencyProperty VisibleSizeProperty = DependencyProperty.Register("VisibleSize", typeof(double), typeof(SynScrollBar));
        public double VisibleSize { get { return (double)GetValue(VisibleSizeProperty); } set { SetValue(VisibleSizeProperty, value); } }

        public static readonly DependencyProperty ExpandedSizeProperty = DependencyProperty.Register("ExpandedSize", typeof(double), typeof(SynScrollBar));
        public double ExpandedSize { get { return (double)GetValue(ExpandedSizeProperty); } set { SetValue(ExpandedSizeProperty, value); } }

        /// <summary>
        /// Defaults to false, like the matching property on SynThumb and SynRepeatButton, where
        /// false stops any expand animation.
        /// </summary>
        public static readonly DependencyProperty IsExpandingAllowedProperty = DependencyProperty.Register("IsExpandingAllowed", typeof(bool), typeof(SynScrollBar));
        public bool IsExpandingAllowed { get { return (bool)GetValue(IsExpandingAllowedProperty); } set { SetValue(IsExpandingAllowedProperty, value); } }
    }
}
