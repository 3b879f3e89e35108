/*
 * Builds the absence report for the absences currently shown in a pupil's absences grid. The
 * constructor copies the grid's data items and the view model's filter criteria into the base
 * class fields. CreateXml then passes them to the shared CreateAbsenceXml, with a title made of
 * the period label followed by the filter's date text. The page defaults to portrait.
 */
#region using directives

using System.Collections.Generic;
using System.Linq;
using Zenmezo.Properties;
using System.Windows;
using System.ComponentModel;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Extensions;

using Zenmezo.ViewModels.Absences;
using Zenmezo.ViewModels;

#endregion

namespace Zenmezo.Reports
{
    public sealed class AbsenceReport : AbsenseBaseReport
    {
        #region Constants - Fields - Properties


        public override PageOrientation DefaultPageOrientation { get; set; } = PageOrientation.Portrait;

        public AbsenceReport(PupilAbsencesViewModel pupilAbsencesViewModel)
        {
            this.pupilAbsencesViewModel = pupilAbsencesViewModel;

            // ToList takes a snapshot when the report is built, so later changes to the grid do
            // not reach the report.
            absences = pupilAbsencesViewModel.GridControl.GetDataItems<AbsenceItemViewModel>().ToList();
            filterCriteria = pupilAbsencesViewModel.FilterCriteria;
            // The scratch files are named after the report; LoadData writes the XML from the
            // fields set above.
            SetFilePaths(Resources.ReportXmlAbsences);
        }


        #endregion

        #region methods
        public override void CreateXml()
        {
            CreateAbsenceXml(this, filterCriteria, Resources.Period + SpaceAndCircle + GetFilterDateText(), Resources.XmlFiltersStartTitle);
        }

        [Localizable(false)]
        public override void LoadResources()
        {
            base.LoadResources();

            ExtractImagesToReportTmpPath(new List<string> { "Pupil", "PupilReport", "Teachers", "Class" });
        }

        #endregion
    }
}
