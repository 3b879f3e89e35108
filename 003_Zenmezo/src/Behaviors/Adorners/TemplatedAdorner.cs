/*
 * Shows one FrameworkElement as an adorner over another element. The constructor adds it as both
 * visual and logical child, and the overrides expose it as the only visual child. Layout then
 * stretches it over all the space offered.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Zenmezo.Behaviors.Adorners
{
    class TemplatedAdorner : Adorner
    {
        private FrameworkElement _frameworkElementAdorner;

        public TemplatedAdorner(UIElement adornedElement, FrameworkElement frameworkElementAdorner)
            : base(adornedElement)
        {
            _frameworkElementAdorner = frameworkElementAdorner;
            this.AddVisualChild(_frameworkElementAdorner);
            this.AddLogicalChild(_frameworkElementAdorner);
        }

        protected override Visual GetVisualChild(int index)
        {
            // The index is not checked, which holds only while VisualChildrenCount stays 1.
            return _frameworkElementAdorner;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Giving the hosted element explicit sizes makes it take the space offered rather than
            // its content's size.
            this._frameworkElementAdorner.Width = constraint.Width;
            this._frameworkElementAdorner.Height = constraint.Height;
            return constraint;
        }

        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            // Placed at the adorner's origin so it covers finalSize exactly.
            this._frameworkElementAdorner.Arrange(new Rect(new System.Windows.Point(0, 0), finalSize));
            return finalSize;
        }
    }
}
