using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Mercury command auto sampler reset pan status
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class MercuryCmdASResetPanStatus : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryCmdASResetPanStatus"/> class.
        /// </summary>
        public MercuryCmdASResetPanStatus()
            : base((uint)CalroVex.MercuryDeviceSupport.TM256Firmware.TM256InstructionEncodings.TAMercuryCmdAutoSamplerResetPanStatus,
                InstrumentCommandType.DataGenerator, nameof(MercuryCmdASResetPanStatus))
        {
        }

        /// <summary>
        /// Clones an instance of this command.
        /// </summary>
        public override object Clone()
        {
            // There is no payload or extra state, so CopyFrom copies only what the base holds.
            MercuryCmdASResetPanStatus newObject = new MercuryCmdASResetPanStatus();
            newObject.CopyFrom(this);
            return newObject;
        }         

    }
}
