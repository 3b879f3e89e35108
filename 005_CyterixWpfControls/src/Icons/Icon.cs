/*
 * Shape that draws the Data geometry stretched to fill its bounds, with Size fitting Width and
 * Height to that geometry's aspect ratio. Setting Size or changing Data recomputes the dimensions.
 * When Data is null, a zero-size ellipse is used instead.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Cyterix.Wpf.Controls.Icons
{
    public class Icon : Shape
    {
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof (double),
            typeof (Icon), new PropertyMetadata(0.0, OnSizeChanged));

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data",
            typeof (Geometry), typeof (Icon), new PropertyMetadata(null, OnDataChanged));


        public Icon()
        {
            Stretch = Stretch.Fill;
        }

        protected override Geometry DefiningGeometry
        {
            get { return Data ?? new EllipseGeometry(); }
        }

        public Geometry Data
        {
            get { return (Geometry) GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public double Size
        {
            get { return (double) GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        private static void OnSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var icon = (Icon) d;
            icon.OnSizeChanged((double) e.NewValue);
        }

        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var icon = (Icon) d;
            icon.SetDesiredValues();
            icon.InvalidateVisual();
        }

        private void SetDesiredValues()
        {
            // Size 0, its default, means no sizing was asked for, so a Width and Height set
            // directly are left alone.
            if (Size != 0)
            {
                OnSizeChanged(Size);
            }
        }

        private void OnSizeChanged(double newValue)
        {
            // Without Data there is no ratio to use; the sizing happens later, when OnDataChanged
            // calls back here.
            if (Data == null)
            {
                return;
            }

            double ratio;

            // The longer side of the geometry's bounds gets Size: bounds of 20 by 10 with Size 40
            // give Width 40 and Height 20, and bounds of 10 by 30 with Size 60 give Width 20 and
            // Height 60. Equal sides take the else branch.
            if (Data.Bounds.Width > Data.Bounds.Height)
            {
                ratio = newValue / Data.Bounds.Width;
                Width = newValue;
                Height = Data.Bounds.Height * ratio;
            }
            else
            {
                ratio = newValue / Data.Bounds.Height;
                Width = Data.Bounds.Width * ratio;
                Height = newValue;
            }
        }
    }
}
