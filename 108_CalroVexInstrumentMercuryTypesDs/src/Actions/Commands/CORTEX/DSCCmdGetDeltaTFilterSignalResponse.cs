/*
 * Decodes a response whose payload, after the base response fields, is a signal id followed by
 * eight floats; CopyFrom and Clone copy those nine values between instances.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using System.IO;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
  public class DSCCmdGetDeltaTFilterSignalResponse : MercuryResponse
  {
    public DSCCmdGetDeltaTFilterSignalResponse()
      : base()
    {
    }

    public DSCSignalIds SelectedSignal { get; set; }
    public float Low0 { get; set; }
    public float Low1 { get; set; }
    public float Med0 { get; set; }
    public float Med1 { get; set; }
    public float High0 { get; set; }
    public float High1 { get; set; }
    public float CalibrationFactor { get; set; }
    public float LowerLimit { get; set; }

    /// <summary>
    /// Reads in a fixed order that must match the payload layout: a 4-byte int for SelectedSignal,
    /// then eight 4-byte floats, 36 bytes in all after whatever the base consumed. Moving any line
    /// shifts every field read after it.
    /// </summary>
    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
      base.ReadFromBinary(reader, instrumentVersion);

      // The enum cast accepts any int, so a value that is not a DSCSignalIds member still loads
      // without error.
      SelectedSignal = (DSCSignalIds)reader.ReadInt32();
      Low0 = reader.ReadSingle();
      Low1 = reader.ReadSingle();
      Med0 = reader.ReadSingle();
      Med1 = reader.ReadSingle();
      High0 = reader.ReadSingle();
      High1 = reader.ReadSingle();
      CalibrationFactor = reader.ReadSingle();
      LowerLimit = reader.ReadSingle();
    }

    public override string ToString()
    {
      return "DSCCmdGetDeltaTFilterSignalResponse";
    }


    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o);
      DSCCmdGetDeltaTFilterSignalResponse typedO = o as DSCCmdGetDeltaTFilterSignalResponse;
      CheckParameter.ForAsFailure(typedO);

      this.SelectedSignal = typedO.SelectedSignal;
      this.Low0 = typedO.Low0;
      this.Low1 = typedO.Low1;
      this.Med0 = typedO.Med0;
      this.Med1 = typedO.Med1;
      this.High0 = typedO.High0;
      this.High1 = typedO.High1;
      this.CalibrationFactor = typedO.CalibrationFactor;
      this.LowerLimit = typedO.LowerLimit;
    }

    /// <summary>
    /// Clone starts from a fresh instance and relies on CopyFrom to bring over the base state and
    /// all nine fields.
    /// </summary>
    public override object Clone()
    {
      DSCCmdGetDeltaTFilterSignalResponse result = new DSCCmdGetDeltaTFilterSignalResponse();
      result.CopyFrom(this);

      return result;
    }
  }
}
