using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Zenmezo.ViewModels;
using DevExpress.Xpf.Charts;
using Zenmezo.ViewModels.Absences;
using Zenmezo.Utils;
using System.ComponentModel;

namespace Zenmezo.Reports
{
    /// <summary>
    /// Base for absence reports built from either a pupil or a course view model plus a list of
    /// absences.
    /// </summary>
    public abstract class AbsenseBaseReport : ReportBase
    {
        protected static String AbsenceChartFilename;

        protected AbsenseBaseReport()
        { }

        protected PupilAbsencesViewModel pupilAbsencesViewModel { get; set; }
        protected CourseAbsencesViewModel courseAbsencesViewModel { get; set; }
        protected List<AbsenceItemViewModel> absences { get; set; }


        protected void ProcessStats(XmlElement reportNode)
        {

            AbsenceStatsViewModel stats = null;
            // A pupil view model takes precedence; the course branch runs only when it is null and
            // then assumes the course view model is set.
            if (pupilAbsencesViewModel != null)
                stats = pupilAbsencesViewModel.AbsenceStats;
            else if (courseAbsencesViewModel.AbsenceStats != null)
                stats = courseAbsencesViewModel.AbsenceStats;

            if (stats != null)
            {
                XmlElement statsNode = CreateElement(reportNode, "Stats");
                XmlElement statsPercentage = CreateElement(statsNode, "Percentage", stats.Percentage.ToString());
                CreateElement(statsNode, "Num", stats.Num.ToString());
                CreateElement(statsNode, "Outof", stats.Outof.ToString());
                XmlElement totalNode = CreateElement(statsNode, "Total", stats.Total.ToString());
                XmlElement unit1Node = CreateElement(statsNode, "Unit1", stats.Unit1.ToString());
                XmlElement unit2Node = CreateElement(statsNode, "Unit2", stats.Unit2.ToString());
                // Units 3 to 5 are cast to int and formatted as time, while units 1 and 2 are
                // written as plain numbers.
                XmlElement unit3Node = CreateElement(statsNode, "Unit3", toUnitTime((int)stats.Unit3));
                XmlElement unit4Node = CreateElement(statsNode, "Unit4", toUnitTime((int)stats.Unit4));
                XmlElement unit5Node = CreateElement(statsNode, "Unit5", toUnitTime((int)stats.Unit5));
            }
        }

        protected String toUnitTime(int unitTime)
        {
            // A zero time becomes an empty string, so the element is present but blank rather than
            // showing a zero duration.
            if (unitTime == 0) return "";
            else return UnitTimeConverter.Convert(unitTime, null, null, null).ToString();
        }

        protected void ProcessAbsence(AbsenceItemViewModel absence, XmlElement daysNode, ref bool hasRecords)
        {
            XmlElement absenceNode = CreateElement(daysNode, "Absence");
            absenceNode.SetAttribute("id", absence.Id.ToString());
            CreateElement(absenceNode, "CurrentDate", absence.CurrentDate);
            CreateElement(absenceNode, "ClassName", getFullName(absence.Pupil.SurName, absence.Pupil.Name));
            CreateElement(absenceNode, "Description", absence.Description);
            CreateElement(absenceNode, "SessionType", absence.Type);
            CreateElement(absenceNode, "Comment", absence.Comment);
        }

        protected void CreateAbsenceXml(AbsenseBaseReport baseReport, FilterCriteriaBase filterCriteria, String title, String xmlRootPath)
        {
            XmlElement root = xmlDocument.CreateElement("root");

            // Report Type
            root.SetAttribute("reportType", baseReport.GetType().ToString());

            // Report Title
            root.AppendChild(CreateTitleXmlElement(filterCriteria, title));
            
            // The header names the course when no pupil view model is set, otherwise the pupil's
            // full name; this must run before CreateHeaderXmlElement so the cell text is included.
            if (pupilAbsencesViewModel == null)
                AddHeaderCellText(courseAbsencesViewModel.Course.Course);
            else
                AddHeaderCellText(getFullName(pupilAbsencesViewModel.Pupil.SurName, pupilAbsencesViewModel.Pupil.Name));

            // Header
            XmlNode header = root.AppendChild(CreateHeaderXmlElement());

            // Report Parameters
            XmlElement parameters = root;

            // Each key is paired with the localized resource of the same name, so keys and
            // resources must stay in step.
            XmlElement paramsNode = CreateParametersXmlElement(new Dictionary<String, String>() {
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
            XmlNode param = parameters.AppendChild(paramsNode);
            
            // Report Data
            XmlElement rootData = CreateElement(root, xmlRootPath);
            XmlElement absencesNode = CreateElement(rootData, "Days");

            // With a null or empty absence list, the Days element is still written but has no
            // children, and neither Stats nor HasRecords appears.
            if (absences != null)
            {
                if (absences.Any())
                {
                    // ProcessAbsence never sets this flag, so HasRecords is always written as
                    // "False" after the loop.
                    bool hasRecords = false;
                    foreach (var absence in absences)
                        ProcessAbsence(absence, absencesNode, ref hasRecords);
                    // Stats go under the root element, not under the data node, and are written
                    // only when the list holds at least one absence.
                    ProcessStats(root);
                    CreateElement(rootData, "HasRecords", hasRecords.ToString());
                }
            }

            // Add Report Data to this xml
            XmlNode data = xmlDocument.AppendChild(root);

            // Save the document to disk.
            xmlDocument.Save(XmlFilename);
        }

        [Localizable(false)]
        public override void LoadResources()
        {
            this.LoadDefaultResources();
            // Loads the report's style and template resources after the defaults.
            this.LoadResources(new List<String>() {
            "ZENMEZO_REPORT_STYLES_RESOURCE",
            "ZENMEZO_REPORT_TEMPLATE_RESOURCE"});
        }

    }
}
