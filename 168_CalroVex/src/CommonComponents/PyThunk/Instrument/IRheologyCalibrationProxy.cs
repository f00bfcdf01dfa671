namespace CalroVex.CommonComponents.PyThunk.Instrument
{
   /// <summary>
   /// Rheology calibration proxy
   /// </summary>
   public interface IRheologyCalibrationProxy : ICalibrationProxy
   {
      /// <summary>
      /// Run an instrument calibration procedure
      /// </summary>
      /// <param name="calibrationName"></param>
      /// <returns></returns>
      bool RunInstrumentCalibration(string calibrationName);
   }
}
