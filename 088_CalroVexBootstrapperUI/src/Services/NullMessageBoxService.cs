/*
 * Message box service for runs without UI. Show displays nothing and returns the caller's default
 * result, so code that asks the user proceeds as if that default was chosen.
 */
using System.Windows;
using CalroVex.BootstrapperUI.Interfaces;

namespace CalroVex.BootstrapperUI.Services
{
    public sealed class NullMessageBoxService : IMessageBoxService
    {
        /// <summary>
        /// The class holds no state, so one shared instance serves every caller.
        /// </summary>
        public static readonly NullMessageBoxService Default = new NullMessageBoxService();

        public MessageBoxResult Show(string messageText, string captionText, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult)
        {
            return defaultResult;
        }
    }
}
