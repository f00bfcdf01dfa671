/*
 * Defines a logging sink: info, warning and error take a ushort event id, warnings optionally an
 * exception, and debug only a message.
 */
using System;

namespace CalroVex.Rheology.EvmeLio.Ls1ClientComms {
   public interface ILog {
      void LogInfo(ushort eventId, string message);
      void LogWarning(ushort eventId, string message, Exception ex = null);
      void LogError(ushort eventId, string message);
      void LogDebug(string message);
   }
}
