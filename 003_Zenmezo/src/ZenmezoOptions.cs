using System;

namespace Zenmezo.Options
{
    /// <summary>
    /// The school year a new course gets and the course last opened.
    /// </summary>
    public class ZenmezoOptions
    {
        public static ZenmezoOptions Instance { get; } = new ZenmezoOptions();

        /// <summary>
        /// Start of the school year that holds today.
        /// </summary>
        public DateTime BeginOfSchoolYear =>
            ZenmezoService.Instance.GetStartOfSchoolYear(DateTime.Today.Year) <= DateTime.Today
                ? ZenmezoService.Instance.GetStartOfSchoolYear(DateTime.Today.Year)
                : ZenmezoService.Instance.GetStartOfSchoolYear(DateTime.Today.Year - 1);

        public DateTime EndOfSchoolYear => ZenmezoService.Instance.GetStartOfSchoolYear(BeginOfSchoolYear.Year + 1).AddDays(-1);

        public Guid? CurrentCourseId { get; set; }
    }
}
