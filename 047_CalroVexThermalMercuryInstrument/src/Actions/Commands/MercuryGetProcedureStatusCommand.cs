/*
 * Get command for the procedure status and a response that wraps one MercuryProcedureStatus. The
 * response creates that status in its constructor, so it is never null before reading.
 * ReadFromBinary lets the base read first and then hands the same reader to the status to parse
 * the rest.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercuryGetProcedureStatusCommand : MercuryCommand
  {
    public MercuryGetProcedureStatusCommand() : base(0x0009, InstrumentCommandType.Get, "MercuryGetProcedureStatusCommand")
    {
    }

    public override string ToString()
    {
      return "MercuryGetProcedureStatusCommand";
    }

    public override object Clone()
    {
      var newItem = new MercuryGetProcedureStatusCommand();
      newItem.CopyFrom(this);
      return newItem;
    }
  }

  public class MercuryGetProcedureStatusResponse : MercuryResponse
  {
    public MercuryProcedureStatus MercuryProcedureStatus { get; private set; }

    public MercuryGetProcedureStatusResponse()
    {
      MercuryProcedureStatus = new MercuryProcedureStatus();
    }

    public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
    {
      base.ReadFromBinary(reader, instrumentVersion);
      MercuryProcedureStatus.ReadFromBinary(reader, instrumentVersion);
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o, nameof(o));

      MercuryGetProcedureStatusResponse response = o as MercuryGetProcedureStatusResponse;

      CheckParameter.ForAsFailure(response, nameof(response));

      // Stores the result of the source status's Clone rather than its reference. The as cast
      // yields null if Clone returns any other type.
      MercuryProcedureStatus = response.MercuryProcedureStatus.Clone() as MercuryProcedureStatus;
    }

    public override object Clone()
    {
      var newItem = new MercuryGetProcedureStatusResponse();
      newItem.CopyFrom(this);
      return newItem;
    }

  }
}
