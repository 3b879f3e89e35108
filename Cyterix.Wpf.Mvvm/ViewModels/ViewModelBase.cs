/*
 * ViewModelBase adds a per-instance command cache keyed by name. A getter such as SaveCommand =>
 * GetCommand(Save) then creates its DelegateCommand once and returns the same object on every
 * later read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Cyterix.Wpf.Mvvm.Commands;

namespace Cyterix.Wpf.Mvvm.ViewModels
{
    /// <summary>
    /// BindableBase with commands made once per property and kept under its name.
    /// </summary>
    public abstract class ViewModelBase : BindableBase
    {
        private readonly Dictionary<string, ICommand> commands = new Dictionary<string, ICommand>();

        protected ICommand GetCommand(Action execute, [CallerMemberName] string commandName = null)
        {
            return GetCommand(execute, null, commandName);
        }

        protected ICommand GetCommand(Action execute, Func<bool> canExecute, [CallerMemberName] string commandName = null)
        {
            // Once a command exists under a name, the delegates passed on later calls are ignored;
            // the first execute and canExecute stay.
            if (!commands.TryGetValue(commandName, out var command))
                commands[commandName] = command = new DelegateCommand(execute, canExecute);
            return command;
        }

        protected ICommand GetCommand<T>(Action<T> execute, [CallerMemberName] string commandName = null)
        {
            return GetCommand(execute, null, commandName);
        }

        protected ICommand GetCommand<T>(Action<T> execute, Func<T, bool> canExecute, [CallerMemberName] string commandName = null)
        {
            // Both overload groups share one dictionary. A name first used without T returns that
            // non-generic command here as well.
            if (!commands.TryGetValue(commandName, out var command))
                commands[commandName] = command = new DelegateCommand<T>(execute, canExecute);
            return command;
        }
    }
}
