/*
 * Swaps the ContentTemplate of ContentHost between the "SimpleTemplate" and "EditTemplate"
 * resources according to IsReadOnly. The dependency property defaults to true, and its change
 * callback picks the template from the view's resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Zenmezo.Views
{
    /// <summary>
    /// Interaction logic for SmallTeacherView.xaml
    /// </summary>
    public partial class SmallTeacherView : UserControl
    {
        /// <summary>
        /// The callback runs only when the value actually changes, so it does not run for the
        /// default of true.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(Boolean),
            typeof(SmallTeacherView), new PropertyMetadata(true, OnIsReadOnlyChanged));

        public SmallTeacherView()
        {
            InitializeComponent();
        }

        private static void OnIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SmallTeacherView view = d as SmallTeacherView;
            if (view==null)
            {
                return;
            }

            DataTemplate newTemplate;
            // True selects the read-only template, false the editable one.
            if ((Boolean)(e.NewValue))
            {
                newTemplate = (DataTemplate)(view.FindResource("SimpleTemplate"));
            }
            else
            {
                newTemplate = (DataTemplate)(view.FindResource("EditTemplate"));
            }
            view.ContentHost.ContentTemplate = newTemplate;
        }

        public Boolean IsReadOnly { get { return (Boolean)GetValue(IsReadOnlyProperty); } set { SetValue(IsReadOnlyProperty, value); } }
    }
}
