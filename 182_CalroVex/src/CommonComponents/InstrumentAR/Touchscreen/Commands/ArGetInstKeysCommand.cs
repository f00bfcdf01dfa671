using CalroVex.MercuryDeviceSupport;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of CalroVex ArGetInstKeysCommand. This class encompasses the functionality of issuing
    /// a get command to the instrument.
    /// </summary>
    public class ArGetInstKeysCommand : MercuryCommand
    {
        #region Constructors
        /// <summary>
        /// Creates an ArGetInstKeysCommand object.
        /// </summary>
        public ArGetInstKeysCommand()
            : base(CMD_GET | CMD_INSTRUMENT_KEYS, InstrumentCommandType.Get, "ArGetInstKeysCommand")
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            // This text is used for logging and display only; the command code comes from the
            // constructor.
            return ("ArGetInstKeysCommand");
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            // Nothing but the base state is copied, since this command has no fields of its own.
            ArGetInstKeysCommand clone = new ArGetInstKeysCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
