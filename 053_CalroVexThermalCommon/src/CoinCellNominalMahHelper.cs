using CalroVex.CommonComponents.General;

namespace CalroVex.ThermalCommon
{
  /// <summary>
  /// Explicit policy for coin-cell nominal capacity (mAh) read from sample scalars.
  /// Keeps downstream calculations and AHc guards predictable after deserialization.
  /// </summary>
  public static class CoinCellNominalMahHelper
  {
    private const double MaxReasonableMah = 1e7;

    /// <summary>
    /// Returns 0 for non-finite, negative, or unreasonably large values so guards and ratios behave consistently.
    /// </summary>
    public static double Sanitize(double raw)
    {
      // Rejects NaN, infinity, negative values and values above 1e7 by mapping them to 0, so 0
      // always means no usable capacity.
      if (double.IsNaN(raw) || double.IsInfinity(raw) || raw < 0.0 || raw > MaxReasonableMah)
        return 0.0;
      return raw;
    }

    /// <summary>
    /// Calorimetry per mAh: division only when mAh is positive; otherwise NaN.
    /// </summary>
    public static double HeatFlowPerMah(double heatFlowWatts, double capacityMah)
    {
      // Returns NaN rather than infinity for an absent capacity. For example, 0.5 W at 25 mAh
      // gives 0.02.
      var safe = Sanitize(capacityMah);
      if (DoubleRange.IsValueZero(safe))
        return double.NaN;
      return heatFlowWatts / safe;
    }
  }
}
