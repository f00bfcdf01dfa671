/*
 * Manages a thermal-analysis accessor: the constructors pick its role (instrument, offline design
 * or data file), load the experiment type from the linked assembly, and then either load an
 * offline procedure template or sync files and watch status from a connected instrument.
 * Reflection helpers give untyped access to collections in the loaded assembly's object model.
 * Static path helpers build the per-instrument folders and template file names under the shared
 * application-data directory. Properties track the selected and scheduled sequence and procedure
 * GUIDs, keep them in step with the sequence objects, and raise change events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    public partial class iiAccessor : IDisposable
    {
        /// <summary>
        /// What an accessor reads from: the connected instrument, an offline design (method
        /// editing), a data file, or an accessor whose set-up did not complete.
        /// </summary>
        public enum AccessorTypes
        {
            Undefined,
            InstAccessor,
            DesignAccessor,
            DataFileAccessor,
            IncompletedAccessor
        }

        /// <summary>
        /// Set only by the constructors; the IsXxxAccessor checks below read it to decide which
        /// set-up and save paths run.
        /// </summary>
        private readonly AccessorTypes accessorType = AccessorTypes.Undefined;

        private readonly Object offlineGDM = null;
        private readonly Object offlineInstrumentPreferences = null;
        private readonly Object offlineCellUSBSetting = null;

        /// <summary>
        /// Backing fields for the Selected and Scheduled GUID properties further down; an empty
        /// string stands for "nothing selected", and the setters there keep these in step with the
        /// sequence objects.
        /// </summary>
        [Localizable(false)]
        internal string selectedSequenceGuid = "";
        internal string selectedProcedureGuid = "";
        private string scheduledProcGuid = "";
        private string scheduledSequenceGuid = "";

        public Calibrations.AutoCalManager AutoCal = null;

        public iiAccessor(InstrumentType instType, AccessorTypes accType)
        {
            // Offline set-up: the accessor gets a local loopback endpoint and, if no serial was
            // given, a serial "Offline-" plus the instrument type name. This constructor never
            // calls SetAccessorDictionary.
            if (startup == null)
                startup = new InstStartupInfo();
            startup.InstType = instType.ToString();
            startup.InstOffline = true;
            startup.InstDotIP = "localhost";
            startup.InstPortNo = 8080;

            if (this.startup.InstSerial == null)
            {
                startup.InstSerial = "Offline-" + instType.ToString();
            }
            
            this.accessorType = accType;

            // The Experiment instance is created only when the assembly load gave a
            // LinkedAssembly; otherwise instance stays null and the Instance getter later tries to
            // fetch one from a connected instrument.
            LoadExperimentClassAssembly(this);
            
            if (LinkedAssembly != null)
            {
                Type type = LinkedAssembly.GetType("CalroVex.ThermalGeneral.Experiment");
                instance = Activator.CreateInstance(type, new object[] { true, null });
            }
            LoadEnglishStrings();
        }

        public iiAccessor(InstStartupInfo startup, AccessorTypes accessorType, bool noSequenceList)
        {
            this.startup = startup;
            this.accessorType = accessorType;
            // Data-file accessors are not added to the accessor dictionary; every other type is
            // registered under its startup info before the assembly is loaded.
            if (!(accessorType == AccessorTypes.DataFileAccessor))
                SetAccessorDictionary(startup, this);

            LoadExperimentClassAssembly(this);
            // With a sequence list, delegates are created at once. With noSequenceList, an
            // Experiment is built locally first (its first argument taken from InstOffline), and
            // delegates are created only if the assembly is there, so a missing assembly leaves no
            // delegates.
            if (!noSequenceList)
                CreateDelegates();
            else
            {
                if (LinkedAssembly != null)
                {
                    Type type = LinkedAssembly.GetType("CalroVex.ThermalGeneral.Experiment");
                    instance = Activator.CreateInstance(type, new object[] { startup.InstOffline, null });
                    CreateDelegates();
                }
            }

            if (IsDesignAccessor())
            {
                // GetOfflineProcedureTemplateFileName returns "" when the template is missing
                // (after warning the user), so File.Exists fails and offlineSequenceTemplate is
                // left unset.
                string offlineTemplateFile = GetOfflineProcedureTemplateFileName(startup);
                if (System.IO.File.Exists(offlineTemplateFile))
                {
                    System.IO.TextReader reader = new System.IO.StreamReader(offlineTemplateFile);
                    string xmlstring = reader.ReadToEnd();
                    reader.Close();
                    if (!string.IsNullOrEmpty(xmlstring))
                    {
                        // Only the first 180 characters, or fewer if the text is shorter, are
                        // checked for a procedure marker; Math.Min stops Substring from throwing
                        // on short files.
                        string testBuf = xmlstring.Substring(0, Math.Min(180, xmlstring.Length));
                        if (testBuf.IndexOf("type=\"Procedure-NG", StringComparison.Ordinal) > 0 || testBuf.IndexOf("<Procedure", StringComparison.Ordinal) > 0)
                        {
                            Type procedureType = GetInstObjecTypeByName("Procedure", instance);
                            // A single-procedure file is wrapped in a new empty Sequence whose
                            // Procedures collection gets the parsed procedure, so callers always
                            // see a sequence template.
                            offlineSequenceTemplate = CreateTypedObject("Sequence", new object[] { }, true);
                            Object procedure = DeserializeXmlStringToObject(procedureType, xmlstring, startup.InstType, accessorType == AccessorTypes.DesignAccessor);
                            Object procedures = GetObjectField("Procedures", offlineSequenceTemplate);
                            if (procedures != null)
                                CollectionAddItem(procedures, procedure);
                        }
                        else
                        {
                            // Without a procedure marker the whole file is treated as a serialized
                            // Sequence.
                            Type sequenceType = GetInstObjecTypeByName("Sequence", instance);
                            offlineSequenceTemplate = DeserializeXmlStringToObject(sequenceType, xmlstring, startup.InstType, accessorType == AccessorTypes.DesignAccessor);
                        }
                        // The template is marked offline whichever way it was built, as long as
                        // deserialization gave an object.
                        if (offlineSequenceTemplate != null)
                            SetObjectProperty("InstOffline", offlineSequenceTemplate, new object[] { true });
                    }
                }
            }
            else if (IsInstAccessor() && !startup.InstOffline)
            {
                // Online instrument set-up: file sync runs first, and any text it returns is shown
                // as a non-dialog warning; the padding spaces it adds are trimmed away.
                string msgSyncFiles = SynchronizeInstrumentAndLocalFiles(startup);
                if (!string.IsNullOrWhiteSpace(msgSyncFiles))
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1047,
                        msgSyncFiles.Trim(), null, false);

                // The status block is created and then hooked for changes of the current procedure
                // id and the procedure status.
                statusBlock = CreateTypedExperimentObject("StatusBlock", new Object[] { });
                HookupStatusChangedEvent("CurrentProcedureId");
                HookupStatusChangedEvent("ProcedureStatus");
            }

            // Done for every accessor type; the FormClosed hook lets design accessors save their
            // sequences when the main window closes.
            TAXmlRpcProxyBase.LoadStringResourceFromSubFile(startup);
            LoadEnglishStrings();
            MainApp.App.MainForm.FormClosed += MainForm_FormClosed;
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only design accessors persist anything on close; the empty first argument is passed
            // through unchanged to SaveDesignSequencesToStorages.
            if (IsDesignAccessor())
                SaveDesignSequencesToStorages("", this);
        }

        [Localizable(false)]
        public static string SynchronizeInstrumentAndLocalFiles(InstStartupInfo startup)
        {
            string returnMessage = "";
            // Nothing is synced, and "" is returned, when the instrument share is off or the
            // instrument is offline.
            if (!TAXmlRpcProxyBase.UseInstrumentShare || startup.InstOffline) return "";
            // The first two characters of the type are dropped to form file-name prefixes, e.g.
            // "NGDSC" gives "DSC", so the standards pattern becomes "DSCStandards_" plus the
            // serial.
            string insttype = startup.InstType.Substring(2);
            string instrumentOfflineProcPath = GetOfflineProcedureTemplateFilePath();
            string localOfflineProcPath = InstProcedureXmlPath;
           
            // The offline procedure XML sync adds nothing to the returned message; only the
            // SynchronizeBothFolders results below do.
            BrivoTo.SynchronizeFolders(localOfflineProcPath, instrumentOfflineProcPath, startup.InstType + "_Offline", ".xml", true);

            // synchronize standard files (.std) between instrument and local files.
            string localMiscPath = GetLocalDiscoveryPath() + "\\Misc";
            // Each sync result is appended after a leading space, so an all-empty result is
            // whitespace only and the caller treats it as no warning.
            returnMessage += " " + BrivoTo.SynchronizeBothFolders(InstMiscPath, localMiscPath, insttype + "Standards_" + startup.InstSerial, ".std", true);
            returnMessage += " " + BrivoTo.SynchronizeBothFolders(InstMiscPath, localMiscPath, insttype + "HeatCapacityStandards_" + startup.InstSerial, ".std", true);
            // The reference table file is synced only when the instrument type is exactly "NGDSC".
            if (startup.InstType == "NGDSC") // only for NGDSC
                returnMessage += " " + BrivoTo.SynchronizeBothFolders(InstMiscPath, localMiscPath, "ReferenceTable_" + startup.InstSerial, ".xml", true);

            // Syncing favorite procedures
            string localFavoritePath = GetLocalDiscoveryPath() + "\\FavoriteProcedures";
            // Favorite procedures use the "*" pattern with ".tprc" and pass false where the other
            // calls pass true.
            returnMessage += " " + BrivoTo.SynchronizeBothFolders(InstFavoritePath, localFavoritePath, "*", ".tprc", false);

            return returnMessage;
        }

        #region common dotnet colleciton unified access functions


        /// <summary>
        /// Reads Count through reflection so any object with a public Count property works; null
        /// counts as 0, and an object without get_Count throws ArgumentException with a localized
        /// message.
        /// </summary>
        public static int CollectionGetCount(Object collection)
        {
            if (collection == null) return 0;
            Type collectionType = collection.GetType();
            MethodInfo getCollectionCountMethod = collectionType.GetMethod("get_Count");

            if (getCollectionCountMethod == null)
                throw new ArgumentException(String.Format(CalroVex.ThermalResources.Properties.Resources.NotDotNetCollectionObject, collection.GetType().Name), "collection");

            return (int)getCollectionCountMethod.Invoke(collection, new object[] { });
        }

        /// <summary>
        /// Calls the object's public Add method by reflection; a null collection is ignored and a
        /// type without Add throws ArgumentException.
        /// </summary>
        public static void CollectionAddItem(Object collection, Object value)
        {
            if (collection == null) return;
            MethodInfo addCollectionItemMethod = collection.GetType().GetMethod("Add");
            if (addCollectionItemMethod == null)
                throw new ArgumentException(String.Format(CalroVex.ThermalResources.Properties.Resources.NotDotNetCollectionObject, collection.GetType().Name), "collection");

            addCollectionItemMethod.Invoke(collection, new object[] { value });
        }

        /// <summary>
        /// Inserts by reflection through Insert(ndx, value) and then asks the Experiment instance
        /// to refresh its object tree; unlike the static helpers this needs the accessor's
        /// instance.
        /// </summary>
        public void CollectionInsertItem(Object collection, int ndx, Object value)
        {
            if (collection == null) return;
            MethodInfo insertCollectionItemMethod = collection.GetType().GetMethod("Insert");
            if (insertCollectionItemMethod == null)
                throw new ArgumentException(String.Format(CalroVex.ThermalResources.Properties.Resources.NotDotNetCollectionObject, collection.GetType().Name), "collection");

            insertCollectionItemMethod.Invoke(collection, new object[] { ndx, value });

            CallObjectMethod("RefreshObjecTree", instance, new object[] { changTypes.REMOVALFROMLIST });

        }

        public static void CollectionRemoveItemAt(Object collection, int ndx)
        {
            if (collection == null) return;
            MethodInfo removeCollectionItemAtMethod = collection.GetType().GetMethod("RemoveAt");
            if (removeCollectionItemAtMethod == null)
                throw new ArgumentException(String.Format(CalroVex.ThermalResources.Properties.Resources.NotDotNetCollectionObject, collection.GetType().Name), "collection");

            // Indexes outside 0..Count-1 are ignored without error, e.g. ndx 3 on a 3-item
            // collection removes nothing.
            if (ndx >= 0 && ndx < CollectionGetCount(collection))
                removeCollectionItemAtMethod.Invoke(collection, new object[] { ndx });
        }

        public static void CollectionRemoveItem(Object collection, Object value)
        {
            if (collection == null) return;
            MethodInfo removeCollectionItemMethod = collection.GetType().GetMethod("Remove");
            if (removeCollectionItemMethod == null)
                throw new ArgumentException(String.Format(CalroVex.ThermalResources.Properties.Resources.NotDotNetCollectionObject, collection.GetType().Name), "collection");

            removeCollectionItemMethod.Invoke(collection, new object[] { value });
        }

        public static void CollectionClearItems(Object collection)
        {
            // A null or empty collection returns early, so Clear is looked up only when there is
            // something to remove.
            if (collection == null || CollectionGetCount(collection) == 0) return;
            MethodInfo clearCollectionItemMethod = collection.GetType().GetMethod("Clear");
            if (clearCollectionItemMethod == null)
                throw new ArgumentException(String.Format(CalroVex.ThermalResources.Properties.Resources.NotDotNetCollectionObject, collection.GetType().Name), "collection");

            clearCollectionItemMethod.Invoke(collection, new object[] { });
        }

        public static Object CollectionGetItem(Object collection, int index)
        {
            // Returns null for a null collection, an empty one, or an index outside 0..Count-1, so
            // callers must check for null and not catch exceptions.
            if (collection == null || CollectionGetCount(collection) == 0) return null;
            MethodInfo getCollectionItemMethod = collection.GetType().GetMethod("get_Item");
            if (getCollectionItemMethod == null)
                throw new ArgumentException(String.Format(CalroVex.ThermalResources.Properties.Resources.NotDotNetCollectionObject, collection.GetType().Name), "collection");

            if (index >= CollectionGetCount(collection) || index < 0)
                return null;

            Object value = getCollectionItemMethod.Invoke(collection, new object[] { index });
            return value;
        }

        #endregion

        /// <summary>
        /// Passes the sequence GUID array straight through to the Experiment instance; the getter
        /// returns null, not an empty array, when no instance exists.
        /// </summary>
        public string[] sequenceGUIDs
        {
            get
            {
                if (instance == null) return null;
                return (string[])GetObjectProperty("sequenceGUIDs", instance);
            }
            set
            {
                SetObjectProperty("sequenceGUIDs", instance, new object[] { value });
            }
        }

        public static void GotoProcedureInExperimentView([Localizable(false)]string sequenceGuid, string procedureGuid, iiAccessor accessor)
        {
            // Switches to the Experiments view first, then stops quietly if the procedure GUID is
            // not in the accessor's list.
            ShowNavigationContext("Experiments");
            int ndx = GetIndexFromStringArray(accessor.procedureGUIDs, procedureGuid);
            if (ndx >= accessor.procedureGUIDs.Length || ndx < 0)
                return;

            TAProcedureListForm pListForm;
            // Nothing is selected unless a procedure list form is registered for the sequence and
            // already lists at least one item.
            TASequenceViewForm.DicSequenceForms.TryGetValue(sequenceGuid, out pListForm);
            if (pListForm != null && pListForm.LvProcedures.Items.Count > 0)
            {
                pListForm.Focus();
                pListForm.LvProcedures.SelectedItems.Clear();
                int itemHeight = pListForm.LvProcedures.Items[0].Bounds.Height;
                if (ndx >= 0 && accessor.procedureGUIDs.Length > ndx)
                {
                    // Selection is driven by a synthetic left click on the list view row; y is 5
                    // plus ndx rows, e.g. ndx 2 with 17-pixel rows clicks at y 39, and the item is
                    // then focused and selected directly.
                    pListForm.OnMouseDown(pListForm.LvProcedures, new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 25, 5 + (ndx * itemHeight), 0));
                    pListForm.LvProcedures.Items[ndx].Focused = true;
                    pListForm.LvProcedures.Items[ndx].Selected = true;
                }
                else
                    pListForm.OnMouseDown(pListForm.LvProcedures, new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 25, 5, 0));
            }
        }

        #region Accessor file path and name functions
        [Localizable(false)]
        public static string GetOfflineProcedureTemplateFilePath()
        {
            return string.Format("{0}{1}", GetLocalDiscoveryPath(), "\\ProcedureXml");
        }

        [Localizable(false)]
        private static string GetUserLevelName(InstStartupInfo startup)
        {
            string userLevelName = "Normal";
            // UserLevel is parsed case-insensitively and must name a UserLevels member, or
            // Enum.Parse throws. TestLab and TestLab1 map to "Administrator", PrivateLib to its
            // own name, and every other level to "Normal".
            UserLevels ul = (UserLevels)Enum.Parse(typeof(UserLevels), startup.UserLevel, true);
            if (ul == UserLevels.TestLab || ul == UserLevels.TestLab1)
                userLevelName = "Administrator";
            else if (ul == UserLevels.PrivateLib)
                userLevelName = ul.ToString();
            return userLevelName;
        }

        public static string GetOfflineProcedureTemplateFileName(InstStartupInfo startup)
        {
            // Placeholders are {0} instrument type, {1} user-level name, {2} instrument type name,
            // e.g. "NGDSC" and "Normal" give "...\<type
            // name>\ProcedureXml\NGDSC_OfflineProcedureTemplate_Normal.xml".
            string offlineFilenameFmt = GetTriosPath() + "\\{2}\\ProcedureXml\\{0}_OfflineProcedureTemplate_{1}.xml";
            // An empty UserLevel is written back to the shared startup object as "Normal", so the
            // change is seen after the call too.
            if (string.IsNullOrEmpty(startup.UserLevel))
                startup.UserLevel = "Normal";
            string userLevelName = GetUserLevelName(startup);
            string offFilename = string.Format(offlineFilenameFmt, startup.InstType, userLevelName, startup.InstTypeName);
            // A missing template gives a warning box and "" instead of an exception; the
            // constructor relies on that empty value to skip template loading.
            if (!File.Exists(offFilename))
            {
                TAMessageBox.Show(MainApp.App.MainForm, Resources.FileAccessFailed,
                    string.Format(Resources.OfflineFileDoesnotExistFmt, offFilename), MessageBoxIcon.Warning);
                return "";
            }
            return offFilename;
        }

        public static string GetOfflineSignalListXmlFileName(InstStartupInfo startup, string expMode)
        {
            // Unlike the template and segment lookups, this only builds the name and does not
            // check that the file exists or warn.
            string offlineFilenameFmt = GetOfflineProcedureTemplateFilePath() + "\\{0}_OfflineSignalList_{1}_{2}.xml";
            if (string.IsNullOrEmpty(startup.UserLevel))
                startup.UserLevel = "Normal";
            string userLevelName = GetUserLevelName(startup);
            string offFilename = string.Format(offlineFilenameFmt, startup.InstType, userLevelName, expMode);
            return offFilename;
        }

        public static string GetOfflineSegmentFileName(InstStartupInfo startup)
        {
            string offlineFilenameFmt = GetOfflineProcedureTemplateFilePath() + "\\{0}_OfflineSegment_{1}.xml";
            // As in the sibling methods, an empty UserLevel defaults to "Normal" before
            // GetUserLevelName receives it.
            if (string.IsNullOrEmpty(startup.UserLevel))
                startup.UserLevel = "Normal";
            string userLevelName = GetUserLevelName(startup);
            string offFilename = string.Format(offlineFilenameFmt, startup.InstType, userLevelName);
            // As with the procedure template, a missing segment file warns the user and gives "".
            if (!File.Exists(offFilename))
            {
                TAMessageBox.Show(MainApp.App.MainForm, Resources.FileAccessFailed,
                    string.Format(Resources.OfflineFileDoesnotExistFmt, offFilename), MessageBoxIcon.Warning);
                return "";
            }
            return offFilename;
        }

        public static string GetTriosPath()
        {
            // Builds a fixed two-level subfolder under the machine-wide CommonApplicationData
            // folder; every offline and per-instrument path here is rooted at it.
            return string.Format("{0}\\CalroVex\\TRIOS", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        }

        public static string GetLocalDiscoveryPath()
        {
            // Uses the design accessor's instrument type name if there is one, otherwise the
            // instrument accessor's; the folder is created when missing. With neither accessor it
            // returns "", so callers get their suffix alone, such as "\ProcedureXml".
            iiAccessor accessor = GetDesignAccessor(null);
            if (accessor == null)
                accessor = GetInstAccessor(null);
            if (accessor != null)
            {
                string instTypeName = accessor.Startup.InstTypeName;
                string localPath = string.Format("{0}\\{1}", GetTriosPath(), instTypeName);
                if (!Directory.Exists(localPath))
                    Directory.CreateDirectory(localPath);
                return localPath;
            }

            return string.Empty;
        }
        #endregion

        #region Get the simulated method from the sequence.

        #region accessors to Experiment

        public Object Instance
        {
            get
            {
                // Loaded lazily: the first read while connected fetches the sequences from the
                // instrument. If the type is missing or the instrument is unreachable, null is
                // returned and the fetch is tried again on the next read.
                if (instance == null)
                {
                    if (LinkedAssembly != null)
                    {
                        Type type = LinkedAssembly.GetType("CalroVex.ThermalGeneral.Experiment");
                        if (type != null && TAXmlRpcProxyBase.IsConnected(startup.GetUrl()))
                        {
                            instance = GetExperimentFromInst(type);
                        }
                    }
                }

                return instance;
            }
        }


        private Object GetExperimentFromInst(Type type)
        {
            // A fresh Experiment is created, and its ExpDeSerializeSequences(type, xml) builds the
            // object from the instrument's Sequences XML; an empty or null reply gives null.
            Object experiment = Activator.CreateInstance(type);
            MethodInfo method = type.GetMethod("ExpDeSerializeSequences");
            string xmlString = (string)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.xml", typeof(string), startup, new object[] { TACommandType.GET, "" });
            if (string.IsNullOrEmpty(xmlString))
                return null;
            else
                return method.Invoke(experiment, new object[] { type, xmlString });
        }

        #endregion

        public Object CurrentSegments
        {
            get
            {
                // Both segment properties read the Segments field of their method each time they
                // are read; nothing is cached.
                if (CurrentMethod != null)
                    return GetObjectField("Segments", CurrentMethod);
                return null;
            }
        }

        public Object ScheduledSegments
        {
            get
            {
                if (ScheduledMethod != null)
                    return GetObjectField("Segments", ScheduledMethod);
                return null;
            }
        }

        public Object RunningSegment
        {
            get
            {
                // Finds the scheduled segment whose Id equals the status value CurrentSegmentId,
                // and returns null if there is no match or no scheduled method.
                if (ScheduledSegments != null)
                {
                    for (int count = CollectionGetCount(ScheduledSegments), j = 0; j < count; j++)
                    {
                        Object runningMethodSegment = CollectionGetItem(ScheduledSegments, j);
                        if (runningMethodSegment != null && GetObjectProperty("Id", runningMethodSegment) as string == GetStatusValue("CurrentSegmentId") as string)
                        {
                            return runningMethodSegment;
                        }
                    }
                }
                return null;
            }
        }

        public string CurrentMethodName
        {
            get
            {
                if (CurrentMethod != null)
                {
                    TAStringSet methodName = GetObjectField("Name", CurrentMethod) as TAStringSet;
                    if (methodName != null)
                        return methodName.value;
                }
                return string.Empty;
            }
            set
            {
                // The new name is sent to the instrument under the selected sequence and procedure
                // GUIDs, and the value the instrument returns, not the one passed in, is stored in
                // CurrentMethod's Name field.
                string command = string.Format("Instrument.Sequences.{0}.Procedures.{1}.Test.Name", selectedSequenceGuid, selectedProcedureGuid);
                TAStringSet methodName = new TAStringSet(value);
                Object result = TAXmlRpcProxyBase.CallRemoteMethod(command, typeof(TAStringSet), startup, new object[] { TACommandType.SET, methodName });
                SetObjectField("Name", CurrentMethod, new object[] { result });
            }
        }

        public static string GetRunningSegmentName()
        {
            string retVal = "";

            IHasInstrument instApp = MainApp.App as IHasInstrument;
            if (instApp != null)
            {
                IInstrument inst = instApp.Instrument;
                // When the app exposes an instrument, a name is returned only while a segment is
                // running or paused or a sequence is running; apps without IHasInstrument skip
                // this check.
                if (inst.RunState != RunState.SEGMENTRUNNING &&
                    inst.RunState != RunState.SEGMENTPAUSED &&
                    inst.RunState != RunState.SEQUENCERUNNING)
                    return retVal;
            }
            
            iiAccessor a = GetInstAccessor(null);
            if (a == null) return retVal;
            // Offline or missing instrument accessors give "".
            if (a.startup.InstOffline) return retVal;

            for (int j = 0; j < CollectionGetCount(a.ScheduledSegments); j++)
            {
                Object runningMethodSegment = CollectionGetItem(a.ScheduledSegments, j);
                string ss = GetObjectProperty("Id", runningMethodSegment) as string;
                if (ss == RunningSegmentID)
                {
                    // The segment's FormatString is the fallback text; when an ID can be pulled
                    // from it, the localized segment text replaces it. Only the part before the
                    // first '|' is kept, trimmed, e.g. "Equilibrate | detail" gives "Equilibrate".
                    retVal = GetObjectField("FormatString", runningMethodSegment) as string;
                    string segID = GetSegmentID(retVal);
                    if (!string.IsNullOrEmpty(segID))
                    {
                        retVal = TAXmlRpcProxyBase.GetLocalizedSegment(segID);
                    }

                    if (retVal != null)
                        retVal = retVal.Split('|')[0].Trim();
                    break;
                }
            }
            return retVal;
        }

        public static void ApplyProcedureChanges()
        {
            // Fix 44815: Quitting from "Calibration Constants" screen causes to create a copy of the sample with calibration constants saved as popped up from UserInfo tab.
            Form form = Application.OpenForms["SampleInfoForm"];

            // Moving focus onto the sample label takes focus away from the sample form field being
            // edited before the method or table edits below are applied.
            if (form != null && form.Visible && form.ContainsFocus)
            {
                Control lblSample = GetObjectField("lblSample", form) as Control;
                if (lblSample != null)
                    lblSample.Focus();
            }

            TAMethodEditor.TAMethodForm tamForm = Application.OpenForms["TAMethodForm"] as TAMethodEditor.TAMethodForm;
            // If the method form is in edit mode its Edit button handler is called directly;
            // otherwise only the first visible table view form is taken out of edit mode.
            if (tamForm != null && tamForm.EditingMode)
            {
                tamForm.btnEditMethod.Focus();
                tamForm.OnEdit(tamForm.btnEditMethod, EventArgs.Empty);
            }
            else
                foreach (Form f in Application.OpenForms)
                {
                    if (f is TATableViewForm)
                    {
                        TATableViewForm ttvForm = f as TATableViewForm;
                        if (ttvForm.Visible)
                        {
                            ttvForm.LeaveEditMode();
                            break;
                        }
                    }
                }
        }
        #endregion

        #region Acccess file path and parameter functions
        public bool IsDataFileAccessor()
        {
            return accessorType == AccessorTypes.DataFileAccessor;
        }

        public bool IsDesignAccessor()
        {
            return accessorType == AccessorTypes.DesignAccessor;
        }

        public bool IsInstAccessor()
        {
            return accessorType == AccessorTypes.InstAccessor;
        }

        public bool IsIncompletedAccessor()
        {
            return accessorType == AccessorTypes.IncompletedAccessor;
        }

        #endregion

        #region example of defining commonly called app functions in accessor

        // More common functions should be used in the mid-app in external xml-rpc call to libaray commands
        public string[] procedureGUIDs
        {
            get
            {
                // Read from the current sequence each time; with no current sequence an empty
                // array is returned, not null.
                if (CurrentSequence != null)
                    return (string[])GetObjectProperty("procedureGUIDs", CurrentSequence);

                return new string[] { };
            }
            set
            {
                // A null value or a missing current sequence makes this a no-op. The old list is
                // read before the write so that ProcedureListModified can report the sequence Id
                // with both old and new lists.
                if (CurrentSequence != null && value != null)
                {
                    string[] oldGUIDs = procedureGUIDs;
                    SetObjectProperty("procedureGUIDs", CurrentSequence, new object[] { value });
                    string sequenceGuid = GetObjectProperty("Id", CurrentSequence) as string;
                    if (ProcedureListModified != null)
                    {
                        ProcedureListEventArgs proceduresModifiedEventArgs =
                            new ProcedureListEventArgs(sequenceGuid, oldGUIDs,
                            value);
                        ProcedureListModified(this, proceduresModifiedEventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Both properties expose static dictionaries shared by all accessors; the setters replace
        /// the whole dictionary.
        /// </summary>
        public static Dictionary<string, PictureBox> StartupDictionary
        {
            get { return startupDictionary; }
            set { startupDictionary = value; }
        }

        public static Dictionary<string, iiAccessor> AccessorDictionary
        {
            get { return accessorDictionary; }
            set { accessorDictionary = value; }
        }

        #region function to get/set original or scheduled procedure guid

        public string ScheduledProcGuid
        {
            get
            {
                return scheduledProcGuid;
            }
            set
            {
                // Setting the same GUID does nothing, so the sequence write and the change event
                // happen only on a real change.
                if (scheduledProcGuid == value) return;
                string oldProcGuid = scheduledProcGuid;

                // The new GUID is also stored on the scheduled sequence object, found through
                // SchduledSeqGuid, before the event is raised with old and new values.
                if (SchduledSeqGuid != null)
                {
                    SetObjectProperty("ScheduledProcedureGuid",
                        GetSequence(SchduledSeqGuid, false), new object[] { value });
                }
                scheduledProcGuid = value;
                if (ScheduledProcedureGuidChanged != null)
                {
                    GUIDChangedEventArgs eventArgs = new GUIDChangedEventArgs(oldProcGuid, value);
                    ScheduledProcedureGuidChanged(this, eventArgs);
                }
            }
        }

        public string SchduledSeqGuid
        {
            get
            {
                // Resolved lazily from the startup info whenever the cached GUID is empty, so an
                // empty result is looked up again on the next read.
                if (string.IsNullOrEmpty(scheduledSequenceGuid)) scheduledSequenceGuid = GetScheduledSequence(startup);

                return scheduledSequenceGuid;
            }
            set
            {
                // The current procedure GUID is read before the sequence changes; if the new
                // sequence's ScheduledProcedureGuid differs, the ScheduledProcGuid setter runs and
                // raises its event. An unknown sequence clears the procedure GUID to "".
                string strProc = ScheduledProcGuid;
                object seq = GetSequence(value, false);

                scheduledSequenceGuid = value;
                string strSeqProc = "";
                if (seq != null)
                    strSeqProc = (string)GetObjectProperty("ScheduledProcedureGuid", seq);
                if (strSeqProc != strProc)
                    ScheduledProcGuid = strSeqProc;
            }
        }

        #region Selected Sequence Guid & Procedure Guid property

        [Localizable(false)]
        public string SelectedSequenceGuid
        {
            get
            {
                return selectedSequenceGuid;
            }
            set
            {
                string strProc = SelectedProcedureGuid;
                // For an empty value the early return below fires before seq is used, so the ""
                // placeholder only avoids a lookup.
                object seq = string.IsNullOrEmpty(value) ? "" : GetSequence(value, false);

                string oldSequenceGuid = selectedSequenceGuid;
                selectedSequenceGuid = value;
                // An empty GUID clears the selection without refreshing procedures or raising
                // events.
                if (string.IsNullOrEmpty(value)) return;

                // refresh procedure guid list
                procedureGUIDs = GetProcedureGuidList(value);

                // The event fires only when the sequence actually changed, except offline, where
                // it fires every time.
                if (SelectedSequenceChanged != null
                    && ((oldSequenceGuid != value) || startup.InstOffline)) // Always raise event in offline mode.
                {
                    GUIDChangedEventArgs eventArgs = new GUIDChangedEventArgs(oldSequenceGuid, value);
                    SelectedSequenceChanged(this, eventArgs);
                }

                string strSeqProc = "";
                if (seq != null)
                    strSeqProc = (string)GetObjectProperty("SelectedProcedureGuid", seq);
                
                // The sequence's own SelectedProcedureGuid wins; if it has none and the list is
                // not empty, the first procedure is chosen; if both are empty, a differing current
                // selection is cleared to "".
                if (string.IsNullOrEmpty(strSeqProc) && procedureGUIDs.Length != 0)
                    SelectedProcedureGuid = procedureGUIDs[0];
                else if (strSeqProc != strProc)
                    SelectedProcedureGuid = strSeqProc;
            }
        }

        public string SelectedProcedureGuid
        {
            get
            {
                return selectedProcedureGuid;
            }
            set
            {
                // Null is stored as "", so comparisons and events never see null.
                if (value == null) value = "";

                string oldProcedureGuid = selectedProcedureGuid;

                if (CurrentSequence != null)
                {
                    // The selection is written onto the current sequence object too, so
                    // re-selecting that sequence later restores it through the
                    // SelectedSequenceGuid setter.
                    SetObjectProperty("SelectedProcedureGuid", CurrentSequence, new object[] { value });
                }
                selectedProcedureGuid = value;

                // SelectedProcedureChanged is raised only when the GUID really changes.
                if (SelectedProcedureChanged != null && oldProcedureGuid != value)
                {
                    GUIDChangedEventArgs eventArgs = new GUIDChangedEventArgs(oldProcedureGuid, value);
                    SelectedProcedureChanged(this, eventArgs);
                }
            }
        }
        #endregion

        public Dictionary<string, Type> ImportedTypes
        {
            get
            {
                // The outer dictionary is keyed by instrument type, so all accessors of one type
                // share one name-to-Type map, built on first use.
                if (importedTypesDicDic == null)
                {
                    importedTypesDicDic = new Dictionary<string, Dictionary<string, Type>>();
                }
                // each inst has one accssor only. so the dictionary is for all of them which is static.
                // Load the class when the very first time an instance is requested.
                if (importedTypesDicDic != null && importedTypesDicDic.ContainsKey(startup.InstType))
                {
                    return importedTypesDicDic[startup.InstType];
                }
                else // load importedTypes from the experiement class of the instrument.
                {
                    Dictionary<string, Type> ImportedTypesList = new Dictionary<string, Type>();
                    // Without a linked assembly an empty map is returned and not cached, so a
                    // later read tries to build it again.
                    if (LinkedAssembly == null) // This shall never happen.
                    {
                        return ImportedTypesList;
                    }
                    else
                    {
                        Type[] instTypes = LinkedAssembly.GetTypes();
                        foreach (Type type in instTypes)
                        {
                            // Keys are simple type names; two types in the assembly with the same
                            // Name would make Dictionary.Add throw ArgumentException.
                            ImportedTypesList.Add(type.Name, type);
                        }

                        importedTypesDicDic.Add(startup.InstType, ImportedTypesList);

                        return ImportedTypesList;
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
