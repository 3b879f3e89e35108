using System.Windows;
using System.Windows.Markup;

namespace Cyterix.DxCore
{
    public static class ComponentExtensions
    {
        /// <summary>
        /// Loads the element's XAML: the BAML compiled from its x:Class markup.
        /// </summary>
        public static void InitializeComponentUsingBamlAndVisualStateManager(this FrameworkElement element)
        {
            ((IComponentConnector)element).InitializeComponent();
        }
    }
}
