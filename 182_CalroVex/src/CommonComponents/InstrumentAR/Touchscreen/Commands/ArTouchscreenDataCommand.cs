/*
 * Carries one raw block of bytes under code ACT_FILE_DATA, which is 0x08010000 | 10101 =
 * 0x08012775. WriteToBinary writes only that block and does not call base.WriteToBinary, so
 * nothing from the base comes before it. The bytes come either from the constructor argument or
 * from CopyFrom.
 */
using System;
using System.Linq;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArTouchscreenDataCommand : ArSetMercuryCommand
    {
        #region Constructor
        public ArTouchscreenDataCommand()
            : base(ACT_FILE_DATA, InstrumentCommandType.Set, "ArTouchscreenDataCommand")
        {
            _bytes = null;
        }

        /// <summary>
        /// The array is stored, not copied, so later changes the caller makes to it show up in what
        /// is written.
        /// </summary>
        public ArTouchscreenDataCommand(byte[] bytes)
            : base(ACT_FILE_DATA, InstrumentCommandType.Set, "ArTouchscreenDataCommand")
        {
            _bytes = bytes;
        }
        #endregion
        #region Overrides
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // A command built with the parameterless constructor holds a null array, and
            // BinaryWriter.Write throws ArgumentNullException on a null array.
            writer.Write(_bytes);
        }

        public override string ToString()
        {
            return "ArTouchscreenDataCommand ";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArTouchscreenDataCommand command = o as ArTouchscreenDataCommand;
            CheckParameter.ForAsFailure(command);
            // The clone shares its source's array.
            _bytes = command._bytes;
        }

        public override object Clone()
        {
            ArTouchscreenDataCommand clone = new ArTouchscreenDataCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

        #region Private Members
        private byte[] _bytes;
        static UInt32 CMD_ACT = 0x08010000;
        /// <summary>
        /// Bitwise OR below gives the same results as addition, because 10100 (0x2774), 10101 and
        /// 10102 do not touch the 0x00010000 bit. The results are start 0x08012774, data 0x08012775
        /// and end 0x08012776.
        /// </summary>
        static UInt32 CMD_PASSTHRU_START = 10100;                      // Start of block.. 
        static UInt32 CMD_FILE_START = CMD_PASSTHRU_START;          // The from file command/ data follows.
        static UInt32 CMD_FILE_DATA = 1 + CMD_PASSTHRU_START;
        static UInt32 CMD_FILE_END = 2 + CMD_PASSTHRU_START;
 
        static UInt32 ACT_FILE_START = CMD_ACT | CMD_FILE_START;
        static UInt32 ACT_FILE_DATA = CMD_ACT| CMD_FILE_DATA;
        static UInt32 ACT_FILE_END = CMD_ACT| CMD_FILE_END;

        #endregion
    }
}
