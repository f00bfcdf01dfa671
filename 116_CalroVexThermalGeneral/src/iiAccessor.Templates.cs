/*
 * Template, queue and navigation helpers for the iiAccessor facade, all working through reflection
 * on instrument proxy objects. Notification history is read from the instrument's PostgreSQL log
 * table. Procedures are serialized to XML and inserted into the "ExperimentQueue" sequence.
 * Template files are listed and filtered by instrument mode, user level and file contents, and the
 * name arrays are cached in static fields on TAXmlRpcProxyBase. New procedures built from
 * templates get a fresh sample, test state, name, GUID and calibration set. Navigation bar changes
 * are routed to a static handler that uses the static lastContext to detect when the Results pane
 * is left.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Devart.Data.Universal;
using System.Data;
using System.Xml.Serialization;
using CalroVex.ThermalGeneral.ExperimentHistory;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.General;
using CalroVex.CommonComponents.ResultsHandler;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using TAUtils = CalroVex.XmlRpc.Notify;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

namespace CalroVex.ThermalGeneral
{
    // IMPORTANT
    // This acts as a facade between all the classes, and the 'instance' (which is the
    // object belonging to a proxy class.) The object instance will be referred to as
    // instance throughout the classes
    public partial class iiAccessor : IDisposable
    {
        #region Public Methods

        /// <summary>
        /// Reads up to limit log rows, newest id first, whose day falls between the two dates in
        /// either order. Only year, month and day are used, so time of day is dropped. Both ref
        /// arguments may be changed, and the caller sees the widened bound. Returns null when no
        /// row matches or the query fails, never an empty list.
        /// </summary>
        public List<TAUtils.NotifyRecord> QueryNotifications(ref DateTime timeStart,ref DateTime timeEnd, int limit, string filter)
        {
            List<TAUtils.NotifyRecord> res = null;
            string whereDate;
            // The earlier date becomes the lower bound and the later one is pushed forward a day,
            // so the whole last day is included. For example, a start and end on the same day give
            // a window from that day's midnight to the next midnight. In the else branch the
            // arguments are swapped in the format call.
            if (timeStart.CompareTo(timeEnd) <= 0)
            {
                timeEnd = timeEnd.AddDays(1);
                whereDate = string.Format("datetime BETWEEN '{0:0000}-{1:00}-{2:00} 00:00:00' AND '{3:0000}-{4:00}-{5:00} 00:00:00'",
                timeStart.Year, timeStart.Month, timeStart.Day, timeEnd.Year, timeEnd.Month, timeEnd.Day);
            }
            else
            {
                timeStart = timeStart.AddDays(1);
                whereDate = string.Format("datetime BETWEEN '{0:0000}-{1:00}-{2:00} 00:00:00' AND '{3:0000}-{4:00}-{5:00} 00:00:00'",
                timeEnd.Year, timeEnd.Month, timeEnd.Day, timeStart.Year, timeStart.Month, timeStart.Day);
            }
            // For a dual instrument, rows are narrowed to this instrument's serial number, which
            // is bound as the :serial parameter below.
            if (IsDual)
                whereDate = "instrumentserialnumber=:serial AND " + whereDate;

            // The match is case-insensitive because both the column and the bound value are
            // upper-cased.
            if (!string.IsNullOrEmpty(filter))
            {
                whereDate = whereDate + " AND upper(formattedString) LIKE :filter";
            }
            string connectionString = string.Format("Provider=PostgreSQL;server={0};User Id=<db-user>;password=<db-password>;Persist Security Info=True;Unicode=True;Character Set=UTF-8;database=Logs_8080", Startup.InstDotIP);
            UniConnection con = new UniConnection(connectionString);
            con.Open();
            // The limit is formatted with the invariant culture so the SQL gets plain digits
            // whatever the UI culture is.
            string sqlText = "Select severity, messageNumber, formattedString, dateTime, category from InstrumentLog where " + whereDate + " order by id desc limit " + limit.ToString(CultureInfo.InvariantCulture);

            UniCommand cmd = new UniCommand(sqlText, con);
            if (IsDual)
                cmd.Parameters.AddWithValue("serial", Startup.InstSerial);
            if (!string.IsNullOrEmpty(filter))
                cmd.Parameters.AddWithValue("filter", "%" + filter.Replace("'", "").Replace("\"", "").Replace("%", "").ToUpper() + "%");
            UniDataReader reader = null;
            try
            {
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // The list is created only when the first row arrives, which is why an empty
                    // result comes back as null.
                    if (res == null)
                        res = new List<TAUtils.NotifyRecord>();
                    int columnIndex = reader.GetOrdinal("severity");
                    string severity = reader.GetValue(columnIndex).ToString();
                    columnIndex = reader.GetOrdinal("messageNumber");
                    int number = (int)reader.GetValue(columnIndex);
                    columnIndex = reader.GetOrdinal("formattedString");
                    string message = reader.GetValue(columnIndex).ToString();
                    columnIndex = reader.GetOrdinal("dateTime");
                    DateTime timeStamp = (DateTime)(reader.GetValue(columnIndex));
                    // The message number is read as an int and narrowed to UInt16. The address,
                    // instrument name and current user come from the live session, not from the
                    // log row.
                    res.Add(new TAUtils.NotifyRecord((byte)TAUtils.NotifyRecord.NotificationTypeFromString(severity), (UInt16)number, message, 0, new Guid(), timeStamp, IPAddress.Parse(Startup.InstDotIP), Startup.InstName, MainApp.App.GetCurrentUserName()));
                }
            }
            catch (UniException dx)
            {
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Severe, 1048, @"SQL Reader: " + dx.Message, dx);
            }
            catch (System.Data.OleDb.OleDbException ox)
            {
                System.Data.OleDb.OleDbError er = ox.Errors[0];
                if (er != null && (ox.ErrorCode == -2147467259) && (ox.Errors.Count > 0) && (er.NativeError == -105121349))
                {
                    //ignore. That's a MS SQL ODBC driver bug that it also issues an exception during the final close of the recordset
                }
                else
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Severe, 1049, @"SQL Reader: " + ox.Message, ox);
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Severe, 1050, @"SQL Reader: " + ex.Message, ex);
            }
            finally
            {
                // The reader is closed in all cases. The connection is closed only after the try
                // block completes.
                if (reader != null)
                    reader.Close();
            }
            con.Close();
            return res;

        }

        /// <summary>
        /// Allow to send a sequence/procedure to the instrument.
        /// return true when succeeded
        /// </summary>
        /// <param name="procedures"></param>
        /// <param name="append">if true, append the sequence to meeting record</param>
        /// <returns></returns>
        public static bool SendProceduresToRunningQueue(List<Object> procedures, bool append)
        {
            // Works only against the live instrument accessor. With none available, nothing is
            // sent and false is returned.
            var accessor = GetInstAccessor(null);
            if (accessor == null)
                return false;
            // Replacing the queue while the instrument is not idle needs the user's explicit Yes.
            // Appending skips this prompt.
            if (!append &&
                accessor.Startup.InstrumentState != ProcedureState.Idle)
            {
                DialogResult result = TAMessageBox.Show(
                    MainApp.App.MainForm,
                    Resources.RunningWarning,
                    Resources.InstrumentRunningWarning,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_iiAccessor_InstrumentRunningWarning());

                if (result != DialogResult.Yes)
                    return false;

            }
            try
            {
                var cnt = procedures.Count;
                var guids = accessor.procedureGUIDs;
                // When appending, or when the queue is empty, procedures are inserted in list
                // order with an empty reference GUID. The GUID array returned by each insert is
                // stored back so the accessor stays current.
                if (append || guids.Length == 0)
                {
                    for (int i = 0; i < cnt; i++)
                    {
                        var xml = SerializeObjectToXmlString(procedures[i], accessor.Startup.InstType, false);
                        guids = accessor.InsertProcedureFromXmlString("", "ExperimentQueue", xml);
                        accessor.procedureGUIDs = guids;
                    }
                }
                else
                {
                    // Otherwise the list is walked from last to first, and each procedure is
                    // inserted against the first GUID of the freshly returned array.
                    for (int i = cnt - 1; i >= 0; i--)
                    {
                        var xml = SerializeObjectToXmlString(procedures[i], accessor.startup.InstType, false);
                        guids = accessor.InsertProcedureFromXmlString(guids[0], "ExperimentQueue", xml);
                        accessor.procedureGUIDs = guids;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any serialization or insert failure stops the loop and returns false. Procedures
                // inserted before the failure stay in the queue.
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Severe, 1051, Resources.iiAccessor_SendProceduresToRunningQueue_Sending_to_running_queue__ + ex.Message, ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determine if the form for the sequence or procedure is read only.
        /// </summary>
        /// <returns></returns>
        public bool ShouldFormReadOnly()
        {
            // The checks run in order and the first true one wins: an empty queue, a data-file
            // accessor, and the "IncompleteView" pseudo-sequence all force read-only.
            if (procedureGUIDs.Length == 0)
            { return true; }

            // Check for data file accessor
            if (IsDataFileAccessor())
            { return true; }

            // Check if the root sequence is the incomplete view..    
            if (selectedSequenceGuid == "IncompleteView")
            { return true; }

            // Besides answering the question, this step pushes the Trio run state into the app's
            // instrument object through reflection whenever the startup state differs from it.
            if (IsInstAccessor() && (int)startup.InstrumentState != (int)GetTrioRunState())
            {
                var Irun = MainApp.App as InstrumentGeneral.IHasInstrument;
                if (Irun != null)
                {
                    InstrumentGeneral.IInstrument instrument = Irun.Instrument;
                    SetObjectProperty("RunState", instrument, GetTrioRunState());
                }
            }

            // Check if live instrument accessor and the scheduled procedure.
            if (IsInstAccessor() && scheduledProcGuid == selectedProcedureGuid &&
                startup.InstrumentState != ProcedureState.Idle &&
                startup.InstrumentState != ProcedureState.PostRun)
            {
                return true;
            }

            return false;

        }
        /// <summary>
        /// Get the Template file path based on current Mode
        /// </summary>
        /// <param name="mode">Selected Mode</param>
        /// <returns></returns>
        public static string GetTemplateFilePathByModeId(string mode, string languageId)
        {
            // An unrecognised mode leaves the path empty.
            String path = "";

            if (mode.EndsWith(".InstrumentMode.Calibration"))
                path = LocalCalTemplatePath;
            else if (mode.EndsWith(".InstrumentMode.Standard"))
                path = LocalStdTemplatePath;
            else if (mode.EndsWith(".InstrumentMode.Modulated"))
                path = LocalModTemplatePath;

            // Any language other than en-US inserts a language folder before Templates. For
            // example, "fr-FR" turns "...\Templates\x" into "...\fr-FR\Templates\x".
            if (languageId != "en-US")
                path = path.Replace(@"\Templates\", string.Format(@"\{0}\Templates\", languageId));

            return path;
        }
        /// <summary>
        /// Return Template list Set
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static TATemplateListSet GetTestListSetByModeID(iiAccessor accessor, string mode)
        {
            // The list always starts at index 0 unless the current test info names a template
            // found in the array.
            string[] templates = GetTemplateNameArray(mode);
            int setIndex = 0;
            if (accessor != null && accessor.CurrentTestInfo != null)
            {
                //Get the index of the first match TemplateName
                var oTemplateName = GetObjectField("TemplateName", accessor.CurrentTestInfo);
                if (oTemplateName != null)
                {
                    var setTemplateName = oTemplateName as TAStringSet;
                    if (setTemplateName != null)
                    {
                        setIndex = GetIndexFromStringArray(templates, setTemplateName.value);
                    }
                }

                // A negative index from the lookup falls back to the first entry. With an empty
                // template array, that negative value is passed on unchanged.
                if (setIndex < 0 && templates.Length != 0)
                    setIndex = 0;
            }

            return new TATemplateListSet(templates, new int[] { setIndex });


        }

        /// <summary>
        /// Returns names of .tmp files in MethodTemplates folder.
        /// Those names may be kept in the instrument object's templateNamesList,
        /// or optionally returned.
        /// </summary>
        /// <returns>Return an array of names if the array length is zero, means the iiAccessor(MA) is not proper set</returns>
        public static String[] GetTemplateNameArray([Localizable(false)] string mode)
        {

            // Uses the same mode-to-folder mapping as GetTemplateFilePathByModeId, but without
            // language folders.
            String path = "";

            if (mode.EndsWith(".InstrumentMode.Calibration"))
                path = LocalCalTemplatePath;
            else if (mode.EndsWith(".InstrumentMode.Standard"))
                path = LocalStdTemplatePath;
            else if (mode.EndsWith(".InstrumentMode.Modulated"))
                path = LocalModTemplatePath;

            List<String> tmpNameList = new List<String>();

            iiAccessor accsr = GetInstAccessor(null);
            string[] files;
            try
            {
                // An empty or inaccessible path fails here. The user is then shown a dialog and an
                // empty array is returned.
                files = Directory.GetFiles(path, @"*.tmp");
            }
            catch (Exception ex)
            {
                var msg = string.Format(Resources.ShareAcessFailed, path);
                MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Severe, 1117, msg, ex);
                return new string[0];
            }

            // Calibration templates never include the RevHeatCapacity calibration.
            // PostCalibrationAction templates appear only when a live accessor exists and its user
            // level is not "Normal".
            if (mode.EndsWith(".InstrumentMode.Calibration"))
            {
                tmpNameList.AddRange(from t in files
                                     where (!t.EndsWith(@".PostCalibrationAction.tmp") || (accsr != null && accsr.Startup.UserLevel != @"Normal"))
                                     where (!t.EndsWith(@"CalibrationTypes.RevHeatCapacity.tmp"))
                                     where (IsTemplateWithCorrectMode(t, mode))
                                     select System.IO.Path.GetFileNameWithoutExtension(t));
            }
            else
            {
                // Every non-calibration list starts with the "Common.Template.Custom" entry, ahead
                // of the files found on disk.
                tmpNameList.Add("Common.Template.Custom");
                tmpNameList.AddRange(from t in files
                                     where (IsTemplateWithCorrectMode(t, mode))
                                     select System.IO.Path.GetFileNameWithoutExtension(t));
            }

            // The finished array is also stored in the per-mode static field on TAXmlRpcProxyBase.
            // Each call overwrites that field for its mode.
            var arry = new String[tmpNameList.Count];
            tmpNameList.CopyTo(arry);

            // Backup the template files for restore
            if (mode.EndsWith(".InstrumentMode.Standard"))
                TAXmlRpcProxyBase.stdTemplateNames = arry;
            else if (mode.EndsWith(".InstrumentMode.Calibration"))
                TAXmlRpcProxyBase.calTemplateNames = arry;
            else if (mode.EndsWith(".InstrumentMode.Modulated"))
                TAXmlRpcProxyBase.modTemplateNames = arry;

            return arry;
        }

        /// <summary>
        /// Each candidate file is read in full and deserialized, so listing templates costs one
        /// parse per .tmp file.
        /// </summary>
        private static bool IsTemplateWithCorrectMode(string tempFileName, string mode)
        {
            var sr = new StreamReader(tempFileName);
            var data = sr.ReadToEnd();
            sr.Close();
            // The attributes matter only when the test type has no dot at index 3. In that case a
            // file matches only if its ReadOnly flag is clear, whatever other flags it has.
            var attribs = File.GetAttributes(tempFileName);
            // The marker must appear inside the first 180 characters and after position 0. A file
            // that starts with the marker, or is empty, is rejected.
            if (!string.IsNullOrEmpty(data) && data.Substring(0, Math.Min(180, data.Length)).IndexOf(@"type=""Procedure-NG", StringComparison.Ordinal) > 0)
            {
                // The live accessor is preferred, and the design accessor is used when no live one
                // exists.
                var acc = GetInstAccessor(null) ?? GetDesignAccessor(null);
                if (acc.instance != null)
                {
                    var type = GetInstObjecTypeByName(@"Procedure", acc.Instance);
                    var temporaryProcedure = DeserializeXmlStringToObject(type, data, acc.Startup.InstType, acc.IsDataFileAccessor());
                    if (temporaryProcedure != null)
                    {
                        var oTestInfo = GetObjectField(@"TestInfo", temporaryProcedure);
                        var oInstruMode = GetObjectField(@"InstrumentMode", oTestInfo) as TAListSet<string>;
                        // Modes are compared by their third dot-separated segment.
                        // "X.InstrumentMode.Standard" yields "Standard", compared with the same
                        // segment of the procedure's selected instrument mode.
                        if (oTestInfo != null && oInstruMode != null && mode.Split('.')[2] == oInstruMode.items[oInstruMode.selections[0]].Split('.')[2])
                        {
                            var oTestType = GetObjectProperty(@"_TestType", oTestInfo) as string;
                            // A test type with a three-letter prefix matches only when that prefix
                            // sits at index 2 of the instrument type string. For example,
                            // "DSC.StandardTypes.A" requires InstType to contain "DSC" starting at
                            // index 2.
                            if (oTestType != null && oTestType.IndexOf('.') == 3)
                                return acc.startup.InstType.IndexOf(oTestType.Substring(0, 3), StringComparison.Ordinal) == 2;
                            // The ReadOnly flag is tested on its own, so a file carrying ReadOnly
                            // together with other flags does not count as matching.
                            return (attribs & FileAttributes.ReadOnly) != FileAttributes.ReadOnly;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Return User Level of this accessor
        /// </summary>
        /// <param name="accessor"></param>
        /// <returns>User level, if fails to get it from MA, default is user level returns Expert</returns>
        public static UserLevels GetUserLevel(iiAccessor accessor)
        {
            // The stored level is parsed case-insensitively. A text that names no UserLevels
            // member makes Enum.Parse throw.
            if (accessor != null)
                return (UserLevels)Enum.Parse(typeof(UserLevels), accessor.Startup.UserLevel, true);
            else
                return UserLevels.Expert;
        }
        /// <summary>
        /// Open template file 
        /// </summary>
        /// <param name="fileName">Selected Template File </param>
        /// <returns>A template to be examined</returns>
        public static Object OpenTemplateFile([Localizable(false)] string fileName)
        {
            Object proc = null;
            // A missing file is reported in a modal error box rather than as an exception.
            if (!File.Exists(fileName))
            {
                Utils.TAMessageBox.Show(MainApp.App.MainForm, Resources.CalibrationError, String.Format(Resources.TemplateFileNotFound, fileName), MessageBoxIcon.Error);
                return null;
            }

            try
            {
                var sr = new StreamReader(fileName);
                string data = sr.ReadToEnd();
                sr.Close();

                // Templates are always parsed with the design accessor's procedure type and
                // instrument type. Read or parse failures are reported without a dialog and yield
                // null.
                var accsor = GetDesignAccessor(null);
                var type = GetInstObjecTypeByName(@"Procedure", accsor.Instance);

                proc = DeserializeXmlStringToObject(type, data, accsor.Startup.InstType, accsor.IsDataFileAccessor());

            }
            catch (Exception ex)
            {
              MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Severe, 1052, Resources.FileAccessFailed + ex.Message, ex);
            }

            return proc;
        }

        /// <summary>
        /// Turns a template or existing procedure into a fresh procedure. It gets a new sample
        /// info, a new test state, an empty name, a calibration set and a new GUID id. With
        /// needClone false, the passed object itself is modified and returned.
        /// </summary>
        public static object CreateProcedureInfoObject(Object procedure, bool needClone, iiAccessor accessorIn)
        {
            CheckArgument.EnsureNotNull(procedure, accessorIn);
            object target;

            // Cloning is needed whenever the source must stay untouched, because every later step
            // writes into target.
            target = needClone ? Helpers.CloneObject(procedure) : procedure;

            object sobj = GetObjectField("SampleInfo", target);
            // Replace default pan, except for calibration, modulated RevHeatCapacity,
            // standard verify and curie point tests
            object testInfo = GetObjectField("TestInfo", target);
            string strInstrumentMode = GetObjectProperty("_InstrumentMode", testInfo) as string;
            string strTestType = GetObjectProperty("_TestType", testInfo) as string;
                                                                                                        
            // The pan reset is skipped when no instrument mode is set and for the listed test
            // types, which keep their original SampleInfo.
            if (sobj != null && (!string.IsNullOrEmpty(strInstrumentMode) && 
                                 !strInstrumentMode.EndsWith(".InstrumentMode.Calibration") && 
                                    strTestType != "DSC.ModulatedTypes.RevHeatCapacity" &&
                                    strTestType != "DSC.StandardTypes.VerifyTemp" &&
                                    strTestType != "TGA.StandardTypes.CuriePoint"))
            {
                object sobj2 = accessorIn.CreateTypedExperimentObject("SampleInfo", new object[] { true, null });
                var tasl1 = GetObjectField("PanType", sobj) as TAListSet<string>;
                // The pan type list is cloned and its selection becomes a single index 0, so the
                // new sample starts on the first pan type.
                tasl1 = Helpers.CloneObject(tasl1) as TAListSet<string>;
                if (tasl1 != null)
                {
                    tasl1.selections = new int[1];
                    SetObjectField("PanType", sobj2, tasl1);
                }
                var tais = GetObjectField("SamplePanNumber", sobj) as TAIntSet;
                if (tais != null)
                {
                    // The pan number is zeroed on the source sample's own set before cloning. With
                    // needClone false, the caller's original SampleInfo set changes too.
                    tais.value = 0;
                    SetObjectField("SamplePanNumber", sobj2, Helpers.CloneObject(tais) as TAIntSet);
                }
                SetObjectField("SampleInfo", target, new object[] { sobj2 });
            }

            // A fresh test state replaces any state copied from the source, so run history is not
            // carried over.
            var oTestState = accessorIn.CreateTypedExperimentObject("TestState", new object[] { true, null });
            SetObjectField("TestState", target, new object[] { oTestState });

            SetObjectField("Name", target, new TAStringSet(""));

            accessorIn.SetCalibrationSetInProcedure(target);
            // The id is a new GUID string wrapped in an object array, the same form used for the
            // other fields set here.
            SetObjectField("id", target, new object[] { String.Format("{0}", Guid.NewGuid()) });
            return target;
        }

        public static void SetCalibrationSetInSequence(object sequence, iiAccessor accessor)
        {
            // The sequence id selects the accessor: "ExperimentQueue" uses the live instrument,
            // and anything else uses the design accessor.
            Object collection = GetProcedureList(sequence);
            string sequenceGuid = GetObjectField("id", sequence) as string;
            string[] procGuids = (sequenceGuid == "ExperimentQueue" ? GetInstAccessor(null) : GetDesignAccessor(null)).GetProcedureGuidList(sequenceGuid);

            if (procGuids != null)
            {
                // Procedure GUIDs are indexed in step with the collection, so a missing item at
                // position i is loaded from file by the i-th GUID.
                int count = CollectionGetCount(collection);
                for (int i = 0; i < count; i++)
                {
                    Object proc = CollectionGetItem(collection, i);
                    if (proc == null)
                    {
                        // load from file.
                        proc = (sequenceGuid == "ExperimentQueue" ? GetInstAccessor(null) : GetDesignAccessor(null)).GetProcedure(procGuids[i], sequence, true);
                    }
                    accessor.SetCalibrationSetInProcedure(proc);
                }
            }
        }

        /// <summary>
        /// Procedures without a test type are left untouched.
        /// </summary>
        public void SetCalibrationSetInProcedure(object proc)
        {
            string testMode = GetProcedureMode(proc);
            string testType = GetProcedureTestType(proc);
            if (String.IsNullOrEmpty(testType))
                return;

            try
            {
                // Calibration, modulated and RevHeatCapacity procedures keep their calibration sets,
                // all others (and custom templates) get the default calibration set
                if (!(testMode.EndsWith(@".InstrumentMode.Calibration")
                    || testMode.EndsWith(@".InstrumentMode.Modulated")
                    || testType == @"DSC.ModulatedTypes.RevHeatCapacity")
                    || testType == @"Common.Template.Custom")
                {

                    Object obj = CreateTypedExperimentObject("CalibrationSetIDs", new Object[] { "Common.Strings.CalGuidDefault" });
                    SetObjectField("CalibrationSetIDs", proc, new Object[] { obj });
                }
                else
                    ReplaceTemplateCalSetToDefault(proc);

            }
            catch (Exception exc)
            {
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Severe, 1017, Resources.iiAccessor_SetCalibrationSetInProcedure_Set_calibration_set_threw_exception_ + exc.Message, exc);
            }
        }

        /// <summary>
        /// Modifies the existing calibration set in place. Each of the five named GUID fields that
        /// exists as a public instance field and holds a TAStringSet is reset to the default GUID
        /// unless it is set to None.
        /// </summary>
        private static void ReplaceTemplateCalSetToDefault(object proc)
        {
            object obj = GetObjectField("CalibrationSetIDs", proc);
            if (obj == null)
                return;

            TAStringSet temp;
            // Fields are probed before reading because instrument types expose different subsets
            // of these calibration GUIDs.
            if (IsObjectExist(@"TzeroCalGUID",obj,BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetField))
            {

                temp = GetObjectField(@"TzeroCalGUID", obj) as TAStringSet;
                if (temp != null)
                {
                    // "None" is an explicit choice of no calibration, so it is preserved and not
                    // replaced by the default.
                    if (temp.value != "Common.Strings.CalGuidNone")
                    {
                        temp.value = "Common.Strings.CalGuidDefault";
                    }
                }

            }

            if (IsObjectExist(@"TemperatureCalGUID", obj, BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetField))
            {
                temp = GetObjectField(@"TemperatureCalGUID", obj) as TAStringSet;
                if (temp != null)
                {
                    if (temp.value != "Common.Strings.CalGuidNone")
                    {
                        temp.value = "Common.Strings.CalGuidDefault";
                    }
                }
            }

            if (IsObjectExist(@"HeatCapacityCalGUID", obj, BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetField))
            {
                temp = GetObjectField(@"HeatCapacityCalGUID", obj) as TAStringSet;
                if (temp != null)
                {
                    if (temp.value != "Common.Strings.CalGuidNone")
                    {
                        temp.value = "Common.Strings.CalGuidDefault";
                    }
                }
            }

            if (IsObjectExist("RevHeatCapacityCalGUID", obj, BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetField))
            {
                temp = GetObjectField(@"RevHeatCapacityCalGUID", obj) as TAStringSet;
                if (temp != null)
                {
                    if (temp.value != "Common.Strings.CalGuidNone")
                    {
                        temp.value = "Common.Strings.CalGuidDefault";
                    }
                }
            }

            if (IsObjectExist(@"CellConstantCalGUID", obj, BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetField))
            {
                temp = GetObjectField(@"CellConstantCalGUID", obj) as TAStringSet;
                if (temp != null)
                {
                    if (temp.value != "Common.Strings.CalGuidNone")
                    {
                        temp.value = "Common.Strings.CalGuidDefault";
                    }
                }
            }
        }

        /// <summary>
        /// Both getters read the underscore-prefixed properties of TestInfo and return null when
        /// the value is not a string.
        /// </summary>
        public static string GetProcedureMode(object proc)
        {
            object testInfo = GetObjectField("TestInfo", proc);
            return GetObjectProperty(@"_InstrumentMode", testInfo) as string;
        }

        public static string GetProcedureTestType(object proc)
        {
            object testInfo = GetObjectField("TestInfo", proc);
            return GetObjectProperty(@"_TestType", testInfo) as string;
        }

        /// <summary>
        /// Synchronize all experiments with TOC database.
        /// </summary>
        public static void SynchronizeHistoryData(iiAccessor accessor, TAHistoryView hv)
        {
            // The static flag stops a second synchronization from starting. It is set before the
            // worker starts and is not cleared here.
            if (syncThreadRunning) return;
            syncThreadRunning = true;

            // The worker receives the instrument address and the accessor packed in one object
            // array.
            hv.HistorySyncronizeThread.RunWorkerAsync(new object[] { accessor.Startup.InstDotIP, accessor });

        }

        public static void DumpWorkingSet()
        {
            // The dump is only requested here and is carried out when the application next goes
            // idle.
            if (MainApp.App is IDocViewApp)
            {
                (MainApp.App as IDocViewApp).DumpWorkingSetOnNextIdle = true;
            }
        }
        public static IAppDocWindow FindDocumentWindow(IAppDoc docToFind)
        {
            if (MainApp.App is IDocViewApp)
                return (MainApp.App as IDocViewApp).FindDocumentWindow(docToFind);
            return null;
        }



        public static DictionarySr<string, INST_ACCESS> GetSubInfoDictionary()
        {
            // The XML is fetched by calling GetSubInfoDictionaryXml through reflection. A null or
            // empty reply yields null instead of an empty dictionary.
            string xml = InstDataAccess.GetType().InvokeMember("GetSubInfoDictionaryXml", BindingFlags.InvokeMethod,
                null, InstDataAccess, null) as string;
            if (String.IsNullOrEmpty(xml))
                return null;

            var mySerializer = new XmlSerializer(typeof(DictionarySr<string, INST_ACCESS>));
            using (StringReader reader = new StringReader(xml))
            {
                return mySerializer.Deserialize(reader) as DictionarySr<string, INST_ACCESS>;
            }

        }

        /// <summary>
        /// Return true when the document open command takes place under the menu "file.Open", returns false otherwise
        /// </summary>
        public static bool IsResultsManagerIgnoreDocChange()
        {
            // Hosts that are not IDocViewApp always report false.
            if(MainApp.App is IDocViewApp)
                return (MainApp.App as IDocViewApp).IgnoreDocChange;
            return false;
        }

        /// <summary>
        /// Show navigation bar content specified by context
        /// </summary>
        public static void ShowNavigationContext(string context)
        {
            if (MainApp.App is IDocViewApp)
            {
                (MainApp.App as IDocViewApp).CurrentContext = context;
            }
        }

        /// <summary>
        /// The navigation context currently chosen.
        /// </summary>
        public static string ShownNavigationContext
        {
            get
            {
                // Returns an empty string when the host has no navigation contexts.
                return MainApp.App is IDocViewApp ? (MainApp.App as IDocViewApp).CurrentContext : string.Empty;
            }
        }
        /// <summary>
        /// customization of navigation item title for discovery dual-chassis (otherwise mirrors other methods here)
        /// </summary>
        public static void SetNavigationContextTitle(string context, string title)
        {
            // Without an instrument the title is always applied. With one, it is applied only when
            // the instrument type number lies between 11 and 15 inclusive.
            bool isSingle = true;
            var Irun = MainApp.App as InstrumentGeneral.IHasInstrument;

            if (Irun != null)
                if (Irun.Instrument != null)
                    isSingle = ((int)Irun.Instrument.InstrumentType >= 11 && (int)Irun.Instrument.InstrumentType <= 15);

            if (isSingle && MainApp.App is IDocViewApp)
            {
                (MainApp.App as IDocViewApp).SetContextTitle(context, title);
            }
        }

        /// <summary>
        /// Routes the main navigation bar's selection changes to MainAppNavigationBarSelectionChanged
        /// (hooked once).
        /// </summary>
        public void HookAppNavigationBarSelectionChangeEvent()
        {
            if ((MainApp.App as IDocViewApp)?.AppNavigationBar is ActiproSoftware.UIStudio.NavigationBar.NavigationBar bar)
            {
                // Removing the handler before adding it keeps this handler subscribed at most
                // once, however often the hook is called.
                bar.SelectionChanged -= MainAppNavigationBarSelectionChanged;
                bar.SelectionChanged += MainAppNavigationBarSelectionChanged;
            }
        }

        public static void MainAppNavigationBarSelectionChanged(object sender, EventArgs e)
        {
            // Pending procedure edits are applied before any context switch is handled.
            ApplyProcedureChanges();
            if (MainApp.App is IDocViewApp)
            {
                string context = (MainApp.App as IDocViewApp).CurrentContext;
                // The live data file is opened in Results only when the live-view thread exists
                // and the live data is in the ACTIVE state.
                if (context == "Results" && NGDataFileInfo.LvThread != null)
                {
                    Trace.WriteLine(">>>> Switched to results pane.");
                    if (liveData != null && liveData.FileState == @"ACTIVE")
                    {
                        // try to open the live data file.
                        if (LiveData != null)
                        {
                            if (LiveData != null)
                            {
                                OpenLiveDataFileInresultsPane(liveData.Procedure);
                                Trace.WriteLine(@"Open the live data file in the results pane in pane switching handler.");
                            }
                        }
                    }
                }
                else if (context != "Results" && lastContext == "Results")
                {
                    // Leaving Results, detected by comparing with the previous context, schedules
                    // a working-set dump.
                    DumpWorkingSet();
                }
                if (context == "Experiments")
                {

                    // this will cause the tabs to update after the synchronize call.
                    TASequenceViewForm activeForm = System.Windows.Forms.Application.OpenForms["TASequenceViewForm"] as TASequenceViewForm;
                    if (activeForm != null)
                    {
                        activeForm.ActiveSeqName = "ExperimentQueue";
                    }
                    TASequenceViewForm.UpdateProcedureListRunImages("ExperimentQueue");
                }
                // Recorded last so the next change can tell whether Results is being left.
                lastContext = context;
            }
        }
        #endregion // Public
    }
}
