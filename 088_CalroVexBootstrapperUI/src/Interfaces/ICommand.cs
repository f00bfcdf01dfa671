/*
 * Extends the WPF ICommand with Execute and CanExecute overloads that take a typed parameter
 * instead of object.
 */
using System.Windows.Input;

namespace CalroVex.BootstrapperUI.Interfaces
{
    public interface ICommand<T> : ICommand
    {
        void Execute(T param);
        bool CanExecute(T param);
    }
}
