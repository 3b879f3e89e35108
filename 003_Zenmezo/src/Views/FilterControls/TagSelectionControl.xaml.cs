/*
 * Shows every known note tag in a list box and lets the user pick some of them as a note filter.
 * Whenever CurrentFilterCriteria is replaced, the list is rebuilt from the shared tag collection,
 * with tags already in the criteria preselected. The filter button copies the selection back into
 * that same criteria object and broadcasts it, together with the DataContext, through the default
 * messenger.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Zenmezo.ViewModels;
using DevExpress.Mvvm;
using Singletons;


namespace Zenmezo.Views.FilterControls
{
    /// <summary>
    /// Interaction logic for TagSelectionControl.xaml
    /// </summary>
    public partial class TagSelectionControl : UserControl
    {

        #region Dependency property

        public static readonly DependencyProperty ShowPupilAndCourseProperty =
            DependencyProperty.Register("ShowPupilAndCourse", typeof(bool), typeof(TagSelectionControl), new UIPropertyMetadata(false));

        /// <summary>
        /// Only replacing the criteria object triggers a rebuild; changing its Tags collection in
        /// place does not refresh the list.
        /// </summary>
        public static readonly DependencyProperty CurrentFilterCriteriaProperty = DependencyProperty.Register(
            "CurrentFilterCriteria",
            typeof(NoteFilterCriteria),
            typeof(TagSelectionControl),
            new UIPropertyMetadata(null, OnFilterCriteriaChanged));

        public bool ShowPupilAndCourse
        {
            get { return (bool)GetValue(ShowPupilAndCourseProperty); }
            set { SetValue(ShowPupilAndCourseProperty, value); }
        }

        public NoteFilterCriteria CurrentFilterCriteria
        {
            get => (NoteFilterCriteria)GetValue(CurrentFilterCriteriaProperty);
            set => SetValue(CurrentFilterCriteriaProperty, value);
        }

        #endregion

        public TagSelectionControl()
        {
            InitializeComponent();
        }

        private static void OnFilterCriteriaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as TagSelectionControl;
            if (control == null) return;

            // Items are added directly rather than bound, so the list is cleared first to keep
            // tags from an earlier criteria from showing twice.
            control.TagListBox.Items.Clear();
            foreach (var tagText in ZenmezoService.Instance.AllNoteTags)
            {
                var tag = tagText;
                // With null criteria nothing is preselected, because comparing the null-propagated
                // result to true yields false.
                bool isSelected = control.CurrentFilterCriteria?.Tags.Contains(tag) == true;
                control.TagListBox.Items.Add(tag);
                if(isSelected)
                    control.TagListBox.SelectedItems.Add(tag);
            }
        }

        private void DoFilter_Click(object sender, RoutedEventArgs e)
        {
            // Requires CurrentFilterCriteria to be set; the selection replaces the previous tags
            // rather than adding to them.
            CurrentFilterCriteria.Tags.Clear();
            foreach (var tag in this.TagListBox.SelectedItems)
            {
                CurrentFilterCriteria.Tags.Add(tag as string);
            }

            // Receivers get the same criteria instance that was changed above, paired with this
            // control's DataContext.
            Messenger.Default.Send(new NoteFilterContext(DataContext, CurrentFilterCriteria));
        }
    }
} 
