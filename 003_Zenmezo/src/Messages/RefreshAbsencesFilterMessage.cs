namespace Zenmezo.Messages
{
    /// <summary>
    /// Asks the absence view model given as Context to filter again with FilterCriteria.
    /// </summary>
    public class RefreshAbsencesFilterMessage
    {
        public RefreshAbsencesFilterMessage(object context, object filterCriteria)
        {
            Context = context;
            FilterCriteria = filterCriteria;
        }

        public object Context { get; }

        public object FilterCriteria { get; }
    }
}
