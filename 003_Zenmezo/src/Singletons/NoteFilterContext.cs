/*
 * Pairs a sender object with NoteFilterCriteria, both fixed at construction and exposed read-only
 * as Source and Criteria.
 */
using Zenmezo.ViewModels;

namespace Singletons
{
    internal class NoteFilterContext
    {
        private readonly object _sender;
        private readonly NoteFilterCriteria _filterCriteria;

        /// <summary>
        /// Neither argument is checked, so a null sender or null criteria is stored and returned as
        /// is.
        /// </summary>
        public NoteFilterContext(object sender, NoteFilterCriteria filterCriteria)
        {
            _sender = sender;
            _filterCriteria = filterCriteria;
        }

        public Zenmezo.ViewModels.NoteFilterCriteria Criteria => _filterCriteria;
        public object Source => _sender;
    }
}
