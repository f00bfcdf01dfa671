using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
   /// <summary>
   /// Helpers for recognising TCP HR simulator instruments.
   /// </summary>
   public static class HrTcpSimulatorConnection
   {
      /// <summary>
      /// Serial prefix for simulation instruments.
      /// </summary>
      public const string SerialPrefix = "HR-SIMULATOR:";

      /// <summary>
      /// Returns true if the instrument serial number refers to a TCP HR simulator instrument.
      /// </summary>
      public static bool IsSimulatorSerial(string serialNo)
      {
         // Null or empty serials are never simulators; the prefix match ignores case.
         return !string.IsNullOrEmpty(serialNo)
             && serialNo.StartsWith(SerialPrefix, StringComparison.OrdinalIgnoreCase);
      }
   }
}
