/*
 * Requests the list of connected clients and decodes the reply as a run of fixed 144-byte records.
 * Each record becomes a Client holding a handle, two access words, four address bytes and two
 * 64-byte text fields that are decoded only when read. Clients deep-copy their byte arrays, and
 * the response's CopyFrom replaces its list with a clone of the source list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercuryGetClientListCommand : MercuryCommand
  {
    public MercuryGetClientListCommand() : base(0x0C, InstrumentCommandType.Get, "MercuryGetClientListCommand")
    {
    }

    public override string ToString()
    {
      return "MercuryGetClientListCommand";
    }

    public override object Clone()
    {
      var newItem = new MercuryGetClientListCommand();
      newItem.CopyFrom(this);
      return newItem;
    }
  }

  public class MercuryGetClientListResponse : MercuryResponse
  {
    public class Client : ICloneable, IDeepCopyableFrom
    {
      public uint Handle { get; set; }

      public uint AccessGranted { get; set; }
      public uint AccessRequested { get; set; }

      public byte IP1 { get; set; }
      public byte IP2 { get; set; }
      public byte IP3 { get; set; }
      public byte IP4 { get; set; }

      public byte[] UsernameBytes { get; set; }
      public byte[] MachineNameBytes { get; set; }

      /// <summary>
      /// Decodes with the process's default encoding, turns every NUL into a space and trims. A
      /// 64-byte field holding three letters and 61 zero bytes yields just those three letters,
      /// while NULs between characters become spaces rather than being dropped.
      /// </summary>
      public string Username => System.Text.Encoding.Default.GetString(UsernameBytes).Replace('\0', ' ').Trim();
      public string MachineName => System.Text.Encoding.Default.GetString(MachineNameBytes).Replace('\0', ' ').Trim();

      public override string ToString()
      {
        return $"{Handle} {Username} {MachineName} {AccessGranted}";
      }

      /// <summary>
      /// Performs a deep-copy of the passed object.
      /// </summary>
      /// <param name="o">The object to copy.</param>
      public void CopyFrom(object o)
      {
        CheckParameter.ForNull(o, nameof(o));

        Client item = o as Client;

        CheckParameter.ForAsFailure(item, nameof(item));

        AccessGranted = item.AccessGranted;
        AccessRequested = item.AccessRequested;

        Handle = item.Handle;

        IP1 = item.IP1;
        IP2 = item.IP2;
        IP3 = item.IP3;
        IP4 = item.IP4;

        // Both source arrays must be non-null, as they are after ReadFromBinary. Fresh arrays are
        // allocated so the copy shares no buffer with the source.
        UsernameBytes = new byte[item.UsernameBytes.Length];
        MachineNameBytes = new byte[item.MachineNameBytes.Length];

        item.UsernameBytes.CopyTo(UsernameBytes, 0);
        item.MachineNameBytes.CopyTo(MachineNameBytes, 0);
      }

      /// <summary>
      /// Performs a deep copy of the object by creating a new
      /// object and making a call to the CopyFrom method.
      /// </summary>
      /// <returns>The new object with the data from this object.</returns>
      public object Clone()
      {
        Client newSn = new Client();
        newSn.CopyFrom(this);
        return newSn;
      }
    }

    public List<Client> Clients { get; set; }

    public MercuryGetClientListResponse()
    {
      Clients = new List<Client>();
    }

    public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
    {
      base.ReadFromBinary(reader, instrumentVersion);

      // The record size is 4+4+4 for the three words, plus 4 address bytes, plus 64+64 text bytes,
      // 144 in all. The count uses the whole stream length, so for a 300-byte stream total is 2
      // and the trailing 12 bytes are never read.
      int total = (int) reader.BaseStream.Length / 144;

      for (int i = 0; i < total; i++)
      {
        // The initializer reads in the order the record fields appear on the wire, so reordering
        // these assignments would misplace every field after the change.
        Clients.Add(new Client()
        {
          Handle = reader.ReadUInt32(),
          AccessGranted = reader.ReadUInt32(),
          AccessRequested = reader.ReadUInt32(),
          IP1 = reader.ReadByte(),
          IP2 = reader.ReadByte(),
          IP3 = reader.ReadByte(),
          IP4 = reader.ReadByte(),
          UsernameBytes = reader.ReadBytes(64),
          MachineNameBytes = reader.ReadBytes(64)
        });
      }
    }

    public override string ToString()
    {
      return "";
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o, nameof(o));

      MercuryGetClientListResponse response = o as MercuryGetClientListResponse;

      CheckParameter.ForAsFailure(response, nameof(response));

      // Clear empties the existing list object before the property is pointed at the clone of the
      // source list.
      Clients.Clear();
      Clients = response.Clients.Clone() as List<MercuryGetClientListResponse.Client>;
    }

    public override object Clone()
    {
      var newSr = new MercuryGetClientListResponse();
      newSr.CopyFrom(this);
      return newSr;
    }
  }
}
