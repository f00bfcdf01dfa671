using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
	/// <summary>
	/// Summary description for RealTimeParameters.
	/// </summary>
    public class RealTimeParameters : InstrControlBase, IRealTimeParameters, IInstrControlBase
    {
        public static Guid RealTimeParamGuid = new Guid("CB56CA24-AA6E-45de-8A5F-03BCB43E6E50");
        public static Guid OscProcBucketId = new Guid("B12336DF-D5CA-46f9-8573-62DFFD2B3C2B");
        public static Guid FlowProcBucketId = new Guid("1BADF32F-F1E5-4335-9663-70C3ED5A9352");
        public static Guid StepProcBucketId = new Guid("AE5CCB6C-2509-4e2a-A00B-9B6549CE4475");
        public static Guid OtherProcBucketId = new Guid("517E09E2-0FBC-4013-B7C8-D6FAD8F122A7");
        public static Guid MiscProcBucketId = new Guid("55E87D06-0627-4dbe-98D1-4DD24807CC31");

        /// <summary>
        /// One bucket per procedure type, filled by initScalars; ProcScalars sends unknown types to
        /// the None bucket, so that entry must always be present.
        /// </summary>
        protected Dictionary<ProcedureType, ScalarBucket> ProcBuckets = new Dictionary<ProcedureType, ScalarBucket>();

        private readonly Dictionary<ProcedureType, List<Guid>> procVisibleList = new Dictionary<ProcedureType, List<Guid>>();
        private readonly ScalarBucket lastPointBucket = new ScalarBucket();
        private readonly ScalarBucket currentPointBucket = new ScalarBucket();

        public RealTimeParameters(IInstrument instr) : base(instr, RealTimeParamGuid)
        {
            initScalars();
        }

        protected override void initScalars()
        {
            base.initScalars();

            Bucket.Add(ScalarIds.UpdateTickCnt);
            // The Undefined bucket shares the real-time guid, and RealTimeScalars returns it.
            AddProcBucket(ProcedureType.Undefined, RealTimeParamGuid);
            AddProcBucket(ProcedureType.None, MiscProcBucketId);
            AddProcBucket(ProcedureType.Oscillation, OscProcBucketId);
            AddProcBucket(ProcedureType.Flow, FlowProcBucketId);
            AddProcBucket(ProcedureType.Step, StepProcBucketId);
            AddProcBucket(ProcedureType.Other, OtherProcBucketId);
        }

        private void AddProcBucket(ProcedureType procType, Guid id)
        {
            ProcBuckets.Add(procType, new ScalarBucket(id));
        }

        public virtual Dictionary<string, List<Guid>> GetParameterDictionary()
        {
            return new Dictionary<string, List<Guid>>();
        }
        /// <summary>
        /// Current Procedure Type
        /// </summary>
        public ProcedureType ProcType
        {
            // Throws if the bucket has no RealTimeProcTypeG scalar; this code assumes
            // base.initScalars adds it.
            get { return (ProcedureType)((SuperValue)Bucket[ScalarIds.RealTimeProcTypeG]).GetInt(); }
            // Setting the value always fires OnProcTypeChanged, even when it does not change.
            set { ((SuperValue)Bucket[ScalarIds.RealTimeProcTypeG]).SetValue((int)value);OnProcTypeChanged(); }
        }

        /// <summary>
        /// Current RampType From ProcedureType
        /// </summary>
        public int RampType
        {
            get { return ((SuperValue)Bucket[ScalarIds.RealTimeRampType]).GetInt(); }
            set {((SuperValue)Bucket[ScalarIds.RealTimeRampType]).SetValue((int)value);}
        }

        /// <summary>
        /// Scalar Bucket specific to a particular Procedure
        /// </summary>
        /// <param name="procType">Procedure Type</param>
        /// <returns>A Denominated ScalarBucket</returns>
        public ScalarBucket ProcScalars(ProcedureType procType)
        {
            // Procedure types with no bucket of their own share the None (misc) bucket.
            return ProcBuckets.ContainsKey(procType) ? ProcBuckets[procType] : ProcBuckets[ProcedureType.None];
        }

        /// <summary>
        /// Scalar Bucket specific to a particular Procedure
        /// </summary>
        /// <param name="procType">Procedure Type</param>
        /// <param name="rampType">Ramp Type</param>
        public virtual ScalarBucket ProcScalars(ProcedureType procType, int rampType)
        {
            return ProcScalars(procType);
        }
        public ScalarBucket LastPointBucket
        {
            get
            {
                return lastPointBucket;
            }
        }
        public ScalarBucket CurrentPointBucket
        {
            get
            {
                return currentPointBucket;
            }
        }

        #region RealTimeUncommon
        /// <summary>
        /// Key to be used in preference with RealTime base class(ScalarManager's)
        /// </summary>
        [Localizable(false)]
        public virtual string SettingsKey
        {
            get
            {
                return "RealTime";
            }
        }
		public ScalarBucket RealTimeScalars()
		{
			return ProcScalars(ProcedureType.Undefined);
		}

		public ScalarBucket ProcScalars()
		{
			return ProcScalars(ProcType, RampType);
		}
        public virtual List<Guid> GetVisibleVariables(ProcedureType procedureType)
        {
            // Returns the stored list itself, not a copy, and null for types that were never
            // registered.
            return procVisibleList.ContainsKey(procedureType) ? procVisibleList[procedureType] : null;
        }

        /// <summary>
        /// Will return a list of variables who are available based on a module
        /// This will be used for updateVariables method
        /// </summary>
        /// <param name="procedureType">procedure type</param>
        /// <returns>Generic list of variables ie: TEMP... </returns>
        public virtual List<Guid> GetAvailableVariables(ProcedureType procedureType)
        {
            return procVisibleList.ContainsKey(procedureType) ? procVisibleList[procedureType] : null;
        }

        public virtual List<Guid> GetProcedureVisibleVariables()
        {
            return procVisibleList.ContainsKey(ProcType) ? procVisibleList[ProcType] : null;
        }
        public virtual void SetVisibleVariables(ProcedureType procedureType, List<Guid> variables)
        {
            // Unlike SetProcedureVisibleVariables, this adds an entry for a new type as well as
            // replacing an existing one.
            procVisibleList[procedureType] = variables;
            StoreVisibleVariables(procedureType);
        }

        public virtual void SetProcedureVisibleVariables(List<Guid> variables)
        {
            // Silently ignored for a procedure type that was never registered.
            if (procVisibleList.ContainsKey(ProcType))
            {
                procVisibleList[ProcType] = variables;
                StoreVisibleVariables(ProcType);
            }
        }
        /// <summary>
        /// Adds Visible Variables to the Variable 
        /// These variables will then be allowed to be viewed
        /// </summary>
        /// <param name="procedureType">Procedure type containing variable</param>
        /// <param name="variables">A Generic list of variables</param>
        protected void AddVisibleVariables(ProcedureType procedureType, List<Guid> variables)
        {
            // Add throws if the type is already registered; the next line then swaps in the saved
            // list, with the given list used as the default.
            procVisibleList.Add(procedureType, variables);

            LoadVisibleVariables(procedureType, variables);
        }

        protected void ReplaceVisibleVariables(ProcedureType procedureType, List<Guid> variables)
        {
            // Only in memory; nothing is written to preferences, unlike SetVisibleVariables.
            procVisibleList[procedureType] = variables;
        }
        
        
        /// <summary>
        /// Adds Variables to the global dictionary to be used by this object
        /// </summary>
        protected void addVariables(ResultsZone rz)
        {
            addVariables(rz, rz.ProcedureType);
        }
        /// <summary>
        /// Adds Variables to the global dictionary to be used by this object
        /// </summary>
        protected void addVariables(ResultsZone rz, ProcedureType procedureTypeToStoreIn)
        {
            addVariables(rz, ProcScalars(procedureTypeToStoreIn));
        }
        /// <summary>
        /// Adds Variables to the global dictionary to be used by this object
        /// </summary>
        protected void addVariables(ResultsZone rz, ScalarBucket zoneBucket)
        {
            // Set the scalars in the zone bucket
            using(Transaction transaction = Transaction.On(zoneBucket))
            {
                ResultsMatrix rm = rz.Matrix;
                int numCols = rm.VariableCount;
                for (int i = 0; i < numCols; i++)
                {
                    Guid id = rm.GetVariable(i);
                    // An id that is neither a known scalar nor a resolvable variable is not added
                    // to the bucket; the SetUnInitValue call that follows then skips it.
                    if (!zoneBucket.Contains(id))
                    {
                        if (ScalarManager2.Instance.Contains(id))
                            zoneBucket.Add(id);
                        else
                        {
                            if (AddScalarFromVariable(id, rm.GetColumnStorageType(i)))
                                zoneBucket.Add(id);
                        }
                    }
                    // This resets existing scalars too, so values from an earlier zone show as
                    // NaN, 0 or empty until updateVariables fills them in.
                    SetUnInitValue(zoneBucket, id);
                }
            }

            // Set after the transaction has closed, so the bucket is filled before
            // OnProcTypeChanged runs.
            ProcType = rz.ProcedureType;
        }
        /// <summary>
        /// Gets around a race condition for when new variable are add in a zone bucket
        /// and apps try to access the uninitilzied value
        /// </summary>
        /// <param name="zoneBucket">bucket where the variable live in</param>
        /// <param name="id">Id</param>
        protected void SetUnInitValue(ScalarBucket zoneBucket, Guid id)
        {
            if (zoneBucket.Contains(id))
            {

                //since this is supposed to be a work around I will do the simplest method for setting a value
                //otherwise if i have to switch on the Tags for the scalar I need to make sure all possible tags exist
                //and I need a generic way of setting the tags, this I would have to do via Reflection
                //that seams like overkill for this situation...
                switch (((ValueList)zoneBucket[id]).StorageType)
                {
                    case ValueStorageType.Double:
                        ((SuperValue)zoneBucket[id]).SetValue(double.NaN);
                        break;
                    case ValueStorageType.Float:
                        ((SuperValue)zoneBucket[id]).SetValue(float.NaN);
                        break;
                    case ValueStorageType.Int32:
                        ((SuperValue)zoneBucket[id]).SetValue(0);
                        break;
                    case ValueStorageType.Int64:
                        ((SuperValue)zoneBucket[id]).SetValue((long)0);
                        break;
                    case ValueStorageType.String:
                        ((SuperValue)zoneBucket[id]).SetValue(String.Empty);
                        break;
                }
            }
        }
        /// <summary>
        /// Update all add data for all visible Variables
        /// </summary>
        /// <param name="rz">Results Zone</param>
        protected void updateVariables(ResultsZone rz)
        {
            updateVariables(rz, ProcScalars(rz.ProcedureType));
        }
        /// <summary>
        /// Update all add data for all visible Variables
        /// </summary>
        /// <param name="rz">Results Zone</param>
        protected void updateVariables(ResultsZone rz, ScalarBucket zoneBucket)
        {
            ResultsMatrix rm = rz.Matrix;
            try
            {
                // Start a transaction to eliminate n(Variables) calls to values changing events
                rm.StartTransaction();
                using (Transaction transaction = Transaction.On(zoneBucket))
                {
                    // Only the last row, the most recent point, is published; with no points
                    // nothing is set, but the tick still advances.
                    int idx = rm.PointCount - 1;
                    if (idx >= 0)
                    {
                        int numCols = rm.VariableCount;
                        for (int i = 0; i < numCols; i++)
                        {
                            Guid id = rm.GetVariable(i);
                            if (!zoneBucket.Contains(id))
                            {
                                if (!ScalarManager2.Instance.Contains(id))
                                {
                                    // This registers the id globally as a Double but does not add
                                    // it to zoneBucket, so the cast of zoneBucket[id] below
                                    // depends on how the bucket handles an id it does not hold.
                                    ScalarManager2.Instance.Append(id, ValueStorageType.Double, id);
                                }
                            }
                            switch (rm.GetColumnStorageType(i))
                            {
                                case ValueStorageType.Double:
                                    ((SuperValue)zoneBucket[id]).SetValue(rm.GetDouble(i, idx));
                                    break;
                                case ValueStorageType.Float:
                                    ((SuperValue)zoneBucket[id]).SetValue(rm.GetFloat(i, idx));
                                    break;
                                case ValueStorageType.Int32:
                                    ((SuperValue)zoneBucket[id]).SetValue(rm.GetInt(i, idx));
                                    break;
                                case ValueStorageType.Int64:
                                    ((SuperValue)zoneBucket[id]).SetValue(rm.GetLong(i, idx));
                                    break;
                                case ValueStorageType.String:
                                    ((SuperValue)zoneBucket[id]).SetValue(rm.GetString(i, idx));
                                    break;
                            }
                        }
                    }
                }
                // The tick is incremented after the bucket transaction closes, so anyone watching
                // it sees the values already in place.
                UpdateTick();
            }
            finally
            {
                // End the transaction
                rm.EndTransaction();
            }
        }

        /// <summary>
        /// Base Refresh Behavior (Updatetick)
        /// </summary>
        public virtual void Refresh()
        {
            UpdateTick();
        }

        public virtual void NotifyPyThunk()
        {
            TANotificationCenter.Notification notification = new TANotificationCenter.Notification();
            notification.name = "II_REALTIMESIGNALS";

            TANotificationCenter.NotificationCenter.Manager.post(notification.name, notification);
        }

        /// <summary>
        /// updates the Update Tick Count to match the new verified data that has arrived
        /// </summary>
        protected void UpdateTick()
        {
            ((SuperValue)Bucket[ScalarIds.UpdateTickCnt]).SetValue((int)((SuperValue)Bucket[ScalarIds.UpdateTickCnt]).GetInt() + 1);
        }

        /// <summary>
        /// Work around till the driver human being(operator) develops the logics to make scalars
        /// </summary>
        protected bool AddScalarFromVariable(Guid varId, ValueStorageType vst)
        {
            if (!ScalarManager2.Instance.Contains(varId))
            {
                Variable v = VariablesManager.Instance.FindVariable(varId);
                if (v != null)
                {
                    // Registered with the storage type of the results column, so later SetValue
                    // calls match the column type.
                    ScalarManager2.Instance.Append(null, varId, vst, SuperValueType.Native, true, varId, Guid.Empty, true, true, false);
                    return true;
                }
                else
                    return false;
            }
            else
                return true;
        }

        protected void SetProcedureAndRampType(ProcedureType procedureType, int rampType)
        {
            // The procedure and ramp type are set under one transaction on the bucket, so the two
            // changes are grouped together.
            using (Transaction transaction = Transaction.On(Bucket))
            {
                ProcType = procedureType;
                RampType = rampType;
            }
        }
        
        #endregion RealTime

        #region IRealTimeParameters Members

        protected virtual void LoadVisibleVariables(ProcedureType procedureType, List<Guid> defaultVariables)
        {
            // The subkey is the enum's integer written in the invariant culture; for example, Flow
            // is stored under "Procedure " plus that integer, so renumbering the enum orphans
            // saved settings.
            procVisibleList[procedureType] = LoadGuidList(SettingsKey, "Procedure " + ((int)procedureType).ToString(CultureInfo.InvariantCulture), defaultVariables);
        }

        protected virtual void StoreVisibleVariables(ProcedureType procedureType)
        {
            StoreGuidList(SettingsKey, "Procedure " + ((int)procedureType).ToString(CultureInfo.InvariantCulture), procVisibleList[procedureType]);
        }
        public static void StoreGuidList(string key, [Localizable(false)] string subKey, List<Guid> guids)
        {
            CalroVex.Utils.MainApp.App.Prefs.SetUserSetting(key, subKey, MakeGuidList(guids));
        }

        /// <summary>
        /// Joins the guids with commas and no spaces, for example "a,b"; an empty list gives an
        /// empty string.
        /// </summary>
        public static string MakeGuidList(List<Guid> guids)
        {
            StringBuilder buffer = new StringBuilder();
            bool first = true;
            foreach (Guid guid in guids)
            {
                if (!first)
                {
                    buffer.Append(",");
                }
                first = false;
                buffer.Append(guid.ToString());
            }
            return buffer.ToString();
        }

        public static List<Guid> LoadGuidList(string key, [Localizable(false)] string subKey, List<Guid> defaultGuids)
        {
            string defaultValue = MakeGuidList(defaultGuids);
            string parameters = (string)CalroVex.Utils.MainApp.App.Prefs.GetUserSetting(key, subKey, defaultValue);
            List<Guid> result = new List<Guid>();

            // Entries that will not parse, including the empty string stored for an empty list,
            // are skipped with a trace message rather than failing the load.
            string[] guids = parameters.Split(new char[] { ',' });
            foreach (string guid in guids)
            {
                try
                {
                    result.Add(new Guid(guid));
                }
                catch (FormatException)
                {
                    System.Diagnostics.Trace.WriteLine("loadVariableList : Invalid Guid " + guid);
                }
            }
            // When nothing parses, the caller's default list object itself is returned, not a
            // copy.
            if (result.Count == 0)
            {
                return defaultGuids;
            }
            return result;
        }

        protected virtual void OnProcTypeChanged()
        {
        }

        #endregion
    }
}
