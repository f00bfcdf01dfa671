/*
 * Loads instrument binary result files into a results file made of zones, each holding a
 * ResultsMatrix of float columns. LoadFile builds the ResultsFileThermalNG, and NGRead moves past
 * the header and picks a reader by version: version "0" is rows of 4-byte floats with marker
 * values in the time column, read by ReadNGDataEx and ReadNGDataInternal; other versions mix data
 * rows with header rows that carry XML segments, read by ReadNGDataExV1. For an active file NGRead
 * keeps fs and reader open, subscribes to ThermalRunningResultsReady and starts a background
 * receive thread, and each event then reads only the bytes appended since the last read. Every new
 * zone goes through AddZone, which creates the sample, sets the zone's types and variables, and
 * hands back its matrix. Static dictionaries keyed by results-file Id keep segment state across
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.UI;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Utils;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
// The instrument mode is the procedure template name (SampleThermal.InstrumentMode).
using InstrumentModeTypes = System.String;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// This class reads the results files that come off of Instrument or that are saved on disk
    /// </summary>
    public class ResultsFileLoaderThermalNG : ResultsFileLoaderThermal
    {
        #region Private Constants

        // Conversion from instrument special value.
        private const float SM_FLT_MAX = 1.0E+37F; // Indicates that the instrument returned a very large float value (1.0e37)
        /// <summary>
        /// These sentinels are compared by exact float equality in ConvertSpecialValue, so they
        /// must match the bits the instrument writes.
        /// </summary>
        private const float SM_FLT_DNE = 1.01E+37F; // Indicates that the value could not be instrument determined
        private const float SM_FLT_NAN = 1.02E+37F; // Indicates that the value is unused
        private const float SM_FLT_INF = 1.03E+37F; // Indicates that the value is infinity

        #endregion

        /// <summary>
        /// Static and keyed by results-file Id. True means the last segment header was a ramp,
        /// isothermal, step, equilibrate or increment segment, so the next header that is not
        /// already read starts a new zone even without the mark-end text. Being static, it survives
        /// between live-data events and loader instances.
        /// </summary>
        private static readonly Dictionary<Guid, bool> autoMarkRegistered = new Dictionary<Guid, bool>();

        /// <summary>
        /// Created in LoadFile; every reader, zone and naming method below works on this one
        /// object.
        /// </summary>
        internal ResultsFileThermalNG resultsFile;

        /// <summary>
        /// Reset at the start of each ReadNGDataEx call and set by ReadNGDataInternal on any
        /// invalid time or value, so one warning dialog is shown per call instead of one per bad
        /// point.
        /// </summary>
        private bool outOfRangeData;

        #region Private Properties

        /// <summary>
        /// Exposes the concrete NG results file through the interface type expected by the base
        /// class.
        /// </summary>
        protected override IResultsFile ResultsFile
        {
            get
            {
                return resultsFile;
            }
        }

        #endregion

        /// <summary>
        /// Loads the ng.
        /// </summary>
        /// <returns></returns>
        public override IResultsFile LoadFile(string fileName, IFastSerializationLog log)
        {
            // Offline startup info with the current UI culture, used to load the string resources
            // before any data is read.
            InstStartupInfo startupIn = new InstStartupInfo { InstOffline = true, InstLanguage = Thread.CurrentThread.CurrentUICulture.Name };
            TAXmlRpcProxyBase.LoadStringResourceFromSubFile(startupIn);

            NGDataFileInfo ngFileInfo = new NGDataFileInfo();
            int headerSize;
            bool isReceiving;
            // The instrument type from the header decides the type of results file created next.
            InstrumentGeneral.InstrumentType fileInstrumentType = ngFileInfo.GetFileInstrumentType(fileName, out headerSize, out isReceiving);
            resultsFile = new ResultsFileThermalNG(fileInstrumentType);
            // NGRead fills resultsFile with zones; on failure nothing more is done and null is
            // returned.
            bool fileRead = NGRead(fileName);

            if (fileRead)
            {
                //For display purposes set available units matrix for each zone
                for (int i = 0; i < resultsFile.Count; i++)
                {
                    // Runs once per loaded zone so the units matrix offers calculated variables
                    // for display.
                    resultsFile[i].Matrix.AddAvailableCalculatedVariables();
                }
            }

            return fileRead ? resultsFile : null;

        }

        /// <summary>
        /// Reads actions for new instrument file format
        /// </summary>
        /// <returns>TARUE- if read is correct. FALSE- if reading error</returns>
        private bool NGRead(string fileName)
        {
            // Returns false only when the header info reports LoadFailed; read errors inside the
            // data readers are reported by dialog and still return true.
            bool ret = true;
            // DatafileInfo is created from the file only once; a file info that already exists is
            // reused.
            if (resultsFile.DatafileInfo == null)
                resultsFile.DatafileInfo = new NGDataFileInfo(fileName, false);
            if (!resultsFile.DatafileInfo.LoadFailed)
            {
                // The stream and reader are reused if already open, since an active file keeps
                // them open for later live-data events.
                if (fs == null)
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                if (reader == null)
                    reader = new BinaryReader(fs);

                // Skips the header so that reading starts at the first data row.
                reader.BaseStream.Position = resultsFile.DatafileInfo.BinaryDataPosition;
                // A file with no bytes after the header yields no zones here.
                if (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    // Only version "0" uses the marker-based reader; every other version goes to
                    // the segment-aware V1 reader.
                    if (resultsFile.DatafileInfo.Version == "0")
                    {
                        // numberOfRows becomes pointToStart plus the rows read, the running total
                        // that later live reads continue from.
                        numberOfRows = ReadNGDataEx(reader, resultsFile.DatafileInfo, numberOfRows, resultsFile.DatafileInfo.NumOfDataPoints, resultsFile.DatafileInfo.IsFileActive);
                    }
                    else
                    {
                        ReadNGDataExV1(reader, resultsFile);
                    }
                }
                // An active file is still being written, so the stream stays open and further data
                // arrives through events.
                if (resultsFile.DatafileInfo.IsFileActive)
                {
                    // FileWatching keeps the handler from being subscribed twice for a file that
                    // is already watched.
                    if (!resultsFile.FileWatching && iiAccessor.LiveData != null && NGDataFileInfo.DataReceiver != null)
                    {
                        // Marks the header's FileState field as "ACTIVE" through the accessor.
                        iiAccessor.SetObjectField("FileState", resultsFile.DatafileInfo.Header, "ACTIVE");
                        NGDataFileInfo.DataReceiver.ThermalRunningResultsReady += DataReceiver_ThermalRunningResultsReady;
                        StartLiveDataFileThread();
                    }
                }
                else
                {
                    // A finished file is read once; the handler is removed and the stream closed.
                    if (iiAccessor.LiveData != null && NGDataFileInfo.DataReceiver != null)
                        NGDataFileInfo.DataReceiver.ThermalRunningResultsReady -= DataReceiver_ThermalRunningResultsReady;
                    reader.Close();
                    fs.Close();
                }
            }
            else
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Starts the live-data receive thread only when none is running, so repeated calls do not
        /// create a second thread. The receiver method depends on whether the instrument share is
        /// used, the thread is a background thread so it does not keep the process alive, and the
        /// caller then pauses for 100 ms.
        /// </summary>
        public static void StartLiveDataFileThread()
        {
            if (NGDataFileInfo.LvThread == null || !NGDataFileInfo.LvThread.IsAlive)
            {
                NGDataFileInfo.LvThread = TAXmlRpcProxyBase.UseInstrumentShare ? new Thread(NGDataFileInfo.DataReceiver.GetLiveDataFromInstrumentEx)
                                                                               : new Thread(NGDataFileInfo.DataReceiver.GetLiveDataFromInstrument);
                NGDataFileInfo.LvThread.Name = "LiveDataReceiveThread";
                NGDataFileInfo.LvThread.IsBackground = true;
                NGDataFileInfo.LvThread.Start();
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Leaves the zone's procedure and ramp types unchanged when the sample is not a
        /// SampleThermal.
        /// </summary>
        private void SetProcedureAndRampType(int zoneIndex)
        {
            var sampleThermal = resultsFile.Sample as SampleThermal;

            if (sampleThermal != null)
            {
                // Get the procedure type
                resultsFile[zoneIndex].ProcedureType = ResultsFileThermalTypeConverter.GetProcedureType((InstrumentModeTypes) sampleThermal.InstrumentMode,
                                                                                                        resultsFile.InstrumentType);

                // Get the ramp type
                resultsFile[zoneIndex].RampType = ResultsFileThermalTypeConverter.GetRampType(sampleThermal.SampleTemplate);
            }
        }

        /// <summary>
        /// Handles new live data for this file by reading only bytes appended since the last read.
        /// The early returns skip the read while the live document is closing, when no live
        /// document can be found, when the event is for a different file, when the stream is
        /// missing, or when the file length has not changed.
        /// </summary>
        private void DataReceiver_ThermalRunningResultsReady(object sender, RunningResultsEventArgs e)
        {
            if (iiAccessor.ClosingLiveDoc)
                return;

            
            //LIVE->OPENED file
            if (iiAccessor.LiveDoc == null)
            {
                // Live file that was opened as a document: the loaded document with the live file
                // name is adopted as LiveDoc.
                if (iiAccessor.LiveData != null && resultsFile.DatafileInfo.DataFileName == iiAccessor.LiveData.DataFileName)
                {
                    IAppDoc iappDoc;
                     iiAccessor.IsDocumentLoaded(iiAccessor.LiveData.DataFileName, out iappDoc);
                    iiAccessor.LiveDoc = iappDoc;

                }
            }

            //OPENED->LIVE file

            if (iiAccessor.LiveDoc == null)
                return;

            if (resultsFile.DatafileInfo == null)
                return;

            // File names are compared ignoring case, so events for other files are ignored.
            if (iiAccessor.LiveData != null && resultsFile.DatafileInfo.DataFileName.ToUpper() != iiAccessor.LiveData.DataFileName.ToUpper())
                return;

            if (fs == null || reader == null)
                return;

            // DataFileLength records how far the file was last read; equal length means nothing
            // new.
            if (reader.BaseStream.Length == resultsFile.DatafileInfo.DataFileLength)
                return;


            // Version "1.0" continues from the reader's current position; the V1 reader rewinds
            // any incomplete tail itself.
            if (resultsFile.DatafileInfo.Version == "1.0")
            {
                ReadNGDataExV1(reader, resultsFile);
            }
            else
            {

                // Calculating the number of new data rows, that we should load from the file
                var rowSizeInBytes = resultsFile.DatafileInfo.NumOfColumns * 4;
                // Only whole rows are read. For example with 5 columns a row is 20 bytes, and 130
                // new bytes give 6 rows; the 10 leftover bytes stay unread because DataFileLength
                // is set to the reader's position afterwards.
                var numOfNewRows = (int)(reader.BaseStream.Length - resultsFile.DatafileInfo.DataFileLength) / rowSizeInBytes;

                if (numOfNewRows > 0)
                {
                    // If ReadNGDataEx returned early without reading, numberOfRows and the stream
                    // position are unchanged, so the same bytes are read on the next event.
                    numberOfRows = ReadNGDataEx(reader, resultsFile.DatafileInfo, numberOfRows, numOfNewRows, resultsFile.DatafileInfo.IsFileActive);
                    resultsFile.DatafileInfo.NumOfDataPoints = numberOfRows;
                    resultsFile.DatafileInfo.DataFileLength = reader.BaseStream.Position;
                }
            }
        }

        /// <summary>
        /// Reads pointsToRead rows of version "0" data into the last zone, or into a new zone if
        /// there is none. It reads bounded byte blocks, buffers up to BufferSize rows per column,
        /// and flushes the buffer to the matrix. Errors become dialogs rather than exceptions. It
        /// returns pointToStart plus pointsToRead, even after an error, and 0 when pointsToRead is
        /// 0.
        /// </summary>
        public int ReadNGDataEx(BinaryReader readerIn, NGDataFileInfo fInfo, int pointToStart, int pointsToRead, bool isLiveData)
        {
            if (pointsToRead == 0)
            {
                return 0;
            }
            else
            {
                int columnCount = fInfo.NumOfColumns;
                int rowIndex;
                ResultsMatrix matrix = null;

                // The first read creates the first zone; later reads append after the last zone's
                // existing points.
                if (resultsFile.Count == 0)
                {
                    AddZone(ref matrix, isLiveData);
                    rowIndex = 0;
                }
                else
                {
                    matrix = resultsFile[resultsFile.Count - 1].Matrix;
                    rowIndex = matrix.PointCount;
                }

                if (rowIndex == 0)
                {
                    // A fresh matrix is sized for all rows expected in this call.
                    matrix.Capacity = pointsToRead;
                }
                // For an active live file while the Results view is not shown, nothing is read and
                // the start count is returned, so the rows are picked up by a later read.
                if (iiAccessor.ShownNavigationContext != "Results" && fInfo.IsFileActive && !string.IsNullOrEmpty(iiAccessor.LiveData.DataFileName))
                    return pointToStart;

                bool endOfData = false;
                outOfRangeData = false;
                string errorMessage = "";
                try
                {
                    // How many points should be buffered before copying into the results matrix (also number of points to allocate memory for)
                    var bufferSize = pointsToRead < BufferSize
                                                            ? pointsToRead
                                                            : BufferSize;

                    // Allocate some memory for points to increase the performance
                    // Allocate memory for all columns in each row
                    
                    var points = new List<double[]>();
                    // The buffer is per column: one array of bufferSize values for each column.
                    for (int i = 0; i < columnCount; ++i)
                    {
                        points.Add(new double[bufferSize]);
                    }

                    // The row index in the buffer (is not exactly the same as the row index of the matrix, because BufferSize rows of data are written in a matrix)
                    int bufferedPointIndex = 0;

                    // Maximum number of rows read from the file in one block
                    int maxRowCountInMemory = 12500 / columnCount;

                    // Block size in rows is the smaller of the rows wanted and that cap.
                    var pointsToReadBuffered = pointsToRead < maxRowCountInMemory
                                                            ? pointsToRead
                                                            : maxRowCountInMemory;

                    for (var pointsReadProgress = 0; pointsReadProgress < pointsToRead; )
                    {
                        var pointsReadLeft = pointsToRead - pointsReadProgress;
                        var pointsToReadNow = pointsReadLeft > pointsToReadBuffered ? pointsToReadBuffered : pointsReadLeft;

                        // ReadBytes returns fewer bytes at the end of the file, and the short
                        // block then ends in an EndOfStreamException that is caught below.
                        byte[] block = readerIn.ReadBytes(pointsToReadNow * columnCount * 4);
                        var blockStream = new MemoryStream(block);
                        var blockReader = new BinaryReader(blockStream);
                        ReadNGDataInternal(blockReader, ref matrix,
                                           fInfo, pointsToReadNow, isLiveData,
                                           bufferSize, points, ref bufferedPointIndex, ref rowIndex, ref endOfData);
                        blockReader.Close();

                        pointsReadProgress += pointsToReadNow;
                    }

                    // Copy the remaining rows
                    if (bufferedPointIndex > 0)
                    {
                        // Rows still in the buffer after the last full flush are written at
                        // rowIndex, which ReadNGDataInternal has advanced past the earlier
                        // flushes.
                        CopyDataToResults(points, rowIndex, bufferedPointIndex, matrix);
                    }
                }
                catch (EndOfStreamException)
                {
                    // Every caught error leaves the zones with whatever was copied before it and
                    // shows one error dialog after the handlers.
                    errorMessage = string.Format(Resources.NotifyFileLoadError,
                                                 Resources.ResultsFileLoaderThermalNG_ReadNGDataEx__due_to_an_End_of_Stream_data_error);
                }
                catch (FieldAccessException)
                {
                    errorMessage = string.Format(Resources.NotifyFileLoadError,
                                                 Resources.ResultsFileLoaderThermalNG_ReadNGDataEx__due_to_a_File_Access_error);
                }
                catch (Exception exception)
                {
                    // Unexpected exceptions get a generic message, and the full exception is also
                    // sent through a notification without a dialog.
                    errorMessage = string.Format(Resources.NotifyFileLoadError, string.Empty);
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1061, exception.ToString(), exception, log: false);
                }

                if (!String.IsNullOrEmpty(errorMessage))
                {
                    MainAppNotify.NotifyDialog(NotificationLevel.Error, 1061, errorMessage, null, log: false);
                }

                if (outOfRangeData)
                {
                    // One warning covers all invalid points found in this call; each point was
                    // already reported by ReadNGDataInternal.
                    MainAppNotify.NotifyDialog(NotificationLevel.Warning, 1061,
                                               Resources.NotifyFileLoadErrorOutOfRangeData,
                                               null, log: false);
                }

                // Complete (Will reset the progress dialog)
                OnUpdateProgress(100);
                // The progress update to 100 runs whether or not an error occurred.
                return (pointToStart + pointsToRead);
            }
        }

        /// <summary>
        /// Reads version "1.0" data from the reader's current position to the end of the file in
        /// blocks of up to 1000 rows. Rows whose first float is -6 are segment headers carrying an
        /// XML segment, which can start a new zone and name it; other rows are data copied into the
        /// current zone. Reading stops at the end of the file, on a segment header not yet fully
        /// written, on an out-of-range value, or if the header size in the file has changed.
        /// </summary>
        public void ReadNGDataExV1(BinaryReader readerIn, ResultsFileThermalNG resultsFileIn)
        {
            int columnCount = resultsFileIn.DatafileInfo.NumOfColumns;
            // Each column is one 4-byte float, so a row is columnCount * 4 bytes.
            int rowLength = columnCount * 4; // in bytes

            int rowIndex;
            bool endOfData = false;
            var points = new List<double[]>();

            for (int i = 0; i < columnCount; ++i)
            {
                // Buffers hold 1000 rows per column, matching the 1000-row block size below.
                points.Add(new double[1000]);
            }
            ResultsMatrix matrix = null;
          
            if (resultsFileIn.Count == 0)
            {
                // New zones from this reader are always created as live-experiment zones.
                AddZone(ref matrix, true);
                rowIndex = 0;
            }
            else
            {
                matrix = resultsFileIn[resultsFileIn.Count - 1].Matrix;
                rowIndex = matrix.PointCount;
            }

            if (rowIndex == 0)
            {
                matrix.Capacity = 1000;
            }

            bool outOfRangeData_1_0 = false;
            bool headerInvalid = false;

            do
            {
                // Reads the smaller of the remaining bytes and 1000 rows; a partial trailing row
                // is rewound after the block is parsed.
                int byteBlockSize = Math.Min((int)(readerIn.BaseStream.Length - readerIn.BaseStream.Position), rowLength * 1000);
                var row = 0;
                InstrumentGeneral.InstrumentType fileInstrumentType = InstrumentGeneral.InstrumentType.None;
                var byteBlock = readerIn.ReadBytes(byteBlockSize);
                long pos = readerIn.BaseStream.Position;
                // Every pass reads the header again from position 0 to check that its size still
                // matches the loaded header; any mismatch stops the loop without parsing the
                // block.
                NGDataFileInfo fileInfo = new NGDataFileInfo();
                try
                {
                    readerIn.BaseStream.Position = 0;
                    int headerSize;
                    bool isReceiving;
                    fileInstrumentType = fileInfo.GetFileInstrumentType(readerIn.BaseStream as FileStream, out headerSize, out isReceiving);
                    if (headerSize != resultsFileIn.DatafileInfo.HeaderSize)
                    {
                        headerInvalid = true;
                    }
                }
                catch (Exception exp)
                {
                    // A failed header check is only traced; parsing goes on with headerInvalid
                    // unchanged and an instrument type of None.
                    Trace.WriteLine(exp);
                }

                // Returns the file position to the end of the block that was just read.
                if (pos <= readerIn.BaseStream.Length)
                {
                    readerIn.BaseStream.Position = pos;
                }

                if (!headerInvalid)
                {
                    using (MemoryStream byteBlockStream = new MemoryStream(byteBlock))
                    {
                        using (BinaryReader byteBlockStreamReader = new BinaryReader(byteBlockStream))
                        {
                            // Only whole rows are parsed; a trailing partial row is left for the
                            // rewind after this loop.
                            while (byteBlockStreamReader.BaseStream.Length - byteBlockStreamReader.BaseStream.Position >= rowLength && !endOfData)
                            {
                                float data = byteBlockStreamReader.ReadSingle();
                                if (!data.Equals(-6f)) // Not "NGSTAT_HDR_SIGNATURE"
                                {
                                    for (int column = 0; column < columnCount; column++)
                                    {
                                        if (column > 0)
                                        {
                                            data = byteBlockStreamReader.ReadSingle();
                                        }

                                        ConvertSpecialValue(ref data);

                                        // This flag is checked after ConvertSpecialValue, so
                                        // SM_FLT_MAX and SM_FLT_INF, mapped to 1.0e35, are
                                        // flagged; NaN results are not, because comparisons with
                                        // NaN are false. A flagged block is not copied and ends
                                        // the read.
                                        if (data > 1.0e+20f && !double.IsInfinity(data))
                                        {
                                            outOfRangeData_1_0 = true; // Invalid data read, while could be due to file being actively written to...
                                        }

                                        points[column][row] = data;
                                    }

                                    row++;
                                }
                                else
                                {
                                    // A header row holds the -6 signature, an Int16 byte length of
                                    // the XML segment, and padding up to the row length; with 5
                                    // columns, 20 - 4 - 2 = 14 bytes are skipped.
                                    var segmentLength = byteBlockStreamReader.ReadInt16();

                                    byteBlockStreamReader.ReadBytes(rowLength - 4 - 2); // Skip the rest of the line
                                    // Check if there are enough bytes to read a segment
                                    if (byteBlockStreamReader.BaseStream.Length - byteBlockStreamReader.BaseStream.Position >= segmentLength)
                                    {
                                        using (Transaction.On(matrix)) // This will disable events being sent from here.
                                        {
                                            byte[] o = byteBlockStreamReader.ReadBytes(segmentLength);
                                            // The segment is the UTF-8 XML text that follows its
                                            // header row.
                                            string segment = Encoding.UTF8.GetString(o, 0, segmentLength);
                                            var segmentObject = NGDataFileInfo.GetSetgmentFromXmlString(segment, fileInstrumentType.ToString(), true);
                                            var stringFormat = iiAccessor.GetObjectField("FormatString", segmentObject) as string;

                                            // When the format string maps to a segment id, the
                                            // localized segment text is used for the checks below.
                                            var id = iiAccessor.GetSegmentID(stringFormat);
                                            if (!string.IsNullOrEmpty(id))
                                            {
                                                stringFormat = TAXmlRpcProxyBase.GetLocalizedSegment(id);
                                            }

                                            var segmentIdString = iiAccessor.GetObjectField("id", segmentObject) as string;
                                            // Segments without an id get Guid.Empty.
                                            Guid segmentId = segmentIdString != null ? new Guid(segmentIdString) : Guid.Empty;
                                            // A segment whose Guid equals the last one recorded
                                            // for this file Id counts as already read and does not
                                            // start another zone.
                                            bool isSegmentAlreadyRead = LastSegmentProcessed.ContainsKey(resultsFileIn.Id) && LastSegmentProcessed[resultsFileIn.Id] == segmentId;
                                            LastSegmentProcessed[resultsFileIn.Id] = segmentId;
                                            if (!autoMarkRegistered.ContainsKey(resultsFileIn.Id))
                                            {
                                                autoMarkRegistered[resultsFileIn.Id] = false;
                                            }

                                            // A new zone starts for a segment header that is not
                                            // already read and whose text has the mark-end string,
                                            // or for any header that is not already read once
                                            // autoMarkRegistered is set for this file.
                                            if (!isSegmentAlreadyRead && (!string.IsNullOrEmpty(stringFormat) && stringFormat.Contains(Resources.ResultsFileLoaderThermalNG_ReadNGDataExV1_Mark_End) || autoMarkRegistered[resultsFileIn.Id]))
                                            {
                                                // A new zone is made only if the current one already
                                                // has data, either copied or buffered, so marks do
                                                // not create empty zones.
                                                if (rowIndex > 0 || row > 0)
                                                {
                                                    // Buffered rows belong to the zone being closed, so
                                                    // they are copied before AddZone replaces the
                                                    // matrix.
                                                    if (row > 0 && !outOfRangeData_1_0)
                                                    {
                                                        CopyDataToResults(points, rowIndex, row, matrix);
                                                    }
                                                    AddZone(ref matrix, true);
                                                    row = 0;
                                                    rowIndex = 0;
                                                }
                                                autoMarkRegistered[resultsFileIn.Id] = false;
                                            }

                                            // Every segment except a mark-end is recorded in the
                                            // zone's MethodSegments list and names the zone.
                                            if (stringFormat != null && !stringFormat.Contains(Resources.ResultsFileLoaderThermalNG_ReadNGDataExV1_Mark_End))
                                            {
                                                ((ValueList)matrix.Zone.ScalarPool[ThermalScalarIds.MethodSegments]).Add(segment);
                                                matrix.Zone.Name = NGDataFileInfo.GetSegmentDisplayString(segmentObject);
                                            }

                                            if (stringFormat != null && (stringFormat.Contains(Resources.ResultsFileLoaderThermalNG_ReadNGDataExV1_Ramp) ||
                                                                        stringFormat.Contains(Resources.ResultsFileLoaderThermalNG_ReadNGDataExV1_Isothermal) ||
                                                                        stringFormat.Contains(Resources.ResultsFileLoaderThermalNG_ReadNGDataExV1_Step) ||
                                                                        stringFormat.Contains(Resources.ResultsFileLoaderThermalNG_ReadNGDataExV1_Equilibrate) ||
                                                                        stringFormat.Contains(Resources.ResultsFileLoaderThermalNG_ReadNGDataExV1_Increment)))
                                            {
                                                // After a ramp, isothermal, step, equilibrate or
                                                // increment segment, the next segment header starts
                                                // a new zone.
                                                autoMarkRegistered[resultsFileIn.Id] = true;
                                            }
                                            ((SuperValue)resultsFileIn.ScalarPool[ThermalScalarIds.IgnoredDataPoints]).SetValue(((SuperValue)resultsFileIn.ScalarPool[ThermalScalarIds.IgnoredDataPoints]).GetInt() + rowLength + segmentLength);
                                        }
                                    }
                                    else
                                    {
                                        // The segment is not fully written yet. This seek plus the
                                        // tail rewind after the loop leaves the file at the start
                                        // of this header row, so it is parsed again once complete.
                                        readerIn.BaseStream.Seek(-rowLength, SeekOrigin.Current);
                                        endOfData = true;
                                    }
                                }
                            }


                            // Rows from this block go to the current zone, and rowIndex moves past
                            // them for the next block.
                            if (row > 0 && !outOfRangeData_1_0)
                            {
                                CopyDataToResults(points, rowIndex, row, matrix);
                                rowIndex += row;
                            }

                            // The loop ends when the block was read to the end of the file, also
                            // when a segment there is not yet complete. The unparsed
                            // tail of the block is then rewound so it is read again on the next
                            // pass or event.
                            endOfData = pos == readerIn.BaseStream.Length;
                            var lastBytesLength = byteBlockStreamReader.BaseStream.Length - byteBlockStreamReader.BaseStream.Position;
                            if (lastBytesLength > 0)
                            {
                                readerIn.BaseStream.Seek(-lastBytesLength, SeekOrigin.Current);
                            }
                        }
                    }
                }


            } while (!endOfData && !outOfRangeData_1_0 && !headerInvalid);
        }


        /// <summary>
        /// Parses pointsToRead version "0" rows from one block. Column 0 is time and can hold a
        /// marker: -100 ends the data, while -2, -1 and -60 split the zone. Valid rows fill the
        /// per-column buffer, which is copied to the matrix at rowIndex when full. Marker rows,
        /// negative times and invalid times are counted as ignored points and are not stored.
        /// </summary>
        private void ReadNGDataInternal(BinaryReader readerIn, ref ResultsMatrix matrix, NGDataFileInfo fInfo, int pointsToRead, bool isLiveData, int bufferSize, List<double[]> points, ref int bufferedPointIndex, ref int rowIndex, ref bool endOfData)
        {
            int columnCount = fInfo.NumOfColumns;
            int matrixPointCount = matrix.PointCount;
            for (int i = 0; i < pointsToRead; ++i)
            {
                // A zone holds at most 10,000,000 points; past that, buffered rows are flushed and
                // reading continues in a new zone.
                if (matrixPointCount + i >= 10000000) // If we exceed the maximum supported number of data points
                {
                    if (bufferedPointIndex > 0)
                    {
                        CopyDataToResults(points, rowIndex, bufferedPointIndex, matrix);
                        bufferedPointIndex = 0;
                    }
                    AddZone(ref matrix, isLiveData);
                    rowIndex = 0; // We have created a new matrix, so point index 0
                    matrixPointCount = 0;
                    // This flag tells SetStepName and SpecialZeroTime that the new zone continues
                    // the previous one.
                    inheritStepName = true;
                }

                var segmentBegin = false;
                var nonValidTime = false;

                for (int column = 0; column < columnCount; ++column)
                {
                    if (column == 0) // Time column - check for special values
                    {
                        float pointTime = readerIn.ReadSingle();
                        if (pointTime.Equals(-100f)) // -100 indicates the end of the data
                        {
                            endOfData = true;
                            break;
                        }
                        else if (pointTime.Equals(-2f) || pointTime.Equals(-1f) || pointTime.Equals(-60f)) // -2 indicates a segment split, -1 indicates a segment end and -60 indicates an event
                        {
                            // Buffered rows belong to the zone before the marker, so they are
                            // flushed before any new zone is made.
                            if (bufferedPointIndex > 0)
                            {
                                CopyDataToResults(points, rowIndex, bufferedPointIndex, matrix);
                                rowIndex = 0;
                                bufferedPointIndex = 0;
                            }
                            // A new zone is made when the last zone already has points; a marker
                            // on a zone that has no points reuses that zone.
                            if (!(i >= pointsToRead - 1 || resultsFile.Count != 0) || resultsFile[resultsFile.Count - 1].Matrix.PointCount > 0)
                            {
                                AddZone(ref matrix, isLiveData);
                                rowIndex = 0; // We have created a new matrix, so point index 0
                                matrixPointCount = 0;
                            }
                            segmentBegin = true;
                            nonValidTime = true;
                        }
                        else
                        {
                            ConvertSpecialValue(ref pointTime);

                            // Negative times that pass IsValidTime are skipped quietly; only times
                            // failing IsValidTime raise a warning.
                            if (IsValidTime(pointTime))
                            {
                                if (pointTime >= 0)
                                {
                                    points[column][bufferedPointIndex] = pointTime;
                                    nonValidTime = false;
                                }
                                else
                                {
                                    nonValidTime = true;
                                }
                            }
                            else
                            {
                                outOfRangeData = true;
                                nonValidTime = true;
                                Trace.WriteLine("Invalid time found " + pointTime.ToString());
                                // The reported row number is one-based and counts from the start
                                // of the current zone.
                                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10000, string.Format(Resources.InvalidTimeValueFound, pointTime, rowIndex + bufferedPointIndex + 1));
                            }
                        }


                        // Marker rows and rows with invalid time each add one to
                        // IgnoredDataPoints.
                        if (segmentBegin || nonValidTime)
                        {
                            ((SuperValue)resultsFile.ScalarPool[ThermalScalarIds.IgnoredDataPoints]).SetValue(((SuperValue)resultsFile.ScalarPool[ThermalScalarIds.IgnoredDataPoints]).GetInt() + 1);
                        }
                    }
                    else // Read actual data
                    {
                        // The value is always read, even for skipped rows, so the reader stays
                        // aligned on row boundaries.
                        float data = readerIn.ReadSingle();
                        if (!segmentBegin && !nonValidTime)
                        {
                            ConvertSpecialValue(ref data);
                            string message = string.Empty;
                            bool isDataValid;
                            // Column 1 is checked as a temperature and all later columns as
                            // general values.
                            if (column == 1) // Temperature
                            {
                                isDataValid = IsValidTemperature(data);
                                if (!isDataValid)
                                {
                                    message = string.Format(Resources.InvalidTemperatureValueFound, data, rowIndex + bufferedPointIndex + 1);
                                }
                            }
                            else // Not time & Not temperature
                            {
                                isDataValid = IsValidValue(data);
                                if (!isDataValid)
                                {
                                    message = string.Format(Resources.InvalidValueFound, data,
                                        fInfo.variables[column].GetCurrentName((MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences),
                                        rowIndex + bufferedPointIndex + 1);
                                }
                            }

                            if (isDataValid)
                            {
                                points[column][bufferedPointIndex] = data;
                            }
                            else
                            {
                                // An invalid value is kept as NaN, so the row stays and only that
                                // cell is blank.
                                points[column][bufferedPointIndex] = Double.NaN;
                                outOfRangeData = true;
                                Trace.WriteLine(message);
                                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10000, message);
                            }
                        }
                    }
                }

                // On the end marker the row is not counted and reading stops.
                if (endOfData)
                    break;

                // Only rows with a valid time take a buffer slot; a full buffer is copied and
                // rowIndex advanced by bufferSize.
                if (!nonValidTime)
                {
                    bufferedPointIndex++;
                    if (bufferedPointIndex == bufferSize)
                    {
                        CopyDataToResults(points, rowIndex, bufferSize, matrix);
                        bufferedPointIndex = 0;
                        rowIndex += bufferSize;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the default sample only once, filled from the data file's header info, then
        /// connects document events and backs up the objects.
        /// </summary>
        private void CreateSampleIfRequired()
        {
            if (resultsFile.Sample == null)
            {
                resultsFile.CreateDefaultSample();

                // Fill in sample data from data file
                SampleThermal sample = resultsFile.Sample as SampleThermal;
                if (sample != null)
                {
                    SampleThermalHelper.CopyFromDataFileInfoToSample(resultsFile.DatafileInfo, sample);
                }

                if (resultsFile.Doc != null)
                    resultsFile.Doc.ConnectSampleEvents();

                resultsFile.BackupObjects();
            }
        }

        /// <summary>
        /// Copies data from double[][] to results matrix
        /// </summary>
        /// <param name="points"></param>
        /// <param name="resultsStartPoint">results matrix point to start saving data</param>
        /// <param name="pointCount">number of points to copy</param>
        protected override void CopyDataToResults(List<double[]> points, int resultsStartPoint, int pointCount, ResultsMatrix matrix)
        {
            // Variables and units are set up on first use, so copying never runs without column
            // settings.
            if (unitsSettings == null)
            {
                SetNGVariables();
            }
            base.CopyDataToResults(points, resultsStartPoint, pointCount, matrix);

        }

        /// <summary>
        /// Converts instrument special values for Float to the types supported by the Results File.
        /// </summary>
        /// <param name="value">Float that was read from the data file.</param>
        private void ConvertSpecialValue(ref float value)
        {
            // MAX and INF both become 1.0e35, DNE and NAN both become NaN, and any other value is
            // left as it is.
            if (value.Equals(SM_FLT_MAX) || value.Equals(SM_FLT_INF))
            {
                value = 1.0E+35F;
            }
            else if (value.Equals(SM_FLT_DNE))
                value = float.NaN;
            else if (value.Equals(SM_FLT_NAN))
                value = float.NaN;
        }
        /// <summary>
        /// Set when a zone is split at the point limit and cleared by SetStepName once the new zone
        /// is named.
        /// </summary>
        private bool inheritStepName;

        /// <summary>
        /// Adds a zone inside a transaction, so events are held back until the zone is set up. The
        /// sample must exist first because the procedure type comes from its InstrumentMode; a zone
        /// is added only when the sample is a SampleThermal. The matrix returned is always that of
        /// the last zone.
        /// </summary>
        private void AddZone(ref ResultsMatrix matrix, bool isLiveData)
        {
            using (Transaction.On(resultsFile)) // This will disable events being sent from here.
            {
                CreateSampleIfRequired();

                // Setting the procedure type
                SampleThermal sample = resultsFile.Sample as SampleThermal;
                if (sample != null)
                {
                    resultsFile.AddZone(ResultsFileThermalTypeConverter.GetProcedureType(
                                                                    (InstrumentModeTypes)sample.InstrumentMode,
                                                                    resultsFile.InstrumentType),
                                        CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.Default,
                                        isLiveData ? FromExperiment.Yes : FromExperiment.No);
                }

                SetDefaultStepName();
                // Setting the ramp and procedure type
                SetProcedureAndRampType(resultsFile.Count - 1);

                // Setting NG variables
                SetNGVariables();
                matrix = resultsFile[resultsFile.Count - 1].Matrix;
            }
        }

        /// <summary>
        /// For a zone split at the point limit, copies the previous zone's name with a brace
        /// counter added or increased: "Ramp" becomes "Ramp {2}", and "Ramp {2}" becomes "Ramp
        /// {3}". Remove(openIndex - 1) also drops the space before the brace. If the counter does
        /// not parse, count is 0 and the suffix becomes {1}.
        /// </summary>
        protected override void SetStepName()
        {
            if (inheritStepName)
            {
                var name = resultsFile[resultsFile.Count - 2].Name;
                var count = 1;
                int openIndex = name.LastIndexOf("{", StringComparison.Ordinal);
                int closeIndex = name.LastIndexOf("}", StringComparison.Ordinal);
                if (openIndex != -1 && closeIndex != -1 && closeIndex == name.Length - 1)
                {
                    Int32.TryParse(name.Substring(openIndex + 1, closeIndex - openIndex - 1), out count);
                    name = name.Remove(openIndex - 1);
                }
                name = String.Format("{0} {1}{2}{3}", name, '{', count + 1, '}');
                resultsFile[resultsFile.Count - 1].Name = name;
                inheritStepName = false;
            }
            else if (resultsFile.DatafileInfo.Version != "1.0")
            {
                bool setDefaultStepName = true;
                if (NGDataFileInfo.DataReceiver != null && resultsFile.DatafileInfo.IsReceiving)
                {
                    string runningSegmentName = iiAccessor.GetRunningSegmentName();
                    if (!String.IsNullOrEmpty(runningSegmentName))
                    {
                        int count = CountSegmentsOfType(runningSegmentName);
                        resultsFile[resultsFile.Count - 1].Name = runningSegmentName + " " + (count + 1).ToString(CultureInfo.InvariantCulture);
                        setDefaultStepName = false;
                    }
                }
                if (setDefaultStepName)
                {
                    SetDefaultStepName();
                }
            }
        }

        /// <summary>
        /// NaN unless the zone continues a split zone, in which case it is the previous zone's run
        /// time at start.
        /// </summary>
        protected override double SpecialZeroTime
        {
            get
            {
                double specialZeroTime = double.NaN;
                if (inheritStepName)
                {
                    specialZeroTime = ((SuperValue)resultsFile[resultsFile.Count - 2].ScalarPool.MainBucket[ScalarIds.RunTimeAtStart]).GetDouble();
                }
                return specialZeroTime;
            }
        }

        /// <summary>
        /// Counts zones whose name is segmentType followed by an integer after trimming; a bare
        /// "Ramp" or "Ramp x" is not counted.
        /// </summary>
        private int CountSegmentsOfType(string segmentType)
        {
            int count = 0;
            for (int i = 0; i < resultsFile.Count; ++i)
            {
                string name = resultsFile[i].Name;
                if (name.StartsWith(segmentType))
                {
                    if (name.Length > segmentType.Length)
                    {
                        string numberPart = name.Substring(segmentType.Length).Trim();
                        int value;
                        if (Int32.TryParse(numberPart, out value))
                        {
                            count++;
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Builds the name and unit of each column, basic signals first and then advanced ones, in
        /// file column order. Dots in signal ids become underscores. The resulting variables, unit
        /// settings and column map are stored back on the file info, where ReadNGDataInternal uses
        /// them to name columns in warnings.
        /// </summary>
        public void SetNGVariables()
        {
            NGDataFileInfo fileInfo = resultsFile.DatafileInfo;

            if (fileInfo.NumOfColumns == 0)
            {
                // A file with no columns is rejected, since each row size and buffer below depends
                // on the column count.
                throw new InvalidDataException(Resources.ResultsFileLoaderThermalNG_SetNGVariables_The_number_of_data_columns_cannot_be_zero_);
            }

            var names = new string[fileInfo.NumOfColumns];
            var units = new String[fileInfo.NumOfColumns];

            unitsSettings = new ValueSettings[fileInfo.NumOfColumns];
            variables = new IVariableDisplay[fileInfo.NumOfColumns];

            int column = 0;

            for (int i = 0; i < fileInfo.NumOfColumnsBasic; ++i)
            {
                string signalString = fileInfo.BasicSignals.items[fileInfo.BasicSignals.selections[i]];
                names[column] = signalString.Replace(".", "_");
                units[column] = GetUnit(signalString);
                column++;
            }

            for (int i = 0; i < fileInfo.NumOfColumnsAdvanced; ++i)
            {
                String signalString = fileInfo.Signals.items[fileInfo.Signals.selections[i]];
                names[column] = signalString.Replace(".", "_");
                units[column] = GetUnit(signalString);
                column++;
            }

            AddVariablesToResultsZone(names, units, false);
            fileInfo.variables = variables;
            fileInfo.unitsSettings = unitsSettings;
            fileInfo.columnMap = columnMap;

        }

        /// <summary>
        /// Gets a signal's unit from the text in parentheses of its instrument string. "Heat Flow
        /// (W/g)" splits into three parts and gives "W/g"; a string with no parentheses or with
        /// several parentheses falls back to the signal id. A missing string, or one equal to the
        /// id, also raises a warning.
        /// </summary>
        private string GetUnit(string id)
        {
            string str = iiAccessor.GetInstString(id);
            if (str == null || str == id)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10000, String.Format(Resources.ResultsFileLoaderThermalNG_GetUnit_Requested_string_for_signal__0____reply_null, id));
            }
            if (!String.IsNullOrEmpty(str))
            {
                String[] splitString = str.Split('(', ')');
                if (splitString.Length == 3)
                    return splitString[1];
            }
            return id;
        }

        /// <summary>
        /// Static map from results-file Id to the Guid of the last segment header processed, used
        /// to keep a segment from starting a new zone twice.
        /// </summary>
        private static readonly Dictionary<Guid, Guid> LastSegmentProcessed = new Dictionary<Guid, Guid>();

    }


}
