using System;
using System.Windows.Input;
using System.Windows.Threading;
using Prism.Commands;

namespace CalroVex.Common.PrismUtility
{
    /// <summary>
    /// A Prism DelegateCommand that holds its delegates (and the view model they belong to) by
    /// strong reference for as long as the command lives.
    /// </summary>
    public class StrongDelegateCommand<T> : DelegateCommand<T>
    {
        public StrongDelegateCommand(Action<T> executeMethod)
            : base(executeMethod)
        {
        }

        public StrongDelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(executeMethod, canExecuteMethod)
        {
        }
    }

    /// <summary>
    /// Helpers for commands whose CanExecute must be re-read on the UI thread.
    /// </summary>
    public static class StrongDelegateCommandHelper
    {
        /// <summary>
        /// Raises the command's CanExecuteChanged on the dispatcher's thread, at once when called
        /// there, else queued to it.
        /// </summary>
        public static void ReEvaluateCanExecuteCommand(this ICommand command, Dispatcher dispatcher)
        {
            var delegateCommand = command as DelegateCommandBase;
            if (delegateCommand == null)
            {
                return;
            }

            if (dispatcher == null || dispatcher.CheckAccess())
            {
                delegateCommand.RaiseCanExecuteChanged();
            }
            else
            {
                dispatcher.BeginInvoke(new Action(delegateCommand.RaiseCanExecuteChanged));
            }
        }
    }
}
