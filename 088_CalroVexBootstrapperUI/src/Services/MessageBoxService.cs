/*
 * Message box service that shows a real WPF message box owned by the window passed in.
 */
using System.Windows;
using CalroVex.BootstrapperUI.Interfaces;

namespace CalroVex.BootstrapperUI.Services
{
    public sealed class MessageBoxService : IMessageBoxService
    {
        private readonly Window owner;

        public MessageBoxService(Window owner)
        {
            this.owner = owner;
        }

        public MessageBoxResult Show(string messageText, string captionText, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult)
        {
            // Shows the dialog in front of the owner window and returns the button the user chose.
            return MessageBox.Show(owner, messageText, captionText, buttons, image, defaultResult);
        }
    }
}
