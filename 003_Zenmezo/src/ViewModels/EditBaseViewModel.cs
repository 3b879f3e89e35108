/*
 * Abstract base for view models that edit one item of type T: it keeps the item passed to the
 * constructor and exposes OK and Cancel commands. Subclasses must supply both execute steps; both
 * can-execute checks return true unless overridden.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;

namespace Zenmezo.ViewModels
{
	public abstract class EditBaseViewModel<T> : ViewModelBase
	{
		#region Fields

		private T _itemToEdit;

		#endregion

		#region Construction

		public EditBaseViewModel(T itemToEdit)
		{
			ItemToEdit = itemToEdit;
		}

		#endregion

		#region Properties

		public T ItemToEdit
		{
			get { return _itemToEdit; }
			set { _itemToEdit = value; }
		}

		#endregion

		#region Commands

		#region OkCommand

		private DelegateCommand _okCommand;

		public DelegateCommand OkCommand
		{
			get
			{
				// The command is built on first read and cached, so every binding gets the same
				// instance. Its can-execute delegate is the overridable CanExecuteOkCommand.
				return _okCommand ?? (_okCommand = new DelegateCommand(ExecuteOkCommand, CanExecuteOkCommand));
			}
		}

		protected abstract void ExecuteOkCommand();

		protected virtual bool CanExecuteOkCommand()
		{
			return true;
		}

		#endregion

		#region CancelCommand

		private DelegateCommand _cancelCommand;

		public DelegateCommand CancelCommand
		{
			get
			{
				return _cancelCommand ?? (_cancelCommand = new DelegateCommand(ExecuteCancelCommand, CanExecuteCancelCommand));
			}
		}

		protected abstract void ExecuteCancelCommand();

		protected virtual bool CanExecuteCancelCommand() =>
			true;

		#endregion

		#endregion
	}
}
