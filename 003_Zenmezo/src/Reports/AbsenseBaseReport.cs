/*
 * Builds the XML data document that absence reports are rendered from. A derived report sets
 * either the pupil or the course view model, plus the absence list and filter, and then calls
 * CreateAbsenceXml. That method assembles a root element with the report type, page header, header
 * text, localized labels and a data section. The data section holds one Absence element per
 * absence, written by ProcessAbsence, and ProcessStats adds the totals. The pupil view model takes
 * precedence over the course one for both the header and the stats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Zenmezo.ViewModels;
using DevExpress.Xpf.Charts;
using Zenmezo.ViewModels.Absences;
using Zenmezo.Utils;
using System.ComponentModel;
using Zenmezo.DataAccess.Enums;

namespace Zenmezo.Reports
{
    public abstract class AbsenseBaseReport : ReportBase
    {
        /// <summary>
        /// Static, so it is shared by every instance of every derived report.
        /// </summary>
        protected static String AbsenceChartFilename;

        protected AbsenseBaseReport()
        { }

        protected PupilAbsencesViewModel pupilAbsencesViewModel { get; set; }
        protected CourseAbsencesViewModel courseAbsencesViewModel { get; set; }
        protected List<AbsenceItemViewModel> absences { get; set; }
        protected FilterCriteriaBase filterCriteria { get; set; }

        protected const string SpaceAndCircle = " \u2022 ";

        /// <summary>
        /// The filter's date range as text, e.g. "01.09.2024 - 31.01.2025"; an open bound stays empty.
        /// </summary>
        protected string GetFilterDateText()
        {
            // If filterCriteria itself is null, both sides are null and the result is just " - ".
            return filterCriteria?.FromDate?.ToShortDateString() + " - " + filterCriteria?.ToDate?.ToShortDateString();
        }

        /// <summary>
        /// The absence units of the listed absences, e.g. "Day, Time".
        /// </summary>
        protected string GetSelectedAbsenceTypeText()
        {
            // A null list gives an empty string, and repeated unit names appear once.
            return string.Join(", ", (absences ?? new List<AbsenceItemViewModel>()).Select(a => a.AbsenceUnitName).Distinct());
        }


        protected void ProcessStats(XmlElement reportNode)
        {

            AbsenceStatsViewModel stats = null;
            // When a pupil view model is set, its Stats is used even if null, and the course stats
            // are not consulted.
            if (pupilAbsencesViewModel != null)
                stats = pupilAbsencesViewModel.Stats;
            else if (courseAbsencesViewModel.Stats != null)
                stats = courseAbsencesViewModel.Stats;

            // Without stats, no Stats element is written at all.
            if (stats != null)
            {
                XmlElement statsNode = AppendNode(reportNode, "Stats");
                AppendNodeText(statsNode, "DayExcused", stats.DayExcused.ToString());
                AppendNodeText(statsNode, "DayNotExcused", stats.DayNotExcused.ToString());
                AppendNodeText(statsNode, "TotalDay", stats.TotalDay.ToString());
                AppendNodeText(statsNode, "SessionExcused", stats.SessionExcused.ToString());
                AppendNodeText(statsNode, "SessionNotExcused", stats.SessionNotExcused.ToString());
                AppendNodeText(statsNode, "TotalSession", stats.TotalSession.ToString());
                // The time counts are minutes and are formatted as time, while days and sessions
                // are written as plain numbers.
                AppendNodeText(statsNode, "TimeExcused", toUnitTime(stats.TimeExcused));
                AppendNodeText(statsNode, "TimeNotExcused", toUnitTime(stats.TimeNotExcused));
                AppendNodeText(statsNode, "TotalTime", toUnitTime(stats.TotalTime));
            }
        }

        protected String toUnitTime(int unitTime)
        {
            // Zero gives an empty cell rather than "0", unlike the day and session counts. Any
            // other value, such as 90, becomes "90" followed by the name returned by GetUnitName.
            if (unitTime == 0) return "";
            else return unitTime + unitTime.GetUnitName(AbsenceUnit.Time);
        }

        /// <summary>
        /// Appends one Absence element under daysNode and sets the caller's hasRecords flag to
        /// true.
        /// </summary>
        protected void ProcessAbsence(AbsenceItemViewModel absence, XmlElement daysNode, ref bool hasRecords)
        {
            XmlElement absenceNode = AppendNode(daysNode, "Absence");
            absenceNode.SetAttribute("id", absence.Id.ToString());
            AppendNodeDate(absenceNode, "CurrentDate", absence.Date);
            // The ClassName element receives the pupil's corrected full name. When Pupil is null,
            // both name parts are passed as null.
            AppendNodeText(absenceNode, "ClassName", CorrectPupilFullName(absence.Pupil?.LastName, absence.Pupil?.Name));
            AppendNodeText(absenceNode, "Description", absence.Reason);
            AppendNodeText(absenceNode, "SessionType", absence.DurationWithUnit);
            AppendNodeText(absenceNode, "Comment", absence.Comment);
            hasRecords = true;
        }

        /// <summary>
        /// The filterCriteria parameter feeds only the page header; GetFilterDateText reads the
        /// property of the same name. The reportType attribute is the namespace-qualified runtime
        /// type of baseReport.
        /// </summary>
        protected void CreateAbsenceXml(AbsenseBaseReport baseReport, FilterCriteriaBase filterCriteria, String title, String xmlRootPath)
        {
            // The root is built detached and attached to MainDocument only after all its children
            // are added.
            XmlElement root = MainDocument.CreateElement("root");

            // Report Type
            root.SetAttribute("reportType", baseReport.GetType().ToString());

            // Report Title
            root.AppendChild(CreatePageheaderNode(filterCriteria, title));
            
            // The header names the course when no pupil view model is set, otherwise the pupil's
            // full name.
            string headerText;
            if (pupilAbsencesViewModel == null)
                headerText = courseAbsencesViewModel.Course.Course.Name;
            else
                headerText = CorrectPupilFullName(pupilAbsencesViewModel.Pupil.LastName, pupilAbsencesViewModel.Pupil.Name);

            // Header
            AppendNodeCData(root, "Header", headerText);

            // Report Parameters
            // Each key is paired with the localized resource of the same name, so keys and
            // resources must stay in step.
            XmlElement paramsNode = CreateVariablesNode(new Dictionary<String, String>() {
                { "ReportLabel1", Properties.Resources.ReportLabel1 },
                { "ReportLabel2", Properties.Resources.ReportLabel2 },
                { "ReportLabel3", Properties.Resources.ReportLabel3 },
                { "ReportLabel4", Properties.Resources.ReportLabel4 },
                { "ReportLabel5", Properties.Resources.ReportLabel5 },
                { "ReportLabel6", Properties.Resources.ReportLabel6 },
                { "ReportLabel7", Properties.Resources.ReportLabel7 },
                { "ReportLabel8", Properties.Resources.ReportLabel8 },
                { "ReportLabel9", Properties.Resources.ReportLabel9 },
                { "ReportLabel10", Properties.Resources.ReportLabel10 },
                { "ReportLabel11", Properties.Resources.ReportLabel11 },
                { "ReportLabel12", Properties.Resources.ReportLabel12 },
                { "ReportLabel13", Properties.Resources.ReportLabel13 },
                { "ReportLabel14", Properties.Resources.ReportLabel14 } });
            root.AppendChild(paramsNode);
            
            // Report Data
            XmlElement rootData = AppendNode(root, xmlRootPath);
            // Days is always written, so it exists but stays empty when there are no absences.
            XmlElement absencesNode = AppendNode(rootData, "Days");

            // With a null or empty list, neither Stats nor HasRecords is written, so consumers
            // find no HasRecords element instead of "False".
            if (absences != null)
            {
                if (absences.Any())
                {
                    // ProcessAbsence sets this flag for each absence it writes.
                    bool hasRecords = false;
                    foreach (var absence in absences)
                        ProcessAbsence(absence, absencesNode, ref hasRecords);
                    // Stats is appended to the root, as a sibling of the xmlRootPath data node,
                    // not inside it.
                    ProcessStats(root);
                    // Because the list is non-empty here, the flag is set and bool.ToString writes
                    // "True".
                    AppendNodeText(rootData, "HasRecords", hasRecords.ToString());
                }
            }

            // Add Report Data to this xml
            XmlNode data = MainDocument.AppendChild(root);
        }

        [Localizable(false)]
        public override void LoadResources()
        {
            // The style sheet; the XSLT itself is loaded by the engine.
            base.LoadResources();
        }

    }
}
