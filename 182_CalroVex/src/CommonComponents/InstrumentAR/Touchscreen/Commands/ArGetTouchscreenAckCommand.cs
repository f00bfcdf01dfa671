/*
 * Defines a Get-type Mercury command whose code is composed from static constants rather than
 * written as one literal. Because the class holds no data, CopyFrom only hands o and its cast to
 * CheckParameter after the base copy.
 */
using System;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetTouchscreenAckCommand : MercuryCommand
    {
        #region Constructor
        public ArGetTouchscreenAckCommand()
            : base(GET_TOUCHSCREEN_ACK, InstrumentCommandType.Get, "ArGetTouchscreenAckCommand")
        {
        }
        #endregion
        #region Overrides

        public override string ToString()
        {
            return "ArGetTouchscreenAckCommand ";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            // The as cast yields null when o is another type, and that null is what goes to
            // CheckParameter.ForAsFailure.
            ArGetTouchscreenAckCommand command = o as ArGetTouchscreenAckCommand;
            CheckParameter.ForAsFailure(command);
        }

        public override object Clone()
        {
            ArGetTouchscreenAckCommand clone = new ArGetTouchscreenAckCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Static initializers run in textual order, so these constants must stay above the fields
        /// that read them. Moving GET_TOUCHSCREEN_ACK above them would make it compute from zeros.
        /// </summary>
        static UInt32 CMD_INST = 0x08000000;

        static UInt32 CMD_GET = 0x0000 | CMD_INST;
        static UInt32 CMD_ACT = 0x00010000 | CMD_INST;
        static UInt32 CMD_STA = 0x00020000 | CMD_INST;
        static UInt32 CMD_SEG = 0x00030000 | CMD_INST;
        static UInt32 CMD_AST = 0x00040000 | CMD_INST;

        static UInt32 CMD_TOUCHSCREEN_ACK = 10000;

        /// <summary>
        /// Works out to 0x08000000 + 10000 (0x2710) = 0x08002710, the code passed to the base
        /// constructor.
        /// </summary>
        static UInt32 GET_TOUCHSCREEN_ACK = CMD_GET + CMD_TOUCHSCREEN_ACK;  
        #endregion
    }
}
