/*
 * Wraps an action and an optional predicate as a WPF command. CanExecute is true whenever no
 * predicate was given, and Execute is skipped when the action is null. CanExecuteChanged forwards
 * to CommandManager.RequerySuggested, so WPF re-queries without an explicit raise.
 */
using System;
using System.Windows.Input;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Mvvm
{
    public class DelegateCommand : ICommand
    {
        private Action<object> _execute;
        private Predicate<object> _canExecute;

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute?.Invoke(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
