using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.General;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.DataExportSchema;
using Sample = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample;

using Immutable2;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;




namespace CalroVex.ThermalCommon
{/// <summary>
/// 1/22/09:  Added an array to have a list of the last changes made
/// </summary>
	public class SampleThermal : CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample
	{
		public string InstrumentMode
		{
			// Has no ContainsScalar check, unlike the reference pan getters, so the scalar must
			// already exist in the pool.
			get{lock(this.Key){return ((SuperValue) Scalars[ScalarIds.ThermalInstrumentMode]).GetString();}}
			set{lock(this.Key){((SuperValue)Scalars[ScalarIds.ThermalInstrumentMode]).SetValue(value);}}
		}
		public string PanTypeId
		{
			get { lock (this.Key) { return ((SuperValue)Scalars[ThermalScalarIds.PanTypeId]).GetString(); } }
			set { lock (this.Key) { ((SuperValue)Scalars[ThermalScalarIds.PanTypeId]).SetValue(value); } }
		}
		public string PanType
		{
			get{lock(this.Key){return ((SuperValue) Scalars[ScalarIds.ThermalPanType]).GetString();}}
			set{lock(this.Key){((SuperValue) this.Scalars[ScalarIds.ThermalPanType]).SetValue(value);}}
		}
		public double ReferencePanMass
		{
			// Reference pan values read as 0 when the scalar is absent, so a sample without a
			// reference pan still loads.
			get{lock(this.Key){return Scalars.ContainsScalar(ScalarIds.ThermalReferencePanMass) ? ((SuperValue) Scalars[ScalarIds.ThermalReferencePanMass]).GetDouble() : 0.0;}}
			set{lock(this.Key){((SuperValue) this.Scalars[ScalarIds.ThermalReferencePanMass]).SetValue(value);}}
		}
		public int ReferencePanNumber
		{
			get{lock(this.Key){return Scalars.ContainsScalar(ScalarIds.ThermalReferencePanNumber) ? ((SuperValue) Scalars[ScalarIds.ThermalReferencePanNumber]).GetInt() : 0;}}
			set{lock(this.Key){((SuperValue) this.Scalars[ScalarIds.ThermalReferencePanNumber]).SetValue(value);}}
		}
		public double ReferenceSize
		{
			get{lock(this.Key){return Scalars.ContainsScalar(ScalarIds.ThermalReferenceSize) ? ((SuperValue) Scalars[ScalarIds.ThermalReferenceSize]).GetDouble() : 0.0;}}
			set{lock(this.Key){((SuperValue) this.Scalars[ScalarIds.ThermalReferenceSize]).SetValue(value);}}
		}
		public double SamplePanMass
		{
			// Sample pan mass and sample size have no ContainsScalar fallback and expect the
			// scalar to be present.
			get{lock(this.Key){return ((SuperValue) Scalars[ScalarIds.ThermalSamplePanMass]).GetDouble();}}
			set{lock(this.Key){((SuperValue) this.Scalars[ScalarIds.ThermalSamplePanMass]).SetValue(value);}}
		}
		public int SamplePanNumber
		{
			get{lock(this.Key){return Scalars.ContainsScalar(ScalarIds.ThermalSamplePanNumber) ? ((SuperValue) Scalars[ScalarIds.ThermalSamplePanNumber]).GetInt() : 0;}}
			set{lock(this.Key){((SuperValue) this.Scalars[ScalarIds.ThermalSamplePanNumber]).SetValue(value);}}
		}
		public double SampleSize
		{
			get{lock(this.Key){return ((SuperValue) Scalars[ScalarIds.ThermalSampleSize]).GetDouble();}}
			set{lock(this.Key){((SuperValue) this.Scalars[ScalarIds.ThermalSampleSize]).SetValue(value);}}
		}
		/// <summary>Rated (label) capacity in mAh of the coin cell under test.</summary>
		/// <remarks>Sanitized on read/write via <see cref="CoinCellNominalMahHelper"/>.</remarks>
		public double NominalCapacityMah
		{
			get
			{
				lock (this.Key)
				{
					// A missing scalar reads as 0, and stored values go through Sanitize on both
					// read and write, so NaN, negative or values over 1e7 come back as 0.
					return CoinCellNominalMahHelper.Sanitize(Scalars.ContainsScalar(ScalarIds.CoinCellCapacityMah)
						? ((SuperValue)Scalars[ScalarIds.CoinCellCapacityMah]).GetDouble()
						: 0.0);
				}
			}
			set
			{
				lock (this.Key)
				{
					((SuperValue)this.Scalars[ScalarIds.CoinCellCapacityMah]).SetValue(CoinCellNominalMahHelper.Sanitize(value));
				}
			}
		}
		/// <summary>Capacity at run start (mAh).</summary>
		public double NominalCapacityMahAtRun
		{
			get
			{
				lock (this.Key)
				{
					// The same rule as NominalCapacityMah: absent or out-of-range capacity at run
					// start reads as 0.
					return CoinCellNominalMahHelper.Sanitize(Scalars.ContainsScalar(ScalarIds.CoinCellCapacityMahAtRun)
						? ((SuperValue)Scalars[ScalarIds.CoinCellCapacityMahAtRun]).GetDouble()
						: 0.0);
				}
			}
			set
			{
				lock (this.Key)
				{
					((SuperValue)this.Scalars[ScalarIds.CoinCellCapacityMahAtRun]).SetValue(CoinCellNominalMahHelper.Sanitize(value));
				}
			}
		}

        public bool IsExothermDown
        {
          get { lock (this.Key) { return ((SuperValue)Scalars[ScalarIds.IsExothermDown]).GetBool(); } }
          set { lock (this.Key) { ((SuperValue)this.Scalars[ScalarIds.IsExothermDown]).SetValue(value); } }
        }
        public bool ContainsExothermDown
        {
          // Lets callers test for the scalar first, because IsExothermDown indexes Scalars without
          // a presence check.
          get { lock (this.Key) { return Scalars.ContainsScalar(ScalarIds.IsExothermDown); } }

        }


		/// <summary>
		/// Holds the absolute size of the most recent change per scalar id, with at most one entry
		/// per id. AddResultsLogScalarChanged uses it to suppress log entries for changes that are
		/// too small to matter.
		/// </summary>
		private List<ScalarDelta> _lastScalarChanges = new List<ScalarDelta>();


		/// <summary>
		/// Initializes a new instance of the <see cref="SampleThermal">SampleThermal</see> class.
		/// by setting default values for the new object
		/// </summary>
		public SampleThermal ()
		{
			SetDefaults();
		}


		/// <summary>
		/// Set these default values so that it doesn't impact remote messages that configure their own
		/// version of the sample.
		/// </summary>
		private void SetDefaults()
		{
			lock(this.Key)
			{
				// The base default would otherwise be kept. Turning autosave off here leaves
				// remote messages free to configure their own sample.
				this.SampleAutoSave = false;
            }
		}
		public bool ContainsQSParameters
		{
			get
			{
				lock(this.Key)
				{
					return Scalars.ContainsScalar(ScalarIds.QSParameters);
				}
			}
		}
		public List<string> QSParameters
		{
			get
			{
				lock(this.Key)
				{
					// Returns an empty list, never null, when no quick start parameters are
					// stored.
					List<string> parameters = new List<string>();
					if (this.ContainsQSParameters)
					{
						int count = ((ValueList) Scalars[ScalarIds.QSParameters]).Count;
						for (int index = 0; index < count; index++)
							parameters.Add(((ValueList) Scalars[ScalarIds.QSParameters]).GetString(index));
					}
					return parameters;
				}
			}
		}

		/// <summary>
		/// Returns parameter information objects (name + value pairs) of the quick start parameters that are stored in the sample.
		/// </summary>        
		public IParameterInformationList GetQSParametersAsPairs(ParameterInformationExportMode exportModes)
		{
			lock (this.Key)
			{
				var result = new ParameterInformationList(exportModes);
				var parameters = this.QSParameters;
				if (parameters!=null)
				{
					// The stored list alternates name and value, as AddQSParameter appends them.
					// Pairs are read at indexes 2i and 2i+1, and a trailing odd entry is dropped;
					// for example, 5 entries yield 2 pairs.
					for (int i = 0; i < parameters.Count/2; i++)
					{
						int j = i*2;
						var name = parameters[j];
						result.Add(ParameterInformation.CreateString(
							value: parameters[j + 1],
							dataExportField: TryGetStringFieldForParameterName(name),
							name: name));
					}
				}
				return result;
			}
		}
		private static Immutable2.IField<string> TryGetStringFieldForParameterName(string parameterName)
		{
			// This is a temp solution.
			if (string.Equals("instrument", parameterName, StringComparison.OrdinalIgnoreCase))
			{
				// Only "instrument", matched ignoring case, maps to an export field. Every other
				// name gets null.
				return InstrumentConfiguration.Type;
			}
			return null; //not supported. Avoids confusion over which section (Method vs InstrumentConfiguration should be chosen)
		}
		/// <summary>
		/// Get the melting point for a given standard
		/// </summary>
		/// <param name="id">string id for the method required</param>
		/// <returns>melting point based on data in standards file</returns>
		/// <example>GetMelitingPoint("COMPOUNDINATOR150")</example>
		public float GetMelitingPoint(string id)
		{
			// This is a pretty gross implementation but we don't have a better way
			// for some of these things.  One problem is that the API needed is
			// in TUPack and I didn't want to add that dependency in this assembly
			// this would work as well API's like ThermalAPI etc...
			IHasInstrument hasInstrument = CalroVex.Utils.MainApp.App as IHasInstrument;
			if(hasInstrument !=null)
			{
				IInstrument instrument = hasInstrument.Instrument;

				// Reached through reflection: the instrument type must expose a Standards property
				// whose GetMeltingPoint takes one string and returns a float, or this call throws.
				object standards = instrument.GetType().GetProperty("Standards").GetValue(instrument,null);
				return (float)standards.GetType().GetMethod("GetMeltingPoint").Invoke(standards, new object[]{id});
			}

			// Returns 0 when the running application does not implement IHasInstrument.
			return 0.0f;
		}
		/// <summary>
		/// Get the heat of fusion for a given standard
		/// </summary>
		/// <param name="id">string id for the method required</param>
		/// <returns>heat of fusion based on data in standards file</returns>
		/// <example>GetHeatOfFusion("COMPOUNDINATOR150")</example>
		public float GetHeatOfFusion(string id)
		{
			// This is a pretty gross implementation but we don't have a better way
			// for some of these things.  One problem is that the API needed is
			// in TUPack and I didn't want to add that dependency in this assembly
			// this would work as well API's like ThermalAPI etc...
			IHasInstrument hasInstrument = CalroVex.Utils.MainApp.App as IHasInstrument;
			if(hasInstrument !=null)
			{
				IInstrument instrument = hasInstrument.Instrument;

				// Uses the same reflection contract as GetMelitingPoint, here with a
				// GetHeatOfFusion method.
				object standards = instrument.GetType().GetProperty("Standards").GetValue(instrument,null);
				return (float)standards.GetType().GetMethod("GetHeatOfFusion").Invoke(standards, new object[]{id});
			}
			return 0.0f;
		}
		/// <summary>
		/// Always appends the name first and then the value. GetQSParametersAsPairs relies on that
		/// order.
		/// </summary>
		public void AddQSParameter(string name, string value)
		{
			((ValueList) this.ScalarPool[ScalarIds.QSParameters]).Add(name);
			((ValueList) this.ScalarPool[ScalarIds.QSParameters]).Add(value);
		}
    /// <summary>
    /// Write Absolute value, so no need to check for negative/positive numbers
    /// </summary>
    /// <param name="scalarId"></param>
    /// <param name="delta"></param>
    public void UpdateLastChange(Guid scalarId, double delta)
    {
      var f = FindScalarChange(scalarId);
      // The value is stored as a magnitude, so only its size counts when deciding whether to log.
      var newDelta = Math.Abs(delta);
      if(f==null)
        AddScalarChange(scalarId, newDelta);
      else
        f.Delta = newDelta;
    }

    private ScalarDelta FindScalarChange(Guid scalarId)
    {
      ScalarDelta f = null;

      if (_lastScalarChanges != null)
        foreach (var v in _lastScalarChanges)
        {
          if (v.ScalarId == scalarId)
          {
            f = v;
            break;
          }
        }
      return f;
    }

    private void AddScalarChange(Guid scalarId, double delta)
    {
       if(_lastScalarChanges ==null)
         _lastScalarChanges = new List<ScalarDelta>();

       _lastScalarChanges.Add(new ScalarDelta(scalarId, delta));
    }
		/// <summary>
		/// After a run, any sample scalar that changes should generate a results log entry
		/// </summary>
		/// <param name="e"></param>
		/// <param name="backupSample"></param>
		public override void ScalarChangedAfterRun(MultipleEventArgs e, Sample backupSample, IResultsDoc resultsDoc)
		{
			if (resultsDoc != null)
			{
				// Every scalar change is logged except changes to the sample file name and path.
				for (int i = 0; i < e.Count; i++)
				{
					ScalarChangedEventArgs scalarChange = e[i] as ScalarChangedEventArgs;
					if ((scalarChange != null) && 
						(scalarChange.ScalarId != ScalarIds.SampleFileName) &&
						(scalarChange.ScalarId != ScalarIds.SamplePath))
					{
            // Record all of the changes for now...
            AddResultsLogScalarChanged(resultsDoc, scalarChange.ScalarId, backupSample);
					}
				}
			}
		}

	    private class ScalarStringCache
	    {
	        public Guid ScalarId { get; set; }
            public DateTime Time { get; set; }
            public string Text { get; set; }
            public string VariableName { get; set; }
            public IResultsDoc ResultsDoc { get; set; }
        }


    /// <summary>
    /// The results log message that we log if the user changes a sample scalar
    /// </summary>
    /// <param name="resultsDoc"></param>
    /// <param name="scalarId"></param>
    /// <param name="originalSample"></param>
    private void AddResultsLogScalarChanged(IResultsDoc resultsDoc, Guid scalarId, Sample originalSample)
		{
      bool isIgnored = false;
      // A change whose recorded delta is at most 5e-11 is treated as noise and not logged. Scalars
      // without a recorded delta are always logged.
      var z = FindScalarChange(scalarId);
      if (z!=null)
        isIgnored = !(z.Delta > 5e-11);


      if (!isIgnored)
      {
        ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
        // Only scalars that are bound to a variable can produce a log entry.
        if (scalarDefinition != null && scalarDefinition.VariableId != Guid.Empty)
        {
            IVariableDisplay variable = VariablesManager.Instance.FindVariable(scalarDefinition.VariableId);
            if (variable != null)
            {
                string currentName = variable.GetCurrentName(resultsDoc.VariablesHandler.VariablePreferences, "{0}", null);
                //This is tricky - since "Sample name" is actually stored in the sample, and scalar manager thinks it is a Variable!!
                //I added the Id  back into the scalars.xml so scalarmanager needs to know that variable is string type
                if (scalarDefinition.StorageType == ValueStorageType.String)
                {//Variable is CurrentSampleName!
                  StringScalarChanged(resultsDoc, scalarId, currentName, originalSample);
                    return;
                }
                double last, original;
                last = ((SuperValue)base.ScalarPool[scalarId]).GetDouble();
                // The backup sample must contain the same scalar. It supplies the previous value
                // for the log text.
                original = ((SuperValue)originalSample.ScalarPool[scalarId]).GetDouble();
                string text = variable.Format(last, resultsDoc.VariablesHandler.VariablePreferences, null, false, 0, false);
                string units = variable.GetCurrentUnits(resultsDoc.VariablesHandler.VariablePreferences, null);
                
                text = String.Format("{0} {1}", text, units).Trim();
                string originalText = variable.Format(original, resultsDoc.VariablesHandler.VariablePreferences, null, false, 0, false);
                originalText = String.Format("{0} {1}", originalText, units).Trim();
                currentName = currentName ?? "";
                // On these two instrument types the log calls sample size the sample weight.
                if (scalarDefinition.VariableId == VariableConstants.ThermalSampleSize)
                {
                    if ((resultsDoc.Instrument.InstrumentType == InstrumentType.Discovery_157) || (resultsDoc.Instrument.InstrumentType == InstrumentType.TA_400_13))
                    {
                        currentName = Resources.SampleWeight;
                    }
                }
                // The new value and the original are both formatted with units.
                string logText = string.Format(Resources.ResultsLogSampleChanged, currentName, text, originalText);

                resultsDoc.AddResultsLogRecord(ResultsLogItemType.Tampering, (ushort)CalroVex.ThermalResources.NotificationNumber.ResultsLogSampleChanged, logText, string.Empty);
            }
        }
      }
		}
    /// <summary>
    /// Results log entry when someone changes a Sample Scalar Value
    /// </summary>

    private void StringScalarChanged(IResultsDoc resultsDoc, Guid scalarId,
        string variableName, Sample originalSample)
    {
      lock (this.Key)
      {
        string newString = ((SuperValue)base.ScalarPool[scalarId]).GetString();

        string seperator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ";
        // Line breaks become the culture's list separator plus a space, so multi-line text fits on
        // one log line.
        newString = newString.Replace("\r\n", seperator);

        string origString = ((SuperValue)originalSample.ScalarPool[scalarId]).GetString();


        string logText = string.Format(Resources.ResultsLogSampleChanged, variableName, newString, origString);
        resultsDoc.AddResultsLogRecord(ResultsLogItemType.Tampering, (ushort)CalroVex.ThermalResources.NotificationNumber.ResultsLogSampleChanged, logText,string.Empty, DateTime.Now);
      }
    }
		/// <summary>
		/// Make a copy of the SampleThermal
		/// </summary>
		public override object Clone()
		{
			lock(this.Key)
			{
				// A new instance runs SetDefaults before CopyFrom overwrites its state.
				SampleThermal clone = new SampleThermal();
				clone.CopyFrom(this);
				return clone;
			}
		}
		//##########################################################################
		//###										FastSerialization
		//##########################################################################
		/// <summary>
		/// Read the object following Uimitive specifications
		/// </summary>
		/// <param name="reader">BinaryReader</param>
		/// <param name="log">FastSerializationLogUtil</param>
		/// <param name="o">object extra info</param>
		/// <returns>true if it reads</returns>
		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock(this.Key)
			{
				FastSerializationReadHelper2 ReadHelper =  new FastSerializationReadHelper2(this.ObjectTypeId, Version, reader, log,this);
				byte thisVersion;
				int thisByteCount;
				// The content is read only when the helper finds this type's header. Otherwise
				// false is returned and the stream is left to the caller.
				bool foundIt = ReadHelper.PreRead(out thisVersion, out thisByteCount);
				if (foundIt)                  
				{
					FastReadContent(reader, log, thisVersion, thisByteCount, o);
					ReadHelper.PostRead();
				}
				return foundIt;
			}
		}
		/// <summary>
		/// Write the object following Pritimive specifications
		/// </summary>
		/// <param name="writer">IWriter</param>
		/// <param name="context">object extra info</param>
		/// <returns>a custom id to this object <see cref="EntityId"/></returns>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			lock(this.Key)
			{
				return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, this.ObjectTypeId, this.Version, this.FastWriteContent);
			}
		}
		/// <summary>
		/// Read helper method
		/// </summary>
		/// <param name="reader">BinaryReader</param>
		/// <param name="log">FastSerializationLogUtil</param>
		/// <param name="thisVersion">byte</param>
		/// <param name="thisByteCount">int</param>
		/// <param name="o">object</param>
		/// <returns></returns>
		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
		{
			return base.Read(reader, log, o);
		}
		/// <summary>
		/// Write helper method
		/// </summary>
		/// <param name="writer">IWriter</param>
		/// <param name="entityId">EntityId</param>
		/// <param name="context">object</param>
		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			base.Write(writer, context, entityId);
		}
		/// <summary>
		/// Unique app type id, to help to know what tyep of entitys we might have in a xval file.
		/// It works along with Version number, each pair (TypeId, VersionId) defines a function
		/// to write and another to read from a stream.
		/// </summary>
		private short ObjectTypeId
		{
			get
			{
				// This type id, together with Version, selects the reader and writer for saved
				// files. Changing either value breaks loading of files that were already saved.
				return 12368;
			}
		}
		/// <summary>
		/// Version number of this app entity type
		/// </summary>
		private byte Version
		{
			get
			{
				return 1; 
			}
		}
		public override void CopyFrom(object o)
		{
			lock(this.Key)
			{
				// A null argument goes to CheckParameter. Any exception inside the try block,
				// including a wrong source type, makes the copy return without changes.
				CheckParameter.ForNull(o, null);
				try
				{
					SampleThermal sourceObject = o as SampleThermal;
					CheckParameter.ForAsFailure(sourceObject, null);
					base.CopyFrom(sourceObject);
				}
				catch (Exception)
				{
					return;
				}
			}
		}

		private class ScalarDelta
		{
			public ScalarDelta(Guid scalarId, double delta)
			{
				ScalarId = scalarId;
				Delta = delta;
			}
			public Guid ScalarId { get; private set; }

            public double Delta {get; set;}
		}
  }
}
