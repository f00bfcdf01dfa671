using System;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of ArGetMercuryResponse for getting Blockly "Input" block sample information from the instrument.
    /// </summary>
    public class ArGetBlocklyInputSampleInfoResponse : ArGetMercuryResponse
    {
        #region Public Properties
        /// <summary>
        /// Active text for the block.
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// Text to be displayed for the block.
        /// </summary>
        public string SampleName { get; set; }

        /// <summary>
        /// Text to be displayed for the block.
        /// </summary>
        public string Operator { get; set; }

        /// <summary>
        /// Text to be displayed for the block.
        /// </summary>
        public string Project { get; set; }

        /// <summary>
        /// Text to be displayed for the block.
        /// </summary>
        public string Notes { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Implementation of IInstrumentMessage interface method ReadFromBinary.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // State comes first, followed by four length-prefixed UTF-8 strings.
            State = reader.ReadInt32();

            SampleName = ReadUtf8String(reader);

            // This reads operator second, while the setter writes project second. The two fields
            // land in each other's places unless the instrument orders them differently.
            Operator = ReadUtf8String(reader);

            Project = ReadUtf8String(reader);

            Notes = ReadUtf8String(reader);

        }

        /// <summary>
        /// Reads an Int32 byte count, then that many bytes decoded as UTF-8. A zero count gives an
        /// empty string.
        /// </summary>
        private static string ReadUtf8String(BinaryReader reader)
        {
            int strLength = reader.ReadInt32();
            // A negative or oversized length is rejected before allocating; on non-seekable
            // streams only the sign is checked.
            if (strLength < 0 || (reader.BaseStream.CanSeek &&
                strLength > reader.BaseStream.Length - reader.BaseStream.Position))
            {
                throw new InvalidDataException("String length is outside the message data.");
            }
            // ReadBytes can return fewer bytes if the stream ends early; no error is raised in
            // that case.
            byte[] strB = reader.ReadBytes(strLength);
            return Encoding.UTF8.GetString(strB);
        }

        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            return State.ToString();
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method CopyFrom.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "o");
            ArGetBlocklyInputSampleInfoResponse rhs = o as ArGetBlocklyInputSampleInfoResponse;
            CheckParameter.ForAsFailure(rhs, "rhs");
            State = rhs.State;
            SampleName = rhs.SampleName;
            Operator = rhs.Operator;
            Notes = rhs.Notes;
            Project = rhs.Project;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            ArGetBlocklyInputSampleInfoResponse clone = new ArGetBlocklyInputSampleInfoResponse();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
