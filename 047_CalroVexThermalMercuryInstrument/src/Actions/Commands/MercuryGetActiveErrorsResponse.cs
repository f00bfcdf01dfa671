/*
 * Parses a reply made of size-prefixed syslog notification records into the Errors list. Each
 * record's body is cut out into its own MemoryStream before the status parses it. This keeps one
 * record's parser from reading into the next, and the outer reader always advances by exactly the
 * declared size. The instrument given to the constructor is passed to every parsed status and to
 * clones.
 */
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercuryGetActiveErrorsResponse : MercuryResponse
  {
    private IMercuryInstrument _instrument;

    public List<MercurySyslogNotificationStatus> Errors { get; private set; }

    public MercuryGetActiveErrorsResponse(IMercuryInstrument instrument)
    {
      _instrument = instrument;
      Errors = new List<MercurySyslogNotificationStatus>();
    }

    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
      base.ReadFromBinary(reader, instrumentVersion);

      // An empty stream leaves Errors empty instead of letting the do-while read a size prefix
      // that is not there.
      if (reader.BaseStream.Length == 0)
      {
        return;
      }

      do
      {
        uint size = reader.ReadUInt32();
        // The size counts its own four bytes, so a prefix of 40 leaves 36 body bytes to read. A
        // size below 4 makes the count negative, and ReadBytes then throws.
        BinaryReader br = new BinaryReader(new MemoryStream(reader.ReadBytes((int)size - sizeof(uint))));

        MercurySyslogNotificationStatus syslogError = new MercurySyslogNotificationStatus(_instrument);
        syslogError.ReadFromBinary(br, instrumentVersion);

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

      MercuryGetActiveErrorsResponse response = o as MercuryGetActiveErrorsResponse;

      CheckParameter.ForAsFailure(response, nameof(response));

      Errors.Clear();
      Errors = response.Errors.Clone() as List<MercurySyslogNotificationStatus>;
    }

    public override object Clone()
    {
      var newItem = new MercuryGetActiveErrorsResponse(_instrument);
      newItem.CopyFrom(this);
      return newItem;
    }
  }
}
