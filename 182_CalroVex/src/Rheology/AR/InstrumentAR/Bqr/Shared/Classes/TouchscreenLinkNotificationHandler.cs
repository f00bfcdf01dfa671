/*
 * Funnels error, warning, information, debug and plain messages into MainAppNotify.NotifyNoDialog
 * at the matching NotificationLevel, with the same message code and false as the last argument
 * every time. Error text is built from ErrorCodeDetails, and NotifyAndReturnError also returns a
 * RequestActionResponse carrying those details, so a command can report and return a failure in
 * one call.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using System;
using System.Diagnostics.CodeAnalysis;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    public static class TouchscreenLinkNotificationHandler
    {
        public static IRequestActionResponse NotifyAndReturnError(string commandName, ErrorCodeDetails errorCodeDetails, string additionalMessage = null, Exception exception = null)
        {
            NotifyError(errorCodeDetails, additionalMessage, commandName, exception);
            return new RequestActionResponse(errorCodeDetails);
        }

        public static void Notify(NotificationLevel level, string message, Exception exception = null)
        {
            MainAppNotify.NotifyNoDialog(level, (ushort)16001, message, exception, false);
        }

        public static void NotifyError(ErrorCodeDetails errorCodeDetails, string additionalMessage = null, string commandName = null, Exception exception = null)
        {
            // The additional message is joined to the error message with no separator, so
            // ErrorMessage Timeout with additionalMessage ' on port' gives 'Error Message: Timeout
            // on port '.
            var messageToNotify = $"Error Code: {errorCodeDetails.ErrorCode}, " +
                                    $"Error Message: {errorCodeDetails.ErrorMessage}{additionalMessage} ";

            // The command name is added only when it is neither null nor empty.
            if (!string.IsNullOrEmpty(commandName))
            {
                messageToNotify += $", Command Name: {commandName}";
            }

            Notify(NotificationLevel.ERROR, messageToNotify, exception);
        }

        public static void NotifyInformation(string message)
        {
            Notify(NotificationLevel.INFORM, message);
        }

        public static void NotifyWarning(string message)
        {
            Notify(NotificationLevel.WARN, message);
        }

        public static void NotifyDebug(string message)
        {
            Notify(NotificationLevel.DEBUG, message);
        }

        public static void NotifyNone(string message)
        {
            Notify(NotificationLevel.NONE, message);
        }
    }
}
