/*
 * Decodes a response whose one payload value is a 32-bit flag, exposed as IsApplied, and copies
 * that flag between instances.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
  public class DSCCmdGetPanResistanceFactorResponse : MercuryResponse
  {
    public DSCCmdGetPanResistanceFactorResponse()
      : base()
    { }

    public bool IsApplied { get; set; }



    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
      base.ReadFromBinary(reader, instrumentVersion);
      // Only an unsigned value of exactly 1 gives true; 0, 2 or any other value read gives false.
      IsApplied = reader.ReadUInt32() == 1 ? true : false;
    }

    public override string ToString()
    {
      return "DSCCmdGetPanResistanceFactorResponse";
    }


    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o);
      DSCCmdGetPanResistanceFactorResponse typedO = o as DSCCmdGetPanResistanceFactorResponse;
      CheckParameter.ForAsFailure(typedO);

      this.IsApplied = typedO.IsApplied;
    }

    /// <summary>
    /// Clone moves the base state and IsApplied into a new instance through CopyFrom.
    /// </summary>
    public override object Clone()
    {
      DSCCmdGetPanResistanceFactorResponse result = new DSCCmdGetPanResistanceFactorResponse();
      result.CopyFrom(this);

      return result;
    }
  }
}
