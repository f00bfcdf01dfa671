using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.ThermalCommon.Legacy
{
    /// <summary>
    /// This class is to read .QSA and .SDT files header.
    /// It also has the load method to load all the data in the files.
    /// </summary>
    public class QSDataFileInfo
    {
        #region class QSDataFileInfo.QSSampleInfo
        public class QSSampleInfo
        {
            /// <summary>
            ///  constructor
            /// </summary>
            /// <param name="fileInfo"></param>
            public QSSampleInfo(QSDataFileInfo fileInfo)
            {
                _fileInfo = fileInfo;

                // These are copied once when the object is built. SampleInfo creates a new object
                // on each access, so the values follow the current parameters.
                SampleSize = _SampleSize;
                ReferencePanMass = _ReferencePanMass;
            }

            #region Properties

            public string _Name
            {
                get
                {
                    if (_fileInfo.Parameters.ContainsKey("Sample"))
                    {
                        return _fileInfo.Parameters["Sample"];
                    }

                    return string.Empty;
                }
            }

            public string _Comments
            {
                get
                {
                    if (_fileInfo.Parameters.ContainsKey("Comment"))
                    {
                        return _fileInfo.Parameters["Comment"];
                    }

                    return string.Empty;
                }
            }

            public string _Operator
            {
                get
                {
                    if (_fileInfo.Parameters.ContainsKey("Operator"))
                    {
                        return _fileInfo.Parameters["Operator"];
                    }

                    return string.Empty;
                }
            }

            public string _FilePath
            {
                get
                {
                    if (_fileInfo.Parameters.ContainsKey("File"))
                    {
                        return _fileInfo.Parameters["File"];
                    }

                    return string.Empty;
                }
            }

            public string _Project
            {
                get
                {
                    if (_fileInfo.Parameters.ContainsKey("Project"))
                    {
                        return _fileInfo.Parameters["Project"];
                    }

                    return string.Empty;
                }
            }

            /// <summary>
            /// not used
            /// </summary>
            public string _PanTypeId
            {
                get
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// reference pan mass
            /// </summary>
            public double _ReferencePanMass
            {
                get
                {
                    return 0.0;
                }
            }

            /// <summary>
            /// reference pan number
            /// </summary>
            public int _ReferencePanNumber
            {
                get
                {
                    return 0;
                }
            }

            /// <summary>
            /// reference size
            /// </summary>
            public double _ReferenceSize
            {
                get
                {
                    return 0.0;
                }
            }

            /// <summary>
            /// sample pan mass
            /// </summary>
            public double _SamplePanMass
            {
                get
                {
                    return 0.0;
                }
            }

            /// <summary>
            /// sample pan number
            /// </summary>
            public int _SamplePanNumber
            {
                get
                {
                    return 0;
                }
            }

            /// <summary>
            /// sample size
            /// </summary>
            public double _SampleSize
            {
                get
                {
                    double _t_sample_size = 0.0;

                    if (_fileInfo.Parameters.ContainsKey("Size"))
                    {
                        string sampleSize = _fileInfo.Parameters["Size"];
                        char[] delimiter = new char[] { '\t', ' ' };
                        // A unit such as "12.5 mg" follows the number. Only the first token is
                        // parsed, invariant culture, and anything unparsable gives 0.
                        string[] _a_data = sampleSize.Split(delimiter);

                        double _t_double_rcv;
                        if (_a_data.Length != 0 && Double.TryParse(_a_data[0],
                                                                  System.Globalization.NumberStyles.Number,
                                                                  System.Globalization.CultureInfo.InvariantCulture,
                                                                  out _t_double_rcv))
                        {
                            _t_sample_size = _t_double_rcv;
                        }
                    }

                    return _t_sample_size;
                }
            }

            #endregion

            #region member data
            private readonly QSDataFileInfo _fileInfo;
            public double SampleSize;
            public double ReferencePanMass;
            #endregion
        }
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="headerOnly"></param>
        public QSDataFileInfo(string fileName, bool headerOnly)
        {
            DataFileName = fileName;
            LoadDataFile(fileName, headerOnly);
        }

        #region Public methods

        /// <summary>
        /// Method to retrieve the instrument type from a QSS file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetInstrumentTypeFromFile(string fileName)
        {
            var _pDict = LoadDataFileHeader(fileName);
            // The header must contain an Instrument key, or the indexer throws. Only the first
            // word gets the QS prefix.
            var _a_data = _pDict["Instrument"].Split(' ');

            string instrumentType;
            instrumentType = "QS" + _a_data[0];

            return instrumentType;
        }

        /// <summary>
        /// this function get the parameter data in the header part of the file
        /// </summary>
        /// <returns>the string in the parameter data block</returns>
        private string GetParameterBlockString()
        {
            StringBuilder parameterString = new StringBuilder();

            // Returns empty until a full load has set binaryDataPosition.
            if (BinaryDataPosition != 0 && DataFileName.Length != 0)
            {
                FileStream fileStream = File.Open(DataFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using (StreamReader reader = new StreamReader(fileStream))
                {
                    long parameterDataLength;

                    // The 2 takes off the form feed and the byte before it. For UTF-16, bytes are
                    // halved to get characters, and the byte order mark and trailing bytes are
                    // taken off first.
                    parameterDataLength = this.binaryDataPosition - 2;

                    if (isUnicoded)
                    {
                        parameterDataLength = (this.binaryDataPosition - 5) / 2;
                    }

                    char[] lineData = new char[parameterDataLength];
                    reader.ReadBlock(lineData, 0, (int)parameterDataLength);
                    parameterString.Append(lineData);
                }
            }

            return parameterString.ToString();
        }
        #endregion

        #region Instrument type checking functions

        [System.ComponentModel.Localizable(false)]
        private static string[] stringLookup = new string[]
        {
            "DSC Autosampler", "2010 DSC", "2910 DSC", "2910 MDSC", "2920 DSC", "2920 MDSC",
            "2050 TGA", "2950 TGA HR", "2950 TGA", "AutoTGA 2950HR", "AutoTGA 2950", "2940 TMA",
            "2960 SDT", "2980 DMA",
            "2970 DEA",            // DEA only instrument software also has installed modules 2970,2980 and 983.
            "Module Loader",
            // we are just going to ignore the 983 instrument, so any instrument file with a
            //  module item that is labelled as 983 will be changed to DMA
            "983 DMA",
            // Some SYS settings files say 'TA Module Interface' for an instrument, so if that is detected then
            //  do a second scan more carefully to see if it is a DEA or DMA instrument
            "TA Module Interface",
            "slot-2910Auto", "slot-2920Auto", "slot-GoCats!",
            // QSeries
            "DSC Q10", "DSC Q100", "TGA Q50", "TGA Q500", "TMA Q400","SDT Q600", "DMA Q800",  "3910 AutoDSC", "DSC Q1000", "3920 AutoDSC",
            "DSC Q10P", "TGA Q5000","DSC Q20","DSC Q200","DSC Q2000","DSC Q20P","TGA 1000",
            "DEA", "DMA", "DSC", "TGA", "TMA"
        };

        /// <summary>
        /// Determines the Instrument type from an instrument or module header line
        /// </summary>
        /// <param name="checkString"></param>
        /// <returns></returns>
        public InstrumentType GetFileInstrumentType(string checkString)
        {
            string deviceString = GetInstrumentValueFromHeaderLine(checkString);
            if (InstrumentNameIndicatesTma(deviceString))
            {
                return InstrumentType.QSeriesTma2940;
            }

            InstrumentType instType;
            String legacyDevice;

            // The check is for greater than 0, so "Next Gen " at the very start of the line is not
            // matched. The NG replacement turns "Next Gen 1041" into the token NG1041.
            if (checkString.IndexOf("Next Gen ", StringComparison.Ordinal) > 0)
            {
                // handle NG Gen legacies
                var nextGen = checkString.Replace("Next Gen ", "NG");
                var nextGenToken = nextGen.Split(new[] { '\t', ' ' });
                legacyDevice = nextGenToken.Length > 1 ? nextGenToken[1] : deviceString;
            }
            else
            {
                var token = checkString.Split(new[] { '\t', ' ' });
                legacyDevice = token.Length > 1 ? token[1] : deviceString;
            }

            // initially try the old NGxx method 
            try
            {
                // Enum.Parse is case-sensitive. Any name not in InstrumentType throws
                // ArgumentException and falls back to the SDT check.
                instType = (InstrumentType)Enum.Parse(typeof(InstrumentType), legacyDevice);

                switch (instType)
                {
                    case InstrumentType.NG1041_DSC:
                        instType = InstrumentType.NGDSC;
                        break;
                    case InstrumentType.NG1043_DMA:
                        instType = InstrumentType.NGDMA;
                        break;
                    case InstrumentType.NG1040_TGA:
                        instType = InstrumentType.NGTGA;
                        break;
                    case InstrumentType.NG1013_DEA:
                        instType = InstrumentType.NG_DEA;
                        break;
                    case InstrumentType.NG1042_TMA:
                        instType = InstrumentType.QSeriesTma2940;
                        break;
                    // Every other parsed enum value, even one from the QSeries names, goes through
                    // the SDT name check and is mapped to NG_DEA or Undefined.
                    default: // SDT
                        instType = CheckSdtInstrumentType(legacyDevice);
                        break;
                }
            }
            catch (ArgumentException)
            {   
                instType = CheckSdtInstrumentType(legacyDevice);  
            }

            // This TMA check matches the one at the start, so it only takes effect if that one did
            // not.
            if (instType == InstrumentType.Undefined && InstrumentNameIndicatesTma(deviceString))
            {
                instType = InstrumentType.QSeriesTma2940;
            }

            return instType;
        }

        [System.ComponentModel.Localizable(false)]
        private static String GetInstrumentValueFromHeaderLine(String headerLine)
        {
            if (String.IsNullOrWhiteSpace(headerLine))
            {
                return String.Empty;
            }

            var separatorIndex = headerLine.IndexOfAny(new[] { ' ', '\t' });
            if (separatorIndex > 0 && separatorIndex + 1 < headerLine.Length)
            {
                return headerLine.Substring(separatorIndex + 1).Trim();
            }

            return String.Empty;
        }

        /// <summary>
        /// Returns <c>true</c> if the instrument name refers to a TMA (legacy name, NG token,
        /// or a name that holds "TMA" as a separate word).
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        internal static bool InstrumentNameIndicatesTma(String instrumentName)
        {
            if (String.IsNullOrWhiteSpace(instrumentName))
            {
                return false;
            }

            if (String.Equals(instrumentName, "TMA", StringComparison.OrdinalIgnoreCase)
                || String.Equals(instrumentName, "NGTMA", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // Accept a case-insensitive match with any legacy lookup entry containing "TMA".
            foreach (var lookup in stringLookup)
            {
                // An entry counts only if it contains TMA and also equals the whole name. "2940
                // TMA" matches, "2940" alone does not.
                if (lookup.IndexOf("TMA", StringComparison.OrdinalIgnoreCase) >= 0
                    && String.Equals(lookup, instrumentName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            // Last-resort whole-word match. Only token equal to "TMA" qualifies.
            foreach (var token in instrumentName.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (String.Equals(token, "TMA", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Formats the Q Series TMA Size parameter line for single-line header displays.
        /// </summary>
        /// <param name="sizeParameter">Raw Size parameter value such as "0.23500000000 mm"</param>
        /// <returns>Display text with four decimal places and no tab separator.</returns>
        [System.ComponentModel.Localizable(false)]
        public static String FormatQSeriesTmaSampleSizeDisplay(String sizeParameter)
        {
            if (String.IsNullOrWhiteSpace(sizeParameter))
            {
                return String.Empty;
            }

            var delimiters = new[] { ' ', '\t' };
            String[] sizeParts = sizeParameter.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            double parsedSize;

            if (sizeParts.Length > 0 && Double.TryParse(sizeParts[0], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out parsedSize))
            {
                // When units are present, the last token is used as the unit. A bare number
                // defaults to mm, so "0.235" gives "0.2350 mm".
                String units = sizeParts.Length > 1 ? sizeParts[sizeParts.Length - 1] : "mm";
                return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F4} {1}", parsedSize, units);
            }

            // Text that does not parse is returned trimmed and unchanged.
            return sizeParameter.Trim();
        }

        private static InstrumentType CheckSdtInstrumentType(string checkString)
        {
            var instrument = InstrumentType.Undefined;

            if (!String.IsNullOrEmpty(checkString))
            {
                if (String.CompareOrdinal(checkString, "2960") == 0
                    || String.CompareOrdinal(checkString, "SDT") == 0)
                {
                    instrument = InstrumentType.NG_DEA;
                }
                else if (String.CompareOrdinal(checkString, "TGA-DTA") == 0
                        || String.CompareOrdinal(checkString, "DSC-TGA") == 0)
                {
                    instrument = InstrumentType.NG_DEA;
                }
            }

            return instrument;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The instrument serial number as it exists within the data file.
        /// </summary>
        public string InstrumentSerialNo
        {
            get
            {
                string iSerialNo = string.Empty;
                Parameters.TryGetValue("InstSerial", out iSerialNo);
                return iSerialNo ?? string.Empty;
            }
        }

        /// <summary>
        /// Returns the instrument type as it is defined in the data file 
        /// </summary>
        public string InstrumentTypeString
        {
            get
            {
                if (IsQSeriesTmaFile)
                {
                    string instrumentParameter;
                    if (Parameters.TryGetValue("Instrument", out instrumentParameter) && !String.IsNullOrWhiteSpace(instrumentParameter))
                    {
                        return instrumentParameter;
                    }
                    return "TMA";
                }

                return instType.ToString();
            }
        }

        /// <summary>
        /// Returns <c>true</c> if this file was written by a QSeries instrument running in TMA mode.
        /// </summary>
        public bool IsQSeriesTmaFile
        {
            get
            {
                if (instType == InstrumentType.QSeriesTma2940)
                {
                    return true;
                }

                string instrumentParameter;
                return Parameters.TryGetValue("Instrument", out instrumentParameter) && InstrumentNameIndicatesTma(instrumentParameter);
            }
        }

        /// <summary>
        /// Q Series TMA sample size formatted for single-line data file header display.
        /// </summary>
        public string QSeriesTmaSampleSizeDisplay
        {
            get
            {
                string sizeParameter;
                if (IsQSeriesTmaFile && Parameters.TryGetValue("Size", out sizeParameter))
                {
                    return FormatQSeriesTmaSampleSizeDisplay(sizeParameter);
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Returns the method name as it exists in the data file 
        /// </summary>
        public string MethodName
        {
            get
            {
                string mName = string.Empty;
                Parameters.TryGetValue("Method", out mName);
                return mName ?? string.Empty;
            }
        }

        /// <summary>
        /// Returns the start time of the experiment
        /// </summary>
        public DateTime ExperimentStartTime
        {
            get
            {
                string date, time;

                if (Parameters.TryGetValue("Date", out date)
                    && Parameters.TryGetValue("Time", out time)
                    && DateTime.TryParse(date + " " + time, out DateTime startTime))
                {
                    return startTime;
                }

                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Returns True if a method log postion is in the file.
        /// </summary>
        public bool HasMethodLog
        {
            get { return methodLogPosition > 0; }
        }

        /// <summary>
        /// Returns true of there is a save analysis block in the file.
        /// </summary>
        public bool HasSavedAnalysis
        {
            get { return analysisBlockPosition > 0; }
        }
        
        /// <summary>
        /// The language the header file was saved in.
        /// </summary>
        public string Language
        {
            get { return language; }
        }

        /// <summary>
        /// The instrument type as it exists in the file.
        /// </summary>
        public InstrumentType InstType
        {
            get { return instType; }
        }

        /// <summary>
        /// Gets whether or not the file is still active (<c>true</c>) or closed (<c>false</c>).
        /// </summary>
        public bool IsFileActive
        {
            get
            {
                bool isActive;
                // Use this instead of File.OpenText() so that it is shared read write so that it can be 
                // opened and checked if somewhere else
                FileStream fileStream = File.Open(DataFileName,
                    FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                using (StreamReader reader = new StreamReader(fileStream))
                {
                    string dataStatus = reader.ReadLine();
                    // This status check also refreshes FileStatus, which GetDataPositions later
                    // reads.
                    parameters["FileStatus"] = dataStatus;
                    reader.Close();
                    isActive = dataStatus == "ACTIVE";
                }

                fileStream.Close();

                return isActive;
            }
        }

        /// <summary>
        /// The length of the data file in bytes.
        /// </summary>
        public long DataFileLength
        {
            get { return dataFileLength; }
            set { dataFileLength = value; }
        }

        /// <summary>
        /// The record size of each method log.
        /// </summary>
        public int MethodLogRecordSize
        {
            get { return methodLogRecordSize; }
            set { methodLogRecordSize = value; }
        }

        /// <summary>
        /// True if Unicoded file. The header can be UTF-16 for Unicoded files 
        /// or CP-1252 for ANSI files depending on the language.
        /// </summary>
        public bool IsUnicoded
        {
            get { return isUnicoded; }
        }

        /// <summary>
        /// All of the parameter data.
        /// </summary>
        public string DataHeader
        {
            get
            {
                // The header text is read from disk only the first time it is needed and then
                // kept.
                dataHeader = dataHeader.Length == 0 ? GetParameterBlockString() : dataHeader;
                return dataHeader;
            }
        }

        /// <summary>
        /// The position in the data file of the start of the method log.
        /// </summary>
        public long MethodLogPosition
        {
            get { return methodLogPosition; }
            set { methodLogPosition = value; }
        }

        /// <summary>
        /// The position in the data file of the start of the saved analysis block.
        /// </summary>
        public long AnalysisBlockPosition
        {
            get { return analysisBlockPosition; }
        }

        /// <summary>
        /// Gets a dictionary of all of the parameters in the data file header.
        /// </summary>
        public Dictionary<string, string> Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// The data file name 
        /// </summary>
        public string DataFileName { get; private set; }

        /// <summary>
        /// Returns true if this is a QSeries or later file.
        /// </summary>
        public bool IsQSFile
        {
            get { return InstrumentHelper.CheckIfIsQSeries(InstType); }
        }

        /// <summary>
        /// Returns true if this is a Next Gen file.
        /// </summary>
        public bool IsNGFile
        {
            // This relies on the NG types lying between NG_TGA and QSeriesTma2940 in the enum, so
            // reordering InstrumentType changes the result.
            get { return InstType >= InstrumentType.NGTGA && InstType <= InstrumentType.QSeriesTma2940; }
        }

        /// <summary>
        /// Returns true if this is a Next Gen or QSeries file.
        /// </summary>
        public bool IsThermalFile
        {
            get
            {
                return
                    InstType >= InstrumentType.NGTGA && InstType <= InstrumentType.QSeriesTma2940 ||
                    InstType > InstrumentType.CLASS_L2_Standalone && InstType < InstrumentType.CLASS_MechanicalDsc;
            }
        }

        /// <summary>
        /// Returns if the sample is a blank.
        /// </summary>
        public bool IsBlankSample
        {
            get
            {
                string size;
                parameters.TryGetValue("Size", out size);

                // For Tzero, a valid sample will have a size. If it is a blank, no size will be recorded.
                if (string.IsNullOrEmpty(size))
                {
                    return true;
                }

                // Only the number before the first space is read, for example "0.0 mg" gives 0.
                return Convert.ToDouble(size.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture) == 0.0;
            }
        }

        /// <summary>
        /// The position in the data file of the start of the signal data.
        /// </summary>
        public long BinaryDataPosition
        {
            get { return binaryDataPosition; }
        }

        /// <summary>
        /// The number of signal columns in the data file.
        /// </summary>
        public int NumOfColumns
        {
            get { return numOfColumns; }
        }

        /// <summary>
        /// The number of data points in the data file.
        /// </summary>
        public int NumOfDataPoints
        {
            get { return numOfDataPoints; }
            set { numOfDataPoints = value; }
        }
        #endregion Public Properties

        #region Private Member Data

        private string language = "";
        private InstrumentType instType;
        private long dataFileLength;
        private int methodLogRecordSize;
        private bool isUnicoded = true;
        private string dataHeader = "";
        private long methodLogPosition;
        private long analysisBlockPosition;
        private long binaryDataPosition;
        private int numOfColumns;
        private int numOfDataPoints;
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        #endregion Private Member Data

        #region Public Data Types

        /// <summary>
        /// Sample information stored in the data file
        /// </summary>
        public QSSampleInfo SampleInfo
        {
            get { return new QSSampleInfo(this); }
        }

        #endregion Public Data Types

        #region Loading Data Files With File Length Functions

        /// <summary>
        /// Clear all member data
        /// </summary>
        public void Clear()
        {
            this.analysisBlockPosition = 0;
            this.binaryDataPosition = 0;
            this.instType = InstrumentType.Undefined;
            this.isUnicoded = true;
            this.language = "";
            this.methodLogPosition = 0;
            this.methodLogRecordSize = 0;
            this.numOfColumns = 0;
            this.numOfDataPoints = 0;
            this.dataHeader = "";
            this.parameters.Clear();
            this.dataFileLength = 0;
        }

        /// <summary>
        /// Refreshes the header information and the data positions
        /// </summary>
        public void RefreshDataFileInfo()
        {
            LoadDataFile(DataFileName, false);
        }

        /// <summary>
        /// Reading the header information only from the given file name
        /// </summary>
        /// <param name="fileName">File path</param>
        public Dictionary<string, string> LoadDataFileHeader(string fileName)
        {
            var headerInfo = new Dictionary<string, string>();

            FileStream fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            if (fileStream == null)
            {
                throw new IOException(string.Format(ThermalResources.Properties.Resources.QSDataFileInfo_LoadDataFileHeader_Cannot_open_file___0__, fileName));
            }

            using (StreamReader reader = new StreamReader(fileStream))
            {
                char[] delimiter = { ' ', '\t' };
                bool firstLine = false;
                try
                {
                    string language = "";

                    while (true)
                    {
                        // Parsing stops at the form feed, which ends the text header. The binary
                        // signal data comes after it.
                        if (reader.Peek() == 12) //Form Feed
                        {
                            break;
                        }
                        string dataLine = reader.ReadLine();
                        if (dataLine != null)
                        {
                            dataLine = dataLine.Trim();
                        }

                        if (!firstLine)
                        {
                            firstLine = true;
                            bool processLine = true;

                            if (dataLine != null)
                            {
                                string upperDataLine = dataLine.ToUpper();

                                // This uses the same status check as LoadDataFile, but this method
                                // keeps its own dictionary and language and does not change this
                                // instance.
                                if (upperDataLine != "ACTIVE" && upperDataLine != "CLOSED" && upperDataLine != "REJECT" && !upperDataLine.StartsWith("RUN"))
                                {
                                    // contents of the data file header don't meet our
                                    //  standards, we cannot recognize this file as
                                    //  one of ours.
                                    return headerInfo;    // get out of here
                                }

                                if (upperDataLine.StartsWith("RUN"))
                                {
                                    // if the run has been aborted then we want to set the FileStatus to closed
                                    headerInfo["FileStatus"] = "CLOSED";
                                    processLine = false;
                                }
                                headerInfo["FileStatus"] = upperDataLine;
                            }

                            if (processLine)
                            {
                                continue;
                            }
                        }

                        if (dataLine == null)
                        {
                            break;
                        }

                        if (dataLine != null)
                        {
                            int strIndex = dataLine.IndexOfAny(delimiter);
                            if (strIndex > 0)
                            {
                                string header = dataLine.Substring(0, strIndex).Trim();
                                string data = dataLine.Substring(strIndex + 1).Trim();

                                if (header == "Language")
                                {
                                    language = (data != "English") ? data : "";
                                }

                                if (language.Length > 0 && header != "Language")
                                {
                                    header = header + "." + language;
                                }

                                if (headerInfo.ContainsKey(header))
                                {
                                    headerInfo[header] += ("\r\n" + data);
                                }
                                else
                                {
                                    headerInfo[header] = dataLine.Substring(strIndex + 1).Trim();
                                }
                            }
                        }
                    }
                    return headerInfo;
                }
                catch (IOException)
                {
                    throw;
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Load the data file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="headerOnly"></param>
        public void LoadDataFile(string fileName, bool headerOnly)
        {
            Clear();
            DataFileName = fileName;

            FileStream fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            if (fileStream == null)
            {
                throw new IOException(string.Format(ThermalResources.Properties.Resources.QSDataFileInfo_LoadDataFileHeader_Cannot_open_file___0__, fileName));
            }

            BinaryReader bReader = null;
            // ASCII encoding (7-bit) is insufficient to read the header because it can have
            // values that are > 127 (e.g. deg symbols), so it is set to the legacy code page 1252
            // which corresponds with the legacy 'ANSI' encoding 
            using (StreamReader reader = new StreamReader(fileStream, Encoding.GetEncoding(1252)))
            {
                DataFileLength = reader.BaseStream.Length;
                if (DataFileLength == 0)
                {
                    return;
                }

                char[] delimiter = { ' ', '\t' };
                bool firstLine = false;
                try
                {
                    int headerLength = 0;

                    while (true)
                    {
                        if (reader.Peek() == 12) //Form Feed
                        {
                            headerLength++;     // '\f'

                            // The reader was built with code page 1252 and no byte order mark
                            // detection setting, so this reports whether a UTF-16 mark was found.
                            // The header positions below depend on it.
                            isUnicoded = reader.CurrentEncoding.EncodingName == "Unicode";

                            if (isUnicoded)
                            {
                                // For UTF-16, every counted character is two bytes, plus the form
                                // feed. This value is replaced later by the exact position after
                                // the column byte.
                                binaryDataPosition = 1 + (headerLength + 1) * 2;
                            }
                            else
                            {
                                binaryDataPosition = 1 + headerLength;
                            }

                            break;
                        }
                        string dataLine = reader.ReadLine();
                        if (dataLine != null)
                        {
                            // The 2 assumes every line ends in CR LF. ReadLine removes the line
                            // break, so it is added back to keep a byte count.
                            headerLength += dataLine.Length + 2; //added + 2, because line changed in the file
                        }

                        if (dataLine != null)
                        {
                            dataLine = dataLine.Trim();
                        }

                        if (!firstLine)
                        {
                            firstLine = true;
                            bool processLine = true;
                            if (dataLine != null)
                            {
                                string upperDataLine = dataLine.ToUpper();
                                // The first line must be a file status word. Any other file is
                                // left loaded with no parameters.
                                if (upperDataLine != "ACTIVE" && upperDataLine != "CLOSED" && upperDataLine != "REJECT" && !upperDataLine.StartsWith("RUN"))
                                {
                                    // contents of the data file header don't meet our
                                    //  standards, we cannot recognize this file as
                                    //  one of ours.
                                    return;    // get out of here
                                }

                                // A line starting with RUN sets the status to CLOSED and is then
                                // also parsed as a parameter line.
                                if (upperDataLine.StartsWith("RUN"))
                                {
                                    // if the run has been aborted then we want to set the FileStatus to closed
                                    this.parameters["FileStatus"] = "CLOSED";

                                    processLine = false;
                                }
                                else
                                {
                                    this.parameters["FileStatus"] = upperDataLine;
                                }
                            }

                            if (processLine)
                            {
                                continue;
                            }
                        }
                        if (dataLine == null)
                        {
                            return;
                        }
                        if (dataLine != null)
                        {
                            int strIndex = dataLine.IndexOfAny(delimiter);
                            if (strIndex > 0)
                            {
                                string header = dataLine.Substring(0, strIndex).Trim();
                                string data = dataLine.Substring(strIndex + 1).Trim();

                                if (header == "Language")
                                {
                                    this.language = (data != "English") ? data : "";
                                }
                                else if (header == "Instrument")
                                {
                                    instType = GetFileInstrumentType(dataLine);
                                }
                                else if (!IsQSFile && header == "Module")
                                {
                                    instType = GetFileInstrumentType(dataLine);
                                }
                                else if (header == "Nsig")
                                {
                                    // Convert.ToInt32 throws FormatException on a non-numeric
                                    // Nsig, and that exception is not caught here.
                                    numOfColumns = Convert.ToInt32(data);
                                }

                                // After a non-English Language line, every later key gets a
                                // ".language" suffix. Reads by plain names such as "Size" then
                                // find nothing.
                                if (this.language.Length > 0 && header != "Language")
                                {
                                    header = header + "." + this.language;
                                }

                                // Repeated keys are joined with CR LF instead of being replaced,
                                // so multi-line values keep every line.
                                if (parameters.ContainsKey(header))
                                {
                                    this.parameters[header] += ("\r\n" + data);
                                }
                                else
                                {
                                    this.parameters[header] = dataLine.Substring(strIndex + 1).Trim();
                                }
                            }
                        }
                    }

                    reader.Close();

                    if (headerOnly)
                    {
                        return;
                    }

                    fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                    bReader = new BinaryReader(fileStream);
                    // Header characters were counted through a 1252 reader, so in a UTF-16 file
                    // each one is two bytes. Starting 128 characters early leaves room for line
                    // breaks counted as 2 that were really 1, before the form feed is searched for
                    // byte by byte.
                    int dataLength = isUnicoded ? (headerLength - 128) * 2 : headerLength - 128;
                    bReader.BaseStream.Position = dataLength;

                    // Look for the form feed character
                    do { } while (bReader.ReadByte() != '\f');

                    if (isUnicoded)
                    {
                        // In a UTF-16 file the form feed is followed by its high zero byte, which
                        // must be skipped before the column count.
                        bReader.ReadByte();                   // skip NULL
                    }

                    // The column count after the form feed is a single byte. It replaces the value
                    // taken from the Nsig header line.
                    numOfColumns = bReader.ReadByte();      // number of signal; it's not WORD
                    binaryDataPosition = bReader.BaseStream.Position;

                    numOfDataPoints = GetDataPositions(bReader);

                    return;
                }
                catch (EndOfStreamException)
                {
                    return;
                }
                catch (IOException)
                {
                    throw;
                }
                finally
                {
                    // The binary reader exists only when the full load ran, so header-only loads
                    // keep the length read by the StreamReader.
                    if (bReader != null)
                    {
                        dataFileLength = bReader.BaseStream.Length;
                        bReader.Close();
                        fileStream.Close();
                    }
                }
            }
        }

        private long GetSavedAnalysisPosition(BinaryReader bReader, long backwordSearchPos)
        {
            long savedAnalysisPosition = 0;

            // Only the last 128 bytes of the file are checked for the saved analysis marker. No
            // marker means position 0, which HasSavedAnalysis treats as none.
            bReader.BaseStream.Position = backwordSearchPos - 128;

            string blockHeader = new string(bReader.ReadChars(128));
            if (blockHeader.IndexOf("[TAISAV", StringComparison.Ordinal) < 0)
            {
                return savedAnalysisPosition;
            }

            // The marker's tail holds a bracketed number: the offset from the end of the file back
            // to the block header. With file length 10000 and offset 600, the header is searched
            // for at 9400.
            int firstBRIndex = blockHeader.LastIndexOf("[", StringComparison.Ordinal);
            int lastBRIndex = blockHeader.LastIndexOf("]", StringComparison.Ordinal);

            if (firstBRIndex < 0 || lastBRIndex < firstBRIndex)
            {
                return savedAnalysisPosition;
            }

            // Convert.ToInt32 throws on a non-numeric offset, and the exception passes up to the
            // caller.
            long savedAnalysisOffset = Convert.ToInt32(blockHeader.Substring(firstBRIndex + 1, lastBRIndex - firstBRIndex - 1).Trim());

            bReader.BaseStream.Position = backwordSearchPos - savedAnalysisOffset;

            blockHeader = new string(bReader.ReadChars(128));
            int iTap = blockHeader.IndexOf("[TAISAV", StringComparison.Ordinal);
            if (iTap < 0)
            {
                throw new IndexOutOfRangeException(ThermalResources.Properties.Resources.QSDataFileInfo_GetSavedAnalysisPosition_Cannot_find_header_of_the_saved_analysis_data_in_the_file);
            }

            // This is an absolute file position where the "[TAISAV" text starts, not where the
            // 128-byte window starts.
            savedAnalysisPosition = backwordSearchPos - savedAnalysisOffset + iTap;
            return savedAnalysisPosition;
        }

        private int GetDataPositions(BinaryReader bReader)
        {
            this.methodLogPosition = 0;
            this.methodLogRecordSize = 0;

            // get the record length of the saved analysis
            this.analysisBlockPosition = GetSavedAnalysisPosition(bReader, bReader.BaseStream.Length);

            // Each signal column holds one 4-byte single per point. With Nsig 5 a row is 20 bytes.
            // A file with numOfColumns of 0 would make this zero and the division below would
            // throw.
            int colDataSize = numOfColumns * 4;
            // This is the index of the last complete row, not a count. For example, 1000 bytes
            // after binaryDataPosition with 20-byte rows gives 50 rows, which is index 49.
            long dataLength = ((bReader.BaseStream.Length - binaryDataPosition) / colDataSize) - 1;

            if (this.analysisBlockPosition > 0)
            {
                // When a saved analysis block exists, the rows stop at its start and do not run to
                // the end of the file.
                dataLength = (analysisBlockPosition - binaryDataPosition) / colDataSize - 1;
            }

            // This starts as the count of every row. It is reduced only if a method log flag is
            // found.
            long dataPoints = dataLength + 1;

            bReader.BaseStream.Position = binaryDataPosition + (dataLength * colDataSize);

            int guard = 500;  // just in case we have a bad data file
            while ((bReader.BaseStream.Position >= binaryDataPosition) && (--guard > 0))
            {
                if (Equals(bReader.ReadSingle(), -100.0f))   // Check the flag for method log
                {
                    //record length whether # of bytes used by a method log record
                    methodLogRecordSize = (int)bReader.ReadSingle();

                    // A record size of zero is not accepted as a method log. The reader steps back
                    // past both floats it read and past one more row, then keeps scanning.
                    if (methodLogRecordSize == 0)
                    {
                        bReader.BaseStream.Position -= 4;     //backward 4 bytes
                        bReader.BaseStream.Position -= colDataSize + 4;
                        continue;
                    }
                    // Points before the flag are counted from the start of that flag's row. The 4
                    // bytes of the record size value are taken off first.
                    dataPoints = (bReader.BaseStream.Position - 4 - binaryDataPosition) / colDataSize;

                    // The method log starts after the rest of the flag row. Two of that row's
                    // columns have already been read, which is why numOfColumns minus 2 is used.
                    methodLogPosition = bReader.BaseStream.Position + ((numOfColumns - 2) * 4);

                    // Move to end of method log array and read current values
                    bReader.BaseStream.Position = methodLogPosition;

                    // Each method log record starts with a status byte and a type byte, so the
                    // loop stops when fewer than two bytes remain.
                    while (bReader.BaseStream.Position + 2 < bReader.BaseStream.Length)
                    {
                        // get next status flag and next array type
                        bReader.ReadByte();
                        byte n = bReader.ReadByte();

                        // A type byte of 13 marks the last method log record. A saved analysis
                        // block, if there is one, follows that record directly.
                        if (n == 13)
                        {
                            // Set the new position for 8 * 4 bytes : float values
                            // + 2 short values + \0 + beginning point of next method log array

                            if (bReader.BaseStream.Position + methodLogRecordSize - 2 >= bReader.BaseStream.Length)
                            {
                                break;
                            }

                            analysisBlockPosition = bReader.BaseStream.Position + methodLogRecordSize - 2;

                            break;
                        }

                        // Set the new position for 8 * 4 bytes : float values +
                        // 2 short values + \0 or beginning point of next method log array
                        bReader.BaseStream.Position += methodLogRecordSize - 2;

                    }
                    break;
                }
                bReader.BaseStream.Position -= colDataSize + 4;
            }

            // All rows are counted again when the guard ran out, when the file is still ACTIVE, or
            // when a method log was seen but the scan went back past the start of the data.
            if ((guard <= 0) || (Parameters.ContainsKey("FileStatus") && 
                Parameters["FileStatus"] == "ACTIVE" || 
                methodLogRecordSize > 0 && bReader.BaseStream.Position <= binaryDataPosition))
            {
                dataPoints = dataLength + 1;		// adjust for Active file second thru 60th data
            }

            return (int)dataPoints;
        }
        #endregion Loading Data Files With File Length Functions

        /// <summary>
        /// Gets the header as a string with QS style formatting.
        /// </summary>
        /// <returns>A string containing the proper QS style header like the one seen from the DSC et al firmwares.</returns>
        [System.ComponentModel.Localizable(false)]
        public string GetQSStyleHeader()
        {
            var builder = new StringBuilder();

            builder.Append("CLOSED" + "\r\n");
            AppendLine("Version", parameters.ContainsKey("Version") ? parameters["Version"] : "1.0", builder);

            foreach (string key in parameters.Keys)
            {
                // Version is written first. Keys named Nsig or starting with Sig are left out.
                if (key != "Version" && key != "Nsig" && !key.StartsWith("Sig"))
                {
                    AppendParameter(key, builder);
                }
            }
            return builder.ToString();
        }

        private void AppendLine(string key, string data, StringBuilder builder)
        {
            builder.Append(key);
            builder.Append(" ");
            builder.Append(data);
            builder.Append("\r\n");
        }

        private void AppendParameter(string key, StringBuilder builder)
        {
            builder.Append(key);
            builder.Append(" ");
            builder.Append(parameters[key]);
            builder.Append("\r\n");
        }
    }
}
