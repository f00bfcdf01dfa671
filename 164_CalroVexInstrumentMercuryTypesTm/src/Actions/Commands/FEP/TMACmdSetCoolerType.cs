/*
 * Builds the Action command that sets the cooler type. The caller sets CoolerType before sending,
 * and WriteToBinary appends it after the base fields. CopyFrom and Clone carry the value, so a
 * cloned command sends the same cooler type.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Sets the cooler type; the value goes out as a 32-bit word, as TMACmdGetCoolerTypeResponse reads it.
    /// </summary>
    public class TMACmdSetCoolerType : MercuryCommand
    {
        public MercuryTMACoolerTypeEnum CoolerType { get; set; }
        public TMACmdSetCoolerType()
            : base(TMACommsSubCommandId.TMACmdSetCoolerType, InstrumentCommandType.Action, "TMACmdSetCoolerType")
        {
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The uint cast writes the enum as four little-endian bytes, the same width and byte
            // order the get response reads back.
            writer.Write((uint)CoolerType);
        }

        public override string ToString()
        {
            return "TMACmdSetCoolerType";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var cmd = o as TMACmdSetCoolerType;
            CheckParameter.ForAsFailure(cmd);
            CoolerType = cmd.CoolerType;
        }

        public override object Clone()
        {
            var copy = new TMACmdSetCoolerType();
            // The type check runs before CopyFrom, which copies the base state and then
            // CoolerType.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
