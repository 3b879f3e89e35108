using System;

namespace Zenmezo.Messages
{
    /// <summary>
    /// Asks the absence views to refresh. IsAbsenceControl is set when the sender already updated
    /// its list in place, so the receivers only filter again instead of reloading.
    /// </summary>
    public class RefreshAbsencesMessage
    {
        public RefreshAbsencesMessage(Guid? pupilId = null, bool? refreshAbsenceMonthRows = null)
        {
            PupilId = pupilId;
            IsAbsenceControl = refreshAbsenceMonthRows;
        }

        public Guid? PupilId { get; }

        public bool? IsAbsenceControl { get; }
    }
}
