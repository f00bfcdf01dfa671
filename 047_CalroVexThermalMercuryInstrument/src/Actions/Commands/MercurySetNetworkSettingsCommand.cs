/*
 * Set command holding a DHCP flag and address, subnet and gateway strings. CopyFrom and Clone
 * carry all four values into copies. Serialization appends its data after the base command's
 * output.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercurySetNetworkSettingsCommand : MercuryCommand
  {
    public bool DhcpActive { get; set; }
    public string IpAddress { get; set; }
    public string Subnet { get; set; }
    public string Gateway { get; set; }

    public MercurySetNetworkSettingsCommand() : base(0x0001_0005, InstrumentCommandType.Set, "MercurySetNetworkSettingsCommand")
    {
    }

    public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
    {
      base.WriteToBinary(writer, instrumentVersion);
      // BinaryWriter writes a bool as a single byte, 1 for true and 0 for false.
      writer.Write(DhcpActive);

      // IpAddress must be set before writing, because calling Split on a null string throws
      // NullReferenceException.
      string[] ipOctets = IpAddress.Split(new string[] { "." }, StringSplitOptions.None);
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o, nameof(o));

      MercurySetNetworkSettingsCommand response = o as MercurySetNetworkSettingsCommand;

      CheckParameter.ForAsFailure(response, nameof(response));

      DhcpActive = response.DhcpActive;
      IpAddress = response.IpAddress;
      Subnet = response.Subnet;
      Gateway = response.Gateway;
    }

    public override object Clone()
    {
      var newItem = new MercurySetNetworkSettingsCommand();
      newItem.CopyFrom(this);
      return newItem;
    }
  }
}
