/*
 * Reacts to messenger notifications about courses being deleted, archived, restored or changed,
 * and to subject-list changes, by telling the user where that applies, broadcasting follow-up
 * messages and refreshing the ribbon course list and the week scheduler. The shown workspace has
 * no field of its own: the current view is whatever the main window's content panel holds, and the
 * current view model is that view's DataContext. ShowWorkspace swaps in a new view and view model
 * pair, first offering to save a modified course and saving the old model, then sets the
 * capability flags for the new workspace type. Lazily created commands forward save and print
 * requests to the current workspace, the selected pupil or the week scheduler. Glyph getters load
 * ribbon icons from this assembly's resources.
 */
#region Usings

using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Zenmezo.Messages;
using Zenmezo.Utils;
using Zenmezo.Views;
using Zenmezo.ViewModels.WeekScheduler;
using System;
using System.Windows;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.XPath;

#endregion

namespace Zenmezo.ViewModels
{
    /// <summary>
    /// Das Hauptdokument für das Fenster der Anwendung
    /// </summary>
	public partial class MainWindowViewModel : DevExpress.Mvvm.ViewModelBase
	{
        /// <summary>
        /// The info box runs first; afterwards course and active-item change messages go out, the
        /// workspace is cleared and the cockpit shown, and only then are the ribbon course list and
        /// week scheduler refreshed.
        /// </summary>
        private void OnCourseDeletedMessage(CourseDeletedMessage message)
		{
			// Kurs wurde gelöscht .. 
			string subject = message.Course.Name;
			
            // The result of the dialog is not used, since it only offers OK.
            DXMessageBox.Show( owner: Application.Current.MainWindow, 
                messageBoxText: string.Format(Properties.Resources.Message_The_course__0__is_deleted_, subject), 
                caption: Properties.Resources.Caption_Course_deleted,
                button: MessageBoxButton.OK,
                icon: MessageBoxImage.Information );

            // DXMessageBox.Show is modal, so these messages are sent only after the user has
            // closed the box.
            Messenger.Default.Send( new ZenmezoServiceCoursesChanged() );
            Messenger.Default.Send( new ZenmezoServiceActiveItemsChanged() );
            // After the reset, CurrentWorkspaceView and CurrentWorkspaceViewModel both read null,
            // so SaveCommand and the save prompt in ShowWorkspace no longer reach the deleted
            // course's view model.
            this.ResetCurrentWorkspace();
            this.ShowCockpit();
            // The expression form names the property, so bindings on RibbonCourseItems read the
            // changed course list again.
            RaisePropertyChanged(() => this.RibbonCourseItems);
            this.RefreshWeekScheduler();
		}


		/// <summary>
		/// Unlike deletion and archiving, the workspace is neither reset nor swapped for the
		/// cockpit; a RefreshMessage for the current workspace model goes out instead, so the
		/// restored course stays on screen and can be edited.
		/// </summary>
		private void OnCourseUndoArchivedMessage(CourseUndoArchivedMessage message)
		{
			// Archivierung des Kurses wurde rückgängig gemacht ... 
			string subject = message.Course.Name;
			// The restored course stays shown; it was opened read-only because it was archived.
			message.Course.IsReadOnly = false;

            DXMessageBox.Show( owner: Application.Current.MainWindow,
                messageBoxText: string.Format( Properties.Resources.UNDO_ARCHIVE_PUPIL_MESSAGE, subject), 
				caption: Properties.Resources.UNDO_ARCHIVE_PUPIL_CAPTION,
                button: MessageBoxButton.OK,
                icon: MessageBoxImage.Information );

            Messenger.Default.Send( new ZenmezoServiceCoursesChanged() );
            Messenger.Default.Send( new ZenmezoServiceActiveItemsChanged() );
            // The payload is CurrentWorkspaceViewModel, which is null when the panel holds no
            // workspace view; the message is sent either way.
            Messenger.Default.Send( new RefreshMessage( this.CurrentWorkspaceViewModel ) );
            RaisePropertyChanged(() => this.RibbonCourseItems);
            this.RefreshWeekScheduler();
		}


        /// <summary>
        /// Follows the same sequence as deletion, with the same messages, reset and return to the
        /// cockpit; only the text resources differ.
        /// </summary>
        private void OnCourseArchivedMessage(CourseArchivedMessage message)
        {
            // Kurs wurde archiviert ... 
            string subject = message.Course.Name;

            DXMessageBox.Show(owner: Application.Current.MainWindow,
                messageBoxText: string.Format(Properties.Resources.ARCHIVE_PUPIL_MESSAGE, subject),
                caption: Properties.Resources.ARCHIVE_PUPIL_CAPTION,
                button: MessageBoxButton.OK,
                icon: MessageBoxImage.Information);

            Messenger.Default.Send( new ZenmezoServiceCoursesChanged() );
            Messenger.Default.Send( new ZenmezoServiceActiveItemsChanged() );
            this.ResetCurrentWorkspace();
            this.ShowCockpit();
            RaisePropertyChanged(() => this.RibbonCourseItems);
            this.RefreshWeekScheduler();
        }


		/// <summary>
		/// No dialog and no workspace change here; only the ribbon course list and the week
		/// scheduler are refreshed.
		/// </summary>
		private void OnCoursesChangedMessage(CoursesChangedMessage message)
		{
            // Die Kurswahl wurde geändert .. 
            RaisePropertyChanged( () => this.RibbonCourseItems );
            this.RefreshWeekScheduler();
        }


		/// <summary>
		/// A change to the subject list affects only the week scheduler in this handler.
		/// </summary>
		private void OnSubjectsChangedMessage(SubjectsChangedMessage message)
		{
			// Die Liste der Fächer in der Datenbank wurde geändert ..
			this.RefreshWeekScheduler();
        }
        

        /// <summary>
        /// Der Aufruf dieser Routine setzt den Inhalt des Hauptfensters zurück, sodass ein neuer Kurs angelegt werden kann.
        /// </summary>
        public void ResetCurrentWorkspace()
        {
            // The view is null when the panel is empty or holds content that is not an
            // IWorkspaceView. Otherwise its DataContext is cleared first, which detaches the old
            // view model from the view's bindings before the view leaves the panel.
            if ( this.CurrentWorkspaceView != null )
                this.CurrentWorkspaceView.DataContext = null;
            // Once the content is null, both Current* properties return null until ShowWorkspace
            // places a new view.
            this.MainWindow.ContentPanel.Content = null;
        }


        /// <summary>
        /// Properties zu den aktuell aktiven ViewModels. Die Property CurrentWorkspaceView gibt das aktuelle Arbeitsview zurück
        /// und die Property CurrentWorkspaceViewModel gibt das aktuelle hinter dem Workspace liegende ViewModel zurück.
        /// </summary>
        public IWorkspaceView CurrentWorkspaceView
        {
            // Read fresh from the panel on every access; the as cast yields null for content that
            // does not implement IWorkspaceView.
            get { return this.MainWindow.ContentPanel.Content as IWorkspaceView; }
        }
        public IWorkspaceViewModel CurrentWorkspaceViewModel
        {
            get
            {
                // Avoids dereferencing an empty panel. The result is also null when the view's
                // DataContext is not an IWorkspaceViewModel.
                if ( this.CurrentWorkspaceView == null )
                {
                    return null;
                }
                else
                {
                    return this.CurrentWorkspaceView.DataContext as IWorkspaceViewModel;
                }
            }
        }


        #region Commands ...
        #region SaveCommand

        public ICommand SaveCommand
        {
            get
            {
                // Created on first read and reused afterwards. The CanSave lambda is evaluated
                // whenever CanExecute is queried, so it follows the workspace currently in the
                // panel.
                if ( saveCommand == null )
                    saveCommand = new DelegateCommand( this.SaveCurrentWorkspace, () => CanSave );
                return saveCommand;
            }
        }

        public bool CanSave => this.CurrentWorkspaceViewModel != null;

        /// <summary>
        /// Speichert das im Aufruf ViewModel
        /// </summary>
        private void SaveCurrentWorkspace()
        {
            // Execute can be invoked without a preceding CanExecute check, so a null workspace
            // model is checked again here.
            if ( this.CurrentWorkspaceViewModel != null )
            {
                this.CurrentWorkspaceViewModel.Save();
            }
        }
        #endregion SaveCommand


		#region Trace CurrentWorkspaceViewModel

        public bool CanViewCourseCalendar { get; set; }
        public bool CanViewCourseTopics { get; set; }
        public bool CanPrintMarkGeneralOverview { get; set; }
        public bool CanPrintMarkMarksCertification { get; set; }
        public CourseViewModel ActiveCourseViewModel { get; set; }

		/// <summary>
		/// Replaces the shown workspace with the given pair. The save prompt comes only for a
		/// modified CourseViewModel; other models are passed to SaveCurrentWorkspace without a
		/// question. The only return in this method is true.
		/// </summary>
		private bool ShowWorkspace( IWorkspaceView workspaceView, IWorkspaceViewModel workspaceViewModel )
		{
			bool discardChanges = false;
			// Object.Equals with null as the second argument is a null test on the current
			// workspace model.
			if ( Object.Equals(CurrentWorkspaceViewModel, null) == false)
			{
				// The property pattern matches only a CourseViewModel whose IsModified is true; an
				// unmodified course or any other workspace type skips the dialog.
				if ( CurrentWorkspaceViewModel is CourseViewModel { IsModified: true } )
				{
                    var result = DXMessageBox.Show(owner: Application.Current.MainWindow, 
                        messageBoxText:Properties.Resources.MAINWINDOW_ASK_SAVE, 
                        caption:Properties.Resources.MAINWINDOW_ASK_SAVE_CAPTION, 
                        button:MessageBoxButton.YesNo, 
                        icon:MessageBoxImage.Question);

					// Answering No leaves the changes unsaved, and the SaveCurrentWorkspace call
					// below is skipped as well.
					if ( result == MessageBoxResult.Yes) 
					{
						// Trace of Save calls on the old model: Yes gives this call plus one from
						// SaveCurrentWorkspace below, two in all; No gives none; no dialog gives
						// one.
						CurrentWorkspaceViewModel.Save();
					}
					else
					{
						discardChanges = true;
					}
				}
			}

			// Sofern nicht verworfen, wird der DirtyFlag Zurückgesetzt, da wir in ein neues Viewmodell gehen.
			if ( !discardChanges )
				SaveCurrentWorkspace();

			// Die neue ViewModel wird installiert. 
			// The DataContext is set before the view is placed in the content panel, so
			// CurrentWorkspaceView and CurrentWorkspaceViewModel already resolve to the new pair
			// once the content changes.
			workspaceView.DataContext = workspaceViewModel;
			// Gives the view model a reference to its view, the reverse of the DataContext link
			// set just above.
			workspaceViewModel.CurrentView = workspaceView;
			// From here on the Current* properties return the new pair. The old view keeps its
			// DataContext, unlike after ResetCurrentWorkspace.
			MainWindow.ContentPanel.Content = workspaceView;

			// Sicherheitshalber auch noch die Flags belegen .. 
            CanViewCourseCalendar = false;
            // All four flags go back to false first, so flags left over from the previous
            // workspace cannot stay set.
            CanViewCourseTopics = false;
            CanPrintMarkGeneralOverview = false;
            CanPrintMarkMarksCertification = false;
            // The week scheduler's print commands are enabled while it is the shown workspace.
            if ( weekSchedulerViewModel != null )
                weekSchedulerViewModel.IsActive = workspaceViewModel == weekSchedulerViewModel;

            // An else-if chain: week scheduler enables CanViewCourseCalendar, global notes enable
            // CanViewCourseTopics, global tasks enable CanPrintMarkGeneralOverview; at most one of
            // these three ends up true.
            if ( workspaceViewModel is WeekSchedulerViewModel )
            {
                CanViewCourseCalendar = true;
            }
            else
            if ( workspaceViewModel is GlobalNotesViewModel)
            {
                CanViewCourseTopics = true;
            }
            else
            if ( workspaceViewModel is GlobalTasksViewModel )
            {
                CanPrintMarkGeneralOverview = true;
            }

            // Checked on its own, outside the chain. ActiveCourseViewModel is not cleared when a
            // non-course workspace is shown, so it keeps pointing at the last course shown here.
            if ( workspaceViewModel is CourseViewModel )
            {
                CanPrintMarkMarksCertification = true;
                ActiveCourseViewModel = workspaceViewModel as CourseViewModel;
            }

            // Und das true als Ergebnis zurückgeben ...
            return true;
		}
		#endregion

		
		#region Accessor Properties
		/// <summary>
		/// Resolves the relative path to a resource URI in the assembly that contains
		/// MainWindowViewModel and wraps it in a new BitmapImage, so each glyph getter builds a
		/// fresh image on every read.
		/// </summary>
		private static ImageSource LoadGlyphImage(string path)
		{
			return new BitmapImage(DevExpress.Utils.AssemblyHelper.GetResourceUri(typeof(MainWindowViewModel).Assembly, path));
		}


        /// <summary>
        /// Die Pfade für die Symbole in der Ribbon Bar 
        /// </summary>
        public ImageSource CockpitGlyph
		{
			get
			{
				// For example, CockpitGlyph resolves "Resources/Images/B032.png" inside this
				// assembly; each getter differs only in the path it passes.
				return LoadGlyphImage("Resources/Images/B032.png");
			}
		}

		public ImageSource CourseGlyph
		{
			get
			{
				return LoadGlyphImage("Resources/Images/B017.png");
			}
		}

		public ImageSource TasksGlyph
		{
			get
			{
				return LoadGlyphImage("Resources/Images/B015.png");
			}
		}

		public ImageSource NotesGlyph
		{
			get
			{
				return LoadGlyphImage("Resources/Images/B016.png");
			}
		}

		public ImageSource AbsencesGlyph
		{
			get
			{
				return LoadGlyphImage("Resources/Images/B012.png");
			}
		}

		public ImageSource DocumentsGlyph
		{
			get
			{
				return LoadGlyphImage("Resources/Images/B021.png");
			}
		}

        public ImageSource WeekSchedulerGlyph
        {
            get
            {
                return LoadGlyphImage("Resources/Images/B014.png");
            }
        }

        public ImageSource PrivacyNoticeGlyph
        {
            get
            {
                return LoadGlyphImage( "Resources/Images/B007.png" );
            }
        }

        public ImageSource RemoteMaintenanceGlyph
        {
            get
            {
                return LoadGlyphImage( "Resources/Images/x24/WebServices_32x32.png" );
            }
        }

        public ImageSource LicenseManagerGlyph
        {
            get
            {
                return LoadGlyphImage("Resources/Images/B050.png");
            }
        }

        public ImageSource MarksGlyph
        {
            get
            {
                return LoadGlyphImage( "Resources/Images/B021.png" );
            }
        }

        #endregion Accessor Properties

		public string InfoMessage
		{
			get { return infoMessage; }
			// RaisePropertyChanged is raised on every assignment, including when the new value
			// equals the old one.
			set
			{
				infoMessage = value;
				RaisePropertyChanged(() => InfoMessage);
			}
		}


		public string NewVersionMessage
		{
			get { return newVersionMessage; }
			set
			{
				newVersionMessage = value;
				RaisePropertyChanged(() => NewVersionMessage);
			}
		}

        #region Commands für das Drucken ...

        /// <summary>
        /// Druckt die aktuelle Ansicht unabhängig vom Typ ...
        /// </summary>
        public DelegateCommand<IWorkspaceView> PrintCurrentViewCommand
        {
            // Created on first read with its execute and can-execute delegates and reused
            // afterwards; every command property below follows this pattern.
            get
            {
                if ( printCurrentViewCommand == null )
                    printCurrentViewCommand = new DelegateCommand<IWorkspaceView>(
                        ExecuteCourseCommand,
                        CanExecuteCourseCommand );
                return printCurrentViewCommand;
            }
        }

        /// <summary>
        /// Druckt die aktuelle Wochenplanung im Kursplaner 
        /// </summary>
        public DelegateCommand<bool> PrintCurrentWeekCommand
        {
            get
            {
                // This command and PrintCurrentWeekIndividualCommand share CanExecuteCourseToggle
                // and differ only in which week scheduler print method they call.
                if ( printCurrentWeekCommand == null )
                    printCurrentWeekCommand = new DelegateCommand<bool>(
                        PrintCurrentWeek,
                        CanExecuteCourseToggle );
                return printCurrentWeekCommand;
            }
        }
        /// <summary>
        /// Druckt die aktuelle Wochenplanung im Kursplaner im Modus "Individuelle Halbjahrsplanung"
        /// </summary>
        public DelegateCommand<bool> PrintCurrentWeekIndividualCommand
        {
            get
            {
                if ( printCurrentWeekIndividualCommand == null )
                    printCurrentWeekIndividualCommand = new DelegateCommand<bool>(
                        PrintCurrentWeekIndividual,
                        CanExecuteCourseToggle );
                return printCurrentWeekIndividualCommand;
            }
        }

        /// <summary>
        /// Druckt die Wochenplanung unter Berücksichtigung der spezifischen individuellen Halbjahresplanungsdaten .. 
        /// </summary>
        private void PrintCurrentWeekIndividual(bool parameter)
        {
            // Does nothing while WeekSchedulerViewModel is null; otherwise the bool parameter is
            // passed on unchanged.
            if ( this.WeekSchedulerViewModel != null )
            {
                this.WeekSchedulerViewModel.PrintWeekIndividualColored( parameter );
            }
        }

        private void PrintCurrentWeek( bool parameter )
        {
            if ( this.WeekSchedulerViewModel != null )
            {
                this.WeekSchedulerViewModel.PrintWeekColored( parameter );
            }
        }

        /// <summary>
        /// Druckt die Semesterplanung der individuellen Halbjahresplanungskonfiguration
        /// </summary>
        public DelegateCommand<IWorkspaceView> PrintWeekIndividualCommand
        {
            get
            {
                // Shares CanExecuteWeekCommand with PrintIndividualCommand but runs
                // ExecuteWeekSecondaryCommand instead of ExecuteWeekCommand.
                if ( printWeekIndividualCommand == null )
                    printWeekIndividualCommand = new DelegateCommand<IWorkspaceView>(
                        ExecuteWeekSecondaryCommand,
                        CanExecuteWeekCommand );
                return printWeekIndividualCommand;
            }
        }

        /// <summary>
        /// Druckt den Individuellen Planer 
        /// </summary>
        public DelegateCommand<IWorkspaceView> PrintIndividualCommand
        {
            get
            {
                if ( printIndividualCommand == null )
                    printIndividualCommand = new DelegateCommand<IWorkspaceView>(
                        ExecuteWeekCommand,
                        CanExecuteWeekCommand );
                return printIndividualCommand;
            }
        }

        /// <summary>
        /// Druckt das Noten/Leistungsüberblick ... 
        /// </summary>
        public DelegateCommand<IWorkspaceView> PrintMarkGeneralOverviewCommand
        {
            get
            {
                if ( printMarkGeneralOverviewCommand == null )
                    printMarkGeneralOverviewCommand = new DelegateCommand<IWorkspaceView>(
                        PrintMarkGeneralOverview,
                        HasPupilsForSubject );
                return printMarkGeneralOverviewCommand;
            }
        }

        /// <summary>
        /// Druckt das Noten/Leistungsüberblick ... 
        /// </summary>
        public DelegateCommand<int> PrintMarksCertificationOverviewCommand
        {
            get
            {
                // The int command parameter reaches PrintMarksCertificationOverview below as the
                // index handed to the pupil.
                if ( printMarksCertificationOverviewCommand == null )
                    printMarksCertificationOverviewCommand = new DelegateCommand<int>(
                        PrintMarksCertificationOverview,
                        HasSubjectPupils);
                return printMarksCertificationOverviewCommand;
            }
        }

        private void PrintMarksCertificationOverview( int index )
        {
            // Prints only when the current workspace is a CourseViewModel with a non-null
            // CurrentPupilViewModel; in every other case the command does nothing.
            if((this.CurrentWorkspaceViewModel as CourseViewModel) != null)
            {
                if ( ( this.CurrentWorkspaceViewModel as CourseViewModel).CurrentPupilViewModel != null )
                    ( this.CurrentWorkspaceViewModel as CourseViewModel).CurrentPupilViewModel.PrintMarksCertificationOverview( index);
            }
        }

        /// <summary>
        /// Druckt das Noten/Leistungsüberblick ... 
        /// </summary>
        public DelegateCommand<IWorkspaceView> PrintMarkPupilOverviewCommand
        {
            get
            {
                // Pairs PrintMarkPupilOverview with CanPrintMarkSubjectOverview as its can-execute
                // check.
                if ( printMarkPupilOverviewCommand == null )
                    printMarkPupilOverviewCommand = new DelegateCommand<IWorkspaceView>(
                        PrintMarkPupilOverview,
                        CanPrintMarkSubjectOverview);
                return printMarkPupilOverviewCommand;
            }
        }
        #endregion
        #endregion
    }
}
