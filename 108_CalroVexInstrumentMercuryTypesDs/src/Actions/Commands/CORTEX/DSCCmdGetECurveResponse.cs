/*
 * Decodes the ECurve reply as three floats and copies them between instances through CopyFrom and
 * Clone.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using System.IO;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
  public class DSCCmdGetECurveResponse : MercuryResponse
  {
    public DSCCmdGetECurveResponse()
      : base()
    { }

    public float Term1 { get; set; }
    public float Term2 { get; set; }
    public float Term3 { get; set; }

    /// <summary>
    /// After the base fields come Term1, Term2 and Term3 as three 4-byte floats, 12 bytes;
    /// DSCCmdSetECurveCommand writes them in this same order, so values read here can be sent back
    /// unchanged.
    /// </summary>
    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
      base.ReadFromBinary(reader, instrumentVersion);
      this.Term1 = reader.ReadSingle();
      this.Term2 = reader.ReadSingle();
      this.Term3 = reader.ReadSingle();
    }

    public override string ToString()
    {
      return "DSCCmdGetECurveResponse";
    }


    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o);
      DSCCmdGetECurveResponse typedO = o as DSCCmdGetECurveResponse;
      CheckParameter.ForAsFailure(typedO);

      this.Term1 = typedO.Term1;
      this.Term2 = typedO.Term2;
      this.Term3 = typedO.Term3;
    }

    public override object Clone()
    {
      DSCCmdGetECurveResponse result = new DSCCmdGetECurveResponse();
      result.CopyFrom(this);

      return result;
    }
  }
}
