namespace CalroVex.CommonComponents.PyThunk.Instrument
{
   /// <summary>
   /// Thermal instrument calibration proxy
   /// </summary>
   public interface IThermalCalibrationProxy : ICalibrationProxy
   {
   }
}
