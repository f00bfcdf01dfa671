/*
 * Parameterless command built on DelegateCommand<object>; the command parameter is ignored.
 */
using System;

namespace CalroVex.BootstrapperUI.Mvvm
{
    public sealed class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod)
            : this(executeMethod, null, null)
        {
        }

        public DelegateCommand(Action executeMethod, bool useCommandManager)
            : this(executeMethod, null, useCommandManager)
        {
        }

        /// <summary>
        /// Each delegate is wrapped in a lambda that discards the object argument. A null delegate
        /// stays null rather than being wrapped, so the base check for missing delegates still sees
        /// it.
        /// </summary>
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod, bool? useCommandManager = null)
            : base(executeMethod != null ? (executeObject) => { executeMethod(); } : (Action<object>)null,
                   canExecuteMethod != null ? (canExecuteObject) => canExecuteMethod() : (Func<object, bool>)null,
                   useCommandManager)
        {
        }
    }
}
