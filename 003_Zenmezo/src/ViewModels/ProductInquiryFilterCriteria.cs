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
        /// Copy constructor: each list is copied into a new List, so later edits to this filter's
        /// lists do not change the source filter. A null list on the source throws
        /// ArgumentNullException here, and Status is not copied.
        /// </summary>
        public TaskFilterCriteria(TaskFilterCriteria taskFilterCriteria)
            : this()
        {
            this.OperatorNumbers = new List<string>(taskFilterCriteria.OperatorNumbers);
            this.SpecificationNos = new List<string>(taskFilterCriteria.SpecificationNos);
            this.MachineToolNumbers = new List<string>(taskFilterCriteria.MachineToolNumbers);
            this.ToolCategorys = new List<string>(taskFilterCriteria.ToolCategorys);
            this.ToolTips = new List<string>(taskFilterCriteria.ToolTips);
            this.ToolNumbers = new List<string>(taskFilterCriteria.ToolNumbers);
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
                // object.Equals compares the boxed nullable values, so null equals null and
                // setting the same status raises no PropertyChanged notification for the screen.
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
        /// TaskStatus may be null, which lets a selection list offer an entry that applies no
        /// status filter.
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
