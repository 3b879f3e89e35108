/*
 * Links two combo boxes: picking a course reloads the pupil combo with that course's pupils, or
 * with all pupils when the pick is an AllCourse or null. Courses are loaded once at
 * initialization, except in design mode. The Id properties map between Guids and the selected
 * entities. Their setters do nothing until the matching ItemsSource holds a List, so courses must
 * be loaded before CurrentCourseId is set, and pupils before CurrentPupilId is set.
 */
using DevExpress.Xpf.Editors;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Zenmezo.Views
{
    public partial class CoursePupilSelectionControl: UserControl
    {
        public CoursePupilSelectionControl()
        {
            InitializeComponent();
        }
        private void CoursesComboBox_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            Course course = e.NewValue as Course;
            // e.NewValue may be null, which GetPupils treats like the all-courses entry.
            PupilsComboBox.ItemsSource = GetPupils(course);
        }
        #region Properties
        public Guid? CurrentCourseId
        {
            get
            {
                var currentCourse = CoursesComboBox.SelectedItem as Course;
                if (currentCourse != null)
                {
                    return currentCourse.Id;
                }
                return null;
            }
            set
            {
                var items = CoursesComboBox.ItemsSource as List<Course>;
                if (items != null)
                {
                    var selectedCourse = items.FirstOrDefault(course => course.Id == value);
                    // An Id that matches no course, null included, falls back to the first course
                    // in the list.
                    CoursesComboBox.SelectedItem = selectedCourse ?? items.FirstOrDefault();
                }
            }
        }
        public Guid? CurrentPupilId
        {
            get
            {
                var currentPupil = PupilsComboBox.EditValue as Pupil;
                if (currentPupil != null)
                {
                    return currentPupil.Id;
                }
                return null;
            }
            set
            {
                var items = PupilsComboBox.ItemsSource as List<Pupil>;
                if (items != null)
                {
                    // An Id that matches no pupil sets EditValue to null, clearing the pupil
                    // selection.
                    PupilsComboBox.EditValue = items.FirstOrDefault(pupil => pupil.Id == value);
                }
            }
        }

        public Course CurrentCourse
        {
            get
            {
                return CoursesComboBox.EditValue as Course;
            }
        }

        public Pupil CurrentPupil
        {
            get
            {
                return PupilsComboBox.EditValue as Pupil;
            }
        }
        #endregion
        /// <summary>
        /// The lists are built with ToList inside the using block, so they are fully read before
        /// the unit of work is disposed.
        /// </summary>
        private IEnumerable<Pupil> GetPupils(Course course)
        {
            List<Pupil> pupils;
            using (var unitOfWork = new UnitOfWork())
            {
                if (course is AllCourse || course == null)
                {
                    pupils = ZenmezoService.Instance.AllPupils.ToList();
                }
                else
                {
                    pupils = ZenmezoService.Instance.PupilsFromCourse(course).ToList();
                }
            }
            // A new, empty Pupil goes first, so the list has at least one entry even when a course
            // has no pupils.
            pupils.Insert(0, new Pupil());
            return pupils;
        }

        private void CoursePupilSelectionControl_OnInitialized(object sender, EventArgs e)
        {
            // In the designer, no courses are loaded.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            List<Course> courses;
            using (var unitOfWork = new UnitOfWork())
            {
                // The list already starts with the "all" entry.
                courses = ZenmezoService.Instance.AllCourses.ToList();
            }
            CoursesComboBox.ItemsSource = courses;
        }
    }
}
