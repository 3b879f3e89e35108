// Stand-in for DevExpress.Mvvm.DelegateCommand / DelegateCommand<T> (DevExpress MVVM framework).
// CanExecuteChanged fires on RaiseCanExecuteChanged and, where WPF is loaded, on CommandManager.RequerySuggested.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    public abstract class DelegateCommandBase<T> : ICommand
    {
        readonly Action<T> executeMethod;
        readonly Func<T, bool> canExecuteMethod;
        EventHandler canExecuteChanged;

        protected DelegateCommandBase(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            if (executeMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                canExecuteChanged += value;
                try { RequerySuggested(value, true); }
                catch (System.IO.FileNotFoundException) { }
            }
            remove
            {
                canExecuteChanged -= value;
                try { RequerySuggested(value, false); }
                catch (System.IO.FileNotFoundException) { }
            }
        }

        // Kept apart so PresentationCore is loaded only where WPF is at hand.
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void RequerySuggested(EventHandler handler, bool add)
        {
            if (add)
                CommandManager.RequerySuggested += handler;
            else
                CommandManager.RequerySuggested -= handler;
        }

        public void RaiseCanExecuteChanged()
        {
            canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool CanExecute(T parameter)
        {
            return canExecuteMethod == null || canExecuteMethod(parameter);
        }

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
                executeMethod(parameter);
        }

        static T GetGenericParameter(object parameter)
        {
            if (parameter is T typed)
                return typed;
            if (parameter == null)
                return default(T);
            var converter = TypeDescriptor.GetConverter(typeof(T));
            return converter.CanConvertFrom(parameter.GetType()) ? (T)converter.ConvertFrom(parameter) : (T)parameter;
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(GetGenericParameter(parameter));
        }

        void ICommand.Execute(object parameter)
        {
            Execute(GetGenericParameter(parameter));
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase<T>
    {
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, null)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(executeMethod, canExecuteMethod)
        {
        }
    }

    public class DelegateCommand : DelegateCommandBase<object>
    {
        public DelegateCommand(Action executeMethod)
            : this(executeMethod, null)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(executeMethod == null ? null : new Action<object>(o => executeMethod()),
                   canExecuteMethod == null ? null : new Func<object, bool>(o => canExecuteMethod()))
        {
        }

        public void Execute()
        {
            Execute(null);
        }

        public bool CanExecute()
        {
            return CanExecute(null);
        }
    }
}
