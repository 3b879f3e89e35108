/*
 * Filters the schedule item view models held by a WeekSchedulerFilter against its course items,
 * subject items and search text. Both public methods run each item through MatchesFilterConditions
 * and write the outcome to its IsFiltered flag; GetFilteredScheduleItemViewModels also returns the
 * matches in a new list. An item passes when no filter is set, or when any single condition holds,
 * so the conditions combine with OR. Subject-name checks open a new UnitOfWork for each comparison
 * to load the subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.ViewModels.WeekScheduler
{
	/// <summary>
	/// Component to filter the <see cref="ScheduleItemViewModel">schedule item objects</see> in the main Schedule as well as in the Overview of the <see cref="WeekSchedulerViewModel"></see>.
	/// </summary>
	public class FilterComponent
	{
		#region Construction

		public FilterComponent(WeekSchedulerFilter weekSchedulerFilter)
		{
			if (weekSchedulerFilter == null)
			{
				throw new ArgumentNullException(@"weekSchedulerFilter");
			}

			WeekSchedulerFilter = weekSchedulerFilter;
		}

		#endregion

		#region Properties

		public WeekSchedulerFilter WeekSchedulerFilter { get; }

		#endregion

		#region Methods

		/// <summary>
		/// Returns a new collection of <see cref="ScheduleItemViewModel">schedule item view model objects</see> that match the filter conditions.
		/// </summary>
		public List<ScheduleItemViewModel> GetFilteredScheduleItemViewModels()
		{
			List<ScheduleItemViewModel> result = new List<ScheduleItemViewModel>();
			// IsFiltered is written on every item, matching or not, so each call also overwrites
			// flags left by an earlier filter.
			foreach (ScheduleItemViewModel scheduleItemViewModel in WeekSchedulerFilter.ScheduleItemViewModels)
			{
				if (MatchesFilterConditions(scheduleItemViewModel))
				{
					scheduleItemViewModel.IsFiltered = true;
					result.Add(scheduleItemViewModel);
				}
				else
				{
					scheduleItemViewModel.IsFiltered = false;
				}
			}

			return result;
		}

		/// <summary>
		/// Sets the <see cref="ScheduleItemViewModel.IsFiltered"/> property of all <see cref="ScheduleItemViewModel">schedule item view model objects</see> according to the filter conditions.
		/// </summary>
		public void SetFilterState()
		{
			foreach (ScheduleItemViewModel scheduleItemViewModel in WeekSchedulerFilter.ScheduleItemViewModels)
			{
				if (MatchesFilterConditions(scheduleItemViewModel))
				{
					scheduleItemViewModel.IsFiltered = true;
				}
				else
				{
					scheduleItemViewModel.IsFiltered = false;
				}
			}
		}

		private bool IsNoFilterSet()
		{
			// Filtering counts as off only when both item collections are empty and the search
			// text is null or empty.
			if (WeekSchedulerFilter.CourseFilterItems.Count() == 0
				&& WeekSchedulerFilter.SubjectFilterItems.Count() == 0
				&& string.IsNullOrEmpty(WeekSchedulerFilter.SearchText))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		private bool MatchesFilterConditions(ScheduleItemViewModel scheduleItemViewModel)
		{
			if (scheduleItemViewModel != null)
			{
				// A null item never passes, and with no filter set every non-null item passes.
				// Otherwise the checks run in order until one is true: course id, subject id,
				// subject name against each subject item's display name, then subject name against
				// the search text. The search text must equal the subject's name exactly and
				// case-sensitively, so a partial word does not match.
				if (!IsNoFilterSet())
				{
					if (IsInFilterItems(scheduleItemViewModel.ScheduleItem, WeekSchedulerFilter.CourseFilterItems, MatchesCourseId)
						|| IsInFilterItems(scheduleItemViewModel.ScheduleItem, WeekSchedulerFilter.SubjectFilterItems, MatchesSubjectId)
						|| IsInFilterItems(scheduleItemViewModel.ScheduleItem, WeekSchedulerFilter.SubjectFilterItems, MatchesSubjectName)
						|| MatchesSubjectName(scheduleItemViewModel.ScheduleItem, WeekSchedulerFilter.SearchText))
					{
						return true;
					}

					return false;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns true if any filter item's Id satisfies areEqual; an empty collection gives
		/// false. The loop runs over every item even after a hit.
		/// </summary>
		private bool IsInFilterItems(ScheduleItem scheduleItem, IEnumerable<IFilterItem> filterItems, Func<ScheduleItem, Guid, bool> areEqual)
		{
			bool result = false;
			foreach (IFilterItem filterItem in filterItems)
			{
				if (areEqual(scheduleItem, filterItem.Id))
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Same as the Guid overload but compares display names. The compiler picks this overload
		/// whenever the passed method takes a string, as MatchesSubjectName does.
		/// </summary>
		private bool IsInFilterItems(ScheduleItem scheduleItem, IEnumerable<IFilterItem> filterItems, Func<ScheduleItem, string, bool> areEqual)
		{
			bool result = false;
			foreach (IFilterItem filterItem in filterItems)
			{
				if (areEqual(scheduleItem, filterItem.DisplayName))
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// A schedule item without a course never matches; otherwise the two Guids must be equal.
		/// </summary>
		private bool MatchesCourseId(ScheduleItem scheduleItem, Guid filterItemId)
		{
			Guid? courseId = scheduleItem.CourseId;
			Guid id = filterItemId;
			if (!courseId.HasValue)
			{
				return false;
			}
			else
			{
				return (courseId.GetValueOrDefault() == id);
			}
		}

		private bool MatchesSubjectId(ScheduleItem scheduleItem, Guid filterItemId)
		{
			Guid? subjectId = scheduleItem.SubjectId;
			Guid id = filterItemId;
			if (!subjectId.HasValue)
			{
				return false;
			}
			else
			{
				return (subjectId.GetValueOrDefault() == id);
			}
		}

		/// <summary>
		/// Looks the subject up by id through a UnitOfWork that is disposed before returning. A
		/// missing subject id or an id with no stored subject gives false. The lookup repeats for
		/// every subject item and for the search text.
		/// </summary>
		private bool MatchesSubjectName(ScheduleItem scheduleItem, string subjectName)
		{
			bool result = false;

			using (UnitOfWork unitOfWork = new UnitOfWork())
			{
				if (scheduleItem.SubjectId != null)
				{
					Subject subject = unitOfWork.SubjectRepository.Get(scheduleItem.SubjectId.Value);
					if (subject != null)
					{
						result = (subject.Name == subjectName);
					}
				}
			}

			return result;
		}

		#endregion
	}
}
