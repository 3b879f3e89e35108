/*
 * Hosts the note editor as a workspace view by passing the IWorkspaceView DataContext through to
 * the control. It also lets callers check or hide the editor's new-item row, while HidingNewRow
 * hands off to NewNoteRowViewModel.
 */
namespace Zenmezo.Views {
	using DevExpress.Xpf.Grid;
	using DevExpress.Xpf.Core;
	using Zenmezo.Properties;
	using Zenmezo.ViewModels;
	using Zenmezo.ViewModels.Wrappers;
	using DevExpress.Mvvm;
	using Singletons;

	/// <summary>
	/// Interaction logic for GlobalnotesView.xaml
	/// </summary>
	public partial class GlobalNotesView : IWorkspaceView {
		public GlobalNotesView() {
			InitializeComponent();
		}
		#region IWorkspaceView Members
		object IWorkspaceView.DataContext {
			get { return DataContext; }
			set { DataContext = value; }
		}
		#endregion
		public bool IsNewItemRowVisible => NoteEditor.ShowNewItemRow;
		public HidingNewRow HidingNewRow() => NewNoteRowViewModel.HidingNewNoteRow();
		public void HideVisibleNewRow() {
			// The flag is written only while it is true, so an already hidden row is left
			// untouched.
			if (NoteEditor.ShowNewItemRow) {
				NoteEditor.ShowNewItemRow = false;
			}
		}
	}
}
