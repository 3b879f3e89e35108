/*
 * Holds the criteria for filtering tasks: a serializable filter that adds an optional status to
 * the pupil, course and date-range values it inherits, and notifies listeners when the status
 * really changes. A copy constructor builds an independent filter from an existing one. A small
 * status/name pair sits alongside.
 */
using Zenmezo.DataAccess;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zenmezo.ViewModels
{
    [System.Serializable]
    [JsonObject]
    public class TaskFilterCriteria : FilterCriteriaBase
    {
        public TaskFilterCriteria()
        {

        }
        /// <summary>
        /// Copy constructor: copies the pupil, course, date range and status of the source filter.
        /// </summary>
        public TaskFilterCriteria(TaskFilterCriteria taskFilterCriteria)
            : this()
        {
            // The constructor copies only these six values; anything else on the source filter is
            // not carried over.
            this.PupilId = taskFilterCriteria.PupilId;
            this.CourseId = taskFilterCriteria.CourseId;
            this.FromDate = taskFilterCriteria.FromDate;
            this.ToDate = taskFilterCriteria.ToDate;
            this.DateRangeIntervalItem = taskFilterCriteria.DateRangeIntervalItem;
            this.Status = taskFilterCriteria.Status;
        }

        private int? _status;
        /// <summary>
        /// 任务状态
        /// </summary>
        public int? Status
        {
            get { return _status; }
            set
            {
                // object.Equals treats two nulls, or two equal numbers such as 3 and 3, as the
                // same, so no notification is raised; a change from 3 to null does notify.
                if (object.Equals(value, _status))
                    return;
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }
    }
    /// <summary>
    /// 任务状态结果Item
    /// </summary>
    [System.Serializable]
    public class TaskStatusItem
    {
        public TaskStatusItem()
        {

        }
        /// <summary>
        /// A null status is accepted and stored as given.
        /// </summary>
        public TaskStatusItem(int? taskStatus, string name)
        {
            this.TaskStatus = taskStatus;
            this.Name = name;
        }
        /// <summary>
        /// 任务状态
        /// </summary>
        public int? TaskStatus { get; set; }
        /// <summary>
        /// 名
        /// </summary>
        public string Name { get; set; }
    }
}
