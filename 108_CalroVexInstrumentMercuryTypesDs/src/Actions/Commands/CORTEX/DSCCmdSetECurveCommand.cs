/*
 * Builds an Action command that sends three ECurve terms; WriteToBinary appends them after the
 * base command data, and CopyFrom and Clone copy them between instances.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using System.IO;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
  public class DSCCmdSetECurveCommand : MercuryCommand
  {
    public DSCCmdSetECurveCommand() :
      base(16842765, InstrumentCommandType.Action, "DSCCmdSetECurveCommand")
    {}

    public float Term1 { get; set; }
    public float Term2 { get; set; }
    public float Term3 { get; set; }

    /// <summary>
    /// The base data is written first, then Term1, Term2 and Term3 as 4-byte floats, 12 bytes, in
    /// the order DSCCmdGetECurveResponse reads them.
    /// </summary>
    public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
    {
      base.WriteToBinary(writer, instrumentVersion);

      writer.Write(this.Term1);
      writer.Write(this.Term2);
      writer.Write(this.Term3);
    }

    public override string ToString()
    {
      return "DSCCmdSetECurveCommand";
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o);
      DSCCmdSetECurveCommand typedO = o as DSCCmdSetECurveCommand;
      CheckParameter.ForAsFailure(typedO);

      this.Term1 = typedO.Term1;
      this.Term2 = typedO.Term2;
      this.Term3 = typedO.Term3;
    }

    /// <summary>
    /// A fresh instance receives all three terms plus the base state through CopyFrom.
    /// </summary>
    public override object Clone()
    {
      DSCCmdSetECurveCommand result = new DSCCmdSetECurveCommand();
      result.CopyFrom(this);

      return result;
    }
  }
}
