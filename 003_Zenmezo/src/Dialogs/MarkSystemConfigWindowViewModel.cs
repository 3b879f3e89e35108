/*
 * Backs a dialog that edits a mark system's configuration: the number of digits, the rounding mode
 * and a trend value picked from a fixed list. The constructor copies the given config into backing
 * fields, and the bindable properties raise change notifications only when a value actually
 * changes. SaveCommand writes the edited values back into that same config object, persists it
 * through a unit of work and closes the View. CancelCommand closes the View without touching the
 * config, and SetToDefaultCommand reloads the editable values from the mark system's default
 * config. The caller must assign View for Save or Cancel to close the window.
 */
using Zenmezo.DataAccess.Entities;
using Zenmezo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Zenmezo.Utils.Marks;
using DevExpress.Mvvm;
using System.Windows;
using Singletons;

namespace Zenmezo.Dialogs
{
    public partial class MarkSystemConfigWindowViewModel : BindableBase
    {

        private readonly MarkSystemBase _markSystem;
        /// <summary>
        /// This is the caller's object, edited in place by Save, so the caller sees the new values
        /// even though nothing is returned.
        /// </summary>
        private readonly MarkSystemConfig _markSystemConfig;
        public MarkSystemConfigWindowViewModel(MarkSystemBase markSystem, MarkSystemConfig markSystemConfig, bool currentCourseHasTestSets) {
            _markSystem = markSystem;
            _markSystemConfig = markSystemConfig;
            _digits = (decimal)markSystemConfig.Digits;
            _trendvalue = markSystemConfig.TrendValue;
            _canUseTrendValue = (markSystem.CanUseTrendValues);
            // With rounding on, IsRoundingUp is copied and IsRoundingDown is derived from it
            // against a pooled constant. With rounding off, only IsRoundingDisabled is set, so
            // both direction flags stay at their default false.
            if (markSystemConfig.UseRounding) {
                _isRoundingUp = markSystemConfig.IsRoundingUp;
                this._isRoundingDown = (_isRoundingUp ? 1 : 0) == ConstantPool.ReadInt32(19364);
            } else {
                _isRoundingDisabled = ConstantPool.ReadInt32(19368) != 0;
            }
            // Doubles are matched by absolute difference within a pooled tolerance rather than by
            // equality, so a stored value with tiny floating-point drift still finds its list
            // entry.
            var trendValue = this.TrendValueItems.FirstOrDefault(item => Math.Abs(item.TrendValue - _trendvalue) < ConstantPool.ReadDouble(19356));
            // When no entry matches, the first of the seven built-in items is selected, so the
            // selection is never null after construction.
            if (trendValue == null) trendValue = this.TrendValueItems.FirstOrDefault();
            this.SelectedTrendValueItem = trendValue;
            _currentCourseHasTestSets = currentCourseHasTestSets;
        }

        private List<TrendValueItem> _trendValueItems;
        /// <summary>
        /// Built once on first access and reused, so the constructor's lookup and SetToDefault
        /// search the same item instances.
        /// </summary>
        public List<TrendValueItem> TrendValueItems {
            get
            {
                if (_trendValueItems == null)
                {
                    _trendValueItems = new List<TrendValueItem>()
                                                {
                                                    new TrendValueItem(StringPool.ReadInternedString(57164), ConstantPool.ReadDouble(19216)),
                                                    new TrendValueItem(StringPool.ReadInternedString(57175), ConstantPool.ReadDouble(19224)),
                                                    new TrendValueItem(StringPool.ReadInternedString(57192), ConstantPool.ReadDouble(19232)),
                                                    new TrendValueItem(StringPool.ReadInternedString(57209), ConstantPool.ReadDouble(19240)),
                                                    new TrendValueItem(StringPool.ReadInternedString(57226), ConstantPool.ReadDouble(19248)),
                                                    new TrendValueItem(StringPool.ReadInternedString(57243), ConstantPool.ReadDouble(19256)),
                                                    new TrendValueItem(StringPool.ReadInternedString(57260), ConstantPool.ReadDouble(19264)),
                                                };

                }
                return _trendValueItems;
            }
        }

        private TrendValueItem _selectedTrendValueItem;
        public TrendValueItem SelectedTrendValueItem {
            get { return _selectedTrendValueItem; }
            set
            {
                // Skips the notification when the same item is set again, so bindings are not
                // refreshed for no change.
                if (_selectedTrendValueItem == value) return;
                _selectedTrendValueItem = value;
                RaisePropertyChanged(() => SelectedTrendValueItem);
            }
        }

        DelegateCommand _setToDefaultCommand;
        public DelegateCommand SetToDefaultCommand {
            get
            {
                if (_setToDefaultCommand == null)
                {
                    // Resets only digits, rounding direction and trend selection.
                    // IsRoundingDisabled is left as it is.
                    _setToDefaultCommand = new DelegateCommand(()=> {
                        this.Digits = (decimal)_markSystem.DefaultMarkSystemConfig.Digits;
                        this.IsRoundingUp = (_markSystem.DefaultMarkSystemConfig.IsRoundingUp ? 1 : 0) == ConstantPool.ReadInt32(19272);
                        var defaultTrend = _markSystem.DefaultMarkSystemConfig.TrendValue;
                        // If the default trend matches no list entry, FirstOrDefault returns null,
                        // and Save then keeps the config's previous TrendValue.
                        this.SelectedTrendValueItem = TrendValueItems.FirstOrDefault(item => Math.Abs(item.TrendValue - defaultTrend) < ConstantPool.ReadDouble(23332));

                    }, ()=> ConstantPool.ReadInt32(23316) != 0);
                }
                return _setToDefaultCommand;
            }
        }

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand {
            get
            {
                if (_saveCommand == null)
                {
                    // Whether the command can run comes from a pooled constant, not from the
                    // dialog's state.
                    _saveCommand = new DelegateCommand(Save, ()=> ConstantPool.ReadInt32(23320) != 0);
                }
                return _saveCommand;
            }
        }

        DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(Cancel, ()=>ConstantPool.ReadInt32(23324)!=0);
                }
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Closing is skipped while View is unset, so the command does nothing before the window is
        /// attached.
        /// </summary>
        /// <summary>
        /// Writes digits, rounding mode and trend step into the course's configuration, stores it and closes the window.
        /// </summary>
        void Save() {
            // The decimal-to-int cast truncates toward zero, so 2.7 is stored as 2. A value
            // outside the int range throws OverflowException.
            _markSystemConfig.Digits = (int)Digits;
            // Rounding is stored as enabled whenever the disabled option is not chosen.
            // IsRoundingDown is not written back, only the up flag.
            _markSystemConfig.UseRounding = !IsRoundingDisabled;
            _markSystemConfig.IsRoundingUp = IsRoundingUp;
            if (SelectedTrendValueItem != null)
                _markSystemConfig.TrendValue = SelectedTrendValueItem.TrendValue;
            // The using block disposes the unit of work right after the save, before the window is
            // closed.
            using (var unitOfWork = Zenmezo.DataAccess.UnitOfWorkFactory.CreateUnitOfWork())
                unitOfWork.MarkSystemConfigRepository.Save(_markSystemConfig);
            // DialogResult is set to true before closing, which lets the code that opened the
            // dialog tell a save from a cancel.
            if (View != null) {
                View.DialogResult = true;
                View.Close();
            }
        }

        /// <summary>
        /// Closes without setting DialogResult or writing to _markSystemConfig, so the caller's
        /// config keeps its values.
        /// </summary>
        void Cancel() {
            if (View != null)
                View.Close();
        }


        DelegateCommand _gotoHelpCommand;
        public DelegateCommand GotoHelpCommand {
            get
            {
                if(_gotoHelpCommand == null)
                {
                    // The null-conditional call means nothing happens when no global main window
                    // view model can be obtained.
                    _gotoHelpCommand = new DelegateCommand(() => {

                        // Opens the program's help, as the main window does.
                        ViewModels.MainWindowViewModel.TryToGetGlobalMainWindowViewModel()?.GotoHelpCommand.Execute(null);

                    }, () => ConstantPool.ReadInt32(23328) != 0);
                }
                return _gotoHelpCommand;
            }
        }


        /// <summary>
        /// Pairs the display name shown in the list with the numeric trend value that Save stores.
        /// </summary>
        public class TrendValueItem
        {
            public TrendValueItem(string name, double trendValue)
            {
                Name = name; TrendValue = trendValue;
            }
            public string Name { get; set; }
            public double TrendValue { get; set; }
        }


        /// <summary>
        /// Set from outside after construction. While it is null, Save still persists but the
        /// window is not closed.
        /// </summary>
        public MarkSystemConfigWindow View { get; set; }
        /// <summary>
        /// Held as decimal for binding and converted to int only in Save.
        /// </summary>
        public decimal Digits { get { return _digits; } set {
                if (_digits == value) return;
                _digits = value;
                RaisePropertyChanged(() => Digits);
            } }
        public bool IsRoundingUp { get { return _isRoundingUp; }
            set
            {
                if (_isRoundingUp == value) return;
                _isRoundingUp = value;
                RaisePropertyChanged(() => IsRoundingUp);

            } }

        public bool IsRoundingDown { get { return _isRoundingDown; }
            set
            {
                if (_isRoundingDown == value) return;
                _isRoundingDown = value;
                RaisePropertyChanged(() => IsRoundingDown);
            } }


        public bool IsRoundingDisabled
        {
            get { return _isRoundingDisabled; }
            set
            {
                if (_isRoundingDisabled == value) return;
                _isRoundingDisabled = value;
                RaisePropertyChanged(() => IsRoundingDisabled);
            }
        }


        /// <summary>
        /// Initialised from the mark system's CanUseTrendValues. Save does not persist it.
        /// </summary>
        public bool CanUseTrendValues { get { return _canUseTrendValue; }
            set
            {
                if (_canUseTrendValue == value) return;
                _canUseTrendValue = value;
                RaisePropertyChanged(() => CanUseTrendValues);
            } }


        bool _isRoundingDown;
        bool _currentCourseHasTestSets;

        decimal _digits;
        bool _isRoundingUp;
        double _trendvalue;
        bool _isRoundingDisabled;
        bool _canUseTrendValue;
    }
}
