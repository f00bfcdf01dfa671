/*
 * Abstract base for an instrument's real-time parameters. It owns one ScalarBucket per procedure
 * type, and the Undefined entry doubles as the general real-time bucket. ProcType, RampType and an
 * update tick counter are held as scalars in the control's main Bucket. addVariables registers a
 * results zone's matrix columns as scalars and resets them. updateVariables then copies the
 * matrix's last point into the bucket and bumps the tick. Per-procedure lists of visible variable
 * ids are saved in user preferences as comma-separated GUID strings under SettingsKey.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
	#region using

	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Text;
	using System.Collections.Generic;
	using CalroVex.Utils;
	using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Variables;
    using TANotificationCenter;
    using System.Globalization;
    using System.Diagnostics.CodeAnalysis;

	#endregion

	public abstract class RealTimeParameters : InstrControlBase, IRealTimeParameters
	{
		#region member variables

        /// <summary>
        /// Falls back to MainApp.App when no app is passed; used for every preferences read and
        /// write of the visible lists.
        /// </summary>
        readonly protected IMainApp mainApp;

		/// <summary>
		/// Filled in initScalars; ProcScalars falls back to the None entry for any type missing
		/// here.
		/// </summary>
		protected Dictionary<ProcedureType, ScalarBucket> ProcBuckets = new Dictionary<ProcedureType, ScalarBucket>();
        /// <summary>
        /// A procedure type has an entry only after AddVisibleVariables, SetVisibleVariables or
        /// ReplaceVisibleVariables; the getters return null until then.
        /// </summary>
        readonly Dictionary<ProcedureType, List<System.Guid>> procVisibleList = new Dictionary<ProcedureType, List<System.Guid>>();

		private readonly ScalarBucket lastPointBucket = new ScalarBucket();
		private readonly ScalarBucket currentPointBucket = new ScalarBucket();
		
		public static readonly System.Guid RealTimeParamGuid = new System.Guid("CB56CA24-AA6E-45de-8A5F-03BCB43E6E50");

		public static readonly System.Guid OscProcBucketId = new System.Guid("B12336DF-D5CA-46f9-8573-62DFFD2B3C2B");
		public static readonly System.Guid FlowProcBucketId = new System.Guid("1BADF32F-F1E5-4335-9663-70C3ED5A9352");
		public static readonly System.Guid StepProcBucketId = new System.Guid("AE5CCB6C-2509-4e2a-A00B-9B6549CE4475");
		public static readonly System.Guid OtherProcBucketId = new System.Guid("517E09E2-0FBC-4013-B7C8-D6FAD8F122A7");
		public static readonly System.Guid MiscProcBucketId = new System.Guid("55E87D06-0627-4dbe-98D1-4DD24807CC31");
        public static readonly System.Guid OspProcBucketId = new System.Guid("6AF5A293-86B2-46F9-B687-FAD76F4AF189");
        public static readonly System.Guid PowderProcBucketId = new System.Guid("80C41BDD-400D-425C-967D-35E81983DB9B");
        public static readonly System.Guid ConditioningProcBucketId = new System.Guid("66FA524C-9DA8-48EF-8514-15D2B45414AD");
        public static readonly System.Guid DielectricProcBucketId = new System.Guid("{D24F2340-6716-4F63-9277-76EC90CF8D3C}");

		#endregion

		#region constructors


        public RealTimeParameters(IInstrument instr, IMainApp theMainApp = null)
			: base(instr, RealTimeParamGuid)
		{
		    this.mainApp = theMainApp ?? MainApp.App;

			// Registers the tick counter and the per-procedure buckets once the base control
			// exists.
			initScalars();
		}

		protected override void initScalars()
		{
			base.initScalars();

			// The counter must be in the bucket before UpdateTick reads and increments it.
			Bucket.Add(ScalarIds.UpdateTickCnt);
			
			// The Undefined type's bucket uses RealTimeParamGuid and is the one RealTimeScalars
			// returns.
			AddProcBucket(ProcedureType.Undefined, RealTimeParamGuid);
			AddProcBucket(ProcedureType.None, MiscProcBucketId);
			AddProcBucket(ProcedureType.Oscillation, OscProcBucketId);
			AddProcBucket(ProcedureType.Flow, FlowProcBucketId);
			AddProcBucket(ProcedureType.Step, StepProcBucketId);
			AddProcBucket(ProcedureType.Other, OtherProcBucketId);
			AddProcBucket(ProcedureType.OrthogonalOsc, OspProcBucketId);
            AddProcBucket(ProcedureType.Powder, PowderProcBucketId);
			AddProcBucket(ProcedureType.Conditioning, ConditioningProcBucketId);
            AddProcBucket(ProcedureType.Dielectric, DielectricProcBucketId);
		}

		private void AddProcBucket(ProcedureType procType, System.Guid id)
		{
			// Dictionary.Add throws ArgumentException on a repeated type, so each procedure type
			// gets exactly one bucket per instance.
			ProcBuckets.Add(procType, new ScalarBucket(id));
		}

        public virtual Dictionary<string, List<System.Guid>> GetParameterDictionary()
        {
            return new Dictionary<string, List<System.Guid>>();
        }

		#endregion

        #region properties

		public ProcedureType ProcType
		{
			get
			{
				// The procedure type is stored as an int scalar. The setter calls
				// OnProcTypeChanged on every assignment, even when the value is unchanged.
				return (ProcedureType)Bucket[ScalarIds.RealTimeProcTypeG].GetInt();
			}
			set
			{
				Bucket[ScalarIds.RealTimeProcTypeG].SetValue((int)value);
				OnProcTypeChanged();
			}
		}

		public int RampType
		{
			get
			{
				return Bucket[ScalarIds.RealTimeRampType].GetInt();
	
			}
			set
			{
				Bucket[ScalarIds.RealTimeRampType].SetValue(value);
			}
		}

		public ScalarBucket ProcScalars(ProcedureType procType)
		{
			// An unregistered procedure type resolves to the None bucket rather than failing.
			return ProcBuckets.ContainsKey(procType) ? ProcBuckets[procType] : ProcBuckets[ProcedureType.None];
		}

		public virtual ScalarBucket ProcScalars(ProcedureType procType, int rampType)
		{
			// The base version ignores rampType; overrides can pick a bucket per ramp.
			return ProcScalars(procType);
		}

		public ScalarBucket LastPointBucket
		{
			get { return lastPointBucket; }
		}

		public ScalarBucket CurrentPointBucket
		{
			get { return currentPointBucket; }
		}

		/// <summary>
		/// Each instrument's parameters supply their own scalar view providers.
		/// </summary>
		public abstract IScalarViewProvider RealTimeScalarProvider { get; }
		public abstract IScalarViewProvider LastPointScalarProvider { get; }
		public abstract IScalarViewProvider CurrentPointScalarProvider { get; }

		[Localizable(false)]
        public virtual string SettingsKey
		{
			get { return "RealTime"; }
		}
    
		public ScalarBucket RealTimeScalars()
		{
			return ProcScalars(ProcedureType.Undefined);
		}

		public ScalarBucket ProcScalars()
		{
			// Resolves the current bucket from the stored ProcType and RampType through the
			// virtual overload.
			return ProcScalars(ProcType, RampType);
		}

        public virtual List<System.Guid> GetVisibleVariables(ProcedureType procedureType)
        {
            return procVisibleList.ContainsKey(procedureType) ? procVisibleList[procedureType] : null;
        }

        public virtual List<System.Guid> GetAvailableVariables(ProcedureType procedureType)
        {
            // Reads the same per-procedure list as GetVisibleVariables.
            return procVisibleList.ContainsKey(procedureType) ? procVisibleList[procedureType] : null;
        }
        
        public virtual List<System.Guid> GetProcedureVisibleVariables()
        {
            return procVisibleList.ContainsKey(ProcType) ? procVisibleList[ProcType] : null;
        }

        public virtual void SetVisibleVariables(ProcedureType procedureType, List<System.Guid> variables)
        {
            // Stores the caller's list itself, not a copy, then saves it to preferences.
            procVisibleList[procedureType] = variables;
            StoreVisibleVariables(procedureType);
        }

        public virtual void SetProcedureVisibleVariables(List<System.Guid> variables)
        {
            // Does nothing when the current procedure type has no list yet.
            if (procVisibleList.ContainsKey(ProcType))
            {
                procVisibleList[ProcType] = variables;
                StoreVisibleVariables(ProcType);
            }
        }

        protected virtual void AddVisibleVariables(ProcedureType procedureType, List<System.Guid> variables)
        {
            // Add throws if the type already has a list. LoadVisibleVariables then replaces the
            // entry with the stored list, using variables as the default.
            procVisibleList.Add(procedureType, variables);
            LoadVisibleVariables(procedureType, variables);
        }

        protected void ReplaceVisibleVariables(ProcedureType procedureType, List<System.Guid> variables)
        {
            // Changes the in-memory list only, without writing preferences.
            procVisibleList[procedureType] = variables;
        }

		#endregion

		#region methods

        protected void addVariables(IResultsZone rz)
        {
            addVariables(rz, ((IResultsZoneMain)rz).ProcedureType);
        }

        protected void addVariables(IResultsZone rz, ProcedureType procedureTypeToStoreIn)
        {
            addVariables(rz, ProcScalars(procedureTypeToStoreIn));
        }

        /// <summary>
        /// Inside one transaction on the bucket, each matrix column id missing from the bucket is
        /// added if a scalar exists or can be created from its variable. Ids with neither are left
        /// out and skipped by SetUnInitValue.
        /// </summary>
        protected void addVariables(IResultsZone rz, ScalarBucket zoneBucket)
        {
            using (Transaction t = Transaction.On(zoneBucket))
            {
                ResultsMatrix matrix = ((IResultsZoneMain)rz).Matrix;

                int columns = matrix.VariableCount;
                for (int i = 0; i < columns; i++)
                {
                    System.Guid id = matrix.GetVariable(i);
                    
                    // If there is a real time scalar for this variable
                    if (!zoneBucket.Contains(id))
                    {
                        if (ScalarManager2.Instance.Contains(id))
                            zoneBucket.Add(id);
                        else
                        {
                            if (AddScalarFromVariable(id, matrix.GetColumnStorageType(i)))
                                zoneBucket.Add(id);
                        }
                    }
                    // Runs for every column, including scalars already present, so adding a zone
                    // again resets their values.
                    SetUnInitValue(zoneBucket, id);
                }
            }

            // Set after the transaction ends; this assignment also triggers OnProcTypeChanged.
            ProcType = ((IResultsZoneMain)rz).ProcedureType;
        }


        /// <summary>
        /// Sets a "not yet measured" value: NaN for double and float, 0 for int and long, empty for
        /// strings. Other storage types keep their current value.
        /// </summary>
        protected void SetUnInitValue(ScalarBucket zoneBucket, System.Guid id)
        {
            if (zoneBucket.Contains(id))
            {
                switch (zoneBucket[id].StorageType)
                {
                    case ValueStorageType.Double:
                        zoneBucket[id].SetValue(Double.NaN);
                        break;

                    case ValueStorageType.Float:
                        zoneBucket[id].SetValue(Single.NaN);
                        break;

                    case ValueStorageType.Int:
                        zoneBucket[id].SetValue(0);
                        break;

                    case ValueStorageType.Long:
                        zoneBucket[id].SetValue(0L);
                        break;

                    case ValueStorageType.String:
                        zoneBucket[id].SetValue(string.Empty);
                        break;
                }
            }
        }

        protected void updateVariables(IResultsZone rz)
        {
            updateVariables(rz, ProcScalars(((IResultsZoneMain)rz).ProcedureType));
        }
        
        protected void updateVariables(IResultsZone rz, ScalarBucket zoneBucket)
        {
            ResultsMatrix matrix = ((IResultsZoneMain)rz).Matrix;
            try
            {
                // The matrix transaction is closed in the finally block even if copying a value
                // throws.
                matrix.StartTransaction();
                using (Transaction t = Transaction.On(zoneBucket))
                {
                    // The last row is the newest point; with 0 points the index is -1 and nothing
                    // is copied.
                    int pointIndex = matrix.PointCount - 1;
                    if (0 <= pointIndex)
                    {
                        int columns = matrix.VariableCount;
                        for (int i = 0; i < columns; i++)
                        {
                            System.Guid id = matrix.GetVariable(i);

                            if (!zoneBucket.Contains(id))
                            {
                                if (!ScalarManager2.Instance.Contains(id))
                                {
                                    ScalarManager2.Instance.Append(id, ValueStorageType.Double, id);
                                }
                            }

                            // The column's storage type picks the typed getter; types not listed
                            // here copy nothing.
                            switch (matrix.GetColumnStorageType(i))
                            {
                                case ValueStorageType.Double:
                                    zoneBucket[id].SetValue(matrix.GetDouble(i, pointIndex));
                                    break;
                                case ValueStorageType.Float:
                                    zoneBucket[id].SetValue(matrix.GetFloat(i, pointIndex));
                                    break;
                                case ValueStorageType.Int:
                                    zoneBucket[id].SetValue(matrix.GetInt(i, pointIndex));
                                    break;
                                case ValueStorageType.Long:
                                    zoneBucket[id].SetValue(matrix.GetLong(i, pointIndex));
                                    break;
                                case ValueStorageType.String:
                                    zoneBucket[id].SetValue(matrix.GetString(i, pointIndex));
                                    break;
                            }
                        }
                    }

                }

                // Runs after the bucket transaction closes and even when the matrix is empty, so
                // listeners see a tick on every call.
                UpdateTick();
            }
            finally
            {
                matrix.EndTransaction();
            }
        }

        public virtual void Refresh()
        {
            UpdateTick();
        }
        
        public virtual void NotifyPyThunk()
        {
            TANotificationCenter.Notification n = new TANotificationCenter.Notification() 
            { 
                name = "II_REALTIMESIGNALS" 
            };

            // The notification carries only its name, II_REALTIMESIGNALS.
            TANotificationCenter.NotificationCenter.Manager.post(n.name, n);
        }

        protected void UpdateTick()
        {
            // Read-increment-write on the counter scalar added in initScalars.
            Bucket[ScalarIds.UpdateTickCnt].SetValue(
                Bucket[ScalarIds.UpdateTickCnt].GetInt() + 1);
        }

        /// <summary>
        /// Returns true when the scalar already exists or a variable with this id was found and a
        /// scalar was appended. It returns false when there is neither.
        /// </summary>
        protected bool AddScalarFromVariable(System.Guid varId, ValueStorageType vst)
        {
            if (!ScalarManager2.Instance.Contains(varId))
            {
                Variable var = VariablesManager.Instance.FindVariable(varId);
                if (var != null)
                {
                    ScalarManager2.Instance.Append(null, varId, vst, SuperValueType.Undefined, true, varId, Guid.Empty, true, true, false);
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
			// Both values are written in one transaction on Bucket; OnProcTypeChanged runs before
			// RampType is assigned.
			using (Transaction t = Transaction.On(Bucket))
			{
				ProcType = procedureType;
				RampType = rampType;
			}
		}
		#endregion

        #region virtuals

        protected virtual void LoadVisibleVariables(ProcedureType procedureType, List<System.Guid> defaultVariables)
        {
            // The sub-key is "Procedure " followed by the type's invariant integer value, e.g. a
            // type whose value is 3 gives "Procedure 3" under SettingsKey.
            procVisibleList[procedureType] = LoadGuidList(SettingsKey, "Procedure " +  ((int)procedureType).ToString(CultureInfo.InvariantCulture) , defaultVariables, mainApp);
        }

        protected virtual void StoreVisibleVariables(ProcedureType procedureType)
        {
            StoreGuidList(SettingsKey, "Procedure " +  ((int)procedureType).ToString(CultureInfo.InvariantCulture), procVisibleList[procedureType], mainApp);
        }

        protected virtual void OnProcTypeChanged()
        {
        }
        #endregion

        #region statics

        public static void StoreGuidList(string key, [Localizable(false)] string subKey, List<System.Guid> guids, IMainApp mainApp = null)
        {
            mainApp = mainApp ?? MainApp.App;
            // Saves the list in the comma-joined form built by MakeGuidList.
            mainApp.Prefs.SetUserSetting(key, subKey, MakeGuidList(guids));
        }

        
        /// <summary>
        /// Joins the GUIDs with commas and no spaces, e.g. two ids give "id1,id2". An empty list
        /// gives an empty string, and a null list throws when enumerated.
        /// </summary>
        public static string MakeGuidList(List<System.Guid> guids)
        {
            StringBuilder stringBuilder = new StringBuilder();
            bool first = true;
            foreach (System.Guid g in guids)
            {
                if (!first)
                {
                    stringBuilder.Append(",");
                }
                first = false;
                stringBuilder.Append(g.ToString());
            }

            return stringBuilder.ToString();
        }

        public static List<System.Guid> LoadGuidList(string key, [Localizable(false)] string subKey, List<System.Guid> defaultGuids, IMainApp mainApp = null)
        {
            mainApp = mainApp ?? MainApp.App;
            string defaultList = MakeGuidList(defaultGuids);
            // The defaults are serialised first so the preferences store can return them when no
            // value is saved.
            string guidList = (string)mainApp.Prefs.GetUserSetting(key, subKey, defaultList);


            List<System.Guid> list = new List<System.Guid>();

            // Each comma-separated token is parsed on its own; a token that is not a GUID is
            // traced and skipped.
            string[] tokens = guidList.Split(new char[] { ',' });
            foreach (string t in tokens)
            {
                try
                {
                    list.Add(new System.Guid(t));
                }
                catch (System.FormatException)
                {
                    Trace.WriteLine("loadVariableList : Invalid Guid " + t);
                }
            }
            if (list.Count == 0)
            {
                // With no valid GUIDs, for example from an empty string that splits into one empty
                // token, the caller's own default list is returned.
                return defaultGuids;
            }
            else
            {
                return list;
            }
        }
        #endregion

    }
}
