/*
 * Exposes the SA blended-gas segment types as uint constants, so each sub-command id equals the
 * numeric value of its MercuryProcedureSegmentType member.
 */
using CalroVex.MercuryCommonTestService.Model;

namespace CalroVex.Thermal.Mercury.Common.Model.MercuryCommonTestService.Model.InstrumentSegments.SASegments.CommandCenter.Enums
{
  /// <summary>
  /// Sub-command ids the SA blended-gas segments send.
  /// </summary>
  public static class Command
  {
    /// <summary>
    /// Being const, each value is copied into calling assemblies at compile time.
    /// </summary>
    public const uint SABlendGasTransfer = (uint)MercuryProcedureSegmentType.SaBlendedGasFlow;
    public const uint SABlendedRampTransfer = (uint)MercuryProcedureSegmentType.SaBlendedGasRamp;
    public const uint SABlendedStepTransfer = (uint)MercuryProcedureSegmentType.SaBlendedGasStep;
    public const uint SABlendedIncrementTransfer = (uint)MercuryProcedureSegmentType.SaBlendedGasIncrement;
  }
}
