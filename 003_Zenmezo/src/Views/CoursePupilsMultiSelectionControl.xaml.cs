/*
 * Shows a course picker with a checkable list of that course's pupils. Init fills the course combo
 * box, and each change of the selected course rebuilds the pupil list from the shared service.
 * Pupils passed as defaults are checked on the first rebuild and then forgotten, while excluded
 * pupils are removed on every rebuild. The toggle button, the select/unselect menu items and list
 * selection changes all end in OnPupilSelectionChanged, which rewrites the status text from the
 * count of checked pupils.
 */
using DevExpress.Xpf.Bars;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Utils;
using Zenmezo.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Zenmezo.Views
{
	/// <summary>
	/// Lets the user pick a course and check several of its pupils
	/// </summary>
	public partial class CoursePupilsMultiSelectionControl : UserControl
	{
		/// <summary>
		/// Pupils to pre-check. The next course selection change consumes them and sets this to
		/// null, so later course switches don't re-check them.
		/// </summary>
		private List<PupilViewModel> _defaultPupils;
		/// <summary>
		/// Never cleared, so these pupils are left out of every list built after Init.
		/// </summary>
		private List<PupilViewModel> _excludedPupils;
		public CoursePupilsMultiSelectionControl()
		{
			InitializeComponent();
			// Assigned through the property rather than the field, so the button gets its "select
			// all" label at startup.
			CanSelectAll = true;
		}

		public Course CurrentCourse
		{

			get
			{
				return courseComboBox.SelectedItem as Course;
			}
		}

		private bool _canSelectAll = false;
		public bool ShowArchive { get; set; }

		/// <summary>
		/// True means the toggle button checks everything on its next click. The setter keeps the
		/// button's label in step with that.
		/// </summary>
		public bool CanSelectAll
		{
			get => _canSelectAll;

			set
			{
				_canSelectAll = value;
				if (_canSelectAll)
					selectOrUnselectAllButton.Content = Properties.Resources.Command_Select_All;
				else
					selectOrUnselectAllButton.Content = Properties.Resources.Command_Unselect_All;
			}
		}
		public List<PupilViewModel> CurrentSelectedPupils
		{
			get
			{
				// Returns null until a course has filled the list, and OnPupilSelectionChanged
				// treats null as nothing checked.
				if (pupilsListBox.ItemsSource is List<PupilViewModel> pupils)
					return pupils.Where(p => p.IsChecked).ToList();

				return null;
			}
		}
		public void Init(Guid? defaultCourseId, List<PupilViewModel> defaultPupils, Course excludedCourse = null, List<PupilViewModel> excludedPupils = null)
		{
			var courses = new List<Course>();
			_defaultPupils = defaultPupils;
			_excludedPupils = excludedPupils;
			var oCourses = (ShowArchive ? ZenmezoService.Instance.AllCourses : ZenmezoService.Instance.AllActiveCourses)
					.Where(c => !c.IsAllCourse)
					.OrderBy(c => c.Name).ToList();

			if (excludedCourse != null)
				courses.AddRange(oCourses.Where(c => c.Id != excludedCourse.Id));
			else
				courses.AddRange(oCourses);

			// Inserted after the excludedCourse filter, so the all-courses entry always heads the
			// list and is never excluded.
			courses.Insert(0, new AllCourse { Name = Properties.Resources.Ribbon_AllCourses });

			courseComboBox.ItemsSource = courses;

			if (defaultCourseId != null)
			{
				// An unknown id yields null here, and the next check then falls back to the
				// all-courses entry.
				courseComboBox.SelectedItem = courses.FirstOrDefault(c => c.Id == defaultCourseId.Value);
			}
			if (courseComboBox.SelectedItem == null)
			{
				courseComboBox.SelectedItem = courses.FirstOrDefault(c => c is AllCourse);
			}

			OnPupilSelectionChanged();
		}

		private void CourseComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var course = courseComboBox.SelectedItem as Course;
			// Wraps each pupil in a new view model on every course change, so checks made under
			// the previous course are lost.
			var pupils = (ShowArchive ? ZenmezoService.Instance.PupilsFromCourse(course) : ZenmezoService.Instance.GetActivePupils(course)).Select(p => new PupilViewModel(p)).ToList();

			if (_defaultPupils != null)
			{
				foreach (var pupil in _defaultPupils)
				{
					var pupilToSelectInList = pupils.FirstOrDefault(p => p.Pupil.Id == pupil.Pupil.Id);
					if (pupilToSelectInList != null)
						pupilToSelectInList .IsChecked = true;
				}

				_defaultPupils = null;
			}
			if (_excludedPupils != null)
			{
				foreach (var pupil in _excludedPupils)
				{
					var pupilToSelectInList = pupils.FirstOrDefault(p => p.Pupil.Id == pupil.Pupil.Id);
					if (pupilToSelectInList != null)
						pupils.Remove(pupilToSelectInList);
				}
			}

			pupilsListBox.ItemsSource = GetSortedPupilList(pupils);
			CanSelectAll = true;
			OnPupilSelectionChanged();

		}

		private List<PupilViewModel> GetSortedPupilList(IEnumerable<PupilViewModel> source)
		{
			var sortInfos = new List<SortInfo<PupilViewModel>>();
			// CurrentSortProperty, parsed as a sort direction, orders pupils by checked state
			// first. CurrentSortOrder then orders them by full name. A setting that fails to parse
			// just drops its key, and with neither key the service's order is kept.
			if (Enum.TryParse(Zenmezo.Properties.Settings.Default.CurrentSortProperty, true, out ListSortDirection direction))
			{
				sortInfos.Add(new SortInfo<PupilViewModel> { Field = p => p.IsChecked, Direction = direction });
			}
			if (Enum.TryParse(Zenmezo.Properties.Settings.Default.CurrentSortOrder, true, out ListSortDirection direction2))
			{
				sortInfos.Add(new SortInfo<PupilViewModel> { Field = p => p.FullName, Direction = direction2 });
			}
			if (sortInfos.Any())
			{
				return source.OrderByMultiple(sortInfos.ToArray()).ToList();
			}

			return source.ToList();
		}

		private void SelectAllMenu_OnItemClick(object sender, ItemClickEventArgs e)
		{
			SelectAll(true);
		}

		private void UnselectAllMenu_OnItemClick(object sender, ItemClickEventArgs e)
		{
			SelectAll(false);
		}

		private void SelectAll(bool isChecked)
		{
			if(pupilsListBox.ItemsSource is List<PupilViewModel> pupils)
			{
					foreach (var pupil in pupils)
						pupil.IsChecked = isChecked;

					// After checking everyone the button offers to unselect, and after clearing
					// everyone it offers to select.
					CanSelectAll = !isChecked;

			}

			OnPupilSelectionChanged();
		}

		private void SelectOrUnselectAllButton_Click(object sender, RoutedEventArgs e)
		{
			// With CanSelectAll true this checks everyone, which flips CanSelectAll to false for
			// the next click.
			SelectAll(CanSelectAll);
		}

		private void OnPupilSelectionChanged()
		{
			string message = Properties.Resources.Absence_Jump_Please_Select_Pupil;
			
			var selectedPupils = CurrentSelectedPupils;
			
			if (selectedPupils != null)
			{
				// Zero checked pupils keeps the prompt message. One checked pupil gives the
				// singular text.
				var nbPupils = selectedPupils.Count();
				if (nbPupils == 1)

					message = "1 pupil selected";
				else if (nbPupils > 1)

					message = string.Format("{0} pupils selected", nbPupils);

			}

			statusTextBlock.Text = message;
		}

		private void PupilsListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			OnPupilSelectionChanged();
		}
	}
}
