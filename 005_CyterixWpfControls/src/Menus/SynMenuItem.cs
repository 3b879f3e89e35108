/*
 * Extends MenuItem with seven dependency properties describing a vector graphic: brush, geometry,
 * width, height, stroke thickness, stroke brush and margin. The class only stores the values and
 * has no callbacks, so their effect depends wholly on the style or template that binds them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Cyterix.Wpf.Controls.Menus
{
    public class SynMenuItem : MenuItem
    {
        /// <summary>
        /// Registered with no metadata, so VectorColor, VectorData and VectorStroke default to
        /// null, the sizes to 0 and VectorMargin to a zero Thickness.
        /// </summary>
        public static readonly DependencyProperty VectorColorProperty =
            DependencyProperty.Register("VectorColor", typeof (SolidColorBrush), typeof (SynMenuItem));

        /// <summary>
        /// Owned by SynMenuItem, so these are separate properties from the same-named ones on
        /// SynRadioButton, and a setter targeting one type does not reach the other.
        /// </summary>
        public static readonly DependencyProperty VectorDataProperty =
            DependencyProperty.Register("VectorData", typeof(Geometry), typeof(SynMenuItem));

        public static readonly DependencyProperty VectorWidthProperty =
            DependencyProperty.Register("VectorWidth", typeof(double), typeof(SynMenuItem));

        public static readonly DependencyProperty VectorHeightProperty =
            DependencyProperty.Register("VectorHeight", typeof(double), typeof(SynMenuItem));

        public static readonly DependencyProperty VectorStrokeThicknessProperty =
            DependencyProperty.Register("VectorStrokeThickness", typeof(double), typeof(SynMenuItem));

        public static readonly DependencyProperty VectorStrokeProperty =
            DependencyProperty.Register("VectorStroke", typeof(Brush), typeof(SynMenuItem));

        public static readonly DependencyProperty VectorMarginProperty =
            DependencyProperty.Register("VectorMargin", typeof(Thickness), typeof(SynMenuItem));

        /// <summary>
        /// Only a SolidColorBrush fits here, while VectorStroke accepts any Brush.
        /// </summary>
        public SolidColorBrush VectorColor
        {
            get { return (SolidColorBrush)GetValue(VectorColorProperty); }
            set { SetValue(VectorColorProperty, value); }
        }

        public Geometry VectorData
        {
            get { return (Geometry)GetValue(VectorDataProperty); }
            set { SetValue(VectorDataProperty, value); }
        }

        /// <summary>
        /// VectorWidth and VectorHeight are independent; unlike Icon's Size, nothing here keeps
        /// them in proportion to VectorData's bounds.
        /// </summary>
        public double VectorWidth
        {
            get { return (double)GetValue(VectorWidthProperty); }
            set { SetValue(VectorWidthProperty, value); }
        }

        public double VectorHeight
        {
            get { return (double)GetValue(VectorHeightProperty); }
            set { SetValue(VectorHeightProperty, value); }
        }

        public double VectorStrokeThickness
        {
            get { return (double)GetValue(VectorStrokeThicknessProperty); }
            set { SetValue(VectorStrokeThicknessProperty, value); }
        }

        public Brush VectorStroke
        {
            get { return (Brush)GetValue(VectorStrokeProperty); }
            set { SetValue(VectorStrokeProperty, value); }
        }

        public Thickness VectorMargin
        {
            get { return (Thickness)GetValue(VectorMarginProperty); }
            set { SetValue(VectorMarginProperty, value); }
        }
    }
}
