/*
 * Typed command that runs an Action<T> only when the command reports that it can execute for the
 * given parameter.
 */
using System;

namespace CalroVex.BootstrapperUI.Mvvm
{
    public class DelegateCommand<T> : DelegateCommandBase<T>
    {
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, null, null)
        {
        }

        public DelegateCommand(Action<T> executeMethod, bool useCommandManager)
            : this(executeMethod, null, useCommandManager)
        {
        }

        /// <summary>
        /// A null canExecuteMethod is allowed here; useCommandManager is passed to the base
        /// unchanged and is null when omitted.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod, bool? useCommandManager = null)
            : base(executeMethod, canExecuteMethod, useCommandManager)
        {
        }

        public override void Execute(T parameter)
        {
            // When CanExecute reports false for this parameter, the call returns without running
            // the action.
            if (!this.CanExecute(parameter))
            {
                return;
            }

            // The action may be null if only a can-execute delegate was given, in which case
            // executing does nothing.
            this.executeMethod?.Invoke(parameter);
        }
    }
}
