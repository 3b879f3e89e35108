/*
 * These commands wrap delegates as WPF ICommand objects. One form takes no parameter; the generic
 * form hands the command parameter over as T. Both tie CanExecuteChanged to
 * CommandManager.RequerySuggested instead of keeping their own handler list. Bound controls
 * therefore re-ask CanExecute whenever WPF requeries, and there is no method here to raise the
 * event directly.
 */
using System;
using System.Windows.Input;

namespace Cyterix.Wpf.Mvvm.Commands
{
    /// <summary>
    /// Runs an action; CanExecute is asked again whenever WPF requeries its commands.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => canExecute == null || canExecute();

        public void Execute(object parameter) => execute();
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// A parameter that is not a T, null included, reaches canExecute and execute as
        /// default(T).
        /// </summary>
        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter is T value ? value : default(T));

        public void Execute(object parameter) => execute(parameter is T value ? value : default(T));
    }
}
