/*
 * Holds two source-one gas commands. One is an action with code 0x1018007 that writes a single
 * enum value as 4 bytes. The other is a parameterless GetProperty request with code 0x101800A. The
 * action's CopyFrom carries the enum value, so Clone keeps it. The request declares no fields and
 * clones through the base CopyFrom.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM
{
    public class TGAGDMSetSourceOneGasCommand : MercuryCommand
    {
        public MercurySourceTwoGasType SourceOneSampleGas { get; set; }

        public TGAGDMSetSourceOneGasCommand()
            : base(0x1018007, InstrumentCommandType.Action, "TGAGDMSetSourceOneGasCommand")
        { }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Casting to uint writes the same four bytes as the Int32 that
            // TGAGDMGetSourceOneGasResponse reads, so -1 is sent as 0xFFFFFFFF and read back as
            // -1.
            writer.Write((uint)SourceOneSampleGas);
        }

        public override string ToString()
        {
            // Enum.GetName gives null for a value with no name, leaving only the label.
            return "Source One Gas Type = " + System.Enum.GetName(typeof(MercurySourceTwoGasType), SourceOneSampleGas);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var source = o as TGAGDMSetSourceOneGasCommand;
            CheckParameter.ForAsFailure(source);
            SourceOneSampleGas = source.SourceOneSampleGas;
        }

        public override object Clone()
        {
            var cloneCommand = new TGAGDMSetSourceOneGasCommand();
            cloneCommand.CopyFrom(this);
            return cloneCommand;
        }

    }

    public class TGAGDMGetSourceOneGasCommand : MercuryCommand
    {
        public TGAGDMGetSourceOneGasCommand()
            : base(0x101800A, InstrumentCommandType.GetProperty, "TGAGDMGetSourceOneGasCommand")
        { }

        #region Base overrides

        public override string ToString()
        {
            return "TGAGDMGetSourceOneGasCommand";
        }

        public override object Clone()
        {
            var clone = new TGAGDMGetSourceOneGasCommand();
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }
}
