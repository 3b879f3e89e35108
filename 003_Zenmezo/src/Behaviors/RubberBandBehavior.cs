/*
 * Adds rubber-band selection to a ListBox by placing a RubberBandAdorner over it in its adorner
 * layer.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interactivity;
namespace Zenmezo.Behaviors
{
    [Description("Enable Rubberband selection for a WPF listbox object.")]
    public class RubberBandBehavior : Behavior<ListBox>
    {
        public RubberBandBehavior()
        {
           
        }

        protected override void OnAttached()
        {
            // The adorner layer is looked up only after the ListBox has loaded, because it is
            // found by searching the visual tree above the element; a new adorner is added each
            // time Loaded fires.
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            base.OnAttached();

        }
        private void AssociatedObject_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            RubberBandAdorner rubberBandAdorner = new RubberBandAdorner(AssociatedObject);
            AdornerLayer.GetAdornerLayer(AssociatedObject).Add(rubberBandAdorner);
        }
        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            base.OnDetaching();
        }
    }
}
