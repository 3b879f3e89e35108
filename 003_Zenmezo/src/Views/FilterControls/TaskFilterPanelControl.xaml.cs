/*
 * Renders the current task filter, taken from the DataContext, as a stack of read-only text lines:
 * status, date range and, when ShowPupilAndCourse is true, course and pupil. The panel is rebuilt
 * from scratch on construction, on every DataContext change and on every change of
 * ShowPupilAndCourse. Course and pupil ids that match no loaded entity are cleared from the
 * criteria, so rendering also corrects the filter. Each rebuild that finds criteria ends by
 * broadcasting whether any line was shown, together with the ShowPupilAndCourse value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Zenmezo.ViewModels;
using Zenmezo.DataAccess;
using EO.Pdf;
using DevExpress.Mvvm;
using Singletons;

namespace Zenmezo.Views.FilterControls
{
    /// <summary>
    /// Interaction logic for TaskFilterPanelControl.xaml
    /// </summary>
    public partial class TaskFilterPanelControl : UserControl
    {

        #region Dependency property

        /// <summary>
        /// Defaults to true, unlike the other filter controls in this folder; every change triggers
        /// a full rebuild through OnShowPupilAndCourse.
        /// </summary>
        public static readonly DependencyProperty ShowPupilAndCourseProperty =
            DependencyProperty.Register("ShowPupilAndCourse", typeof(bool), typeof(TaskFilterPanelControl), new UIPropertyMetadata(true, OnShowPupilAndCourse));

        public bool ShowPupilAndCourse
        {
            get { return (bool)GetValue(ShowPupilAndCourseProperty); }
            set { SetValue(ShowPupilAndCourseProperty, value); }
        }

        #endregion

        public List<Zenmezo.DataAccess.Entities.Course> AllCourses
        {
            get
            {
                return ZenmezoService.Instance.AllCourses;
            }
        }


        public TaskFilterPanelControl()
        {
            InitializeComponent();
            // Runs once at construction because no DataContext change may follow; the handler
            // below covers every later change.
            UpdateFields();

            this.DataContextChanged += (sender, args) =>
            {
                UpdateFields();
            };
        }

        private static void OnShowPupilAndCourse(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as TaskFilterPanelControl;
            control.UpdateFields();
        }

        public void UpdateFields()
        {
            // Cleared before the DataContext check, so a DataContext that is not a
            // TaskFilterCriteria still removes the lines of an earlier filter.
            FilterPanel.Children.Clear();

            var filterCriteria = this.DataContext as TaskFilterCriteria;
            // In that case the panel stays empty and no panel-state message is sent.
            if (filterCriteria == null) return;

            // status
            string status = "";
            // Any status other than these two, including null or Undefined, adds no status
            // line.
            if (filterCriteria.Status == Zenmezo.DataAccess.Entities.TaskStatus.Open)
            {
                status = Strings.TaskStatusOpened;
            }
            else if (filterCriteria.Status == Zenmezo.DataAccess.Entities.TaskStatus.Finished)
            {
                status = Strings.TaskStatusClosed;
            }
            
            if (status != "")
            {
                var statusText = new TextBlock { Text = status };
                FilterPanel.Children.Add(statusText);
            }

            string dates = "";
            // Either bound alone is enough; a missing bound prints as blank, so only FromDate set
            // gives "Zeitraum: <from> - ".
            if (filterCriteria.FromDate != null || filterCriteria.ToDate != null)
            {
                dates += $"Zeitraum: {GetDatesField(filterCriteria.FromDate)} - {GetDatesField(filterCriteria.ToDate)}";
            }

            if (dates != "")
            {
                var datesText = new TextBlock { Text = dates };
                FilterPanel.Children.Add(datesText);
            }

            if (this.ShowPupilAndCourse)
            {
                Zenmezo.DataAccess.Entities.Course selectedCourse = null;

                if (filterCriteria.CourseId != null)
                {
                    // CourseId is known to be non-null here, so the cast only unwraps the Guid.
                    var identifier = (Guid)filterCriteria.CourseId;
                    selectedCourse = AllCourses.FirstOrDefault(cw => cw.Id == identifier);
                    if (selectedCourse != null)
                    {
                        dates = string.Format("Kurs: {0}", selectedCourse.Name);
                        var textBlockDetails = new TextBlock { Text = dates };
                        FilterPanel.Children.Add(textBlockDetails);
                    }
                    else
                    {
                        // The unmatched id is dropped from the criteria itself, not just from the
                        // display, so anything reading the same criteria afterwards sees no
                        // course.
                        filterCriteria.CourseId = null;
                    }
                }

                if (filterCriteria.PupilId != null)
                {
                    var identifier = (Guid)filterCriteria.PupilId;
                    var selectedPupil = ZenmezoService.Instance.AllPupils.FirstOrDefault(cw => cw.Id == identifier);
                    if (selectedPupil != null)
                    {
                        // The pupil is formatted through its own ToString, while the course uses
                        // its Name.
                        dates = string.Format("Schüler: {0}", selectedPupil);
                        var textBlockDetails = new TextBlock { Text = dates };
                        FilterPanel.Children.Add(textBlockDetails);
                    }
                    else
                    {
                        filterCriteria.PupilId = null;
                    }
                }
            }

            // The count covers every line added above, so the panel counts as active when any
            // status, date, course or pupil line was produced.
            var haveFilter = FilterPanel.Children.Count > 0;
            Messenger.Default.Send(new GeneralPanelState() {ShowPanel = haveFilter, InGeneral = this.ShowPupilAndCourse});
        }

        private object GetDatesField(DateTime? dateTime)
        {
            if (dateTime != null)
            {
                // Uses the shared UI date format; the empty string for null leaves that side of
                // the range blank.
                return ((DateTime)dateTime).ToString(Common.Constants.DateTimeUiFormat);
            }
            return String.Empty;
        }

    }
} 
