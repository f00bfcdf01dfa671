/*
 * Keeps a per-instrument Jet/ACE cache file (.sto) of an instrument's procedure history and of
 * where each procedure's data file was copied, and answers the history browser's queries against
 * it, or against the Windows Search index in local mode. SynchronizeData reads rows newer than the
 * cache's highest id from the instrument's PostgreSQL History table, turns each serialized
 * procedure into one INSERT and copies its data file from the instrument share, recording the copy
 * in HistoryLocation. Reads and writes go through OleDb directly or, when UseDBBridge is true,
 * through a late-bound COM bridge. All state is static.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Devart.Data.Universal;
using System.Data.OleDb;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.Utils.Enums;


namespace CalroVex.ThermalGeneral.ExperimentHistory
{
    /// <summary>
    /// Provides access to the procedure history stored on the instrument
    /// and in the local storage.
    /// </summary>
    public class ProcedureHistoryAccessor
    {
        /// <summary>
        /// Set by CreateLocalStorageObjects only when the file copy and both tables succeed;
        /// SynchronizeData reads and clears it to rebuild HistoryLocation links from data files on
        /// disk, since a recreated cache starts with no links.
        /// </summary>
        internal static bool newStorageCreated;
        /// <summary>
        /// Shared connection to the instrument's remote database; ConnectToRemote replaces it when
        /// the string changes, and SynchronizeData and GetProcedureByGuidFromHistoryTable swap or
        /// clear it, so any method may find it null or closed.
        /// </summary>
        static UniConnection conInst;
        /// <summary>
        /// Raised with a string as sender that names where and why it fired, such as
        /// "SynchronizeData:UniException", so handlers can tell a finished sync from a failure; the
        /// EventArgs is always empty.
        /// </summary>
        public static event EventHandler HistorySynchronized;


        /// <summary>
        /// Extension tried by GetInstDataFileName when the instrument's .dsk data file is not on
        /// the share.
        /// </summary>
        public static string ArchiveFileExtension = ".arv";

        /// <summary>
        /// Receives the out flag of SelectedLocalStorageForOfflineConnection, which that method
        /// sets to true.
        /// </summary>
        static internal bool onSameInstrument = false;
        static public bool SuppressInstrumentSelectDialog { get; set; }
        /// <summary>
        /// Backing field of ConLocal; in bridge mode it stays null because ConnectToLocal returns
        /// no OleDb connection then.
        /// </summary>
        static OleDbConnection conLocal;
        /// <summary>
        /// Folder holding every cache file; each instrument's file is named
        /// localStorage&lt;serial&gt;.sto inside it, a pattern GetLocalStorageFileNames relies on
        /// to recover serials from file names.
        /// </summary>
        static readonly string localFilePath = Environment.GetFolderPath(
           Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\InstrumentInfoCache\";
        /// <summary>
        /// Set by TransferDataFile when it had to generate a destination path; together with a file
        /// present at that path it decides whether a HistoryLocation row is inserted.
        /// </summary>
        static internal bool locationTableUpdated = false;
        /// <summary>
        /// Last PostgreSQL connection string built from an instrument IP; rebuilt before each
        /// remote connect.
        /// </summary>
        static string instConnString = "";
        /// <summary>
        /// Set when the user answers No to the missing-data-file prompt; the prompt then stays
        /// silent for the rest of the process.
        /// </summary>
        static bool dontShowMessageAgain;
        /// <summary>
        /// Makes a failed bridge creation be logged, flagged and announced by event only the first
        /// time.
        /// </summary>
        static bool failedToCreateBridgeOnce = false;
        /// <summary>
        /// Prefix of cache file names; the selected serial and .sto are appended to form the file
        /// path.
        /// </summary>
        public static string localFileName = "localStorage";
        /// <summary>
        /// Guards VerifyStoFile so only the first successful open checks the table layout;
        /// CreateLocalStorageObjects holds it true while building and resets it to false
        /// afterwards.
        /// </summary>
        public static bool stoFileVerified { get; set; }
        /// <summary>
        /// Re-entrancy guard: while ConnectToLocal is creating the cache file, a nested call
        /// returns null instead of starting a second creation.
        /// </summary>
        public static bool CreatingStorage { get; set; }
        /// <summary>
        /// Name of the local history table, checked by VerifyStoFile and used by table creation,
        /// sync and the max-id query.
        /// </summary>
        public const string tableName = "History";
        /// <summary>
        /// The bridge is used only in a 64-bit process, outside local Windows Search mode, once
        /// BadOleDBDriver64 marks the 64-bit OleDb provider as unusable; ConnectToLocal and
        /// GetPathFromLocationTable set that flag on InvalidOperationException, so this can turn
        /// true mid-session.
        /// </summary>
        public static bool UseDBBridge
        {
            get
            {
                return !TAHistoryView.IsLocal && 
                    Environment.Is64BitProcess &&
                    BadOleDBDriver64;
            }
        }
        /// <summary>
        /// Lazily created COM instance; after a failure it stays null because BadOleDBDriver is
        /// then set and creation is not retried.
        /// </summary>
        static object dbBridge;
        public static object DbBridge
        {
            get
            {
                // Creation is tried only while no instance exists and the driver has not been
                // flagged bad, so one failure settles it for the session.
                if (dbBridge == null && !BadOleDBDriver)
                {
                    MainAppNotify.NotifyNoDialogDebug("Creating TADBBridge due to dbBridge is null");
                    try
                    {
                        // Late-bound COM activation by ProgID; an unregistered ProgID makes
                        // GetTypeFromProgID yield null and CreateInstance throw, which leads into
                        // the registration repair below.
                        Type TADbBridgeType = Type.GetTypeFromProgID("TADBBridge.DBAccess");
                        dbBridge = Activator.CreateInstance(TADbBridgeType);
                    }
                    catch (Exception ex)
                    {
                        //Register the TADBBridge
                        try
                        {
                            // regasm is taken from the 32-bit framework folder even in a 64-bit
                            // process by swapping Framework64 for Framework in the runtime
                            // directory path.
                            string regasm = RuntimeEnvironment.GetRuntimeDirectory() + "regasm.exe";
                            if (regasm.Contains(@"Framework64"))
                                regasm = regasm.Replace(@"Framework64", "Framework");
                            string stoPath = Environment.GetFolderPath(
                                Environment.SpecialFolder.CommonApplicationData) +
                                @"\CalroVex\InstrumentInfoCache\";
                            // The selected instrument's cache file is deleted before
                            // re-registering, so the next start rebuilds it from the instrument.
                            string locationDBFile =
                                $@"{stoPath}{localFileName}{TAHistoryView.SelectedInstSerialNo}.sto";
                            if (File.Exists(locationDBFile))
                            {
                                File.Delete(locationDBFile);
                            }
                            // The bridge executable is looked for beside this assembly; if it is
                            // absent no registration runs, but the exit request below still
                            // happens.
                            Assembly assembly = Assembly.GetExecutingAssembly();
                            String location = assembly.Location;
                            string assemblyPath = Path.GetDirectoryName(location);
                            assemblyPath += @"\";
                            string arg = assemblyPath + "TADBBridge.exe";
                            if (File.Exists(arg))
                            {
                                // Quoted so a path with spaces reaches regasm as one argument.
                                arg = "\"" + arg + "\"";
                                Trace.WriteLine("Run: " + regasm + " arg: " + arg);
                                var proc = new System.Diagnostics.Process();
                                proc.StartInfo.RedirectStandardOutput = true;
                                proc.StartInfo.RedirectStandardError = true;
                                proc.StartInfo.UseShellExecute = false;
                                proc.StartInfo.FileName = regasm;
                                proc.StartInfo.Arguments = arg;

                                // Both output streams are read and traced together with the exit
                                // code; exit code 0 means the registration succeeded.
                                proc.Start();
                                string stdout = proc.StandardOutput.ReadToEnd();
                                string stderr = proc.StandardError.ReadToEnd();
                                proc.WaitForExit();
                                Trace.WriteLine("Exit code : " + proc.ExitCode);
                                Trace.WriteLine("Stdout : " + stdout);
                                Trace.WriteLine("Stderr : " + stderr);
                                // Either way the user is told the application will close; the two
                                // messages differ only in whether registration worked.
                                if (proc.ExitCode != 0)
                                {
                                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1035, "Unable to access data files on the instrument. TA Database Bridge failed. Repair the TRIOS install or contact TA Service.  Application will close");
                                    TAMessageBox.Show("Unable to access data files on the instrument. TA Database Bridge failed due to lost registration on Windows.  Please repair the TRIOS install or contact TA Service.  Application will close",
                                        "Error",
                                        MessageBoxIcon.Hand);
                                }
                                else
                                {
                                    MainAppNotify.NotifyNoDialog(NotificationLevel.Verbose, 1035, "TRIOS was unable to connect to the instrument to access data files.  TRIOS repaired the dll registration but must be restarted.  App is closing.");
                                    TAMessageBox.Show("TRIOS was unable to connect to the instrument to access data files.  TRIOS repaired the dll registration on windows, but must be restarted.  App is closing.",
                                        "Error",
                                        MessageBoxIcon.Hand);
                                }
                            }
                            // Requests application exit through the command consumer; if
                            // MainApp.App is not one, nothing closes here and execution falls
                            // through to the logging below.
                            var cmdConsumer = MainApp.App as ICmdConsumer;
                            if (cmdConsumer != null)
                            {
                                cmdConsumer.HandleCmd(new MenuItemWrapper("Exit"));
                            }
                        }
                        catch (Exception ex2)
                        {
                            TAMessageBox.Show($"Error occured during RegisterTADBBridge: \r\n{ex2.Message}",
                                "TADBBridge Registration",
                                MessageBoxIcon.Hand);
                        }
                        // Reached after any creation failure, even after the exit request; setting
                        // BadOleDBDriver stops later bridge attempts and makes ConnectToLocal
                        // return null.
                        if (!failedToCreateBridgeOnce)
                        {
                            failedToCreateBridgeOnce = true;
                            string message =
                                $"{Resources.ProcedureHistoryAccessor_DbBridge_Failed_to_create_database_bridge}:\n{ex}";
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1035, message);
                            BadOleDBDriver = true;
                            if (HistorySynchronized != null) HistorySynchronized(@"DbBridge:Exception", EventArgs.Empty);
                        }
                    }
                }
                return dbBridge;
            }
        }
        /// <summary>
        /// Windows Search mode uses the search provider instead of a file; otherwise the path is
        /// built from localFileName and the selected serial, e.g. serial X1 gives
        /// ...\InstrumentInfoCache\localStorageX1.sto.
        /// </summary>
        public static string LocalConnString
        {
            get
            {
                string connectionString = TAHistoryView.IsLocal ?
                    "Provider=Search.CollatorDSO.1;EXTENDED PROPERTIES='Application=Windows'" :
                        GetConnectionString(localFileName, TAHistoryView.SelectedInstSerialNo);
                return connectionString;
            }
        }
        private static string GetConnectionString(
            string dbfileName,
            string instSerialNo)
        {
            string otherOptions = null;
            string connString;
            // ACE 12.0 is chosen only for a 64-bit process with a working 64-bit provider; every
            // other case, bridge mode included, gets a Jet 4.0 string, which in bridge mode is
            // handed to the bridge rather than opened here.
            if (Environment.Is64BitProcess && !UseDBBridge && !BadOleDBDriver64)
            {
                connString =
                    $"Provider=Microsoft.ACE.OLEDB.12.0;" +
                    $"Data Source={localFilePath}{dbfileName}{instSerialNo}{otherOptions ?? ""}.sto;";
            }
            else
            {
                connString =
                $"Provider=Microsoft.Jet.OLEDB.4.0;" +
                $"Data Source={localFilePath}{dbfileName}{instSerialNo}{otherOptions ?? ""}.sto; " +
                $"Jet OLEDB:Engine Type=5";

            }
            return connString;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, e.g. it's becomes
        /// it''s; null stays null.
        /// </summary>
        static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Column layout for the selected instrument type: each row is bracketed column name, Jet
        /// DDL type and localized caption. The order differs per type and must stay matched with
        /// HistoryParamList, which is derived from it; any other type throws.
        /// </summary>
        static string[,] HistoryFields
        {
            get
            {
                string inst = TAHistoryView.SelectedInstType;
                if (inst == @"NGDSC")
                    return DSCHistoryFields;
                if (inst == @"NGTGA")
                    return TGAHistoryFields;
                if (inst == @"NGSA")
                    return SAHistoryFields;
                if (inst == @"NGSDT")
                    return SDTHistoryFields;

                throw new InvalidOperationException(
                    string.Format(Resources.ProcedureHistoryAccessor_HistoryFields_The_history_fields_are_not_available_for_the_instrument_type___0__,
                        inst));
            }
        }
        /// <summary>
        /// Cached @-parameter names for HistoryFields, built on first use for whatever instrument
        /// type is then selected; GetInstDataFileName sets it to null to force a rebuild after it
        /// changes the selected type.
        /// </summary>
        static List<string> historyParamList = new List<string>();
        /// <summary>
        /// Parameter names for locationFields; readonly and type-independent, so filled once.
        /// </summary>
        static readonly List<string> locationParamList = new List<string>();
        /// <summary>
        /// Get the local storage. IMPORTANT: Use MainAppNotify.NotifyNoDialogDebug to log this process if something fails.
        /// </summary>
        public static OleDbConnection ConLocal
        {
            get
            {
                // An existing connection is returned as is. With BadOleDBDriver set,
                // ConnectToLocal returns null at once, so that branch never opens a file.
                if (conLocal != null || BadOleDBDriver)
                {
                    if (conLocal == null)
                    {
                        conLocal = ConnectToLocal(LocalConnString, null);
                        if (conLocal != null && HistorySynchronized != null) HistorySynchronized(@"ConLocal:Faile to connect", EventArgs.Empty);
                    }
                    
                    return conLocal;
                }
                string dbFilePath = Environment.GetFolderPath(
                    Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\InstrumentInfoCache\";
                
                
                bool checkingForOfflineStorage = !string.IsNullOrEmpty(TAHistoryView.SelectedInstSerialNo);
                if (string.IsNullOrEmpty(TAHistoryView.SelectedInstSerialNo))
                {
                    if (!checkingForOfflineStorage)
                    {
                        TAHistoryView.SelectedInstSerialNo = 
                            SelectedLocalStorageForOfflineConnection(dbFilePath, out onSameInstrument);
                    }
                }
                // At this point we will have the serial number...or
                // We couldn't find it so a bad connection will occur.
                try
                {
                    // If the first attempt flags the 64-bit provider as bad, UseDBBridge turns
                    // true and the second call takes the bridge path, which only ensures the cache
                    // file exists and returns null.
                    bool oldValue = UseDBBridge;
                    conLocal = ConnectToLocal(LocalConnString, null);
                    if (!oldValue && UseDBBridge)
                        conLocal = ConnectToLocal(LocalConnString, null);
                }
                catch
                {
                    // Any exception rethrown by ConnectToLocal, such as an unmatched
                    // OleDbException, marks the 64-bit provider bad and retries; in a 64-bit
                    // process outside local mode the retry takes the bridge path.
                    BadOleDBDriver64 = true;
                    conLocal = ConnectToLocal(LocalConnString, null);

                }
                // The ConLocal event fires only when no instrument accessor is connected and the
                // driver is not flagged bad.
                if (!BadOleDBDriver && iiAccessor.GetInstAccessor(null) == null && HistorySynchronized != null) HistorySynchronized(@"ConLocal", EventArgs.Empty);
                return conLocal;
            }
            // Closes a still-open previous connection before replacing it; assigning null is how
            // callers force the next read to reconnect with the current LocalConnString.
            set
            {
                if (conLocal != null && conLocal.State != ConnectionState.Closed)
                    conLocal.Close();
                conLocal = value;
            }
        }
        static public List<string> HistoryParamList
        {
            get
            {
                if (historyParamList == null)
                {
                    historyParamList = new List<string>();
                }
                // Names are built by stripping brackets and spaces, e.g. [Sample Pan No] becomes
                // @SamplePanNo and [Date Time] becomes @DateTime; these strings are the case
                // labels in GetValueFromProcedureObject and GetValueFromADataRow.
                if (historyParamList.Count == 0)
                {
                    for (int index = 0; index < HistoryFields.GetLength(0); ++index)
                    {
                        string fieldParamName = HistoryFields[index, 0].Replace(@"[", "");
                        fieldParamName = fieldParamName.Replace(@"]", "");
                        fieldParamName = "@" + fieldParamName.Replace(" ", "");
                        historyParamList.Add(fieldParamName);
                    }
                }
                return historyParamList;
            }
            set
            {
                historyParamList = value;
            }
        }
        public static List<string> LocationParamList
        {
            get
            {
                // Filled once the same way, e.g. [Doc Path] becomes @DocPath; the order matches
                // the values insertLocation supplies.
                if (locationParamList == null || locationParamList.Count == 0)
                {
                    for (int index = 0; index < locationFields.GetLength(0); ++index)
                    {
                        string fieldParamName = locationFields[index, 0].Replace(@"[", "");
                        fieldParamName = fieldParamName.Replace(@"]", "");
                        fieldParamName = "@" + fieldParamName.Replace(" ", "");
                        locationParamList?.Add(fieldParamName);
                    }
                }
                return locationParamList;
            }
        }

        /// <summary>
        /// The third column is the localized caption used as column alias by
        /// GetLocalSelectAllString; the first two build the CREATE TABLE statement.
        /// </summary>
        [Localizable(false)]
        static readonly string[,] DSCHistoryFields =
            {
                                                                          {@"[id]", @"LONG NOT NULL", Resources.Fields__id_},
                                                                          {@"[ProcedureGUID]", @"GUID NOT NULL", Resources.Fields__ProcedureGUID_},
                                                                          {@"[Date Time]", @"TEXT(22) NOT NULL", Resources.Fields__Date_Time_},
                                                                          {@"[Sample Name]", @"TEXT", Resources.Fields__Sample_Name_},
                                                                          {@"[Sample Pan No]", @"BYTE", Resources.Fields__Sample_Pan_No_},
                                                                          {@"[Sample Size]", @"FLOAT", Resources.Fields__Sample_Size_},
                                                                          {@"[Sample Pan Mass]", @"FLOAT", Resources.Fields__Sample_Pan_Mass_},
                                                                          {@"[Test Type]", @"TEXT", Resources.Fields__Test_Type_},
                                                                          {@"[Mode]", @"TEXT", Resources.Fields__Mode_},
                                                                          {@"[Comments]", @"TEXT", Resources.Fields__Comments_},
                                                                          {@"[Reference Pan No]", @"BYTE", Resources.Fields__Reference_Pan_No_},
                                                                          {@"[Project]", @"TEXT", Resources.Fields__Project_},
                                                                          {@"[Operator]", @"TEXT", Resources.Fields__Operator_},
                                                                          {@"[SerialNo]", @"TEXT(20) NOT NULL", Resources.Fields__SerialNo_},
                                                                          {@"[Procedure Name]", @"TEXT(50)", Resources.Fields__Procedure_Name_},
                                                                          {@"[Pan Type]", @"TEXT", Resources.Fields__Pan_Type_},
                                                                          {
                                                                              @"[Reference Size]", @"FLOAT",
                                                                              Resources.Fields__Reference_Size_
                                                                          },
                                                                          {
                                                                              @"[Reference Pan Mass]", @"FLOAT",
                                                                              Resources.Fields__Reference_Pan_Mass_
                                                                          },
                                                                          {@"[Segments]", @"MEMO", Resources.Fields__Segments_},
                                                                          {@"[Signals]", @"MEMO", Resources.Fields__Signals_}
                                                                      };
        /// <summary>
        /// Same kind of columns in a different order; since INSERT parameters are positional, only
        /// this array's own order matters for this type.
        /// </summary>
        [Localizable(false)]
        static readonly string[,] SDTHistoryFields =
            {
                                                                          {@"[id]", @"LONG NOT NULL", Resources.Fields__id_},
                                                                          {@"[SerialNo]", @"TEXT(20) NOT NULL", Resources.Fields__SerialNo_},
                                                                          {@"[ProcedureGUID]", @"GUID NOT NULL", Resources.Fields__ProcedureGUID_},                                                                          
                                                                          {@"[Date Time]", @"TEXT(22) NOT NULL", Resources.Fields__Date_Time_},
                                                                          {@"[Procedure Name]", @"TEXT(50)", Resources.Fields__Procedure_Name_},
                                                                          {@"[Sample Name]", @"TEXT", Resources.Fields__Sample_Name_},
                                                                          {@"[Mode]", @"TEXT", Resources.Fields__Mode_},
                                                                          {@"[Test Type]", @"TEXT", Resources.Fields__Test_Type_},
                                                                          {@"[Pan Type]", @"TEXT", Resources.Fields__Pan_Type_},
                                                                          {@"[Sample Pan No]", @"BYTE", Resources.Fields__Sample_Pan_No_},
                                                                          {@"[Sample Size]", @"FLOAT", Resources.Fields__Sample_Size_},
                                                                          {@"[Sample Pan Mass]", @"FLOAT", Resources.Fields__Sample_Pan_Mass_},
                                                                          {@"[Reference Pan No]", @"BYTE", Resources.Fields__Reference_Pan_No_},
                                                                          {@"[Reference Size]", @"FLOAT", Resources.Fields__Reference_Size_},
                                                                          {@"[Reference Pan Mass]", @"FLOAT", Resources.Fields__Reference_Pan_Mass_},
                                                                          {@"[Segments]", @"MEMO", Resources.Fields__Segments_},
                                                                          {@"[Signals]", @"MEMO", Resources.Fields__Signals_},
                                                                          {@"[Project]", @"TEXT", Resources.Fields__Project_},
                                                                          {@"[Operator]", @"TEXT", Resources.Fields__Operator_},
                                                                          {@"[Comments]", @"TEXT", Resources.Fields__Comments_}
                                                                      };

        /// <summary>
        /// Layout without size, mass or reference columns, so the generated INSERT has fewer
        /// parameters.
        /// </summary>
        [Localizable(false)]
        static readonly string[,] TGAHistoryFields =
            {
                                                                          {@"[id]", @"LONG NOT NULL", Resources.Fields__id_},
                                                                          {@"[SerialNo]", @"TEXT(20) NOT NULL", Resources.Fields__SerialNo_},
                                                                          {@"[ProcedureGUID]", @"GUID NOT NULL", Resources.Fields__ProcedureGUID_},                                                                          
                                                                          {@"[Date Time]", @"TEXT(22) NOT NULL", Resources.Fields__Date_Time_},
                                                                          {@"[Sample Name]", @"TEXT", Resources.Fields__Sample_Name_},
                                                                          {@"[Pan Type]", @"TEXT", Resources.Fields__Pan_Type_},
                                                                          {@"[Sample Pan No]", @"BYTE", Resources.Fields__Sample_Pan_No_},
                                                                          {@"[Project]", @"TEXT", Resources.Fields__Project_},
                                                                          {@"[Test Type]", @"TEXT", Resources.Fields__Test_Type_},
                                                                          {@"[Mode]", @"TEXT", Resources.Fields__Mode_},
                                                                          {@"[Operator]", @"TEXT", Resources.Fields__Operator_},
                                                                          {@"[Comments]", @"TEXT", Resources.Fields__Comments_},
                                                                          {@"[Procedure Name]", @"TEXT(50)", Resources.Fields__Procedure_Name_},
                                                                          {@"[Segments]", @"MEMO", Resources.Fields__Segments_},
                                                                          {@"[Signals]", @"MEMO", Resources.Fields__Signals_}
                                                                      };


        /// <summary>
        /// Smallest per-type layout, with no pan number, size, mass or reference columns.
        /// </summary>
        [Localizable(false)]
        static readonly string[,] SAHistoryFields =
            {
                                                                          {@"[id]", @"LONG NOT NULL", Resources.Fields__id_},
                                                                          {@"[SerialNo]", @"TEXT(20) NOT NULL", Resources.Fields__SerialNo_},
                                                                          {@"[ProcedureGUID]", @"GUID NOT NULL", Resources.Fields__ProcedureGUID_},                                                                          
                                                                          {@"[Date Time]", @"TEXT(22) NOT NULL", Resources.Fields__Date_Time_},
                                                                          {@"[Procedure Name]", @"TEXT(50)", Resources.Fields__Procedure_Name_},
                                                                          {@"[Sample Name]", @"TEXT", Resources.Fields__Sample_Name_},
                                                                          {@"[Mode]", @"TEXT", Resources.Fields__Mode_},
                                                                          {@"[Test Type]", @"TEXT", Resources.Fields__Test_Type_},
                                                                          {@"[Pan Type]", @"TEXT", Resources.Fields__Pan_Type_},
                                                                          {@"[Segments]", @"MEMO", Resources.Fields__Segments_},
                                                                          {@"[Signals]", @"MEMO", Resources.Fields__Signals_},
                                                                          {@"[Project]", @"TEXT", Resources.Fields__Project_},
                                                                          {@"[Operator]", @"TEXT", Resources.Fields__Operator_},
                                                                          {@"[Comments]", @"TEXT", Resources.Fields__Comments_}
                                                                      };

        /// <summary>
        /// Columns of HistoryLocation, with no caption column. Rows written by this class put the
        /// procedure GUID in both DocGuid and ProcedureGUID, which is why lookups filter on both.
        /// </summary>
        [Localizable(false)]
        static readonly string[,] locationFields =
            {
                                                                          {@"[DocGuid]", @"GUID NOT NULL"},
                                                                          {@"[ProcedureGUID]", @"GUID NOT NULL"},
                                                                          {@"[Date Time]", @"DATETIME NOT NULL"},
                                                                          {@"[Doc Path]", @"TEXT NOT NULL"},
                                                                          {@"[Comments]", @"TEXT"}
                                                                      };

        /// <summary>
        /// Columns indexed when the history table is created; they also drive the All-level
        /// categories and the OR-ed text search, each of which skips some of them.
        /// </summary>
        [Localizable(false)]
        public static string[] HistoryIndexFields =
            {
                @"[SerialNo]", @"[ProcedureGUID]", @"[Date Time]", @"[Project]", @"[Operator]",
                @"[Sample Name]", @"[Procedure Name]", @"[Pan Type]", @"[Mode]", @"[Test Type]",
                @"[Segments]", @"[Signals]", @"[Comments]"
            };

        /// <summary>
        /// Maps Windows Search property names to the display column names the cache uses, so both
        /// sources can be shown under one set of headings.
        /// </summary>
        [Localizable(false)]
        public static Dictionary<string, string> LocalTranslationTable = new Dictionary<string, string>
            {
                { "CalroVex.TRIOS.InstrumentSerial", "SerialNo" },
                { "CalroVex.TRIOS.ProcedureGUID", "ProcedureGUID" },
                { "CalroVex.TRIOS.Datetime", "Date Time" },
                { "CalroVex.TRIOS.ProjectName", "Project" },
                { "CalroVex.TRIOS.Operator", "Operator" },
                { "CalroVex.TRIOS.SampleName", "Sample Name" },
                { "CalroVex.TRIOS.ProcedureName", "Procedure Name" },
                { "CalroVex.TRIOS.PanType", "Pan Type" },
                { "CalroVex.TRIOS.Mode", "Mode" },
                { "CalroVex.TRIOS.TestType", "Test Type" },
                { "CalroVex.TRIOS.Segments", "Segments" },
                { "CalroVex.TRIOS.Signals", "Signals" },
                { "System.ItemPathDisplay", "File Path" },
                { "System.FileExtension", "File Extension" },
                { "System.FileName", "File Name" },
                { "System.DateCreated", "Created Date" },
                { "CalroVex.TRIOS.Comments", "Comments" },
                { "CalroVex.TRIOS.SamplePanNumber", "Sample Pan No" },
                { "CalroVex.TRIOS.SampleSize", "Sample Size" },
                { "CalroVex.TRIOS.SampleMass", "Sample Pan Mass" },
                { "CalroVex.TRIOS.RefPanNumber", "Reference Pan No" },
                { "CalroVex.TRIOS.RefSize", "Reference Size" },
                { "CalroVex.TRIOS.RefPanMass", "Reference Pan Mass" },
                { "CalroVex.TRIOS.InstrumentType", "Instrument Type" },
                { "CalroVex.TRIOS.InstrumentName", "Instrument Name" },
                { "CalroVex.TRIOS.RheologyGeometery", "Geometery" },
                { "CalroVex.TRIOS.Ticks", "Ticks" },
                { "CalroVex.TRIOS.Probe", "Probe" },
                { "CalroVex.TRIOS.SamplePanNumberB", "Sample B Pan No" },
                { "CalroVex.TRIOS.SamplePanNumberC", "Sample C Pan No" }
            };

        /// <summary>
        /// Maps lowercase metadata keys to those same display column names.
        /// </summary>
        [Localizable(false)]
        public static Dictionary<string, string> MetaTranslationTable = new Dictionary<string, string>
            {
                { "instrumentserialnumber", "SerialNo" },
                { "procedureGUID", "ProcedureGUID" },
                { "rundate", "Date Time" },
                { "project", "Project" },
                { "operator", "Operator" },
                { "samplename", "Sample Name" },
                { "procedurename", "Procedure Name" },
                { "pantype", "Pan Type" },
                { "instrumentmode", "Mode" },
                { "testtype", "Test Type" },
                { "proceduresegments", "Segments" },
                { "proceduresignals", "Signals" },
                { "datecreated", "Created Date" },
                { "comments", "Comments" },
                { "samplepannumber", "Sample Pan No" },
                { "samplesize", "Sample Size" },
                { "samplepanmass", "Sample Pan Mass" },
                { "referencepannumber", "Reference Pan No" },
                { "referencesize", "Reference Size" },
                { "referencepanmass", "Reference Pan Mass" },
                { "instrumenttype", "Instrument Type" },
                { "instrumentname", "Instrument Name" },
                { "holder", "Geometery" },
                { "samplepannumberb", "Sample B Pan No" },
                { "samplepannumberc", "Sample C Pan No" }
            };

        /// <summary>
        /// Category source for the All level when browsing through Windows Search instead of the
        /// cache.
        /// </summary>
        [Localizable(false)]
        public static string[] WindowsHistoryIndexFields =
            {
                @"[CalroVex.TRIOS.InstrumentSerial]", @"[CalroVex.TRIOS.Datetime]",
                @"[CalroVex.TRIOS.ProjectName]", @"[CalroVex.TRIOS.Operator]",
                @"[CalroVex.TRIOS.SampleName]", @"[CalroVex.TRIOS.ProcedureName]",
                @"[CalroVex.TRIOS.PanType]", @"[CalroVex.TRIOS.Mode]",
                @"[CalroVex.TRIOS.TestType]", @"[System.ItemPathDisplay]",
                @"[CalroVex.TRIOS.Comments]", @"[CalroVex.TRIOS.Ticks]",
                @"[CalroVex.TRIOS.Probe]"
            };

        /// <summary>
        /// Secondary indexes for HistoryLocation; DocGuid gets its own primary index in
        /// CreateTable.
        /// </summary>
        [Localizable(false)]
        static readonly string[] locationIndexFields =
            {
                @"[ProcedureGUID]", @"[Date Time]", @"[Doc Path]", @"[Comments]"
            };

        /// <summary>
        /// Set when the bridge cannot be created; it makes ConnectToLocal return null, location
        /// lookups return empty and TransferDataFile skip location inserts.
        /// </summary>
        public static bool BadOleDBDriver { get; set; }
        /// <summary>
        /// Set when the 64-bit OleDb provider fails; in a 64-bit process outside local mode it
        /// switches reads and writes to the bridge.
        /// </summary>
        public static bool BadOleDBDriver64 { get; set; }
        /// <summary>
        /// Checks the x86 program files folder for office* subfolders containing WinWord.exe; false
        /// outside a 64-bit process. Directory.GetDirectories throws if that parent folder is
        /// missing.
        /// </summary>
        public static bool Is64bitTriosRunningWith32bitOfficeInstalled
        {
            get
            {
                if (Environment.Is64BitProcess)
                {
                    string officeDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                    officeDir += @"\Microsoft Office";
                    string[] officeDirs = Directory.GetDirectories(officeDir, @"office*");
                    return officeDirs.Any(
                            dir => File.Exists(dir + @"\WinWord.exe"));
                }
                return false;
            }
        }

        /// <summary>
        /// Runs a SELECT against the cache. In bridge mode the SQL goes to the bridge and the XML
        /// reply is deserialized, which can yield null if it is not a DataTable. Otherwise a fresh
        /// OleDbConnection is used per call, so the query does not depend on ConLocal being open.
        /// Failures are logged and the empty table is returned.
        /// </summary>
        public static DataTable GetStoDataTable(string sqlSelect)
        {
            var dataTable = new DataTable(@"Search");
            // Reading ConLocal runs its getter first, which can connect to, create or synchronize
            // the cache file before the query runs.
            if (ConLocal == null)
            {

            }
            if (UseDBBridge)
            {
                string connection = LocalConnString;
                string error;
                string xmlstring = DoSQLSelect(connection, sqlSelect, out error);
                if (string.IsNullOrEmpty(xmlstring))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1036, "GetFilledStoDataTable: " + error);
                }
                else
                {
                    dataTable = iiAccessor.DeserializeXmlStringToObject(
                        typeof(DataTable), xmlstring, TAHistoryView.SelectedInstType, false) as DataTable;
                }
            }
            else
            {
                // OleDbDataAdapter.Fill opens and closes the connection itself; the finally only
                // matters when a failure leaves it open.
                OleDbConnection tmpConLocal = null;
                try
                {
                    tmpConLocal = new OleDbConnection(LocalConnString);
                    var sda = new OleDbDataAdapter(sqlSelect, tmpConLocal);
                    sda.Fill(dataTable);
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1036, "GetFilledStoDataTable: " + ex);
                }
                finally
                {
                    if (tmpConLocal != null) tmpConLocal.Close();
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Executes an INSERT or DDL command against the cache and returns the affected row count,
        /// 0 on failure. Only the bridge path fills the error text; the direct path reports
        /// failures through errorCode and the first OleDbError's NativeError, and exceptions other
        /// than OleDbException propagate.
        /// </summary>
        public static int ExecNonQuery(OleDbCommand cmd, out int errorCode, out int nativeError, out string error)
        {
            errorCode = 0;
            nativeError = 0;
            error = string.Empty;
            int result = 0;
            if (UseDBBridge)
            {
                result = DoExecNonQuery(cmd, LocalConnString, out errorCode, out nativeError, out error);
            }
            else
            {
                try
                {
                    // The command is bound to the shared ConLocal, so this path needs that getter
                    // to yield an open connection.
                    cmd.Connection = ConLocal;
                    result = cmd.ExecuteNonQuery();
                }
                catch (OleDbException ex)
                {
                    errorCode = ex.ErrorCode;
                    if (ex.Errors.Count > 0)
                    {
                        OleDbError err = ex.Errors[0];
                        if (err != null)
                        {
                            nativeError = err.NativeError;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Sends the connection string, command text and parameters serialized to XML to the
        /// bridge's ExecNonQuery. The reply must be four strings: affected rows, error code, native
        /// error, message. Any other reply leaves every result at 0 with an empty message, and an
        /// unparsable number also stays 0.
        /// </summary>
        static int DoExecNonQuery(OleDbCommand cmd, string connection, out int errorCode, out int nativeError, out string error)
        {
            errorCode = 0;
            nativeError = 0;
            int result = 0;
            error = string.Empty;
            if (DbBridge != null)
            {
                // Serialize the param
                string parameters = iiAccessor.SerializeObjectToXmlString(
                    cmd.Parameters, TAHistoryView.SelectedInstType, false);
                var parameterArray = new object[] { connection, cmd.CommandText, parameters };
                // InvokeMember binds the method by name at run time, so a renamed bridge method
                // fails only when called.
                var objResult = DbBridge.GetType().InvokeMember(
                        @"ExecNonQuery",
                        BindingFlags.InvokeMethod,
                        null,
                        DbBridge,
                        parameterArray);
                string[] par = objResult as string[];
                if (par != null && par.Length == 4)
                {
                    int.TryParse(par[1], out errorCode);
                    int.TryParse(par[2], out nativeError);
                    int.TryParse(par[0], out result);
                    error = par[3];
                }
            }
            else
            {
                error = Resources.ProcedureHistoryAccessor_DoExecNonQuery_Failed_to_connect_to_database_bridge_;
            }
            return result;
        }

        /// <summary>
        /// Sends the connection string and SELECT text to the bridge's SQLSelect; returns the XML
        /// text on success, otherwise an empty string with the reply or a failure message in error.
        /// </summary>
        static string DoSQLSelect(string connection, string sqlselect, out string error)
        {
            error = string.Empty;
            string result = string.Empty;
            var queryParam = new object[] {connection, sqlselect};

            if (DbBridge != null)
            {
                // Pass values to TADBBridge
                var objResult = DbBridge.GetType().InvokeMember(
                        @"SQLSelect",
                        BindingFlags.InvokeMethod,
                        null,
                        DbBridge,
                        queryParam);
                result = objResult as string;
                if (result!=null)
                {
                    // A reply counts as XML only when the declaration starts at index 1, one
                    // character in; any other string is treated as an error message.
                    if (1 != result.IndexOf("<?xml version=", StringComparison.Ordinal))
                    {
                        error = result;
                        result = string.Empty;
                    }
                    else
                        return result;
                }
            }
            else
            {
                error = string.Format(Resources.ProcedureHistoryAccessor_DoSQLSelect_Failed_to_connect_to_the_database_bridge_or_bad_method_name___0__,
                    "SQLSelect");
            }
            return result;
        }

        /// <summary>
        /// Serializes a table to the same XML form the bridge exchanges, keyed by the selected
        /// instrument type.
        /// </summary>
        string SerializeDataTable(DataTable dataTable)
        {
            string stringData = iiAccessor.SerializeObjectToXmlString(
                    dataTable, TAHistoryView.SelectedInstType, false);
            return stringData;
        }

        /// <summary>
        /// Walks the cache files and builds serial:ip:type entries for instruments that discovery
        /// knows with an IP. For the selected instrument, when the remote history has a serial
        /// column, each serial found there is checked in its own cache file; type Unknown is
        /// dropped and the rest go to the front. The out flag is always true, and the return is the
        /// selected serial as it stands.
        /// </summary>
        public static string SelectedLocalStorageForOfflineConnection(string path, out bool onSameInstrumentIn)
        {
            onSameInstrumentIn = true;
            IEnumerable<string> localStorageFileNames = GetLocalStorageFileNames(path);
            var databaseStrings = new List<string>();
            string[] serailNumbers = new string[0];
            foreach (string localStorageFileName in localStorageFileNames)
            {
                INST_ACCESS iNST_ACCESS;
                iiAccessor.GetSubInfoDictionary().TryGetValue(localStorageFileName, out iNST_ACCESS);

                // Only cache files whose instrument has a discovered IP and a non-blank serial
                // contribute.
                if (!string.IsNullOrEmpty(iNST_ACCESS.dotIP) &&
                    !string.IsNullOrEmpty(iNST_ACCESS.instSerialNo.Trim()))
                {
                    if (iNST_ACCESS.instSerialNo == TAHistoryView.SelectedInstSerialNo &&
                        CalibrationAccessor.TableHasInstSerialNo)
                    {
                        serailNumbers = GetSerialNumbersFromHistoryTable();
                        if (serailNumbers.Length == 0)
                        {
                            string dataBaseString = iNST_ACCESS.instSerialNo + ":" +
                                iNST_ACCESS.dotIP + ":" + iNST_ACCESS.type;
                            if (!databaseStrings.Contains(dataBaseString))
                                databaseStrings.Add(dataBaseString);
                            continue;
                        }
                        else
                        {
                            foreach (string sn in serailNumbers)
                            {
                                if (string.IsNullOrEmpty(sn.Trim()))
                                    continue;
                                // Reuses the loop variable to pick up the IP of each serial from
                                // discovery.
                                iiAccessor.GetSubInfoDictionary().TryGetValue(sn, out iNST_ACCESS);
                                string connectionString =
                                    GetConnectionString(localFileName, sn);
                                OleDbConnection otherConLocal =
                                    new OleDbConnection(connectionString);

                                // Reads the instrument type from that serial's own cache file
                                // through a new connection created here.
                                string instType =
                                    TAHistoryView.GetInstruemntTypeFromInstrumentDatabase(
                                        otherConLocal, sn);
                                if (instType == "Unknown")
                                {
                                    continue;
                                }
                                string dataBaseString = sn + ":" +
                                    iNST_ACCESS.dotIP + ":" + instType;
                                if (!databaseStrings.Contains(dataBaseString))
                                    databaseStrings.Insert(0, dataBaseString);
                            }
                        }
                    }
                    else
                    {
                        string dataBaseString = iNST_ACCESS.instSerialNo + ":" +
                            iNST_ACCESS.dotIP + ":" + iNST_ACCESS.type;
                        if (!databaseStrings.Contains(dataBaseString))
                            databaseStrings.Add(dataBaseString);
                    }
                }

            }
            return TAHistoryView.SelectedInstSerialNo;
        }

        /// <summary>
        /// Returns the distinct serials in the remote History table, or an empty array if no IP is
        /// known or the connection fails. It reuses conInst when one exists and otherwise connects
        /// through ConnectToRemote, leaving that connection in conInst for later calls.
        /// </summary>
        static string[] GetSerialNumbersFromHistoryTable()
        {
            string[] serialNumbers = new string[0];
            if (conInst == null)
            {
                // There's only a problem if you can't synchronize with
                // the remote database of an online instrument
                int portNo;
                string instType;
                string dotIP = GetIPFromSerialNumber(
                    TAHistoryView.SelectedInstSerialNo, out portNo, out instType);
                if (string.IsNullOrEmpty(dotIP))
                {
                    TAMessageBox.Show(
                        MainApp.App.MainForm,
                        Resources.AccessFailed, 
                        Resources.InstrumentDatabaseNotFound, 
                        MessageBoxIcon.Error);
                    return serialNumbers;
                }
                // Connection string for the instrument's log database at the resolved IP; the same
                // string is built in SynchronizeData and GetProcedureByGuidFromHistoryTable.
                instConnString = string.Format(
                    "Provider=PostgreSQL;" +
                    "server={0};" +
                    "User Id=ccode;" +
                    "password=PASSWORD_PLACEHOLDER;" +
                    "Persist Security Info=True;" +
                    "Unicode=True;" +
                    "Character Set=UTF-8;" +
                    "database=Logs_8080",
                     dotIP);
                ConnectToRemote(instConnString);
                // If connection is bad then stop, don't look
                // any further
                if (conInst == null)
                {
                    if (HistorySynchronized != null) HistorySynchronized(@"GetSerialNumbersFromHistoryTable:UniException", EventArgs.Empty);
                    return serialNumbers;
                }
                    
            }
            // GROUP BY on the single column returns each serial once.
            var da = new UniDataAdapter(string.Empty, conInst)
            {
                SelectCommand =
                {
                    CommandText =
                    "SELECT instrumentserialnumber FROM History A GROUP BY instrumentserialnumber"
                }
            };
            try
            {
                var resultTable = new DataTable();
                da.Fill(resultTable);
                serialNumbers = new string[resultTable.Rows.Count];
                for (int index = 0; index < resultTable.Rows.Count; ++index)
                    serialNumbers[index] = resultTable.Rows[index].ItemArray[0].ToString();
                
            }
            catch (OleDbException ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1092, ex.Message, ex);
            }
            return serialNumbers;
        }

        /// <summary>
        /// Returns the saved copy path of one procedure's data file from HistoryLocation, or empty
        /// for a bad driver, the local pseudo-instrument, a missing cache that cannot be rebuilt,
        /// no matching row or a logged OleDb error.
        /// </summary>
        public static string GetPathFromLocationTable(string procID)
        {
            string filePath = "";

            // If the instrument is offline, there's no such thing as a remote file. 
            // Check to see if this thing exists first.
            if (BadOleDBDriver || TAHistoryView.SelectedInstSerialNo == @"local")
            {
                return filePath;
            }
            else
            {
                string dbFilePath = Environment.GetFolderPath(
                    Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\InstrumentInfoCache\";
                string otherOptions = null;
                // Despite the name this holds the cache file path, e.g.
                // ...\InstrumentInfoCache\localStorageX1.sto, checked on disk before querying.
                string connString =
                    $"{dbFilePath}{localFileName}{TAHistoryView.SelectedInstSerialNo}{otherOptions ?? ""}.sto";
                try
                {
                    if (!File.Exists(connString))
                    {
                        // If the file was deleted, then get it to recreate
                        // the tables so we don't have an error here.
                        bool overallSuccess = CreateLocalStorageObjects();
                        // Rebuilding helps only with an instrument accessor connected; the sync
                        // then refills History and, through newStorageCreated, restores location
                        // links before the lookup.
                        iiAccessor localAccessor = iiAccessor.GetInstAccessor(null);
                        if (localAccessor != null && overallSuccess)
                        {
                            // Get everything into it.
                            SynchronizeData(localAccessor.Startup.InstDotIP, localAccessor);
                        }
                        else
                        {
                            return filePath;
                        }
                    }
                    // Dropping the shared connection makes the next ConLocal read reopen the
                    // freshly created or synced file.
                    if (!UseDBBridge)
                        ConLocal = null;
                    // Both key columns are compared with the same ID because location rows written
                    // here store the procedure GUID in each.
                    string sqlselect =
                        string.Format(
                            "SELECT [Doc Path] FROM HistoryLocation WHERE [ProcedureGUID] = '{0}' AND [DocGuid] = '{0}'",
                            SqlQuote(procID));
                    DataTable dataTable =
                        GetStoDataTable(sqlselect);
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
#pragma warning disable 252,253
                        filePath = dataTable.Rows[0].ItemArray[0] as string;
#pragma warning restore 252,253
                    }
                }
                catch (OleDbException ex)
                {
                    string message = string.Format(Resources.FailedAccessLocationTable,
                                        Path.GetDirectoryName(connString),
                                        Path.GetFileName(connString));
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1093, message, ex);
                }
                catch (InvalidOperationException)
                {
                    // TRIOS 32-bit installed now on 64bit machine
                    BadOleDBDriver64 = true;
                    // Retries with the provider flagged; in a 64-bit process outside local mode
                    // the retry reads through the bridge.
                    filePath = GetPathFromLocationTable(procID);
                }
                return filePath;
            }

        }

        /// <summary>
        /// Batch form: returns existing local copies for the given procedure IDs, fetching missing
        /// records or files from the instrument as needed. IDs that are empty, lack a usable data
        /// file or are declined by the user are left out, so the result can be shorter than the
        /// input; an OleDbException returns an empty array and drops paths already found.
        /// </summary>
        public static string[] GetPathFromLocationTable(string[] procIDs)
        {
            if (BadOleDBDriver)
                return new string[] { };
            if (TAHistoryView.IsLocal)
            {
                iiAccessor accessor = iiAccessor.GetInstAccessor(null);
                if (accessor != null)
                {
                    // Update with instrument values if not previously set
                    TAHistoryView.SelectedInstSerialNo = accessor.Startup.InstSerial;
                    TAHistoryView.SelectedInstType = accessor.Startup.InstType;
                }
            }
            // Closes and clears the shared connection so the lookups start from a fresh one for
            // the serial just selected.
            ConLocal = null;
            var filePaths = new List<string>();
            foreach (string procID in procIDs)
            {
                if (!string.IsNullOrEmpty(procID))
                {
                    string sqlSelect =
                        $"SELECT [Doc Path] FROM HistoryLocation WHERE [ProcedureGUID] = '{SqlQuote(procID)}' AND [DocGuid] = '{SqlQuote(procID)}'";

                    DataTable dataTable;
                    try
                    {
                        dataTable = GetStoDataTable(sqlSelect);
                        if (dataTable == null || dataTable.Rows.Count == 0)
                        {
                            // Check to see if it actually has an association first!
                            GetProcedureByGuidFromHistoryTable(procID,
                                TAHistoryView.SelectedInstType);
                            // GetProcedureByGuidFromHistoryTable copies the data file and inserts
                            // its location row as a side effect, so the repeated query can now
                            // find it.
                            dataTable = GetStoDataTable(sqlSelect);
                        }

                    }
                    catch (OleDbException ex)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1094, string.Format(Resources.FailedToAccessSavedDataFilePath, procID), ex);
                        return new string[]{};
                    }
                    if (dataTable.Rows.Count > 0)
                    {
#pragma warning disable 252,253
                        string filePath = dataTable.Rows[0].ItemArray[0] as string;
#pragma warning restore 252,253
                        // The recorded copy is gone; the instrument share is searched for the
                        // original so it can be copied back.
                        if (!string.IsNullOrEmpty(filePath) && !File.Exists(filePath))
                        {
                            string selectedName = GetInstDataFileName(procID, string.Empty);
                            if (selectedName == string.Empty)
                                continue;
                            // filePath[1] == ':' picks a drive-letter path such as D:\Data\x.tri;
                            // other forms, such as UNC paths, are copied without asking.
                            if (File.Exists(selectedName) && (filePath[1] == ':'))
                            {
                                // The file exists on the instrument but not at the saved location. Ask the user.
                                string message = string.Format(Resources.FileNotAccesible, filePath);
                                if (TAMessageBox.Show(
                                    MainApp.App.MainForm,
                                    Resources.FileAccessFailed,
                                    message,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_ExperimentHistory_ProcedureHistoryAccessor_PromptFileAccessFailed()) == DialogResult.Yes)
                                {
                                    var docViewApp = MainApp.App as IDocViewApp;
                                    if (docViewApp != null)
                                    {
                                        // Cuts the drive prefix, e.g. D:\Data\x.tri becomes
                                        // \Data\x.tri, which Windows resolves against the current
                                        // drive.
                                        filePath = filePath.Substring(2);
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            // transferDataFile does nothing if the destination exists or its
                            // folder cannot be made, so the existence check below decides
                            // inclusion.
                            transferDataFile(selectedName, filePath);
                        }
                        if (File.Exists(filePath))
                            filePaths.Add(filePath);
                    }
                }
            }
            // Copied into a plain array in the order of procIDs, with skipped entries absent.
            var result = new string[filePaths.Count];
            filePaths.CopyTo(result);
            return result;
        }

        /// <summary>
        /// True when at least one cache file's serial is known to discovery with an IP. For the
        /// connected instrument it may also query the remote History table, which can show an error
        /// dialog or open conInst.
        /// </summary>
        public static bool HasOfflineHistory(iiAccessor accessorIn)
        {
            bool result = false;
            string dbFilePath = Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\InstrumentInfoCache\";
            if (Directory.Exists(dbFilePath))
            {
                IEnumerable<string> localStorageFileNames = GetLocalStorageFileNames(dbFilePath);
                var databaseStrings = new List<string>();                
                foreach (string localStorageFileName in localStorageFileNames)
                {
                    INST_ACCESS iNST_ACCESS;
                    iiAccessor.GetSubInfoDictionary().TryGetValue(localStorageFileName, out iNST_ACCESS);
                    if (!string.IsNullOrEmpty(iNST_ACCESS.dotIP))
                    {
                        if (accessorIn != null && accessorIn.Startup != null &&
                            iNST_ACCESS.instSerialNo == accessorIn.Startup.InstSerial 
                            && CalibrationAccessor.TableHasInstSerialNo)
                        {
                            string[] serialNumbers = GetSerialNumbersFromHistoryTable();
                            if (serialNumbers.Length == 0)
                            {
                                databaseStrings.Add(iNST_ACCESS.instSerialNo + ":"
                                    + iNST_ACCESS.dotIP);
                            }
                            else
                            {
                                foreach (string str in serialNumbers)
                                {
                                    databaseStrings.Insert(0, str + ":" + iNST_ACCESS.dotIP);
                                }
                            }
                        }
                        else
                        {
                            databaseStrings.Add(iNST_ACCESS.instSerialNo + ":"
                                + iNST_ACCESS.dotIP);
                        }
                    }
                }
                result = databaseStrings.Count > 0;
            }
            return result;
        }

        // Returns the serial numbers taken from the local storage file names
        // (localStorage<serial>.sto returns <serial>).
        static IEnumerable<string> GetLocalStorageFileNames(string dbFilePath)
        {
            var localStorageFileNames = new List<string>();

            var locStodirInfo = new DirectoryInfo(dbFilePath);
            FileInfo[] locstofileInfo = locStodirInfo.GetFiles(@"*.sto");
            foreach (var file in locstofileInfo)
            {
                string name = file.Name;
                // Cuts the name at the length of the localStorage prefix; the *.sto pattern alone
                // does not check that the prefix is there.
                name = name.Substring(@"localStorage".Length);

                // The serial must end at the dot or space that starts .sto, e.g.
                // localStorageX1.sto gives X1 (2 + 4 == 6), while localStorageX1 copy.sto is
                // skipped because the space comes early.
                int serialEnd = name.IndexOfAny(new[] { '.', ' ' });
                if (serialEnd + @".sto".Length != name.Length)
                {
                    continue;
                }

                name = name.Substring(0, serialEnd);
                // Empty serials, as from localStorage.sto itself, names ending in - or _, and
                // Offline- names are left out.
                if (name != "" && !name.EndsWith("-") && !name.EndsWith("_") 
                    && (name.IndexOf("Offline-", StringComparison.Ordinal) < 0))
                    localStorageFileNames.Add(name);
            }
            return localStorageFileNames;
            
        }
        /// <summary>
        /// Returns how many rows the query produced, not a COUNT value; a null table or any
        /// exception gives 0.
        /// </summary>
        static int QueryGetCount(string sqlString)
        {
            DataTable table;
            int result;
            try
            {
                table = GetStoDataTable(sqlString);
                result = table != null ? table.Rows.Count : 0;
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1095, ex.Message, ex);
                result = 0;
            }
            return result;
        }
        
        /// <summary>
        /// Builds the Date Time child labels: each relative label for which matching rows exist,
        /// then each distinct yyyy-MM prefix other than the current and previous month. Those month
        /// strings contain a dash, so GetWhereClauseString later matches them with LIKE.
        /// </summary>
        static List<string> GetDateTimeCategory(
            string fullPath,
            string instSerialNo)
        {
            var result = new List<string>();
            string fullPathOnly = GetWhereClauseString(fullPath, instSerialNo);
            // Turns the leading WHERE of the path filter into AND so it can follow each date
            // condition below; an empty filter stays empty.
            fullPathOnly = fullPathOnly.Replace("WHERE", "AND");
            // Jet's CDate parses the stored text and Date() is today at midnight, so > date()
            // means any time today.
            string sqlString = "SELECT [Date Time] AS Today FROM History A WHERE CDate([Date Time])" +
                       " >date()" + fullPathOnly;
            if (QueryGetCount(sqlString) > 0)
                result.Add(Resources.Today);

            sqlString =
                "SELECT [Date Time] AS Yesterday FROM History A WHERE " +
                "CDate([Date Time]) >(date()-1) and CDate([Date Time])<Date()" +
                fullPathOnly;
            if (QueryGetCount(sqlString) > 0)
                result.Add(Resources.Yesterday);

            // Jet's WeekDay counts Sunday as 1, so on a Wednesday (4) the bound is Date()-3, this
            // week's Sunday, and rows after that Sunday's midnight match.
            sqlString =
                "SELECT [Date Time] AS ThisWeek FROM History A WHERE " +
                "CDate([Date Time]) > (Date()-WeekDay(Date()) + 1)" +
                fullPathOnly;
            if (QueryGetCount(sqlString) > 0)
                result.Add(Resources.ThisWeek);
            sqlString =
                "SELECT [Date Time] AS LastWeek FROM History A WHERE " +
                "CDate([Date Time]) > (Date()-WeekDay(Date()) -7) AND " +
                "CDate([Date Time])< (Date()-WeekDay(Date()) +1)" +
                fullPathOnly;
            if (QueryGetCount(sqlString) > 0)
                result.Add(Resources.LastWeek);
            sqlString =
                "SELECT [Date Time] AS ThisMonth FROM History A WHERE " +
                "Mid([date time], 1, 7)= Format(Date(), 'yyyy-mm')" +
                fullPathOnly;
            if (QueryGetCount(sqlString) > 0)
                result.Add(Resources.ThisMonth);
            // DateSerial with day 0 yields the last day of the previous month, whose yyyy-mm is
            // compared with the first seven characters of the stored text.
            sqlString =
                "SELECT [Date Time] AS LastMonth FROM History A WHERE " +
                "Mid([date time], 1, 7)=Format(DateSerial(Year(Date()), Month(Date()), 0), 'yyyy-mm')" +
                fullPathOnly;
            if (QueryGetCount(sqlString) > 0)
                result.Add(Resources.LastMonth);
            // Might have the month to display.
            DateTime dt = DateTime.Now;
            var thisMonth = dt.ToString(@"yyyy-MM");
            dt = GetStartOfLastMonth();
            var lastMonth = dt.ToString(@"yyyy-MM");
            // Mid(..., 1, 7) takes the yyyy-MM part of the stored text; DISTINCT gives one row per
            // month present under the current filter.
            sqlString = @"SELECT DISTINCT mid([Date Time], 1, 7) AS Expr1 FROM History A" +
                GetWhereClauseString(fullPath, instSerialNo);
            DataTable resultTable = GetStoDataTable(sqlString);
            if (resultTable != null && resultTable.Rows.Count > 0)
            {
                // Skips the current and previous month, which the relative labels already cover
                // when they have data.
                result.AddRange(
                    from DataRow dr in resultTable.Rows
                    select new { dr, month = dr.ItemArray[0] as string }
                        into c
                        where (c.month != thisMonth && c.month != lastMonth)
                        select c.dr.ItemArray[0] as string
                    );
            }
            return result;
        }

        /// <summary>
        /// Turns a localized tree path into the names used in SQL, e.g. &lt;root
        /// caption&gt;\&lt;Project caption&gt;\Alpha becomes All\Project\Alpha. Any segment equal
        /// to a caption is translated, including a value that happens to match one; other segments
        /// pass through.
        /// </summary>
        public static string LocalizedFullPathToDatabaseString(string fullPath)
        {
            // Convert the full path to the non-translatable
            // database storage access strings.
            var pathFields = fullPath.Split('\\');
            var fixedCaseFields = new List<string>();
            foreach (string field in pathFields)
            {
                if ( field == Resources.Fields__Date_Time_)
                    fixedCaseFields.Add("Date Time");
                else if (field == Resources.Fields__Project_)
                    fixedCaseFields.Add("Project");
                else if (field == Resources.Fields__Operator_)
                    fixedCaseFields.Add("Operator");
                else if (field == Resources.Fields__Sample_Name_)
                    fixedCaseFields.Add("Sample Name");
                else if (field == Resources.Fields__Procedure_Name_)
                    fixedCaseFields.Add("Procedure Name");
                else if (field == Resources.PanType)
                    fixedCaseFields.Add("Pan Type");
                else if (field == Resources.Fields__Mode_)
                    fixedCaseFields.Add("Mode");
                else if (field == Resources.Fields__Test_Type_)
                    fixedCaseFields.Add("Test Type");
                else if (field == Resources.RootText)
                    fixedCaseFields.Add("All");
                else
                    fixedCaseFields.Add(field);
            }
            var sb = new StringBuilder();
            foreach (var field in fixedCaseFields)
            {
                sb.Append(field + @"\");
            }
            // Safe for empty input because Split always yields at least one segment, so at least
            // one slash was appended.
            sb.Length--; // Remove the last slash.
            return sb.ToString();
        }

        /// <summary>
        /// Reverse of LocalizedFullPathToDatabaseString for the same names, mapping All back to the
        /// root caption; other segments pass through unchanged.
        /// </summary>
        public static string EnglishFullPathToLocalizedFullPath(string fullPath)
        {
            // Convert the database storage access strings
            // to the localized full path.
            var pathFields = fullPath.Split('\\');
            var fixedCaseFields = new List<string>();
            foreach (string field in pathFields)
            {
                switch (field)

                {

                    case "All":

                        fixedCaseFields.Add(Resources.RootText);

                        break;



                    case "Date Time":

                        fixedCaseFields.Add(Resources.Fields__Date_Time_);

                        break;



                    case "Project":

                        fixedCaseFields.Add(Resources.Fields__Project_);

                        break;



                    case "Operator":

                        fixedCaseFields.Add(Resources.Fields__Operator_);

                        break;



                    case "Sample Name":

                        fixedCaseFields.Add(Resources.Fields__Sample_Name_);

                        break;



                    case "Procedure Name":

                        fixedCaseFields.Add(Resources.Fields__Procedure_Name_);

                        break;



                    case "Pan Type":

                        fixedCaseFields.Add(Resources.PanType);

                        break;



                    case "Mode":

                        fixedCaseFields.Add(Resources.Fields__Mode_);

                        break;



                    case "Test Type":

                        fixedCaseFields.Add(Resources.Fields__Test_Type_);

                        break;



                    default:

                        fixedCaseFields.Add(field);

                        break;

                }
            }
            var sb = new StringBuilder();
            foreach (var field in fixedCaseFields)
            {
                sb.Append(field + @"\");
            }
            sb.Length--; // Remove the last slash.
            return sb.ToString();
        }

        /// <summary>
        /// Returns the distinct values of one column under the current path filter, e.g. every
        /// Operator value for Project = Alpha. Both arguments are converted to database names
        /// first, and the column name is placed in brackets as is. DBNull values become null
        /// entries.
        /// </summary>
        static List<string> GetSubcategory(
            string fullPath,
            string name,
            string instSerialNo)
        {
            var result = new List<string>();
            fullPath = LocalizedFullPathToDatabaseString(fullPath);
            name = LocalizedFullPathToDatabaseString(name);
            string sqlString =
                $"SELECT DISTINCT [{name}] AS Expr1 FROM History A" +
                GetWhereClauseString(fullPath, instSerialNo);
            DataTable resultTable = GetStoDataTable(sqlString);

            if (resultTable == null || resultTable.Rows.Count == 0)
            {
                return result;
            }
            result.AddRange(from DataRow dr in resultTable.Rows select dr.ItemArray[0] as string);
            return result;
        }

        /// <summary>
        /// Returns [full child path, label] rows for the history tree. A column-name node yields
        /// its values; a value node matches no case, falls to default and yields the columns not
        /// yet used in the path.
        /// </summary>
        public static string[,] GetHistorySearchCategory(string fullPath, string name, iiAccessor accessorIn)
        {
            // Windows Search is assumed when there is neither a bridge nor a connection, or the
            // driver is flagged bad; otherwise it depends on ConLocal's provider. Each ConLocal
            // read runs its getter.
            bool isWindowsSearch = (UseDBBridge || ConLocal != null) && !BadOleDBDriver
                ? ConLocal != null && ConLocal.Provider == "Search.CollatorDSO.1"
                : true;
            var categories = new List<string>();
            fullPath = LocalizedFullPathToDatabaseString(fullPath);
            name = LocalizedFullPathToDatabaseString(name);
            switch (name)
            {
                case "All":
                    {
                        string[] indexFields = isWindowsSearch ? WindowsHistoryIndexFields : HistoryIndexFields;
                        foreach (string indexField in indexFields)
                        {
                            // Identity and long-text columns are never offered as categories.
                            if (indexField == "[SerialNo]" || indexField == "[ProcedureGUID]" ||
                                indexField == "[Comments]" ||
                                indexField == "[Segments]" || indexField == "[Signals]")
                                continue;
                            string category = indexField.Replace("[", "");
                            category = category.Replace("]", "");
                            // Columns already used in the path are skipped, e.g. under
                            // All\Project\Alpha, Project is not offered again.
                            if (fullPath.IndexOf(category, StringComparison.Ordinal) >= 0)
                                continue;
                            categories.Add(category);
                        }
                        break;
                    }
                case "Date Time":
                    categories = GetDateTimeCategory(fullPath, TAHistoryView.SelectedInstSerialNo);
                    break;
                case "Project":
                case "Operator":
                case "Sample Name":
                case "Procedure Name":
                case "Pan Type":
                case "Mode":
                case "Test Type":
                case "File Path":
                    categories = GetSubcategory(fullPath, name, TAHistoryView.SelectedInstSerialNo);
                    break;
                case "Signals":
                case "Segments":
                    break;
                default:
                    return GetHistorySearchCategory(fullPath, "All", accessorIn);
            }
            // An odd segment count means the path ends on a value (All plus complete column/value
            // pairs), so the children are columns; each is dropped when it has at most one
            // distinct value under that filter, since it would not split the rows further.
            if (!isWindowsSearch && fullPath.Split('\\').Length % 2 == 1)
            {
                // Remove the categories that would not split the data any further.
                for (int index = categories.Count - 1; index >= 0; index--)
                {
                    string whereClause = GetWhereClauseString(fullPath + "\\" + categories[index],
                        TAHistoryView.SelectedInstSerialNo);
                    string sqlString = string.Format("SELECT [{0}] FROM History A {1} GROUP BY A.[{0}]",
                        categories[index], whereClause);
                    if (QueryGetCount(sqlString) <= 1)
                        categories.RemoveAt(index);
                }
            }
            // Column 0 is the child's full path, passed back on the next call; column 1 is its
            // display label.
            var result = new string[categories.Count, 2];
            for (int index = 0; index < categories.Count; index++)
            {
                result[index, 0] = fullPath + "\\" + categories[index];
                result[index, 1] = categories[index];
            }
            return result;
        }

        /// <summary>
        /// Returns an open OleDb connection to the cache, or null when the driver is bad, the
        /// bridge is in use, or the file cannot be recreated. A different connection string closes
        /// the given connection and opens a new one; a closed one with the same string is reopened.
        /// </summary>
        public static OleDbConnection ConnectToLocal(string connString, OleDbConnection existingLocalConn)
        {
            if (BadOleDBDriver)
                return null;
            if (existingLocalConn != null && existingLocalConn.ConnectionString != connString)
            {
                existingLocalConn.Close();
                existingLocalConn = null;
            }
            if (UseDBBridge)
            {
                // Bridge mode has no local connection object; the call only makes sure the cache
                // file exists, creating and synchronizing it if missing, and then returns null.
                string stoFile = $"{localFilePath}{localFileName}{TAHistoryView.SelectedInstSerialNo}.sto";
                if (!File.Exists(stoFile))
                {
                    if (CreatingStorage)
                        return null;
                    CreatingStorage = true;
                    bool overallSuccess = CreateLocalStorageObjects();
                    CreatingStorage = false;
                    iiAccessor localAccessor = iiAccessor.GetInstAccessor(null);
                    if (localAccessor != null && overallSuccess)
                    {
                        SynchronizeData(localAccessor.Startup.InstDotIP, localAccessor);
                    }
                    else
                    {
                        return null;
                    }
                }
                return null;
            }
            if (existingLocalConn == null && !string.IsNullOrEmpty(connString))
            {
                var newConLocal = new OleDbConnection(connString);
                try
                {
                    newConLocal.Open();
                    // Only the first successful open of a session checks the table layout.
                    if (!stoFileVerified)
                    {
                        stoFileVerified = true;
                        VerifyStoFile(ref newConLocal);
                    }
                    return newConLocal;
                }
                catch (OleDbException ex)
                {
                    newConLocal.Close();
                    OleDbError err = ex.Errors[0];
                    // One specific error code and native error pair is answered by recreating the
                    // cache, resyncing it and connecting again; this ends in null if recreation
                    // fails or no instrument is connected, and any other OleDbException is
                    // rethrown.
                    if (err != null &&
                        ex.ErrorCode == unchecked((int)0x80004005) &&
                        ex.Errors.Count > 0 &&
                        err.NativeError == -534578963)
                    {
                        // Recreate the local storage and try again.
                        bool overallSuccess = CreateLocalStorageObjects();
                        iiAccessor localAccessor = iiAccessor.GetInstAccessor(null);
                        if (localAccessor != null && overallSuccess)
                        {
                            SynchronizeData(localAccessor.Startup.InstDotIP, localAccessor);
                        }
                        else
                        {
                            return null;
                        }
                        return ConnectToLocal(connString, existingLocalConn);
                    }
                    throw;
                }
                catch (InvalidOperationException)
                {
                    BadOleDBDriver64 = true;
                    return null;
                }
            }
            // Reached with a matching existing connection: a closed one is reopened, an open one
            // returned unchanged.
            if (existingLocalConn != null && existingLocalConn.State == ConnectionState.Closed)
            {
                existingLocalConn.Open();
                return existingLocalConn;
            }
            return existingLocalConn;
        }

        /// <summary>
        /// Deletes and reopens the local storage file if it lacks the history or the location table.
        /// </summary>
        static void VerifyStoFile(ref OleDbConnection newConLocal)
        {
            if (newConLocal == null)
                return;
            bool hasHistoryTable = false;
            bool hasLocationTable = false;
            // GetSchema("tables") rows hold TABLE_NAME at index 2 and TABLE_TYPE at index 3; only
            // entries of type TABLE are counted, not views or system tables.
            DataTable tables = newConLocal.GetSchema("tables");
            for (int index = 0; index < tables.Rows.Count; index++)
            {
                if (tables.Rows[index].ItemArray[3].ToString() != "TABLE")
                    continue;
                string name = tables.Rows[index].ItemArray[2] as string;
                if (string.IsNullOrEmpty(name))
                    continue;
                if (name == tableName)
                    hasHistoryTable = true;
                else if (name == "HistoryLocation")
                    hasLocationTable = true;
            }
            if (!hasHistoryTable || !hasLocationTable)
            {
                // Deletes the whole file and reopens the same connection; any exception from
                // reopening propagates to ConnectToLocal's catch.
                if (newConLocal.DataSource != null)
                {
                    string dataSource = newConLocal.DataSource;
                    newConLocal.Close();
                    File.Delete(dataSource);
                    newConLocal.Open();
                }
            }
        }

        // This sync method can occur on a UI thread
        // and will cause the program to lock up as a
        // result. To avoid this, call it from a 
        // BackgroundWorker.RunWorkerAsync().
        /// <summary>
        /// Synchronizes all newly added procedures since the max id in local Database 
        /// with ones available on online instruments.
        /// </summary>
        /// <param name="instrumentName"></param>
        /// <param name="accessorIn"></param>
        public static void SynchronizeData(string instrumentName, iiAccessor accessorIn)
        {
            // Syncs only outside Windows Search mode and when the selected type matches the
            // accessor's type; otherwise only the event at the end is raised. accessorIn and its
            // Startup are read here before any check.
            if (!TAHistoryView.IsLocal && TAHistoryView.SelectedInstType == accessorIn.Startup.InstType)
            {
                // Offline or unselected instruments have no remote database, so the event is
                // raised and nothing is synced.
                if (string.IsNullOrEmpty(TAHistoryView.SelectedInstSerialNo) || TAHistoryView.SelectedInstSerialNo.StartsWith("Offline"))
                {
                    if (HistorySynchronized != null) HistorySynchronized(@"SynchronizeData:No synchronize data for Offline", EventArgs.Empty);
                    return;
                }
                int portNo;
                string instType;
                string dotIP = GetIPFromSerialNumber(TAHistoryView.SelectedInstSerialNo,
                    out portNo, out instType);
                if (string.IsNullOrEmpty(dotIP))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 2006, Resources.InstrumentDatabaseNotFound);
                    return;
                }
                instConnString = string.Format(
                    "Provider=PostgreSQL;" +
                    "server={0};" +
                    "User Id=ccode;" +
                    "password=PASSWORD_PLACEHOLDER;" +
                    "Persist Security Info=True;" +
                    "Unicode=True;" +
                    "Character Set=UTF-8;" +
                    "database=Logs_8080",
                     dotIP);
                // A temporary remote connection is used so conInst stays untouched until the
                // finally block swaps it in.
                var conInstTmp = new UniConnection(instConnString);
                try
                {
                    conInstTmp.Open();
                }
                catch (UniException ex)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 2006, Resources.FailedToConnectToInstrumentDatabase,
                            ex);
                    if (HistorySynchronized != null) 
                    {
                        HistorySynchronized(@"SynchronizeData:UniException", EventArgs.Empty);
                    }
                    return;
                }
                // Created even in bridge mode, where it stays closed; the finally block makes it
                // the shared ConLocal either way.
                OleDbConnection tmpLocalConn = new OleDbConnection(LocalConnString);
                if (!UseDBBridge)
                {
                    try
                    {
                        tmpLocalConn.Open();
                    }
                    catch (OleDbException ex)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 2007, Resources.FailedToConnectToLocalStorage,
                            ex);
                        if (HistorySynchronized != null) 
                        {
                            HistorySynchronized(@"SynchronizeData:OleDbException", EventArgs.Empty);
                        }
                        conInstTmp.Close();
                        return;
                    }
                    catch (InvalidOperationException)
                    {
                        if (HistorySynchronized != null) HistorySynchronized(@"SynchronizeData:InvalidOperationException", EventArgs.Empty);
                        return;
                    }
                }
                try
                {
                    // Only rows above the cache's highest id are fetched, e.g. a cache holding ids
                    // up to 57 asks for id > 57; -1 means the local table is missing. This return
                    // still runs the finally block.
                    int maxId = GetMaxIdFromLocalTable();
                    if (maxId == -1)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 2005, Resources.LocalHistoryTableNotFound);
                        if (HistorySynchronized != null) HistorySynchronized(@"SynchronizeData:Table not found", EventArgs.Empty);
                        return;
                    }
                    string sqlSelect =
                        $"SELECT id, timestamp, GUID, Procedure FROM History A WHERE id > {maxId} ORDER BY id";
                    // When the remote table has a serial column, the fetch is limited to the
                    // selected instrument and the serial comes from that column instead of the
                    // data file header.
                    if (CalibrationAccessor.TableHasInstSerialNo)
                        sqlSelect =
                            $"SELECT id, timestamp, GUID, Procedure, instrumentserialnumber, cabinetserialnumber FROM History A WHERE id > {maxId} AND instrumentserialnumber = '{SqlQuote(TAHistoryView.SelectedInstSerialNo)}' ORDER BY id";

                    var udA = new UniDataAdapter(sqlSelect, conInstTmp);
                    // One INSERT command serves all rows; TransferADataRow clears and refills its
                    // parameters for each row in HistoryParamList order.
                    OleDbCommand accCmd = CreateInsertCommand(tableName, HistoryFields, HistoryParamList);
                    var dataTable = new DataTable();
                    udA.Fill(dataTable);
                    TAHistoryView tAHistoryView =
                        System.Windows.Forms.Application.OpenForms["TAHistoryView"] as TAHistoryView;
                    bool DoRunDoEvents = iiAccessor.IsUIThread;
                    if (DoRunDoEvents)
                        MainApp.App.MainForm.Cursor = Cursors.WaitCursor;
                    // Rows arrive in ascending id, so if an exception ends the loop, the cache's
                    // highest id is the last stored row and the next sync continues after it.
                    for (int i = 0; i < dataTable.Rows.Count; ++i)
                    {
                        TransferADataRow(dataTable.Rows[i], accCmd, accessorIn);
                        // Progress is 0-based for the worker and 1-based for the status bar, e.g.
                        // 4 rows report 0, 25, 50, 75 and show 25, 50, 75, 100.
                        if (tAHistoryView != null && tAHistoryView.HistorySyncronizeThread != null &&
                            tAHistoryView.HistorySyncronizeThread.IsBusy)
                            tAHistoryView.HistorySyncronizeThread.ReportProgress(i * 100 / dataTable.Rows.Count);
                        iiAccessor.SetStatusBarLabel(string.Format(Resources.SynchronizeHisotryData, (((i + 1) * 100) / dataTable.Rows.Count)), ((i + 1) * 100.0) / dataTable.Rows.Count);
                    }
                    // If the storage was newly created, then we must restore the links
                    // using Trios_ + procedure ID
                    if (newStorageCreated)
                    {
                        newStorageCreated = false;
                        RestoreFileLinks();
                    }
                }
                catch (UniException ex)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1101, ex.Message, ex);
                }
                catch (OleDbException ex)
                {
                    OleDbError err = ex.Errors[0];
                    if (err != null &&
                        ex.ErrorCode == unchecked((int)0x80004005) &&
                        ex.Errors.Count > 0 &&
                        err.NativeError == -105121349)
                    {
                        // This issue is due to the 32-bit TRIOS installed with
                        // the drivers for 64 bit office installed.  Microsoft
                        // installs Common Files\Microsoft Shared - it's a 
                        // driver problem on their side.
                    }
                    else
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1040, "SynchronizeData:" + ex.Message, ex);
                    }
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1041, "SynchronizeData:" + ex.Message, ex);
                }
                finally
                {
                    // Whatever happened, the temporary connections become the shared ones: the
                    // ConLocal setter closes the old local connection and the old conInst is
                    // closed before conInstTmp replaces it. Reading ConLocal here can itself open
                    // a connection first.
                    if (ConLocal != null)
                    {
                        ConLocal.Close();
                        ConLocal = null;
                    }
                    ConLocal = tmpLocalConn;
                    if (conInst != null)
                    {
                        conInst.Close();
                        conInst = null;
                    }
                    conInst = conInstTmp;
                    // Resets the status bar; the cursor is restored only on the UI thread,
                    // matching where it was set.
                    bool DoRunDoEvents = iiAccessor.IsUIThread;
                    iiAccessor.SetStatusBarLabel(Resources.Ready, 0d);
                    if (DoRunDoEvents)
                        MainApp.App.MainForm.Cursor = Cursors.Default;
                }
            }
            // Raised on every path that reaches this point, including when the type check skipped
            // the sync.
            if (HistorySynchronized != null) 
            {
                HistorySynchronized(@"SynchronizeData", EventArgs.Empty);
            }
        }

        /// <summary>
        /// Restores the location links of the data files found
        /// in the common data folder.
        /// </summary>
        [Localizable(false)]
        static void RestoreFileLinks()
        {
            string filePath = Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\TRIOS\Data";
            // Scans every data file under the common data folder and relinks those of the selected
            // instrument.
            SearchNGDataFiles(filePath, TAHistoryView.SelectedInstSerialNo);
        }
        /// <summary>
        /// Recursively scans *.tri files and inserts a HistoryLocation row for each file whose
        /// header names the given serial and whose procedure GUID is already in History, using that
        /// GUID for both keys. An empty path falls back to the common data folder. Any exception,
        /// including one from GetFiles on an unreadable subfolder, ends the scan and is logged.
        /// </summary>
        public static void SearchNGDataFiles(string filePath, string instSerialNo)
        {

            if (String.IsNullOrEmpty(filePath))
                filePath = Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\TRIOS\Data";
            try
            {
                var files = Directory.GetFiles(filePath, @"*.tri", SearchOption.AllDirectories);
                int howManyLinksRestored = 0;
                int fileNum = 0;

                foreach (var file in files)
                {
                    fileNum++;
                    var info = new NGDataFileInfo(file, true);
                    if (info.InstType != InstrumentType.Undefined)
                    {
                        // Files of other instruments, or every file when no serial is given, count
                        // only toward progress.
                        if (!String.IsNullOrEmpty(instSerialNo) && info.InstrumentSerialNo == instSerialNo)
                        {
                            if (info.Procedure != null && IfProcedcureInHistoryTable(info.ProcGuid))
                            {
                                insertLocation(info.ProcGuid, info.ProcGuid, file, Resources.ProcedureHistoryAccessor_SearchNGDataFiles_Restored_by_Trios);
                                howManyLinksRestored++;
                                Trace.WriteLine(howManyLinksRestored.ToString(CultureInfo.InvariantCulture) + " - " + file);
                            }
                        }
                    }
                    // Progress is files processed over the total, e.g. 3 of 12 gives 0.25.
                    iiAccessor.SetStatusBarLabel(String.Format(Resources.ProcedureHistoryAccessor_SearchNGDataFiles__0__links_have_been_restored___1__of__2__files_have_been_processed_,
                    howManyLinksRestored, fileNum, files.Length), (double)fileNum / files.Length);
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1102, ex.Message, ex);
            }
        }

        /// <summary>
        /// Find if the procedure is in the histroy table and only restore a link if the procedure is in there
        /// </summary>
        /// <param name="procedureGuid"></param>
        /// <returns></returns>
        static bool IfProcedcureInHistoryTable(string procedureGuid)
        {
            // Count(*) returns one row; its value, unboxed as int, tells whether the GUID exists.
            string sqlstring = string.Format("SELECT Count(*) from History A WHERE [ProcedureGUID] = '{0}'", SqlQuote(procedureGuid));
            DataTable table = GetStoDataTable(sqlstring);
            if (table.Rows.Count > 0)
            {
                int value = (int)table.Rows[0].ItemArray[0];
                return value != 0;
            }
            return false;
        }

        /// <summary>
        /// Returns the shared remote connection for the string, reusing the existing one when the
        /// string matches, whatever its state; a different string closes the old one first. On
        /// failure a dialog is shown and null is returned with conInst left null.
        /// </summary>
        public static UniConnection ConnectToRemote(string connString)
        {
            if (conInst != null && conInst.ConnectionString != connString)
            {
                conInst.Close();
                conInst = null;
            }
            if (conInst == null)
            {
                conInst = new UniConnection(connString);
                try
                {
                    conInst.Open();
                }
                catch (UniException ex)
                {
                    string message = string.Format(Resources.ProcedureHistoryAccessor_ConnectToRemote_Failed_to_access_the_instrument_s_database__IP__0_____1__Please_make_sure_the_instrument_is_online_, conInst.DataSource, ex.Message);
                    MainAppNotify.NotifyDialog(NotificationLevel.Warning, 2006, message, ex);

                    // Keep internal states in sync
                    conInst.Close();
                    conInst = null;
                }
            }
            return conInst;
        }

        /// <summary>
        /// Returns the highest id in the local table, 0 when it is empty (MAX yields DBNull, which
        /// fails the int test), or -1 for one specific OleDb error code; other errors are logged
        /// and give 0.
        /// </summary>
        static int GetMaxIdFromLocalTable()
        {
            int result = 0;
            try
            {
                string sqlselect = string.Format("SELECT MAX(id) AS A FROM {0}", tableName);
                DataTable dataTable = GetStoDataTable(sqlselect);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    if (dataTable.Rows[0].ItemArray[0] is int)
                    {
                        result = dataTable.Rows.Count == 0 ? 0 : (int)dataTable.Rows[0]["A"];
                    }
                }
            }
            catch (OleDbException ex)
            {
                if (ex.ErrorCode == unchecked((int)0x80040e37))
                {
                    result = -1;
                }
                else
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1096, ex.Message, ex);
                }
            }
            return result;
        }

        static OleDbCommand CreateInsertCommand(string tableNameIn, string[,] fields, List<string> paramList)
        {
            var queryString1 = new StringBuilder();
            var queryString2 = new StringBuilder();
            for (int i = 0; i < paramList.Count; ++i)
            {
                queryString1.Append(fields[i, 0] + (i < paramList.Count - 1 ? "," : ""));
                queryString2.Append(paramList[i] + (i < paramList.Count - 1 ? "," : ""));
            }
            string queryString = string.Format(
                "INSERT INTO {0} ({1}) values ({2})",
                tableNameIn,
                queryString1,
                queryString2);
            var cmd = new OleDbCommand(queryString);
            return cmd;
        }
        /// <summary>
        /// Creates a new table for history and a new table for location
        /// </summary>
        static bool CreateTable(
            string tbName,
            string[,] fields,
            [Localizable(false)] string primaryKey,
            IEnumerable<string> indexFields,
            bool createNew)
        {
            int nativeError;
            int errorCode;
            string error;
            // Creates a table, its primary index and secondary indexes through ExecNonQuery,
            // reusing one command object; each step checks the error code pair that call left
            // behind.
            OleDbCommand cmd = new OleDbCommand();
            if (createNew)
            {
                cmd.CommandText = $"DROP TABLE {tbName}";
                // Continuing requires exactly the error pair tested next; any other outcome logs
                // and makes the whole creation fail.
                ExecNonQuery(cmd, out errorCode, out nativeError, out error);
                // The table may not exist if this is the first time the Database was created.
                if (errorCode == unchecked((int)0x80040e37) &&
                    nativeError == -539034905)
                {
                }
                else
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1090, $"{error} ({nativeError}).");
                    return false;
                }
            }
            try
            {
                // Emits e.g. CREATE TABLE HistoryLocation ([DocGuid] GUID NOT NULL,[ProcedureGUID]
                // GUID NOT NULL,...,[Comments] TEXT), closing the parenthesis after the last
                // column.
                var s = new StringBuilder(string.Format("CREATE TABLE {0} (", tbName));
                int max = fields.GetLength(0);
                for (int i = 0; i < max; ++i)
                {
                    s.Append(fields[i, 0] + " " + fields[i, 1]);
                    s.Append(i == max - 1 ? ")" : ",");
                }
                cmd.CommandText = s.ToString();
                // Try a create table here
                ExecNonQuery(cmd, out errorCode, out nativeError, out error);
                // Already exists
                if (errorCode == unchecked((int)0x80040E14) && nativeError == -534840599)
                {
                }
                else if (!string.IsNullOrEmpty(error))
                {
                    // Thrown inside the try so the catch below logs it and returns false.
                    throw new Exception(Resources.FailedToCreateTable + " [" + tbName + "]. " + error);
                }
                // The primary index is named idx plus the key, e.g. idxid on History and
                // idxDocGuid on HistoryLocation.
                cmd.CommandText =
                    $"CREATE INDEX idx{primaryKey} ON {tbName} ([{primaryKey}]) WITH PRIMARY";
                ExecNonQuery(cmd, out errorCode, out nativeError, out error);
                // Already exists
                if (errorCode == unchecked((int)0x80004005) && nativeError == -91817338)
                {
                }
                else if (!string.IsNullOrEmpty(error))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1091, $"{error} ({nativeError})");
                    return false;
                }
                foreach (string indexField in indexFields)
                {
                    // Index names drop brackets and spaces, e.g. [Sample Name] gives
                    // idxSampleName; WITH IGNORE NULL leaves rows with null in that column out of
                    // the index.
                    string indexStrippedOfBrackets = indexField.Replace(@"[", "");
                    indexStrippedOfBrackets = indexStrippedOfBrackets.Replace(@"]", "");
                    indexStrippedOfBrackets = indexStrippedOfBrackets.Replace(@" ", "");
                    cmd.CommandText =
                        $"CREATE INDEX idx{indexStrippedOfBrackets} ON {tbName} ({indexField}) WITH IGNORE NULL"
                            ;
                    ExecNonQuery(cmd, out errorCode, out nativeError, out error);
                    // Already exists
                    if (errorCode == unchecked((int)0x80004005) && nativeError == -538969467
                        )
                    {
                    }
                    else if (!string.IsNullOrEmpty(error))
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1091,
                            $"{Resources.FailedToCreateTable} [{tbName}] {error} ({nativeError})");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1091,
                    $"{Resources.FailedToCreateTable} [{tbName}]: {ex.Message}: ", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the template file and creates both tables, returning true only when all three
        /// steps succeed. stoFileVerified is held true meanwhile so connections opened during
        /// creation skip VerifyStoFile, which would delete the file while its tables are still
        /// missing, and reset to false afterwards. newStorageCreated stays set for SynchronizeData.
        /// </summary>
        static bool CreateLocalStorageObjects()
        {
            iiAccessor.syncThreadRunning = true;
            newStorageCreated = false;
            stoFileVerified = true;
            if (CreateLocalStorage(true))
            {
                // Create local table.  Primary key is ID
                if (CreateTable(tableName, HistoryFields, @"id", HistoryIndexFields, true))
                {
                    if (CreateTable(@"HistoryLocation", locationFields, @"DocGuid", locationIndexFields, true))
                    {
                        newStorageCreated = true; // Notify to rebuild links
                    }
                }

            }
            stoFileVerified = false;
            iiAccessor.syncThreadRunning = false;
            return newStorageCreated;
            
        }
        static bool CreateLocalStorage(bool createNew)
        {
            // Extracts the path after Source= up to the next semicolon, e.g. Data
            // Source=...\localStorageX1.sto; gives ...\localStorageX1.sto.
            int figPos = LocalConnString.IndexOf("Source=", StringComparison.Ordinal);
            string srvFile = LocalConnString.Substring(figPos + @"source=".Length);
            figPos = srvFile.IndexOf(@";", StringComparison.Ordinal);
            if (figPos > 0)
                srvFile = srvFile.Substring(0, figPos);
            // Entered when the file is missing or createNew is set; the non-short-circuit |
            // evaluates both sides.
            if (!File.Exists(srvFile) | createNew)
            {
                // The template localStorage.sto is a relative path, resolved against the current
                // working directory.
                if (!File.Exists(@"localStorage.sto"))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1088, Resources.LocalStorageFileNotFound);
                    return false;
                }
                // An existing file is kept even when createNew is set; CreateTable then drops and
                // recreates its tables instead.
                if (!File.Exists(srvFile))
                {
                    try
                    {
                        File.Copy(@"localStorage.sto", srvFile);
                        FileAttributes fileAttributes = File.GetAttributes(srvFile);
                        // Marks the copy hidden while keeping its other attributes.
                        File.SetAttributes(srvFile, fileAttributes | FileAttributes.Hidden);
                    }
                    catch (Exception ex)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1089,
                            Resources.CreateCopyLocalStorageFileFailed, ex);
                        return false;
                    }
                }
            }
            return true;
        }

        static object GetValueFromProcedureObject(int paraIndex, object procedure, object method, object sampleInfo, object testInfo)
        {
            Object result = "";
            try
            {
                switch (HistoryParamList[paraIndex])
                {
                    case "@SerialNo":
                        result = string.Empty;
                        break;
                    case "@ProcedureName":
                        {
                            Object test = iiAccessor.GetObjectField("Test", procedure);
                            TAStringSet testName = (test != null ? iiAccessor.GetObjectField("Name", test) : null) as TAStringSet;
                            result = testName != null ? testName.value : string.Empty;
                            break;
                        }
                    case "@SampleName":
                        {
                            TAStringSet sampleName = iiAccessor.GetObjectField("Name", sampleInfo) as TAStringSet;
                            if (sampleName != null)
                            {
                                result = sampleName.value;
                            }
                            break;
                        }
                    case "@Mode":
                        {
                            string instModeStr = iiAccessor.GetObjectProperty("_InstrumentMode", testInfo) as string;
                            // The stored mode is a key translated to display text by
                            // GetInstString.
                            result = iiAccessor.GetInstString(instModeStr, null);
                            break;
                        }
                    case "@TestType":
                        {
                            string eltype = "";
                            Object templaerObj = iiAccessor.GetObjectField("TemplateName", testInfo);
                            TAStringSet templateNameObj = templaerObj as TAStringSet;
                            if (templateNameObj != null)
                            {
                                eltype = templateNameObj.value;
                            }
                            // Without a template name the custom-template key is used, so the
                            // translation always gets a key.
                            if (string.IsNullOrEmpty(eltype)) eltype = "Common.Template.Custom";
                            result = iiAccessor.GetInstString(eltype, null);
                            break;
                        }
                    case "@PanType":
                        {
                            TAListSet<string> panType = iiAccessor.GetObjectField("PanType", sampleInfo) as TAListSet<string>;
                            // An empty selection is replaced by a single selection of item 0, so
                            // the first pan type is stored; a negative selection stores empty
                            // text.
                            if (panType != null && panType.selections.Length == 0)
                                panType.selections = new int[1];
                            result = panType != null && panType.selections[0] >= 0 ? iiAccessor.GetInstString(panType.items[panType.selections[0]], null) : string.Empty;
                            break;
                        }
                    case "@SamplePanNo":
                        {
                            TAIntSet noSetContent = iiAccessor.GetObjectField("SamplePanNumber", sampleInfo) as TAIntSet;
                            result = noSetContent != null ? noSetContent.value : 0;
                            break;
                        }
                    case "@SampleSize":
                        {
                            TADoubleSet noSetContent = iiAccessor.GetObjectField("SampleSize", sampleInfo) as TADoubleSet;
                            result = noSetContent != null ? noSetContent.value : double.MinValue;
                            break;
                        }
                    case "@SamplePanMass":
                        {
                            TADoubleSet noSetContent = iiAccessor.GetObjectField("SamplePanMass", sampleInfo) as TADoubleSet;
                            result = noSetContent != null ? noSetContent.value : double.MinValue;
                            break;
                        }
                    case "@ReferencePanNo":
                        {
                            TAIntSet panNocontent = iiAccessor.GetObjectField("ReferencePanNumber", sampleInfo) as TAIntSet;
                            result = panNocontent != null ? panNocontent.value : 0;
                            break;
                        }
                    case "@ReferenceSize":
                        {
                            TADoubleSet panSizeContent = iiAccessor.GetObjectField("ReferenceSize", sampleInfo) as TADoubleSet;
                            result = panSizeContent != null ? panSizeContent.value : double.MinValue;
                            break;
                        }
                    case "@ReferencePanMass":
                        {
                            TADoubleSet panMassContent = iiAccessor.GetObjectField("ReferencePanMass", sampleInfo) as TADoubleSet;
                            result = panMassContent != null ? panMassContent.value : double.MinValue;
                            break;
                        }
                    case "@Segments":
                        {
                            result = GetMethodSegmentsString(method);
                            break;
                        }
                    case "@Signals":
                        {
                            result = GetSignalsString(testInfo);
                            break;
                        }
                    case "@FilePath":
                        {
                            TAStringSet sampleFilePath = iiAccessor.GetObjectField("FilePath", sampleInfo) as TAStringSet;
                            result = sampleFilePath != null ? sampleFilePath.value : string.Empty;
                            break;
                        }
                    case "@Project":
                        {
                            TAStringSet sampleProject = iiAccessor.GetObjectField("Project", sampleInfo) as TAStringSet;
                            result = sampleProject != null ? sampleProject.value : string.Empty;
                            break;
                        }
                    case "@Operator":
                        {
                            TAStringSet sampleOperator = iiAccessor.GetObjectField("Operator", sampleInfo) as TAStringSet;
                            result = sampleOperator != null ? sampleOperator.value : string.Empty;
                            break;
                        }
                    case "@Comments":
                        {
                            TAStringSet sampleComments = iiAccessor.GetObjectField("Comments", sampleInfo) as TAStringSet;
                            result = sampleComments != null ? sampleComments.value : string.Empty;
                            break;
                        }
                    default:
                        throw new InvalidOperationException(HistoryParamList[paraIndex]);
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1037, "GetValueFromProcedureObject:" + ex.Message, ex);
            }
            return result;
        }

        /// <summary>
        /// Numbers each segment's formatted text with only \r between entries, e.g. two segments
        /// give "1. a\r2. b\r"; no Segments field gives an empty string.
        /// </summary>
        static string GetMethodSegmentsString(object method)
        {
            string segmentsString = "";
            Object segments = iiAccessor.GetObjectField("Segments", method);
            if (segments == null)
                return segmentsString;
            segmentsString = "";
            int segmentCount = iiAccessor.CollectionGetCount(segments);
            for (int i = 0; i < segmentCount; i++)
            {
                Object segment = iiAccessor.CollectionGetItem(segments, i);
                string segmentString = iiAccessor.GetFormatedSegmentString(segment);
                segmentsString += string.Format("{0}. {1}\r", i + 1, segmentString);
            }
            return segmentsString;
        }
        /// <summary>
        /// Numbers the basic signals first and continues the count through the second list, e.g.
        /// two basic and one other give 1., 2., 3.; each selection indexes into items.
        /// </summary>
        static string GetSignalsString(object testInfo)
        {
            var result = new StringBuilder();
            int index = 0;
            TAListSet<string> signallist = iiAccessor.GetObjectField("BasicSignalList", testInfo) as TAListSet<string>;
            if (signallist != null)
            {
                foreach (int idx in signallist.selections)
                {
                    string basicSignalString = iiAccessor.GetInstString(signallist.items[idx], null);
                    result.Append(string.Format("{0}. {1}\r", ++index, basicSignalString));
                }
            }
            signallist = iiAccessor.GetObjectField("SignalList", testInfo) as TAListSet<string>;
            if (signallist != null)
            {
                foreach (int idx in signallist.selections)
                {
                    string signalString = iiAccessor.GetInstString(signallist.items[idx], null);
                    result.AppendFormat("{0}. {1}\r", ++index, signalString);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Supplies one INSERT value for a remote row: id, GUID and timestamp come from the row's
        /// columns, the serial from its column or the data file header, the rest from the procedure
        /// object. A null return makes TransferADataRow skip the row.
        /// </summary>
        static object GetValueFromADataRow(DataRow row, int paraIndex, object procedure)
        {
            object result = null;
            object sampleInfo = iiAccessor.GetObjectField(@"SampleInfo", procedure);
            object testInfo = iiAccessor.GetObjectField(@"TestInfo", procedure);
            object method = iiAccessor.GetObjectField(@"Test", procedure);

            string fieldName = HistoryParamList[paraIndex];

            switch (fieldName)
            {
                case "@id":
                    {
                        // The column name is the parameter minus @, i.e. id.
                        int columnIndex = row.Table.Columns.IndexOf(fieldName.Substring(1));
                        result = row.ItemArray[columnIndex];
                        break;
                    }
                case "@ProcedureGUID":
                    {
                        int columnIndex = row.Table.Columns.IndexOf("GUID");
                        result = row.ItemArray[columnIndex];
                        break;
                    }
                case "@DateTime":
                    {
                        int columnIndex = row.Table.Columns.IndexOf("timestamp");
                        // Stored as yyyy-MM-dd HH:mm:ss, 19 characters within the TEXT(22) column,
                        // which keeps text range comparisons and the yyyy-MM prefix queries valid.
                        // A DBNull timestamp makes the cast throw.
                        var datetime = (DateTime)row.ItemArray[columnIndex];
                        result = string.Format("{0:yyyy-MM-dd HH:mm:ss}", datetime);
                        break;
                    }
                case "@SerialNo":
                    {
                        string selectedName;
                        int columnIndex = row.Table.Columns.IndexOf("instrumentserialnumber");
                        string instSerial = string.Empty;
                        // With the serial column fetched, its value is used as is; DBNull becomes
                        // null and the row is skipped.
                        if (columnIndex >= 0)
                        {
                            instSerial = row[columnIndex] as string;
                            result = instSerial;
                            break;
                        }
                        string procGuid =
                            iiAccessor.GetObjectProperty("Id", procedure) as string;
                        selectedName = GetInstDataFileName(procGuid, string.Empty);
                        //
                        //  If the file can't be found then the new serial number can't be found
                        //
                        if (string.IsNullOrEmpty(selectedName))
                        { 
                            break;
                        }
                        // Read serial number from the 512 bytes of text in the data file        
                        try
                        {
                            // Opened with FileShare.ReadWrite so a file still open for writing
                            // elsewhere can be read; only the first 512 characters are read.
                            var fileStream = new FileStream(selectedName, FileMode.Open, FileAccess.Read,
                                                            FileShare.ReadWrite);
                            var streamReader = new StreamReader(fileStream);
                            var charArray = new char[512];
                            streamReader.ReadBlock(charArray, 0, 512);
                            streamReader.Close();
                            fileStream.Close();
                            string metadata = new string(charArray);
                            // The marker must appear after position 0. The serial starts after the
                            // marker and its opening quote and ends at the quote before
                            // HeaderBytes, e.g. InstrumentSerialNumber = "X1" HeaderBytes yields
                            // X1.
                            if (metadata.IndexOf("InstrumentSerialNumber = ", StringComparison.Ordinal) > 0)
                            {
                                int sindex = metadata.IndexOf("InstrumentSerialNumber = ", StringComparison.Ordinal);
                                sindex += "InstrumentSerialNumber = ".Length + 1; // +1 for quotation mark
                                var eindex = metadata.IndexOf("\" HeaderBytes", StringComparison.Ordinal);
                                if (eindex > sindex && sindex > 0)
                                {
                                    instSerial = metadata.Substring(sindex, (eindex - sindex));
                                }
                            }
                            // Thrown so the catch logs it and returns null, which skips the row.
                            if (string.IsNullOrEmpty(instSerial))
                                throw new Exception(
                                    Resources.ProcedureHistoryAccessor_GetValueFromADataRow_No_instrument_serial_number_was_found_in_data_file_header_);

                        }
                        catch (Exception ex)
                        {
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1097, ex.Message, ex);
                            return null;
                        }
                        result = instSerial;
                        break;
                    }
                default:
                    {
                        result = GetValueFromProcedureObject(paraIndex, procedure, method, sampleInfo, testInfo);
                        break;
                    }
            }
            return result;
        }
        /// <summary>
        /// Inserts one remote row into the cache and, when accessor.Startup.BeMaster is set, copies
        /// its data file. The shared command's parameters are cleared first because the same
        /// command serves every row. A procedure that fails to deserialize, or any null value,
        /// abandons the row without inserting.
        /// </summary>
        static void TransferADataRow(DataRow row, OleDbCommand accCmd, iiAccessor accessor)
        {
            accCmd.Parameters.Clear();
            // Serialized xml string from procedure
            string serializedProcStr = row[@"Procedure"] as string;
            // Xml string to Procedure object
            Type procType = iiAccessor.GetInstObjecTypeByName("Procedure",
                accessor.Instance);
            var procedure = iiAccessor.DeserializeXmlStringToObject(procType, serializedProcStr, 
                accessor.Startup.InstType, false);
            if (procedure == null)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1098,
                    Resources.ProcedureHistoryAccessor_TransferADataRow_Failed_to_get_procedure_object_from_the_xml_string_in_a_data_row);
                return;
            }
            for (int i = 0; i < HistoryParamList.Count; ++i)
            {
                var val = GetValueFromADataRow(row, i, procedure);
                if (val == null)
                    return;
                accCmd.Parameters.AddWithValue(HistoryParamList[i], val);
            }
            try
            {
                int errorCode;
                int nativeError;
                string error;
                // Error text comes only from the bridge path, so only bridge failures are logged
                // here.
                ExecNonQuery(accCmd, out errorCode, out nativeError, out error);
                if (!string.IsNullOrEmpty(error))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1087, $"{error} ({nativeError})");
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1099, ex.Message, ex);
                return;
            }
            // The date time is taken from the procedure record instead of
            // the date time contained in the procedure's data file.
            int idx = row.Table.Columns.IndexOf(@"timestamp");
            var dt = (DateTime)row[idx];
            if (accessor.Startup.BeMaster)
                TransferDataFile(procedure, dt, false);
        }

        /// <summary>
        /// Fetches one procedure by GUID from the instrument's remote History and copies its data
        /// file through TransferDataFile, which also records the HistoryLocation row. Returns the
        /// last procedure read, or null. Both shared connections are closed and cleared at the end,
        /// so later ConLocal reads reconnect.
        /// </summary>
        public static object GetProcedureByGuidFromHistoryTable(String procGUID, string instType)
        {
            Object result = null;

            int portNo;
            string serialNumber;
            string dotIP =
                GetIPFromSerialNumber(TAHistoryView.SelectedInstSerialNo, out portNo, out serialNumber);
            if (string.IsNullOrEmpty(dotIP))
            {
                TAMessageBox.Show(
                    MainApp.App.MainForm,
                    Resources.AccessFailed, 
                    Resources.InstrumentDatabaseNotFound, 
                    MessageBoxIcon.Error);
                return null;
            }
            instConnString = string.Format(
                    "Provider=PostgreSQL;" +
                    "server={0};" +
                    "User Id=ccode;" +
                    "password=PASSWORD_PLACEHOLDER;" +
                    "Persist Security Info=True;" +
                    "Unicode=True;" +
                    "Character Set=UTF-8;" +
                    "database=Logs_8080",
                     dotIP);

            // Reconnects only when there is no remote connection or it is closed.
            if (conInst == null || conInst.State == ConnectionState.Closed)
                ConnectToRemote(instConnString);
            // Proceeds only with a usable local side (bridge mode, or a ConLocal that is not
            // closed) and a remote connection; ConLocal's getter runs on each read.
            if ((UseDBBridge || ConLocal != null) &&
                (ConLocal == null || ConLocal.State != ConnectionState.Closed) &&
                conInst != null)
            {
                string sqlselect =
                    $"SELECT id, timestamp, GUID, Procedure FROM History A WHERE GUID = '{SqlQuote(procGUID)}'";
                var cmd = new UniCommand(sqlselect, conInst);
                UniDataReader dataReader = null;
                try
                {
                    dataReader = cmd.ExecuteReader();

                    while (dataReader.Read())
                    {
                        int dtIndex = dataReader.GetOrdinal(@"timestamp");
                        DateTime dtValue = (DateTime)dataReader.GetValue(dtIndex);
                        int procIndex = dataReader.GetOrdinal(@"Procedure");
                        string serializedValue = 
                            dataReader.GetValue(procIndex) as string;
                        // instType is parsed case-insensitively; an unknown name throws
                        // ArgumentException, which the general catch below logs.
                        var instrumentType =
                           (InstrumentType)Enum.Parse(
                                typeof(InstrumentType),
                                instType,
                                true);

                        // Class to access NG data file
                        iiAccessor dataFileAccessor =
                            new iiAccessor(instrumentType,
                            iiAccessor.AccessorTypes.DataFileAccessor);
                        // Xml string to Procedure object
                        Type procType =
                            iiAccessor.GetInstObjecTypeByName(
                            "Procedure",
                            dataFileAccessor.Instance);
                        result = iiAccessor.DeserializeXmlStringToObject(procType, serializedValue,
                            instType, false);
                        if (result == null)
                            throw new FormatException(
                                Resources.FailedToGetProcedureFromXmlString);
                        // The date time is taken from the procedure record instead of
                        // the date time contained in the procedure's data file.
                        TransferDataFile(result, dtValue, false);
                    }
                    
                }
                catch (UniException ex)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1100, ex.Message, ex);
                }
                catch (OleDbException ex)
                {
                    OleDbError err = ex.Errors[0];
                    if (err != null &&
                        ex.ErrorCode == unchecked((int)0x80004005) &&
                        ex.Errors.Count > 0 &&
                        err.NativeError == -105121349)
                    {
                        // This issue is due to the 32-bit TRIOS installed with
                        // the drivers for 64 bit office installed.  Microsoft
                        // installs Common Files\Microsoft Shared - it's a 
                        // driver problem on their side.
                    }
                    else
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1038, "GetProcedureByGuidFromHistoryTable:" + ex.Message, ex);
                    }
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1039, "GetProcedureByGuidFromHistoryTable:" + ex.Message, ex);

                }
                finally
                {
                    if (dataReader != null)
                        dataReader.Close();
                    if (ConLocal != null)
                        ConLocal.Close();
                    ConLocal = null;
                    if (conInst != null)
                        conInst.Close();
                    conInst = null;
                }
            }
            return result;
        }
        /// <summary>
        /// Looks for the data file of a procedure on the share of the selected instrument.
        /// If an IP address is given, an empty string is returned when it is not the
        /// address of the selected instrument.
        /// </summary>
        /// <param name="procGuid">The procedure's Guid</param>
        /// <param name="dotIP">The IP address of a specific instrument</param>
        /// <returns></returns>
        public static string GetInstDataFileName(string procGuid, string dotIP)
        {
            int portNo;
            // Without a selected instrument, the connected instrument accessor or else the design
            // accessor supplies serial and type, and the cached parameter list is cleared so it is
            // rebuilt for that type.
            if (string.IsNullOrEmpty(TAHistoryView.SelectedInstSerialNo))
            {
                iiAccessor accessor = iiAccessor.GetInstAccessor(null) ?? iiAccessor.GetDesignAccessor(null);
                TAHistoryView.SelectedInstSerialNo = accessor.Startup.InstSerial;
                TAHistoryView.SelectedInstType = accessor.Startup.InstType;
                historyParamList = null;
            }
            string instType;
            string dotIPLoc = GetIPFromSerialNumber(TAHistoryView.SelectedInstSerialNo, out portNo, out instType);

            if (string.IsNullOrEmpty(dotIPLoc) ||
                (!string.IsNullOrEmpty(dotIP) && dotIP != dotIPLoc))
            {
                return string.Empty;
            }

            // Share folder of the instrument: a fixed folder for dual setups, otherwise the type
            // without its first two characters in lower case plus the port, e.g. type XYABC on
            // port 5 gives \\<ip>\TAShare\abc_5.
            string instSerialNo =
                iiAccessor.IsDual
                ? $@"\\{ dotIPLoc }\TAShare\DamelvoTor"
                : $@"\\{ dotIPLoc }\TAShare\{ instType.Substring(2).ToLower() }_{ portNo }";

            // Data files are named by the procedure GUID with a fixed prefix; the .dsk name is
            // kept for the message in case the archive name also fails.
            string instAppFileName = $@"{instSerialNo}\Trios_{procGuid}.dsk";
            string archiveFile = instAppFileName;

            // The file will either be .dsk or archived; if not, warn that it cannot be opened.
            bool success = File.Exists(instAppFileName);
            if (!success) 
            {
                // Try the archived version
                instAppFileName = Path.ChangeExtension(instAppFileName, ArchiveFileExtension);
                success = File.Exists(instAppFileName);
            }
            if (!success)
            {
                // Answering No stops these prompts for the rest of the process; Yes keeps them on.
                // Either way an empty name is returned.
                if (!dontShowMessageAgain)
                {
                    string messageString =
                                string.Format(
                                Resources.InstDataFileNotExist,
                                                archiveFile,
                                                instAppFileName);
                    if (TAMessageBox.Show(MainApp.App.MainForm,
                        Resources.InstDataFileNotExistTitle,
                        messageString,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_ExperimentHistory_ProcedureHistoryAccessor_PromptInstDataFileNotExist()) == DialogResult.No)
                        dontShowMessageAgain = true;
                    else
                        dontShowMessageAgain = false;
                }
                instAppFileName = string.Empty;
            }
            return instAppFileName;
        }
        /// <summary>
        /// Retrieves data file name for a specific instrument
        /// </summary>
        /// <param name="dataFileInfo">the data file info that specifies the procedure guid</param>
        /// <returns>Empty string if data file doesn't exist or file path once a data file is located</returns>
        public static string GetInstDataFileName(NGDataFileInfo dataFileInfo)
        {
            int portNo;
            string instType;
            string dotIP = GetIPFromSerialNumber(TAHistoryView.SelectedInstSerialNo, 
                out portNo, out instType);

            if (String.IsNullOrEmpty(dotIP))
            {
                if (TAHistoryView.SelectedInstSerialNo != "local") // Don't show errors when there is no history and you are browsing to open your first data file.
                {
                    TAMessageBox.Show(
                        MainApp.App.MainForm,
                        Resources.AccessFailed, 
                        Resources.InstrumentDatabaseNotFound, 
                        MessageBoxIcon.Error);
                }
                return "";
            }
            // Passes the IP just resolved for the same serial, so the check in the overload above
            // matches and only the share lookup decides.
            return GetInstDataFileName(dataFileInfo.ProcGuid, dotIP);
        }

        /// <summary>
        /// Returns the IP address, port and type of the instrument with the given serial number.
        /// </summary>
        /// <returns></returns>
        public static string GetIPFromSerialNumber(string instSerialNumber, out int portNo, [Localizable(false)] out string instType)
        {
            string dotIP = "";
            portNo = 0;
            instType = "Undefined";
            iiAccessor instAccessor =
                iiAccessor.GetInstAccessor(null);
            // The connected instrument's own startup settings take priority over discovery data.
            if (instAccessor != null && instAccessor.Startup.InstSerial == instSerialNumber)
            {
                portNo = instAccessor.Startup.InstPortNo;
                instType = instAccessor.Startup.InstType;
                return instAccessor.Startup.InstDotIP;
            }
            //
            //  Loop over subdictionary from discovery
            //
            INST_ACCESS iNST_ACCESS;
            // Falls back to the discovery dictionary; an entry without an IP leaves the defaults:
            // empty IP, port 0, type Undefined.
            iiAccessor.GetSubInfoDictionary().TryGetValue(instSerialNumber, out iNST_ACCESS);
            if (!string.IsNullOrEmpty(iNST_ACCESS.dotIP))
            {
                dotIP = iNST_ACCESS.dotIP;
                portNo = iNST_ACCESS.portNo;
                instType = iNST_ACCESS.type;
            }
            return dotIP;
        }
        /// <summary>
        /// Copies a procedure's data file from the instrument share to its local destination and
        /// returns that path, or empty when the procedure, source file or destination is missing.
        /// The destination is the one recorded in HistoryLocation or, failing that, a generated
        /// name, in which case a location row is added once the copy exists.
        /// </summary>
        public static string TransferDataFile(
            object procedure,
            DateTime expTimestamp,
            bool toTempFolder = false)
        {
            Object idObj = iiAccessor.GetObjectField("id", procedure);
            string procGuid = idObj as string;
            var sampleInfo = iiAccessor.GetObjectField("SampleInfo", procedure);
            // If the procedure was not initialized, the id field is empty
            // or the sample info is null; nothing is transferred then.
            if (string.IsNullOrEmpty(procGuid) ||
                sampleInfo == null)
                return string.Empty;

            string selectedName = GetInstDataFileName(procGuid, string.Empty);
            if (string.IsNullOrEmpty(selectedName))
                return string.Empty;
            // The location lookup can itself rebuild and resync a missing cache file before
            // answering.
            string[] filePath = new[] { GetPathFromLocationTable(procGuid) };
            if (filePath.Length == 0 || string.IsNullOrEmpty(filePath[0]))
            {
                filePath = new[] { FileNamingHelper.GetDestFileName(procedure, expTimestamp) };
                locationTableUpdated = true;
            }
            if (string.IsNullOrEmpty(filePath[0]))
                return "";
            try
            {
                transferDataFile(selectedName, filePath[0], toTempFolder);
            }
            catch (Exception ex)
            {
                // A failed copy clears LiveData and warns the user; the path is still returned.
                iiAccessor.LiveData = null;
                string message = string.Format(Resources.
                    ProcedureHistoryAccessor_TransferDataFile_, ex.Message);
                TAMessageBox.Show(MainApp.App.MainForm,
                    Resources.ProcedureHistoryAccessor_TransferDataFile_File_Access_Error,
                     message, MessageBoxIcon.Warning);
            }

            // Without a working driver no location row is written.
            if (BadOleDBDriver) return filePath[0];
            if (File.Exists(filePath[0]) && locationTableUpdated &&
                TAHistoryView.SelectedInstSerialNo != "local")
            {
                insertLocation(procGuid, procGuid, filePath[0], Resources.DoneBySynchronizer);
            }
            return filePath[0];
        }
        /// <summary>
        /// Copies a file without overwriting; a missing source, an existing destination or an
        /// uncreatable folder make it a no-op. With toTempFolder the destination becomes a
        /// temporary name from GetGuardianTmpFileName and overwriting is allowed. Only IOException
        /// is caught; others, such as UnauthorizedAccessException, reach the caller.
        /// </summary>
        internal static void transferDataFile(
            string sourceFileName,
            string destFileName,
            bool toTempFolder = false)
        {
            try
            {
                // May rewrite destFileName through ref, so the checks below use the adjusted name.
                string path = FileNamingHelper.CheckAndCreateFolder(ref destFileName);

                // If the filename is too long, path will be empty.
                if (string.IsNullOrEmpty(path))
                    return;
                // Make sure there is a destination and source before starting a copy 
                // that will crash.
                if (File.Exists(destFileName) || !File.Exists(sourceFileName) || !Directory.Exists(path))
                    return;

                Trace.WriteLine(
                    string.Format(
                        Resources.ProcedureHistoryAccessor_transferDataFile_Copy_file__0__to__1_,
                        sourceFileName, destFileName));

                var watch = new Stopwatch();
                watch.Start();

                if (toTempFolder)
                {
                    destFileName =
                        iiAccessor.GetGuardianTmpFileName(destFileName);
                    File.Copy(sourceFileName, destFileName, true);
                }
                else
                {
                    File.Copy(sourceFileName, destFileName);
                }
                Trace.WriteLine(
                    string.Format(
                        Resources.
                            ProcedureHistoryAccessor_transferDataFile_Time_to_copy_file__0__to__1__took__2_
                        , sourceFileName, destFileName, watch.ElapsedMilliseconds));
            }
            catch (IOException ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1105,
                    Resources.FailedTransferDataFile + ex.Message, ex);
            }
        }

        /// <summary>
        /// Adds one HistoryLocation row; the values follow locationFields order because OleDb
        /// parameters are positional. The time is DateTime.Now as invariant-culture text in
        /// MM/dd/yyyy HH:mm:ss form for the DATETIME column.
        /// </summary>
        static void insertLocation(
            string docGuid,
            string procGuid,
            string destFileName,
            string comment)
        {
            OleDbCommand accCmd =
                CreateInsertCommand(@"HistoryLocation", locationFields, LocationParamList);
            var parameters = new object[]
                                 {
                                     docGuid,
                                     procGuid,
                                     DateTime.Now.ToString(
                                                                 CultureInfo.InvariantCulture),
                                     destFileName,
                                     comment
                                 };
            for (int i = 0; i < LocationParamList.Count; ++i)
            {
                accCmd.Parameters.AddWithValue(LocationParamList[i], parameters[i]);
            }

            try
            {
                int errorOut;
                int nativeError;
                string error;
                ExecNonQuery(accCmd, out errorOut, out nativeError, out error);
                // A nonzero code other than the one excluded here is logged with its native error.
                if (errorOut != 0 && errorOut != unchecked((int)0x80004005))
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1042,
                        $"updateLocation: {error} ({nativeError})");
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1043, "updateLocation:" + ex.Message, ex);
            }
        }

        /// <summary>
        /// Builds the full list query. For the cache it selects every history column except id
        /// under its localized caption, adds Doc Path through a LEFT OUTER JOIN so procedures
        /// without a saved copy still appear, and filters on the serial unless it is empty or
        /// Offline. For local it queries the Windows Search SystemIndex for non-attachment .tri
        /// files.
        /// </summary>
        public static string GetLocalSelectAllString(string instSerialNo)
        {
            var sb = new StringBuilder("SELECT ");
            if (instSerialNo != "local")
            {
                int fieldCount = HistoryFields.GetLength(0);
                for (int index = 0; index < fieldCount; index++)
                {
                    if (HistoryFields[index, 0] == "[id]")
                        continue;
                    // Date Time text is converted with cDate so the result column carries a date
                    // value.
                    if (HistoryFields[index, 0] == "[Date Time]")
                        sb.Append(string.Format("cDate(Format(A.{0}, \"yyyy-MM-dd hh:mm:ss\")) as [{1}] ",
                            HistoryFields[index, 0], HistoryFields[index, 2]));
                    else
                        sb.Append(string.Format("A.{0} as [{1}] ", HistoryFields[index, 0], HistoryFields[index, 2]));
                    // A comma follows every field except the last, so skipping id at the start
                    // leaves no stray comma.
                    sb.Append(index == fieldCount - 1 ? "" : ",");
                }
                sb.Append(",B.[Doc Path]");
                sb.Append(" FROM (History A LEFT OUTER JOIN HistoryLocation B ON A.ProcedureGUID = B.ProcedureGUID )" +
                    (string.IsNullOrEmpty(instSerialNo) || instSerialNo.StartsWith("Offline")
                        ? ""
                        : " WHERE A.[SerialNo]='" + SqlQuote(instSerialNo) + "'"));
            }
            else
            {
                string[] columns =
                    {
                        "CalroVex.TRIOS.InstrumentSerial", "CalroVex.TRIOS.ProcedureGUID",
                        "CalroVex.TRIOS.Datetime", "CalroVex.TRIOS.ProcedureName",
                        "CalroVex.TRIOS.SampleName", "CalroVex.TRIOS.Mode",
                        "CalroVex.TRIOS.TestType", "CalroVex.TRIOS.SamplePanNumber",
                        "CalroVex.TRIOS.Segments", "CalroVex.TRIOS.Signals",
                        "System.FileName", "CalroVex.TRIOS.ProjectName",
                        "CalroVex.TRIOS.Operator", "CalroVex.TRIOS.Comments",
                        "System.ItemPathDisplay", "System.DateCreated",
                        "CalroVex.TRIOS.PanType", "CalroVex.TRIOS.SampleSize",
                        "CalroVex.TRIOS.SampleMass", "CalroVex.TRIOS.RefPanNumber",
                        "CalroVex.TRIOS.RefSize", "CalroVex.TRIOS.RefPanMass",
                        "CalroVex.TRIOS.InstrumentType", "CalroVex.TRIOS.InstrumentName",
                        "CalroVex.TRIOS.RheologyGeometery", "CalroVex.TRIOS.Ticks",
                        "CalroVex.TRIOS.Probe", "CalroVex.TRIOS.SamplePanNumberB",
                        "CalroVex.TRIOS.SamplePanNumberC"
                    };
                foreach (string column in columns)
                    sb.Append("\"" + column + "\",");
                // The two filter columns end the list, so the comma after the last property column
                // has a following column.
                sb.Append("\"System.FileExtension\", \"System.IsAttachment\"  FROM \"SystemIndex\" WHERE (System.FileExtension LIKE '.tri' AND System.IsAttachment=FALSE)");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Turns a database path of alternating column/value segments into a WHERE clause with the
        /// serial filter first, e.g. All\Project\Alpha\Operator\Op1 with serial X1 gives WHERE
        /// A.[SerialNo]='X1' AND (A.[Project] = 'Alpha') AND (A.[Operator] = 'Op1'). Without a
        /// complete pair it returns empty.
        /// </summary>
        static string GetWhereClauseString(string fullPath, string instSerialNo)
        {
            string path = fullPath.Replace("All\\", "");
            string[] pathFields = path.Split('\\');
            // Integer division drops a trailing column that has no value, e.g. 3 segments give 2.
            int fieldCount = pathFields.Length / 2 * 2;
            if (fieldCount == 0)
                return "";
            var sb = new StringBuilder(
                string.IsNullOrEmpty(instSerialNo) || instSerialNo.StartsWith("Offline")
                    ? " WHERE "
                    : " WHERE A.[SerialNo]='" + SqlQuote(instSerialNo) + "' AND ");
            for (int index = 0; index < fieldCount; index++)
            {
                string field = pathFields[index];
                string value = pathFields[index + 1];
                string compare = " = ";
                // Relative date labels become either a LIKE prefix or a full range condition; a
                // range sets field to empty so the condition is appended as is.
                if (value == Resources.Today)
                {
                    value = DateTime.Today.ToString("yyyy-MM-dd") + "%";
                    compare = " LIKE ";
                }
                if (value == Resources.Yesterday)
                {
                    DateTime yesterday = DateTime.Now.Subtract(TimeSpan.FromDays(1d));
                    // Ranges compare the stored yyyy-MM-dd HH:mm:ss text, which sorts in the same
                    // order as the times it holds.
                    string start = new DateTime(yesterday.Year, yesterday.Month, yesterday.Day, 0, 0, 0).ToString("yyyy-MM-dd HH:mm:ss");
                    string end = new DateTime(yesterday.Year, yesterday.Month, yesterday.Day, 23, 59, 59).ToString("yyyy-MM-dd HH:mm:ss");
                    value = string.Format("(A.[{0}] >= '{1}') AND (A.[{0}] <= '{2}')", field, start, end);
                    field = "";
                }
                else if (value == Resources.ThisWeek)
                {
                    string start = GetStartOfThisWeek().ToString("yyyy-MM-dd HH:mm:ss");
                    string end = GetEndOfThisWeek().ToString("yyyy-MM-dd HH:mm:ss");
                    value = string.Format("(A.[{0}] >= '{1}') AND (A.[{0}] <= '{2}')", field, start, end);
                    field = "";
                }
                else if (value == Resources.LastWeek)
                {
                    string start = GetStartOfLastWeek().ToString("yyyy-MM-dd HH:mm:ss");
                    string end = GetEndOfLastWeek().ToString("yyyy-MM-dd HH:mm:ss");
                    value = string.Format("(A.[{0}] >= '{1}') AND (A.[{0}] <= '{2}')", field, start, end);
                    field = "";
                }
                else if (value == Resources.ThisMonth)
                {
                    value = DateTime.Today.ToString("yyyy-MM") + "%";
                    compare = " LIKE ";
                }
                else if (value == Resources.LastMonth)
                {
                    string start = GetStartOfLastMonth().ToString("yyyy-MM-dd HH:mm:ss");
                    string end = GetEndOfLastLastMonth().ToString("yyyy-MM-dd HH:mm:ss");
                    value = string.Format("(A.[{0}] >= '{1}') AND (A.[{0}] <= '{2}')", field, start, end);
                    field = "";
                }
                else if (field == "Date Time" && value.Contains("-"))
                {
                    value += "%";
                    compare = " LIKE ";
                }
                else if (value == Resources.Blanks)
                {
                    value = "";
                }
                if (field == "")
                {
                    sb.Append(value);
                }
                else
                {
                    // Values have / turned into \ and quotes doubled before being quoted.
                    value = value.Replace('/', '\\');
                    value = value.Replace("'", "''");
                    sb.Append(string.Format("(A.[{0}]{1}'{2}')", field, compare, value));
                }
                // index advances past the value here and again in the for statement, so each pass
                // consumes one pair; AND follows every pair but the last.
                index++;
                sb.Append(index == fieldCount - 1 ? "" : " AND ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Combines the full select with the path filter. An empty filter for a path deeper than
        /// two segments returns an empty string. When the base query already has its serial WHERE,
        /// the filter's WHERE becomes AND, so the serial condition appears twice.
        /// </summary>
        public static string GetLocalSelectFilterString(string fullPath, string instSerialNo)
        {
            fullPath = LocalizedFullPathToDatabaseString(fullPath);
            string whereClause = GetWhereClauseString(fullPath, instSerialNo);
            if (string.IsNullOrEmpty(whereClause) && fullPath.Split('\\').Length > 2)
                return "";
            string selectAll = GetLocalSelectAllString(instSerialNo);
            if (selectAll.Contains("WHERE") && !string.IsNullOrEmpty(whereClause))
                whereClause = whereClause.Replace("WHERE", "AND");
            return selectAll + whereClause;
        }

        /// <summary>
        /// Builds a free-text search. For the cache, each index column except serial and GUID is
        /// matched with LIKE '%text%' and the terms are joined with OR after the base query. In
        /// local mode a Windows Search CONTAINS prefix query is used, or a plain .tri listing when
        /// the text is blank.
        /// </summary>
        public static string GetLocalSelectTextSearchString(string filterText, string instSerialNo)
        {
            var sb = new StringBuilder();
            if (!TAHistoryView.IsLocal)
            {
                sb.Append(GetLocalSelectAllString(instSerialNo) +
                    (string.IsNullOrEmpty(instSerialNo) || instSerialNo.StartsWith("Offline") ? " WHERE " : " AND "));
                int fieldCount = HistoryIndexFields.GetLength(0);
                for (int index = 0; index < fieldCount; index++)
                {
                    if (HistoryIndexFields[index] == "[id]" || HistoryIndexFields[index] == "[SerialNo]" ||
                        HistoryIndexFields[index] == "[ProcedureGUID]")
                        continue;
                    sb.Append(string.Format("(A.{0} LIKE '%{1}%')", HistoryIndexFields[index], SqlQuote(filterText)));
                    sb.Append(index == fieldCount - 1 ? "" : " OR ");
                }
            }
            else
            {
                sb.Append("SELECT ");
                string[] columns =
                    {
                        "CalroVex.TRIOS.InstrumentSerial", "CalroVex.TRIOS.ProcedureGUID",
                        "CalroVex.TRIOS.Datetime", "CalroVex.TRIOS.ProcedureName",
                        "CalroVex.TRIOS.SampleName", "CalroVex.TRIOS.Mode",
                        "CalroVex.TRIOS.TestType", "CalroVex.TRIOS.SamplePanNumber",
                        "CalroVex.TRIOS.Segments", "CalroVex.TRIOS.Signals",
                        "CalroVex.TRIOS.SampleMass", "CalroVex.TRIOS.RefPanNumber",
                        "CalroVex.TRIOS.ProjectName", "CalroVex.TRIOS.RefSize",
                        "CalroVex.TRIOS.Operator", "CalroVex.TRIOS.Comments",
                        "System.ItemPathDisplay", "CalroVex.TRIOS.PanType",
                        "CalroVex.TRIOS.SampleSize", "System.FileName",
                        "System.DateCreated", "CalroVex.TRIOS.RefPanMass",
                        "CalroVex.TRIOS.InstrumentType", "CalroVex.TRIOS.InstrumentName",
                        "CalroVex.TRIOS.RheologyGeometery", "CalroVex.TRIOS.Ticks",
                        "CalroVex.TRIOS.Probe", "CalroVex.TRIOS.SamplePanNumberB",
                        "CalroVex.TRIOS.SamplePanNumberC"
                    };
                foreach (string column in columns)
                    sb.Append("\"" + column + "\",");
                sb.Append(string.IsNullOrWhiteSpace(filterText)
                    ? "\"System.FileExtension\", \"System.IsAttachment\"  FROM \"SystemIndex\" WHERE (System.FileExtension LIKE '.tri' AND System.IsAttachment=FALSE)"
                    : string.Format("\"System.FileExtension\", \"System.IsAttachment\", \"System.ItemType\", \"System.ItemTypeText\" FROM \"SystemIndex\" WHERE WITH (System.ItemType,System.ItemTypeText) AS #System.StructuredQuery.Virtual.Type CONTAINS(*,'\"{0}*\"',1033) AND (System.FileExtension LIKE '.tri' AND System.IsAttachment=FALSE)",
                        SqlQuote(filterText)));
            }
            return sb.ToString();
        }

        /// <summary>
        /// DayOfWeek counts Sunday as 0, so on a Wednesday (3) this goes back 10 days to the
        /// previous week's Sunday at midnight.
        /// </summary>
        public static DateTime GetStartOfLastWeek()
        {
            int daysBack = (int)DateTime.Now.DayOfWeek + 7;
            DateTime day = DateTime.Now.Subtract(TimeSpan.FromDays(daysBack));
            return new DateTime(day.Year, day.Month, day.Day, 0, 0, 0, 0);
        }

        /// <summary>
        /// The Saturday six days after that Sunday, at 23:59:59.999.
        /// </summary>
        public static DateTime GetEndOfLastWeek()
        {
            DateTime day = GetStartOfLastWeek().AddDays(6d);
            return new DateTime(day.Year, day.Month, day.Day, 23, 59, 59, 999);
        }

        /// <summary>
        /// Sunday of the current week at midnight; on a Sunday that is today.
        /// </summary>
        public static DateTime GetStartOfThisWeek()
        {
            int daysBack = (int)DateTime.Now.DayOfWeek;
            DateTime day = DateTime.Now.Subtract(TimeSpan.FromDays(daysBack));
            return new DateTime(day.Year, day.Month, day.Day, 0, 0, 0, 0);
        }

        /// <summary>
        /// The coming Saturday at 23:59:59.999.
        /// </summary>
        public static DateTime GetEndOfThisWeek()
        {
            DateTime day = GetStartOfThisWeek().AddDays(6d);
            return new DateTime(day.Year, day.Month, day.Day, 23, 59, 59, 999);
        }

        public static DateTime GetStartOfThisMonth()
        {
            DateTime now = DateTime.Now;
            return new DateTime(now.Year, now.Month, 1, 0, 0, 0, 0);
        }

        /// <summary>
        /// First of next month at 23:59:59 minus one day, i.e. the last day of this month at
        /// 23:59:59; December rolls over to January of next year.
        /// </summary>
        public static DateTime GetEndOfThisMonth()
        {
            DateTime now = DateTime.Now;
            var firstOfNextMonth = new DateTime(
                now.Month == 12 ? now.Year + 1 : now.Year,
                now.Month == 12 ? 1 : now.Month + 1,
                1, 23, 59, 59);
            return firstOfNextMonth.Subtract(TimeSpan.FromDays(1d));
        }

        /// <summary>
        /// The day before this month's first lies in the previous month, whose first day is then
        /// built; in January this gives December of the previous year.
        /// </summary>
        public static DateTime GetStartOfLastMonth()
        {
            DateTime day = GetStartOfThisMonth().Subtract(TimeSpan.FromDays(1d));
            return new DateTime(day.Year, day.Month, 1, 0, 0, 0, 0);
        }

        /// <summary>
        /// Last day of the previous month at 23:59:59.999.
        /// </summary>
        public static DateTime GetEndOfLastLastMonth()
        {
            DateTime day = GetStartOfThisMonth().Subtract(TimeSpan.FromDays(1d));
            return new DateTime(day.Year, day.Month, day.Day, 23, 59, 59, 999);
        }
    }
}
