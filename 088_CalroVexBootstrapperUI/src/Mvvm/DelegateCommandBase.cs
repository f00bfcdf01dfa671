/*
 * Stores the execute and can-execute delegates that typed commands run, after the base is set up
 * with the command-manager option.
 */
using System;

namespace CalroVex.BootstrapperUI.Mvvm
{
    public abstract class DelegateCommandBase<T> : CommandBase<T>
    {
        protected Action<T> executeMethod;

        private void Init(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            // Throws only when both delegates are null; either one alone may be null.
            if (executeMethod == null && canExecuteMethod == null)
            {
                throw new ArgumentNullException("executeMethod");
            }

            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        /// <summary>
        /// The base constructor receives useCommandManager before Init stores the delegates.
        /// </summary>
        public DelegateCommandBase(Action<T> executeMethod, Func<T, bool> canExecuteMethod, bool? useCommandManager = null) 
            : base(useCommandManager)
        {
            Init(executeMethod, canExecuteMethod);
        }
    }
}
