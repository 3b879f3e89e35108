using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Zenmezo.Behaviors
{
    /// <summary>
    /// Draws a selection rectangle over a list box while the left button is dragged on it, and
    /// selects the items the rectangle touches when the button is released.
    /// </summary>
    public class RubberBandAdorner : Adorner
    {
        private readonly ListBox _listBox;
        private Point? _startPoint;
        private Point _endPoint;

        public RubberBandAdorner(ListBox adornedElement)
            : base(adornedElement)
        {
            _listBox = adornedElement;
            // The adorner itself takes no hits, so the list box keeps its own clicks.
            IsHitTestVisible = false;
            _listBox.PreviewMouseLeftButtonDown += OnMouseLeftButtonDown;
            _listBox.PreviewMouseMove += OnMouseMove;
            _listBox.PreviewMouseLeftButtonUp += OnMouseLeftButtonUp;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press on an item is the item's own click; only a press on the free area starts a band.
            if (ItemsControl.ContainerFromElement(_listBox, (DependencyObject)e.OriginalSource) != null) return;
            _startPoint = e.GetPosition(_listBox);
            _endPoint = _startPoint.Value;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_startPoint == null) return;
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                _startPoint = null;
                InvalidateVisual();
                return;
            }
            _endPoint = e.GetPosition(_listBox);
            InvalidateVisual();
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_startPoint == null) return;
            var band = new Rect(_startPoint.Value, e.GetPosition(_listBox));
            _startPoint = null;
            InvalidateVisual();

            if (_listBox.SelectionMode == SelectionMode.Single) return;
            _listBox.SelectedItems.Clear();
            foreach (var item in _listBox.Items)
            {
                var container = _listBox.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
                if (container == null || !container.IsVisible) continue;
                var bounds = container.TransformToAncestor(_listBox).TransformBounds(new Rect(0, 0, container.ActualWidth, container.ActualHeight));
                if (band.IntersectsWith(bounds))
                {
                    _listBox.SelectedItems.Add(item);
                }
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (_startPoint == null) return;
            var fill = new SolidColorBrush(SystemColors.HighlightColor) { Opacity = 0.2 };
            drawingContext.DrawRectangle(fill, new Pen(SystemColors.HighlightBrush, 1), new Rect(_startPoint.Value, _endPoint));
        }
    }
}
