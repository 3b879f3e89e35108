/*
 * Shows the active absence filter as a stack of read-only text lines in ContentPanel, taking the
 * criteria from the control's AbsenceFilterCriteria data context. UpdateFields rebuilds the lines
 * when the control is created, when the data context changes and when ShowPupilAndCourse changes.
 * Each non-empty criterion adds one line: date range, excused types, reasons and absence units,
 * plus course and pupil when ShowPupilAndCourse is true. Course and pupil ids are looked up in
 * ZenmezoService.Instance's shared lists, and an id with no match is cleared from the criteria, so
 * showing the panel can change the filter. After a rebuild, a PanelState message tells listeners
 * whether any line was shown.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.NavBar;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Events.Absences;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Absences;
using Singletons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;

namespace Zenmezo.Views.FilterControls
{
	/// <summary>
	/// Interaction logic for AbsenceFilterPanelControl.xaml
	/// </summary>
	public partial class AbsenceFilterPanelControl : UserControl
    {
        /// <summary>
        /// Defaults to true. Every change runs OnShowPupilAndCourse, which rebuilds the panel so
        /// course and pupil lines appear or disappear at once.
        /// </summary>
        public static readonly DependencyProperty ShowPupilAndCourseProperty =
            DependencyProperty.Register("ShowPupilAndCourse", typeof(bool), typeof(AbsenceFilterPanelControl), new UIPropertyMetadata(true,OnShowPupilAndCourse));
        public bool ShowPupilAndCourse
        {
            get { return (bool)GetValue(ShowPupilAndCourseProperty); }
            set { SetValue(ShowPupilAndCourseProperty, value); }
        }

        public List<Course> AllCourses
        {
            get { return ZenmezoService.Instance.AllCourses; }
        }

        public AbsenceFilterPanelControl()
        {
            InitializeComponent();
            // Runs after InitializeComponent because ContentPanel must already exist. At this
            // point DataContext is often still null, so the call usually just empties the panel.
            UpdateFields();
            DataContextChanged += (sender, args) => 
            {
                UpdateFields();
            };
        }

        /// <summary>
        /// The callback is registered only for this control type, so d is always an
        /// AbsenceFilterPanelControl.
        /// </summary>
        private static void OnShowPupilAndCourse(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as AbsenceFilterPanelControl).UpdateFields();
        }

        public void UpdateFields()
        {
            // Clearing first stops repeated rebuilds from piling up lines. A null or non-filter
            // DataContext returns with an empty panel and sends no PanelState message.
            ContentPanel.Children.Clear();
            var filter = this.DataContext as AbsenceFilterCriteria;
            if (filter == null) return;

            string text = "";
            if (filter.FromDate != null || filter.ToDate != null)
            {
                // Shows "start - end"; a missing side renders as an empty string, so only
                // ToDate set gives " - 2024-05-31" in the UI date format.
                text += string.Format("{0} - {1}", dtDate(filter.FromDate), dtDate(filter.ToDate));
            }

            if (text != "")
            {
                TextBlock t = new TextBlock() { Text = text };
                ContentPanel.Children.Add(t);
            }
            // From here on, text is overwritten for each section rather than appended, so every
            // criterion gets its own TextBlock.
            if ((filter.ExcusedTypes != null) && (filter.ExcusedTypes.Any()))
            {
                // Excused types are listed by Name, comma-separated, with the unexcused label
                // added at the end.
                text = $"{Properties.Resources.PeriodSummaryLabel}: {Properties.Resources.Label_Excuse}:\r\n\t" + string.Join(", ", filter.ExcusedTypes.Select(p => p.Name)) + $" {Properties.Resources._Label_Unexcused}";
                TextBlock t = new TextBlock() { Text = text };
                ContentPanel.Children.Add(t);
            }
            if (filter.AbsenceReasons != null)
            {
                if (filter.AbsenceReasons.Any())
                {
                    // Reasons are plain strings, so they are joined as they are, with no
                    // projection.
                    text = $"{Properties.Resources.PeriodSummaryLabel}: {Properties.Resources.Label_Reasons}:\r\n\t" + string.Join(", ", filter.AbsenceReasons) + $" {Properties.Resources._Label_Unexcused}";
                    TextBlock t = new TextBlock() { Text = text };
                    ContentPanel.Children.Add(t);
                }
            }
            if (filter.AbsenceUnits != null)
            {
                if (filter.AbsenceUnits.Any())
                {
                    text = $"{Properties.Resources.PeriodSummaryLabel}: {Properties.Resources.Label_AbsenceCategory}:\r\n\t" + string.Join(", ", filter.AbsenceUnits.Select(i => i.Name));
                    TextBlock t = new TextBlock() { Text = text };
                    ContentPanel.Children.Add(t);
                }
            }

            // When false, the course and pupil lines are hidden and their ids are neither checked
            // nor cleared.
            if (ShowPupilAndCourse)
            {
                if (filter.CourseId != null)
                {
                    // The CourseId is looked up in the shared reference data; a match adds a
                    // course line.
                    var course = this.AllCourses.FirstOrDefault(cc => cc.Id == filter.CourseId.Value);
                    if (course != null)
                    {
                        text = string.Format(Properties.Resources._Lbl_EG, course?.Name);
                        TextBlock t = new TextBlock() { Text = text };
                        ContentPanel.Children.Add(t);
                    }
                    else
                    {                        
                        // Setting the id to null changes the shared criteria object, so later
                        // filtering no longer uses an id that has no matching course.
                        filter.CourseId = null;
                    }
                }
                if (filter.PupilId != null)
                {
                    var pupil = ZenmezoService.Instance.AllPupils.FirstOrDefault(p => p.Id == filter.PupilId.Value);
                    if (pupil != null)
                    {
                        // The pupil object itself is passed to the format, so its ToString result
                        // is what appears.
                        text = string.Format(Properties.Resources._Lbl_EP, pupil);
                        TextBlock t = new TextBlock() { Text = text };
                        ContentPanel.Children.Add(t);
                    }
                    else
                    {                    
                        // As with the course, an unknown PupilId is removed from the filter.
                        filter.PupilId = null;
                    }
                }
            }

            // ShowPanel is true once at least one line was added. InGeneral carries the current
            // ShowPupilAndCourse value.
            Messenger.Default.Send(new PanelState { ShowPanel = ContentPanel.Children.Count > 0, InGeneral = ShowPupilAndCourse });
        }

        /// <summary>
        /// A missing date gives an empty string, so the range format still prints its separator
        /// with one side blank.
        /// </summary>
        private object dtDate(DateTime? date)
        {
            if (date.HasValue)
            {
                return date.Value.ToString(Properties.Resources.Constants_DateTimeUiFormat);
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
