/*
 * Holds the criteria used to filter the absence view: selected absence units, excused types and
 * absence reasons, alongside the pupil, course and date range that come from FilterCriteriaBase.
 */
using System.Collections.Generic;
using Zenmezo.ViewModels.Absences;
using System;

namespace Zenmezo.ViewModels
{
    /// <summary>
    /// class to filter absence view
    /// </summary>
    [Serializable]
    public class AbsenceFilterCriteria : FilterCriteriaBase
    {
        public AbsenceFilterCriteria() : base()
        {
        }

        /// <summary>
        /// Copy constructor: the three lists are assigned by reference, so the copy and its source
        /// share the same list instances, and changes to one list show in both.
        /// </summary>
        public AbsenceFilterCriteria(AbsenceFilterCriteria absenceFilterCriteria) : this()
        {
            this.PupilId = absenceFilterCriteria.PupilId;
            this.CourseId = absenceFilterCriteria.CourseId;
            this.AbsenceUnits = absenceFilterCriteria.AbsenceUnits;
            this.ExcusedTypes = absenceFilterCriteria.ExcusedTypes;
            this.AbsenceReasons = absenceFilterCriteria.AbsenceReasons;
            this.FromDate = absenceFilterCriteria.FromDate;
            this.ToDate = absenceFilterCriteria.ToDate;
        }

        public List<AbsenceUnitFilterItem> AbsenceUnits { get; set; }

        public List<ExcusedModel> ExcusedTypes { get; set; }

        public List<string> AbsenceReasons { get; set; }
    }
}
