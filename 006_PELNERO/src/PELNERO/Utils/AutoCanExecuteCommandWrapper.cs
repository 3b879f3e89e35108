using System;
using System.Windows.Input;

namespace PELNERO.Utils
{
    /// <summary>
    /// Wraps a command so that WPF asks its CanExecute again whenever it re-evaluates commands
    /// (CommandManager.RequerySuggested), e.g. after a check box changed.
    /// </summary>
    public class AutoCanExecuteCommandWrapper : ICommand
    {
        private readonly ICommand command;

        public AutoCanExecuteCommandWrapper(ICommand command)
        {
            this.command = command;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return command.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            command.Execute(parameter);
        }
    }
}
