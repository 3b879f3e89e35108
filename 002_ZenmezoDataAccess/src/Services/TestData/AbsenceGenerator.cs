/*
 * Builds ten fixed sample absences dated from five days before to five days after a given date and
 * saves those tied to a non-empty pupil id through a UnitOfWork. GenerateAbsences opens the unit
 * of work and filters, CreateSampleAbsences sets each slot's date offset, unit, excused flag and
 * duration, and CreateSampleAbsence copies those values into one Absence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;

namespace Zenmezo.DataAccess.Services.TestData
{
    public class AbsenceGenerator
    {
        public AbsenceGenerator()
        {
        }

        /// <summary>
        /// Requires at least ten pupil slots, or indexing throws IndexOutOfRangeException; slots past
        /// the tenth are ignored, and so are empty slots.
        /// </summary>
        public void GenerateAbsences(DateTime currentDate, Guid[] pupils)
        {
            // All saves run inside this using block, so the unit of work is disposed only after
            // the last save.
            using (var unitOfWork = new UnitOfWork())
            {
                // Create sample absences for demonstration
                var newAbsences = CreateSampleAbsences(currentDate, pupils);

                // Save each absence of a filled slot
                newAbsences.Where(absence => absence.PupilId != Guid.Empty).ToList().ForEach(absence => unitOfWork.AbsenceRepository.Save(absence));
            }
        }

        private List<Absence> CreateSampleAbsences(DateTime baseDate, Guid[] pupilIds)
        {
            // Offsets run -5, -3, -2, -1, 0, +1 … +5 days, skipping -4; AddDays keeps the time of
            // day of baseDate.
            var absences = new List<Absence>();

            // Example absences
            absences.Add(CreateSampleAbsence(pupilIds[0], baseDate.AddDays(-5), AbsenceUnit.Day, true, 1, "Sick"));
            absences.Add(CreateSampleAbsence(pupilIds[1], baseDate.AddDays(-3), AbsenceUnit.Day, false, 1, "Late"));
            absences.Add(CreateSampleAbsence(pupilIds[2], baseDate.AddDays(-2), AbsenceUnit.Session, false, 1));
            // Only slots 3, 5 and 8 use Time, and they are the only entries with a duration above
            // 1.
            absences.Add(CreateSampleAbsence(pupilIds[3], baseDate.AddDays(-1), AbsenceUnit.Time, true, 2, "Appointment"));
            absences.Add(CreateSampleAbsence(pupilIds[4], baseDate, AbsenceUnit.Day, false, 1));
            absences.Add(CreateSampleAbsence(pupilIds[5], baseDate.AddDays(1), AbsenceUnit.Time, false, 2));
            absences.Add(CreateSampleAbsence(pupilIds[6], baseDate.AddDays(2), AbsenceUnit.Session, true, 1, "Illness"));
            absences.Add(CreateSampleAbsence(pupilIds[7], baseDate.AddDays(3), AbsenceUnit.Day, false, 1));
            absences.Add(CreateSampleAbsence(pupilIds[8], baseDate.AddDays(4), AbsenceUnit.Time, true, 3, "Medical"));
            absences.Add(CreateSampleAbsence(pupilIds[9], baseDate.AddDays(5), AbsenceUnit.Day, false, 1));

            return absences;
        }

        /// <summary>
        /// The justified argument becomes IsExcused; slots 2, 4, 5, 7 and 9 pass no reason, so
        /// their Reason stays null.
        /// </summary>
        private Absence CreateSampleAbsence(Guid pupilId, DateTime dt, AbsenceUnit unit, bool justified, int duration, string reason = null)
        {
            var absence = new Absence();

            // Basic
            absence.Date = dt;
            absence.PupilId = pupilId;
            absence.Unit = unit;
            absence.IsExcused = justified;
            absence.Duration = duration;
            absence.Reason = reason;

            return absence;
        }
    }
}
