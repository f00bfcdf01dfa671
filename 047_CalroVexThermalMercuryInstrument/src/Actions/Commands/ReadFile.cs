/*
 * Requests a block of a named file from the instrument and collects the returned bytes. The
 * command sends offset, move method, requested length and the null-terminated UTF-16 name. The
 * response takes the reader's stream contents as file data, appending them to Data. MoveMethodType
 * is also used by the write command for its move field.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using StaticCheck = CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    /// <summary>
    /// Reads a file
    /// NB: Firmware command
    /// </summary>
	public class MercuryReadFileCommand : CalroVex.MercuryDeviceSupport.MercuryCommand
	{
		/// <summary>
		/// Written as a uint in both the read and the write command.
		/// </summary>
		public enum MoveMethodType
		{
			FileBegin = 0,
			FileEnd = 2
		};

		public string Filename { get; set; }
		public int FileOffset { get; set; }
		public MoveMethodType MoveMethod { get; set; }
		public uint DataLengthRequested { get; set; }

		public MercuryReadFileCommand()
            : base((uint)MercuryCommandType.ReadFile, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentGet, "MercuryReadFileCommand")
        {
		}

		public MercuryReadFileCommand(string filename)
            : base((uint)MercuryCommandType.ReadFile, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentGet, "MercuryReadFileCommand")
        {
			this.Filename = filename;
		}

		/// <summary>
		/// Unlike the write command, no fixed 1 and no name length come before the name. For offset
		/// 0 from FileBegin asking 2048 bytes, the first twelve bytes are 0, 0 and 2048 as
		/// little-endian ints.
		/// </summary>
		public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
			char[] empty = { (char) 0 };
			writer.Write((int)FileOffset);
            writer.Write((uint)MoveMethod);

			writer.Write(DataLengthRequested);
			writer.Write(Encoding.Unicode.GetBytes(Filename));
			writer.Write(Encoding.Unicode.GetBytes(empty));
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			StaticCheck.CheckParameter.ForNull(o);
			MercuryReadFileCommand rhs = o as MercuryReadFileCommand;
			StaticCheck.CheckParameter.ForAsFailure(rhs);

			this.Filename = rhs.Filename;
			this.FileOffset  = rhs.FileOffset ;
			this.MoveMethod = rhs.MoveMethod;
			this.DataLengthRequested = rhs.DataLengthRequested;
		}

		public override object Clone()
		{
			MercuryReadFileCommand clone = new MercuryReadFileCommand();
			clone.CopyFrom(this);
			return clone;
		}

	}

    /// <summary>
    /// Read of a file response
    /// </summary>
	public class MercuryReadFileResponse : CalroVex.MercuryDeviceSupport.MercuryResponse
	{
        /// <summary>
        /// Largest record one read returns (MercuryDataFileReader: a max of 2048).
        /// </summary>
        public const uint MaxReadRecordSize = 2048;

        /// <summary>
        /// Sub-command id of the read file command.
        /// </summary>
        public const uint ReadFileSubCommandId = (uint)MercuryCommandType.ReadFile;

		public List<byte> Data { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
		public MercuryReadFileResponse()
			: base()
		{
			// Starting with an empty list lets ReadFromBinary and CopyFrom append without a null
			// check.
			this.Data = new List<byte>();
		}

        /// <summary>
        /// The data is the complete stream of the file
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
            // Primitive for now, expecting this all to fit in memory
            long numBytes = reader.BaseStream.Length;

            // The count is the whole stream length, not what remains, so if the reader has already
            // advanced, ReadBytes returns only the bytes left. Data is appended to, so reading
            // twice into one response joins both replies.
            this.Data.AddRange(reader.ReadBytes((int)numBytes));
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			StaticCheck.CheckParameter.ForNull(o);
			MercuryReadFileResponse rhs = o as MercuryReadFileResponse;
			StaticCheck.CheckParameter.ForAsFailure(rhs);

			// Clearing first makes CopyFrom replace the data rather than add to it, and the list
			// is copied, not shared.
			this.Data.Clear();
			this.Data.AddRange(rhs.Data);
		}

		public override object Clone()
		{
			MercuryReadFileResponse clone = new MercuryReadFileResponse();
			clone.CopyFrom(this);
			return clone;
		}
	}//MercuryReadFileResponse
}
