/*
 * Base for edit view models that holds the item being edited and exposes OK and Cancel commands;
 * subclasses must supply both actions, and both commands stay enabled unless a subclass overrides
 * the can-execute checks.
 */
using DevExpress.Mvvm;

namespace Zenmezo.ViewModels.Edit
{
	public abstract class EditBaseViewModel<T> : ViewModelBase
	{
		public EditBaseViewModel(T itemToEdit)
		{
			this.ItemToEdit = itemToEdit;
		}

		public T ItemToEdit { get; set; }

		public DelegateCommand OkCommand
		{
			get
			{
				// The command is built on first access and cached, so every later get returns the
				// same instance.
				return this.okCommand ?? (this.okCommand = new DelegateCommand(this.ExecuteOkCommand,
					this.CanExecuteOkCommand));
			}
		}

		private DelegateCommand okCommand;

		protected abstract void ExecuteOkCommand();

		protected virtual bool CanExecuteOkCommand()
		{
			return true;
		}

		public DelegateCommand CancelCommand
		{
			get
			{
				return this.cancelCommand ?? (this.cancelCommand =
					new DelegateCommand(this.ExecuteCancelCommand, this.CanExecuteCancelCommand));
			}
		}
		private DelegateCommand cancelCommand;

		protected abstract void ExecuteCancelCommand();

		protected virtual bool CanExecuteCancelCommand()
		{
			return true;
		}
	}
}
