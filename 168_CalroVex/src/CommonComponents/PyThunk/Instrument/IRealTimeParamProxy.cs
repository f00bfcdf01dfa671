using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
   /// <summary>
   /// This is a general interface to the hardware real time parameters
   /// </summary>
   public interface IRealTimeParamProxy
   {
      #region Properties
      /// <summary>
      /// Get all the realtime signal names of the connected instrument
      /// </summary>
      List<string> SignalNames { get; }
      #endregion

      #region Methods
      /// <summary>
      /// Check existence of a realtime signal name,
      /// </summary>
      /// <param name="signalName"></param>
      /// <returns></returns>
      bool HasSignal(string signalName);

      /// <summary>
      /// Determine the Guid of named signal
      /// </summary>
      /// <param name="signalName"></param>
      /// <returns></returns>
      Guid GetSignalNameGuid(string signalName);

      /// <summary>
      /// Set realtime signal in hardware
      /// </summary>
      /// <param name="signalName"></param>
      /// <param name="signalValue"></param>
      void SetSignalString(string signalName, string signalValue);

      /// <summary>
      /// Get signal from hardware
      /// </summary>
      /// <param name="signalName"></param>
      /// <param name="bDisplayUnits"></param>
      /// <returns></returns>
      string GetSignalValueString(string signalName, bool bDisplayUnits);

      /// <summary>
      /// Get signal from hardware
      /// </summary>
      /// <param name="signalName"></param>
      /// <param name="bDisplayUnits"></param>
      /// <returns></returns>
      double GetSignalValue(string signalName, bool bDisplayUnits);

      /// <summary>
      /// Wait up to 10-seconds for real time parameters to start updating
      /// </summary>
      /// <returns></returns>
      bool WaitForRealTime();
      #endregion
   }
}
