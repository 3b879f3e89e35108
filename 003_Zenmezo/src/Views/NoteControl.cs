/*
 * Shows a filterable, editable grid of notes and keeps it in step with storage and with the
 * hosting view model. Setting NoteFilterCriteria loads matching notes through a UnitOfWork, wraps
 * each in a NoteViewModel and puts them in a new FilteredNotes collection. Edits are saved when a
 * row validates or when Save or CommitEdit runs. Removing an item from the grid's
 * ObservableCollection deletes its note through the CollectionChanged handler attached in
 * NotesGridControl_OnItemsSourceChanged. The DataContext type decides how adding a row and
 * tracking the current note work: a PupilViewModel goes through NewNoteRowViewModel, while a
 * GlobalNotesViewModel only receives the current collection and note.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Zenmezo.Controls;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Extensions;
using Zenmezo.Messages;
using Zenmezo.Reports;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Wrappers;
using log4net;
using Singletons;
using Cyterix.Wpf.Mvvm.Helpers;
using DataColumn = System.Data.DataColumn;

namespace Zenmezo.Views
{
    /// <summary>
    ///     Interaction logic for NoteControl.xaml
    /// </summary>
    public partial class NoteControl
    {
        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static readonly DependencyProperty NoteFilterCriteriaProperty =
            DependencyProperty.Register(nameof(NoteFilterCriteria), typeof(NoteFilterCriteria), typeof(NoteControl), new FrameworkPropertyMetadata(null, OnNoteFilterCriteriaChanged));

        public static readonly DependencyProperty ShowPupilAndCourseProperty =
            DependencyProperty.Register(nameof(ShowPupilAndCourse), typeof(bool), typeof(NoteControl), new UIPropertyMetadata(default(bool), OnShowPupilAndCourse));

        public static readonly DependencyProperty FilteredNotesProperty =
            DependencyProperty.Register(nameof(FilteredNotes), typeof(ObservableCollection<NoteViewModel>), typeof(NoteControl), new PropertyMetadata(null));

        public static readonly DependencyProperty AllCoursesProperty = DependencyProperty.Register(nameof(AllCourses), typeof(List<Course>), typeof(NoteControl), new PropertyMetadata(null));

        public static readonly DependencyProperty AllPupilsProperty = DependencyProperty.Register(nameof(AllPupils), typeof(List<Pupil>), typeof(NoteControl), new PropertyMetadata(null));

        public static readonly DependencyProperty AllCoursesToPupilsProperty =
            DependencyProperty.Register(nameof(AllCoursesToPupils), typeof(List<CourseToPupil>), typeof(NoteControl), new PropertyMetadata(null));

        /// <summary>
        /// The default is read from ZenmezoService when the type is first initialized, and every
        /// instance shares it until it is set. The ZenmezoServiceNoteTagsChanged subscription in
        /// the constructor replaces it with fresh tags.
        /// </summary>
        public static readonly DependencyProperty AllNoteTagsProperty =
            DependencyProperty.Register(nameof(AllNoteTags), typeof(List<string>), typeof(NoteControl), new PropertyMetadata(ZenmezoService.Instance.AllNoteTags));

        /// <summary>
        /// Like AllNoteTags, this default is taken once from ZenmezoService when the type is
        /// initialized. Unlike tags, nothing in this control refreshes it later.
        /// </summary>
        public static readonly DependencyProperty AllEvaluationItemsProperty =
            DependencyProperty.Register(nameof(AllEvaluationItems), typeof(List<EvaluationItem>), typeof(NoteControl), new PropertyMetadata(ZenmezoService.Instance.AllEvaluationItems));

        public static readonly DependencyProperty ShowNewItemRowProperty =
            DependencyProperty.Register(nameof(ShowNewItemRow), typeof(bool), typeof(NoteControl), new UIPropertyMetadata(default(bool), OnShowNewItemRowChanged));

        public NoteControl()
        {
            InitializeComponent();

            // A DataContext that is neither a GlobalNotesViewModel nor a PupilViewModel gives null
            // criteria, and the grid then takes both rows.
            var noteFilterCriteria = DataContext is GlobalNotesViewModel gvm ? gvm.NoteFilterCriteria :
                                                                               ((DataContext is PupilViewModel pvm ? pvm.NoteFilterCriteria : null));

            // Spanning two rows lets the grid use the row the filter panel would occupy. The
            // PanelState messages below switch between one and two rows later.
            if (noteFilterCriteria == null || HideFilterPanel(noteFilterCriteria))
            {
                NotesGrid.SetValue(Grid.RowSpanProperty, 2);
            }

            //Use a messenger to follow the filter panel visibility and the note tags
            Messenger.Default.Register<PanelState>(this, n =>
                                                         {
                                                             // Several NoteControls can be alive at once. Only a
                                                             // message whose InGeneral matches this control's
                                                             // ShowPupilAndCourse may move this grid.
                                                             if (n.InGeneral != ShowPupilAndCourse)
                                                             {
                                                                 return;
                                                             }

                                                             if (n.ShowPanel)
                                                             {
                                                                 NotesGrid.SetValue(Grid.RowSpanProperty, 1);
                                                             }
                                                             else
                                                             {
                                                                 NotesGrid.SetValue(Grid.RowSpanProperty, 2);
                                                             }
                                                         });

            // Each tags-changed message reassigns the list from the service, so editors bound to
            // AllNoteTags see the new set.
            Messenger.Default.Register<ZenmezoServiceNoteTagsChanged>(this, n => AllNoteTags = ZenmezoService.Instance.AllNoteTags);
        }

        #region Filter

        /// <summary>
        /// The date filter keeps its button hidden until a host shows it; a changed range shows
        /// it, and a click hides it again.
        /// </summary>
        void DateRange_OnDateRangeChanged(object sender, RoutedEventArgs e)
        {
            ((FilterControls.DateRangeSelectionControl)sender).IsDisplayed = Visibility.Visible;
        }

        /// <summary>
        /// Runs every time the criteria object is replaced. It rebuilds FilteredNotes from storage
        /// and tries to keep the same note current.
        /// </summary>
        private static void OnNoteFilterCriteriaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var noteControl = d as NoteControl;
            if (noteControl == null)
            {
                return;
            }

            // Captured before FilteredNotes is replaced, so the note can be found again in the new
            // list by Id.
            var currentNoteViewModel = noteControl.NotesGrid.CurrentItem as NoteViewModel;
            var noteFilterCriteria = e.NewValue as NoteFilterCriteria;
            // Null criteria leave this list empty, which clears the grid rather than keeping the
            // old notes.
            var result = new List<NoteViewModel>();
            if (noteFilterCriteria != null)
            {
                // The lookup lists for the course and pupil columns are refreshed from the service
                // on each reload, alongside the notes.
                noteControl.AllCourses = ZenmezoService.Instance.AllCourses;
                noteControl.AllPupils = ZenmezoService.Instance.AllPupils;
                noteControl.AllCoursesToPupils = ZenmezoService.Instance.AllCoursesToPupils;

                // The unit of work exists only for this load and is disposed once the notes are
                // wrapped.
                using (var unitOfWork = new UnitOfWork())
                {
                    // For a pupil, notes without a course are found along with the course's notes.
                    var notesList = unitOfWork.NoteRepository
                                              .LoadNotes(noteFilterCriteria.PupilId,
                                                         noteFilterCriteria.CourseId,
                                                         noteFilterCriteria.PupilId.HasValue,
                                                         noteFilterCriteria.FromDate,
                                                         noteFilterCriteria.ToDate,
                                                         noteFilterCriteria.Evaluations,
                                                         noteFilterCriteria.Tags,
                                                         false);

                    //Initialice empty grade field with MINUS
                    foreach (var note in notesList)
                    {
                        // A note with no stored evaluation is given LightRed here, before its view
                        // model is built.
                        if (note.Evaluation == null)
                        {
                            note.Evaluation = Evaluation.LightRed;
                        }
                    }

                    result = notesList.Select(n => new NoteViewModel(n)).ToList();
                }
            }

            // A new collection is assigned each time instead of refilling the old one. If this is
            // what the grid's ItemsSource becomes, the CollectionChanged handler moves to the new
            // collection.
            noteControl.FilteredNotes = new ObservableCollection<NoteViewModel>(result);
            if (currentNoteViewModel != null)
            {
                // If the previous note is not among the reloaded ones, FirstOrDefault returns null
                // and no row is current.
                noteControl.NotesGrid.CurrentItem = result.FirstOrDefault(nvm => nvm.Id == currentNoteViewModel.Id);
            }
        }

        public NoteFilterCriteria NoteFilterCriteria
        {
            get => (NoteFilterCriteria) GetValue(NoteFilterCriteriaProperty);
            set => SetValue(NoteFilterCriteriaProperty, value);
        }

        private bool HideFilterPanel(NoteFilterCriteria noteFilterCriteria)
        {
            // The panel is hidden for a NoteViewModel context, or when course, pupil or tags are set.
            return (DataContext is NoteViewModel ||
                    (noteFilterCriteria.CourseId.HasValue || noteFilterCriteria.PupilId.HasValue || noteFilterCriteria.Tags.Count != 0));
        }

        public bool ShowPupilAndCourse
        {
            get => (bool) GetValue(ShowPupilAndCourseProperty);
            set => SetValue(ShowPupilAndCourseProperty, value);
        }

        /// <summary>
        /// Course and pupil columns are shown and editable together, or hidden and read-only
        /// together. The evaluation column is made visible in both cases.
        /// </summary>
        private static void OnShowPupilAndCourse(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dt = d as NoteControl;
            if (dt == null)
            {
                return;
            }

            if ((bool) e.NewValue)
            {
                dt.CourseColumn.ReadOnly = false;
                dt.PupilColumn.ReadOnly = false;
                dt.CourseColumn.Visible = true;
                dt.PupilColumn.Visible = true;
            }
            else
            {
                dt.CourseColumn.ReadOnly = true;
                dt.PupilColumn.ReadOnly = true;
                dt.CourseColumn.Visible = false;
                dt.PupilColumn.Visible = false;
            }

            dt.EvaluationColumn.Visible = true;
        }

        public ObservableCollection<NoteViewModel> FilteredNotes
        {
            get => (ObservableCollection<NoteViewModel>) GetValue(FilteredNotesProperty);
            set => SetValue(FilteredNotesProperty, value);
        }

        #endregion Filter

        #region Grid related methods

        /// <summary>
        /// Remove is enabled only while a row is selected. In a pupil context, Add is enabled only
        /// when some NewNoteRowViewModel instance reports CanAddNote, which also keeps the First
        /// call in AddNote_OnClick from finding nothing.
        /// </summary>
        private void NoteDataGrid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var tableView = NotesGrid.View as TableView;
            if (tableView == null) return;

            RemoveNoteMenuItem.IsEnabled = tableView.Grid.SelectedItem != null;

            if (DataContext is PupilViewModel)
            {
                if (!NewNoteRowViewModel.Instances.Keys.Any(x => x.CanAddNote()))
                {
                    AddNoteMenuItem.IsEnabled = false;
                    return;
                }
            }
            AddNoteMenuItem.IsEnabled = true;
        }
        
        /// <summary>
        /// Posting the editor on every change writes the typed value to the row's view model at
        /// once, instead of waiting for the cell to lose focus.
        /// </summary>
        private void NotesGridControl_OnCellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            if (sender is TableView view)
            {
                view.PostEditor();
            }
        }

        /// <summary>
        /// Removing the item only changes the collection. The delete from storage happens in
        /// NoteViewModelsCollectionChanged, which reacts to this removal.
        /// </summary>
        private void RemoveNote_OnClick(object sender, RoutedEventArgs e)
        {
            var selectedNoteViewModel = NotesGrid.SelectedItem as NoteViewModel;
            if (selectedNoteViewModel == null) return;

            // If the items source is not an ObservableCollection of NoteViewModel, nothing is
            // removed and nothing is deleted.
            var notesObservableCollection = (NotesGrid.ItemsSource as ObservableCollection<NoteViewModel>);
            notesObservableCollection?.Remove(selectedNoteViewModel);
        }

        /// <summary>
        /// The handler is detached from the old collection first, so removals from a collection the
        /// grid no longer shows do not delete notes.
        /// </summary>
        private void NotesGridControl_OnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            if (e.OldItemsSource != null)
            {
                var noteViewModels = e.OldItemsSource as ObservableCollection<NoteViewModel>;
                if (noteViewModels != null)
                {
                    noteViewModels.CollectionChanged -= NoteViewModelsCollectionChanged;
                }
            }

            if (e.NewItemsSource != null)
            {
                var noteViewModels = e.NewItemsSource as ObservableCollection<NoteViewModel>;
                if (noteViewModels != null)
                {
                    noteViewModels.CollectionChanged += NoteViewModelsCollectionChanged;
                }
            }
        }

        /// <summary>
        /// Only Remove actions delete notes. Replace and Reset actions do not reach the repository
        /// from here.
        /// </summary>
        private void NoteViewModelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if ((e.Action == NotifyCollectionChangedAction.Remove))
            {
                var removedNoteViewModels = e.OldItems.OfType<NoteViewModel>().ToList();
                if (removedNoteViewModels.Any())
                {
                    // One unit of work covers the whole batch of removed items, and each item's
                    // Note is deleted through it.
                    using (var unitOfWork = new UnitOfWork())
                    {
                        foreach (var item in removedNoteViewModels)
                        {
                            unitOfWork.NoteRepository.Delete(item.Note);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only view models flagged IsModified are saved. With no changes, no unit of work is
        /// opened.
        /// </summary>
        public void Save()
        {
            if (FilteredNotes == null) return;

            var notesToUpdate = FilteredNotes.Where(n => n.IsModified).ToList();

            if (notesToUpdate.Any())
            {
                // The unit of work is not handed to the view models. It is open while their Save
                // calls run and is disposed afterward.
                using (new UnitOfWork())
                {
                    foreach (var noteViewModel in notesToUpdate)
                    {
                        noteViewModel.Save();
                    }
                }
            }
        }

        #endregion Grid related methods

        public List<Course> AllCourses
        {
            get => (List<Course>) GetValue(AllCoursesProperty);
            set => SetValue(AllCoursesProperty, value);
        }

        public List<Pupil> AllPupils
        {
            get => (List<Pupil>) GetValue(AllPupilsProperty);
            set => SetValue(AllPupilsProperty, value);
        }

        public List<CourseToPupil> AllCoursesToPupils
        {
            get => (List<CourseToPupil>) GetValue(AllCoursesToPupilsProperty);
            set => SetValue(AllCoursesToPupilsProperty, value);
        }

        public List<string> AllNoteTags
        {
            get => (List<string>) GetValue(AllNoteTagsProperty);
            set => SetValue(AllNoteTagsProperty, value);
        }

        public List<EvaluationItem> AllEvaluationItems
        {
            get => (List<EvaluationItem>) GetValue(AllEvaluationItemsProperty);
            set => SetValue(AllEvaluationItemsProperty, value);
        }

        #region NewItemRow behaviour

        /// <summary>
        /// Only turning the row on has an effect. The current item is cleared first, and then the
        /// column visibility of this control is broadcast so the new-row editor can match it.
        /// Turning it off does nothing here.
        /// </summary>
        private static void OnShowNewItemRowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var noteControl = (NoteControl) d;
            if ((bool) e.NewValue)
            {
                noteControl.NotesGrid.CurrentItem = null;
                Messenger.Default.Send(new PupilCourseVisibility { ShowPupilAndCourse = noteControl.ShowPupilAndCourse });
            }
        }

        public bool ShowNewItemRow
        {
            get => (bool) GetValue(ShowNewItemRowProperty);
            set => SetValue(ShowNewItemRowProperty, value);
        }

        #endregion NewItemRow behaviour

        /// <summary>
        /// Validating a row saves it immediately, so pressing Enter or Tab on a row persists it
        /// without a separate Save. Rows whose Note is null are skipped.
        /// </summary>
        private void NotesGridControl_OnValidateRow(object sender, GridRowValidationEventArgs e)
        {
            var currentNoteViewModel = e.Row as NoteViewModel;
            if (currentNoteViewModel != null)
            {
                //Save note when user pressed enter or tab
                if (currentNoteViewModel.Note != null)
                {
                    using (new UnitOfWork())
                    {
                        currentNoteViewModel.Save();
                    }
                }
            }
        }

        private void NotesGridControl_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter inside any TextBox ends here. Within a NoteBox it goes to EditorKeyUp;
            // otherwise it is left to the grid, and the combo box handling below is skipped.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                var textBox = e.OriginalSource as TextBox;
                if (textBox != null)
                {
                    var nbcontrol = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<NoteBox>(textBox);
                    if (nbcontrol == null) return;
                    nbcontrol.EditorKeyUp(sender, e);
                    return;
                }
            }
            // F4 opens a closed combo popup and Escape closes an open one. The key is marked
            // handled only when the popup state actually changes; otherwise the grid gets it as
            // usual.
            var comboBox = NotesTableView.ActiveEditor as ComboBoxEdit;
            if (comboBox != null)
            {
                if (e.Key == Key.F4)
                {
                    if (!comboBox.IsPopupOpen)
                    {
                        comboBox.ShowPopup();
                        e.Handled = true;
                    }
                }
                if (e.Key == Key.Escape)
                {
                    if (comboBox.IsPopupOpen)
                    {
                        comboBox.ClosePopup();
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// The tags column is unbound. Its cells show an array made from the note's single Tag
        /// string, and edits are joined back into that string.
        /// </summary>
        private void NotesGridControl_OnCustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            if (Equals(e.Column, TagsColumn))
            {
                var noteViewModel = NotesGrid.GetRowByListIndex(e.ListSourceRowIndex) as NoteViewModel;
                if (noteViewModel != null)
                {
                    if (e.IsGetData)
                    {
                        if (noteViewModel.Tag != null)
                        {
                            // Splitting on ", " with empty entries removed turns "a, , b" into
                            // ["a", "b"]. A null Tag leaves the cell value unset.
                            e.Value = noteViewModel.Tag.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                        }
                    }
                    if (e.IsSetData)
                    {
                        var strTags = "";
                        // An edit arrives either as a plain string, which is stored as typed, or
                        // as a list of items that are cast to strings and joined. For example,
                        // ["x", "y"] becomes "x, y".
                        if (e.Value is string)
                        {
                            strTags = (string) e.Value;
                        }
                        else
                        {
                            var objectList = ((List<object>) e.Value).Cast<String>();
                            strTags = string.Join(", ", objectList);
                        }

                        noteViewModel.Tag = strTags;
                    }
                }
            }
        }

        /// <summary>
        /// These members expose the new-row state, the note collection and the edit and print
        /// operations to callers. CloseGridNewItemRow is the inverse of ShowNewItemRow in both
        /// directions.
        /// </summary>
        public bool IsNewItemRowVisible => ShowNewItemRow;

        public bool CloseGridNewItemRow
        {
            get => !ShowNewItemRow;
            set => ShowNewItemRow = !value;
        }

        public ObservableCollection<NoteViewModel> ItemsSource => FilteredNotes;

        /// <summary>
        /// The editor is posted first so a value still being typed reaches its view model and sets
        /// IsModified before Save selects the notes to store.
        /// </summary>
        public void CommitEdit()
        {
            NotesTableView.PostEditor();
            Save();
        }

        public void GetNotePrint() => Print();

        private void PrintNotes_OnClick(object sender, RoutedEventArgs e)
        {
            Print();
        }

        /// <summary>
        /// The report is built from the grid's data items, together with the current filter
        /// criteria and the column setting that controls whether pupil and course are shown.
        /// </summary>
        public void Print()
        {
            Logger.Info("Set data source for report class...");
            var reportEngine = new ReportEngine();
            var notesReport = new NotesReport(NotesGrid.GetDataItems<NoteViewModel>().ToList(), NoteFilterCriteria, ShowPupilAndCourse);
            reportEngine.Print(notesReport, false);
            Logger.Info("...set data source ended.");
        }

        #region Column sort

        /// <summary>
        /// Tags and pupil columns get their own ordering. Every other column is left to the grid's
        /// default sort by setting Handled to false.
        /// </summary>
        private void NotesGridControl_OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (Equals(e.Column, TagsColumn))
            {
                e.Result = TagsColComparison(e.Value1 as string[], e.Value2 as string[]);
                e.Handled = true;
            }
            else if (Equals(e.Column, PupilColumn))
            {
                // A null pupil id is replaced by Guids.OneMinus before the lookup, so it is
                // treated like any id that matches no pupil.
                var value1Guid = (e.Value1 == null ? Guids.OneMinus : (Guid) e.Value1);
                var value2Guid = (e.Value2 == null ? Guids.OneMinus : (Guid) e.Value2);

                var pupil1 = ZenmezoService.Instance.AllPupils.FirstOrDefault(p => p.Id == value1Guid);
                var pupil2 = ZenmezoService.Instance.AllPupils.FirstOrDefault(p => p.Id == value2Guid);

                // Rows whose pupil is found sort ahead of rows whose pupil is not found, and two
                // unfound pupils compare equal. Found pupils are ordered by their ToString text.
                if (pupil1 == null && pupil2 == null)
                {
                    e.Result = 0;
                }
                else if (pupil2 == null)
                {
                    e.Result = -1;
                }
                else if (pupil1 == null)
                {
                    e.Result = +1;
                }
                else
                {
                    e.Result = Comparer<string>.Default.Compare(pupil1.ToString(), pupil2.ToString());
                }

                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// The tags of each row are concatenated with no separator and then compared as strings.
        /// For example, ["b"] versus ["a", "c"] compares "b" with "ac", so the second row comes
        /// first. A null array counts as an empty string and sorts ahead of any text.
        /// </summary>
        private int TagsColComparison(string[] tagsArray1, string[] tagsArray2)
        {
            var value1 = String.Empty;
            var value2 = String.Empty;

            if (tagsArray1 != null)
            {
                value1 = String.Join(String.Empty, tagsArray1);
            }

            if (tagsArray2 != null)
            {
                value2 = String.Join(String.Empty, tagsArray2);
            }

            return Comparer<string>.Default.Compare(value1, value2);
        }

        #endregion Column sort

        /// <summary>
        /// Outside a pupil context, adding a note only opens the grid's new item row. For a pupil,
        /// the first NewNoteRowViewModel instance that can add a note does the adding.
        /// </summary>
        private void AddNote_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is PupilViewModel))
            {
                ShowNewItemRow = true;
                return;
            }

            NewNoteRowViewModel.Instances.Keys.First(x => x.CanAddNote()).AddNote(true);
        }

        private void NotesTableView_OnInitNewRow(object sender, InitNewRowEventArgs e)
        {
            // A new row starts with today's date. For a pupil it also gets that pupil.
            NotesGrid.SetCellValue(e.RowHandle, "Date", DateTime.Now);
            var vm = DataContext as PupilViewModel;
            if (vm == null) return;
            NotesGrid.SetCellValue(e.RowHandle, "PupilId", vm.Pupil.Id);
        }

        /// <summary>
        /// Whenever a note becomes current, the new-row state of a pupil context is settled, and
        /// then the data source and current note are passed to the hosting view model.
        /// </summary>
        private void NotesGridControl_OnCurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            var currentNoteViewModel = e.NewItem as NoteViewModel;
            if (currentNoteViewModel == null)
            {
                return;
            }

            if (DataContext is PupilViewModel)
            {
                // Save, Cancel and 0 (Null) close the new item row. Any other status clears the
                // current item instead.
                var actionStatus = NewNoteRowViewModel.HidingNewNoteRow();
                if (actionStatus == HidingNewRow.Save || actionStatus == HidingNewRow.Cancel
                    || actionStatus == 0)
                {
                    ShowNewItemRow = false;
                }
                else
                {
                    // The clearing is queued on the dispatcher instead of run inline, so it
                    // happens after this handler and the grid's own current-item change have
                    // finished.
                    Dispatcher.BeginInvoke(new Action(BringExitSelectedItem), DispatcherPriority.Normal);
                }
            }

            // The whole grid collection is passed along with the current note, so the view model
            // works on the same instances that the grid edits and removes.
            var dataSource = NotesGrid.ItemsSource as ObservableCollection<NoteViewModel>;
            var globalNotesViewModel = this.DataContext as GlobalNotesViewModel;
            if (globalNotesViewModel != null)
            {
                globalNotesViewModel.NotesObservableCollection = dataSource;
                globalNotesViewModel.CurrentNoteViewModel = currentNoteViewModel;
            }
            else
            {
                var pupilViewModel = this.DataContext as PupilViewModel;
                if (pupilViewModel != null)
                {
                    pupilViewModel.CurrentNotes = dataSource;
                    pupilViewModel.SelectedNote = currentNoteViewModel;
                }
            }
        }

        private void BringExitSelectedItem()
        {
            NotesGrid.CurrentItem = null;
        }
    }
}
