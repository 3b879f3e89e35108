#region using directives

using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Extensions;

using Zenmezo.ViewModels.Absences;
using Zenmezo.ViewModels;

#endregion

namespace Zenmezo.Reports
{
    /// <summary>
    /// Absence report for one pupil, fed from the rows currently shown in the pupil's absence view.
    /// </summary>
    public sealed class AbsenceReport : ReportBase
    {
        #region Constants - Fields - Properties

        private readonly PupilAbsencesViewModel pupilAbsencesViewModel;
        private static string AbsenceChartFilename;

        private readonly List<AbsenceItemViewModel> absences;
        private readonly FilterCriteriaBase filterCriteria;
        /// <summary>
        /// Portrait unless a caller changes it; the other reports start with the enum's default
        /// value instead.
        /// </summary>
        public override PageOrientation DefaultPageOrientation { get; set; } = PageOrientation.Portrait;

        public AbsenceReport(PupilAbsencesViewModel pupilAbsencesViewModel)
        {
            this.pupilAbsencesViewModel = pupilAbsencesViewModel;

            // Takes the items the view holds at construction time; later changes to the view do
            // not reach this report.
            absences = pupilAbsencesViewModel.AbsencesView.GetDataItems<AbsenceItemViewModel>();
            filterCriteria = pupilAbsencesViewModel.FilterCriteria;
            // Runs after the fields above are assigned, since building the XML reads them.
            CreateXml(Resources.ReportXmlAbsences);
        }


        #endregion

        #region methods
        public override void CreateXml()
        {
            
        }

        [Localizable(false)]
        public override void LoadResources()
        {
            base.LoadResources();

            LoadImages(new List<string> { "Pupil", "PupilReport", "Teachers", "Class" });
        }

        #endregion
    }
}
