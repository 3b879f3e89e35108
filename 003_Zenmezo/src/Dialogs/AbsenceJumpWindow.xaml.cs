/*
 * Collects a date, an absence kind, an optional duration and a comment, and records that absence
 * for every pupil picked in the course/pupil selector. The constructor stores the course, pupil
 * selection and an optional absence to copy from; the Loaded handler then initializes the selector
 * and, when an absence was given, pre-fills the controls from it. On OK, one new Absence per
 * selected pupil is built from the controls by GetNewAbsence and handed to the pupil repository,
 * with messages sent for overridden absences and a final refresh. The duration field is shown only
 * for the EnteredShort kind, and its visibility also decides which duration is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Messaging;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using Zenmezo.Properties;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Absences;

namespace Zenmezo.Dialogs
{
    /// <summary>
    /// Interaction logic for AbsenceJumpWindow.xaml
    /// </summary>
    public partial class AbsenceJumpWindow : DXWindow
    {
        #region Members

        /// <summary>
        /// Fields are set once by the parameterized constructor and stay null or empty when the
        /// parameterless constructor is used alone.
        /// </summary>
        private readonly string _jumpName;
        /// <summary>
        /// Optional template used only to pre-fill the controls on load; its Category may be
        /// changed there.
        /// </summary>
        private readonly Absence _absence;
        private readonly long? _courseId;
        private readonly List<PupilViewModel> _selectedPupils;
        private List<AbsenceItemViewModel> _absenceItemViewModels;
        #endregion

        #region Ctor

        public AbsenceJumpWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the course id and selected pupils from the selection object and keeps them for the
        /// Loaded handler.
        /// </summary>
        public AbsenceJumpWindow(
            string jumpName, MainWindowViewModel.CourseIdPupilSelection courseIdPupilSelection, Absence absence = null)
            : this()
        {
            _courseId = courseIdPupilSelection.CourseId;
            _selectedPupils = courseIdPupilSelection.SelectedPupils;
            _jumpName = jumpName;
            _absence = absence;
            Title = "Jump - " + _jumpName;
        }

        #endregion

        #region Events

        private void AbsenceJumpWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The selector needs the course and pupils before its CurrentSelectedPupils can be
            // read in ExecuteJump.
            CoursePupilSelectionControl.Init(_courseId, _selectedPupils);

            // The same cached list serves as items source and as the lookup below, so the item
            // found there is an actual entry of the combo box.
            AbsenceCategoryComboBox.ItemsSource = AbsenceItemViewModels;
            if (_absence != null)
            {
                AbsenceDateEdit.EditValue = _absence.Date.HasValue ? _absence.Date.Value : DateTime.Today;
                    
                if (_absence.Category == null)
                {
                    // A template with no category is treated as a Hole, and this change is written
                    // to the passed absence itself.
                    _absence.Category = AbsenceCategory.Hole;
                }
                // A null excuse flag counts as not excused, so exactly one of the four items
                // matches, for example Hole with null excuse selects Hole/false.
                bool isValidExcuse = _absence.IsValidExcuse ?? false;

                AbsenceCategoryComboBox.SelectedItem = AbsenceItemViewModels.FirstOrDefault(
                    a => a.Category == _absence.Category && a.IsValidExcuse == isValidExcuse);

                // Duration always starts at 1; it is only visible, and only read, if the chosen
                // item is EnteredShort.
                DurationSpinEdit.Value = 1;
                RefreshVisibilityOfDuration();
                
                CommentTextEdit.EditValue = _absence.Description;

                // With a single pupil, the list scrolls so that the pupil shown as selected is in
                // view.
                if (_selectedPupils.Count == 1)
                {
                    CoursePupilSelectionControl.pupilsListBox.ScrollIntoView(
                        CoursePupilSelectionControl.CurrentSelectedPupils.First());
                }
            }
        }

        #region AbsenceItems

        /// <summary>
        /// Lazily builds and caches the four choices, each category paired with an excused and a
        /// not-excused entry.
        /// </summary>
        public List<AbsenceItemViewModel> AbsenceItemViewModels
        {
            get
            {
                if (_absenceItemViewModels == null)
                {
                    _absenceItemViewModels = new List<AbsenceItemViewModel>
                        {
                            new AbsenceItemViewModel
                                {
                                    Category = AbsenceCategory.Hole,
                                    IsValidExcuse = true
                                },
                            new AbsenceItemViewModel
                                {
                                    Category = AbsenceCategory.Hole,
                                    IsValidExcuse = false
                                },
                            new AbsenceItemViewModel
                                {
                                    Category = AbsenceCategory.EnteredShort,
                                    IsValidExcuse = true
                                },
                            new AbsenceItemViewModel
                                {
                                    Category = AbsenceCategory.EnteredShort,
                                    IsValidExcuse = false
                                },
                        };
                }

                return _absenceItemViewModels;
            }
        }

        #endregion

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            ExecuteJump();
        }

        /// <summary>
        /// Aborts before touching data when the service is restricted, leaving the dialog open.
        /// </summary>
        private void ExecuteJump()
        {
            if (ZenmezoService.Instance.IsRestricted)
            {
                Messenger.Default.Send(new RestrictedActionMessage(
                    Resources.RestrictionMessage_AddPupil_You_are_not_allowed_to_insert_additional_absences_));
                return;
            }
            var pupils = CoursePupilSelectionControl.CurrentSelectedPupils;

            if (pupils != null && pupils.Any())
            {
                // One unit of work covers all pupils, so the repository calls share it until it is
                // disposed.
                using (var unitOfWork = new UnitOfWork())
                {
                    foreach (var pupilViewModel in pupils)
                    {
                        // A fresh Absence per pupil keeps pupils from sharing one entity.
                        var newAbsence = new Absence();
                        newAbsence = GetNewAbsence(pupilViewModel, newAbsence);
                        // Each new absence is passed to the repository, which returns the absences
                        // it overrode; these are broadcast per pupil.
                        var overridedAbsences = unitOfWork.PupilRepository.OverrideOtherAbsences(newAbsence);

                        Messenger.Default.Send(new OverridedAbsences
                        {
                            Absences = overridedAbsences
                        });
                    }
                }

                // The refresh is sent once after the loop, and setting DialogResult closes the
                // dialog as accepted.
                Messenger.Default.Send(new RefreshAbsencesMessage());
                DialogResult = true;
            }
            else
            {
                // With no pupil selected nothing is saved and the dialog stays open.
                DXMessageBox.Show(this, Resources.JumpMessage_No_pupils_selected,
                    Resources.JumpMessage_Caption_No_pupils_selected, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Fills the passed absence from the current control values and returns that same instance.
        /// </summary>
        public Absence GetNewAbsence(PupilViewModel pupilViewModel, Absence newAbsence)
        {
            newAbsence.PupilId = pupilViewModel.Item.Id;
            // When the date editor is empty, Date is left as it was on the passed absence.
            if (AbsenceDateEdit.EditValue != null)
            {
                newAbsence.Date = AbsenceDateEdit.EditValue != null
                                      ? (DateTime) AbsenceDateEdit.EditValue
                                      : DateTime.Today;
            }

            newAbsence.Description = CommentTextEdit.Text;
            // Without a selected item, category and excuse flag are left unset.
            if (SelectedAbsenceItemViewModel != null)
            {
                newAbsence.Category = SelectedAbsenceItemViewModel.Category;
                newAbsence.IsValidExcuse = SelectedAbsenceItemViewModel.IsValidExcuse;
            }

            // Visibility mirrors the EnteredShort check in RefreshVisibilityOfDuration, so every
            // other kind is stored with a duration of 1.
            if (DurationSpinEdit.Visibility == Visibility.Visible)
            {
                newAbsence.Duration = (double)DurationSpinEdit.Value;
            }
            else
            {
                newAbsence.Duration = 1d;
            }

            return newAbsence;
        }

        public AbsenceItemViewModel SelectedAbsenceItemViewModel
        {
            get { return AbsenceCategoryComboBox.SelectedItem as AbsenceItemViewModel; }
        }

        #endregion

        private void AbsenceCategoryComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RefreshVisibilityOfDuration();
        }

        /// <summary>
        /// Shows the duration label and editor only when the selected item is EnteredShort;
        /// otherwise both collapse and take no space.
        /// </summary>
        private void RefreshVisibilityOfDuration()
        {
            var visibility = SelectedAbsenceItemViewModel != null
                             && SelectedAbsenceItemViewModel.Category == AbsenceCategory.EnteredShort
                                 ? Visibility.Visible
                                 : Visibility.Collapsed;
                DurationLabel.Visibility = visibility;
                DurationSpinEdit.Visibility = visibility;
            
        }

    }
}
