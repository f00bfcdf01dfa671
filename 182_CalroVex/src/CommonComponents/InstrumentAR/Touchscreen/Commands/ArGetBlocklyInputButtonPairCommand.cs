using System;
using CalroVex.MercuryDeviceSupport;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of CalroVex ArGetBlocklyInputButtonPairCommand. This class encompasses the functionality of issuing
    /// a get command to the instrument.
    /// </summary>
    public class ArGetBlocklyInputButtonPairCommand : MercuryCommand
    {
        #region Constructors
        /// <summary>
        /// Creates an ArGetBlocklyInputButtonPairCommand object.
        /// </summary>
        public ArGetBlocklyInputButtonPairCommand()
            : base(CMD_GET | CMD_BLOCKLY_INPUT_BUTTON_PAIR, InstrumentCommandType.Get, "ArGetBlocklyInputButtonPairCommand")
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            return ("ArGetBlocklyInputButtonPairCommand");
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            // Nothing but the base state is copied, since this class adds no fields.
            ArGetBlocklyInputButtonPairCommand clone = new ArGetBlocklyInputButtonPairCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
