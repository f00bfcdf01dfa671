/*
 * Scans a folder tree for .tri data files and, for each file whose instrument serial number
 * matches the one given and whose procedure GUID already appears in the History table, passes the
 * GUID and path to UpdateLocationTable with a HistoryLocation insert command, showing progress on
 * the open DatabaseViewerForm. It also loads cached instrument interface assemblies into a shared
 * dictionary when that dictionary is first read, and reads a data file's XML header through
 * NGDataFileInfo.
 */
using Devart.Data.Universal;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalroVex.XmlRpc;

namespace ZalsaNex
{
    public class FileDiscover
    {
        /// <summary>
        /// Maps the text before the first underscore of each cache DLL name to its loaded assembly.
        /// </summary>
        static Dictionary<string, Assembly> instrumentAssembly = null;
        public static Dictionary<string, Assembly> InstrumentAssembly
        {
            get
            {
                // An empty dictionary also triggers a load, so if the cache folder is missing or
                // has no matching files, every read of this property scans again.
                if (instrumentAssembly == null || instrumentAssembly.Count == 0)
                {
                    LoadExperimentClassAssembly();
                }

                return FileDiscover.instrumentAssembly;
            }
            set
            {
                FileDiscover.instrumentAssembly = value;
            }
        }
        public static void LoadExperimentClassAssembly()
        {
            if (instrumentAssembly == null)
                instrumentAssembly = new Dictionary<string, Assembly>();

            string cacheFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\InstrumentInfoCache";
            if (!Directory.Exists(cacheFolder))
                return;
            // For example "ABC_1_InstInterfaceCache.dll" is stored under the key "ABC"; when two
            // files share a prefix, only the first one enumerated is loaded.
            string[] cacheFiles = Directory.GetFiles(cacheFolder, "*_*_InstInterfaceCache.dll", SearchOption.TopDirectoryOnly);
            foreach (string cacheFile in cacheFiles)
            {
                string[] nameParts = Path.GetFileName(cacheFile).Split('_');
                if (!instrumentAssembly.ContainsKey(nameParts[0]))
                    instrumentAssembly[nameParts[0]] = Assembly.LoadFile(cacheFile);
            }
        }
        public static void SearchNGDataFiles(string filePath, string instSerialNo, bool useGlobalLocationTable)
        {
            // With the global table a new connection is made here; otherwise the form's shared
            // connection is reused, and either one is closed once the scan ends, even after an
            // exception.
            UniConnection conn = useGlobalLocationTable? new UniConnection(DataBaseHelper.GetGlobalLocationConnectionString()): DatabaseViewerForm.OleConn;
            UniCommand cmd = DataBaseHelper.CreateInsertCommand(conn, "HistoryLocation", DataBaseHelper.locationFields, DataBaseHelper.LocationParamList);
            if (useGlobalLocationTable)
            {
                // Only the global table has the InstSerialNo column. Both replacements depend on
                // the generated SQL containing exactly ",[Comments]" and ",@Comments"; if it does
                // not, Replace leaves the text unchanged.
                cmd.CommandText = cmd.CommandText.Replace(",[Comments]", ",[Comments],[InstSerialNo]");
                cmd.CommandText = cmd.CommandText.Replace(",@Comments", ",@Comments,@InstSerialNo");
            }
            if (conn.State == ConnectionState.Closed)
                conn.Open();

            // A null or empty path falls back to the shared TRIOS data folder under common
            // application data.
            if (string.IsNullOrEmpty(filePath))
                filePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\TRIOS\Data";

            try
            {
                
                DatabaseViewerForm dbForm = Application.OpenForms["DatabaseViewerForm"] as DatabaseViewerForm;             
                string[] triFiles = System.IO.Directory.GetFiles(filePath, "*.tri", SearchOption.AllDirectories);
                
                int fileRestoreCount = 0;
                int allTriFileCount = 0;
                foreach (string filePathName in triFiles)
                {
                    allTriFileCount++;
                    bool isSubFile;
                    InstrumentType instType = NGDataFileInfo.GetFileInstrumentType(filePathName, out isSubFile);
                    // Data server files are counted in the total but are never opened or restored.
                    if (instType != InstrumentType.DataServerFile)
                    {
                        NGDataFileInfo dataFileInfo = new NGDataFileInfo(filePathName);

                        dataFileInfo.LoadDataFile(filePathName, true/*load procedure*/);
                        // With an empty serial number, no file matches, so files are only counted
                        // and no links are restored.
                        if (!string.IsNullOrEmpty(instSerialNo) && instSerialNo == dataFileInfo.InstrumentSerialNo)
                        {
                            if (dataFileInfo.Procedure != null && IfProcedcureInHistoryTable(dataFileInfo.ProcGuid, conn))
                            {
                                if (DataBaseHelper.UpdateLocationTable(dataFileInfo.ProcGuid, dataFileInfo.ProcGuid, filePathName, "Restored by tool", cmd, cmd.Connection, dataFileInfo.InstrumentSerialNo))
                                {
                                    fileRestoreCount++;
                                    System.Diagnostics.Trace.WriteLine(fileRestoreCount.ToString() + " - " + filePathName);
                                }                               
                            }
                        }
                    }
                    // The status line is refreshed after every file, for example "2 links have
                    // been restored. 5 of 10 files have been processed."; Update repaints the
                    // label at once, because the scan runs without returning to the message loop.
                    dbForm.lblStatus.Text = String.Format("{0} links have been restored. {1} of {2} files have been processed.", fileRestoreCount, allTriFileCount, triFiles.Length);
                    dbForm.Update();
                }
            }
            catch (Exception ex)
            {
                // The first exception ends the whole scan, so files after the failing one are not
                // processed.
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                conn.Close();
            }
        }
        /// <summary>
        /// Returns true when at least one History row has this procedure GUID.
        /// </summary>
        private static bool IfProcedcureInHistoryTable(string procedureGuid, UniConnection conn)
        {
            string sqlSelectProc = "SELECT Count(*) from History WHERE [ProcedureGUID] = @ProcedureGUID";

            DataTable dtAllProcInHistory = new DataTable();
            // Obtain data
            UniCommand selectCmd = new UniCommand(sqlSelectProc, conn);
            // A null GUID is sent as an empty string.
            selectCmd.Parameters.AddWithValue("ProcedureGUID", procedureGuid ?? string.Empty);
            UniDataAdapter da = new UniDataAdapter(selectCmd);
            // Fill returns the number of rows loaded. A COUNT query gives a single row, and its
            // first column is the match count.
            int count = da.Fill(dtAllProcInHistory);

            if (count > 0)
            {
                int number = (int)dtAllProcInHistory.Rows[0].ItemArray[0];
                return !(number == 0);
            }

            return false;
        }

        /// <summary>
        /// Opens the file read-only and leaves the parsing to NGDataFileInfo; both the reader and
        /// the stream are disposed before the header is returned.
        /// </summary>
        public static string GetXmlHeaderInTriosFormat(string fileName)
        {
            string xmlHeaderInTriosFormat = "";
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader inputStream = new BinaryReader(fileStream))
                {
                    xmlHeaderInTriosFormat = NGDataFileInfo.GetXmlHeaderInTriosFormat(inputStream);
                }
            }
            return xmlHeaderInTriosFormat;
        }
    }
    /// <summary>
    /// Holds a segment id, its type, a format string and the arguments that go with it; the
    /// constructor assigns each field from its parameter.
    /// </summary>
    public struct SegmentInfo
    {
        public string Id;
        public string type;
        public string FormatString;
        public List<object> Arguments;
        public SegmentInfo(string id, string type, List<object> arguments, string formatString)
        {
            Id = id;
            this.type = type;
            Arguments = arguments;
            FormatString = formatString;
        }
    }
}
