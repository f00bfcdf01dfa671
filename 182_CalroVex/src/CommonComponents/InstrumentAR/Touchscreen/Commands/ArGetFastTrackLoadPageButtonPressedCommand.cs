using System;
using CalroVex.MercuryDeviceSupport;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of CalroVex ArGetFastTrackLoadPageButtonPressedCommand. This class encompasses the functionality of issuing
    /// a get command to the instrument.
    /// </summary>
    public class ArGetFastTrackLoadPageButtonPressedCommand : MercuryCommand
    {
        #region Constructors
        /// <summary>
        /// Creates an ArGetFastTrackLoadPageButtonPressedCommand object.
        /// </summary>
        public ArGetFastTrackLoadPageButtonPressedCommand()
            : base(CMD_GET | CMD_FASTTRACK_LOAD_PAGE_BUTTON_PRESSED, InstrumentCommandType.Get, "ArGetFastTrackLoadPageButtonPressedCommand")
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            return ("ArGetFastTrackLoadPageButtonPressedCommand");
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            // Nothing but the base state is copied, since this class adds no fields.
            ArGetFastTrackLoadPageButtonPressedCommand clone = new ArGetFastTrackLoadPageButtonPressedCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
