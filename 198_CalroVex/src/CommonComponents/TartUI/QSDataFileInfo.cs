/*
 * Reads a thermal data file made of a text header of key/value lines, a form-feed character (12)
 * and then binary records of 4-byte floats, and exposes what it finds as properties. LoadDataFile
 * first calls Clear and then parses the header into the shared parameters dictionary, setting the
 * language, instrument type and column count. Unless headerOnly is set, it reopens the file in
 * binary, reads the column count after the form feed and calls GetDataPositions to size the data
 * and find the method log and saved analysis block. Properties, GetParameterBlockString and
 * QSSampleInfo read the stored state afterwards. Through IThermalDataFile only InstType works; the
 * other explicit members throw NotSupportedException.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI;


namespace CalroVex.CommonComponents.TartUI
{
    public class QSDataFileInfo : IThermalDataFile
    {
        /// <summary>
        /// Set from the Instrument or Module header line by GetFileInstrumentType; Clear resets it
        /// to DSCAutoSampler.
        /// </summary>
        private InstrumentType instType;
        /// <summary>
        /// Stream length in bytes, set when loading starts and set again from the binary reader
        /// when the binary pass closes.
        /// </summary>
        private long dataFileLength;
        /// <summary>
        /// Byte length of each method-log record, read as a float right after the -100 marker; 0
        /// when no log was found.
        /// </summary>
        private int methodLogRecordSize;
        /// <summary>
        /// Offset of the first method-log record; 0 means no log, which HasMethodLog relies on.
        /// </summary>
        private long methodLogPosition;
        /// <summary>
        /// Offset of the saved analysis block, or 0 when none; GetDataPositions may replace the
        /// trailer-based value with one found past the method log.
        /// </summary>
        private long analysisBlockPosition;
        /// <summary>
        /// Offset of the first data record; a header-only load leaves the estimate from the
        /// form-feed scan, and the binary pass replaces it with the offset after the column-count
        /// byte.
        /// </summary>
        private long binaryDataPosition;
        /// <summary>
        /// Floats per record; parsed from Nsig and then replaced by the byte after the form feed
        /// when binary data is read.
        /// </summary>
        private int numOfColumns;
        private int numOfDataPoints;

        public string InstrumentSerialNo
        {
            get
            {
                string instSerialNo=string.Empty;
                // TryGetValue sets the out value to null on a miss, so the ?? keeps the
                // empty-string result.
                Parameters.TryGetValue("InstSerial",out instSerialNo);
                return instSerialNo ?? string.Empty;
            }
        }
        
        public string InstrumentTypeString
        {
            get
            {
                return instType.ToString();
            }
        }
        
        public string MethodName
        {
            get
            {
                string methodName = string.Empty;
                Parameters.TryGetValue("Method", out methodName);
                return methodName ?? string.Empty;
            }
        }
        
        public DateTime ExperimentStartTime
        {
            get
            {
                string experimentStartDate;
                string experimentStartTime;

                // Both Date and Time must be present; they are joined with a space and parsed with
                // the current culture, and any miss or parse failure gives DateTime.MinValue.
                if (Parameters.TryGetValue("Date", out experimentStartDate)
                    && Parameters.TryGetValue("Time", out experimentStartTime))
                {
                    DateTime expTime;
                    if (DateTime.TryParse(experimentStartDate + " " + experimentStartTime, out expTime))
                        return expTime;
                }
                return DateTime.MinValue;
            }
        }

        public bool HasMethodLog
        {
            get
            {
               return (methodLogPosition > 0);
            }
        }
        
        public bool HasSavedAnalysis
        {
            get
            {
               return ((analysisBlockPosition > 0L));
            }           
        }
        
        public string Language
        {
            get
            {
               return language;
            }
        }
        
        public InstrumentType InstType
        {
            get
            {
               return instType;
            }
        }
        
        public bool IsFileActive
        {get{
            bool activeStatus;
            // FileShare.ReadWrite lets this open a file that another process still holds for
            // writing; each call reopens the file and reads only its first line.
            var inputStream = File.Open(DataFileName,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
            using(var reader = new StreamReader(inputStream))
            {
                var status = reader.ReadLine();
                // Overwrites the stored FileStatus with the raw first line, not upper-cased, so
                // the equality test below is case-sensitive.
                parameters["FileStatus"]=status;
                reader.Close();
                activeStatus=(status =="ACTIVE");
            }
            inputStream.Close();
            return activeStatus;
            }
        }
        
        public long DataFileLength
        {
            get{ return dataFileLength;}
            set{dataFileLength=value;}
        }
        
        public int MethodLogRecordSize
        {
            get{ return methodLogRecordSize;}
            set{ methodLogRecordSize=value;}
        }
        
        public bool IsUnicoded
        {
            get{ return isUnicoded;}
        }

        public string DataHeader
        {
            get
            {
                // Built lazily from the file on first use; an empty result is not cached, so later
                // calls try again.
                dataHeader=dataHeader.Length==0? GetParameterBlockString() : dataHeader;
                return dataHeader;
          }
        }
        
        public long MethodLogPosition
        {
            get{ return methodLogPosition;}
            set{ methodLogPosition= value;}
        }
        
        public long AnalysisBlockPosition
        {
            get{ return analysisBlockPosition;}
        }

        public Dictionary<string, string> Parameters
        {
            get{ return parameters;}
        }
        
        public bool IsQSFile
        {
            get{ return InstrumentHelper.CheckIfIsQSeries(InstType);}
        }
        
        public bool IsNGFile
        {
            // Depends on NGDSC through NGDMA being a contiguous numeric range in the
            // InstrumentType enum.
            get{ return InstType >= InstrumentType.NGDSC &&
                        InstType <= InstrumentType.NGDMA;}
        }
        
        public bool IsThermalFile
        {
            // True for the NG range or for any type whose numeric value is 1001 to 1043.
            get{ return (InstType >= InstrumentType.NGDSC && InstType <= InstrumentType.NGDMA) ||
                        ((int)InstType > 1000 && (int)InstType < 1044);}
        }

        public bool IsBlankSample
        {
            get
            {
                // A value that is not numeric throws a FormatException.
                string size;
                parameters.TryGetValue("Size", out size);
                // A missing or empty Size counts as blank.
                if (string.IsNullOrEmpty(size)) return true;
                string[] row = size.Split(' ');
                // Only the first space-separated token is parsed, with the invariant culture:
                // "0.000 mg" gives true and "5.2 mg" gives false.
                return Convert.ToDouble(row[0],CultureInfo.InvariantCulture)== 0f;
            }
        }

        public QSSampleInfo SampleInfo 
        {
            get 
            { 
                // A new snapshot is built on each access, so its SampleSize and ReferencePanMass
                // fields reflect the parameters at that moment.
                return new QSSampleInfo(this);
            }
        }
           
        public long BinaryDataPosition
        {
            get{ return binaryDataPosition;}
        }
        
        public int NumOfColumns
        {
            get{ return numOfColumns;}
        }
        
        public int NumOfDataPoints
        {
            get{ return numOfDataPoints;}            
            set{numOfDataPoints=value;}
        }

        public string DataFileName
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Read only by IsClosed, IsRejected and IsReceiving; it starts as idle.
        /// </summary>
        private ReceivingState state = ReceivingState.idle;
        /// <summary>
        /// Empty for English or when no Language line has been read; otherwise it is appended to
        /// later keys as ".Language".
        /// </summary>
        private string language = "";
        /// <summary>
        /// Starts true and is reset to true by Clear; only reaching the form feed sets it from the
        /// reader's detected encoding.
        /// </summary>
        private bool isUnicoded = true;
        /// <summary>
        /// Cache for DataHeader; Clear empties it so the next read rebuilds it.
        /// </summary>
        private string dataHeader = "";

        /// <summary>
        /// Header keys mapped to values; repeated keys are either joined with CRLF or stored as
        /// "Key 2", "Key 3" and so on.
        /// </summary>
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();
        [Localizable(false)]
        private static string[] stringLookup = {    "DSC Autosampler", 
                                                    "2010 DSC", 
                                                    "2910 DSC", 
                                                    "2910 MDSC",
                                                    "2920 DSC", 
                                                    "2920 MDSC", 
                                                    "2050 TGA", 
                                                    "2950 TGA HR",
                                                    "2950 TGA", 
                                                    "AutoTGA 2950HR", 
                                                    "AutoTGA 2950",
                                                    "2940 TMA",
                                                    "2960 SDT", 
                                                    "2980 DMA",
                                                    "2970 DEA", 
                                                    "Module Loader", 
                                                    "983 DMA", 
                                                    "TA Module Interface",
                                                    "slot-2910Auto", 
                                                    "slot-2920Auto", 
                                                    "slot-GoCats!", 
                                                    "DSC Q10", 
                                                    "DSC Q100", 
                                                    "TGA Q50", 
                                                    "TGA Q500",
                                                    "TMA Q400", 
                                                    "SDT Q600", 
                                                    "DMA Q800", 
                                                    "3910 AutoDSC", 
                                                    "DSC Q1000", 
                                                    "3920 AutoDSC", 
                                                    "DSC Q10P", 
                                                    "TGA Q5000", 
                                                    "DSC Q20", 
                                                    "DSC Q200", 
                                                    "DSC Q2000", 
                                                    "DSC Q20P", 
                                                    "TGA 1000", 
                                                    "DEA",
                                                    "DMA",
                                                    "DSC",
                                                    "TGA",
                                                    "TMA"
                                                };
        /// <summary>
        /// DataFileName is set before loading; Clear does not reset it and LoadDataFile sets it
        /// again.
        /// </summary>
        public QSDataFileInfo(string fileName,bool headerOnly, bool splitCommonKeyLines)
        {
            DataFileName = fileName;
            LoadDataFile(fileName, headerOnly, splitCommonKeyLines);
        }

        public String GetInstrumentTypeFromFile(string fileName)
        {
            // Parses a fresh dictionary and leaves this instance's state alone; a header with no
            // Instrument key throws KeyNotFoundException.
            var parms = LoadDataFileHeader(fileName);
            var keyPairs = parms["Instrument"].Split(' ');
            // Only the first space-separated word of the Instrument value is used, with "QS" put
            // in front of it.
            return "QS" + keyPairs[0];
        }


        private string GetParameterBlockString()
        {
            string remodulationData = "";
            
            // Without a known binary offset or file name there is no header extent to read, so an
            // empty string is returned.
            if (BinaryDataPosition == 0L || DataFileName.Length == 0)return remodulationData;
            
            var inputStream = File.Open(DataFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            using (var sr = new StreamReader(inputStream))
            {
                // Header length in characters. For single-byte text, binaryDataPosition 18 gives
                // 16 characters; for UTF-16, 37 gives (37 - 5) / 2 = 16, the same text the
                // form-feed scan counted.
                long length = binaryDataPosition - 2L;
                if (isUnicoded)
                    length = (binaryDataPosition - 5L) / 2L;
                        
                char[] buf = new char[length];
               
                sr.ReadBlock(buf, 0, (int)length);                
                remodulationData = new string(buf);
            }            
            return remodulationData;
        }

        public InstrumentType GetFileInstrumentType(string checkString)
        {
            // The marker must appear after position 0 (the keyword comes first). "Instrument Next
            // Gen DSC" becomes "Instrument NGDSC", and the second token, "NGDSC", is parsed.
            if (checkString.IndexOf("Next Gen ", StringComparison.Ordinal) > 0)
            {
                checkString = checkString.Replace("Next Gen ", "NG");
                var tokens = checkString.Split('\t', ' ');
                if (tokens.Length > 1)
                    checkString = tokens[1];
            }
            else
            {
                // Takes the second tab- or space-separated token, skipping the keyword; a line
                // with one token is parsed whole.
                var tokens = checkString.Split('\t', ' ');
                if (tokens.Length > 1)
                    checkString = tokens[1];
            }

            var it = InstrumentType.DSCAutoSampler;
            try
            {
                // Enum.Parse is case-sensitive and also accepts numeric strings; any name it
                // cannot match throws ArgumentException, caught below, so the result falls back to
                // DSCAutoSampler.
                it = (InstrumentType)Enum.Parse(typeof(InstrumentType), checkString);
                switch (it)
                {
                    // These types are reported as their NG equivalents, so range checks such as
                    // IsNGFile treat them as NG files.
                    case InstrumentType.VTI: it = InstrumentType.NGTGA; break;
                    case InstrumentType.SDTQ600: it = InstrumentType.NGSDT; break;
                    case InstrumentType.DSC2000: it = InstrumentType.NGDSC; break;
                    case InstrumentType.TGA1000: it = InstrumentType.NG_TGA3000; break;
                    case InstrumentType.DMAQ800: it = InstrumentType.NGDMA; break;
                }
            }
            catch (ArgumentException) { }
            return it;
        }
        
        /// <summary>
        /// Resets every parsed value to its "nothing loaded" default so a reload starts clean;
        /// DataFileName is kept.
        /// </summary>
        public void Clear()
        {
            analysisBlockPosition = 0L;
            binaryDataPosition = 0L;
            instType = InstrumentType.DSCAutoSampler;
            isUnicoded=true;
            language = "";
            methodLogPosition = 0L;
            methodLogRecordSize = 0;
            numOfColumns = 0;
            numOfDataPoints = 0;
            dataHeader="";
            parameters.Clear();
            dataFileLength=0L;
        }
        
        public void RefreshDataFileInfo()
        {
            // Always a full load with repeated keys merged, whatever splitCommonKeyLines the
            // constructor used.
            LoadDataFile(DataFileName, false);
        }
        
        public Dictionary<string, string> LoadDataFileHeader(string fileName)
        {
            var dict = new Dictionary<string, string>();
            var fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            if (fileStream == null) throw new IOException(string.Format("Failed to open file {0}", fileName));

            var tokens = new Char[] { ' ', '\t' };
            using (var reader = new StreamReader(fileStream))
            {
                var firstLineRead = false;
                try
                {
                    var language = "";
                    while (true)
                    {
                        // Stops at the form feed that ends the header, before ReadLine would
                        // consume binary bytes.
                        if (reader.Peek() == 12)
                        {
                            break;
                        }
                        var key = reader.ReadLine();
                        
                        if (key != null) key = key.Trim();
                        // The first line must be a status word (ACTIVE, CLOSED, REJECT or one
                        // starting with RUN); otherwise an empty dictionary is returned.
                        if (!firstLineRead)
                        {
                            firstLineRead = true;
                            var doSkip = true;
                            if (key != null)
                            {
                                var uKey = key.ToUpper();
                                if(uKey!="ACTIVE" && uKey!="CLOSED" && uKey!="REJECT" && !uKey.StartsWith("RUN")) return dict;
                                // A RUN line is not skipped and is then parsed as an ordinary
                                // key/value line; other status lines end their pass here.
                                if (uKey.StartsWith("RUN"))
                                {
                                    dict["FileStatus"]="CLOSED";
                                    doSkip=false;
                                }
                                // The stored FileStatus is the upper-cased first line in every
                                // case, since this runs after the RUN branch.
                                dict["FileStatus"] = uKey;
                            }

                            if (doSkip)
                            {
                                continue;
                            }
                         }
                        if (key == null) break;
                        var j = key.IndexOfAny(tokens);
                        // Lines with no space or tab, or starting with one, have no keyword and
                        // are skipped.
                        if (j <= 0) continue;

                        var keyWord = key.Substring(0, j).Trim();
                        var data = key.Substring(j + 1).Trim();
                        // English maps to an empty language, so keys stay unsuffixed; the Language
                        // line itself is never suffixed.
                        if (keyWord == "Language") language = data != "English" ?data:"";                        
                        if (language.Length > 0 && keyWord != "Language") keyWord += "." + language;

                        // A repeated key gets the new value on a new line: two "Comment" lines "a"
                        // and "b" give "a\r\nb".
                        if (dict.ContainsKey(keyWord)) dict[keyWord] += "\r\n" + data;
                        else dict[keyWord] = key.Substring(j + 1).Trim();
                    }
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
            return dict;
        }

        public void LoadDataFile(string fileName,bool headerOnly)
        {
            LoadDataFile(fileName, headerOnly, false);
        }
        
        /// <summary>
        /// Reads the header as code page 1252 text, but a byte-order mark can switch the reader's
        /// encoding, which then decides isUnicoded and the byte offsets used in the binary pass.
        /// </summary>
        public void LoadDataFile(string fileName, bool headerOnly, bool splitCommonKeyLines)
        {
            Clear();
            DataFileName = fileName;
            var commonKeyCnt = new Dictionary<string,int>();
            var fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            if (fileStream == null) throw new IOException(string.Format("Failed to open file {0}", fileName));
            BinaryReader bReader = null;
            using (var reader = new StreamReader(fileStream, Encoding.GetEncoding(1252)))
            {
                DataFileLength = reader.BaseStream.Length;
                // An empty file leaves everything as Clear set it.
                if (DataFileLength == 0) return;
                
                var tokens = new Char[] { ' ', '\t' };
                var firstLineRead = false;
                try
                {
                    var currentPos = 0;
                    while (true)
                    {
                        if (reader.Peek() == 12)
                        {
                            // Counts the form feed itself. For lines "CLOSED" and "Nsig 3",
                            // currentPos is 8 + 8 = 16, then 17, so binaryDataPosition is 18 for
                            // single-byte text or 1 + 18 × 2 = 37 for UTF-16.
                            ++currentPos;
                            isUnicoded=(reader.CurrentEncoding.EncodingName =="Unicode");
                            binaryDataPosition = 1 + (isUnicoded ? (currentPos + 1)*2 : currentPos);
                            break;
                        }
                       var key = reader.ReadLine();
                        
                        // Each line is counted as its length plus 2, which assumes CRLF line ends.
                        if (key != null)
                            currentPos += key.Length + 2;

                        if (key != null) key = key.Trim();
                        
                        if (!firstLineRead)
                        {
                            firstLineRead = true;
                            var doSkip = true;
                            if (key != null)
                            {
                                var uKey = key.ToUpper();
                                // A first line that is not a status word ends the load with only
                                // the file length set.
                                if(uKey!="ACTIVE" && uKey!="CLOSED" && uKey!="REJECT" && !uKey.StartsWith("RUN")) return;
                                if (uKey.StartsWith("RUN"))
                                {
                                    parameters["FileStatus"]="CLOSED";
                                    doSkip=false;
                                }
                                else parameters["FileStatus"] = uKey;
                            }

                            if (doSkip)
                            {
                                continue;
                            }
                        }
                        // The end of the file before any form feed ends the load with
                        // binaryDataPosition still 0.
                        if (key == null) return;
                        var j = key.IndexOfAny(tokens);
                        if (j <= 0) continue;

                        var keyWord = key.Substring(0, j).Trim();
                        var data = key.Substring(j + 1).Trim();
                        // Only one of these fields is parsed per line, but every line, Language
                        // included, is still stored in parameters below.
                        if (keyWord == "Language") language = data != "English" ?data:"";
                        else if (keyWord == "Instrument") instType = GetFileInstrumentType(key);
                        else if (!IsQSFile && keyWord == "Module") instType = GetFileInstrumentType(key); 
                        else if (keyWord == "Nsig") numOfColumns = Convert.ToInt32(data);
                        if (language.Length > 0 && keyWord != "Language") keyWord += "." + language;

                        if (parameters.ContainsKey(keyWord))
                        {
                            if (splitCommonKeyLines)
                            {
                                // With splitting on, the second "Comment" line is stored as
                                // "Comment 2", the third as "Comment 3", and so on; the first
                                // keeps the plain key.
                                int sequence = commonKeyCnt.ContainsKey(keyWord)?commonKeyCnt[keyWord]+1:2;
                                commonKeyCnt[keyWord] = sequence;
                                parameters[$"{keyWord} {sequence}"] = data;
                            }
                            else
                                parameters[keyWord] += "\r\n" + data;
                        }
                        else parameters[keyWord] = key.Substring(j + 1).Trim();
                    }
                    reader.Close();
                    
                    // A header-only load ends here, keeping the binaryDataPosition estimated from
                    // the form-feed scan.
                    if(headerOnly) return;

                    fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    bReader = new BinaryReader(fileStream);

                    // Seeks back up to 128 characters from the counted header end, doubled for
                    // UTF-16, so a slightly wrong count still lets the byte scan below reach the
                    // real form feed.
                    int cnt = isUnicoded ? (currentPos - 128)*2: currentPos - 128;
                    bReader.BaseStream.Position = cnt;
                    while (true)
                    {
                        if (bReader.ReadByte() == 12)
                        {
                            // In UTF-16 the form feed has a second byte that must be skipped
                            // before the column count.
                            if (isUnicoded) bReader.ReadByte();
                            break;
                        }
                    }

                    // This byte, not the Nsig text, sets the final column count.
                    numOfColumns = bReader.ReadByte();

                    binaryDataPosition = bReader.BaseStream.Position;
                    // Needs numOfColumns and binaryDataPosition set first, since GetDataPositions
                    // sizes records from them.
                    numOfDataPoints = GetDataPositions(bReader); // get data position and method log position along with numOfDataPoints
                }
                catch (EndOfStreamException)
                {
                }
                catch (IOException)
                {
                    throw;
                }
                finally
                {
                    // Only a started binary pass has a second stream to close, and only then is
                    // the file length taken again.
                    if (bReader != null)
                    {
                        dataFileLength = bReader.BaseStream.Length;
                        bReader.Close();
                        fileStream.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Looks for a saved analysis block described in the last 128 characters before
        /// backwordSearchPos and returns its offset, or 0 when the trailer has no "[TAISAV" tag.
        /// </summary>
        private long GetSavedAnalysisPosition(BinaryReader bReader, long backwordSearchPos)
        {
            var position = 0L;
            
            bReader.BaseStream.Position = backwordSearchPos - 128;
            var header = new string(bReader.ReadChars(128));
            if (header.IndexOf("[TAISAV", StringComparison.Ordinal) < 0)
            {
                return position;
            }
            // The number between the last '[' and the last ']' gives how far back from
            // backwordSearchPos the block starts; a non-numeric value throws FormatException,
            // which LoadDataFile does not catch.
            var blkStart = header.LastIndexOf("[",StringComparison.Ordinal);
            var blkEnd = header.LastIndexOf("]",StringComparison.Ordinal);
            if(blkStart < 0 || blkEnd < blkStart)return position;
            
            var blockBgnData = header.Substring(blkStart+1,blkEnd-blkStart-1).Trim();
            long savedAnalysisBeginingPosition = Convert.ToInt32(blockBgnData);
            bReader.BaseStream.Position = backwordSearchPos - savedAnalysisBeginingPosition;                    

            header = new string(bReader.ReadChars(128));
            var tagPos = header.IndexOf("[TAISAV", StringComparison.Ordinal);
            if (tagPos < 0) throw new IndexOutOfRangeException("Cannot find header");

            // With length 10000, a bracketed 2048 and the tag at index 0 of the 128 characters
            // read there, the result is 10000 - 2048 + 0 = 7952.
            position = backwordSearchPos - savedAnalysisBeginingPosition + tagPos;
            return position;           
        }

        /// <summary>
        /// Returns the number of data records, setting methodLogPosition, methodLogRecordSize and
        /// possibly analysisBlockPosition on the way, by scanning back from the last record for a
        /// -100 marker.
        /// </summary>
        private int GetDataPositions(BinaryReader bReader)
        {
            // set to default in case these wont be found afterwards
            methodLogPosition = 0;
            methodLogRecordSize = 0;
            var numOfDataPoints = 0L;

            analysisBlockPosition = GetSavedAnalysisPosition(bReader,bReader.BaseStream.Length);

            int columnBytesSize = numOfColumns*4;

            // Index of the last whole record: with binaryDataPosition 1000, length 2200 and 3
            // columns (12 bytes), this is 1200 / 12 - 1 = 99, and the default count is 100.
            long dataRecordCount = (bReader.BaseStream.Length - binaryDataPosition)/(columnBytesSize) -
                                   1; // calculate the data record count
            if (analysisBlockPosition > 0)
                dataRecordCount = (analysisBlockPosition - binaryDataPosition)/(columnBytesSize) - 1;
            numOfDataPoints = dataRecordCount + 1; // set as default, so it wont required to changed later

            // Places the reader at the start of the last record (1000 + 99 × 12 = 2188 in that
            // example).
            bReader.BaseStream.Position = binaryDataPosition + (dataRecordCount*columnBytesSize);

            int counter = 500; //searching only 500 records from bottom.
            // Checks at most 499 records because of the pre-decrement, and stops if the scan
            // passes the data start.
            while (bReader.BaseStream.Position >= binaryDataPosition && --counter > 0)
            {
                var val = bReader.ReadSingle();
                // A first float of exactly -100 marks a record whose second float is the
                // method-log record size.
                if (val.Equals(-100f))
                {
                    methodLogRecordSize = (int) bReader.ReadSingle();
                    if (methodLogRecordSize == 0) // if MethodLogRecordSize = 0 
                    {
                        bReader.BaseStream.Position -= 4;
                        // Steps back from the size float to the start of the previous record
                        // (record start + 4, then minus 16 for 3 columns), so a marker with size 0
                        // is ignored.
                        bReader.BaseStream.Position -= columnBytesSize + 4;
                        continue;
                    }
                    
                    // The reader is at marker start + 8. For a marker at 2080 with 3 columns,
                    // (2088 - 4 - 1000) / 12 = 90, so only the 90 records before the marker count
                    // as data.
                    numOfDataPoints = (bReader.BaseStream.Position - 4 - binaryDataPosition)/(columnBytesSize); // calculate data points count
                    // Adds the rest of the marker record, so the log starts right after it (2088 +
                    // 4 = 2092 for 3 columns).
                    methodLogPosition = bReader.BaseStream.Position + (numOfColumns - 2)*4;

                    bReader.BaseStream.Position = methodLogPosition;
                    // Walks the log one fixed-size record at a time, checking whether the second
                    // byte of each record is 13.
                    while (bReader.BaseStream.Position + 2 < bReader.BaseStream.Length)
                    {
                        bReader.ReadByte();
                        var tmp = bReader.ReadByte();
                        if (tmp == 13) // make sure we are looking at Ctrl M and end of the file or not
                        {
                            if (bReader.BaseStream.Position + methodLogRecordSize - 2 < bReader.BaseStream.Length)
                                analysisBlockPosition = bReader.BaseStream.Position + methodLogRecordSize - 2;
                            break;
                        }
                        bReader.BaseStream.Position += methodLogRecordSize - 2; // go for another check
                    }
                    break;
                }

                // After reading one float, this moves the reader back to the start of the previous
                // record.
                bReader.BaseStream.Position -= columnBytesSize + 4;
            }

            // Falls back to the full record count when no marker turned up within the search
            // limit, when the file is still ACTIVE, or when a log size was found but the reader
            // ended at or before the data start.
            if (counter <= 0 ||
                (Parameters.ContainsKey("FileStatus") && Parameters["FileStatus"]=="ACTIVE") ||
                (methodLogRecordSize > 0 && bReader.BaseStream.Position <= binaryDataPosition))
                numOfDataPoints = dataRecordCount + 1;

            return (int) numOfDataPoints;
        }
        
        /// <summary>
        /// Through the interface only InstType is served; every other member below throws
        /// NotSupportedException, so callers that need them must use the class type.
        /// </summary>
        long IThermalDataFile.AnalysisBlockPosition => throw new NotSupportedException();

        long IThermalDataFile.BinaryDataPosition => throw new NotSupportedException();

        long IThermalDataFile.DataFileLength => throw new NotSupportedException();

        string IThermalDataFile.DataFileName => throw new NotSupportedException();

        string IThermalDataFile.DataHeader { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        bool IThermalDataFile.HasMethodLog => throw new NotSupportedException();

        bool IThermalDataFile.HasSavedAnalysis => throw new NotSupportedException();

        InstrumentType IThermalDataFile.InstType => instType;

        bool IThermalDataFile.IsBlankSample => throw new NotSupportedException();

        bool IThermalDataFile.IsFileActive => throw new NotSupportedException();

        bool IThermalDataFile.IsNGFile => throw new NotSupportedException();

        bool IThermalDataFile.IsQSFile => throw new NotSupportedException();

        bool IThermalDataFile.IsThermalFile => throw new NotSupportedException();

        string IThermalDataFile.Language => throw new NotSupportedException();

        long IThermalDataFile.MethodLogPosition => throw new NotSupportedException();

        int IThermalDataFile.MethodLogRecordSize => throw new NotSupportedException();

        int IThermalDataFile.NumOfColumns => throw new NotSupportedException();

        int IThermalDataFile.NumOfDataPoints => throw new NotSupportedException();

        Dictionary<string, string> IThermalDataFile.Parameters => throw new NotSupportedException();

        object IThermalDataFile.Procedure => throw new NotSupportedException();

        void IThermalDataFile.Clear()
        {
            throw new NotSupportedException();
        }

        void IThermalDataFile.RefreshDataFileInfo()
        {
            throw new NotSupportedException();
        }

        Dictionary<string, string> IThermalDataFile.LoadDataFileHeader(string fileName)
        {
            throw new NotSupportedException();
        }

        void IThermalDataFile.LoadDataFile(string fileName, bool headerOnly)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// These compare state, which starts as idle.
        /// </summary>
        public bool IsClosed => state == ReceivingState.closed;

        public bool IsRejected => state == ReceivingState.rejected;

        public bool IsReceiving => state == ReceivingState.receiving;

        /// <summary>
        /// This overload and SetNGVariables both throw NotSupportedException.
        /// </summary>
        public InstrumentType			GetFileInstrumentType			(string fileName,out bool isTriosFormat)			{throw new System.NotSupportedException();}
        public void						SetNGVariables					(IThermalDataFile resultsDoc)						{throw new System.NotSupportedException();}

        [Localizable(false)]
        public string GetQSStyleHeader()
        {
            var builder = new StringBuilder();
            // The rebuilt header always begins with a CLOSED status line, then Version (defaulting
            // to "1.0"), so a parser that expects a status first accepts it.
            builder.Append("CLOSED\r\n");
            AppendLine("Version", parameters.ContainsKey("Version") ? parameters["Version"] : "1.0", builder);
            // The remaining keys follow in the dictionary's enumeration order, one "key value"
            // line each.
            foreach (var key in parameters.Keys)
            {
                // Nsig is matched as the parser stores it. Keys that
                // start with "Sig" are also left out of the rebuilt header.
                if(key!="Version" && 
                   key!="Nsig" &&
                   !key.StartsWith("Sig"))
                    AppendParameter(key, builder);
            }
            
            return builder.ToString();
        }

        /// <summary>
        /// Writes a "key value" line with CRLF, with the value passed in rather than looked up.
        /// </summary>
        private void AppendLine(string key, string data, StringBuilder builder)
        {
            builder.Append(key);
            builder.Append(" ");
            builder.Append(data);
            builder.Append("\r\n");
        }
        /// <summary>
        /// Looks the value up in parameters, so the key must exist; GetQSStyleHeader only passes
        /// keys taken from the dictionary itself.
        /// </summary>
        private void AppendParameter(string key, StringBuilder builder)
        {
            builder.Append(key);
            builder.Append(" ");
            builder.Append(parameters[key]);
            builder.Append("\r\n");
        }
        
        /// <summary>
        /// Reads sample fields live from the owning file's parameters; the two public fields are
        /// copies taken when the object is built.
        /// </summary>
        public class QSSampleInfo
        {
            public string _Name
                {
                    get
                    {
                        // Each of these getters returns an empty string when its key is missing,
                        // instead of throwing.
                        if (_fileInfo.Parameters.ContainsKey("Sample"))
                        {
                            return _fileInfo.Parameters["Sample"];
                        }
                        else 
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
                        else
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
                        else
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
                        else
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
                        else
                            return string.Empty;
                    }
                }

                /// <summary>
                /// These pan and reference properties return fixed empty or zero values and never
                /// read the header.
                /// </summary>
                public string _PanTypeId { get { return string.Empty; } }

                public double _ReferencePanMass { get { return 0; } }

                public int _ReferencePanNumber { get { return 0; } }

                public double _ReferenceSize { get { return 0; } }

                public double _SamplePanMass { get { return 0; } }

                public int _SamplePanNumber { get { return 0; } }

                public double _SampleSize
                {
                    get
                    {
                        double sampleSize = 0;
                        if (_fileInfo.Parameters.ContainsKey("Size"))
                        {
                            string qsSampleSize = _fileInfo.Parameters["Size"];
                            char[] charSeparators = new char[] { '\t', ' ' };
                            // Splits on tab or space; the first token is parsed with
                            // NumberStyles.Number and the invariant culture, so "12.345 mg" gives
                            // 12.345 and "1,234.5 mg" gives 1234.5.
                            string[] tokenStrings = qsSampleSize.Split(charSeparators);
                            if (tokenStrings.Length != 0)
                            {
                                double val;
                                if (double.TryParse(tokenStrings[0], System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out val))
                                {
                                    // An unparsable first token leaves the size at 0.
                                    sampleSize = val;
                                }
                            }
                        }
                        return sampleSize;
                    }
                }
            
            private readonly QSDataFileInfo _fileInfo;

            public double SampleSize;
            public double ReferencePanMass;

            public QSSampleInfo(QSDataFileInfo fileInfo)
            {
                _fileInfo = fileInfo;
                // Copied once here, so later changes to the parameters do not update these fields,
                // though the _SampleSize getter still reads live.
                SampleSize = _SampleSize;
                ReferencePanMass = _ReferencePanMass;
            }
        }
    }
}
