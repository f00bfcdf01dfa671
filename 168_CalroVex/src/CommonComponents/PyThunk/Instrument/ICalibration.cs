/*
 * Exposes a sample name and a float array of sample masses.
 */
namespace CalroVex.CommonComponents.PyThunk.Instrument
{
   public interface ICalibration
   {
      string SampleName { get; set; }

      float[] SampleMass { get; set; }
   }
}
