/*
 * Lets callers show a message box and get the user's MessageBoxResult without depending on a real
 * window.
 */
using System.Windows;

namespace CalroVex.BootstrapperUI.Interfaces
{
    public interface IMessageBoxService
    {
        MessageBoxResult Show(string messageText, string captionText, MessageBoxButton buttons,
            MessageBoxImage image, MessageBoxResult defaultResult);
    }
}
