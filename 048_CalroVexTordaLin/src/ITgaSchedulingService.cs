/*
 * Declares a scheduling service contract that also exposes a settable saved weight calibration
 * item.
 */
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.Common.PublicInterfaces.PrismUtility;

namespace CalroVex.TordaLin
{
  public interface ITgaSchedulingService : ISchedulingService, IService
  {
    SavedWeightCal WeightCalItem { get; set; }
  }
}
