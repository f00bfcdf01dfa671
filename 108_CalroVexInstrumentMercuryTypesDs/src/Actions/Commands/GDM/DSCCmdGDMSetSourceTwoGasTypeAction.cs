/*
 * Selects the gas type for source two. WriteToBinary writes the MercurySourceTwoGasType value as a
 * 4-byte unsigned integer, and ToString shows the name of the enum member.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.GDM
{
    public class DSCCmdGDMSetSourceTwoGasTypeAction : MercuryCommand
    {
        public DSCCmdGDMSetSourceTwoGasTypeAction() : base(0x01018003, InstrumentCommandType.Action, "DSCCmdGDMSetSourceTwoGasTypeAction") { }
        public MercurySourceTwoGasType SourceTwoSampleGas { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The cast fixes the field at four little-endian bytes, so a value of 2 goes out as 02
            // 00 00 00.
            writer.Write((uint)SourceTwoSampleGas);
        }

        /// <summary>
        /// Enum.GetName returns null for a value that is not a defined member, and interpolation
        /// prints null as empty, which gives "Source Two Gas Type = ".
        /// </summary>
        public override string ToString() => $"Source Two Gas Type = {Enum.GetName(typeof(MercurySourceTwoGasType), SourceTwoSampleGas)}";

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            DSCCmdGDMSetSourceTwoGasTypeAction gdmCommand = o as DSCCmdGDMSetSourceTwoGasTypeAction;

            CheckParameter.ForAsFailure(gdmCommand);

            SourceTwoSampleGas = gdmCommand.SourceTwoSampleGas;
        }

        public override object Clone()
        {
            DSCCmdGDMSetSourceTwoGasTypeAction retVal = new DSCCmdGDMSetSourceTwoGasTypeAction();
            retVal.CopyFrom(this);
            return retVal;
        }
    }
}
