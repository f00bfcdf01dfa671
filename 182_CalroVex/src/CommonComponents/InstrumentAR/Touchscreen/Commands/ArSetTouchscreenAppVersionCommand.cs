using System;
using System.IO;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.MercuryDeviceSupport;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of ArSetTouchscreenAppVersionCommand for writing TouchscreenAppVersion information to the Instrument.
    /// </summary>
    public class ArSetTouchscreenAppVersionCommand : ArSetMercuryCommand
    {
        #region Constructors
        /// <summary>
        /// Creates an ArSetTouchscreenAppVersionCommand object.
        /// </summary>
        public ArSetTouchscreenAppVersionCommand()
            : base(CMD_ACT | CMD_PASSTHRU_TOUCHSCREEN_APP_VERSION, InstrumentCommandType.Set, "ArQueryTouchscreenVersionCommand")
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Implementation of IInstrumentMessage interface method WriteToBinary().
        /// Writes ArSetTouchscreenAppVersionCommand to a binary stream.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Only the base header is written; this setter carries no payload.
            base.WriteToBinary(writer, instrumentVersion);
        }

        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            // This returns the same text as the name passed to the base, which differs from the
            // class name.
            return "ArQueryTouchscreenVersionCommand";
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// CopyFrom
        /// </summary>
        public override void CopyFrom(object o)
        {
            // No fields beyond the base are copied.
            base.CopyFrom(o);
            General.CheckParameter.ForNull(o, "o");
            ArSetTouchscreenAppVersionCommand rhs = o as ArSetTouchscreenAppVersionCommand;
            General.CheckParameter.ForAsFailure(rhs, "rhs");
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// Clone
        /// </summary>
        public override object Clone()
        {
            ArSetTouchscreenAppVersionCommand clone = new ArSetTouchscreenAppVersionCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
