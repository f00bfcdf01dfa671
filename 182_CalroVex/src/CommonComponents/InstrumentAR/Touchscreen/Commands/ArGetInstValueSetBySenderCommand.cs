using System;
using CalroVex.MercuryDeviceSupport;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of CalroVex ArGetInstValueSetBySenderCommand. This class encompasses the functionality of issuing
    /// a get command to the instrument.
    /// </summary>
    public class ArGetInstValueSetBySenderCommand : MercuryCommand
    {
        #region Constructors
        /// <summary>
        /// Creates an ArGetInstValueSetBySenderCommand object.
        /// </summary>
        public ArGetInstValueSetBySenderCommand()
            : base(CMD_GET | CMD_INSTRUMENT_VALUE_SET_BY_SENDER, InstrumentCommandType.Get, "ArGetInstValueSetBySenderCommand")
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            return ("ArGetInstValueSetBySenderCommand");
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            ArGetInstValueSetBySenderCommand clone = new ArGetInstValueSetBySenderCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
