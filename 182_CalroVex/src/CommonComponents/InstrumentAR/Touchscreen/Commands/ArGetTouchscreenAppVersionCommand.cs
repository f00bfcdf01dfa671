using System;
using CalroVex.MercuryDeviceSupport;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of CalroVex ArGetTouchscreenAppVersionCommand. This class encompasses the functionality of issuing
    /// a get command to the instrument.
    /// </summary>
    public class ArGetTouchscreenAppVersionCommand : MercuryCommand
    {
        #region Constructors
        /// <summary>
        /// Creates an ArGetTouchscreenAppVersionCommand object.
        /// </summary>
        public ArGetTouchscreenAppVersionCommand()
            : base(CMD_GET | CMD_PASSTHRU_TOUCHSCREEN_APP_VERSION, InstrumentCommandType.Get, "ArGetTouchscreenVersionCommand")
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            return ("ArGetTouchscreenVersionCommand");
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            // Nothing but the base state is copied, since this class adds no fields.
            ArGetTouchscreenAppVersionCommand clone = new ArGetTouchscreenAppVersionCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
