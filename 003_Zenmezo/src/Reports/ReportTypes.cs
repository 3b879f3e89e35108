/*
 * Names the report types that can be produced.
 */
namespace Zenmezo.Reports
{
    public enum ReportTypes
    {
        MarksSubjectCertReport,
        MarksSubjectReport
    }
}
