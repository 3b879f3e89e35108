/*
 * Builds an absence report for a given list of one pupil's absences. The constructor stores the
 * absences as passed and builds fresh filter criteria that hold only the pupil id and the view
 * model's course id. CreateXml passes them to the shared CreateAbsenceXml, with a title made of
 * the filter date text followed by the selected absence type text. LoadResources adds nothing to
 * the base resources.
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
    public sealed class AbsencesDetailsReport : AbsenseBaseReport
    {
        #region Constants - Fields

        public override PageOrientation DefaultPageOrientation
        {
            get
            { return defaultPageOrientation; }
            set { defaultPageOrientation = value; }
        }

        /// <summary>
        /// This field has no initializer, so the orientation is the enum's zero value until it is
        /// set.
        /// </summary>
        private PageOrientation defaultPageOrientation;

        #endregion

        #region Constructor

        public AbsencesDetailsReport(PupilAbsencesViewModel pupilAbsencesViewModel, List<AbsenceItemViewModel> absences)
        {
            this.absences = absences;
            this.pupilAbsencesViewModel = pupilAbsencesViewModel;
            // A new criteria object is built instead of reusing the view model's filter, so only
            // the pupil and the course are set here.
            var filterCriteriaBase = new FilterCriteriaBase();
            filterCriteriaBase.PupilId = pupilAbsencesViewModel.Pupil.Id;
            filterCriteriaBase.CourseId = pupilAbsencesViewModel.Course.Entity.Id;
            filterCriteria = filterCriteriaBase;
            // The scratch files are named after the report; LoadData writes the XML from the
            // fields set above.
            SetFilePaths(Resources.ReportXmlAbsences);
        }
        #endregion

        #region Methods

        public override void CreateXml()
        {
            CreateAbsenceXml(this, filterCriteria,
                GetFilterDateText() + SpaceAndCircle + GetSelectedAbsenceTypeText(), Resources.XmlFiltersStartTitle);
        }


        [Localizable(false)]
        public override void LoadResources()
        {
            base.LoadResources();
        }
        #endregion
    }
}
