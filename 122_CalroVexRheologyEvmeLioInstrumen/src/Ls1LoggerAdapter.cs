/*
 * Forwards ILog calls to an INotifyable2 without dialogs. Error, info and warning calls map to
 * matching notification levels, and debug calls go to the debug channel.
 */
using CalroVex.Rheology.EvmeLio.Ls1ClientComms;
using System;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public class Ls1LoggerAdapter : ILog
    {
        private readonly INotifyable2 _triosLogger;

        public Ls1LoggerAdapter(INotifyable2 triosLogger)
        {
            _triosLogger = triosLogger;
        }

        public void LogError(ushort eventId, string message)
            => _triosLogger.NotifyNoDialog(NotificationLevel.Error, eventId, message);

        public void LogInfo(ushort eventId, string message)
            => _triosLogger.NotifyNoDialog(NotificationLevel.Information, eventId, message);

        /// <summary>
        /// Warnings are the only calls that pass an exception through, since error and info carry
        /// just the id and message.
        /// </summary>
        public void LogWarning(ushort eventId, string message, Exception ex = null)
            => _triosLogger.NotifyNoDialog(NotificationLevel.Warning, eventId, message, ex);

        public void LogDebug(string message)
            => _triosLogger.NotifyNoDialogDebug(message);
    }
}
