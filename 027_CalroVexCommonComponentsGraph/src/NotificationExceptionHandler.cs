/*
 * Forwards exceptions as error notifications and messages as warnings, without a dialog, and
 * throttles repeats. Both methods share LastMessage and LastTime, so a recent warning can also
 * suppress an exception, and the reverse. NotificationNumber and Message must be set before
 * OnExceptionOccurred, which uses them for every error.
 */
using System;

using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph
{
    class NotificationExceptionHandler
    {
        private DateTime LastTime { get; set; }
        private string LastMessage { get; set; }

        public ushort NotificationNumber { get; set; }
        public string Message { get; set; }

        public void OnExceptionOccurred( Exception exception )
        {
            bool display = true;
            if ( !string.IsNullOrEmpty( LastMessage ) )
            {
                // Any exception within five minutes of the last recorded one is dropped whatever
                // its text. The time is not reset, so a burst shows only its first exception.
                if ( ( DateTime.Now - LastTime ).TotalMinutes < 5 )
                {
                    display = false;
                }
                else
                {
                    LastMessage = exception.ToString();
                    LastTime = DateTime.Now;
                }
            }
            else
            {
                LastMessage = exception.ToString();
                LastTime = DateTime.Now;
            }

            if ( display )
            {
                MainAppNotify.NotifyNoDialog( NotificationLevel.Error, NotificationNumber, Message, exception );
            }
        }

        public void AddWarning( string message )
        {
            bool display = true;
            if ( !string.IsNullOrEmpty( LastMessage ) )
            {
                // A warning is dropped only if it repeats the last text within one minute.
                // Different text replaces the record and is shown.
                if ( ( DateTime.Now - LastTime ).TotalMinutes < 1 && string.CompareOrdinal( LastMessage, message ) == 0 )
                {
                    display = false;
                }
                else
                {
                    LastMessage = message;
                    LastTime = DateTime.Now;
                }
            }
            else
            {
                LastMessage = message;
                LastTime = DateTime.Now;
            }

            if ( display )
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, NotificationNumber, message);
            }

        }
    }
}
