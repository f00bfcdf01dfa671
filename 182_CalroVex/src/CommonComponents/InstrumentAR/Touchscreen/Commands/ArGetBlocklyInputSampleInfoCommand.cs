using System;
using CalroVex.MercuryDeviceSupport;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of CalroVex ArGetBlocklyInputSampleInfoCommand. This class encompasses the functionality of issuing
    /// a get command to the instrument.
    /// </summary>
    public class ArGetBlocklyInputSampleInfoCommand : MercuryCommand
    {
        #region Constructors
        /// <summary>
        /// Creates an ArGetBlocklyInputSampleInfoCommand object.
        /// </summary>
        public ArGetBlocklyInputSampleInfoCommand()
            : base(CMD_GET | CMD_BLOCKLY_INPUT_SAMPLE_INFO, InstrumentCommandType.Get, "ArGetBlocklyInputSampleInfoCommand")
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            return ("ArGetBlocklyInputSampleInfoCommand");
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            // Nothing but the base state is copied, since this class adds no fields.
            ArGetBlocklyInputSampleInfoCommand clone = new ArGetBlocklyInputSampleInfoCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
