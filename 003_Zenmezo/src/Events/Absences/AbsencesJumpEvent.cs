using System;
using System.Collections.Generic;

namespace Zenmezo.Events.Absences
{
    /// <summary>
    /// Sent after an absence jump has added absences for the given pupils.
    /// </summary>
    public class AbsencesJumpEvent
    {
        public AbsencesJumpEvent(List<Guid> pupilIds)
        {
            PupilIds = pupilIds;
        }

        public List<Guid> PupilIds { get; }
    }
}
