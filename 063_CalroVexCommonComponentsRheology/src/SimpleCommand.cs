/*
 * Adapts an action delegate, with an optional predicate, to ICommand so that view-model handlers
 * can be bound to WPF controls.
 */
using System;
using System.Windows.Input;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// This is a small simple way to wire up commands to the UI
    /// </summary>
    public class SimpleCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public SimpleCommand(Action<object> execute) : this(execute, null)
        {
            // nothing to do
        }

        public SimpleCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            // With no predicate, the command is always enabled. Otherwise the predicate decides
            // for the given parameter.
            return _canExecute == null || _canExecute(parameter);
        }

        event EventHandler ICommand.CanExecuteChanged
        {
            // Handlers join CommandManager.RequerySuggested, so WPF re-queries CanExecute on its
            // own input triggers, since this class never raises the event itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }



        #endregion // ICommand Members
    }
}
