/*
 * Backs a dialog that creates or edits a single absence entry. Date, Category, Description and
 * IsValidExcuse take their starting values from the edited item the first time they are read, then
 * keep them in their own fields, so edits stay local until OK copies them onto the item, creating
 * one if none was given. Choosing one of four presets sets Category and IsValidExcuse together.
 * When a pupil list is passed in, the dialog also requires a pupil choice. OK and Cancel both end
 * by sending a close message that carries this view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Xpf.Core;
using DevExpress.Mvvm;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using Zenmezo.Properties;
using Zenmezo.ViewModels.Absences;
using Zenmezo.DataAccess.Enums;

namespace Zenmezo.ViewModels.Edit
{
   public class PupilAbsenceEditViewModel : EditBaseViewModel<AbsenceItemViewModel>
   {
      private List<AbsenceItemViewModel> _absenceItemViewModels;
      private AbsenceUnit? _category;
      private DateTime? _date;
      private string _description;
      private decimal _duration;
      private DateTime? _initialDate;
      private bool? _isValidExcuse;
      private AbsenceItemViewModel _selectedAbsenceItemViewModel;
      private bool _showCoursePupilSelection;

      public PupilAbsenceEditViewModel(AbsenceItemViewModel itemToEdit, List<Pupil> pupils = null)
         : base(itemToEdit)
      {
         // Reading Category and IsValidExcuse here fills their cached values from the item (Day
         // and false for a new one). The preset with that same unit and excuse flag becomes the
         // first selection; if no preset has that pair, the selection stays null.
         _selectedAbsenceItemViewModel =
            AbsenceItemViewModels.FirstOrDefault(i => i.Unit == Category && i.IsExcused == IsValidExcuse);

         // Duration is kept as decimal here but as int on the item, so it is converted on load
         // and again on save.
         if (itemToEdit != null)
         {
            _duration = (decimal)itemToEdit.Duration;
         }
         // Passing a pupil list puts the dialog into the mode where a pupil must be picked (see
         // IsAbsenceControl).
         if (pupils != null)
         {
            Pupils = new ObservableCollection<Pupil>(pupils);
            if (itemToEdit != null && itemToEdit.Pupil != null)
            {
               SelectedPupil = itemToEdit.Pupil;
            }
         }
      }

      public bool ShowCoursePupilSelection
      {
         get { return _showCoursePupilSelection; }
         set
         {
            if (_showCoursePupilSelection != value)
            {
               _showCoursePupilSelection = value;
               RaisePropertyChanged(() => ShowCoursePupilSelection);
            }
         }
      }

      private ObservableCollection<Pupil> _Pupils;

      private Pupil _SelectedPupil;
      public Pupil SelectedPupil
      {
         get
         {
            return _SelectedPupil;
         }
         set
         {
            if (_SelectedPupil == value)
               return;

            _SelectedPupil = value;
            RaisePropertyChanged("SelectedPupil");
         }
      }

      /// <summary>
      /// True only when a pupil list was given. OK then refuses to close without a selected pupil
      /// and writes that pupil's id onto the item.
      /// </summary>
      public bool IsAbsenceControl
      {
         get { return Pupils != null; }
      }

      public ObservableCollection<Pupil> Pupils
      {
         get
         {
            return _Pupils;
         }
         set
         {
            if (_Pupils == value)
               return;

            _Pupils = value;
            RaisePropertyChanged(()=>Pupils);
            // IsAbsenceControl depends only on Pupils, so it is announced again here.
            RaisePropertyChanged(()=>IsAbsenceControl);
         }
      }

      public DateTime? Date
      {
         // Resolved once: the item's date, else InitialDate, else today. The result is cached, so
         // InitialDate only has an effect if it is set before Date is first read.
         get { return _date ?? (_date = ItemToEdit != null ? ItemToEdit.Date : InitialDate ?? DateTime.Today); }
         set
         {
            if (_date != value)
            {
               _date = value;
               RaisePropertyChanged(() => Date);
            }
         }
      }

      public AbsenceUnit? Category
      {
         get
         {
            // A new absence starts with the enum default (Day), which the presets treat as a full
            // absence.
            return _category ?? (_category = ItemToEdit != null ? ItemToEdit.Unit : default(AbsenceUnit));
         }
         set
         {
            if (_category != value)
            {
               _category = value;
               RaisePropertyChanged(() => Category);
               // The preset selection and IsPartly are both read in terms of the category, so
               // bound views are told to refresh them too.
               RaisePropertyChanged(() => SelectedAbsenceItemViewModel);
               RaisePropertyChanged(() => IsPartly);
            }
         }
      }

      public decimal Duration
      {
         get { return _duration; }
         set
         {
            if (_duration == value)
               return;

            _duration = value;
            RaisePropertyChanged(() => Duration);
         }
      }

      public string Description
      {
         get { return _description ?? (_description = ItemToEdit == null ? string.Empty : ItemToEdit.Comment); }
         set
         {
            if (_description != value)
            {
               _description = value;
               RaisePropertyChanged(() => Description);
            }
         }
      }

      public bool? IsValidExcuse
      {
         get
         {
            // A new absence starts as unexcused. Null only appears if it is set explicitly, and OK
            // saves null as unexcused.
            return _isValidExcuse ?? (_isValidExcuse = ItemToEdit == null ? false : ItemToEdit.IsExcused);
         }
         set
         {
            if (_isValidExcuse != value)
            {
               _isValidExcuse = value;
               RaisePropertyChanged(() => IsValidExcuse);
               RaisePropertyChanged(() => SelectedAbsenceItemViewModel);
            }
         }
      }

      public DateTime? InitialDate
      {
         get { return _initialDate; }
         set
         {
            if (_initialDate != value)
            {
               _initialDate = value;
               RaisePropertyChanged(() => InitialDate);
            }
         }
      }

      public AbsenceItemViewModel SelectedAbsenceItemViewModel
      {
         get { return _selectedAbsenceItemViewModel; }
         set
         {
            // value must not be null, because its Unit and IsExcused are copied into Category and
            // IsValidExcuse, whose setters raise their own change notifications.
            _selectedAbsenceItemViewModel = value;

            Category = value.Unit;
            IsValidExcuse = value.IsExcused;

            RaisePropertyChanged(() => SelectedAbsenceItemViewModel);
            RaisePropertyChanged(() => IsPartly);
         }
      }

      public bool IsPartly
      {
         // Every unit but Day counts as partial; a Day absence is saved with a duration of one.
         get { return Category != AbsenceUnit.Day; }
      }

      public List<AbsenceItemViewModel> AbsenceItemViewModels
      {
         get
         {
            if (_absenceItemViewModels == null)
            {
               // Built once and reused: the four pairings of Day or Session with excused or
               // unexcused. Their Absence objects are new and unsaved; only Unit and IsExcused are
               // read from them.
               _absenceItemViewModels = new List<AbsenceItemViewModel>
                                           {
                                              new AbsenceItemViewModel(new Absence())
                                                 {
                                                    Unit = AbsenceUnit.Day,
                                                    IsExcused = true
                                                 },
                                              new AbsenceItemViewModel(new Absence())
                                                 {
                                                    Unit = AbsenceUnit.Day,
                                                    IsExcused = false
                                                 },
                                              new AbsenceItemViewModel(new Absence())
                                                 {
                                                    Unit = AbsenceUnit.Session,
                                                    IsExcused = true
                                                 },
                                              new AbsenceItemViewModel(new Absence())
                                                 {
                                                    Unit = AbsenceUnit.Session,
                                                    IsExcused = false
                                                 }
                                           };
            }
            return _absenceItemViewModels;
         }
      }

      protected override void ExecuteOkCommand()
      {
         // In pupil-selection mode, an unchosen pupil blocks saving and the window stays open.
         if (IsAbsenceControl && SelectedPupil == null)
         {
            DXMessageBox.Show(Resources.PupilAbsenceEditViewModel_MB_Text_Please_select_a_Pupil_in_order_to_continue_,
                              Resources.PupilAbsenceEditViewModel_MB_Title_Select_a_Pupil,
                              System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            return;
         }
         // A dialog opened without an item creates a fresh one, so after OK, ItemToEdit holds the
         // result.
         if (ItemToEdit == null)
         {
            ItemToEdit = new AbsenceItemViewModel(new Absence());
         }
         // Date and Category are non-null here unless they were set to null from outside, because
         // their getters fill in defaults.
         ItemToEdit.Date = Date.Value;
         ItemToEdit.Comment = Description;
         ItemToEdit.IsExcused = IsValidExcuse == true;
         ItemToEdit.Unit = Category.Value;
         if (IsAbsenceControl)
         {
            // Setting the id also refreshes the item's Pupil.
            ItemToEdit.PupilId = SelectedPupil.Id;
         }
         // A Day absence is always saved with a duration of one, whatever was typed.
         if (!IsPartly)
         {
            Duration = 1;
         }

         // The cast truncates, so a Session absence with Duration 2.7 is saved as 2.
         ItemToEdit.Duration = (int)Duration;

         // The window belonging to this data context is closed by whoever handles the message.
         Messenger.Default.Send(new CloseWindowMessage { WindowDataContext = this });
      }

      protected override void ExecuteCancelCommand()
      {
         // Clearing the item lets the caller tell a cancelled dialog from a confirmed one. A newly
         // created item is dropped, and an existing one keeps its old values because nothing was
         // copied onto it.
         ItemToEdit = null;
         Messenger.Default.Send(new CloseWindowMessage { WindowDataContext = this });
      }
   }
}
