/*
 * Wraps a Subject entity so an options dialog can edit it. Most properties pass straight through
 * to the wrapped Model. Each setter raises a change notification only when the new value differs
 * from the stored one, so assigning the same value again does nothing. Course is held in this
 * class, and only its Id is copied into the entity's CourseId. IsChecked lives only on this view
 * model and is never written to the entity. Every Model-backed accessor dereferences Model, so
 * Model must be non-null before any of them runs.
 */
using System;
using Cyterix.Wpf.Mvvm;
using Zenmezo.DataAccess.Entities;
using System.Windows;
using Zenmezo.DataAccess;
using System.Windows.Controls;
using log4net;

namespace Zenmezo.Dialogs.Options
{
    public class SubjectItemViewModel : ItemViewModelBase<SubjectItemViewModel, Subject>
    {
        #region Fields

        /// <summary>
        /// Holds the whole Course object for the view; the entity receives only its key, through
        /// the CourseId setter.
        /// </summary>
        private Course _course;
        private bool _IsChecked;

        #endregion

        #region Constructors

        /// <summary>
        /// Assigns nothing, so Model and Course keep whatever values they have until they are set
        /// elsewhere.
        /// </summary>
        public SubjectItemViewModel()
        {

        }

        #endregion

        #region Properties

        public Course Course
        {
            get
            {
                return _course;
            }
            // Keeps CourseId in step with the course: a course whose Id is g sets Model.CourseId
            // to g, and null clears it. No change notification is raised for Course or CourseId
            // here.
            set
            {
                _course = value;
                if (_course != null)
                    CourseId = _course.Id;
                else
                    CourseId = null;
            }
        }

        public Guid? CourseId
        {
            get { return Model.CourseId; }
            // Private, so code outside this class can only change the key by assigning Course,
            // which keeps the object and the key consistent.
            private set { Model.CourseId = value; }
        }

        public string Name
        {
            get { return Model.Name; }
            set
            {
                // Strings compare by value, and two nulls count as equal, so re-assigning
                // identical text raises no notification.
                if (Model.Name == value)
                    return;
                Model.Name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public string Abbreviation
        {
            get { return Model.Abbreviation; }
            set
            {
                if (Model.Abbreviation == value)
                    return;
                Model.Abbreviation = value;
                RaisePropertyChanged(() => Abbreviation);
            }
        }

        /// <summary>
        /// The setter does not check the range, so zero and negative weights are stored as given.
        /// </summary>
        public int Weight
        {
            get { return Model.Weight; }
            set
            {
                if (Model.Weight == value)
                    return;
                Model.Weight = value;
                RaisePropertyChanged(() => Weight);
            }
        }

        public int Position
        {
            get { return Model.Position; }
            set
            {
                if (Model.Position == value)
                    return;
                Model.Position = value;
                RaisePropertyChanged(() => Position);
            }
        }
        /// <summary>
        /// Each calculation flag below is stored on its own; no setter clears or checks another
        /// flag, so, for example, UseStandardCertificationCalculation and
        /// UseAvgCertificationCalculation can both be true.
        /// </summary>
        public bool UseWeightingByArea
        {
            get { return Model.UseWeightingByArea; }
            set
            {
                if (Model.UseWeightingByArea == value)
                    return;
                Model.UseWeightingByArea = value;
                RaisePropertyChanged(() => UseWeightingByArea);
            }
        }

        /// <summary>
        /// Backed by _IsChecked rather than Model, so this flag is not written to the Subject
        /// entity.
        /// </summary>
        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                if (_IsChecked == value)
                    return;

                _IsChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }

        public bool UseSubjectAreaAvg
        {
            get { return Model.UseSubjectAreaAvg; }
            set
            {
                if (Model.UseSubjectAreaAvg == value)
                    return;
                Model.UseSubjectAreaAvg = value;
                RaisePropertyChanged(() => UseSubjectAreaAvg);
            }
        }

        public bool UseGroupAvg
        {
            get { return Model.UseGroupAvg; }
            set
            {
                if (Model.UseGroupAvg == value)
                    return;
                Model.UseGroupAvg = value;
                RaisePropertyChanged(() => UseGroupAvg);
            }
        }

        public bool UseStandardCertificationCalculation
        {
            get { return Model.UseStandardCertificationCalculation; }
            set
            {
                if (Model.UseStandardCertificationCalculation == value)
                    return;
                Model.UseStandardCertificationCalculation = value;
                RaisePropertyChanged(() => UseStandardCertificationCalculation);
            }
        }

        public bool UseAvgCertificationCalculation
        {
            get { return Model.UseAvgCertificationCalculation; }
            set
            {
                if (Model.UseAvgCertificationCalculation == value)
                    return;
                Model.UseAvgCertificationCalculation = value;
                RaisePropertyChanged(() => UseAvgCertificationCalculation);
            }
        }

        public bool UseCertificationMarks
        {
            get { return Model.UseCertificationMarks; }
            set
            {
                if (Model.UseCertificationMarks == value)
                    return;
                Model.UseCertificationMarks = value;
                RaisePropertyChanged(() => UseCertificationMarks);
            }
        }

        /// <summary>
        /// Stored unchanged with no check against WeightingSecondHalfYear or against any range.
        /// </summary>
        public int WeightingFirstHalfYear
        {
            get { return Model.WeightingFirstHalfYear; }
            set
            {
                if (Model.WeightingFirstHalfYear == value)
                    return;
                Model.WeightingFirstHalfYear = value;
                RaisePropertyChanged(() => WeightingFirstHalfYear);
            }
        }

        public int WeightingSecondHalfYear
        {
            get { return Model.WeightingSecondHalfYear; }
            set
            {
                if (Model.WeightingSecondHalfYear == value)
                    return;
                Model.WeightingSecondHalfYear = value;
                RaisePropertyChanged(() => WeightingSecondHalfYear);
            }
        }
        #endregion
    }
}
