using System;
using System.Windows.Input;
using CalroVex.BootstrapperUI.Interfaces;

namespace CalroVex.BootstrapperUI.Mvvm
{
    /// <summary>
    /// A command over a typed parameter. With the command manager (the default), WPF asks again
    /// whether the command can run whenever it re-queries commands; without it, only
    /// RaiseCanExecuteChanged tells the bound controls.
    /// </summary>
    public abstract class CommandBase<T> : ICommand<T>
    {
        protected Func<T, bool> canExecuteMethod;

        private readonly bool useCommandManager;
        private EventHandler canExecuteChanged;

        protected CommandBase(bool? useCommandManager = null)
        {
            this.useCommandManager = useCommandManager ?? true;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (useCommandManager)
                {
                    CommandManager.RequerySuggested += value;
                }
                else
                {
                    canExecuteChanged += value;
                }
            }
            remove
            {
                if (useCommandManager)
                {
                    CommandManager.RequerySuggested -= value;
                }
                else
                {
                    canExecuteChanged -= value;
                }
            }
        }

        public void RaiseCanExecuteChanged()
        {
            if (useCommandManager)
            {
                CommandManager.InvalidateRequerySuggested();
            }
            else
            {
                canExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// With no predicate the command can always run.
        /// </summary>
        public virtual bool CanExecute(T parameter)
        {
            return canExecuteMethod == null || canExecuteMethod(parameter);
        }

        public abstract void Execute(T parameter);

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute((T)parameter);
        }

        void ICommand.Execute(object parameter)
        {
            Execute((T)parameter);
        }
    }
}
