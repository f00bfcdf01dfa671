/*
 * Set-only command carrying the unload-pans-at-end-of-sequence choice. A caller sets UnloadPans,
 * and WriteToBinary lets the base write first and then appends the flag. CopyFrom and Clone keep
 * the flag on copies.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryCortexUnloadPanEndSequenceSetCommand : MercuryCommand
    {
        #region Methods
        public MercuryCortexUnloadPanEndSequenceSetCommand()
            : base(GenericCommands.MercuryCortexUnloadPanEndSequenceSetCommand, InstrumentCommandType.SetOnly, nameof(MercuryCortexUnloadPanEndSequenceSetCommand))
        {
        }

        #endregion /* Methods */

        #region Properties
        public bool UnloadPans { get; set; }
        #endregion /* Properties */

        #region Methods
        
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // True is sent as Int32 1 and false as 0, so the value takes four bytes, the same form
            // the get response decodes.
            writer.Write((UnloadPans == true) ? (Int32)1 : (Int32)0);
        }

        public override string ToString()
        {
            return $"Unload Pans End of Sequence = {UnloadPans}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            // The base copy happens before the null and type checks, and the flag is copied only
            // after both pass.
            CheckParameter.ForNull(o);
            var r = o as MercuryCortexUnloadPanEndSequenceSetCommand;
            CheckParameter.ForAsFailure(r);

            UnloadPans = r.UnloadPans;
        }

        public override object Clone()
        {
            var clonedCommand = new MercuryCortexUnloadPanEndSequenceSetCommand();
            clonedCommand.CopyFrom(this);

            return clonedCommand;
        }

        #endregion /* Methods */
    }
}
