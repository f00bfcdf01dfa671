/*
 * Get command for the network configuration and a response that decodes it from a fixed layout.
 * The layout is a 32-bit DHCP flag followed by four address octets, four subnet mask octets, four
 * gateway octets and six MAC octets, 22 bytes in all. The raw octets are stored in private fields
 * and also rendered into the four address strings at read time. WriteToBinary emits the same
 * layout again from the octet fields, and CopyFrom copies both the strings and the octets so a
 * clone serializes identically.
 */
using System;
using System.IO;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercuryGetNetworkSettingsCommand : MercuryCommand
  {
    public MercuryGetNetworkSettingsCommand() : base(0x05, InstrumentCommandType.Get, "MercuryGetNetworkSettingsCommand")
    {
    }

    public override string ToString()
    {
      return "MercuryGetNetworkSettingsCommand";
    }

    public override object Clone()
    {
      var newItem = new MercuryGetNetworkSettingsCommand();
      newItem.CopyFrom(this);
      return newItem;
    }
  }

  public class MercuryGetNetworkSettingsResponse : MercuryResponse, IInstrumentItemBinaryWritable, IInstrumentItem, ICloneable, IDeepCopyableFrom, IMercuryVersionable, IMercuryBinaryWritable
  {
    public bool DhcpActive { get; set; }

    public string IpAddress { get; set; }
    public string Subnet { get; set; }
    public string Gateway { get; set; }
    public string MacAddress { get; set; }

    /// <summary>
    /// These octets are what WriteToBinary writes. The public strings are only filled in from them
    /// and are never parsed back.
    /// </summary>
    private byte _ipOctet1;
    private byte _ipOctet2;
    private byte _ipOctet3;
    private byte _ipOctet4;

    private byte _subnetMaskOctet1;
    private byte _subnetMaskOctet2;
    private byte _subnetMaskOctet3;
    private byte _subnetMaskOctet4;

    private byte _gateWayOctet1;
    private byte _gateWayOctet2;
    private byte _gateWayOctet3;
    private byte _gateWayOctet4;

    private byte _macOctet1;
    private byte _macOctet2;
    private byte _macOctet3;
    private byte _macOctet4;
    private byte _macOctet5;
    private byte _macOctet6;

    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
      base.ReadFromBinary(reader, instrumentVersion);

      // Any nonzero value becomes true. WriteToBinary writes the flag back as 1 or 0 in four
      // bytes, so a read followed by a write turns any nonzero value into 1.
      DhcpActive = Convert.ToBoolean(reader.ReadInt32());

      _ipOctet1 = reader.ReadByte();
      _ipOctet2 = reader.ReadByte();
      _ipOctet3 = reader.ReadByte();
      _ipOctet4 = reader.ReadByte();

      // Each octet prints in decimal and the four are joined with dots; the subnet and gateway
      // strings below follow the same pattern.
      IpAddress = $"{_ipOctet1}.{_ipOctet2}.{_ipOctet3}.{_ipOctet4}";

      _subnetMaskOctet1 = reader.ReadByte();
      _subnetMaskOctet2 = reader.ReadByte();
      _subnetMaskOctet3 = reader.ReadByte();
      _subnetMaskOctet4 = reader.ReadByte();

      Subnet = $"{_subnetMaskOctet1}.{_subnetMaskOctet2}.{_subnetMaskOctet3}.{_subnetMaskOctet4}";

      _gateWayOctet1 = reader.ReadByte();
      _gateWayOctet2 = reader.ReadByte();
      _gateWayOctet3 = reader.ReadByte();
      _gateWayOctet4 = reader.ReadByte();

      Gateway = $"{_gateWayOctet1}.{_gateWayOctet2}.{_gateWayOctet3}.{_gateWayOctet4}";

      _macOctet1 = reader.ReadByte();
      _macOctet2 = reader.ReadByte();
      _macOctet3 = reader.ReadByte();
      _macOctet4 = reader.ReadByte();
      _macOctet5 = reader.ReadByte();
      _macOctet6 = reader.ReadByte();

      // X2 gives two uppercase hex digits per octet, which ToLower then lowercases, so a byte of
      // 171 shows as ab and a byte of 5 as 05.
      MacAddress = $"{_macOctet1:X2}:{_macOctet2:X2}:{_macOctet3:X2}:{_macOctet4:X2}:{_macOctet5:X2}:{_macOctet6:X2}".ToLower();
    }

    /// <summary>
    /// Declared new rather than override, so it runs only when called through a
    /// MercuryGetNetworkSettingsResponse reference. A call through a MercuryResponse reference uses
    /// the base version.
    /// </summary>
    public new void WriteToBinary(BinaryWriter writer, int instrumentVersion)
    {
      // InstrumentItemBase.WriteToBinary runs first, then the payload follows in the order
      // ReadFromBinary consumes it.
      InstrumentItemBase.WriteToBinary(this, writer);

      writer.Write(DhcpActive ? 1 : 0);

      // The octets come from the private fields, so assigning a new string to IpAddress, Subnet,
      // Gateway or MacAddress does not change what is written.
      writer.Write(_ipOctet1);
      writer.Write(_ipOctet2);
      writer.Write(_ipOctet3);
      writer.Write(_ipOctet4);

      writer.Write(_subnetMaskOctet1);
      writer.Write(_subnetMaskOctet2);
      writer.Write(_subnetMaskOctet3);
      writer.Write(_subnetMaskOctet4);

      writer.Write(_gateWayOctet1);
      writer.Write(_gateWayOctet2);
      writer.Write(_gateWayOctet3);
      writer.Write(_gateWayOctet4);

      writer.Write(_macOctet1);
      writer.Write(_macOctet2);
      writer.Write(_macOctet3);
      writer.Write(_macOctet4);
      writer.Write(_macOctet5);
      writer.Write(_macOctet6);
    }

    public override string ToString()
    {
      // The MAC address and the DHCP flag are left out of this text.
      return IpAddress + ", " + Subnet + ", " + Gateway;
    }

    /// <summary>
    /// Copies the flag, the address strings and the raw octet fields.
    /// </summary>
    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o, nameof(o));

      MercuryGetNetworkSettingsResponse response = o as MercuryGetNetworkSettingsResponse;

      CheckParameter.ForAsFailure(response, nameof(response));

      DhcpActive = response.DhcpActive;
      IpAddress = response.IpAddress;
      Subnet = response.Subnet;
      Gateway = response.Gateway;
      MacAddress = response.MacAddress;

      _ipOctet1 = response._ipOctet1;
      _ipOctet2 = response._ipOctet2;
      _ipOctet3 = response._ipOctet3;
      _ipOctet4 = response._ipOctet4;

      _subnetMaskOctet1 = response._subnetMaskOctet1;
      _subnetMaskOctet2 = response._subnetMaskOctet2;
      _subnetMaskOctet3 = response._subnetMaskOctet3;
      _subnetMaskOctet4 = response._subnetMaskOctet4;

      _gateWayOctet1 = response._gateWayOctet1;
      _gateWayOctet2 = response._gateWayOctet2;
      _gateWayOctet3 = response._gateWayOctet3;
      _gateWayOctet4 = response._gateWayOctet4;

      _macOctet1 = response._macOctet1;
      _macOctet2 = response._macOctet2;
      _macOctet3 = response._macOctet3;
      _macOctet4 = response._macOctet4;
      _macOctet5 = response._macOctet5;
      _macOctet6 = response._macOctet6;
    }

    public override object Clone()
    {
      var newItem = new MercuryGetNetworkSettingsResponse();
      newItem.CopyFrom(this);
      return newItem;
    }
  }
}
