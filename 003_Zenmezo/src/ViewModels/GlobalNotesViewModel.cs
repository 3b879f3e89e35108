/*
 * Holds the filter of the notes workspace and replaces it whenever a filter, empty-filter or
 * refresh message arrives, so views bound to NoteFilterCriteria load again. RefreshDataCommand
 * sends the refresh message that this view model itself answers.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DevExpress.Mvvm;
using Zenmezo.Views;

namespace Zenmezo.ViewModels
{
    /// <summary>
    /// Workspace view model of the notes of all courses, filtered by NoteFilterCriteria.
    /// </summary>
    public class GlobalNotesViewModel : ViewModelBase, IWorkspaceViewModel
    {
        private bool closed;
        private NoteViewModel currentNoteViewModel;

        public GlobalNotesViewModel()
        {
            // Like GlobalTasksViewModel: the filter controls' criteria and added notes re-apply the filter; a new
            // criteria object makes the bound NoteControl load again.
            Messenger.Default.Register<Singletons.NoteFilterContext>(this, message => { if (message.Source == this) ApplyNoteFilter(message.Criteria); });
            // Unlike the two registrations beside it, this one checks no sender or source, so an
            // empty-filter message from anywhere re-applies the current criteria.
            Messenger.Default.Register<Singletons.EmptyFilterContext>(this, message => ApplyNoteFilter(NoteFilterCriteria));
            Messenger.Default.Register<Messages.RefreshMessage>(this, message => { if (message.Sender == this) ApplyNoteFilter(NoteFilterCriteria); });
        }

        private void ApplyNoteFilter(NoteFilterCriteria criteria)
        {
            // A new instance is made even when the criteria are unchanged, so the change
            // notification hands bound controls a different object.
            NoteFilterCriteria = new NoteFilterCriteria(criteria);
            RaisePropertyChanged(nameof(NoteFilterCriteria));
        }

        public NoteFilterCriteria NoteFilterCriteria { get; set; } = new NoteFilterCriteria();

        /// <summary>
        /// Same object as NoteFilterCriteria, read through a second name.
        /// </summary>
        public NoteFilterCriteria Filter => NoteFilterCriteria;

        public ObservableCollection<NoteViewModel> NotesObservableCollection { get; set; } = new ObservableCollection<NoteViewModel>();

        /// <summary>
        /// Each read builds a new command; executing it sends a RefreshMessage with this view model
        /// as sender, which the constructor's registration turns into ApplyNoteFilter.
        /// </summary>
        public ICommand RefreshDataCommand => new DelegateCommand(() => Messenger.Default.Send(new Messages.RefreshMessage(this)));

        public NoteViewModel CurrentNoteViewModel
        {
            get => currentNoteViewModel;
            set { currentNoteViewModel = value; RaisePropertyChanged(nameof(CurrentNoteViewModel)); }
        }

        public string Title => Properties.Resources.ResourceManager.GetString("GlobalNotes") ?? nameof(GlobalNotesView);

        public Uri Icon => new Uri("pack://application:,,,/Images/Logo.png", UriKind.RelativeOrAbsolute);

        public ICommand CloseCommand => null;

        public ICommand SaveCommand => null;

        public DelegateCommand<IWorkspaceView> PrintCommand => null;

        public void Save()
        {
        }

        public bool Closed
        {
            get => closed;
            set { closed = value; RaisePropertyChanged(nameof(Closed)); }
        }

        public IWorkspaceView CurrentView { get; set; }
    }
}
