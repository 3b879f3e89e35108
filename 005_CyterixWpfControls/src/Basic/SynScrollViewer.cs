/*
 * Extends ScrollViewer with dependency properties for scroll bar sizing, brushes, margins and the
 * expanding switch, none of which the class reads itself. All are registered without metadata, so
 * sizes default to 0.0, brushes to null, margins to a zero Thickness and IsExpandingAllowed to
 * false. None has a change callback or validation, so negative or NaN sizes are stored as given.
 * The names echo the SynScrollBar properties ThumbSize, VisibleSize, ExpandedSize and
 * IsExpandingAllowed, but nothing in this class passes values to them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Cyterix.Wpf.Controls.Basic
{
    public class SynScrollViewer : ScrollViewer
    {
        public static readonly DependencyProperty ScrollBarThumbSizeProperty = DependencyProperty.Register("ScrollBarThumbSize", typeof(double), typeof(SynScrollViewer));
        public double ScrollBarThumbSize { get { return (double)GetValue(ScrollBarThumbSizeProperty); } set { SetValue(ScrollBarThumbSizeProperty, value); } }

        public static readonly DependencyProperty ScrollBarVisibleSizeProperty = DependencyProperty.Register("ScrollBarVisibleSize", typeof(double), typeof(SynScrollViewer));
        public double ScrollBarVisibleSize { get { return (double)GetValue(ScrollBarVisibleSizeProperty); } set { SetValue(ScrollBarVisibleSizeProperty, value); } }

        public static readonly DependencyProperty ScrollBarSizeProperty = DependencyProperty.Register("ScrollBarSize", typeof(double), typeof(SynScrollViewer));
        /// <summary>
        /// Unlike the other size properties here, ScrollBarSize has no matching name on
        /// SynScrollBar.
        /// </summary>
        public double ScrollBarSize { get { return (double)GetValue(ScrollBarSizeProperty); } set { SetValue(ScrollBarSizeProperty, value); } }

        public static readonly DependencyProperty ScrollBarExpandedSizeProperty = DependencyProperty.Register("ScrollBarExpandedSize", typeof(double), typeof(SynScrollViewer));
        public double ScrollBarExpandedSize { get { return (double)GetValue(ScrollBarExpandedSizeProperty); } set { SetValue(ScrollBarExpandedSizeProperty, value); } }

        public static readonly DependencyProperty ScrollBarBackgroundProperty = DependencyProperty.Register("ScrollBarBackground", typeof(Brush), typeof(SynScrollViewer));
        public Brush ScrollBarBackground { get { return (Brush)GetValue(ScrollBarBackgroundProperty); } set { SetValue(ScrollBarBackgroundProperty, value); } }

        public static readonly DependencyProperty ScrollBarForegroundProperty = DependencyProperty.Register("ScrollBarForeground", typeof(Brush), typeof(SynScrollViewer));
        public Brush ScrollBarForeground { get { return (Brush)GetValue(ScrollBarForegroundProperty); } set { SetValue(ScrollBarForegroundProperty, value); } }

        /// <summary>
        /// Defaults to false, and like the other properties it has no change callback, so setting
        /// it triggers nothing in this class.
        /// </summary>
        public static readonly DependencyProperty IsExpandingAllowedProperty = DependencyProperty.Register("IsExpandingAllowed", typeof(bool), typeof(SynScrollViewer));
        public bool IsExpandingAllowed { get { return (bool)GetValue(IsExpandingAllowedProperty); } set { SetValue(IsExpandingAllowedProperty, value); } }

        /// <summary>
        /// The margin properties are declared after their CLR wrappers, unlike the rest; the order
        /// has no effect because static fields are initialised before any instance exists.
        /// </summary>
        public Thickness VerticalScrollBarMargin { get { return (Thickness)GetValue(VerticalScrollBarMarginProperty); } set { SetValue(VerticalScrollBarMarginProperty, value); } }
        public static readonly DependencyProperty VerticalScrollBarMarginProperty = DependencyProperty.Register("VerticalScrollBarMargin", typeof(Thickness), typeof(SynScrollViewer));

        public Thickness HorizontalScrollBarMargin { get { return (Thickness)GetValue(HorizontalScrollBarMarginProperty); } set { SetValue(HorizontalScrollBarMarginProperty, value); } }
        public static readonly DependencyProperty HorizontalScrollBarMarginProperty = DependencyProperty.Register("HorizontalScrollBarMargin", typeof(Thickness), typeof(SynScrollViewer));
    }
}
