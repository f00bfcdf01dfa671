/*
 * Holds the parsed header of a thermal experiment data file and the state needed to read its
 * binary rows or follow a run that is still writing to it. A load starts from a file path or from
 * header XML. The instrument type and header byte count are sniffed from the first 512 characters,
 * the XML is deserialized into an instrument-specific header object, and that object's FileState
 * sets the receiving state. Most properties then read named fields from the header object through
 * iiAccessor, so they return null, empty or default values until a load succeeds. A live run is
 * followed by one process-wide receiver thread kept in static fields: GetRunData starts it and
 * StopLiveThread ends it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;

using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc;

using CalroVex.CommonComponents.Variables;

using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// This class represents the data file info - data only - 
    /// </summary>
    public class NGDataFileInfo : IThermalDataFile
    {
        #region private data
        /// <summary>
        /// Process-wide: every instance shares this one live-data thread. GetRunData on one
        /// instance replaces a thread that another instance started, and StopLiveThread on any
        /// instance signals it.
        /// </summary>
        private static Thread lvThread;
        /// <summary>
        /// Also static. Each constructor that takes an accessor replaces it, and GetRunData starts
        /// its thread from whichever receiver was built last.
        /// </summary>
        private static LiveDataReceiver dataReceiver;
        /// <summary>
        /// Write stream left open after GetRunData or SaveHeaderToFile so that later rows can be
        /// appended at the end of the file. Clear closes it and sets it to null.
        /// </summary>
        internal FileStream fsSave;
        /// <summary>
        /// Only ever increases, so each new receiver thread gets a distinct numbered name.
        /// </summary>
        private static int liveThreadCount;

        private readonly iiAccessor accessor;

        /// <summary>
        /// Null until a load succeeds; nearly every property below checks it first and falls back
        /// to null, an empty string or a default value.
        /// </summary>
        private object header; // it may be ExperimentRoot or DataFileHeader

        /// <summary>
        /// Raw header XML text. An empty value means no header has been received, and in that case
        /// Version reports "0".
        /// </summary>
        private string dataHeader = "";
        /// <summary>
        /// -1 means no saved analysis block; HasSavedAnalysis tests for a positive value.
        /// </summary>
        private long analysisBlockPosition = -1;
        /// <summary>
        /// Byte offset where binary rows begin. In the older layout it is the header size plus two
        /// marker bytes, and for a running file it is moved to the current end of the file. It
        /// stays -1 until known.
        /// </summary>
        private long binaryDataPosition = -1;
        /// <summary>
        /// Full path of the loaded file. It is compared with the live file's name to decide whether
        /// this is the running file.
        /// </summary>
        private string dataFileName =""; 
        private string _fileName; 
        private long dataFileLength = -1;
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();
        /// <summary>
        /// Changed by SetProcedureState during a run and by SetFileState when a header is loaded;
        /// the Is* properties read it.
        /// </summary>
        private ReceivingState state = ReceivingState.idle;
        /// <summary>
        /// -1 until LoadDataFile counts the rows of the binary section.
        /// </summary>
        private int ptsReceived = -1;
        
        #endregion private data

        #region internal data
        internal ValueSettings[] unitsSettings;
        internal IVariableDisplay[] variables;

        internal Dictionary<int, int> columnMap = new Dictionary<int, int>();
        internal int byteBlockSize = 0;
        internal long InstFileOffset = 0;

        #endregion internal data

        #region public properties
        [Localizable(false)]
        public string Version 
        { 
            // Takes the text between the first pair of quotes after HeaderVersion = ; a header
            // holding HeaderVersion = "1.0" gives 1.0. It returns "0" when no header text is
            // stored or the key is absent.
            get
            {
                string ver = "0";
                if (!String.IsNullOrEmpty(this.dataHeader))
                {
                    int i1 = this.dataHeader.IndexOf("HeaderVersion = ", StringComparison.Ordinal);
                    if (i1 >= 0)
                    {
                        int i2 = this.dataHeader.IndexOf("\"",i1, StringComparison.Ordinal);
                        int i3 = this.dataHeader.IndexOf("\"",i2 + 1, StringComparison.Ordinal);
                        if (i3 >= 0)
                        {
                            ver = this.dataHeader.Substring(i2 + 1, i3 - i2 - 1);
                        }
                    }
                }
                return ver;
            }
        }

        public string InstrumentSerialNo
        {
            // Empty when no header is loaded; otherwise the InstrumentSerialNumber field, which
            // comes back null if that field is not a string.
            get
            {
                string ret = string.Empty;
				if (this.header != null)
					ret = iiAccessor.GetObjectField("InstrumentSerialNumber", this.header) as string;
                return ret;
            }
        }

        /// <summary>
        /// Set while a header is read from a file stream or file. True means the tagged binary
        /// layout, in which twelve extra bytes precede the header text.
        /// </summary>
        public bool IsTriosFormat
        {
            get;
            set;
        }

        public int ZoneNumber
        {
            get;
            set;
        }

        public bool IsResultsFileTriosFormat
        {
            get;
            set;
        }

        public bool FileUpdated
        {
            get;
            set;
        }

        public static Thread LvThread
        {
            get { return lvThread; }
            set { lvThread = value; }
        }

        public static LiveDataReceiver DataReceiver
        {
            get { return dataReceiver; }
            set { dataReceiver = value; }
        }

        /// <summary>
        /// Deserialized header object; its concrete type comes from the instrument assembly used to
        /// load it.
        /// </summary>
        public object Header
        {
            get { return this.header; }
        }

		public string[] ExperimentLog
		{
			// With no header an empty array is returned, but a header whose log is not a string
			// list gives null, so callers must handle both cases.
			get
			{
                if (this.header == null)
                    return new string[] { };
                TAListSet<string> logs = iiAccessor.GetObjectField("ExperimentLog", this.header) as TAListSet<string>;
				return logs == null ? null : logs.items;
			}
		}

        public string MethodName
        {
            get
            {
                // Follows Procedure, then its Test object, then Test's Name set. An empty string
                // stands for either no procedure or no name.
                if (this.Procedure == null)
                    return string.Empty;
                object test = iiAccessor.GetObjectField("Test", this.Procedure);

                TAStringSet name = iiAccessor.GetObjectField("Name", test) as TAStringSet;
                return name == null ? string.Empty : name.value;
            }
        }

        public TAList<object> MethodSegments
        {
            // Builds a fresh list on every read by copying each item of the Test object's Segments
            // collection. Adding or removing items in the returned list leaves the header's
            // collection unchanged, and every call repeats the walk.
            get
            {
                TAList<object> segs = new TAList<object>();
                if (this.Procedure == null)
                    return segs;
                object test = iiAccessor.GetObjectField("Test", this.Procedure);

                object methodSegments = iiAccessor.GetObjectField("Segments", test);
                int count = iiAccessor.CollectionGetCount(methodSegments);
                for (int i = 0; i < count; i++)
                    segs.Add(iiAccessor.CollectionGetItem(methodSegments, i));
                return segs;

            }
        }

        public int NumberOfMethodSegments
        {
            get
            {
                // Rebuilds the whole segment list only to count it.
                return MethodSegments.Count;
            }
        }

        public bool IsIdle 
        { 
            // True for the idle, closed and rejected states alike; only receiving and pause count
            // as busy.
            get 
            { 
                return (state != ReceivingState.receiving 
                    && state != ReceivingState.pause); 
            } 
        }

        public bool IsReceiving
        {
            get { return state == ReceivingState.receiving; }   
        }

        public bool IsPause 
        { 
            get { return state == ReceivingState.pause; }
        }

        public bool IsClosed 
        { 
            get { return state == ReceivingState.closed; }    
        }

        public bool IsRejected
        {
            get { return state == ReceivingState.rejected; }    
        }

        public bool IsHeaderReceived
        {
            // Tests only the stored text, so it can be true while Header is still null after a
            // failed deserialize.
            get { return !String.IsNullOrEmpty(dataHeader); }      
        }

        public object Configuration
        {
            get { return this.header == null ? null : iiAccessor.GetObjectField("Configuration", this.header); }    
        }

        public object Preferences
        {
            get { return this.header == null ? null : iiAccessor.GetObjectField("Preferences", this.header); }
        }

        public TAListSet<string> Log
        {
            get { return this.header == null ? null : iiAccessor.GetObjectField("ExperimentLog", this.header) as TAListSet<string>; }
        }

        public object Procedure
        {
            // Root of the procedure sub-objects. SampleInfo, TestInfo, TestState, MethodName and
            // the segment properties all read through it, and they return null or empty when it is
            // missing.
            get { return this.header == null ? null : iiAccessor.GetObjectField("ExperimentProcedure", this.header); }
        }

        public object SampleInfo
        {
            get { return this.Procedure == null ? null : iiAccessor.GetObjectField("SampleInfo", this.Procedure); }
        }

        public object TestInfo
        {
            get { return this.Procedure == null ? null : iiAccessor.GetObjectField("TestInfo", this.Procedure); }
        }

        public object TestState
        {
            get { return this.Procedure == null ? null : iiAccessor.GetObjectField("TestState", this.Procedure); }
        }

        public TAListSet<string> Signals
        {
            // List of advanced signal names. Its selections array picks the signals that are
            // recorded, and that array's length becomes NumOfColumnsAdvanced.
            get { return this.TestInfo == null ? null : iiAccessor.GetObjectField("SignalList", this.TestInfo) as TAListSet<string>; }
        }

        public TAListSet<string> BasicSignals
        {
            get
            {
                // Any failure while reading BasicSignalList is swallowed and reported as null,
                // which NumOfColumnsBasic then counts as zero columns.
                if (this.TestInfo == null)
                    return null;
                try
                {
                    TAListSet<string> basicSignals = iiAccessor.GetObjectField("BasicSignalList", this.TestInfo) as TAListSet<string>;
                    return basicSignals;
                }
                catch
                {
                    return null;
                }
            }
        }

        public int PtsReceived
        {
        get { return this.ptsReceived; }    
        set {this.ptsReceived = value;}
        }

        public string ProcGuid
        {
            // Empty string when there is no procedure; null when the id field is not a string.
            get { return this.Procedure == null ? "" : iiAccessor.GetObjectField("id", this.Procedure) as string; }  
        }

        public string ProcedureFileName
        {
            // Reads the sample info's FilePath set: null when that field does not hold a string
            // set, and the set's value when it does.
            get
            {
                TAStringSet fileName = iiAccessor.GetObjectField("FilePath", this.SampleInfo) as TAStringSet;
                return !object.ReferenceEquals(fileName, null)
                    ? SampleInfo != null &&
                            iiAccessor.GetObjectField("FilePath", this.SampleInfo) is TAStringSet 
                        ? fileName.value
                        : "" 
                    : null;
            }
        }
        public long AnalysisBlockPosition
        {
            get { return this.analysisBlockPosition; }
        }

        public long BinaryDataPosition
        {
            get { return this.binaryDataPosition; }
            set {this.binaryDataPosition = value;}
        }

        [Localizable(false)]
        public string FileState
        {
            get
            {
                // SetProcedureState writes CLOSED, ACTIVE, PAUSED or REJECT into this field; with
                // no header the result is empty.
                if (this.header == null)
                    return "";
                return iiAccessor.GetObjectField("FileState", this.header) as string;
            }
        }

        public long DataFileLength
        {
            get { return dataFileLength; }
            set { dataFileLength = value; }
        }

        public DateTime ExperimentStartTime
        {
            // Parses the header timestamp in a fixed year-month-day hour:minute:second form using
            // the invariant culture, so a stamp in any other form makes ParseExact throw. A
            // missing header or an empty stamp gives DateTime.MinValue.
            get
            {
                if (this.header != null)
                {
                    string ts = iiAccessor.GetObjectField("ExperimentTimeStamp", this.header) as string;
                    if (!String.IsNullOrEmpty(ts))
                        return DateTime.ParseExact(ts, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                return DateTime.MinValue;
            }
        }

        public string DataFileName
        {
            get { return dataFileName; }
            set { dataFileName = value; }
        }

        /// <summary>
        /// Stored separately from DataFileName; nothing else in this class reads or resets it, and
        /// Clear leaves it as it is.
        /// </summary>
        public string ResulvedDataFileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public string DataHeader
        {
            get { return dataHeader; }
            // Only the first assignment, made while the stored text is empty, parses the XML
            // through LoadDataFile. Later assignments just replace the text and keep Header, state
            // and positions from the earlier parse. Update blanks the text first to force a new
            // parse.
            set
            {
                if (string.IsNullOrEmpty(dataHeader))
                {
                    dataHeader = value; LoadDataFile(dataHeader);
                }
                else
                    dataHeader = value;
            }
        }

        public bool HasMethodLog
        {
            get { return Log != null && Log.items.Length > 0; }
        }

        public bool HasSavedAnalysis
        {
            get { return this.analysisBlockPosition > 0; }
        }

        public InstrumentType InstType
        {
            // Takes the first selected entry of the configuration's InstrumentType list after
            // checking that the index lies inside items. The entry becomes an instrument name
            // through GetInstString, and GetInstrumentType maps that name. No configuration, no
            // selection or an out-of-range index gives None.
            get
            {
                if (this.Configuration != null)
                {
                    TAListSet<string> instModel = iiAccessor.GetObjectField("InstrumentType", this.Configuration) as TAListSet<string>;
                    if ((instModel is object) && instModel.selections.Length > 0 &&
                        instModel.selections[0] < instModel.items.Length)
                    {
                        string instModelStr = instModel.items[instModel.selections[0]];
                        string typeName = iiAccessor.GetInstString(instModelStr, (InstStartupInfo)null);

                        return GetInstrumentType(typeName);
                    }
                }
                return InstrumentType.None;
            }
        }

        /// <summary>
        /// Accepts both the short and the long spelling of each model, compared exactly and
        /// case-sensitively. Any other name, including null, gives None. No name here maps to the
        /// DMA value, although the header parsing in GetFileInstrumentType can produce it.
        /// </summary>
        public static InstrumentType GetInstrumentType([Localizable(false)] string typeName)
        {
            if (typeName == "NGDSC" || typeName == "Discovery DSC")
                return InstrumentType.DiscoveryDSC;

            if (typeName == "NGTGA" || typeName == "Discovery TGA")
                return InstrumentType.DiscoveryTGA;

            if (typeName == "NGSA" || typeName == "Discovery SA")
                return InstrumentType.DiscoverySA;

            if (typeName == "NGSDT" || typeName == "Discovery SDT")
                return InstrumentType.DiscoverySDT;

            if (typeName == "NGTMA" || typeName == "Discovery TMA")
                return InstrumentType.DiscoveryTMA;

            return InstrumentType.None;
        }

        /// <summary>
        /// If available, returns the Instrument Type only (Model but not Serial Number)
        /// </summary>
        public string InstrumentTypeString
        {
            // Looks up the header's model key through GetInstString. When that gives nothing or
            // returns the key unchanged, a three-part dotted key is cut to its first and last
            // parts, so X.InstrumentType.Y becomes "X Y"; any other key is returned as it is.
            get
            {
                if (this.header != null)
                {
                    string instModelInHeader = iiAccessor.GetObjectField("InstrumentModel", this.header) as string;
                    if (!string.IsNullOrEmpty(instModelInHeader))
                    {
                        string loc = iiAccessor.GetInstString(instModelInHeader);
                        if (String.IsNullOrEmpty(loc) || String.CompareOrdinal(instModelInHeader, loc) == 0)
                        {
                            string[] typeStrings = instModelInHeader.Split('.');
                            loc = typeStrings.Length == 3 ? typeStrings[0] + " " + typeStrings[2] : instModelInHeader;
                        }

                        return loc;
                    }
                }
                return String.Empty;

            }
        }

        public bool IsBlankSample
        {
            get
            {
                // A sample counts as blank only when SampleSize is a double set whose value is
                // exactly 0.0. Any other type or a missing field gives false.
                TADoubleSet sampleSize = iiAccessor.GetObjectField("SampleSize", this.SampleInfo) as TADoubleSet;
                return !object.ReferenceEquals(sampleSize, null) && this.SampleInfo != null &&
                       iiAccessor.GetObjectField("SampleSize", this.SampleInfo) is TADoubleSet 
                    ? sampleSize.value.Equals(0.0) 
                    : false;
            }
        }

        public bool IsFileActive
        {
            get
            {
                // Compares against the process-wide live file that GetRunData registers. It is
                // true only when that file has this file name and its header state is ACTIVE.
                return iiAccessor.LiveData != null?
                    iiAccessor.LiveData.dataFileName == dataFileName && iiAccessor.LiveData.FileState == "ACTIVE"
                    : false;
            }
        }

        public bool IsNGFile
        {
            get { return true; }
        }

        public bool IsQSFile
        {
            get { return false; }
        }

        public bool IsThermalFile
        {
            get { return true; }
        }

        /// <summary>
        /// Locale field of the header; an empty string when there is no header.
        /// </summary>
        public string Language
        {
            get { return this.header != null ? iiAccessor.GetObjectField("Locale", this.header) as string : ""; }
        }

        public long MethodLogPosition
        {
            get { throw new NotImplementedException(); }
        }

        public int MethodLogRecordSize
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Counts selected signals, not all listed ones: a list of ten names with three selections
        /// gives three columns.
        /// </summary>
        public int NumOfColumnsAdvanced
        {
            get 
            {
                return Signals == null ? 0 : Signals.selections.Length;
            }
        }

        public int NumOfColumnsBasic
        {
            get
            {
                return BasicSignals == null ? 0 : BasicSignals.selections.Length;
            }
        }

        /// <summary>
        /// Basic plus advanced selections, for example 2 + 5 = 7. Each binary row holds this many
        /// 4-byte values, and SaveHeaderToFile writes the count as a single byte.
        /// </summary>
        public int NumOfColumns
        {
            get
            {
                return NumOfColumnsBasic + NumOfColumnsAdvanced;
            }
        }

        /// <summary>
        /// -1 until LoadDataFile counts the rows of a file whose header version is not 1.0.
        /// </summary>
        private int numOfDataPoints = -1;
        public int NumOfDataPoints 
        { 
            get 
            { 
                return this.numOfDataPoints; 
            }
            set 
            { 
                this.numOfDataPoints = value; 
            } 
        }

        public Dictionary<string, string> Parameters
        {
            get { return this.parameters; }
        }

        /// <summary>
        /// -1 until a HeaderBytes value is found in the header text; it is passed as an out
        /// argument while the file is sniffed.
        /// </summary>
        private int headerSize = -1;
        public int HeaderSize
        {
            get { return this.headerSize; }
            set { this.headerSize = value; }
        }

        public bool HeaderSizeChanged
        {
            get; set;
        }


        /// <summary>
        /// Reset to false at the start of each load and set to true when a load reports an error.
        /// Some early exits leave it false even though nothing was loaded.
        /// </summary>
        public bool LoadFailed
        {
            get;
            private set;
        }
        #endregion public properties

        #region public methods

        public NGDataFileInfo()
        {
        }

        /// <summary>
        /// Keeps the accessor for header type lookups and replaces the process-wide DataReceiver
        /// with one bound to this instance.
        /// </summary>
        public NGDataFileInfo(iiAccessor accessor)
        {
            this.accessor = accessor;
            NGDataFileInfo.DataReceiver = new LiveDataReceiver(this, accessor);
        }

        public NGDataFileInfo(string fileName, bool headerOnly)
        {
            // When the path is missing and ends in .dsk, the path is retried with .arv before
            // giving up. Replace swaps every .dsk in the path, not only the extension.
            if (!File.Exists(fileName))
            {
                //Try legacy format
                if (fileName.EndsWith(".dsk"))
                    fileName = fileName.Replace(".dsk", ".arv");

                if (!File.Exists(fileName))
                    throw new FileNotFoundException();
            }

            FileInfo fi = new FileInfo(fileName);
            // The length is captured before loading because row counting divides the bytes after
            // the header by the row size.
            this.dataFileLength = fi.Length;
            this.dataFileName = fi.FullName;
            LoadDataFile(fi.FullName, headerOnly);
        }

        public NGDataFileInfo(string headerXml, ResultsFileThermalNG results)
        {
            // Any non-null results object marks the data as coming from a results file. The header
            // is parsed from the given XML; an empty string only sets LoadFailed, which
            // GetFileInfo uses to get a bare helper instance.
            this.IsResultsFileTriosFormat = !object.ReferenceEquals(results, null);
            LoadDataFile(headerXml);
        }

        public SegmentInfo GetMethodSegmentInfo(int index)
        {
            // A missing segment gives an all-empty SegmentInfo. When the segment's format string
            // carries a segment id, the localized text for that id replaces the format string
            // before the info is built.
            object obj = iiAccessor.CollectionGetItem(this.MethodSegments, index);
            if (obj == null)
                return new SegmentInfo("", "", null, "");
            string id = iiAccessor.GetObjectProperty("Id", obj) as string;
            string type = iiAccessor.GetObjectField("type", obj) as string;
            string formatString = iiAccessor.GetObjectField("FormatString", obj) as string;
            string segmentId = iiAccessor.GetSegmentID(formatString);
            if (!String.IsNullOrEmpty(segmentId))
            {
                formatString = TAXmlRpcProxyBase.GetLocalizedSegment(segmentId);
            }
            var args = iiAccessor.GetObjectField("Arguments", obj) as List<object>;
            return new SegmentInfo(id, type, args, formatString);
        }

        public static object GetSetgmentFromXmlString(string methodSegmentXml, [Localizable(false)] string instType, bool isDatafileAccessor)
        {
            // Returns null for an empty or "Undefined" instrument type. Otherwise it loads that
            // instrument's assembly and deserializes the XML into its Segment type.
            if (String.IsNullOrEmpty(instType) || instType == "Undefined")
            {
                return null;
            }
            else
            {
                var instAssembly = TAXmlRpcProxyBase.GetAssembly(instType, true);
                Type instSegType = instAssembly.GetType("CalroVex.ThermalGeneral.Segment");
                return iiAccessor.DeserializeXmlStringToObject(instSegType, methodSegmentXml, instType, true); 
            }
        }

        public static string GetSegmentDisplayString(object methodSegment)
        {
            return iiAccessor.GetFormatedSegmentString(methodSegment);
        }

        public string GetSegmentDisplayString(string methodSegmentXml)
        {
            // Returns an empty string when the XML cannot be turned into a segment object for this
            // file's instrument type.
            object setObj = GetSetgmentFromXmlString(methodSegmentXml, InstType.ToString(), true); 
            return !object.ReferenceEquals(setObj, null) ? GetSegmentDisplayString(setObj) : String.Empty;
        }

        public static List<object> GetSegmentArguments(object seg)
        {
            return iiAccessor.GetObjectField("Arguments", seg) as List<object>;
        }

        public static object GetSegmentArgument(object seg, int argIndex)
        {
            // A null segment, a missing argument list or an index at or past the end all give
            // null.
            if (seg == null)
                return null;
            
            List<object> argList = GetSegmentArguments(seg);
            return argList != null && argList.Count > argIndex ? argList[argIndex] : null;
        }

        public bool IsRunningFile(object datafileInfo)
        {
            // True only when the argument is an NGDataFileInfo whose file name equals the
            // non-empty name of the process-wide live file.
            NGDataFileInfo header = datafileInfo as NGDataFileInfo;
            return header != null && (iiAccessor.LiveData != null && !String.IsNullOrEmpty(iiAccessor.LiveData.dataFileName) &&
                                      iiAccessor.LiveData.dataFileName == header.dataFileName);
        }

        /// <summary>
        /// Retrieve data for running file
        /// 1. Copy the file from instrument to current computer
        /// 2. Receive live data from instrument.
        /// </summary>
        public void GetRunData(iiAccessor accessorIn)
        {
            // Does nothing without a scheduled procedure id. Otherwise this instance is registered
            // as the live file before any loading, so IsRunningFile and IsFileActive already see
            // it during the load.
            string guid = accessorIn.ScheduledProcGuid;
            if (String.IsNullOrEmpty(guid))
                return;
            iiAccessor.LiveData = this;

            // The default local copy is named after the guid. In instrument-share mode a file on
            // the share takes its place when that file exists.
            string tdt = @"C:\TA\" + guid + ".tri";
            if (TAXmlRpcProxyBase.UseInstrumentShare)
            {
                string dataShare = string.Format("{0}\\Trios_{1}.dsk", iiAccessor.InstDataFilePath, guid);
                if (File.Exists(dataShare))
                    tdt = dataShare;
            }
            Trace.WriteLine("Data file path = " + tdt);
            // If neither file exists, no header is loaded, but the receiver thread below still
            // starts.
            if (File.Exists(tdt))
            {
                try
                {
                    FileInfo fi = new FileInfo(tdt);
                    dataFileName = fi.FullName;
                    dataFileLength = fi.Length;

                    LoadDataFile(dataFileName, false);
                    // Only local copies get an append stream, positioned at the end so that
                    // received rows follow the existing ones. The share copy is not opened for
                    // writing here.
                    if (!TAXmlRpcProxyBase.UseInstrumentShare)
                    {
                        fsSave = new FileStream(dataFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read);
                        fsSave.Seek(0, SeekOrigin.End);
                    }
                }
                catch (Exception e)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Exception, 1139, e.Message, e);
                    // After the notification the exception is rethrown, so no receiver thread is
                    // started.
                    throw;
                }
            }

            // Share mode uses the receiver's Ex entry point. Both variants run on a background
            // thread, which does not keep the process alive at exit.
            LvThread = TAXmlRpcProxyBase.UseInstrumentShare ?
                new Thread(dataReceiver.GetLiveDataFromInstrumentEx) :
                new Thread(dataReceiver.GetLiveDataFromInstrument);

            LvThread.Name = "LiveDataReceiveThread" + liveThreadCount.ToString(CultureInfo.InvariantCulture);
            liveThreadCount++;
            LvThread.IsBackground = true;
            LvThread.Start();
        }

        public void SaveHeaderToFile(string fileName)
        {
            // Replaces the file with the raw header text, then reopens it and appends two bytes:
            // the value 12 and the column count. LoadDataFile expects this layout, with rows
            // starting at header size plus two and the byte just before them holding the column
            // count. A count above 255 keeps only its low eight bits. The stream stays open in
            // fsSave for later appends.
            if (File.Exists(fileName))
                File.Delete(fileName);
            TextWriter tw = new StreamWriter(fileName);
            tw.Write(this.dataHeader);
            tw.Close();

            try
            {
                fsSave = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                if (fsSave != null)
                {
                    fsSave.Seek(0, SeekOrigin.End);
                    byte[] buf = new byte[2] { 12, (byte)this.NumOfColumns };
                    fsSave.Write(buf, 0, buf.Length);
                    fsSave.Flush();
                }
            }
            catch (Exception e)
            {
                // On failure the stream is closed, and the exception is rethrown after the
                // notification.
                if (fsSave != null)
                    fsSave.Close();
                MainAppNotify.NotifyNoDialog(NotificationLevel.Exception, 1140, e.Message, e);
                throw;
            }
        }

        private bool VerifySavedSignalNames(string[] columns, TAListSet<string> sigs)
        {
            // Skips the first three column names and requires the rest to match the selected
            // signal names in order. For example, columns [a, b, c, Temp, Flow] with selections
            // [4, 1] need items[4] to be Temp and items[1] to be Flow.
            if (columns.Length - 3 != sigs.selections.Length)
                return false;

            // Check signal names:
            for (int i = 0; i < sigs.selections.Length; i++)
            {
                if (columns[i + 3] != sigs.items[sigs.selections[i]])
                    return false;
            }
            return true;
        }

        public ProcedureType GetProcedureType(InstrumentType instType)
        {
            // Every type without a case, including the SA and None values, throws
            // NotSupportedException.
            switch (instType)
            {
                case InstrumentType.DiscoveryDSC:
                    return ProcedureType.DSC;
                case InstrumentType.DiscoveryDMA:
                    return ProcedureType.Dma;
                case InstrumentType.DiscoverySDT:
                    return ProcedureType.SDT;
                case InstrumentType.DiscoveryTGA:
                    return ProcedureType.TGA;
                case InstrumentType.DiscoveryTMA:
                    return ProcedureType.TMA;
                default:
                    throw new NotSupportedException(ThermalResources.Properties.Resources.NGDataFileInfo_GetProcedureType_The_instrument_type_is_not_supported_);
            }
        }

        private void initializeHeaderInfo()
        {
        }

        private object GetHeaderObjectFromHeaderXml(string headerXml, InstrumentType type)
        {
            // Remove the UTF-8 signature
            if (headerXml[3] == '<')
            {
                headerXml = headerXml.Substring(3);
            }


            Type headerType;
            // Without its own accessor, a temporary data-file accessor is created for the given
            // type and bound to this instance only to resolve the header type.
            if (this.accessor != null)
                headerType = iiAccessor.GetInstObjecTypeByName("DataFileHeader", accessor.Instance);
            else
            {
                var tempAccessor = new iiAccessor(type, iiAccessor.AccessorTypes.DataFileAccessor);
                tempAccessor.AttachedDataFileInfo = this;
                headerType = iiAccessor.GetInstObjecTypeByName("DataFileHeader", tempAccessor.Instance);
            }

            return iiAccessor.DeserializeXmlStringToObject(headerType, headerXml, type.ToString(), true);
        }

        private object GetHeaderObjectFromFile(string fileName, InstrumentType type, int headerSize0)
        {
            // Opens the file for shared read so that a writer may keep it open, and disposes the
            // stream once the header is read.
            FileInfo fi = new FileInfo(fileName);
            using (FileStream fs = fi.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                object header = GetHeaderObjectFromFileStream(fs, type, headerSize0);
                return header;
            }
        }

        private object GetHeaderObjectFromFileStream(FileStream fs, InstrumentType type, int headerSizeIn)
        {
            // Reads headerSizeIn bytes of header plus one trailing byte, or plus thirteen bytes
            // for the tagged layout. It then decodes UTF-8 after dropping the trailing byte, a
            // three-byte signature when present, and the twelve-byte tagged prefix. The stream
            // must be positioned at the start of the header.
            bool triosFormat = false;
            // A negative size means the caller does not know it, so the size is sniffed from the
            // stream together with the format flag.
            if (headerSizeIn < 0)
                GetFileInstrumentType(fs, out headerSizeIn, out triosFormat);

            if (headerSizeIn < 0)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Exception, 1141, 
                        ThermalResources.Properties.Resources.NGDataFileInfo_GetHeaderObjectFromFileStream_Invalid_header_size__the_data_file_header_may_not_exist_or_in_correct_format_);
            }
            this.IsTriosFormat = triosFormat;
            // Example: a 1000-byte header needs 1001 bytes, or 1013 in the tagged layout. Asking
            // for more than remains in the stream throws InvalidDataException instead of reading
            // short.
            long requestedLength = (long)headerSizeIn + (this.IsTriosFormat ? 13 : 1);
            if (requestedLength > fs.Length - fs.Position)
            {
                throw new InvalidDataException(
                        ThermalResources.Properties.Resources.NGDataFileInfo_GetHeaderObjectFromFileStream_Invalid_header_size__the_data_file_header_may_not_exist_or_in_correct_format_);
            }
            var totalByteLength = (int)requestedLength;
            
            byte[] buffer = new byte[totalByteLength];
            fs.Read(buffer, 0, buffer.Length);
            int startOffset = 0;
            int byteLen = buffer.Length - 1;
            // Index 3 holding '<' means the first three bytes are the UTF-8 signature; with 1001
            // bytes read, this decodes 997 bytes starting at offset 3.
            if (buffer[3] == '<')
            {
                startOffset = 3; byteLen -= 3;
            }
            
            if(this.IsTriosFormat)
            {
                startOffset += 12; byteLen -= 12;
            }
            this.dataHeader = Encoding.UTF8.GetString(buffer, startOffset, byteLen);
            // In newer format, we don't have <precision> or <units> for all PropertyChange type segments - we use pre-defined name values
            if (this.Version == "1.0")
            {
                // Only this exact pair of empty elements is removed, and only for headers that
                // declare version 1.0.
                this.dataHeader = this.dataHeader.Replace("<precision xsi:type=\"string\"></precision><units xsi:type=\"string\"></units>", "");
            }
            if(!String.IsNullOrEmpty(this.dataHeader))
            {
                Type headerType;
                if (this.accessor != null)
                    headerType = iiAccessor.GetInstObjecTypeByName("DataFileHeader", accessor.Instance);
                else
                {
                    var tempAccessor = new iiAccessor(type, iiAccessor.AccessorTypes.DataFileAccessor);
                    tempAccessor.AttachedDataFileInfo = this;
                    headerType = iiAccessor.GetInstObjecTypeByName("DataFileHeader", tempAccessor.Instance);
                }
                // Do alias replacement within Accessor class
                if(headerType != null)
                    this.header = iiAccessor.DeserializeXmlStringToObject(headerType, this.dataHeader, type.ToString(), true);
            }
            // When the decoded text is empty, the header left from any earlier load is returned
            // unchanged.
            return this.header;
        }

        public void SetProcedureState([Localizable(false)] string status)
        {
            // Maps the procedure status to a receiving state and mirrors it into the header's
            // FileState. Complete and Idle both write CLOSED but leave different states,
            // Incomplete writes REJECT, PreTest, Setup and PostTest write PAUSED, and Test writes
            // ACTIVE. An unrecognized status changes nothing.
            if (status == "Common.Procedure.State.Complete")
            {
                state = ReceivingState.closed;
                if (this.header != null) iiAccessor.SetObjectField("FileState", this.header, "CLOSED");
            }
            else if (status == "Common.Procedure.State.Idle")
            {
                state = ReceivingState.idle;
                if (this.header != null) iiAccessor.SetObjectField("FileState", this.header, "CLOSED");
            }
            else if (status == "Common.Procedure.State.Incomplete")
            {
                state = ReceivingState.rejected;
                if (this.header != null) iiAccessor.SetObjectField("FileState", this.header, "REJECT");
            }
            else if (status == "Common.Procedure.State.PreTest" || status == "Common.Procedure.State.Setup" || status == "Common.Procedure.State.PostTest")
            {
                state = ReceivingState.pause;
                if (this.header != null) iiAccessor.SetObjectField("FileState", this.header, "PAUSED");
            }
            else if (status == "Common.Procedure.State.Test")
            {
                state = ReceivingState.receiving;
                if (this.header != null)
                {
                    iiAccessor.SetObjectField("FileState", this.header, "ACTIVE");

                }
            }
        }

        public void SaveProcedureInfoToXmlFile(string fileSavePath)
        {
            // Builds the procedure info with this file's own accessor and writes it as XML through
            // the standard serializer, overwriting any file at the path.
            object procInfo = iiAccessor.CreateProcedureInfoObject(this.Procedure, false, this.accessor);

            XmlSerializer serializer = new XmlSerializer(procInfo.GetType());
            TextWriter writer = new StreamWriter(fileSavePath);
            serializer.Serialize(writer, procInfo);
            writer.Close();
        }

        public string GetProcedureInfoXml(iiAccessor accessorIn)
        {
            // Unlike the file-saving method, this overload requires an accessor and uses it
            // instead of the stored one.
            CheckArgument.EnsureNotNull(accessorIn);

            object procInfo = iiAccessor.CreateProcedureInfoObject(this.Procedure, false, accessorIn);
            return iiAccessor.SerializeObjectToXmlString(procInfo, InstType.ToString(), true); 
        }

        public object GetProcedureObject(iiAccessor accessorIn)
        {
            CheckArgument.EnsureNotNull(accessorIn);

            return iiAccessor.CreateProcedureInfoObject(this.Procedure, false, accessorIn);
        }

        public string GetProcedureInfoXml(string dataFileNameIn)
        {
            // Opens the named file header-only in a separate instance and returns its procedure
            // XML, or an empty string when that file has no procedure. The serialization is given
            // the instrument type of this instance, not that of the opened file.
            NGDataFileInfo qsFile = new NGDataFileInfo(dataFileNameIn, true);
            if (qsFile.Procedure != null)
            {
                object procInfo = iiAccessor.CreateProcedureInfoObject(qsFile.Procedure, false, this.accessor);
                return iiAccessor.SerializeObjectToXmlString(procInfo, InstType.ToString(), true); 
            }
            return "";
        }

        /// <summary>
        /// Creates data file accessor and gets what instrument type.
        /// </summary>
        /// <param name="fileName">The data file path</param>
        /// <param name="headerSizeOut">Header size which is calculated</param>
        /// <param name="triosFormat">If this is a  result from modern instrument with TRI file format</param>
        /// <returns></returns>
        public InstrumentType GetFileInstrumentType(string fileName, out int headerSizeOut, out bool triosFormat)
        {
            // Only FieldAccessException is caught here, and in that case None and a header size of
            // -1 are returned. Other errors, such as a missing file, propagate to the caller.
            triosFormat = false;
            InstrumentType type = InstrumentType.None;
            headerSizeOut = -1;
            try
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    type = GetFileInstrumentType(fs, out headerSizeOut, out triosFormat);
                }
            }
            catch (FieldAccessException fae)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Exception, 1142, fae.Message, fae);
            }
            return type;
        }


        /// <summary>
        /// Creates data file accessor and gets what instrument type.
        /// </summary>
        /// <param name="fs">The data file stream</param>
        /// <param name="headerSizeOut">Header size which is calculated</param>
        /// <returns></returns>
        public InstrumentType GetFileInstrumentType(FileStream fs, out int headerSizeOut, out bool triosFormat)
        {
            // Reads up to the first 512 characters. When the experiment-file marker text is
            // absent, the file is treated as the tagged binary layout: its embedded XML header is
            // read by reopening the file by name, and the format flag is set only if that XML
            // gives a known type. Otherwise the same 512 characters are scanned directly.
            triosFormat = false;
            InstrumentType type = InstrumentType.None;
            headerSizeOut = -1;
            try
            {
                StreamReader sr = new StreamReader(fs);
                char[] rb = new char[512];
                sr.ReadBlock(rb, 0, 512);
                string header = new string(rb);
                if (header.IndexOf("CalroVex Thermal Experiment File", StringComparison.Ordinal) < 0)
                {
                    // If reading the known data file format, careful not to overwrite existing data file name
                    // as this data is only for the matching tab
                    header = GetXmlHeaderInTriosFormat(fs.Name);
                    type = GetFileInstrumentType(ref headerSizeOut, header);
                    if (type != InstrumentType.None)
                        triosFormat = true;
                }
                else
                    type = GetFileInstrumentType(ref headerSizeOut, header);
            }
            catch (FieldAccessException fae)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Exception, 1143, fae.Message, fae);
            }
            return type;
        }

        public static string GetXmlHeaderInTriosFormat(string fileName)
        {
            // Opens its own read stream, so it can run while another stream on the same file is
            // open. It returns an empty string when the layout does not match.
            string header;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (BinaryReader reader = new BinaryReader(fs))
                {
                    header = GetXmlHeaderInTriosFormat(reader);
                }
            }
            return header;
        }

        public static string GetXmlHeaderInTriosFormat(BinaryReader reader)
        {
            // Walks a series of records, each made of a 2-byte tag, a 1-byte field and a 4-byte
            // int. It checks the expected tags and skips record bodies by moving the stream
            // position. A tag mismatch, a false flag byte, or a character count that is negative
            // or larger than the bytes left returns an empty string; exceptions are reported and
            // also give an empty string.
            string header = "";
            try
            {
                // Reading the file header - 
                // 2 bytes tag 0x2500, 1 byte length 0x00, 4 bytes int user version 0x01 ... 
                short tag = reader.ReadInt16();
                if (tag != 0x2500)
                {
                    //invalid file tag
                    return header;
                }
                reader.ReadByte();
                // The four-byte value after the first tag is read only to move past it.
                reader.ReadInt32();

                tag = reader.ReadInt16();
                if (tag != 0x2508)
                {
                    //invalid file tag
                    return header;
                }
                reader.ReadByte();
                // This record's body is skipped whole by moving the position past its stated
                // length.
                int length = reader.ReadInt32();
                reader.BaseStream.Position += length;

                // if 2 bytes tag 0x2101, 1 byte length 0x01, 1 byte bool 0x01 ... - 4 bytes compression, 4 bytes ciphertype, 4 bytes  reserved 
                reader.ReadInt16();
                bool bEncoding = reader.ReadBoolean();
                if (!bEncoding)
                {
                    //File is not encoded with Trios Serializer version 2.3, does not support
                    return header;
                }

                tag = reader.ReadInt16();
                if (tag != 0x3001)
                {
                    //invalid file tag
                    return header;
                }
                reader.ReadByte();
                // header_length is read to keep in step with the layout; the length actually used
                // below comes from the later character count.
                int header_length = reader.ReadInt32();

                tag = reader.ReadInt16();
                if (tag != 0x2102)
                {
                    //invalid file tag
                    return header;
                }
                reader.ReadByte();
                length = reader.ReadInt32();
                reader.BaseStream.Position += length;

                reader.ReadInt16();
                bool serializable = reader.ReadBoolean();
                
                // 4 bytes char count
                if (serializable)
                {
                    int char_count = reader.ReadInt32();
                    if (char_count < 0 || char_count > reader.BaseStream.Length - reader.BaseStream.Position)
                    {
                        //invalid header length
                        return header;
                    }
                    // The count is treated as a byte count, and those bytes are decoded as UTF-8.
                    byte[] strbytes = new byte[char_count];
                    reader.Read(strbytes, 0, strbytes.Length);
                    header = new UTF8Encoding().GetString(strbytes);
                }
            }
            catch (Exception exception)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Exception, 1144, exception.Message, exception);
            }
            return header;
        }

        public InstrumentType GetInstrumentTypeFromHeaderXml(string headerXml, out int headerSizeIn)
        {
            // Sniffs only the first 512 characters. A header shorter than that makes Substring
            // throw, which LoadDataFile(string) reports and turns into LoadFailed.
            headerSizeIn = -1;
            string strHeader = headerXml.Substring(0, 512);

            return GetFileInstrumentType(ref headerSizeIn, strHeader);
        }

        public InstrumentType GetFileInstrumentType(ref int headerSizeIn, string strHeader)
        {
            // Returns None unless the marker text is present. Spaces around = are removed first so
            // that both spacing styles parse alike. Example:
            // InstrumentModel="Common.InstrumentType.DiscoveryTGA.1" skips the opening quote, cuts
            // at the closing one and matches the TGA prefix; an older value that starts with
            // TGA.InstrumentType maps to the same type. headerSizeIn changes only when a quoted
            // HeaderBytes value follows.
            InstrumentType type = InstrumentType.None;

            if (strHeader.IndexOf("CalroVex Thermal Experiment File", StringComparison.Ordinal) < 0)
                return type;

            strHeader = strHeader.Replace(" = ", "=");

            int i = strHeader.IndexOf("InstrumentModel=", StringComparison.Ordinal);
            // i must be positive, so a key at the very start of the text is treated as absent.
            if (i > 0)
            {
                string insttypeStr = strHeader.Substring(i + "InstrumentModel=".Length + 1);
                int j = insttypeStr.IndexOf("\"", StringComparison.Ordinal);
                insttypeStr = insttypeStr.Substring(0, j);
                if (insttypeStr.Contains("Common.InstrumentType.Discovery"))
                {
                    if (insttypeStr.IndexOf("Common.InstrumentType.DiscoveryDMA", StringComparison.Ordinal) == 0)
                    {
                        type = InstrumentType.DiscoveryDMA;
                    }
                    else if (insttypeStr.IndexOf("Common.InstrumentType.DiscoveryDSC", StringComparison.Ordinal) == 0)
                    {
                        type = InstrumentType.DiscoveryDSC;
                    }
                    else if (insttypeStr.IndexOf("Common.InstrumentType.DiscoverySDT", StringComparison.Ordinal) == 0)
                    {
                        type = InstrumentType.DiscoverySDT;
                    }
                    else if (insttypeStr.IndexOf("Common.InstrumentType.DiscoveryTGA", StringComparison.Ordinal) == 0)
                    {
                        type = InstrumentType.DiscoveryTGA;
                    }
                    else if (insttypeStr.IndexOf("Common.InstrumentType.DiscoverySA", StringComparison.Ordinal) == 0)
                    {
                        type = InstrumentType.DiscoverySA;
                    }
                    else if (insttypeStr.IndexOf("Common.InstrumentType.DiscoveryTMA", StringComparison.Ordinal) == 0)
                    {
                        type = InstrumentType.DiscoveryTMA;
                    }
                    else
                        return type;
                }
                else
                {
                    if (insttypeStr.IndexOf("DMA.InstrumentType", StringComparison.Ordinal) == 0)
                    {
                        type = InstrumentType.DiscoveryDMA;
                    }
                    else if (insttypeStr.IndexOf("DSC.InstrumentType", StringComparison.Ordinal) == 0)
                    {
                        type = InstrumentType.DiscoveryDSC;
                    }
                    else if (insttypeStr.IndexOf("SDT.InstrumentType", StringComparison.Ordinal) == 0)
                    {
                        type = InstrumentType.DiscoverySDT;
                    }
                    else if (insttypeStr.IndexOf("TGA.InstrumentType", StringComparison.Ordinal) == 0)
                    {
                        type = InstrumentType.DiscoveryTGA;
                    }
                    else if (insttypeStr.IndexOf("TMA.InstrumentType", StringComparison.Ordinal) == 0)
                    {
                        type = InstrumentType.DiscoveryTMA;
                    }
                    else
                        return type;
                }

                // Get the header size
                int iStart = strHeader.IndexOf("HeaderBytes=", StringComparison.Ordinal);
                // Example: HeaderBytes="2048" sets headerSizeIn to 2048. A value that is not a
                // number makes Convert.ToInt32 throw.
                if (iStart > 0)
                {
                    insttypeStr = strHeader.Substring(iStart + "HeaderBytes=\"".Length);
                    iStart = insttypeStr.IndexOf("\"", StringComparison.Ordinal);
                    if (iStart > 0)
                    {
                        insttypeStr = insttypeStr.Substring(0, iStart);
                        headerSizeIn = Convert.ToInt32(insttypeStr);
                    }
                }
            }

            return type;
        }

        public void Clear()
        {
            // Resets the loaded header, positions and state, closes any append stream, and then
            // stops the shared live thread, which affects every instance. headerSize,
            // numOfDataPoints, IsTriosFormat and ResulvedDataFileName keep their values.
            this.dataHeader = "";
            this.analysisBlockPosition = -1;
            this.binaryDataPosition = -1;
            this.dataFileName = "";
            this.dataFileLength = -1;
            this.parameters.Clear();
            state = ReceivingState.idle;
            ptsReceived = -1;
            this.header = null;
            if (this.fsSave != null)
            {
                fsSave.Close();
                fsSave = null;
            }
            StopLiveThread();
        }

        public void StopLiveThread()
        {
            // Asks the receiver to stop, then waits for at most three one-second sleeps while the
            // thread is alive. Afterwards the stop flag is reset so the receiver can be reused,
            // and the thread reference is dropped whether or not the thread has exited.
            if (!object.ReferenceEquals(NGDataFileInfo.DataReceiver, null) && !object.ReferenceEquals(NGDataFileInfo.LvThread, null))
            {
                NGDataFileInfo.DataReceiver.StopThread = true;
            }
            int retry = 3;
            while (!object.ReferenceEquals(NGDataFileInfo.LvThread, null) && NGDataFileInfo.LvThread.IsAlive && retry-- > 0)
            {
                Thread.Sleep(1000);
            }
            if (NGDataFileInfo.DataReceiver != null)
                NGDataFileInfo.DataReceiver.StopThread = false;
            NGDataFileInfo.LvThread = null;
        }

        public void RefreshDataFileInfo()
        {
            // Reloads the header and row counts from the stored file name, for example after a
            // running file has grown.
            LoadDataFile(this.dataFileName, false);
        }

        public Dictionary<string, string> LoadDataFileHeader(string fileName)
        {
            // Returns the parameters dictionary as it stands; the named file is not read.
            return this.parameters;
        }

        public void LoadDataFile(string headerXml)
        {
            // Parses header XML that is already in memory. An existing header triggers Clear
            // first, which also stops the shared live thread and blanks the file name. An empty
            // string only sets LoadFailed, and parse errors are reported and set LoadFailed.
            this.LoadFailed = false;
            if (this.header != null)
                Clear();

            if (string.IsNullOrEmpty(headerXml))
            {
                this.LoadFailed = true;
            }
            else
            {
                try
                {

                    InstrumentType type = GetInstrumentTypeFromHeaderXml(headerXml, out this.headerSize);
                    if (type == InstrumentType.None)
                        throw new InvalidDataException(ThermalResources.Properties.Resources.NGDataFileInfo_LoadDataFile_Unsupported_data_file_type);

                    // Rows follow the header and two marker bytes, so a 1000-byte header puts data
                    // at offset 1002. With no HeaderBytes value the size stays -1 and this becomes
                    // 1.
                    this.binaryDataPosition = this.headerSize + 2;

                    this.header = GetHeaderObjectFromHeaderXml(headerXml, type);
                    // The text is stored only after the header object has been built from it.
                    this.dataHeader = headerXml;
                    string fileState = iiAccessor.GetObjectField("FileState", this.header) as string;
                    // This tests the FileState property on the freshly parsed header, not the
                    // local fileState value. SetFileState throws on any value other than CLOSED,
                    // ACTIVE, PAUSED or REJECT, and the catch below turns that into LoadFailed.
                    if (this.FileState != null)
                    {
                        SetFileState(fileState);
                        this.LoadFailed = false;
                    }
                        
                }
                catch (Exception e)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Exception, 1145, e.Message, e);
                    this.LoadFailed = true;
                    return;
                }
            }
        }

        private void SetFileState([Localizable(false)] string fileState)
        {
            // Maps stored file-state text to the receiving state. Any other value throws
            // InvalidDataException, which both LoadDataFile overloads catch and turn into
            // LoadFailed.
            if (fileState == "CLOSED")
                state = ReceivingState.closed;
            else if (fileState == "ACTIVE")
                state = ReceivingState.receiving;
            else if (fileState == "PAUSED")
                state = ReceivingState.pause;
            else if (this.FileState == "REJECT")
                state = ReceivingState.rejected;
            else
                throw new InvalidDataException(ThermalResources.Properties.Resources.NGDataFileInfo_SetFileState_Unrecognized_file_state_);
        }

        public void LoadDataFile(string fileName, bool headerOnly)
        {
            // Sniffs the format and header size, builds the header object and sets the state from
            // FileState. Unless headerOnly is set, it then checks the binary section: the byte
            // just before the rows must equal NumOfColumns, and the bytes after it must divide
            // into whole rows, whose count becomes ptsReceived and NumOfDataPoints. Errors are
            // reported and set LoadFailed, and the finally block closes the stream on every path.
            this.LoadFailed = false;
            FileStream fs = null;
            try
            {
                fs = File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                try
                {
                    bool triosFormat;
                    InstrumentType type = GetFileInstrumentType(fs, out this.headerSize, out triosFormat);
                    if (type == InstrumentType.None)
                    {
                        // LoadFailed stays false even though
                        // nothing was loaded.
                        return;
                    }

                    this.IsTriosFormat = triosFormat;
                    if (!triosFormat)
                    {
                        //Old Dsk file format
                        this.binaryDataPosition = this.headerSize + 2;
                        // Sniffing through a StreamReader moved the stream position, so it is
                        // reset before the header bytes are read.
                        fs.Seek(0, System.IO.SeekOrigin.Begin);
                        this.header = GetHeaderObjectFromFileStream(fs, type, headerSize);
                    }
                    else
                    {
                        // The tagged layout stores its header as embedded XML, which is read again
                        // from the file by name. binaryDataPosition is not set on this path, so at
                        // its initial -1 the checks below are skipped.
                        dataHeader = GetXmlHeaderInTriosFormat(fs.Name);
                        if (String.IsNullOrEmpty(dataHeader))
                            return;
                        Assembly asm = TAXmlRpcProxyBase.GetAssembly(type.ToString(), true); 
                        if (asm != null)
                        {
                            Type instType = asm.GetType("CalroVex.ThermalGeneral.DataFileHeader");
                            if (instType != null)
                            {
                                // Uses the static deserializer below, which returns null instead
                                // of throwing for some errors, leaving the header null.
                                this.header = DeserializeXmlStringToObject(instType, dataHeader, asm);
                            }
                        }
                            
                    }
                    if(this.header != null)
                    {
                        // A header without a FileState string keeps the current state.
                        string fileState = iiAccessor.GetObjectField("FileState", this.header) as string;
                        if (fileState != null)
                        {
                            SetFileState(fileState);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Notify(NotificationLevel.Exception, 1008,
                           String.Format(ThermalResources.Properties.Resources.NGDataFileInfo_LoadDataFile_LoadDataFile_Binary_section____0___1_,
                                         fileName, ex.ToString()));
                    this.LoadFailed = true;
                    return;
                }
                // Header-only loads stop here and skip row counting.
                if (headerOnly)
                {
                    fs.Close();
                    return;
                }

                BinaryReader dataXtr = new System.IO.BinaryReader(fs);
                if (this.binaryDataPosition > 0 && dataXtr.BaseStream.Length >= this.binaryDataPosition)
                {
                    dataXtr.BaseStream.Position = this.binaryDataPosition - 1;// Read the last block to see if it's corrupted
                    int numOfColumnsToCheck = dataXtr.ReadByte();
                    if (numOfColumnsToCheck != NumOfColumns)
                    {
                        Notify(NotificationLevel.Exception, 1008,
                               String.Format(ThermalResources.Properties.Resources.NGDataFileInfo_LoadDataFile_LoadDataFile_Binary_section____0__The_file_is_corrupted__column_counts_do_not_match_,
                                             fileName));
                        this.LoadFailed = true;
                        return;
                    }

                    if (this.Version == "1.0")
                    {
                        // Orignal data points may be lost for a running file
                    }
                    else
                    {
                        // Each row holds NumOfColumns 4-byte values. Example: 7 columns give
                        // 28-byte rows; a 10,002-byte file with rows starting at 1002 has 9000
                        // bytes, which is 321 rows with 12 bytes left over, and that remainder is
                        // reported as partial rows.
                        int dataBlockSize = NumOfColumns * 4;
                        ptsReceived = ((int)(dataFileLength - binaryDataPosition)) / dataBlockSize;
                        numOfDataPoints = ptsReceived;
                        if ((dataFileLength - binaryDataPosition) % dataBlockSize != 0)
                        {
                            Notify(NotificationLevel.Exception, 1008,
                               String.Format(ThermalResources.Properties.Resources.NGDataFileInfo_LoadDataFile_LoadDataFile_Binary_section____0__The_file_is_corrupted__file_contains_partial_rows_,
                                             fileName));
                            this.LoadFailed = true;
                            return;
                        }
                    }
                }

                // For the running file the data position moves to the current end of the file,
                // past the rows counted above.
                if (IsRunningFile(this))
                {
                    binaryDataPosition = dataFileLength;
                }

                dataXtr.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                Notify(NotificationLevel.Exception, 1008, ex.Message);
                this.LoadFailed = true;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        private delegate void NotifyDelegate(NotificationLevel notificationLevel, ushort notificationCode, string message);
        /// <summary>
        /// Re-invokes itself on the UI thread when the caller is on another thread; on the UI
        /// thread it notifies without a dialog.
        /// </summary>
        private void Notify(NotificationLevel notificationLevel, ushort notificationCode, string message)
        {

            if (App.InvokeRequiredForUI)
            {
                App.InvokeForUI(new NotifyDelegate(Notify), new object[] { notificationLevel, notificationCode, message });

            }
            else
            {
                MainAppNotify.NotifyNoDialog(notificationLevel, notificationCode, message);
            }
        }

        /// <summary>
        /// This function creates a data accessor. This should be done by GetFileInstrumentType(fileName, out bool)
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public InstrumentType GetFileInstrumentType(string fileName, out bool isTriosFormat)
        {
            // Discards the sniffed header size and keeps only the type and the format flag.
            int headerSize;
            return GetFileInstrumentType(fileName, out headerSize, out isTriosFormat);
        }

        public void SetNGVariables(IThermalDataFile resultsDoc)
        {
            throw new NotImplementedException();
        }

        public static InstrumentType GetFileInfo(string fileName, out bool isTriosFormat)
        {
            // Builds a throwaway instance from an empty header, which only sets LoadFailed, and
            // uses it to sniff the file's type.
            NGDataFileInfo tmpHeader = new NGDataFileInfo("", null);
            InstrumentType type = tmpHeader.GetFileInstrumentType(fileName, out isTriosFormat);
           
            //Redundant
            isTriosFormat = tmpHeader.IsTriosFormat;

            return type;
        }


        /// <summary>
        /// The purpose of this function is to maintain a QS compatible file for DMA (TMA, SDMA)
        /// because rheology code is using the data file header, not the data file itself.
        /// Here is sample QS style data file header:
        /// 
        /// CLOSED
        /// Version 1.0
        /// PL_Ver 4.0
        /// SampleDims 1.0, 2.0, 3.0
        /// Jig B 0.1 0.2 0.3
        /// Locale en-US
        /// Mode 0
        /// StorageName
        /// XLog 0
        /// ViscMeas 0
        /// FreqMeas 0
        /// StepScanMeas 0
        /// EstCornerFreq 0
        /// Test StressCompliance
        /// ViscModel 0
        /// Freq 10
        /// Arg1 1000
        /// Arg2 0
        /// Arg3 15.05128205
        /// Arg4 0
        /// Arg5 1000
        /// Arg6 0
        /// Arg7 0
        /// ExpTime 2011-04-11 16:24:56
        /// SampType 0
        /// TestMethod CurveCircle
        /// ExcitMode 0
        /// InstModel DMA983
        /// InstSerNo VP0035
        /// Outputs 9
        /// AmplKind SigTime
        /// AmplUnits 
        /// AmplDains 0
        /// PhaseKind PhZScale
        /// PhaseUnits Degrees
        /// PhaseDigits 4
        /// FxKind SigTime
        /// FxUnits 
        /// FxDigits 3
        /// FyKind SigTime
        /// FyUnits 
        /// FyDigits 3
        /// ProbTempDigits 2
        /// ProbTempKind DegreesC
        /// CtrlTempDigits 2
        /// CtrlTempKind DegreesC
        /// CtrlTempKind DegreesC
        /// ReservedKind SigTemp
        /// ReservedUnits K
        /// ReservedDigits 3
        /// SampleSizeX 3
        /// SampleSizeY 2
        /// SampleSizeZ 1
        /// 
        /// CalroVex Thermal Experiment File
        /// 
        /// </summary>
        /// <returns></returns>
        public string GetQSStyleHeader()
        {
            // Builds a line-based header: CLOSED on the first line, then Version with its stored
            // value or 1.0, then every other parameter as key, space, value and CRLF in dictionary
            // order. NSig and keys starting with Sig are left out, so signal entries never appear.
            // An empty parameters dictionary gives just the CLOSED and Version 1.0 lines.
            StringBuilder sbHeader = new StringBuilder();
            sbHeader.Append("CLOSED" + "\r\n");

            AppendLine("Version", parameters.ContainsKey("Version") ? parameters["Version"] : "1.0", sbHeader);

            foreach (string key in parameters.Keys)
            {
                if (key != "Version" && key != "NSig" && !key.StartsWith("Sig"))
                {
                    AppendParameter(key, sbHeader);
                }
                else
                    continue;
            }
            return sbHeader.ToString();
        }

        [Localizable(false)]
        private void AppendLine(string key, string data, StringBuilder builder)
        {
            builder.Append(key); builder.Append(" "); builder.Append(data); builder.Append("\r\n");
        }

        [Localizable(false)]
        private void AppendParameter(string key, StringBuilder builder)
        {
            builder.Append(key); builder.Append(" "); builder.Append(this.parameters[key]);builder.Append("\r\n");
        }

        public void Update(NGDataFileInfo source)
        {
            // Copies another instance's header text and parses it again, blanking the stored text
            // first because the DataHeader setter only parses into an empty value. The file name
            // is saved and restored because the new parse can call Clear, which blanks it.
            string dataFileNameSave = this.dataFileName;

            //Will re-read binary position
            this.dataHeader = "";
            this.DataHeader = source.dataHeader;
            this.dataFileName = dataFileNameSave;
        }

#region static methods used by "ExperimentCommonProvider"

        public static object DeserializeXmlStringToObject(Type type, string xmlTobeDeserialized, Assembly asm)
        {
            // Deserializes UTF-8 XML text into the given type, with external resolution turned off
            // on the reader. An exception whose inner message does not contain "<GDMType" is
            // reported and rethrown. An exception with no inner exception, or whose inner message
            // contains it, is swallowed, and null is returned.
            object obj = null;
            
            XmlSerializer xmlSerialized = new XmlSerializer(type);
            MemoryStream memStream = new MemoryStream(new UTF8Encoding().GetBytes(xmlTobeDeserialized));
            XmlTextReader xTextReader = new XmlTextReader(memStream);
            xTextReader.XmlResolver = null;
            try
            {
                obj = xmlSerialized.Deserialize(xTextReader);
            }
            catch(Exception e)
            {
                if(e.InnerException != null && e.InnerException.Message.IndexOf("<GDMType", StringComparison.Ordinal) < 0)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Exception, 1146, e.Message, e);
                    throw;
                }

            }
            return obj;
        }

#endregion static methods

    }

 #endregion public methods
}
