// Id follows the set/modify pattern of TMA (0x06010001/0x06010002) and SA (0x4010001/0x4010002)
// from SDT's set id 0x03010000.
using System;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using SDTInstrumentItemSegmentFactory =
    CalroVex.Thermal.Mercury.Sdt.Model.InstrumentService.InstrumentMercuryTypesSdt.SDTInstrumentItemSegmentFactory;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Same payload as the set action; only the command id and name differ.
    /// </summary>
    public class SDTCmdModifyProcedureCommand : SDTCmdSetProcedureAction
    {
        public SDTCmdModifyProcedureCommand()
        {
            Id = 0x03010001u;
            Name = "SDTCmdModifyProcedureCommand";
        }

        public SDTCmdModifyProcedureCommand(IMercuryInstrument instrument)
            : base(instrument)
        {
            Id = 0x03010001u;
            Name = "SDTCmdModifyProcedureCommand";
        }

        public override object Clone()
        {
            SDTCmdModifyProcedureCommand clone = new SDTCmdModifyProcedureCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
