/*
 * Defines an action command that carries one float, the preload force. WriteToBinary appends it
 * after the base command's bytes, and CopyFrom and Clone carry it between instances. The value
 * goes out as a 32-bit single, so it must fit single precision.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Sets the preload force, written as TmaCmdGetPreloadForceResponse reads it.
    /// </summary>
    public class TmaCmdSetPreloadForce : MercuryCommand
    {
        public float PreloadForce { get; set; }
        public TmaCmdSetPreloadForce()
            : base(TMACommsSubCommandId.TmaCmdSetPreloadForce, InstrumentCommandType.Action, "TmaCmdSetPreloadForce")
        {
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Writes four little-endian IEEE single bytes after the base fields; the receiver must
            // read the same width at the same place.
            writer.Write(PreloadForce);
        }

        public override string ToString()
        {
            return "TmaCmdSetPreloadForce";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var cmd = o as TmaCmdSetPreloadForce;
            CheckParameter.ForAsFailure(cmd);
            PreloadForce = cmd.PreloadForce;
        }

        public override object Clone()
        {
            var copy = new TmaCmdSetPreloadForce();
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
