/*
 * Pairs a parameterless get command with a response that decodes the instrument's version as four
 * 32-bit integers. The response reads Major, Minor, Release and Build in that order after the base
 * read and prints them dotted. CopyFrom copies all four, so Clone yields an equal value.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercuryGetInstrumentVersionCommand : MercuryCommand
  {
    public MercuryGetInstrumentVersionCommand() : base(0x0, InstrumentCommandType.Get, "MercuryGetInstrumentVersionCommand")
    {
    }

    public override object Clone()
    {
      var newItem = new MercuryGetInstrumentVersionCommand();
      newItem.CopyFrom(this);
      return newItem;
    }

    public override string ToString()
    {
      return "MercuryGetInstrumentVersionCommand";
    }
  }

  public class MercuryGetInstrumentVersionResponse : MercuryResponse
  {
    public int Major { get; set; }
    public int Minor { get; set; }
    public int Release { get; set; }
    public int Build { get; set; }

    public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
    {
      base.ReadFromBinary(reader, instrumentVersion);
      // The fields are consecutive little-endian Int32 values, sixteen bytes in all. Reordering
      // these reads would shuffle the version parts.
      Major = reader.ReadInt32();
      Minor = reader.ReadInt32();
      Release = reader.ReadInt32();
      Build = reader.ReadInt32();
    }

    public override string ToString()
    {
      return Major.ToString() + "." + Minor.ToString() + "." + Release.ToString() + "." + Build.ToString();
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o, nameof(o));

      MercuryGetInstrumentVersionResponse response = o as MercuryGetInstrumentVersionResponse;

      CheckParameter.ForAsFailure(response, nameof(response));

      Major = response.Major;
      Minor = response.Minor;
      Release = response.Release;
      Build = response.Build;
    }

    public override object Clone()
    {
      var newItem = new MercuryGetInstrumentVersionResponse();
      newItem.CopyFrom(this);
      return newItem;
    }
  }
}
