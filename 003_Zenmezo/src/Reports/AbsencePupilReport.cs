/*
 * Sets up an absence report for a whole course. The constructor copies the course's first school
 * day, its entity and its id, together with those pupils that are PupilViewModel instances, into
 * fields before it names the scratch files. LoadResources adds four named images to the report's
 * temporary folder after the base resources.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Linq;
using Zenmezo.Properties;
using System.Windows;
using System.ComponentModel;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Extensions;
using Zenmezo.ViewModels;

using Zenmezo.ViewModels.Absences;
#endregion

namespace Zenmezo.Reports
{
    public sealed class AbsencePupilReport : ReportBase
    {
        #region Constants - Fields - Properties

        private readonly List<PupilViewModel> _pupils;
        /// <summary>
        /// This field has no initializer and is not set in the constructor, so it holds the enum's
        /// zero value until a caller assigns it.
        /// </summary>
        private PageOrientation _defaultPageOrientation;

        private readonly FilterCriteriaBase _filterCriteria = new FilterCriteriaBase();
        private DateTime _startOfSchoolYear;

        private IEnumerable<Absence> _pupilAbsences;
        private Course _course;
        #endregion

        public AbsencePupilReport(CourseViewModel courseViewModel)
        {
             _startOfSchoolYear = courseViewModel.Entity.FirstDayOfSchoolYear;
            // OfType drops any entries in Pupils that are not PupilViewModel, so this list can be
            // shorter than the course's collection.
            _pupils = courseViewModel.Pupils.OfType<PupilViewModel>().ToList();
            _filterCriteria.CourseId = courseViewModel.Entity.Id;
            _course = courseViewModel.Entity;
            // The scratch files are named after the report; LoadData writes the XML from the
            // fields set above.
            SetFilePaths(Resources.ReportXmlAbsencePupils);
        }

        #region Methods
        public override PageOrientation DefaultPageOrientation
        {
            get
            { return _defaultPageOrientation; }
            set { _defaultPageOrientation = value; }
        }

        public override void CreateXml()
        {
        }


        [Localizable(false)]
        public override void LoadResources()
        {
            base.LoadResources();
            ExtractImagesToReportTmpPath(new List<string> {"Pupil", "PupilReport", "Teachers", "Class"});
        }

        #endregion
    }
}
