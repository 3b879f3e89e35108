/*
 * Pairs a sender object with TaskFilterCriteria, both fixed at construction and exposed read-only
 * as Source and Criteria.
 */
using Zenmezo.ViewModels;

namespace Singletons
{
    internal class TaskFilterContext
    {
        private readonly object _sender;
        private readonly TaskFilterCriteria _filterCriteria;

        /// <summary>
        /// Neither argument is checked, so a null sender or null criteria is stored and returned as
        /// is.
        /// </summary>
        public TaskFilterContext(object sender, TaskFilterCriteria filterCriteria)
        {
            _sender = sender;
            _filterCriteria = filterCriteria;
        }

        public Zenmezo.ViewModels.TaskFilterCriteria Criteria => _filterCriteria;
        public object Source => _sender;
    }
}
