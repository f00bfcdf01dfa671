/*
 * Defines a Mercury command of type None whose code is built from static constants. It has no
 * fields, so CopyFrom only hands the source to CheckParameter after the base copy, and Clone
 * reuses CopyFrom.
 */
using System;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArSetTouchscreenAckCommand : MercuryCommand
    {
        #region Constructor
        public ArSetTouchscreenAckCommand()
            : base(SET_TOUCHSCREEN_ACK, InstrumentCommandType.None, "ArSetTouchscreenAckCommand")
        {
        }
        #endregion
        #region Overrides

        public override string ToString()
        {
            return "ArSetTouchscreenAckCommand ";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArSetTouchscreenAckCommand command = o as ArSetTouchscreenAckCommand;
            CheckParameter.ForAsFailure(command);
        }

        public override object Clone()
        {
            ArSetTouchscreenAckCommand clone = new ArSetTouchscreenAckCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Static initializers run top to bottom, so these must stay above SET_TOUCHSCREEN_ACK, or
        /// it would be computed from zeros.
        /// </summary>
        static UInt32 CMD_INST = 0x08000000;

        static UInt32 CMD_GET = 0x0000 | CMD_INST;
        static UInt32 CMD_ACT = 0x00010000 | CMD_INST;
        static UInt32 CMD_STA = 0x00020000 | CMD_INST;
        static UInt32 CMD_SEG = 0x00030000 | CMD_INST;
        static UInt32 CMD_AST = 0x00040000 | CMD_INST;

        static UInt32 CMD_TOUCHSCREEN_ACK = 10000;

        /// <summary>
        /// 0x08010000 + 10000 (0x2710) = 0x08012710. This differs from the Get ack command's
        /// 0x08002710 only by the 0x00010000 bit.
        /// </summary>
        static UInt32 SET_TOUCHSCREEN_ACK = CMD_ACT + CMD_TOUCHSCREEN_ACK;
        #endregion
    }
}
