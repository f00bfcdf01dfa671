/*
 * Declares three animated PNG disposal operations, implicitly numbered 0 to 2.
 */
namespace CalroVex.Utils.PNGLib.Chunks
{
  public enum DisposeOps
  {
    APNGDisposeOpNone,
    APNGDisposeOpBackground,
    APNGDisposeOpPrevious
  };
}
