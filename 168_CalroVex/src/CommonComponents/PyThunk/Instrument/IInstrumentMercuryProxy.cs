using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
   /// <summary>
   /// Thermal instrument test methods
   /// </summary>
   public interface IInstrumentMercuryProxy
   {        
      /// <summary>
      /// GetTestProperties
      /// </summary>
      /// <returns></returns>
      Dictionary<string, string> GetTestProperties();

      /// <summary>
      /// DaysSinceAppliedCalibration
      /// </summary>
      /// <param name="calibrationType"></param>
      /// <param name="node"></param>
      /// <returns></returns>
      long DaysSinceAppliedCalibration(CalibrationTypes calibrationType, IMercuryNode node);
   }
}
