/*
 * Edits the mark scale of one test set and keeps a live mark-item table in step with it. The
 * constructor loads the test set's stored scale, or a new default Score scale. It copies that
 * scale's settings into the selection fields and builds the item table through MarkItemsService.
 * The helper services all receive this view model and read its state back. Each regeneration runs
 * the same cycle: unhook the old visible items, generate new ones, hook their score and percentage
 * events, then recalculate limits and raise OnMarkScaleChanged. Saving flattens the base and
 * detailed items into semicolon-joined strings on the MarkScale entity and stores it only when
 * IsDirty is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Mvvm;
using Zenmezo.DataAccess.Entities;
using System.Windows.Input;
using System.Windows;
using Zenmezo.Utils;
using Zenmezo.Utils.Marks;
using System.Globalization;
using Zenmezo.Common;
using Zenmezo.Services.Marks;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using Zenmezo.Helpers;
using Zenmezo.DataAccess;
using System.Windows.Interop;
using EO.Pdf;
using System.Windows.Threading;
using Cyterix.Wpf.Mvvm.Helpers;
using log4net;
using Zenmezo.Dialogs;
using Zenmezo.Services.Marks.Archive;

namespace Zenmezo.ViewModels.Marks
{
    public partial class MarksScaleManagerViewModel : BindableBase
    {
        #region Private Fields

        /// <summary>
        /// Supplies CourseId for the mark system config lookup and MarkScaleId for loading;
        /// SaveMarkScale writes the saved scale's Id back into MarkScaleId.
        /// </summary>
        private readonly TestSet _testSet;


        // Var


        private MarkSystemConfig _markSystemConfig;
        private MarkSystemBase _markSystem;
        private MarkScale _currentMarkScale;
        /// <summary>
        /// Built once on the first read of MarkScaleOutputItems and then reused; nothing shown
        /// clears it, so later changes to IsTypeFault or the config do not rebuild it.
        /// </summary>
        private List<MarkScaleOutputItem> _markScaleOutputItems;

        /// <summary>
        /// Starting maximum; LoadMarkScale copies it into every newly created scale, so a type
        /// switch keeps the current maximum.
        /// </summary>
        private decimal _maxScore = 100;

        private MarkScaleInputItem _selectedMarkScaleInputItem;

        bool _isTypeScore;
        private MarkScaleItem _selectedMarkScaleItem;
        private MarkScaleOutputItem _selectedMarkScaleOutputItem;

        private bool _showPercentage = false;

        private string _newMarkScaleName;
        /// <summary>
        /// Set to true by either type toggle and passed to GenerateMarkItems on every regeneration;
        /// no code shown sets it back to false.
        /// </summary>
        private bool _isMarkScaleTypeChanged;
        /// <summary>
        /// Recorded by SetMarkScaleGUIElements from its isDefaultMarkScale argument; the
        /// constructor and ResetMarkScale both pass false.
        /// </summary>
        private bool _isDefault;


        private ICommand _switchTypeScoreCommand;
        private ICommand _toggleShowAllMarksCommand;
        private ICommand _gotoHelpCommand;
        private ICommand _saveDefaultMarkScaleTemplateCommand;
        private ICommand _deleteMarkScaleTemplateCommand;
        private ICommand _loadDefaultMarkScaleTemplateCommand;
        private ICommand _loadMarkScaleTemplateCommand;
        private ICommand _switchMarkScaleInputItemCommand;
        private ICommand _switchMarkScaleOutputItemCommand;
        private ICommand _saveMarkScaleTemplateOnEnterCommand;
        private ICommand _saveMarkScaleTemplateCommand;
        private ICommand _switchTypeFaultCommand;

        // Services
        private readonly MarkScaleItemFactory markScaleItemFactory;
        private readonly BaseMarkScaleListGenerator markScaleListGenerator;
        private readonly MarkItemsService _markItemsService; 

        private readonly MarkScaleTemplateService _markScaleTemplateService;

        private readonly MarkScaleGenerator _markScaleGenerator;
        public readonly MarkScoreService MarkScoreService;

        // Var
        private readonly TestSetWindow _view;

        public delegate void OnMarkScaleChangedHandler(object sender, EventArgs args);
        /// <summary>
        /// Raised with null event args at the end of every RecalculateMarkScale, that is, after any
        /// score, percentage, maximum or layout change.
        /// </summary>
        public event OnMarkScaleChangedHandler OnMarkScaleChanged;        
        #endregion

        #region Constructors

        public MarksScaleManagerViewModel(TestSet testSet, TestSetWindow view)
        {
            _maxScore = 100;
            _showPercentage = false;

            // The services get this instance and read its state back. They must exist before
            // LoadMarkScale and SetMarkScaleGUIElements run, because SetMarkScaleGUIElements can
            // trigger a regeneration through the ShowAllMarks setter.
            MarkScoreService = new MarkScoreService(this);

            markScaleItemFactory = new MarkScaleItemFactory(this);
            markScaleListGenerator = new BaseMarkScaleListGenerator(this);
            _markItemsService = new MarkItemsService(this, markScaleItemFactory, markScaleListGenerator);

            _markScaleGenerator = new MarkScaleGenerator();
            _markScaleTemplateService = new MarkScaleTemplateService(this, _markScaleGenerator);

            IsDirty = false;
            _isDefault = false;

            _testSet = testSet;


            // createNew is false, so the stored scale is used when the test set has one; otherwise
            // a default Score scale with a maximum of 100 is created.
            _markScale = LoadMarkScale(false, MarkScaleType.Score);
            // Fills the selection fields directly. If the loaded scale has ShowAllMarks true, the
            // setter already generates the items here, before _view is assigned.
            SetMarkScaleGUIElements(_markScale, _isDefault);
            RefreshMarkScaleTemplates();

            _view = view;

            UpdateElements();

            // The regeneration is queued at Loaded priority so it runs once the window has loaded;
            // when there is no App.Current, it is skipped entirely.
            if (App.Current != null)
            {
                App.Current.Dispatcher?.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    UpdateScaleVisibility(false, false);
                }));
            }

            // Set after SetMarkScaleGUIElements. That call therefore matched InputInterval against
            // the Score input list, and the output list was already cached without the
            // grading-mark entry.
            if (_markScale.MarkScaleType == MarkScaleType.Fault)
            {
                IsTypeFault = true;
            }
        }

        #endregion

        #region Var

        #region Temp

        /// <summary>
        /// Private alias over _currentMarkScale; the public MarkScale property and all internal
        /// code share this one instance.
        /// </summary>
        private MarkScale _markScale
        {
            get { return _currentMarkScale; }
            set { _currentMarkScale = value; }
        }

        public TestSetWindow View
        {
            get { return _view; }
        }
        #endregion

        public bool IsDirty { get; set; }
        /// <summary>
        /// Set on every edit of the scale; the same flag SaveMarkScale reads.
        /// </summary>
        public bool CanSave
        {
            get { return IsDirty; }
            set { IsDirty = value; }
        }
        /// <summary>
        /// The setter also notifies MarkScaleInputItems, because that getter returns the Score list
        /// or the Fault list depending on this flag.
        /// </summary>
        public bool IsTypeFault
        {
            get { return GetValue<bool>(); }
            set { if (SetValue(value)) { RaisePropertyChanged(() => MarkScaleInputItems); } }
        }
        public List<MarkScaleTemplate> CurrentMarkScaleTemplates
        {
            get { return GetValue<List<MarkScaleTemplate>>(); }
            set { SetValue(value); }
        }
        public string NewMarkScaleName
        {
            get { return _newMarkScaleName; }
            set { if (SetValue(ref _newMarkScaleName, value)) { CanSave = true; } }
        }
        /// <summary>
        /// Opens its own UnitOfWork for the lookup. Once a value is cached, later changes to the
        /// test set's course are not seen.
        /// </summary>
        public MarkSystemConfig MarkSystemConfig
        {
            // Loaded lazily and cached. A test set with no course, a course with no mark system
            // type, or a type with no config, falls back to a config whose type is NotDefined.
            get
            {
                if (_markSystemConfig == null)
                {
                    if (_testSet.CourseId != null)
                    {
                        using (var unitOfWork = new UnitOfWork())
                        {
                            var course = unitOfWork.CourseRepository.Get(_testSet.CourseId.Value);
                            if (course != null)
                            {
                                var markSystemConfigId = course.MarkSystemConfigId;
                                if (markSystemConfigId != null)
                                {
                                    _markSystemConfig = unitOfWork.MarkSystemConfigRepository.GetBy(markSystemConfigId.Value);
                                }
                            }
                        }
                    }

                    if (_markSystemConfig == null)
                    {
                        _markSystemConfig = new MarkSystemConfig
                        {
                            MarkSystemTypeId = MarkSystemTypeIds.NotDefined
                        };
                    }
                }

                return _markSystemConfig;
            }
        }
        /// <summary>
        /// The instance is fetched once for the config's type id, but the config is reassigned on
        /// every read so the instance always carries the current cached config.
        /// </summary>
        public MarkSystemBase MarkSystem
        {
            get
            {
                if (_markSystem == null)
                {
                    _markSystem = ZenmezoService.Instance.GetMarkSystem(MarkSystemConfig.MarkSystemTypeId);
                }

                _markSystem.MarkSystemConfig = MarkSystemConfig;
                return _markSystem;
            }
        }
        /// <summary>
        /// A real change re-derives every item's score from its percentage against the new maximum,
        /// then recalculates and enables saving; assigning the same value does nothing.
        /// </summary>
        public decimal MaxScore
        {
            get { return _maxScore; }
            set
            {
                if (SetValue(ref _maxScore, value))
                {
                    ConvertPercentageToScore();
                    CanSave = true;
                }
            }
        }
        public List<MarkScaleItem> MarkScaleItems
        {
            get { return MarkScaleConfiguration.Instance.MarkScaleItems; }
        }
        public List<MarkScaleOutputItem> MarkScaleOutputItems
        {
            get
            {
                if (_markScaleOutputItems == null)
                {
                    _markScaleOutputItems = new List<MarkScaleOutputItem>(MarkScaleConfiguration.Instance.MarkScaleOutputItems);
                    if (IsTypeFault)
                    {
                        if (MarkSystemConfig.HasGradingMark)
                        {
                            double gradingMark = MarkSystemConfig.GradingMark;
                            // With a grading mark of 6, the entry inserted at the front is
                            // labelled "Max." + Global.Scale + ": 6 @" and has value 6.
                            _markScaleOutputItems.Insert(0, new MarkScaleOutputItem("Max." + Global.Scale + ": " + gradingMark.ToString(CultureInfo.CurrentCulture) + " @", gradingMark, true));
                        }
                    }
                }
                return _markScaleOutputItems;
            }
        }
        /// <summary>
        /// Both lists come from the shared MarkScaleConfiguration singleton, so IsChecked flags set
        /// here are visible to every user of that singleton.
        /// </summary>
        public List<MarkScaleInputItem> MarkScaleInputItems
        {
            get
            {
                if (!IsTypeFault)
                {
                    return MarkScaleConfiguration.Instance.MarkScaleInputItems;
                }
                else
                {
                    return MarkScaleConfiguration.Instance.FaultMarkScaleInputItems;
                }
            }
        }
        public MarkScaleInputItem SelectedMarkScaleInputItem
        {
            get { return _selectedMarkScaleInputItem; }
            set
            {
                // Reference equality guard. A different value must be non-null, since its
                // IsChecked is set right after every entry in the current list is unchecked.
                if (_selectedMarkScaleInputItem == value) return;
                _selectedMarkScaleInputItem = value;
                MarkScaleInputItems.ForEach(s => s.IsChecked = false);
                _selectedMarkScaleInputItem.IsChecked = true;
                RaisePropertyChanged(() => SelectedMarkScaleInputItem);
                RaisePropertyChanged(() => SelectedInputItemName);
                RaisePropertyChanged(() => IsFloatValue);
                RaisePropertyChanged(() => IncrementValue);
                // A new input increment changes how percentages map to scores, so all items are
                // converted again and the scale is recalculated.
                ConvertPercentageToScore();
                IsDirty = true;
            }
        }
        public string SelectedInputItemName
        {
            get
            {
                if (!IsTypeFault)
                {
                    return Global.MarkScaleManager_ScoreInput_Text + ": " + SelectedMarkScaleInputItem.Name + " @";
                }
                return Global.MarkScaleManager_FaultInput_Text + ": " + SelectedMarkScaleInputItem.Name + " @";
            }
        }
        public MarkScaleOutputItem SelectedMarkScaleOutputItem
        {
            get { return _selectedMarkScaleOutputItem; }
            set
            {
                // Same guard and non-null rule as the input selector, applied to the output list.
                if (_selectedMarkScaleOutputItem == value) return;
                _selectedMarkScaleOutputItem = value;
                MarkScaleOutputItems.ForEach(s => s.IsChecked = false);
                _selectedMarkScaleOutputItem.IsChecked = true;
                RaisePropertyChanged(() => SelectedMarkScaleOutputItem);
                RaisePropertyChanged(() => SelectedOutputItemName);
                // UpdateElements runs before the regeneration so ShowAllMarks is already forced
                // off for a percentage scale when the items are built.
                UpdateElements();
                UpdateScaleVisibility(false, false);
                // Unlike the input selector, this clears the dirty flag after the regeneration.
                IsDirty = false;
            }
        }
        public string SelectedOutputItemName { get { return Global.Scale + ": " + SelectedMarkScaleOutputItem.Name + " @"; } }
        public MarkScaleItem SelectedMarkScaleItem
        {
            get { return _selectedMarkScaleItem; }
            set
            {
                if (_selectedMarkScaleItem == value) return;
                _selectedMarkScaleItem = value;
                // Changing the scale type clears the dirty flag and refreshes the labels that
                // depend on the type.
                IsDirty = false;
                RaisePropertyChanged(() => SelectedMarkScaleItem);
                RaisePropertyChanged(() => ScoreColumnHeader);
                RaisePropertyChanged(() => MaxScoreLabelText);
                RaisePropertyChanged(() => IsTypeScore);
            }
        }
        public bool IsFloatValue
        {
            // True for any increment other than exactly 1; for example 0.5 gives true and 1 gives
            // false.
            get { return (SelectedMarkScaleInputItem.Value == 1) ? false : true; }
        }
        public double IncrementValue
        {
            get { return SelectedMarkScaleInputItem.Value; }
        }
        /// <summary>
        /// The getter recomputes from SelectedMarkScaleItem on every read, so a value stored
        /// through the setter is replaced at the next read.
        /// </summary>
        public bool IsTypeScore
        {
            get
            {
                _isTypeScore = (SelectedMarkScaleItem.MarkScaleType == MarkScaleType.Score);
                return _isTypeScore;
            }
            set
            {
                if (_isTypeScore == value) return;
                _isTypeScore = value;
            }
        }
        /// <summary>
        /// Only a real change marks the scale dirty.
        /// </summary>
        public bool ShowPercentage
        {
            get { return _showPercentage; }
            set { if (SetValue(ref _showPercentage, value)) { IsDirty = true; } }
        }
        public string ScoreColumnHeader
        {
            get
            {
                return MarkScaleTextHelper.GetScoreColumnHeader(SelectedMarkScaleItem.MarkScaleType);
            }
        }
        public string MaxScoreLabelText
        {
            get
            {
                return MarkScaleTextHelper.GetMaxScoreLabelText(SelectedMarkScaleItem.MarkScaleType);
            }
        }
        public string LimitExpressionInfoText
        {
            get
            {
                return MarkScaleTextHelper.GetLimitExpressionInfoText(SelectedMarkScaleItem.MarkScaleType);
            }
        }
        public MarkScale MarkScale
        {
            get { return _markScale; }
            set { _markScale = value; }
        }

        #endregion

        #region Methods

        public MarkItems MarkItems
        {
            get { return GetValue<MarkItems>(); }
            set { SetValue(value); }
        }
        public bool IsShowAllMarksVisible
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Every real change regenerates the item table. UpdateElements bypasses this setter by
        /// calling SetValue by name, so it can switch the flag off without a regeneration.
        /// </summary>
        public bool ShowAllMarks
        {
            get { return GetValue<bool>(); }
            set
            {
                if (value == GetValue<bool>()) return;
                SetValue(value);
                UpdateScaleVisibility(false, false);
            }
        }
        /// <summary>
        /// Each command is created on first access and cached. The template commands delegate
        /// straight to MarkScaleTemplateService, which works on this view model.
        /// </summary>
        public ICommand SwitchTypeScoreCommand
        {
            get { return _switchTypeScoreCommand ?? (_switchTypeScoreCommand = new DelegateCommand(ToggleMarkingTypeHandler)); }
        }
        public ICommand ToggleShowAllMarksCommand
        {
            get { return _toggleShowAllMarksCommand ?? (_toggleShowAllMarksCommand = new DelegateCommand(ToggleShowAllMarksHandler)); }
        }
        public ICommand GotoHelpCommand
        {
            get { return _gotoHelpCommand ?? (_gotoHelpCommand = new DelegateCommand(GotoHelpCommandHandler)); }
        }
        public ICommand SaveDefaultMarkScaleTemplateCommand
        {
            get { return _saveDefaultMarkScaleTemplateCommand ?? (_saveDefaultMarkScaleTemplateCommand = new  DelegateCommand(_markScaleTemplateService.SaveDefaultMarkScaleTemplate)); }
        }
        public ICommand DeleteMarkScaleTemplateCommand
        {
            get { return _deleteMarkScaleTemplateCommand ?? (_deleteMarkScaleTemplateCommand = new DelegateCommand<MarkScaleTemplate>(_markScaleTemplateService.DeleteMarkScaleTemplate)); }
        }
        public ICommand LoadDefaultMarkScaleTemplateCommand
        {
            get { return _loadDefaultMarkScaleTemplateCommand ?? (_loadDefaultMarkScaleTemplateCommand = new DelegateCommand(_markScaleTemplateService.LoadDefaultMarkScaleTemplate)); }
        }

        public ICommand LoadMarkScaleTemplateCommand
        {
            get { return _loadMarkScaleTemplateCommand ?? (_loadMarkScaleTemplateCommand = new DelegateCommand<MarkScaleTemplate>(_markScaleTemplateService.LoadMarkScaleTemplate)); }
        }
        public ICommand SwitchMarkScaleInputItemCommand
        {
            get { return _switchMarkScaleInputItemCommand ?? (_switchMarkScaleInputItemCommand = new DelegateCommand<MarkScaleInputItem>(SwitchCurrentMarkScaleInputItem)); }
        }
        public ICommand SwitchMarkScaleOutputItemCommand
        {
            get { return _switchMarkScaleOutputItemCommand ?? (_switchMarkScaleOutputItemCommand = new DelegateCommand<MarkScaleOutputItem>(SwitchCurrentMarkScaleOutputItem)); }
        }
        public ICommand SaveMarkScaleTemplateOnEnterCommand
        {
            get { return _saveMarkScaleTemplateOnEnterCommand ?? (_saveMarkScaleTemplateOnEnterCommand = new DelegateCommand<KeyEventArgs>(SaveMarkScaleTemplateOnEnter)); }
        }
        public ICommand SaveMarkScaleTemplateCommand
        {
            get { return _saveMarkScaleTemplateCommand ?? (_saveMarkScaleTemplateCommand = new DelegateCommand(_markScaleTemplateService.SaveMarkScaleTemplate)); }
        }
        public ICommand SwitchTypeFaultCommand
        {
            get { return _switchTypeFaultCommand ?? (_switchTypeFaultCommand = new DelegateCommand(ToggleTypeFaultHandler)); }
        }

        /// <summary>
        /// The scale is marked dirty before the prompt, so declining the prompt still leaves it
        /// dirty. Only switching from all marks back off asks for confirmation; switching on does
        /// not.
        /// </summary>
        private void ToggleShowAllMarksHandler()
        {
            IsDirty = true;
            if (ShowAllMarks)
            {
                if (DXMessageBox.Show(Global.WorkWithDefaultMarkScaleWarningDialogMessage, Global.Warning, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    return;
                }
            }
            ShowAllMarks = !ShowAllMarks;
        }
        /// <summary>
        /// The old visible items are unhooked first so they no longer call into this model. The new
        /// ones are then hooked and recalculated. The show and showAllMarks arguments are passed to
        /// GenerateMarkItems as given; both call sites pass false.
        /// </summary>
        private void UpdateScaleVisibility(bool show, bool showAllMarks)
        {
            RemoveScaleItemHandlers();
            MarkItems = _markItemsService.GenerateMarkItems(show, showAllMarks, _isMarkScaleTypeChanged);
            AddScaleItemHandlers();
            RecalculateMarkScale();
        }

        /// <summary>
        /// The base items are processed first, then the detailed items if they exist. Failure items
        /// are updated only when not all marks are shown, and the detailed limits are computed
        /// after that update.
        /// </summary>
        private void RecalculateMarkScale()
        {
            CalculatePercentage(false);
            if (MarkItems.Detailed != null)
            {
                if (!ShowAllMarks)
                {
                    _markItemsService.UpdateFailureScaleItems();
                }
                CalculatePercentage(true);
            }

            OnMarkScaleChanged?.Invoke(this, null);
        }

        private void AddScaleItemHandlers()
        {
            MarkItems.Visible.ForEach(AddScaleItemHandler);
        }

        private void RemoveScaleItemHandlers()
        {
            MarkItems?.Visible?.ForEach(RemoveScaleItemHandler);
        }

        /// <summary>
        /// The score is derived from the percentage before subscribing, so any change events raised
        /// by that conversion do not reach this model's handlers.
        /// </summary>
        private void AddScaleItemHandler(MarkScaleItemViewModel markScaleItem)
        {
            MarkScoreService.ConvertPercentageToScore(markScaleItem);
            markScaleItem.OnPercentageChanged += MarkScaleItem_OnPercentageChanged;
            markScaleItem.OnScoreChanged += MarkScaleItem_OnScoreChanged;
        }

        private void RemoveScaleItemHandler(MarkScaleItemViewModel markScaleItem)
        {
            markScaleItem.OnPercentageChanged -= MarkScaleItem_OnPercentageChanged;
            markScaleItem.OnScoreChanged -= MarkScaleItem_OnScoreChanged;
        }

        /// <summary>
        /// Writes the current settings into the markScale parameter.
        /// </summary>
        /// <param name="markScale">A markScale</param>
        public void SetCurrentMarkScale(MarkScale markScale)
        {
            // Values are joined with ";" culture-invariantly, as the mark-scale services read them.
            var scoreItems = MarkItems.Base.Select(s => s.Score.ToString(CultureInfo.InvariantCulture)).ToArray();
            var percentageItems = MarkItems.Base.Select(s => s.Percentage.ToString(CultureInfo.InvariantCulture)).ToArray();
            markScale.Value = string.Join(";", scoreItems);
            markScale.Percentage = string.Join(";", percentageItems);
            markScale.MarkScaleType = SelectedMarkScaleItem.MarkScaleType;
            markScale.InputInterval = SelectedMarkScaleInputItem.Value;
            markScale.OutputInterval = SelectedMarkScaleOutputItem.Value;
            markScale.MaxValue = (double)MaxScore;
            markScale.ShowPercentage = ShowPercentage;
            markScale.ShowAllMarks = ShowAllMarks;

            // Detailed values are written only when detailed items exist and the item set shows
            // all marks; otherwise DetailedValue and DetailedPercentage keep whatever the scale
            // already held.
            if (MarkItems.Detailed != null)
            {
                if (MarkItems.ShowAllMarks)
                {
                    var limitsScores = MarkItems.Detailed.Select(s => s.Score.ToString(CultureInfo.InvariantCulture)).ToArray();
                    var limitsPercentage = MarkItems.Detailed.Select(s => s.Percentage.ToString(CultureInfo.InvariantCulture)).ToArray();
                    markScale.DetailedValue = string.Join(";", limitsScores);
                    markScale.DetailedPercentage = string.Join(";", limitsPercentage);
                }
            }
        }

        public void SaveMarkScale()
        {
             // The current settings are copied into the entity on every call, even when nothing is
             // stored.
             SetCurrentMarkScale(_markScale);
             // Storage happens only when IsDirty is true. CanSave and the edit handlers set that
             // flag; selecting an output or scale type clears it.
             if (IsDirty)
             {
                using (var unitOfWork = new UnitOfWork())
                {
                    unitOfWork.MarkScaleRepository.Save(_markScale);
                    // The Id is read after Save, so a new scale's Id is linked to the test set.
                    _testSet.MarkScaleId = _markScale.Id;
                }

                IsDirty = false;
             }
        }

        /// <summary>
        /// Calculates the mark for the score passed in.
        /// </summary>
        /// <param name="score">The score to calculate for.</param>
        /// <returns>The mark for a given score.</returns>
        public Mark CalculateMark(double? score)
        {
            Mark mark = null;
            if (score != null)
            {
                var isTypeFault = SelectedMarkScaleItem.MarkScaleType == MarkScaleType.Fault;

                var markItems = new List<MarkScaleItemViewModel>();

                // The detailed items are used when they exist, otherwise the base items; each
                // item's Score acts as a limit.
                var sortedScaleItems = MarkItems.Detailed ?? MarkItems.Base;
                if (isTypeFault)
                {
                    // Fault scale: with limits 0, 5 and 10, a score of 7 keeps 0 and 5, and MaxBy
                    // then picks 5's mark.
                    markItems = sortedScaleItems.Where(s => score >= s.Score).ToList();
                }
                else
                {
                    // Score scale: with limits 50, 70 and 90, a score of 65 keeps 70 and 90, and
                    // MinBy then picks 70's mark.
                    markItems = sortedScaleItems.Where(s => score <= s.Score).ToList();
                }

                if (markItems.Any())
                {
                    var mark1 = isTypeFault ? markItems.MaxBy(s => s.Score) : markItems.MinBy(s => s.Score);
                    if (mark1 != null)
                    {
                        mark = mark1.Mark;
                    }
                }
                else
                {
                    // No limit matched. On a Score scale, 95 with limits up to 90 takes the
                    // highest limit's mark; on a Fault scale, the lowest limit's mark is used.
                    var mark2 = isTypeFault ? sortedScaleItems.MinBy(s => s.Score) : sortedScaleItems.MaxBy(s => s.Score);
                    if (mark2 != null)
                    {
                        mark = mark2.Mark;
                    }
                }
            }

            if (mark == null)
            {
                // A null score, or an item without a mark, returns null and writes this line to
                // the console.
                Console.WriteLine("ToMark() produced null");
            }

            return mark;
        }

        /// <summary>
        /// An edited score updates that item's percentage, then the whole scale is recalculated and
        /// saving is enabled.
        /// </summary>
        private void MarkScaleItem_OnScoreChanged(object sender, EventArgs args)
        {
            MarkScaleItemViewModel markScaleItem = sender as MarkScaleItemViewModel;
            if (markScaleItem != null)
            {
                MarkScoreService.ConvertScoreToPercentage(markScaleItem);
                RecalculateMarkScale();

                CanSave = true;
            }
        }

        /// <summary>
        /// The mirror case: an edited percentage updates that item's score before the same
        /// recalculation.
        /// </summary>
        private void MarkScaleItem_OnPercentageChanged(object sender, EventArgs args)
        {
            MarkScaleItemViewModel markScaleItem = sender as MarkScaleItemViewModel;
            if (markScaleItem != null)
            {
                MarkScoreService.ConvertPercentageToScore(markScaleItem);
                RecalculateMarkScale();

                CanSave = true;
            }
        }

        /// <summary>
        /// For each index, the upper limit comes from GetUpperScoreLimit and GetFormattedScore.
        /// That limit decides the out-of-range flag and builds the InitialScore text; index 0 is
        /// treated as the first item by both calls.
        /// </summary>
        private void CalculatePercentage(bool isFailureScale)
        {
            var scaleItems = isFailureScale ? MarkItems.Detailed : MarkItems.Base;
            for (int idx = 0; idx < scaleItems.Count; idx += 1)
            {
                var markScaleItem = scaleItems[idx];
                var percentageValue = MarkScoreService.GetUpperScoreLimit(scaleItems, idx);
                percentageValue = MarkScoreService.GetFormattedScore(percentageValue);

                SetCalculatedPercentageAndScore(markScaleItem, percentageValue, (idx == 0));

                markScaleItem.InitialScore = GetInitialScore(percentageValue, markScaleItem.Score, (idx == 0));
            }
        }

        /// <summary>
        /// Despite its name, this only sets IsOutOfRange. On a Score scale with a limit of 70, a
        /// score of 72 is flagged, 70 is flagged unless it is the first item, and 65 is not.
        /// </summary>
        private void SetCalculatedPercentageAndScore(MarkScaleItemViewModel markScaleItem, double percentageValue, bool isFirst)
        {
            markScaleItem.IsOutOfRange = false;

            if (SelectedMarkScaleItem.MarkScaleType == MarkScaleType.Fault && markScaleItem.Score < percentageValue)
            {
                markScaleItem.IsOutOfRange = true;
            }
            else if (SelectedMarkScaleItem.MarkScaleType == MarkScaleType.Score && markScaleItem.Score > percentageValue)
            {
                markScaleItem.IsOutOfRange = true;
            }

            if (!isFirst)
            {
                if (markScaleItem.Score == percentageValue)
                {
                    markScaleItem.IsOutOfRange = true;
                }
            }
        }

        /// <summary>
        /// prevScore is the item's own Score. On a Score scale with a limit of 80, a score of 70
        /// and an increment of 0.5, the limit becomes 79.5 and the text is "(79.5 &gt;= " followed
        /// by a line break and "x70)", using current-culture numbers.
        /// </summary>
        private string GetInitialScore(double score, double prevScore, bool isFirst)
        {
            if (!isFirst)
            {
                if (SelectedMarkScaleItem.MarkScaleType == MarkScaleType.Fault && score < prevScore)
                {
                    score += SelectedMarkScaleInputItem.Value;
                }
                else if (SelectedMarkScaleItem.MarkScaleType == MarkScaleType.Score && score > prevScore)
                {
                    score -= SelectedMarkScaleInputItem.Value;
                }
            }

            StringBuilder builder = new StringBuilder();
            builder.Append("(" + score.ToString(CultureInfo.CurrentCulture));
            builder.Append(" >= " + "\r\nx");
            builder.Append(prevScore.ToString(CultureInfo.CurrentCulture) + ")");
            return builder.ToString();
        }

        /// <summary>
        /// Lists that are not yet built are skipped, but RecalculateMarkScale then reads
        /// MarkItems.Detailed, so MarkItems itself must already exist.
        /// </summary>
        private void ConvertPercentageToScore()
        {
            MarkItems?.Base?.ForEach(MarkScoreService.ConvertPercentageToScore);
            MarkItems?.Detailed?.ForEach(MarkScoreService.ConvertPercentageToScore);

            RecalculateMarkScale();
        }

        /// <summary>
        /// The current selection wins over the scale's own type. Only when nothing is selected does
        /// the scale decide, and with no scale the type falls back to Score.
        /// </summary>
        private MarkScaleType GetMarkScaleType(MarkScale markScale)
        {
            MarkScaleType result;
            if (SelectedMarkScaleItem != null)
            {
                result = SelectedMarkScaleItem.MarkScaleType;
            }
            else
            {
                result = (markScale != null) ? markScale.MarkScaleType : MarkScaleType.Score;
            }

            return result;
        }

        /// <summary>
        /// Sets the GUI elements based on the given mark scale.
        /// </summary>
        /// <param name="markScale">The mark scale.</param>
        /// <param name="isDefaultMarkScale">if set to <c>true</c> [is default mark scale].</param>
        public void SetMarkScaleGUIElements(MarkScale markScale, bool isDefaultMarkScale = false)
        {
            // Backing fields are set directly, so no setter side effects, regenerations or dirty
            // flags happen until ShowAllMarks below.
            _isDefault = isDefaultMarkScale;
            _selectedMarkScaleItem = MarkScaleItems.FirstOrDefault(s => s.MarkScaleType == GetMarkScaleType(markScale));

            // Matching uses a tolerance of 0.1. When no input item matches, the selection is null
            // and no input item ends up checked.
            _selectedMarkScaleInputItem = MarkScaleInputItems.FirstOrDefault(s => Math.Abs(s.Value - markScale.InputInterval) < 0.1);
            // Any output interval within 3 of 100 counts as the percentage scale. For example, 98
            // selects the first item whose value is between 97 and 103.
            if (Math.Abs(markScale.OutputInterval - 100.0) < 3.0)
            {
                _selectedMarkScaleOutputItem = MarkScaleOutputItems.FirstOrDefault(s => Math.Abs(s.Value - 100.0) < 3.0);
            }
            else
            {
                _selectedMarkScaleOutputItem = MarkScaleOutputItems.FirstOrDefault(s => Math.Abs(s.Value - markScale.OutputInterval) < 0.1);
            }
            if (_selectedMarkScaleOutputItem == null)
            {
                _selectedMarkScaleOutputItem = MarkScaleOutputItems.FirstOrDefault();
            }

            MarkScaleInputItems.ForEach(s => s.IsChecked = false);
            if (_selectedMarkScaleInputItem != null)
            {
                _selectedMarkScaleInputItem.IsChecked = true;
            }

            MarkScaleOutputItems.ForEach(s => s.IsChecked = false);
            if (_selectedMarkScaleOutputItem != null)
            {
                _selectedMarkScaleOutputItem.IsChecked = true;
            }

            _maxScore = (decimal)markScale.MaxValue;
            _showPercentage = markScale.ShowPercentage;

            // This is the one assignment that goes through a setter; when the value differs from
            // the current flag, the item table is regenerated here.
            ShowAllMarks = markScale.ShowAllMarks;
            RaisePropertyChanged(() => MarkScaleInputItems);
            RaisePropertyChanged(() => MarkScaleOutputItems);
            RaisePropertyChanged(() => SelectedInputItemName);
            RaisePropertyChanged(() => SelectedMarkScaleItem);
            RaisePropertyChanged(() => ShowPercentage);
            RaisePropertyChanged(() => SelectedMarkScaleInputItem);
            RaisePropertyChanged(() => SelectedMarkScaleOutputItem);
            RaisePropertyChanged(() => MaxScore);
            RaisePropertyChanged(() => IsFloatValue);
            RaisePropertyChanged(() => IncrementValue);
        }

        /// <summary>
        /// The help text shows the mark system's maximum mark, plus the grading mark when the
        /// config has one. Its wording depends on whether the selected type is Score or Fault.
        /// </summary>
        private void ShowHelpMessage(double defaultMark)
        {
            string markMsg = SelectedMarkScaleItem.Name;
            string markString = "Max." + defaultMark.ToString(CultureInfo.CurrentCulture);
            string decString = MarkSystemConfig.HasGradingMark
                ? "Max." + MarkSystemConfig.GradingMark.ToString(CultureInfo.CurrentCulture)
                : Global.MarkScaleManager_HelpMessage_DecString_NoData_Text;

            StringBuilder builder = new StringBuilder();
            builder.AppendLine(Global.MarkScaleManager_HelpMessage_1_Text + markMsg + Global.MarkScaleManager_HelpMessage_MarkString_Text + markString + Global.MarkScaleManager_HelpMessage_8_Text);
            builder.AppendLine(Global.MarkScaleManager_HelpMessage_5_Text + decString + Global.MarkScaleManager_HelpMessage_6_Text);
            builder.AppendLine();
            if (SelectedMarkScaleItem.MarkScaleType == MarkScaleType.Score)
            {
                builder.AppendLine(Global.MarkScaleManager_HelpMessage_2_Text + markMsg + Global.MarkScaleManager_HelpMessage_3_Text);
            }
            else
            {
                builder.AppendLine(Global.MarkScaleManager_Format_1_Message + markMsg + Global.MarkScaleManager_HelpMessage_4_Text);
            }
            builder.AppendLine(Global.MarkScaleManager_HelpMessage_7_Text);
            DXMessageBox.Show(View, builder.ToString(), Global.MarkScaleManager_HelpMessage_Title, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None, MessageBoxOptions.None, FloatingMode.Window);
        }

        private void SwitchCurrentMarkScaleInputItem(MarkScaleInputItem markScaleItem)
        {
            SelectedMarkScaleInputItem = markScaleItem;
        }

        private void SwitchCurrentMarkScaleOutputItem(MarkScaleOutputItem markScaleItem)
        {
            // No confirmation is needed when nothing is selected yet or the current output value
            // is exactly 100; otherwise the user must answer Yes, and No is the default.
            if (SelectedMarkScaleOutputItem == null || SelectedMarkScaleOutputItem.Value == 100)
            {
                SelectedMarkScaleOutputItem = markScaleItem;
                return;
            }

            if (DXMessageBox.Show(View, Global.MarkScaleManager_SwitchScaleWarningMessage, Global.MarkScaleManager_SwitchScaleWarningTitle, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.Yes)
            {
                SelectedMarkScaleOutputItem = markScaleItem;
            }
        }

        private void SaveMarkScaleTemplateOnEnter(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                _markScaleTemplateService.SaveMarkScaleTemplate();
                // Handled, so the window's default button does not also save and close it.
                e.Handled = true;
            }
        }

        private void ToggleTypeFaultHandler()
        {
            if (SelectedMarkScaleItem.MarkScaleType == MarkScaleType.Score)
            {
                if (DXMessageBox.Show(View, Global.MarkScaleManager_SwitchToFaultTypeWarningMessage, Global.MarkScaleManager_SwitchToFaultTypeDialog_Title, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.Yes)
                {
                    // The order matters. The Fault scale item is selected first so
                    // GetMarkScaleType keeps Fault inside ResetMarkScale, and IsTypeFault is set
                    // so the Fault input list is used.
                    _isMarkScaleTypeChanged = true;
                    SelectedMarkScaleItem = MarkScaleItems.FirstOrDefault(s => s.MarkScaleType == MarkScaleType.Fault);

                    _markScale.MarkScaleType = MarkScaleType.Fault;
                    IsTypeFault = true;
                    _markScale.ShowPercentage = ShowPercentage;

                    // The stored scale is discarded for a new default Fault scale that keeps the
                    // current ShowPercentage and maximum score; the templates are then reloaded
                    // for the new type.
                    ResetMarkScale(_markScale.MarkScaleType, _markScale.ShowPercentage);
                    RefreshMarkScaleTemplates();
                    UpdateElements();
                }
            }
        }

        private void ToggleMarkingTypeHandler()
        {
            if (SelectedMarkScaleItem.MarkScaleType == MarkScaleType.Fault)
            {
                if (DXMessageBox.Show(View, Global.MarkScaleManager_SwitchToScoreTypeWarningMessage, Global.MarkScaleManager_SwitchToScoreTypeDialog_Title, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No,  MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.Yes)
                {                    
                    // Mirror of the Fault switch: it runs only from a Fault scale, after
                    // confirmation, and rebuilds a default Score scale in the same order.
                    _isMarkScaleTypeChanged = true;
                    SelectedMarkScaleItem = MarkScaleItems.FirstOrDefault(s => s.MarkScaleType == MarkScaleType.Score);
                    
                    _markScale.MarkScaleType = MarkScaleType.Score;
                    IsTypeFault = false;
                    _markScale.ShowPercentage = ShowPercentage;

                    ResetMarkScale(_markScale.MarkScaleType, _markScale.ShowPercentage);
                    RefreshMarkScaleTemplates();
                    UpdateElements();
                }
            }
        }

        public string GetMarkInputMask()
        {
            // The mark system's own mask is used only for a Fault scale whose config has a grading
            // mark; every other case uses the score mask.
            if (!IsTypeFault || !MarkSystemConfig.HasGradingMark)
            {
                return MarkScoreService.GetScoreInputMask();
            }
            else
            {
                return MarkSystem.MarkInputMask;
            }
        }

        public void RefreshMarkScaleTemplates()
        {
            CurrentMarkScaleTemplates = _markScaleTemplateService.GetMarkScaleTemplateCollection();
        }

        /// <summary>
        /// The items are regenerated at once, while UpdateElements is queued at Background priority
        /// to run after pending UI work.
        /// </summary>
        public void OnMarkScaleTemplateLoaded()
        {
            UpdateScaleVisibility(false, false);
            App.Current?.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(UpdateElements));
        }

        private void GotoHelpCommandHandler()
        {
            ShowHelpMessage(MarkSystem.GetMaxMarkValue());
        }

        private void UpdateElements()
        {
            // Output values within 3 of 100 count as the percentage scale. That scale always turns
            // ShowAllMarks off without regenerating and hides the show-all toggle.
            bool isPercentageScale = (SelectedMarkScaleOutputItem == null) ? false : (Math.Abs(SelectedMarkScaleOutputItem.Value - 100.0) < 3.0);
            if (isPercentageScale)
            {
                SetValue(false, nameof(ShowAllMarks));
            }
            SetValue(!isPercentageScale, nameof(IsShowAllMarksVisible));
        }

        /// <summary>
        /// The test set's stored scale, or a new one of the given type with the default maximum
        /// score and the first increments.
        /// </summary>
        private MarkScale LoadMarkScale(bool createNew, MarkScaleType markScaleType)
        {
            MarkScale markScale = null;
            // With createNew true, or with no stored id, the database is skipped and a new scale
            // is built.
            if (!createNew && _testSet.MarkScaleId.HasValue)
            {
                using (var unitOfWork = new UnitOfWork())
                {
                    markScale = unitOfWork.MarkScaleRepository.Get(_testSet.MarkScaleId.Value);
                }
            }
            if (markScale == null)
            {
                markScale = _markScaleGenerator.CreateDefaultMarkScale(markScaleType);
                markScale.MaxValue = (double)_maxScore;
                // Both configuration lists must be non-empty, since their first entries set the
                // increments of a new scale.
                markScale.InputInterval = MarkScaleConfiguration.Instance.MarkScaleInputItems[0].Value;
                markScale.OutputInterval = MarkScaleConfiguration.Instance.MarkScaleOutputItems[0].Value;
            }
            return markScale;
        }

        private void ResetMarkScale(MarkScaleType markScaleType, bool showPercentage)
        {
            // The items are regenerated and converted before SetMarkScaleGUIElements loads the new
            // scale's settings, so that generation uses the selection state already in place.
            _markScale = LoadMarkScale(true, markScaleType);
            _markScale.ShowPercentage = showPercentage;
            UpdateScaleVisibility(false, false);
            ConvertPercentageToScore();
            SetMarkScaleGUIElements(_markScale, false);
        }

        #endregion
    }
}
