namespace CalroVex.CommonComponents.PyThunk.Instrument
{
   /// <summary>
   /// An instrument's calibration as scripts see it; the calibration proxies of each instrument
   /// family derive from it.
   /// </summary>
   public interface ICalibrationProxy
   {
   }
}
