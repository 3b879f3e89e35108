/*
 * An adorner that shows one FrameworkElement over the adorned element, registering it as both a
 * visual and a logical child and sizing it to the space that layout offers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Singletons
{
    internal class AdornerHost : Adorner
    {
        private FrameworkElement _child;

        public AdornerHost(UIElement adornedElement, FrameworkElement child)
            : base(adornedElement)
        {
                this._child = child;
                this.AddVisualChild(this._child);
                this.AddLogicalChild(this._child);
        }

        protected override Visual GetVisualChild(int index)
        {
            // The index is ignored because the child count is fixed at one.
            return this._child;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Setting the child's Width and Height to the constraint makes it fill the adorner;
            // arrange then places it at the origin with the final size.
            _child.Width = constraint.Width;
            _child.Height = constraint.Height;
            return constraint;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _child.Arrange(new Rect(new Point(0, 0), finalSize));
            return finalSize;
        }
    }
}
