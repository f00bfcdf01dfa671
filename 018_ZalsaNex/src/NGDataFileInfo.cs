/*
 * Loads and describes a thermal experiment data file. It finds the instrument type and header size
 * in the file's leading text, or in the tagged binary layout of the Trios format. It then
 * deserializes the XML header into a type taken from an assembly chosen per instrument type, and
 * tracks the acquisition state. Because that header type is known only at run time, the accessors
 * read its fields by name through the reflection helpers at the end (GetObjectField,
 * CollectionGetItem), and most of them yield null or empty text until a LoadDataFile call has set
 * the header. SaveHeaderToFile writes the header text and keeps fsSave open for appending.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZalsaNex
{
    #region Data File Info class

    /// <summary>
    /// A new instance holds no header. The file-name constructor only records the path and length,
    /// so one of the LoadDataFile overloads must run before the header accessors return data.
    /// </summary>
    public class NGDataFileInfo
    {
        /// <summary>
        /// Typed as object because the header class is resolved by name from an instrument assembly
        /// at run time; null until a load succeeds and again after Clear.
        /// </summary>
        public object Header { get { return header; } }

        /// <summary>
        /// Builds a fresh list on every read by walking Procedure, then its Test field, then its
        /// Segments collection, item by item through reflection; with no procedure the list is
        /// empty.
        /// </summary>
        public CalroVex.XmlRpc.BaseInterface.TAList<object> MethodSegments
        {
            get
            {
                CalroVex.XmlRpc.BaseInterface.TAList<object> segments = new CalroVex.XmlRpc.BaseInterface.TAList<object>();

                if (Procedure == null)
                    return segments;

                object test = GetObjectField("Test", Procedure);
                // Debug.Assert only acts in debug builds. In a release build a null Test makes
                // GetObjectField return null, CollectionGetCount returns 0 for it, and the loop
                // yields an empty list.
                Debug.Assert(test != null);

                object collection = GetObjectField("Segments", test);
                Debug.Assert(collection != null);

                int cnt = CollectionGetCount(collection);

                for (int i = 0; i < cnt; ++i)
                    segments.Add(CollectionGetItem(collection, i));

                return segments;
            }
        }

        /// <summary>
        /// Each read rebuilds the whole segment list through reflection, so reading it inside a
        /// loop repeats that work every time.
        /// </summary>
        public int NumberOfMethodSegments { get { return MethodSegments.Count; } }

        // Return true if the instrument is neither receiving data nor is paused.
        public bool IsIdle
        {
            // Anything other than receiving or pause counts as idle, so the closed and rejected
            // states return true here as well.
            get
            { return (state != ReceivingState.receiving) && (state != ReceivingState.pause); }
        }

        public bool IsReceiving { get { return state == ReceivingState.receiving; } }

        public bool IsPause { get { return state == ReceivingState.pause; } }

        public bool IsClosed { get { return state == ReceivingState.closed; } }

        public bool IsRejected { get { return state == ReceivingState.rejected; } }

        /// <summary>
        /// Tests the stored header text, not the deserialized object. The native file load stores
        /// the text before deserializing it, so this can be true even when deserialization then
        /// throws.
        /// </summary>
        public bool IsHeaderReceived { get { return string.IsNullOrEmpty(dataHeader) == false; } }

        /// <summary>
        /// These accessors each read one named field of the runtime header by reflection; a header
        /// type that lacks the field makes InvokeMember throw rather than return null.
        /// </summary>
        public object Configuration
        {
            get { return header != null ? GetObjectField("ExperimentConfiguration", header) : null; }
        }

        public object Preferences
        {
            get { return header != null ? GetObjectField("ExperimentPreferences", header) : null; }
        }

        /// <summary>
        /// The as cast yields null when the field holds some other type, which HasMethodLog treats
        /// the same as having no log.
        /// </summary>
        public CalroVex.XmlRpc.BaseInterface.TAListSet<string> Log
        {
            get { return header != null ? GetObjectField("ExperimentLog", header) as CalroVex.XmlRpc.BaseInterface.TAListSet<string> : (CalroVex.XmlRpc.BaseInterface.TAListSet<string>)null; }
        }

        public object Procedure
        {
            get { return header != null ? GetObjectField("ExperimentProcedure", header) : null; }
        }

        public object SampleInfo
        {
            // Procedure is itself a reflection read, evaluated twice here and again by every
            // accessor built on it, such as Signals through TestInfo.
            get { return Procedure != null ? GetObjectField("SampleInfo", Procedure) : (object)null; }
        }

        public object TestInfo
        {
            get { return Procedure != null ? GetObjectField("TestInfo", Procedure) : (object)null; }
        }

        public object TestState
        {
            get { return Procedure != null ? GetObjectField("TestState", Procedure) : (object)null; }
        }

        public CalroVex.XmlRpc.BaseInterface.TAListSet<string> Signals
        {
            get { return TestInfo != null ? GetObjectField("SignalList", TestInfo) as CalroVex.XmlRpc.BaseInterface.TAListSet<string> : (CalroVex.XmlRpc.BaseInterface.TAListSet<string>)null; }
        }

        public CalroVex.XmlRpc.BaseInterface.TAListSet<string> BasicSignals
        {
            get
            {
                if (TestInfo == null)
                    return null;

                // A header type without a BasicSignalList field makes InvokeMember throw; catching
                // that returns null, which makes NumOfColumnsBasic zero instead of failing the
                // column count.
                try
                {
                    CalroVex.XmlRpc.BaseInterface.TAListSet<string> signals = GetObjectField("BasicSignalList", TestInfo) as CalroVex.XmlRpc.BaseInterface.TAListSet<string>;
                    return signals;
                }
                catch
                {
                    return null;
                }
            }
        }

        internal Dictionary<int, int> columnMap = new Dictionary<int, int>();

        // Total number of data points receive/saved.
        public int PtsReceived
        {
            // Starts at -1 and stays there until a full load divides the data bytes by the point
            // size; Clear sets it back to -1.
            get { return ptsReceived; }
            set { ptsReceived = value; }
        }

        public string ProcGuid
        {
            // Empty text when there is no procedure, but null when the id field exists and holds
            // something other than a string.
            get { return Procedure != null ? GetObjectField("id", Procedure) as string : ""; }
        }

        // The file positions for saved analysis and binary data (two bytes at the beginning of the data header
        // tells how large was the header.)
        public long AnalysisBlockPosition { get { return analysisBlockPosition; } }

        /// <summary>
        /// The value depends on the load path. Header-only native loads and the header-XML load
        /// leave headerSize + 2, and a full native load leaves the position just past the
        /// column-count byte; -1 is the value before any load and after Clear.
        /// </summary>
        public long BinaryDataPosition { get { return binaryDataPosition; } }

        public string FileState { get { return header != null ? GetObjectField("FileState", header) as string : ""; } }

        /// <summary>
        /// Set from the file size by the file-name constructor. A full load needs it to count
        /// points, since ptsReceived is (DataFileLength - BinaryDataPosition) divided by the point
        /// size.
        /// </summary>
        public long DataFileLength
        {
            get { return dataFileLength; }
            set { dataFileLength = value; }
        }

        // Experiment starting time
        public DateTime ExperimentStartTime
        {
            get
            {
                // No header check is needed: GetObjectField returns null for a null header, giving
                // DateTime.MinValue. A stamp not in the exact year-month-day, 24-hour time pattern
                // makes ParseExact throw FormatException.
                string dt = GetObjectField("ExperimentTimeStamp", header) as string;
                if (string.IsNullOrEmpty(dt) == false)
                    return DateTime.ParseExact(dt, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                return DateTime.MinValue;
            }
        }

        // save the native data file name
        public string DataFileName
        {
            get { return dataFileName; }
            set { dataFileName = value; }
        }

        public string ResulvedDataFileName { get; set; }

        public string DataHeader
        {
            get { return dataHeader; }

            // Setting the text does not deserialize it again; Header and every reflection accessor
            // keep the previously loaded object.
            set
            {
                if (string.IsNullOrEmpty(dataHeader))
                {
                    dataHeader = value;
                }
                else
                    dataHeader = value;
            }
        }

        public bool HasMethodLog
        {
            get
            {
                // Log is read by reflection twice; a Log whose items array is empty counts as no
                // log.
                return Log != null && Log.items.Length > 0;
            }
        }

        /// <summary>
        /// True only for a positive position; the initial -1 and the value restored by Clear both
        /// read as no saved analysis.
        /// </summary>
        public bool HasSavedAnalysis { get { return analysisBlockPosition > 0; } }

        public string InstrumentSerialNo
        {
            get
            {
                string instSN = "";

                if (header != null)
                    instSN = GetObjectField("InstrumentSerialNumber", header) as string;

                return instSN;
            }
        }

        public string InstrumentTypeString
        {
            get
            {
                if (header != null)
                {
                    string instType = GetObjectField("InstrumentModel", header) as string;

                    if (string.IsNullOrEmpty(instType) == false)
                    {
                        string instString = instType;

                        if (string.IsNullOrEmpty(instString) || string.Compare(instType, instString) == 0)
                        {
                            // A model with exactly three dot-separated parts becomes the first and
                            // third parts joined by a space, so A.B.C gives A C. Any other model
                            // text is returned unchanged, and a missing header or model gives
                            // empty text.
                            string[] parse = instType.Split('.');

                            if (parse.Length == 3)
                            {
                                instString = parse[0] + " " + parse[2];
                            }
                            else
                            {
                                instString = instType;
                            }
                        }

                        return instString;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// These are fixed answers: the class reports itself as an NG thermal file and never as a
        /// QS file, whatever was loaded.
        /// </summary>
        public bool IsNGFile
        {
            get { return true; }
        }

        public bool IsQSFile { get { return false; } }

        public bool IsThermalFile
        {
            get { return true; }
        }

        public string Language
        {
            get { return header != null ? GetObjectField("Locale", header) as string : ""; }
        }

        /// <summary>
        /// Counts the selected entries of the signal list, not all its items; a missing list counts
        /// as zero columns.
        /// </summary>
        public int NumOfColumnsAdvanced
        {
            get { return Signals != null ? Signals.selections.Length : 0; }
        }

        public int NumOfColumnsBasic
        {
            get { return BasicSignals != null ? BasicSignals.selections.Length : 0; }
        }

        /// <summary>
        /// This total is the byte SaveHeaderToFile writes after the header, and the value a full
        /// load requires the file's column byte to match; each column takes 4 bytes per data point.
        /// </summary>
        public int NumOfColumns
        {
            get { return NumOfColumnsBasic + NumOfColumnsAdvanced; }
        }

        public int NumOfDataPoints
        {
            get { return numOfDataPoints; }
            set { numOfDataPoints = value; }
        }

        public Dictionary<string, string> Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// Opened by SaveHeaderToFile at the end of the saved header so data can be appended; Clear
        /// and the next SaveHeaderToFile close it and set it to null.
        /// </summary>
        internal FileStream fsSave;
        bool isRunningFile = false;
        /// <summary>
        /// -1 marks a value not yet read. Clear restores -1 to the positions, the length and
        /// ptsReceived, but leaves numOfDataPoints and headerSize as they were.
        /// </summary>
        int numOfDataPoints = -1;
        int headerSize = -1;
        string dataHeader = "";
        long analysisBlockPosition = -1;
        long binaryDataPosition = -1;
        string dataFileName = "";
        long dataFileLength = -1;
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        internal int byteBlockSize = 0;
        internal long InstFileOffset = 0;
        /// <summary>
        /// Written by SetProcedureState from instrument status text, and by SetFileState from the
        /// header's FileState during a load; the Is* properties read it.
        /// </summary>
        ReceivingState state = ReceivingState.idle;
        int ptsReceived = -1;
        object header = null;
        bool headerSizeChanged = false;

        /// <summary>
        /// Taken from the HeaderBytes attribute during detection; -1 before any load and whenever
        /// the latest detection found no HeaderBytes.
        /// </summary>
        public int HeaderSize { get { return headerSize; } }

        public bool HeaderSizeChanged
        {
            get { return headerSizeChanged; }
            set { headerSizeChanged = value; }
        }

        /// <summary>
        /// Set by each file load and read by the full load to decide whether the column byte is
        /// read; the header-XML load does not change it.
        /// </summary>
        public bool IsTriosFormat { get; set; }

        public int ZoneNumber { get; set; }

        public bool IsResultsFileTriosFormat { get; set; }

        public bool FileUpdated { get; set; }

        public NGDataFileInfo() { }

        /// <summary>
        /// Throws FileNotFoundException for a missing path; otherwise it only records the full path
        /// and length, without reading the content.
        /// </summary>
        public NGDataFileInfo(string fileName)
        {
            if (File.Exists(fileName) == false)
                throw new FileNotFoundException();

            FileInfo fInfo = new FileInfo(fileName);
            // save both file names and the file length.
            dataFileLength = fInfo.Length;
            dataFileName = fInfo.FullName;
        }

        /// <summary>
        /// Reset at the start of each LoadDataFile call and set when that load fails. The file
        /// overload reports failure only through this flag, while the header-XML overload also
        /// rethrows.
        /// </summary>
        public bool LoadFailed { get; private set; } = false;

        /// <summary>
        /// An index outside the segment list, or an empty list, makes CollectionGetItem return null
        /// and yields a SegmentInfo with empty strings and null arguments. Id is read as a property
        /// and the rest as fields; Arguments becomes null unless it is a List&lt;object&gt;.
        /// </summary>
        public SegmentInfo GetMethodSegmentInfo(int index)
        {
            object method = CollectionGetItem(MethodSegments, index);
            if (method == null)
                return new SegmentInfo("", "", null, "");

            string id = GetObjectProperty("Id", method) as string;
            string type = GetObjectField("type", method) as string;
            string formatString = GetObjectField("FormatString", method) as string;
            List<object> args = GetObjectField("Arguments", method) as List<object>;

            return new SegmentInfo(id, type, args, formatString);
        }

        public void SaveHeaderToFile(string fileName)
        {
            // Any stream left by an earlier save is closed first, so the file can be deleted and
            // rewritten.
            if (fsSave != null)
            {
                fsSave.Close();
                fsSave = null;
            }

            if (File.Exists(fileName))
                File.Delete(fileName);

            // StreamWriter writes the header text as UTF-8, and closing it releases the file
            // before it is reopened below for the binary tail.
            TextWriter txtWriter = new StreamWriter(fileName);
            txtWriter.Write(dataHeader);
            txtWriter.Close();

            // Append the start flag and the number of columns.
            try
            {
                // FileShare.ReadWrite lets other readers open the file while fsSave stays open for
                // appending.
                fsSave = new FileStream(fileName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                if (fsSave != null)
                {
                    fsSave.Seek(0, SeekOrigin.End);
                    // The column count is cast to a byte, so it must stay below 256: 260 columns
                    // would be written as 4.
                    byte[] bom = { 0x0c, (byte)NumOfColumns };
                    fsSave.Write(bom, 0, 2);  // the start flag and the number of columns.
                    fsSave.Flush();
                }
            }
            catch (Exception ex)
            {
                // The failing stream is closed and the error is rethrown with the original as its
                // inner exception.
                if (fsSave != null)
                {
                    fsSave.Close();
                }
                throw new Exception("SaveHeaderToFile ", ex);
            }
        }

        /// <summary>
        /// The first three columns are skipped, and column i + 3 must equal the item picked by the
        /// i-th selection. With selections {2, 0}, columns[3] must match items[2] and columns[4]
        /// must match items[0]; any count mismatch fails at once.
        /// </summary>
        bool VerifySavedSignalNames(string[] columns, CalroVex.XmlRpc.BaseInterface.TAListSet<string> sigs)
        {
            if (columns.Length - 3 != sigs.selections.Length)
                return false;

            for (int i = 0; i < sigs.selections.Length; ++i)
            {
                if (columns[i + 3] != sigs.items[sigs.selections[i]])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Maps each supported instrument type to the procedure type of the same name; Undefined
        /// and any other value throw NotSupportedException.
        /// </summary>
        public ProcedureType GetProcedureType(InstrumentType instType)
        {
            switch (instType)
            {
                case InstrumentType.NGDSC:
                    return ProcedureType.NGDSC;
                case InstrumentType.NGDMA:
                    return ProcedureType.NGDMA;
                case InstrumentType.NGSDT:
                    return ProcedureType.NGSDT;
                case InstrumentType.NGTGA:
                    return ProcedureType.NGTGA;
                case InstrumentType.NGTMA:
                    return ProcedureType.NGTMA;
                default:
                    throw new NotSupportedException("The instrument type is not support.");
            }
        }

        void initializeHeaderInfo()
        {
            Debug.Assert(header != null);
        }

        /// <summary>
        /// Deserialize the data header object from its XML text.
        /// </summary>
        /// <param name="headerXml"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private object GetHeaderObjectFromHeaderXml(string headerXml, InstrumentType type, int headerSize)
        {
            Debug.Assert(string.IsNullOrEmpty(headerXml) == false);

            int tailPos = headerXml.Length - 1;

            if (headerXml[3] == '<') // for some reason there are 3 extra characters before the xml mark at the beginning.
            {
                headerXml = headerXml.Substring(3);
            }

            // The assembly is looked up by the enum name, such as NGDSC. A null entry returns
            // null; otherwise the header class is found by its full name in that assembly.
            Assembly asm = FileDiscover.InstrumentAssembly[type.ToString()];

            if (asm == null)
                return null;

            Type headerType = asm.GetType("CalroVex.ThermalGeneral.DataFileHeader");
            object h = DeserializeXmlStringToObject(headerType, headerXml, asm);

            return h;
        }

        /// <summary>
        /// Opens the file read-only but shared for writing, so a file still being written can be
        /// read. The stream is closed even when parsing throws, and a missing assembly yields null.
        /// </summary>
        private object GetHeaderObjectFromFile(string fileName, InstrumentType type, int headerSize)
        {
            object h = null;
            FileInfo fInfo = new FileInfo(fileName);
            FileStream fs = fInfo.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            try
            {
                Assembly asm = FileDiscover.InstrumentAssembly[type.ToString()];

                if (asm != null)
                    h = GetHeaderObjectFromFileStream(fs, type, headerSize, asm);
            }
            finally
            {
                fs.Close();
            }

            return h;
        }

        private object GetHeaderObjectFromFileStream(FileStream fs, InstrumentType type, int headerSize, Assembly asm)
        {
            // This local hides the IsTriosFormat property. When the caller supplies headerSize it
            // stays false, so the assignment below resets the property to false.
            bool IsTriosFormat = false;

            // Read the header size from the file when it is not given.
            if (headerSize < 0)
            {
                GetFileInstrumentType(fs, out headerSize, out IsTriosFormat);
                fs.Seek(0, SeekOrigin.Begin);
            }

            // A size larger than the file is rejected before it is used to size the read buffer.
            if (headerSize < 0 || headerSize > fs.Length)
                throw new FileLoadException("Cannot get header size from the data file.");

            this.IsTriosFormat = IsTriosFormat;

            byte[] strHeaderBuffer = new byte[headerSize + (IsTriosFormat ? 13 : 1)];    // The extra bytes are for 1. the 4-byte field in icon (Trios format),
                                                                                         // 2. end array indicator, 3. the extra byte in data header

            fs.Read(strHeaderBuffer, 0, strHeaderBuffer.Length);

            // strEnd is used as a byte count, not an end index. With headerSize 1000 and no
            // prefix, the buffer holds 1001 bytes and bytes 0 to 999 are decoded; with the
            // three-byte prefix the count drops to 997, decoding bytes 3 to 999. The Trios case
            // moves the start 12 further and cuts 12 from the count, so the last buffer byte is
            // never decoded.
            int strStart = 0;
            int strEnd = strHeaderBuffer.Length - 1;
            if (strHeaderBuffer[3] == '<')  // 3 extra characters before the xml mark at the beginning.
            {
                strStart = 3;
                strEnd -= 3;
            }

            if (IsTriosFormat)
            {
                strStart += 12;     // skip the next 12 bytes at the beginning
                strEnd -= 12;       // remove the 12 bytes from the end
            }

            // Removing the byte order mark (BOM) character.
            dataHeader = System.Text.Encoding.UTF8.GetString(strHeaderBuffer, strStart, strEnd);
            // The header field is set here as a side effect as well as returned, and is left
            // unchanged when the decoded text is empty.
            if (string.IsNullOrEmpty(dataHeader) == false)
            {
                // The XML header block is delimitered by an extra '\0' (NULL)
                Type headerType = asm.GetType("CalroVex.ThermalGeneral.DataFileHeader");
                header = DeserializeXmlStringToObject(headerType, dataHeader, asm);
            }

            return header;
        }

        /// <summary>
        /// Each recognized status sets the receiving state and mirrors it into the header's
        /// FileState text. Idle writes CLOSED just as Complete does, and the three setup-phase
        /// statuses all map to pause. Any other status throws NotImplementedException, leaving both
        /// untouched.
        /// </summary>
        public void SetProcedureState(string status)
        {
            if (status == "Common.Procedure.State.Complete")
            {
                state = ReceivingState.closed;
                if (header != null)
                    SetObjectField("FileState", header, new object[] { "CLOSED" });
            }
            else if (status == "Common.Procedure.State.Idle")
            {
                state = ReceivingState.idle;
                if (header != null)
                    SetObjectField("FileState", header, new object[] { "CLOSED" });
            }
            else if (status == "Common.Procedure.State.Incomplete")
            {
                state = ReceivingState.rejected;
                if (header != null)
                    SetObjectField("FileState", header, new object[] { "REJECT" });
            }
            else if ((status == "Common.Procedure.State.PreTest") ||
                     (status == "Common.Procedure.State.Setup") ||
                     (status == "Common.Procedure.State.PostTest"))
            {
                state = ReceivingState.pause;
                if (header != null)
                    SetObjectField("FileState", header, new object[] { "PAUSED" });
            }
            else if (status == "Common.Procedure.State.Test")
            {
                state = ReceivingState.receiving;
                if (header != null)
                    SetObjectField("FileState", header, new object[] { "ACTIVE" });
            }
            else
                throw new NotImplementedException("The status has not been implemented!");
        }

        /// <summary>
        /// Check whether a file is a thermal compatible data file.
        /// </summary>
        public static InstrumentType GetFileInstrumentType(string fileName, out int headerSize, out bool triosFormat)
        {
            // The out values start as -1, false and Undefined, so they keep those defaults when
            // the inner call finds nothing.
            triosFormat = false;
            InstrumentType fileType = InstrumentType.Undefined;
            headerSize = -1;

            try
            {
                // Only FieldAccessException is caught, so a missing or locked file throws to the
                // caller. The stream is closed even if the inner call throws.
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                try
                {
                    fileType = GetFileInstrumentType(fs, out headerSize, out triosFormat);
                }
                finally
                {
                    fs.Close();
                }
            }
            catch (FieldAccessException ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return fileType;
        }

        /// <summary>
        /// Reads up to the first 512 characters of the file and finds the instrument type and the header size
        /// from them. If the file is not in the native format, the header is read in the Trios format instead.
        /// </summary>
        public static InstrumentType GetFileInstrumentType(FileStream fs, out int headerSize, out bool triosFormat)
        {
            triosFormat = false;
            InstrumentType fileType = InstrumentType.Undefined;
            headerSize = -1;

            try
            {
                // Find the instrument type used to generate this data file.
                string strHeader = "";
                // The reader is not disposed, because disposing it would close fs, which
                // LoadDataFile keeps using. Its buffering can move fs past the first 512
                // characters, so callers seek back to the start before reading again.
                StreamReader txtReader = new StreamReader(fs);
                char[] header = new char[512];

                // ReadBlock stops early on a short file; the remaining slots stay '\0' and the
                // string is still 512 characters long.
                txtReader.ReadBlock(header, 0, 512);
                strHeader = new string(header);

                if (strHeader.IndexOf("CalroVex Thermal Experiment File") < 0)
                {
                    // The file may be a Thermal file in Trios format.
                    strHeader = GetXmlHeaderInTriosFormat(fs.Name);
                    // The Trios reader opens the file again by name, so the position of fs does
                    // not matter here. triosFormat is set only if the extracted XML names a known
                    // instrument.
                    fileType = GetFileInstrumentType(ref headerSize, strHeader);

                    if (fileType != InstrumentType.Undefined)
                        triosFormat = true;
                }
                else
                    fileType = GetFileInstrumentType(ref headerSize, strHeader);
            }
            catch (FieldAccessException ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return fileType;
        }

        #region Trios data file format

        /// <summary>
        /// Retrieve data header from a Trios format data file, in UTF-8 encoding.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetXmlHeaderInTriosFormat(string fileName)
        {
            // Opens its own read-only stream and disposes both it and the reader when done,
            // whether or not the parse throws.
            string xmlHeader = "";

            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader reader = new BinaryReader(fs))
                {
                    xmlHeader = GetXmlHeaderInTriosFormat(reader);
                }
            }

            return xmlHeader;
        }

        // BinaryReader reads data in little-endian.
        public static string GetXmlHeaderInTriosFormat(BinaryReader reader)
        {
            // Walks a fixed chain of elements, each a 2-byte tag, one byte and a 4-byte value. The
            // icon and one later block are skipped by their length values, and two boolean flags
            // must be true. Any tag mismatch or false flag returns empty text. A length pointing
            // past the end makes the next read throw EndOfStreamException.
            string header = "";
            UInt16 valueUInt16 = reader.ReadUInt16();               // Read the first 2-byte tag

            if (valueUInt16 != 0x2500)
                return header;

            byte valueByte = reader.ReadByte();                     // Read the next byte

            Int32 fileLength = reader.ReadInt32();                  // Read 4-byte length
            valueUInt16 = reader.ReadUInt16();                      // Read the next 2-byte tag

            if (valueUInt16 != 0x2508)
                return header;

            valueByte = reader.ReadByte();                          // Read the next byte

            Int32 iconLength = reader.ReadInt32();                  // Read next 4-byte length value
            reader.BaseStream.Position += iconLength;               // Skip the icon data
            reader.ReadInt16();                                     // Read next 2 bytes

            bool resultIcon = reader.ReadBoolean();                 // Read next byte which indicates if the next element follows

            if (resultIcon == false)
                return header;

            valueUInt16 = reader.ReadUInt16();                      // Read the next 2-byte tag
            if (valueUInt16 != 0x3001)
                return header;

            valueByte = reader.ReadByte();                          // Read the next byte

            Int32 formatVersion = reader.ReadInt32();               // Read 4-byte value
            valueUInt16 = reader.ReadUInt16();                      // Read the next 2-byte tag

            if (valueUInt16 != 0x2102)
                return header;

            valueByte = reader.ReadByte();                          // Read the next byte

            formatVersion = reader.ReadInt32();                     // Read 4-byte length of the next block
            reader.BaseStream.Position += formatVersion;            // Skip the block
            reader.ReadInt16();                                     // Read next 2 bytes

            bool resultXmlHeader = reader.ReadBoolean();            // Read the flag for the XML header
            if (resultXmlHeader)
            {
                Int32 dataLength = reader.ReadInt32();              // Read 4-byte length
                // Only a length that fits in the remaining bytes is read; a negative or too large
                // one returns empty text instead of allocating a buffer.
                if (dataLength < 0 || dataLength > reader.BaseStream.Length - reader.BaseStream.Position)
                    return header;

                Byte[] buffer = new byte[dataLength];
                reader.Read(buffer, 0, buffer.Length);

                header = new UTF8Encoding().GetString(buffer);
            }

            return header;
        }

        #endregion

        /// <summary>
        /// Find instrument type from a header string.
        /// </summary>
        /// <param name="headerXml">XML header of the data file.</param>
        /// <returns></returns>
        public InstrumentType GetInstrumentTypeFromHeaderXml(string headerXml, out int headerSize)
        {
            // Only the first 512 characters are scanned, as with files, so the marker,
            // InstrumentModel and HeaderBytes must appear within them; headerSize stays -1 if
            // HeaderBytes is absent.
            headerSize = -1;
            string strHeader = headerXml.Substring(0, Math.Min(512, headerXml.Length));
            return GetFileInstrumentType(ref headerSize, strHeader);
        }

        public static InstrumentType GetFileInstrumentType(ref int headerSize, string strHeader)
        {
            InstrumentType fileType = InstrumentType.Undefined;

            // A ThermalAnalysisFile always contains this string.
            if (strHeader.IndexOf("CalroVex Thermal Experiment File") < 0)
                return fileType;

            // The XML format may have "=" sign in two different ways:
            // 1) InstrumentModel="..."
            // 
            // 2) Locale = "..."

            strHeader = strHeader.Replace(" = ", "=");

            int pos;

            // Spaced forms such as Locale = "x" were collapsed just above, but only with exactly
            // one space on each side. pos > 0 requires the attribute not to start the text. The
            // Substring skips the attribute name and its opening quote and then cuts at the
            // closing quote; a model value cut off by the 512-character limit has no closing quote
            // and makes Substring throw.
            pos = strHeader.IndexOf("InstrumentModel=");
            if (pos > 0)
            {
                string instModel = strHeader.Substring(pos + "InstrumentModel=".Length + 1);
                int leftQuote = instModel.IndexOf("\"");
                instModel = instModel.Substring(0, leftQuote);

                // Matching is by prefix, so any text after the instrument name still maps. An
                // unrecognized model returns Undefined without reading HeaderBytes.
                if (instModel.StartsWith("Common.InstrumentType.DiscoveryDMA"))
                    fileType = InstrumentType.NGDMA;
                else if (instModel.StartsWith("Common.InstrumentType.DiscoveryDSC"))
                    fileType = InstrumentType.NGDSC;
                else if (instModel.StartsWith("Common.InstrumentType.DiscoverySDT"))
                    fileType = InstrumentType.NGSDT;
                else if (instModel.StartsWith("Common.InstrumentType.DiscoveryTGA"))
                    fileType = InstrumentType.NGTGA;
                else if (instModel.StartsWith("Common.InstrumentType.DiscoveryTMA"))
                    fileType = InstrumentType.NGTMA;
                else
                    return fileType;

                pos = strHeader.IndexOf("HeaderBytes=");
                if (pos > 0)
                {
                    instModel = strHeader.Substring(pos + "HeaderBytes=\"".Length);
                    leftQuote = instModel.IndexOf("\"");

                    if (leftQuote > 0)
                    {
                        instModel = instModel.Substring(0, leftQuote);
                        // HeaderBytes="2048" gives headerSize 2048. Non-digit text makes
                        // Convert.ToInt32 throw FormatException, and a missing closing quote
                        // leaves headerSize unchanged.
                        headerSize = Convert.ToInt32(instModel);
                    }
                }
            }

            return fileType;
        }

        /// <summary>
        /// Returns the instance to its unloaded state, including the file name and length set by
        /// the constructor, and closes any open save stream; headerSize, numOfDataPoints,
        /// IsTriosFormat and LoadFailed keep their values.
        /// </summary>
        public void Clear()
        {
            dataHeader = "";
            analysisBlockPosition = -1;
            binaryDataPosition = -1;
            dataFileName = "";
            dataFileLength = -1;
            parameters.Clear();
            state = ReceivingState.idle;
            ptsReceived = -1;
            header = null;

            if (fsSave != null)
            {
                fsSave.Close();
                fsSave = null;
            }
        }

        /// <summary>
        /// Maps the header's FileState text back to the receiving state, the reverse of
        /// SetProcedureState: CLOSED, ACTIVE and PAUSED set closed, receiving and pause.
        /// Unrecognized text throws InvalidDataException, which fails the load that called it.
        /// </summary>
        private void SetFileState(string fileState)
        {
            if (fileState == "CLOSED")
                state = ReceivingState.closed;
            else if (fileState == "ACTIVE")
            {
                state = ReceivingState.receiving;
            }
            else if (fileState == "PAUSED")
                state = ReceivingState.pause;
            else if (FileState == "REJECT")
                state = ReceivingState.rejected;
            else
                throw new InvalidDataException("Unrecognized file state.");
        }

        public void LoadDataFile(string headerXml)
        {
            LoadFailed = false;
            // A previous header is cleared first, which also wipes the file name and length
            // recorded by the constructor.
            if (header != null)
                Clear();

            // An empty string fails quietly. A null string passes this check and then throws in
            // GetInstrumentTypeFromHeaderXml, and the catch below rethrows that exception.
            if (headerXml == "")
            {
                LoadFailed = true;
                return;
            }

            try
            {
                InstrumentType type = GetInstrumentTypeFromHeaderXml(headerXml, out headerSize);

                if (type == InstrumentType.Undefined)
                    throw new InvalidDataException("Unsupported data file type");

                // The binary data is taken to start after the header and the two bytes
                // SaveHeaderToFile appends: HeaderBytes 2048 gives 2050.
                binaryDataPosition = headerSize + 2;

                header = GetHeaderObjectFromHeaderXml(headerXml, type, headerSize);
                dataHeader = headerXml;

                string fileState = GetObjectField("FileState", header) as string;
                SetFileState(fileState);

                LoadFailed = false;
            }
            catch (Exception)
            {
                LoadFailed = true;
                throw;
            }
        }

        /// <summary>
        /// Reads and verifies the data file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="headerOnly"></param>
        public void LoadDataFile(string fileName, bool headerOnly)
        {
            // Unlike the header-XML overload, failures here set LoadFailed and return rather than
            // throw, with the reason only written to Trace or stopped by a debug assert.
            LoadFailed = false;

            try
            {
                // File.Open never returns null, so the check below never triggers.
                FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                if (fs == null)
                    throw new IOException(string.Format("Cannot open file [{0}]", fileName));

                try
                {
                    bool triosFormat = false;
                    InstrumentType type = GetFileInstrumentType(fs, out headerSize, out triosFormat);
                    if (type == InstrumentType.Undefined)
                        throw new InvalidDataException("Unsupported data file type");

                    IsTriosFormat = triosFormat;

                    // If the assembly lookup yields null, the next line throws and the catch below
                    // fails the load.
                    Assembly asm = FileDiscover.InstrumentAssembly[type.ToString()];

                    Type headerType = asm.GetType("CalroVex.ThermalGeneral.DataFileHeader");


                    if (triosFormat == false)
                    {
                        // The Thermal NG series format.
                        binaryDataPosition = headerSize;
                        // Detection moved fs, so it is rewound before the header is read;
                        // headerSize is passed in so it is not detected a second time.
                        fs.Seek(0, SeekOrigin.Begin);
                        header = GetHeaderObjectFromFileStream(fs, type, headerSize, asm);
                    }
                    else
                    {
                        // The Trios format.
                        dataHeader = GetXmlHeaderInTriosFormat(fs.Name);
                        // The Trios header is read again through its own stream by file name.
                        // Empty text ends the load early, with the header left as it was.
                        if (string.IsNullOrEmpty(dataHeader))
                        {
                            fs.Close();
                            return;
                        }

                        header = DeserializeXmlStringToObject(headerType, dataHeader, asm);
                    }


                    // The header's FileState sets the receiving state; an unrecognized value
                    // throws into the catch and fails the load.
                    string fileState = GetObjectField("FileState", header) as string;
                    SetFileState(fileState);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                    LoadFailed = true;
                    fs.Close();
                    return;
                }

                // A Trios format file keeps its header in tagged blocks, with no known offset for
                // the column byte read below, so only its header is loaded, as with headerOnly.
                if (headerOnly || IsTriosFormat)
                {
                    fs.Close();
                    // In this branch a native file's binaryDataPosition ends at headerSize + 2. The
                    // full load below reads the column byte itself instead.
                    binaryDataPosition += 2;  // data starts after the two bytes after the
                                              // header, the first byte is the BOM symbol and
                                              // the second one is the starting flag (0x0c).
                    return;
                }
                else
                {
                    BinaryReader reader = new BinaryReader(fs);
                    // The column-count byte sits one past the header size, right after the flag
                    // byte, matching the two bytes SaveHeaderToFile appends after the header text.
                    reader.BaseStream.Position = binaryDataPosition + 1;

                    int numOfColumn = reader.ReadByte();

                    // If ASCII format, the next byte is the number of columns.
                    if (numOfColumn == 0x0a)
                    {
                        // Skip the carriage return 0x0d.
                        reader.BaseStream.Position += 1;

                        numOfColumn = reader.ReadByte();
                    }

                    // A count that differs from the header's selected signals fails the load;
                    // closing the reader also closes fs.
                    if (numOfColumn != NumOfColumns)
                    {
                        LoadFailed = true;
                        reader.Close();
                        return;
                    }

                    // Data starts right after the column byte. With headerSize 2048 that is 2050,
                    // and five columns make 20-byte points, so a 4050-byte file holds 100 points.
                    binaryDataPosition = reader.BaseStream.Position;
                    // With zero columns and a matching zero byte, the division below throws, and
                    // the outer catch marks the load failed.
                    int bytes = (int)(NumOfColumns * 4);    // 4 bytes for each signal
                    ptsReceived = (int)(dataFileLength - binaryDataPosition) / bytes;
                    numOfDataPoints = ptsReceived;

                    // check the validity of the file structure
                    if ((dataFileLength - binaryDataPosition) % bytes != 0)
                    {
                        // The point counts above are already stored when a partial trailing point
                        // fails the check here.
                        LoadFailed = true;
                        reader.Close();
                        return;
                    }

                    if (isRunningFile)
                    {
                        binaryDataPosition = dataFileLength;
                    }

                    reader.Close();
                    fs.Close();
                }
            }
            catch (Exception)
            {
                // Debug.Assert(false) stops only debug builds; release builds just mark the load
                // failed.
                System.Diagnostics.Debug.Assert(false);
                LoadFailed = true;
            }
        }

        public Dictionary<string, string> LoadDataFileHeader(string fileName)
        {
            return parameters;
        }

        /// <summary>
        /// Shortcut for callers that need only the type and format; the header size is discarded.
        /// </summary>
        public static InstrumentType GetFileInstrumentType(string fileName, out bool isTriosFormat)
        {
            int headerSize;
            return GetFileInstrumentType(fileName, out headerSize, out isTriosFormat);
        }

        /// <summary>
        /// Works on any object with a public Count getter by invoking get_Count. A null collection
        /// counts as zero, and an object without that getter throws ArgumentException.
        /// </summary>
        public static int CollectionGetCount(object collection)
        {
            if (collection == null)
                return 0;

            Type collectType = collection.GetType();
            MethodInfo mi = collectType.GetMethod("get_Count");
            if (mi == null)
                throw new ArgumentException("The object " + collection.GetType().Name + " is not a .NET collection class.", "collection");

            return (int)mi.Invoke(collection, new object[] { });
        }

        /// <summary>
        /// Invokes a method named Add with one argument, and a null collection is ignored. A type
        /// with several Add overloads makes GetMethod throw AmbiguousMatchException.
        /// </summary>
        public void CollectionAddItem(object collection, object value)
        {
            if (collection == null)
                return;

            MethodInfo mi = collection.GetType().GetMethod("Add");
            if (mi == null)
                throw new ArgumentException("The object " + collection.GetType().Name + " is not a .NET collection class.", "collection");

            mi.Invoke(collection, new object[] { value });
        }

        /// <summary>
        /// Returns null instead of throwing for a null or empty collection and for an index outside
        /// 0 to Count - 1: index 3 of a three-item list gives null. Count is read twice through
        /// reflection.
        /// </summary>
        public static object CollectionGetItem(object collection, int index)
        {
            if (collection == null || CollectionGetCount(collection) == 0)
                return null;

            MethodInfo mi = collection.GetType().GetMethod("get_Item");
            if (mi == null)
                throw new ArgumentException("The object " + collection.GetType().Name + " is not a .NET collection class.", "collection");

            if (index >= CollectionGetCount(collection) || index < 0)
                return null;

            object o = mi.Invoke(collection, new object[] { index });

            return o;
        }

        /// <summary>
        /// These wrappers all route through InvokeBase, which returns null for a null object
        /// instead of throwing.
        /// </summary>
        public static object GetObjectProperty(string propertyName, object obj)
        {
            return InvokeBase(obj, propertyName, BindingFlags.GetProperty, new object[] { });
        }

        public static void SetObjectProperty(string propertyName, object obj, object[] arguments)
        {
            InvokeBase(obj, propertyName, BindingFlags.SetProperty, arguments);
        }

        public static object GetObjectField(string fieldName, object obj)
        {
            return InvokeBase(obj, fieldName, BindingFlags.GetField, new object[] { });
        }

        /// <summary>
        /// Lets the caller pass its own flags, which must still include one of the five access
        /// kinds InvokeBase checks.
        /// </summary>
        public static object GetObjectField(string fieldName, object obj, BindingFlags flags)
        {
            return InvokeBase(obj, fieldName, flags, new object[] { });
        }

        /// <summary>
        /// SetField takes the new value as the single element of arguments, as SetProcedureState
        /// does for FileState.
        /// </summary>
        public static void SetObjectField(string fieldName, object obj, object[] arguments)
        {
            InvokeBase(obj, fieldName, BindingFlags.SetField, arguments);
        }

        /// <summary>
        /// Invokes the named method with the given arguments and returns its result, or null for a
        /// null object.
        /// </summary>
        public static object CallObjectMethod(string methodName, object obj, object[] arguments)
        {
            if (obj == null)
                return null;

            return InvokeBase(obj, methodName, BindingFlags.InvokeMethod, arguments);
        }

        /// <summary>
        /// The checks pick the first of InvokeMethod, GetProperty, SetProperty, GetField and
        /// SetField found in flags, and every branch makes the same InvokeMember call. Flags with
        /// none of them throw NotImplementedException, and a member missing from the object's type
        /// makes InvokeMember throw.
        /// </summary>
        private static object InvokeBase(object obj, string name, BindingFlags flags, object[] arguments)
        {
            if (obj == null)
                return null;

            if ((flags & BindingFlags.InvokeMethod) == BindingFlags.InvokeMethod)
                return obj.GetType().InvokeMember(name, flags, null, obj, arguments);
            else if ((flags & BindingFlags.GetProperty) == BindingFlags.GetProperty)
                return obj.GetType().InvokeMember(name, flags, null, obj, arguments);
            else if ((flags & BindingFlags.SetProperty) == BindingFlags.SetProperty)
                return obj.GetType().InvokeMember(name, flags, null, obj, arguments);
            else if ((flags & BindingFlags.GetField) == BindingFlags.GetField)
                return obj.GetType().InvokeMember(name, flags, null, obj, arguments);
            else if ((flags & BindingFlags.SetField) == BindingFlags.SetField)
                return obj.GetType().InvokeMember(name, flags, null, obj, arguments);
            else
                throw new NotImplementedException("The binding type does not support");
        }

        /// <summary>
        /// Encodes the text as UTF-8 and deserializes it with a serializer built for the given type
        /// on every call. Malformed XML, or a root element that does not match, makes Deserialize
        /// throw InvalidOperationException.
        /// </summary>
        public static object DeserializeXmlStringToObject(Type type, string xmlTobeDeserialized, Assembly asm)
        {
            Debug.Assert(type != null && string.IsNullOrEmpty(xmlTobeDeserialized) == false);

            object obj = null;
            XmlSerializer serializer = new XmlSerializer(type);
            MemoryStream stream = new MemoryStream(new UTF8Encoding().GetBytes(xmlTobeDeserialized));
            obj = serializer.Deserialize(stream);

            return obj;
        }
    }

    #endregion
}
