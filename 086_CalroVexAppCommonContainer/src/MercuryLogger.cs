/*
 * Routes Mercury instrument log calls into the application's notification facility. Each call is
 * mapped to a notification level, and LogMessage then chooses between a dialog and a silent
 * notice.
 */
using System;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

namespace CalroVex.AppCommonContainer
{
   public class MercuryLogger : IMercuryInstrumentLogDelegate
   {
      public void Log( string s, Exception exception = null )
      {
         // Log never shows a dialog and, like Debug, uses Info level with the fixed code 10000.
         LogMessage( NotificationLevel.Info, 10000, s, false, exception );
      }

      public void Debug( string message, bool postPopUp = false, Exception exception = null )
      {
         LogMessage( NotificationLevel.Info, 10000, message, postPopUp, exception );
      }

      /// <summary>
      /// Messages sent here are dropped.
      /// </summary>
      public void DebugConfigOnlyDebug( string message, bool postPopUp = false, Exception exception = null )
      {
      }

      public void Info( ushort code, string message, bool postPopUp = false, Exception exception = null )
      {
         LogMessage( NotificationLevel.User, code, message, postPopUp, exception );
      }

      public void Warning( ushort code, string message, bool postPopUp = false, Exception exception = null )
      {
         // Warnings map to the Developer notification level.
         LogMessage( NotificationLevel.Developer, code, message, postPopUp, exception );
      }

      public void Error( ushort code, string message, bool postPopUp = false, Exception exception = null )
      {
         LogMessage( NotificationLevel.Exception, code, message, postPopUp, exception );
      }

      private void LogMessage( NotificationLevel level, ushort code, string message, bool postPopUp = false, Exception exception = null )
      {
         // postPopUp chooses NotifyDialog over NotifyNoDialog; the remaining boolean flags are
         // passed as false on both paths.
         if ( postPopUp )
         {
            MainAppNotify.NotifyDialog( level, code, message, exception, false, false );
         }
         else
         {
            MainAppNotify.NotifyNoDialog( level, code, message, exception, false );
         }
      }
   }
}
