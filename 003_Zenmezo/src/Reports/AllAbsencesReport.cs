/*
 * Builds an absence report over a course's absences, using the absence list, filter criteria and
 * course absences view model that the caller passes in. CreateXml hands them to the shared
 * CreateAbsenceXml, titled with the period label and the filter's date text. The page orientation
 * has no initial value and stays at the enum's zero value until assigned.
 */
#region using directives

using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using Zenmezo.DataAccess.Entities;

using Zenmezo.ViewModels.Absences;
using Zenmezo.ViewModels;
using Zenmezo.Properties;
#endregion

namespace Zenmezo.Reports
{
    public sealed class AllAbsencesReport : AbsenseBaseReport
    {
        #region fields
        private PageOrientation defaultPageOrientation;

        #endregion
        #region propertires

        public AllAbsencesReport(List<AbsenceItemViewModel> absences, FilterCriteriaBase filterCriteria, CourseAbsencesViewModel courseAbsencesViewModel)
        {
            // The list reference is stored as given, so any changes the caller makes to it before
            // CreateXml runs appear in the report.
            this.absences = absences;
            this.filterCriteria = filterCriteria;
            this.courseAbsencesViewModel = courseAbsencesViewModel;
            // The scratch files are named after the report; LoadData writes the XML from the
            // fields set above.
            SetFilePaths(Resources.ReportXmlAbsences);
        }


        public override PageOrientation DefaultPageOrientation
        {
            get { return defaultPageOrientation; }
            set { defaultPageOrientation = value; }
        }
        #endregion
        #region Methods

        public override void CreateXml()
        {
            //Zeitraum aller angezeigten Absenzen
            CreateAbsenceXml(this, filterCriteria, Resources.Period + SpaceAndCircle + GetFilterDateText(),
                Resources.XmlFiltersStartTitle);
        }

        [Localizable(false)]
        public override void LoadResources()
        {
            base.LoadResources();
        }
        #endregion
    }
}
