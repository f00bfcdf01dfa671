/*
 * Defines a parameterless get command and the response that parses its reply into a list of syslog
 * notification statuses. The response keeps the instrument passed to its constructor and hands it
 * to every status it creates, and to the copy made by Clone. Reading walks the stream record by
 * record until the stream position reaches the stream length, appending each parsed status to
 * Errors.
 */
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercuryGetAutoSamplerActiveErrorsCommand : MercuryCommand
  {
    public MercuryGetAutoSamplerActiveErrorsCommand() : base(0x0100_2002, InstrumentCommandType.Get, "MecuryGetAutoSamplerActiveErrorsCommand")
    {
    }

    public override string ToString()
    {
      return "MercuryGetAutoSamplerActiveErrorsCommand";
    }

    public override object Clone()
    {
      var newItem = new MercuryGetAutoSamplerActiveErrorsCommand();
      newItem.CopyFrom(this);
      return newItem;
    }
  }

  public class MercuryGetAutoSamplerActiveErrorsResponse : MercuryResponse
  {
    private IMercuryInstrument _instrument;

    public List<MercurySyslogNotificationStatus> Errors { get; private set; }

    public MercuryGetAutoSamplerActiveErrorsResponse(IMercuryInstrument instrument)
    {
      _instrument = instrument;
      Errors = new List<MercurySyslogNotificationStatus>();
    }

    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
      base.ReadFromBinary(reader, instrumentVersion);

      // An empty stream leaves Errors empty. Without this check the do-while loop would call
      // ReadUInt32 once and throw EndOfStreamException.
      if (reader.BaseStream.Length == 0)
      {
        return;
      }

      do
      {
        // Each record starts with a 32-bit size prefix. The status below reads straight from this
        // same reader, so the loop ends once those reads reach or pass the end of the stream.
        uint size = reader.ReadUInt32();

        MercurySyslogNotificationStatus syslogError = new MercurySyslogNotificationStatus(_instrument);
        syslogError.ReadFromBinary(reader, instrumentVersion);

        Errors.Add(syslogError);
      }
      while (reader.BaseStream.Position < reader.BaseStream.Length);
    }

    public override string ToString()
    {
      return "";
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o, nameof(o));

      MercuryGetAutoSamplerActiveErrorsResponse response = o as MercuryGetAutoSamplerActiveErrorsResponse;

      CheckParameter.ForAsFailure(response, nameof(response));

      // Clear empties the old list object before Errors points at the clone, so any holder of the
      // previous list reference sees it empty.
      Errors.Clear();
      Errors = response.Errors.Clone() as List<MercurySyslogNotificationStatus>;
    }

    public override object Clone()
    {
      var newItem = new MercuryGetAutoSamplerActiveErrorsResponse(_instrument);
      newItem.CopyFrom(this);
      return newItem;
    }
  }
}
