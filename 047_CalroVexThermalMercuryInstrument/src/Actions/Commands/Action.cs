/*
 * Builds firmware command packets that either move the running procedure to its next segment or
 * write a file to the instrument. MercuryWriteFileCommand gets its file name in one of three ways:
 * given directly, taken from an IMercuryFile, or mapped from a known file type. Its content is
 * either raw bytes in Data or an IInstrumentItemBinaryWritable that is serialized at send time.
 * WriteToBinary lays out offset, move method, name and content in one fixed order. CopyFrom and
 * Clone make deep copies, so a cloned command can be changed without touching the source.
 */
using System.IO;
using StaticCheck = CalroVex.CommonComponents.General;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.MercuryDeviceSupport;
using System;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    /// <summary>
    /// Sends action to instrument to move to the next segment in a procedure
    /// NB: Firmware command
    /// </summary>
	public class MercuryGoToNextSegmentAction : CalroVex.MercuryDeviceSupport.MercuryCommand
	{
		/// <summary>
		/// Overrides no serialization, so the packet is whatever the base command writes for this
		/// id and set type.
		/// </summary>
		public MercuryGoToNextSegmentAction()
            : base((uint)MercuryCommandType.FwGoNextSegment, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentSet, "MercuryGoToNextSegmentAction")
		{ }

		public override object Clone()
		{
			MercuryGoToNextSegmentAction clone = new MercuryGoToNextSegmentAction();
			clone.CopyFrom(this);
			return clone;
		}
	}

    /// <summary>
    /// Writes a file
    /// NB: Firmware command
    /// </summary>
	public class MercuryWriteFileCommand : CalroVex.MercuryDeviceSupport.MercuryCommand
	{
		/// <summary>
		/// When this is set, WriteToBinary serializes it in place of Data, and Data is ignored.
		/// </summary>
		private IInstrumentItemBinaryWritable _instrumentItem;

		public List<byte> Data { get; set; }
		public string Filename { get; set; }
		public int FileOffset { get; set; }
		public MercuryReadFileCommand.MoveMethodType MoveMethod { get; set; }
		public uint DataLength { get; set; }


		public MercuryWriteFileCommand()
            : base((uint)MercuryCommandType.WriteFile, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentSet, "MercuryWriteFileCommand")
		{
		}

		/// <summary>
		/// Copies the bytes into a new list, so later changes to file.Data do not reach this
		/// command.
		/// </summary>
		public MercuryWriteFileCommand(IMercuryFile file)
            : base((uint)MercuryCommandType.WriteFile, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentSet, "MercuryWriteFileCommand")
		{
			this.Filename = file.Filename;
			this.Data = new List<byte>();
			this.Data.AddRange(file.Data);
		}

		public MercuryWriteFileCommand(string filename)
            : base((uint)MercuryCommandType.WriteFile, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentSet, "MercuryWriteFileCommand")
		{
			this.Filename = filename;
            this.Data = new List<byte>();
		}

		/// <summary>
		/// Leaves Data null, so instrumentItem must not be null by the time WriteToBinary runs.
		/// </summary>
		public MercuryWriteFileCommand(string filename, IInstrumentItemBinaryWritable instrumentItem)
            : base((uint)MercuryCommandType.WriteFile, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentSet, "MercuryWriteFileCommand")
		{
			this.Filename = filename;
			this._instrumentItem = instrumentItem;
		}

		public MercuryWriteFileCommand(Thermal.Mercury.InstrumentSupport.MercuryKnownFileType mercuryFileType, IInstrumentItemBinaryWritable instrumentItem)
            : base((uint)MercuryCommandType.WriteFile, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentSet, "MercuryWriteFileCommand")
		{
			// Maps each known type to its fixed instrument file name; any other value throws
			// before the item is stored.
			switch (mercuryFileType)
			{
				case Thermal.Mercury.InstrumentSupport.MercuryKnownFileType.Protocol:
					this.Filename = "Procedure.dat";
					break;
				case Thermal.Mercury.InstrumentSupport.MercuryKnownFileType.UiBeginProtocol:
					this.Filename = "UiBeginProcedure.dat";
					break;
				case Thermal.Mercury.InstrumentSupport.MercuryKnownFileType.UiEndProtocol:
					this.Filename = "UiEndProcedure.dat";
					break;
				case Thermal.Mercury.InstrumentSupport.MercuryKnownFileType.Settings:
					this.Filename = "Settings.dat";
					break;
				case Thermal.Mercury.InstrumentSupport.MercuryKnownFileType.TrayConfiguration:
					this.Filename = "TrayConfiguration.thermaltray";
					break;
				default:
					throw new Exception("Unknown well known file!");
			}

			this._instrumentItem = instrumentItem;
		}

		/// <summary>
		/// Payload order is int offset, uint move method, int 1, int name byte length, UTF-16 name,
		/// two zero bytes, int content length, then the content. The name length counts the
		/// terminator: "Settings.dat" has 12 chars, so 12 * 2 + 2 = 26 bytes.
		/// </summary>
		public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
			char[] empty = { (char)0 };
			writer.Write((int)FileOffset);
            writer.Write((uint)MoveMethod);


			writer.Write((int)1); // Output to the file
			writer.Write((int)(this.Filename.Count() * 2 + 2));
			writer.Write(Encoding.Unicode.GetBytes(Filename));
			writer.Write(Encoding.Unicode.GetBytes(empty));

            // The item goes into a scratch stream first because its length has to be sent before
            // its bytes.
            if (_instrumentItem != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (BinaryWriter newWriter = new BinaryWriter(ms))
                    {
                        _instrumentItem.WriteToBinary(newWriter, instrumentVersion);

                        int size = (int)ms.Length;
                        writer.Write((int)size);
                        // GetBuffer can return an array longer than the stream, so only the first
                        // Length bytes are copied out.
                        writer.Write(ms.GetBuffer(), 0, size);
                    }
                }
            }
            else
            {
                // With no item set, Data must be non-null or this line throws.
                writer.Write((int)Data.Count);
                writer.Write(Data.ToArray());
            }
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			StaticCheck.CheckParameter.ForNull(o);
			MercuryWriteFileCommand rhs = o as MercuryWriteFileCommand;
			StaticCheck.CheckParameter.ForAsFailure(rhs);

			this.Filename = rhs.Filename;
			this.FileOffset = rhs.FileOffset;
			this.MoveMethod = rhs.MoveMethod;
			this.DataLength = rhs.DataLength;
			this.Data = rhs.Data == null ? null : new List<byte>(rhs.Data);

			// The item is cast to ICloneable, so an item that does not implement it throws
			// InvalidCastException here.
			this._instrumentItem = rhs._instrumentItem == null ? null : (IInstrumentItemBinaryWritable)((ICloneable)rhs._instrumentItem).Clone();
		}

		public override object Clone()
		{
			MercuryWriteFileCommand clone = new MercuryWriteFileCommand();
			clone.CopyFrom(this);
			return clone;
		}
	}

    /// <summary>
    /// Has no members of its own beyond an empty constructor.
    /// </summary>
    public class MercuryFileWriter : IMercuryFileWriter
    {
        public MercuryFileWriter()
        { }
    }
}
