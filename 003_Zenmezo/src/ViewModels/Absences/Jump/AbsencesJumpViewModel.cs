using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;
using Zenmezo.DataAccess.Services;
using Zenmezo.DataAccess.Services.Absences;
using Zenmezo.Events.Absences;
using Zenmezo.Messages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zenmezo.Views;
using Cyterix.Wpf.Mvvm.ViewModels;
using Cyterix.Wpf.Mvvm.Extensions;
using Unity;

namespace Zenmezo.ViewModels.Absences.Jump
{
    /// <summary>
    ///     ViewModel for the Dialog <see cref="AbsencesJumpDialog"/>
    /// </summary>
    public class AbsencesJumpViewModel : DialogViewModelBase
    {
        #region Fields

        /// <summary>
        /// Database request
        /// </summary>
        private readonly AbsenceDataService _absenceDataService;

        /// <summary>
        /// A Guid of the course where absences should be added
        /// </summary>
        private readonly Guid? _courseId;

        /// <summary>
        /// List of pupils for which absences be added
        /// </summary>
        private readonly List<PupilViewModel> _pupils;

        /// <summary>
        /// Control for selecting pupils in the course
        /// </summary>
        private CoursePupilsMultiSelectionControl _pupilSelectionControl;

        #endregion
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="courseId">Course which should changed</param>
        /// <param name="pupils">Pupils which should changed</param>
        public AbsencesJumpViewModel(Guid? courseId, List<PupilViewModel> pupils)
        {
            _absenceDataService = App.Container.Resolve<AbsenceDataService>();
            _courseId = courseId;
            _pupils = pupils;
            // These are the defaults for a new entry: a single day, today, counted as excused. The
            // duration is counted in the selected unit.
            Duration = 90;
            StartDate = DateTime.Today;
            EndDate = DateTime.Today;
            IsExcused = true;
            Initialize();
            LoadAbsenceReasons();
        }

        /// <summary>
        /// Initializes the views single fields
        /// </summary>
        private void Initialize()
        {
            // The order of this list is the order shown to the user and decides the default.
            AbsenceUnits = new List<AbsenceUnitItem>
            {
                new AbsenceUnitItem(AbsenceUnit.Time),
                new AbsenceUnitItem(AbsenceUnit.Session),
                new AbsenceUnitItem(AbsenceUnit.Day)
            };

            // Time is first in the list, so it is the default unit.
            SelectedAbsenceUnit = AbsenceUnits.First();
        }

        #endregion
        #region Load

        /// <summary>
        /// Loads the existing absence reasons from database and adds them to the property <see cref="AbsenceReasons"/>
        /// </summary>
        public void LoadAbsenceReasons()
        {
            AbsenceReasons = ZenmezoService.Instance.AllAbsenceReasons.ToObservableCollection();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Returns the Pupilviewmodel Collection of Pupils.
        /// </summary>
        public List<PupilViewModel> Pupils => _pupilSelectionControl?.CurrentSelectedPupils;
        /// <summary>
        /// Command for saving changes user made
        /// </summary>
        public ICommand SaveCommand => GetCommand(SaveAbsence);

        /// <summary>
        /// Command for closing dialog without saving
        /// </summary>
        public ICommand CancelCommand => GetCommand(Close);

        /// <summary>
        /// Gets the command that will be executed when the <see cref="CoursePupilsMultiSelectionControl"/> was loaded.
        /// Saves the reference to this control for access later.
        /// </summary>
        public ICommand PupilSelectionControlLoadedCommand => GetCommand<CoursePupilsMultiSelectionControl>(OnPupilSelectionControlLoaded);

        /// <summary>
        /// List of absence units
        /// </summary>
        public List<AbsenceUnitItem> AbsenceUnits
        {
            get => Get<List<AbsenceUnitItem>>();
            set => Set(value);
        }
        /// <summary>
        /// Selected absence unit
        /// </summary>           
        public AbsenceUnitItem SelectedAbsenceUnit
        {
            get => Get<AbsenceUnitItem>();
            set => Set(value);
        }
        /// <summary>
        /// List of reasons for absence
        /// </summary>
        public ObservableCollection<string> AbsenceReasons
        {
            get => Get<ObservableCollection<string>>();
            set => Set(value);
        }
        /// <summary>
        /// Is true if absence is excused, if false unexcused
        /// </summary>
        public bool IsExcused
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// True if user wants to enter a range of days
        /// </summary>
        public bool IsMultipleDay
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Is reason for the absence
        /// </summary>
        public string Reason
        {
            get => Get<string>();
            set => Set(value);
        }
        /// <summary>
        /// Comment for the absence
        /// </summary>
        public string Comment
        {
            get => Get<string>();
            set => Set(value);
        }
        /// <summary>
        /// Number of units of absence
        /// </summary>
        public int Duration
        {
            get => Get<int>();
            set => Set(value);
        }

        /// <summary>
        /// First day excused for the absence
        /// </summary>
        public DateTime StartDate
        {
            get => Get<DateTime>();
            set => Set(value);
        }

        /// <summary>
        /// Last day excused for the absence
        /// </summary>
        public DateTime EndDate
        {
            get => Get<DateTime>();
            set => Set(value);
        }

        #endregion
        #region Save

        /// <summary>
        /// Saves the absence to database if inputs are correct
        /// </summary>
        private void SaveAbsence()
        {
            if (!AreInputsValid())
                return;

            var absences = CreateAbsencesFromInputs();
            // Store the absences before any message goes out, so receivers that reload see the new
            // data.
            _absenceDataService.AddAbsences(absences);
            // If there is no main window instance, the message carries a null workspace.
            Messenger.Default.Send(new RefreshMessage(MainWindowViewModel.TryToGetGlobalMainWindowViewModel()?.CurrentWorkspaceViewModel));
            // Absences over several days repeat the same pupil id. Distinct makes listeners get
            // each affected pupil once.
            Messenger.Default.Send(new AbsencesJumpEvent(absences.Select(a => a.PupilId).Distinct().ToList()));
            // The dialog closes only after a successful save. A failed validation keeps it open
            // with the input intact.
            CloseDialog();
        }

        /// <summary>
        /// Closes the <see cref="AbsencesJumpDialog"/> without changes
        /// </summary>
        public void Close()
        {
            CloseDialog();
        }

        /// <summary>
        /// Gets the reference to the PupilSelectionControl
        /// </summary>
        private void OnPupilSelectionControlLoaded(CoursePupilsMultiSelectionControl pupilSelectionControl)
        {
            _pupilSelectionControl = pupilSelectionControl;

            // Pre-select the pupils passed to the constructor. This can only run once the control
            // exists, so it happens on its Loaded command rather than in the constructor.
            _pupilSelectionControl.Init(_courseId, _pupils);
        }


        #endregion
        #region Validation

        /// <summary>
        /// Checks whether all inputs are valid
        /// </summary>
        private bool AreInputsValid()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(Reason))              
                    throw new Exception("Pflichtfeld 'Grund' nicht ausgefüllt");
                // Pupils comes from the selection control, not from the constructor list. Until
                // the control has loaded it is null, and saving is refused.
                if(Pupils == null || !Pupils.Any())
                    throw new Exception("Keine Schüler ausgewählt.");
                if (IsMultipleDay)
                {
                    // A range whose start equals its end is a single day and needs no range
                    // checks.
                    if (StartDate != EndDate)
                        ValidateDates();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Each check throws on its first failure, so the user sees only one problem per
                // save attempt, and nothing is saved.
                DXMessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
        }

        /// <summary>
        /// Checks whether the entered dates are valid.
        /// Only checked if <see cref="IsMultipleDay"/> is set.
        /// </summary>
        private void ValidateDates()
        {
            // This only runs when start and end differ.
            if (EndDate < StartDate)
                throw new Exception("Beginn muss vor Ende liegen.");

            var difference = EndDate - StartDate;
            // The range is inclusive, so this lets through up to 15 days. For example, from the
            // 1st to the 15th is 14 days and passes, and one more day fails.
            if (difference.TotalDays > 14)
                throw new Exception(string.Format("Bitte geben Sie nicht mehr als 14 Tage in ein oder ", 14));                          
        }

        #endregion

        /// <summary>
        /// Creates absence objects with an id for each pupil
        /// </summary>
        private List<Absence> CreateAbsencesFromInputs()
        {
            var absences = new List<Absence>();
            // Every selected pupil gets the same absences. An empty selection cannot reach this
            // point because validation rejects it.
            foreach (var pupil in Pupils)
            {
                if (IsMultipleDay)
                {
                    if (EndDate != StartDate)
                    {
                        // Both ends are inclusive, with one absence per pupil per day. For
                        // example, 3 pupils over 3 days gives 9 absences, all with the same unit,
                        // duration, reason and comment.
                        for (DateTime day = StartDate; day <= EndDate; day = day.AddDays(1)) //loop over all days the user wants add an absence
                        {
                            absences.Add(CreateAbsence(day, pupil.Pupil.Id));
                        }
                        // Skip the single-day add below so the start date is not stored twice for
                        // this pupil.
                        continue;
                    }
                }
                // This is the single-day case, and also a range whose start equals its end.
                absences.Add(CreateAbsence(StartDate, pupil.Pupil.Id));
            }

            return absences;
        }

        /// <summary>
        /// Creates absence object with all inputs and a pupil id
        /// </summary>
        /// <param name="day">Day the absence should be added</param>
        /// <param name="pupilId">Id of the pupil for whom the absence should be added</param>
        private Absence CreateAbsence(DateTime day, Guid pupilId)
        {
            var absence = new Absence();
            absence.PupilId = pupilId;
            absence.Date = day;
            absence.IsExcused = IsExcused;
            absence.Unit = SelectedAbsenceUnit.Unit;
            absence.Duration = Duration;
            // Validation has already rejected a blank reason, so the reason is always stored here.
            // A blank comment is stored as null rather than as whitespace.
            absence.Reason = !string.IsNullOrWhiteSpace(Reason) ? Reason : null;
            absence.Comment = string.IsNullOrWhiteSpace(Comment) ? null : Comment;
            return absence;
        }

    }
}
