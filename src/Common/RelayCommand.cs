/*
 * Adapts plain actions to ICommand by wrapping one GalaSoft MvvmLight RelayCommand<object>.
 * CanExecute, Execute, RaiseCanExecuteChanged and event subscriptions all pass straight to that
 * inner command.
 */
using System;
using System.Windows.Input;

namespace com.minera.Mvvm.Common
{
    /// <summary>
    /// A command that hands its work on to a GalaSoft MvvmLight relay command. It takes an action
    /// with or without a parameter.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly GalaSoft.MvvmLight.Command.RelayCommand<object> Command;

        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            // The parameterless delegates are wrapped in lambdas that ignore the command
            // parameter. A null canExecute stays null instead of becoming a lambda, so the inner
            // command has no condition. The trailing true keeps the lambdas' targets alive inside
            // MvvmLight.
            Command = new GalaSoft.MvvmLight.Command.RelayCommand<object>(o => execute(),
                canExecute == null ? (Func<object, bool>)null : o => canExecute(), true);
        }

        /// <summary>
        /// No condition is given here, so the inner command reports that it can always run.
        /// </summary>
        public RelayCommand(Action<object> execute)
        {
            Command = new GalaSoft.MvvmLight.Command.RelayCommand<object>(execute, true);
        }

        /// <summary>
        /// Handlers are attached to the inner command's event, so RaiseCanExecuteChanged below
        /// reaches them.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { Command.CanExecuteChanged += value; }
            remove { Command.CanExecuteChanged -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return Command.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            Command.Execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            Command.RaiseCanExecuteChanged();
        }
    }
}
