using System;
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implements a message for starting the Touchscreen upgrade services
    /// </summary>
    public class ArTouchscreenStartUpgradeCommand : ArSetMercuryCommand
    {

        private int _fileid;
        private int _filelength;

        #region Constructors
        /// <summary>
        /// Creates an ArTouchscreenStartUpgradeCommand object.
        /// </summary>
        public ArTouchscreenStartUpgradeCommand()
            : base(ACT_FILE_START, InstrumentCommandType.Set,
                                        "ArTouchscreenStartUpgradeCommand")
        {
            // The parameterless form sends file id 0 and length 0.
            _fileid = 0;
            _filelength = 0;
        }

        /// <summary>
        /// Creates an ArTouchscreenStartUpgradeCommand object.
        /// </summary>
        public ArTouchscreenStartUpgradeCommand(int fileid, int filelength)
            : base(ACT_FILE_START, InstrumentCommandType.Set,
                                        "ArTouchscreenStartUpgradeCommand")
        {
            _fileid = fileid;
            _filelength = filelength;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Implementation of IInstrumentMessage interface method WriteToBinary.
        /// Writes the file id, the file length and the target file path.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer,
            int instrumentVersion)
        {
            // The base header is not written here; the payload starts directly with the file id
            // and then the file length, both Int32.
            writer.Write(_fileid);
            writer.Write(_filelength);

            // The target path is sent as ASCII bytes with no length prefix and no terminator, so
            // it must stay last in the message.
            byte[] msg = Encoding.ASCII.GetBytes("/home/pi/MercuryTouchscreen/MercuryTouchscreen.jar");
            writer.Write(msg);
        }

        /// <summary>
        /// Overriden Object ToString().
        /// </summary>
        public override string ToString()
        {
            return "ArTouchscreenStartUpgradeCommand ";
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// CopyFrom
        /// </summary>
        public override void CopyFrom(object o)
        {
            // _fileid and _filelength are copied along with the base fields.
            base.CopyFrom(o);
            CommonComponents.General.CheckParameter.ForNull(o, "o");
            ArTouchscreenStartUpgradeCommand rhs = o as ArTouchscreenStartUpgradeCommand;
            CommonComponents.General.CheckParameter.ForAsFailure(rhs, "rhs");
            _fileid = rhs._fileid;
            _filelength = rhs._filelength;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// Clone
        /// </summary>
        public override object Clone()
        {
            ArTouchscreenStartUpgradeCommand clone = new ArTouchscreenStartUpgradeCommand();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion

        #region Constants
        private static uint CMD_ACT = 0x8010000;

        // Passthru commands sent from HD to Mercury
        private static uint CMD_PASSTHRU_START = 10100;
        // Multiple object types using passthru commands
        private static uint CMD_FILE_START = CMD_PASSTHRU_START;     // start file load
        private static uint CMD_FILE_DATA = 1 + CMD_PASSTHRU_START; // file data element
        private static uint CMD_FILE_END = 2 + CMD_PASSTHRU_START;  // end of file

        #endregion

        #region Action Setup
        /// <summary>
        /// ACT_FILE_START is 0x8010000 | 10100, which is 0x8012774. This initialiser relies on
        /// CMD_ACT and CMD_FILE_START being declared above it, since static fields initialise in
        /// source order.
        /// </summary>
        private static uint ACT_FILE_START = CMD_ACT | CMD_FILE_START;
        private static uint ACT_FILE_DATA = CMD_ACT | CMD_FILE_DATA;
        private static uint ACT_FILE_END = CMD_ACT | CMD_FILE_END;
        #endregion

    }
}
