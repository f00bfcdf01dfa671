using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Class to represent a file transferred from an instrument
    /// </summary>
    public class MercuryFile : IMercuryFile
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="file"></param>
        public MercuryFile(IMercuryFile file)
        {
            // The copy holds its own byte list, so later changes to the source list are not seen
            // here; FileType and InstrumentCreated keep their defaults because only the name is
            // taken.
            Data = new List<byte>();
            DataCollectionList = new BlockingCollection<List<byte>>(new ConcurrentQueue<List<byte>>());

            // Reading file.Filename and file.Data throws NullReferenceException when file is null.
            Filename = file.Filename;
            Data.AddRange(file.Data);

            //Only used for streaming transfers
            AbandonData = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filename"></param>
        public MercuryFile(string filename)
        {
            // A file built from a name alone has no instrument, so the parameterless
            // GetMercuryRecord will throw when it builds the persistence constraints.
            Filename = filename;
            DataCollectionList = new BlockingCollection<List<byte>>(new ConcurrentQueue<List<byte>>());
            Data = new List<byte>();
        }

        /// <summary>
        /// A file of the instrument that has no name or type yet.
        /// </summary>
        public MercuryFile(IMercuryInstrument instrument)
        {
            _instrument = instrument;
            DataCollectionList = new BlockingCollection<List<byte>>(new ConcurrentQueue<List<byte>>());
            Data = new List<byte>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MercuryFile(IMercuryInstrument instrument, MercuryKnownFileType type)
            :
            this(type)
        {
            _instrument = instrument;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MercuryFile(IMercuryInstrument instrument, MercuryKnownFileType type, List<byte> data)
            :
            this(type)
        {
            _instrument = instrument;
            // The data is appended after the type constructor has created an empty Data list, so
            // the file starts with exactly these bytes.
            Data.AddRange(data);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MercuryFile(IMercuryInstrument instrument, MercuryKnownFileType type, CalroVex.Common.MercuryDeviceSupport.IInstrumentItemBinaryWritable instrumentItem)
            :
            this(type)
        {
            _instrument = instrument;
            // The item is serialized using the instrument's protocol version, so the same item can
            // give different bytes on different instruments.
            Data.AddRange(CalroVex.MercuryDeviceSupport.InstrumentItemBase.ToBinary(instrumentItem, instrument.InstrumentProtocolVersion));
        }

        /// <summary>
        /// Gets a filename given a type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetFilenameForType(MercuryKnownFileType type)
        {
            // Every known type must have a case here; a type with no case throws, which also makes
            // the MercuryFile(type) constructor throw.
            switch (type)
            {
                case MercuryKnownFileType.ProcedureData:
                    return "Procedure.dat";

                case MercuryKnownFileType.ProcedurePreamble:
                    return "UiBeginProcedure.dat";

                case MercuryKnownFileType.ProcedureEpilogue:
                    return "UiEndProcedure.dat";

                case MercuryKnownFileType.Settings:
                    return "Settings.dat";

                case MercuryKnownFileType.ReferenceTable:
                    return "Ref_Table.reftable";

                case MercuryKnownFileType.CalibrationSummaries:
                    return "Cal_Summary.calibrations";

                case MercuryKnownFileType.LastUsedAutoCalSeq:
                    return "LastUsedCalSequence.calseq";

                case MercuryKnownFileType.TrayConfiguration:
                    return "TrayConfiguration.thermaltray";

                case MercuryKnownFileType.MercuryLog0:
                    return "MercuryLog.0.txt";

                case MercuryKnownFileType.MercuryLog1:
                    return "MercuryLog.1.txt";

                case MercuryKnownFileType.MercuryLog2:
                    return "MercuryLog.2.txt";

                case MercuryKnownFileType.MercuryLog3:
                    return "MercuryLog.3.txt";

                case MercuryKnownFileType.MercuryLog4:
                    return "MercuryLog.4.txt";

                case MercuryKnownFileType.MercuryLog5:
                    return "MercuryLog.5.txt";

                case MercuryKnownFileType.MercuryLog6:
                    return "MercuryLog.6.txt";

                case MercuryKnownFileType.MercuryLog7:
                    return "MercuryLog.7.txt";

                case MercuryKnownFileType.MercuryLog8:
                    return "MercuryLog.8.txt";

                case MercuryKnownFileType.MercuryLog9:
                    return "MercuryLog.9.txt";

                case MercuryKnownFileType.TouchScreen0:
                    return "TOUCHSCREEN_COMMS_0.log";

                case MercuryKnownFileType.TouchScreen1:
                    return "TOUCHSCREEN_COMMS_1.log";

                case MercuryKnownFileType.TouchScreen2:
                    return "TOUCHSCREEN_COMMS_2.log";

                case MercuryKnownFileType.TouchScreen3:
                    return "TOUCHSCREEN_COMMS_3.log";

                case MercuryKnownFileType.CalibrationSets:
                    return "SaveCalSets.calibrations";

                case MercuryKnownFileType.DefaultCalibrations:
                    return "DefaultCalSet.calibrations";

                default:
                    throw new Exception("Unknown well known file!");
            }
        }

        /// <summary>
        /// Only the touch-screen and log files are reported as instrument-created; every other
        /// known type gives false.
        /// </summary>
        private static bool IsInstrumentCreatedForType(MercuryKnownFileType type)
        {
            if (type == MercuryKnownFileType.TouchScreen0 ||
                type == MercuryKnownFileType.TouchScreen1 ||
                type == MercuryKnownFileType.TouchScreen2 ||
                type == MercuryKnownFileType.TouchScreen3 ||
                type == MercuryKnownFileType.MercuryLog0 ||
                type == MercuryKnownFileType.MercuryLog1 ||
                type == MercuryKnownFileType.MercuryLog2 ||
                type == MercuryKnownFileType.MercuryLog3 ||
                type == MercuryKnownFileType.MercuryLog4 ||
                type == MercuryKnownFileType.MercuryLog5 ||
                type == MercuryKnownFileType.MercuryLog6 ||
                type == MercuryKnownFileType.MercuryLog7 ||
                type == MercuryKnownFileType.MercuryLog8 ||
                type == MercuryKnownFileType.MercuryLog9)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type"></param>
        public MercuryFile(MercuryKnownFileType type)
        {
            // GetFilenameForType runs first and throws for an unknown type before any collection
            // is allocated.
            FileType = type;
            Filename = GetFilenameForType(type);
            InstrumentCreated = IsInstrumentCreatedForType(type);
            Data = new List<byte>();
            DataCollectionList = new BlockingCollection<List<byte>>(new ConcurrentQueue<List<byte>>());
        }

        /// <summary>
        /// Gets or sets the filename
        /// </summary>
        public string Filename { get; private set; }

        /// <summary>
        /// Gets or sets the data
        /// </summary>
        public List<byte> Data { get; set; }


        /// <summary>
        /// Gets or sets the data collection list.  These lists will be filled with bytes as the file arrives
        /// and placed in a queue for processing by another thread
        /// </summary>
        public BlockingCollection<List<byte>> DataCollectionList { get; set; }

        /// <summary>
        /// Gets or sets the file type
        /// </summary>
        public MercuryKnownFileType FileType { get; private set; }

        /// <summary>
        /// Set only by the type constructor; it stays false for files built from a name or copied
        /// from another file.
        /// </summary>
        public bool InstrumentCreated { get; private set; }

        //used for MercuryEventArgPacket rate animation (not really progress)
        public int RunningSize { get; set; }

        /// <summary>
        /// File size to use for timeout calculations
        /// </summary>
        public int FileSize { get; set; }

        /// <summary>
        /// Set if the instrument does not have the file, but we don't want to do any more
        /// operations on the file such as a pdat save or a cdat save
        /// </summary>
        public bool AbandonData { get; set; }
        private IMercuryInstrument _instrument;

        /// <summary>
        /// Returns a Mercury Record from a specific offset in the file
        /// </summary>
        /// <param name="atOffset"></param>
        /// <returns></returns>
        public IMercuryRecord GetMercuryRecord(int atOffset)
        {
            // Random-access parse over Data. A record is a 4-byte ASCII tag, a 4-byte length in
            // machine byte order, then that many payload bytes. Any bad, unknown or truncated
            // record gives null rather than an exception.
            int length = 0;
            string tag = "";
            // Check to see if the file has the specified offset (MAY CHANGE LATER)
            List<string> tags = new List<string>() { "VER ", "DATA", "SGMT", "STAT", "GET ", "ACTN", "BLOB", "BEGN", "EVNT" };
            try
            {
                if (atOffset >= Data.Count)
                { return null; }

                IMercuryRecord record;
                List<byte> fullRecordHeader = new List<byte>();
                // GetRange throws when fewer than 4 bytes remain; the catch below turns that into
                // null.
                List<byte> tagBytes = Data.GetRange(atOffset, 4);
                ASCIIEncoding encoder = new ASCIIEncoding();
                tag = encoder.GetString(tagBytes.ToArray());
                // Tags are compared exactly, including the trailing space in "VER " and "GET ".
                if (tags.Where(entry => entry == tag).Count() < 1) //make sure at least one of these strings is found 
                { return null; }

                // The length counts only the payload. For example a length of 12 gives a
                // packetSize of 20 bytes, which a caller can add to atOffset to reach the next
                // record.
                length = BitConverter.ToInt32(Data.GetRange(atOffset + 4, 4).ToArray(), 0);
                int packetSize = length + 4 + 4;  //+4 for the tag, +4 for the length

                // A record whose payload runs past the end of Data is treated as not yet present
                // rather than cut short. A negative length passes this test but gets an empty
                // payload below.
                if (atOffset + 8 + length > Data.Count)
                { return null; }

                List<Byte> subPacket;
                if (length > 0)
                {
                    subPacket = Data.GetRange(atOffset + 8, length);                    //MUST do this before length gets updated for the next item
                }
                else
                {
                    subPacket = new List<Byte>();
                }
                // Header keeps the raw 8 header bytes so the record can be written back unchanged.
                fullRecordHeader.AddRange(tagBytes);
                fullRecordHeader.AddRange(Data.GetRange(atOffset + 4, 4));

                switch (tag)
                {
                    case "VER ":
                        record = new MercuryVersionRecord { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                    case "GET ":
                        record = new MercuryGetRecord { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                    case "DATA":
                        record = new MercuryDataRecord { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                    case "SGMT":
                        record = new MercurySgmtRecord(_instrument) { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                    case "STAT":
                        record = new MercuryStatRecord { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                    case "EVNT":
                        record = new MercuryEventRecord { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                    default:
                        record = new MercuryRecord { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                }
                return record;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Rather than using a full binary information reader this will simply check
        /// if the file has enough information
        /// </summary>
        /// <returns></returns>
        public IMercuryRecord GetMercuryRecord()
        {
            // Once a transfer is abandoned no more records are taken from the stream.
            if (AbandonData)
            { return null; }

            // Take keeps a cursor in fields, so only one reader at a time may pull bytes or
            // records would interleave.
            lock (this)
            // do not mis-use a lock, they are expensive to execute.
            {
                int length;

                string tag;
                IMercuryRecord record;
                List<byte> fullRecordHeader = new List<byte>();

                List<byte> tagBytes= new List<byte>();

                // read the tag..
                try
                {
                    // Running out of bytes here is the normal end of the stream and gives null.
                    // After the tag has been read, though, NoMoreBytesException from the length or
                    // payload reads is not caught and reaches the caller.
                    for (int i = 0; i < 4; ++i)
                    {
                        tagBytes.Add(Take());
                    }
                }
                catch (NoMoreBytesException)
                {// no issue..
                    return null;
                }

                ASCIIEncoding encoder = new ASCIIEncoding();
                tag = encoder.GetString(tagBytes.ToArray());
                // The result is not used, so a tag that is not printable ASCII is still parsed as
                // a record.
                IsAscii(tag);

                // read the length..
                var lengthBytes = new List<byte>();

                for (int i = 0; i < 4; ++i)
                {
                    lengthBytes.Add(Take());
                }

                // Unlike the offset overload, the tag is not checked against a known list, so any
                // tag produces a record.
                length = BitConverter.ToInt32(lengthBytes.ToArray(), 0);

                int packetSize = length + 4 + 4;  //+4 for the tag, +4 for the length

                fullRecordHeader.AddRange(tagBytes);
                fullRecordHeader.AddRange(lengthBytes);

                var subPacket = new List<Byte>();

                if (length > 0)
                {
                    for (int i = 0; i < length; ++i)
                    {
                        subPacket.Add(Take());
                    }
                }

                switch (tag)
                {
                    case "VER ":
                        record = new MercuryVersionRecord { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                    case "GET ":
                        record = new MercuryGetRecord { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                    case "DATA":
                        record = new MercuryDataRecord { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                    case "SGMT":
                        record = new MercurySgmtRecord(_instrument) { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                    case "STAT":
                        record = new MercuryStatRecord { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                    case "EVNT":
                        record = new MercuryEventRecord { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                    default:
                        record = new MercuryRecord { Tag = tag, Length = packetSize, Data = subPacket, Header = fullRecordHeader, };
                        break;
                }
                // This needs an instrument; files built without one throw a NullReferenceException
                // here.
                record.InstrumentItemPersistenceContraints = new CalroVex.Common.MercuryDeviceSupport.InstrumentItemPersistenceContraints(_instrument.CommonIDDVersion, _instrument.InstrumentProtocolVersion);
                return record;
            }
        }

        /// <summary>
        /// Returns true if the character is an ascii character
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private bool IsAscii(char c)
        {
            // Printable ASCII only: space (32) through '~' (126). Control characters and DEL (127)
            // count as non-ASCII.
            return (c >= 32 && c < 127);
        }

        /// <summary>
        /// Returns true if the string is all ascii
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private bool IsAscii(string s)
        {
            if (s == null)
            {
                return false;
            }
            foreach (char c in s)
            {
                if (!IsAscii(c))
                { return false; }
            }
            return true;
        }




        /// <summary>
        /// Blocks to read a byte at a time from the file object, since the next object to arrive is packaged
        /// as a list of bytes.
        /// </summary>
        private List<byte> _currentList = null;
        private int _currentIndex = 0;
        /// <summary>
        /// Blocks on the collection until a chunk arrives. InvalidOperationException from a
        /// collection that is completed and empty becomes NoMoreBytesException.
        /// </summary>
        private byte Take()
        {
            try
            {
                if (_currentList == null)
                {
                    _currentList = this.DataCollectionList.Take();
                }
            }
            catch(InvalidOperationException)
            {
                throw new NoMoreBytesException();
            }

            // An empty chunk in the queue would make this index throw ArgumentOutOfRangeException.
            byte theByte = _currentList[_currentIndex++];
            // The cursor is reset when a chunk is used up, so the next call takes the next queued
            // chunk.
            if (_currentIndex == _currentList.Count)
            {
                _currentIndex = 0;
                _currentList = null;
            }
            return theByte;
        }
    }
}
