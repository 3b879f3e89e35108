/*
 * Dialog that lets the user pick a course, optionally with one course left out, and tick that
 * course's subjects. On load, the courses fill the combo box and the first one is selected. Each
 * change of selection reloads that course's subjects as checkable rows and resets the select-all
 * toggle. After the Import button sets DialogResult to true, a caller reads CurrentCourse and
 * SelectedSubjects.
 */
using System.Linq;
using System.Windows;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.Dialogs.Options
{
    /// <summary>
    /// Interaction logic for ImportSubjectsWindow.xaml
    /// </summary>
    public partial class ImportSubjectsWindow
    {
        /// <summary>
        /// Course left out of the combo box; it stays null when the parameterless constructor is
        /// used, and then every course is listed.
        /// </summary>
        private readonly Course _excludedCourse;

        private bool _canSelectAll = false;

        public ImportSubjectsWindow()
        {
            InitializeComponent();
            // Set through the property after InitializeComponent so that the button already exists
            // and gets its label; the field's initial false is never shown.
            CanSelectAll = true;
        }

        public ImportSubjectsWindow(Course excludedCourse) : this()
        {
            _excludedCourse = excludedCourse;
        }

        /// <summary>
        /// True means the toggle button's next click checks every row; false means it clears them,
        /// and the button label follows the value.
        /// </summary>
        public bool CanSelectAll
        {
            get => _canSelectAll;
            set
            {
                _canSelectAll = value;
                if (_canSelectAll)
                {
                    selectOrUnselectAllButton.Content = "SelectAll";
                }
                else
                {
                    selectOrUnselectAllButton.Content = "UnselectAll";
                }
            }
        }

        public Course CurrentCourse => courseComboBox.SelectedItem as Course;

        private void ImportSubjectsWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            System.Collections.Generic.List<Course> courses;
            using (var unitOfWork = new UnitOfWork())
            {
                // With an excluded course, that course is left out; courses are sorted by name.
                courses = _excludedCourse == null
                    ? unitOfWork.CourseRepository.GetAll().OrderBy(p => p.Name)
                        .ToList()
                    : unitOfWork.CourseRepository.GetAll().Where(p => p.Id != _excludedCourse.Id)
                        .OrderBy(p=>p.Name).ToList();
            }
            courseComboBox.ItemsSource = courses;
            // Selecting the first course raises the selection handler, which loads its subjects;
            // with no courses the selection stays null.
            courseComboBox.SelectedItem = courses.FirstOrDefault();
        }

        private void ImportButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void CourseComboBox_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            var selectedCourse = courseComboBox.SelectedItem as Course;

            using (var unitOfWork = new UnitOfWork())
            {
                var subjects = unitOfWork.SubjectRepository.GetBy(selectedCourse)
                    .Select(SubjectItemViewModel.CreateInstance).ToList();
                subjectListBox.ItemsSource = subjects;
            }
            // After a reload the toggle is reset to select all, whatever the rows' checked state.
            CanSelectAll = true;
        }

        private void SelectAllMenu_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            SelectOrUnselectAll(true);
        }

        private void UnselectAllMenu_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            SelectOrUnselectAll(false);
        }

        private void SelectOrUnselectAllButton_Click(object sender, RoutedEventArgs e)
        {
            SelectOrUnselectAll(CanSelectAll);
        }

        private void SelectOrUnselectAll(bool canSelectAll)
        {
            // Returns before touching CanSelectAll when there are no rows, so on an empty list the
            // toggle label does not flip.
            if (subjectListBox.ItemsSource is not System.Collections.Generic.List<SubjectItemViewModel> subjects) return;
            if (!subjects.Any()) return;
            foreach (var subject in subjects)
            {
                subject.IsChecked = canSelectAll;
            }

            // Flips the toggle: SelectOrUnselectAll(true) leaves CanSelectAll false, so the next
            // button click clears every row.
            CanSelectAll = canSelectAll == false;
        }

        public System.Collections.Generic.List<SubjectItemViewModel> SelectedSubjects
        {
            get
            {
                // Rebuilt on each read from the rows' checked flags; it is an empty list, not
                // null, when no rows are loaded.
                return subjectListBox.ItemsSource is System.Collections.Generic.List<SubjectItemViewModel> items ? items.Where(p => p.IsChecked).ToList() : new();
            }
        }
    }
}
