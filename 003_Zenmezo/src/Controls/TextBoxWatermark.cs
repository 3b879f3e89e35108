/*
 * A TextBox that adds dependency properties for a watermark, an icon style, a temporary string and
 * a border corner radius, and whose default style is looked up under its own type key. Once its
 * template is applied, it hooks the template's content host ScrollViewer so that mouse-wheel input
 * does not scroll inside the box and is passed to the visual parent instead.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Zenmezo.Controls
{
    public class TextBoxWatermark : TextBox
    {
        private ScrollViewer Scroll;

        /// <summary>
        /// Typed as object, so the watermark can be a string or any other content. It defaults to
        /// null.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark",
            typeof(object),
            typeof(TextBoxWatermark),
            new UIPropertyMetadata(null)
        );

        public static readonly DependencyProperty IsWatermarkProperty = DependencyProperty.Register(
            "IsWatermark",
            typeof(bool),
            typeof(TextBoxWatermark),
            new UIPropertyMetadata(false)
        );

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            "Icon",
            typeof(Style),
            typeof(TextBoxWatermark),
            new UIPropertyMetadata(null)
        );

        /// <summary>
        /// The name passed to Register must match the CLR property name for XAML and bindings to
        /// resolve. nameof keeps this property in step if it is renamed, while the others rely on
        /// literal strings.
        /// </summary>
        public static readonly DependencyProperty TemporaryProperty = DependencyProperty.Register(
            nameof(Temporary),
            typeof(string),
            typeof(TextBoxWatermark),
            new UIPropertyMetadata(null)
        );

        /// <summary>
        /// Registered without metadata, so its default is default(CornerRadius), which is zero on
        /// every corner.
        /// </summary>
        public static readonly DependencyProperty BorderCornerRadiusProperty = DependencyProperty.Register(
            "BorderCornerRadius",
            typeof(CornerRadius),
            typeof(TextBoxWatermark)
        );

        public TextBoxWatermark()
        {
        }

        static TextBoxWatermark()
        {
            // Overriding DefaultStyleKey makes WPF look up a style keyed by TextBoxWatermark in
            // the theme dictionaries. Without this, the plain TextBox style would apply.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxWatermark), new FrameworkPropertyMetadata(typeof(TextBoxWatermark)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must provide a ScrollViewer named PART_ContentHost, which the next line
            // subscribes to.
            Scroll = GetTemplateChild("PART_ContentHost") as ScrollViewer;
            this.Scroll.PreviewMouseWheel += Scroll_PreviewMouseWheel;
        }

        /// <summary>
        /// Runs during the tunnelling preview, before the inner ScrollViewer can consume the wheel.
        /// Marking the event handled stops the inner ScrollViewer from scrolling. A new wheel event
        /// is raised on the visual parent, so wheel scrolling can reach an enclosing scroll area.
        /// </summary>
        private void Scroll_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
            // If the visual parent is missing or is not a UIElement, the wheel event is simply
            // dropped. Source is set to this text box so that handlers further up see it as the
            // origin.
            var parent = VisualTreeHelper.GetParent(this) as UIElement;
            parent?.RaiseEvent(new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = UIElement.MouseWheelEvent, Source = this });
        }

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public bool IsWatermark
        {
            get { return (bool)GetValue(IsWatermarkProperty); }
            set { SetValue(IsWatermarkProperty, value); }
        }

        public Style Icon
        {
            get { return (Style)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public string Temporary
        {
            get { return (string)GetValue(TemporaryProperty); }
            set { SetValue(TemporaryProperty, value); }
        }

        public CornerRadius BorderCornerRadius
        {
            get { return (CornerRadius)GetValue(BorderCornerRadiusProperty); }
            set { SetValue(BorderCornerRadiusProperty, value); }
        }
    }
}
