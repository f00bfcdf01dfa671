/*
 * Declares two animated PNG blend operations, implicitly numbered 0 and 1.
 */
namespace CalroVex.Utils.PNGLib.Chunks
{
  public enum BlendOps
  {
    APNGBlendOpSource,
    APNGBlendOpOver
  };
}
