/*
 * Sizes itself as a weighted average of its children's desired sizes, blended toward the largest
 * child and then scaled, so an animation can move the panel's size between that of outgoing and
 * incoming content by changing weights and scales. Each child carries attached WidthWeight and
 * HeightWeight values; the panel carries WidthScale, HeightScale and the
 * MaxWidthWeight/MaxHeightWeight blend factors. Changing any of these invalidates measure, and all
 * children are laid over one another at the panel's full size.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects
{
    public sealed class LayoutAnimationPanel : Panel
    {

        public double WidthScale
        {
            get { return (double)GetValue(WidthScaleProperty); }
            set { SetValue(WidthScaleProperty, value); }
        }
        /// <summary>
        /// Final multiplier on the measured width, applied after the weighted average and the blend
        /// toward the widest child.
        /// </summary>
        public static readonly DependencyProperty WidthScaleProperty =
            DependencyProperty.Register("WidthScale", typeof(double), typeof(LayoutAnimationPanel),
                new PropertyMetadata(1.0, OnLayoutPropertyChanged));


        public double HeightScale
        {
            get { return (double)GetValue(HeightScaleProperty); }
            set { SetValue(HeightScaleProperty, value); }
        }
        public static readonly DependencyProperty HeightScaleProperty =
            DependencyProperty.Register("HeightScale", typeof(double), typeof(LayoutAnimationPanel),
                new PropertyMetadata(1.0, OnLayoutPropertyChanged));


        public double MaxHeightWeight
        {
            get { return (double)GetValue(MaxHeightWeightProperty); }
            set { SetValue(MaxHeightWeightProperty, value); }
        }
        /// <summary>
        /// Blend factor between the weighted average (0) and the tallest child's height (1); values
        /// in between mix the two linearly.
        /// </summary>
        public static readonly DependencyProperty MaxHeightWeightProperty =
            DependencyProperty.Register("MaxHeightWeight", typeof(double), typeof(LayoutAnimationPanel),
                new PropertyMetadata(0.0, OnLayoutPropertyChanged));



        public double MaxWidthWeight
        {
            get { return (double)GetValue(MaxWidthWeightProperty); }
            set { SetValue(MaxWidthWeightProperty, value); }
        }
        public static readonly DependencyProperty MaxWidthWeightProperty =
            DependencyProperty.Register("MaxWidthWeight", typeof(double), typeof(LayoutAnimationPanel),
                new PropertyMetadata(0.0, OnLayoutPropertyChanged));


        public static double GetWidthWeight(DependencyObject obj)
        {
            return (double)obj.GetValue(WidthWeightProperty);
        }
        public static void SetWidthWeight(DependencyObject obj, double value)
        {
            obj.SetValue(WidthWeightProperty, value);
        }
        /// <summary>
        /// Per-child weight in the width average; a child with weight 0 does not count toward the
        /// panel's width.
        /// </summary>
        public static readonly DependencyProperty WidthWeightProperty =
            DependencyProperty.RegisterAttached("WidthWeight", typeof(double), typeof(LayoutAnimationPanel),
                new PropertyMetadata(1.0, OnChildLayoutPropertyChanged));



        public static double GetHeightWeight(DependencyObject obj)
        {
            return (double)obj.GetValue(HeightWeightProperty);
        }
        public static void SetHeightWeight(DependencyObject obj, double value)
        {
            obj.SetValue(HeightWeightProperty, value);
        }
        public static readonly DependencyProperty HeightWeightProperty =
            DependencyProperty.RegisterAttached("HeightWeight", typeof(double), typeof(LayoutAnimationPanel),
                new PropertyMetadata(1.0, OnChildLayoutPropertyChanged));


        private static void OnLayoutPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            LayoutAnimationPanel panel = (LayoutAnimationPanel)sender;
            panel.InvalidateMeasure();
        }

        /// <summary>
        /// Child weights live on the children, so the change is pushed to the child's parent;
        /// nothing happens unless the child is a FrameworkElement whose Parent is also a
        /// FrameworkElement.
        /// </summary>
        private static void OnChildLayoutPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            FrameworkElement f = sender as FrameworkElement;
            if (f != null)
            {
                FrameworkElement parent = f.Parent as FrameworkElement;
                if (parent != null)
                {
                    parent.InvalidateMeasure();
                }
            }
        }

        static double Saturate(double v)
        {
            return Math.Max(0, Math.Min(1, v));
        }

        static double Clamp(double v, double min, double max)
        {
            return Math.Max(min, Math.Min(max, v));
        }

        /// <summary>
        /// Example for width: children 100 and 300 wide with weights 1 and 3 give (100 + 900) / 4 =
        /// 250; MaxWidthWeight 0.5 gives 250 * 0.5 + 300 * 0.5 = 275; WidthScale 0.8 gives 220,
        /// which is then clamped to the available width.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            // our desired size
            Size ds = new Size(0, 0);

            // sum of the weights for the weighted average
            Size ws = new Size(0, 0);

            Size Max = new Size(0, 0);

            foreach (UIElement e in Children)
            {
                e.Measure(availableSize);
                Size r = new Size(GetWidthWeight(e), GetHeightWeight(e));
                Size c = e.DesiredSize;

                ws.Width += r.Width;
                ws.Height += r.Height;


                ds.Width += r.Width * c.Width;
                ds.Height += r.Height * c.Height;

                Max.Width = Math.Max(Max.Width, c.Width);
                Max.Height = Math.Max(Max.Height, c.Height);
            }

            // With no children, or weights summing to zero, this divides by zero and yields NaN or
            // infinity; the checks below turn such results into 0.
            ds = new Size(ds.Width / ws.Width, ds.Height / ws.Height);

            ds.Width = ds.Width * (1 - MaxWidthWeight) + Max.Width * MaxWidthWeight;
            ds.Height = ds.Height * (1 - MaxHeightWeight) + Max.Height * MaxHeightWeight;

            ds.Width *= WidthScale;
            ds.Height *= HeightScale;

            // Clamping keeps the desired size within what the parent offered, even when scales
            // above 1 would ask for more.
            ds.Width = Clamp(ds.Width, 0, availableSize.Width);
            ds.Height = Clamp(ds.Height, 0, availableSize.Height);

            if (double.IsNaN(ds.Width) || double.IsInfinity(ds.Width))
                ds.Width = 0;

            if (double.IsNaN(ds.Height) || double.IsInfinity(ds.Height))
                ds.Height = 0;

            return ds;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement e in Children)
            {
                // Every child gets the same rectangle at the origin, so the children overlap
                // completely, such as outgoing and incoming content during a transition.
                e.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
            }

            return finalSize;
        }
    }
}
