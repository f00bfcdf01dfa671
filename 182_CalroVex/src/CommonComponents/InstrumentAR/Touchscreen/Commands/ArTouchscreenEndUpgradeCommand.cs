/*
 * Sends two 32-bit integers, a file length and a checksum, under code ACT_FILE_END, which is
 * 0x08010000 + 10102 = 0x08012776. Like the data command, it writes only its own values and does
 * not call base.WriteToBinary. The parameterless constructor, which Clone uses, leaves both values
 * at 0 until CopyFrom fills them.
 */
using System;
using System.Linq;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArTouchscreenEndUpgradeCommand : ArSetMercuryCommand
    {
        
        #region Constructor

        public ArTouchscreenEndUpgradeCommand()
            : base(ACT_FILE_END, InstrumentCommandType.Set, "ArTouchscreenEndUpgradeCommand")
        {
        }

        /// <summary>
        /// Both values are stored exactly as given; this class neither computes nor checks the
        /// checksum.
        /// </summary>
        public ArTouchscreenEndUpgradeCommand(int filelength, int checksum)
            : base(ACT_FILE_END, InstrumentCommandType.Set, "ArTouchscreenEndUpgradeCommand")
        {
            _filelength = filelength;
            _checksum = checksum;
        }
        #endregion
        #region Overrides
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The output is 8 bytes in total: the length, then the checksum, each as a 4-byte
            // little-endian int, with nothing from the base written before them.
            writer.Write(_filelength);
            writer.Write(_checksum);
        }


        public override string ToString()
        {
            return "ArTouchscreenEndUpgradeCommand ";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArTouchscreenEndUpgradeCommand command = o as ArTouchscreenEndUpgradeCommand;
            CheckParameter.ForAsFailure(command);

            _filelength = command._filelength;
            _checksum = command._checksum;
        }

        public override object Clone()
        {
            ArTouchscreenEndUpgradeCommand clone = new ArTouchscreenEndUpgradeCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
        #region Private Members
        /// <summary>
        /// These repeat the values in ArTouchscreenDataCommand but combine with + instead of |.
        /// Since the low part stays below 0x10000, both give 0x08012776 for the end code.
        /// </summary>
        static UInt32 CMD_ACT = 0x08010000;
        static UInt32 CMD_PASSTHRU_START = 10100;                      // Start of block.. 
        static UInt32 CMD_FILE_START = CMD_PASSTHRU_START;          // The from file command/ data follows.
        static UInt32 CMD_FILE_DATA = 1 + CMD_PASSTHRU_START;
        static UInt32 CMD_FILE_END = 2 + CMD_PASSTHRU_START;

        /// <summary>
        /// Static initializers run in textual order, so ACT_FILE_END must come after CMD_FILE_END,
        /// which it reads.
        /// </summary>
        static UInt32 ACT_FILE_START = CMD_ACT + CMD_FILE_START;
        static UInt32 ACT_FILE_DATA = CMD_ACT + CMD_FILE_DATA;
        static UInt32 ACT_FILE_END = CMD_ACT + CMD_FILE_END;
        #endregion

        #region Private Members
        /// <summary>
        /// These stay 0 unless set by the two-argument constructor or by CopyFrom.
        /// </summary>
        private int _filelength;
        private int _checksum;
        #endregion
    }
}
