/*
 * Get command for the instrument clock and a response that decodes it as eight 16-bit fields. The
 * response reads Year, Month, DayOfWeek, Day, Hour, Minute, Second and Milliseconds in that order,
 * sixteen bytes after the base read. ToString rebuilds a DateTime from every field except
 * DayOfWeek and falls back to raw formatting when that fails. CopyFrom copies all eight fields.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercuryGetSystemTimeCommand : MercuryCommand
  {
    public MercuryGetSystemTimeCommand() : base(0x01, InstrumentCommandType.Get, "MercuryGetSystemTimeCommand")
    {
    }

    public override object Clone()
    {
      var newItem = new MercuryGetSystemTimeCommand();
      newItem.CopyFrom(this);
      return newItem;
    }
  }

  public class MercuryGetSystemTimeResponse : MercuryResponse
  {
    public short Year { get; set; }
    public short Month { get; set; }
    public short DayOfWeek { get; set; }
    public short Day { get; set; }
    public short Hour { get; set; }
    public short Minute { get; set; }
    public short Second { get; set; }
    public short Milliseconds { get; set; }

    public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
    {
      base.ReadFromBinary(reader, instrumentVersion);

      // The read order must match the wire layout. DayOfWeek sits between Month and Day, the same
      // position in which the set command writes it.
      Year = reader.ReadInt16();
      Month = reader.ReadInt16();
      DayOfWeek = reader.ReadInt16();
      Day = reader.ReadInt16();
      Hour = reader.ReadInt16();
      Minute = reader.ReadInt16();
      Second = reader.ReadInt16();
      Milliseconds = reader.ReadInt16();
    }

    /// <summary>
    /// Fields out of range for DateTime, for example a zero month from an unread response, are
    /// printed raw in the same layout. DayOfWeek is not used here.
    /// </summary>
    public override string ToString()
    {
      try
      {
        // DateTime checks every part, so a month of 0 or 13, or a day past the month's end, throws
        // ArgumentOutOfRangeException and the catch takes over.
        System.DateTime dateTime = new System.DateTime(Year, Month, Day, Hour, Minute, Second, Milliseconds);
        // In a custom format the slash is the current culture's date separator, while the fallback
        // below always prints a literal slash.
        return dateTime.ToString("MM/dd/yyyy HH:mm:ss.fff");
      }
      catch (System.ArgumentOutOfRangeException)
      {
        return string.Format("{0:00}/{1:00}/{2:0000} {3:00}:{4:00}:{5:00}.{6:000}",
          Month, Day, Year, Hour, Minute, Second, Milliseconds);
      }
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o, nameof(o));

      MercuryGetSystemTimeResponse response = o as MercuryGetSystemTimeResponse;

      CheckParameter.ForAsFailure(response, nameof(response));

      Year = response.Year;
      Month = response.Month;
      DayOfWeek = response.DayOfWeek;
      Day = response.Day;
      Hour = response.Hour;
      Minute = response.Minute;
      Second = response.Second;
      Milliseconds = response.Milliseconds;
    }

    public override object Clone()
    {
      var newItem = new MercuryGetSystemTimeResponse();
      newItem.CopyFrom(this);
      return newItem;
    }
  }
}
