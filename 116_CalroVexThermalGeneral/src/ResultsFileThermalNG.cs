/*
 * Represents a thermal results file that keeps a parsed instrument data-file description next to
 * the results and answers most thermal-file queries from it. A missing description gives fallback
 * values. Parameter lists are built by walking the header object's public fields through
 * reflection. The header text is also stored in the serialized results. On reading, the base
 * results and header are restored first. The instrument's own data file is then checked on disk:
 * if it has since closed, the new data points and log events are merged in and a later save
 * renames that file to the archive extension. The description field, the column map and the rename
 * flag are shared across these paths, and most overrides lock on Key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Immutable2;
using CalroVex.AliasService.Classes;
using CalroVex.AliasService.Interfaces;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using GraphTextPosition = CalroVex.CommonComponents.ResultsHandler.GraphTextPosition;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.ThermalGeneral.ExperimentHistory;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;
using InstrumentRange = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentRange;
using RunningState = CalroVex.CommonComponents.ResultsHandler.RunningState;
using Sample = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample;

namespace CalroVex.ThermalGeneral {
	/// <summary>
	/// Nearly every IThermalDataFile member below forwards to datafileInfo and returns a fixed
	/// fallback (-1, 0, false, null, empty string or Invalid) when it is null, so a file built
	/// without a header can still be queried.
	/// </summary>
	public class ResultsFileThermalNG: ResultsFile, IThermalDataFile, IThermalKCellResults, IExperimentSampleParameters, IExperimentProcedureParameters {

		/// <summary>
		/// Assigned directly by FastReadContent and CopyFrom, which skips the property setter, and
		/// cleared in Dispose; the RunDateTime getter covers the skipped setter by falling back to
		/// this field's start time.
		/// </summary>
		private NGDataFileInfo datafileInfo;

		public NGDataFileInfo DatafileInfo {
			get => datafileInfo;
			set
			{
				datafileInfo = value;
				// The assigned value must not be null, because its start time is read here at once
				// to set the run date.
				RunDateTime = datafileInfo.ExperimentStartTime;
			}
		}

		/// <summary>
		/// True if watching for more data from the PC connection stream
		/// </summary>
		public bool FileWatching { get; set; }

		/// <summary>
		/// Watching the disk for changes to the file
		/// </summary>
		public FileSystemWatcher NGFileWatcher { get; set; }

		/// <summary>
		/// Used when signalling the dialog that the document needs to be saved
		/// </summary>
		public bool ForceSaveFile { get; set; }
		
		/// <summary>
		/// Set by FillAdditionalDataPoints after a closed instrument file has been merged;
		/// OnSaveSuccessful reads it to decide whether to rename that file to the archive
		/// extension.
		/// </summary>
		protected bool RenameInstrumentFileAfterSave { get; set; }

		/// <summary>
		/// Maps each data-file column index to the index of the column that
		/// AddVariablesToResultsZone added to zone 0, or to -1 when the variable was already in the
		/// matrix; rebuilt on each call.
		/// </summary>
		private readonly Dictionary<int, int> columnMap = new Dictionary<int, int>();

		/// <summary>
		/// Starts with no data-file info; Clone and CloneSelectedZones use this constructor and
		/// then copy content into the new instance.
		/// </summary>
		public ResultsFileThermalNG(InstrumentType instType) {
			FileWatching = false;
			InstrumentType = instType;

			ThermalVariablesLoader.Instance.EnsureLoaded();

			System.Diagnostics.Trace.WriteLine(" ******************* New ResultsFileThermal() *******************");
			CreateDefault();
		}

		public ResultsFileThermalNG(NGDataFileInfo dfInfo) {
			FileWatching = false;

			// A local copy is passed by ref, so the instrument-type probe cannot change
			// dfInfo.HeaderSize itself.
			int headerSize = dfInfo.HeaderSize;
			InstrumentType = dfInfo.GetFileInstrumentType(ref headerSize, dfInfo.DataHeader);

			ThermalVariablesLoader.Instance.EnsureLoaded();

			// Goes through the property so the run date is set, then fills a new thermal sample
			// from the same info.
			DatafileInfo = dfInfo;
			Sample = new SampleThermal();
			SampleThermalHelper.CopyFromDataFileInfoToSample(dfInfo, Sample as SampleThermal);
		}

		public override InstrumentRange InstrumentRange => InstrumentRange.Thermal;

		public override bool IsThermalResultsFile => true;

		public event EventHandler HeaderChanged;

		public void OnHeaderChanged() {
			// Copying the delegate first means a handler removed between the null check and the
			// call cannot cause a null invocation.
			var handlerCopy = HeaderChanged;

			handlerCopy?.Invoke(this, EventArgs.Empty);
		}

		public override bool HasParametersToShow => true;

		/// <summary>
		/// Builds the list from the document's own results, which need not be this instance;
		/// returns null when the document is not IResults or nothing was found.
		/// </summary>
		public override IParameterInformationList GetListOfParameters(IAppDoc doc,
			ParameterInformationExportMode exportModes,
			HashSet<ResultsParameterSection> excludedSections = null)
		{
			if (doc is IResults resultsDoc)
			{
				var list = PopulateList(resultsDoc.Results as ResultsFileThermalNG, exportModes);
				if (list == null) return null;

				// In table mode each entry's resource id is looked up through the alias service,
				// keyed by "ng" or "unknown" from this file's IsNGFile, and the result becomes the
				// entry's Guid id.
				if ((exportModes & ParameterInformationExportMode.Table) == ParameterInformationExportMode.Table)
				{
					var instrumentType = IsNGFile ? "ng" : "unknown";
					var aliasService = (IAliasService)Factory.Resolve<IAliasService>();
					for (var i = 0; i < list.Count; i++)
					{
						var oldTableName = list[i].ResourceId;
						list.ReplaceAt(i, list[i].UpdateWith(id: (OptionalArgument<Guid>)aliasService.Get(instrumentType, oldTableName)));
					}
				}

				return list;
			}
			else return null;
		}

		/// <summary>
		/// Two passes over the header object's public fields: the first flattens procedure,
		/// preferences and configuration fields into sections, and the second lists log entries. A
		/// field whose name matches both kinds appears in both passes.
		/// </summary>
		private static IParameterInformationList PopulateList(ResultsFileThermalNG resultsFile,
			ParameterInformationExportMode exportModes)
		{
			var list = new ParameterInformationList(exportModes);

			if (resultsFile != null && resultsFile.DatafileInfo != null && resultsFile.DatafileInfo.Header != null) {

				object header = resultsFile.DatafileInfo.Header;
				Type type = header.GetType();
				FieldInfo[] fieldsInfo = type.GetFields();
				var thisFieldByResourceIdDictionary = CreateFieldByResourceIdDictionary();

				foreach (var info in fieldsInfo) {

					var name = info.Name;
					// Case-insensitive substring match, so any field whose name contains one of
					// the three words is kept.
					if (name.IndexOf("procedure", StringComparison.OrdinalIgnoreCase) == -1 && name.IndexOf("preferences", StringComparison.OrdinalIgnoreCase) == -1 && name.IndexOf("configuration", StringComparison.OrdinalIgnoreCase) == -1)
					{
						continue;
					}
					list.Add(ParameterInformation.CreateSection(FriendlyVariableName(info.Name), resourceId: info.Name));
					if (name.IndexOf("procedure", StringComparison.OrdinalIgnoreCase) != -1)
					{
						// An empty original name only raises a debug notice; the entry then falls
						// back to FullFileName.
						if (resultsFile.OriginalFileName == "") {
							MainAppNotify.NotifyNoDialogDebug("Original File Name is empty in file, just using File Name");
						}
						list.Add(ParameterInformation.CreateString(resultsFile.OriginalFileName != "" ? resultsFile.OriginalFileName : resultsFile.FullFileName, name: Resources.FileName, resourceId: "FileName", exportMode: ParameterInformationExportMode.Abstracted));
					}

					ReflectClassToNodes(info.Name, FriendlyVariableName(info.Name), resultsFile.DatafileInfo.Header, info, list, thisFieldByResourceIdDictionary);
				}
				foreach (var info in fieldsInfo) {
					if (info.Name.IndexOf("log", StringComparison.OrdinalIgnoreCase) != -1) {
						list.Add(ParameterInformation.CreateSection(FriendlyVariableName(info.Name), resourceId: info.Name));
						var subObj = info.GetValue(resultsFile.DatafileInfo.Header);
						if (subObj != null) {
							Type subType = subObj.GetType();
							foreach (FieldInfo fieldInfo in subType.GetFields()) {
								// Only the items of a log are listed; its selections are ignored,
								// and the inner loop stops at the first multiSelectEnabled field.
								if (fieldInfo.Name == "multiSelectEnabled") {
									MethodInfo method2 = subType.GetMethod("get_items");
									if (null != method2) {
										var logs = (string[])method2.Invoke(subObj, null);
										var i = 0;
										foreach (string exp in logs) {
											// Entries are numbered from 1: the third item gets the
											// friendly log name followed by Resources.Entry_Number
											// and "3", and the same suffix is added to the raw
											// field name for its resource id.
											list.Add(ParameterInformation.CreateString(exp, name: FriendlyVariableName(info.Name) + Resources.Entry_Number + (i + 1).ToString(CultureInfo.InvariantCulture), resourceId: info.Name + Resources.Entry_Number + (i + 1).ToString(CultureInfo.InvariantCulture), exportMode: ParameterInformationExportMode.Abstracted));
											i += 1;
										}
									}
									break;
								}
							}
						}
					}
				}
			}
		// An empty list is reported as null, which GetListOfParameters passes on unchanged.
		return  list.Count > 0 ? list : null;
		}

		#region DataHeaderReflect
		/// <summary>
		/// Uses the resource string whose key equals the variable name, and keeps the raw name when
		/// that resource is missing or blank.
		/// </summary>
		private static string FriendlyVariableName(string variableName)
		{			
			var friendlyVariableName = variableName;
			var tmp = Resources.ResourceManager.GetString(variableName);
			if (!string.IsNullOrWhiteSpace(tmp))
				friendlyVariableName = tmp;
			return friendlyVariableName;
		}

		/// <summary>
		/// Builds one text of the form "label = value [units] = resourceId" in valueText and, at
		/// the end, splits it on '=' to add a single string entry. Container objects only recurse
		/// into their fields and leave valueText without '=', so they add no entry of their own.
		/// </summary>
		private static void ReflectClassToNodes(string key, string valueText, object objectToReflect, FieldInfo info, IParameterInformationList list, IImmutableDictionary<string, IField<string>> fieldByResourceId, object subObject = null , string prefix = "")
		{
			// Top-level and field calls read the value through info; enumerable elements are
			// passed in directly with a null info.
			if( subObject == null )
				subObject = info.GetValue(objectToReflect);
			// A null value gives the text "null" for both value and resource id.
			if (subObject == null)
			{
				valueText += " = null = null";
			}
			else
			{
				Type subType = subObject.GetType();
				if (subType.Name == "multiSelectEnabled") return;

				FieldInfo[] fieldsInfo = subType.GetFields();
				// An object is treated as a leaf value when its type has no public fields, or when
				// the parent object's ToString is blank.
				if (fieldsInfo.Length == 0 || String.IsNullOrWhiteSpace(objectToReflect.ToString()))
				{
					if (null != subType.GetMethod("get_value"))
					{
						MethodInfo method1 = subType.GetMethod("get_value");
						MethodInfo method2 = subType.GetMethod("get_units");
						if (null != method1 && null != method2) {
							object val = method1.Invoke(subObject, null);
							if (val != null) {
								object units = method2.Invoke(subObject, null);
								// Booleans whose units read "A:B" are shown as A when true and B
								// when false; units with no ':' leave the value text unchanged.
								if (val is bool && units != null && !String.IsNullOrEmpty(units.ToString()))
								{
									//boolean OFF:ON 
									string[] vals = units.ToString().Split(':');
									if (vals.Length > 1)
										valueText = valueText + " = " + (((bool)val) ? vals[0] : vals[1]);
								}
								else
								{
									// The value's ToString has the "Common.Procedure.State."
									// prefix removed, and the units follow after a space.
									valueText = valueText + " = " + val.ToString().Replace("Common.Procedure.State.", "");
									if (units != null)
										valueText = valueText + " " + (units != null ? units.ToString() : null);
								}
							}

						}
						// Appending the key makes it the third '='-separated part, which becomes
						// the resource id below.
						valueText = valueText + " = " + key;
					}
					else if (subObject is System.Collections.IEnumerable)
					{
						// String elements are joined with ", " and the trailing separator is
						// trimmed; any other element is reflected on its own, with no label or
						// key.
						string text = "";
						foreach (var aObject in (subObject as System.Collections.IEnumerable))
						{
							if (aObject is string)
							{
								text += aObject + ", ";
							}
							else
							{
								ReflectClassToNodes("", "", aObject, null, list, fieldByResourceId, aObject);
							}
						}

						// to crop los of assembly version & co
						if (text.Length > 3)
							text = text.Substring(0, text.Length - 2);
						valueText = valueText + " =  " + text;
					}
					else
					{
						valueText = valueText + " = " + (subObject != null ? subObject.ToString() : null);
					}
				}
				else	// iterate the container members
				{
					// Container case: each public field is either skipped by name, handled as a
					// selection, or reflected in a nested call.
					foreach (var aInfo in subType.GetFields())
					{
						// These fields are skipped by name and produce no entries.
						if (aInfo.Name == "keyChain" || aInfo.Name == "GuidTree" || aInfo.Name == "instOffline" || aInfo.Name == "variableNames" || aInfo.Name == "Layout" ||
							aInfo.Name == "Segments" || aInfo.Name == "TestState" || aInfo.Name == "PreTest" || aInfo.Name == "PostTest" || aInfo.Name == "Test" || aInfo.Name == "_testType" ||
							aInfo.Name 		== "InstrumentNetMask" || aInfo.Name == "InstrumentGateWay" || aInfo.Name == "DHCPSetting" ||
							aInfo.Name == "ReferencePanFactor" || aInfo.Name == "AdjustedReferencePanFactor" ||
							aInfo.Name == "SamplePanFactor" || aInfo.Name == "AdjustedSamplePanFactor" ||
							aInfo.Name == "EC_N2_Temp1" || aInfo.Name == "EC_N2_EC1" || aInfo.Name == "EC_N2_Temp2" || aInfo.Name == "EC_N2_EC2" ||
							aInfo.Name == "EC_He_Temp1" || aInfo.Name == "EC_He_EC1" || aInfo.Name == "EC_He_Temp2" || aInfo.Name == "EC_He_EC2" ||
							aInfo.Name == "R" || aInfo.Name == "AR" || aInfo.Name == "S" || aInfo.Name == "AS" ||
							aInfo.Name == "ENTl" || aInfo.Name == "ENCl" || aInfo.Name == "ENTh" || aInfo.Name == "ENCh" ||
							aInfo.Name == "EHTl" || aInfo.Name == "EHCl" || aInfo.Name == "EHTh" || aInfo.Name == "EHCh"
							)
							continue;

						// Shows the first selected item, cut to the text after its last '.', so
						// "A.B.C" gives "C". No further fields of this object are visited after
						// this.
						if (aInfo.Name == "multiSelectEnabled")
						{
							MethodInfo method1 = subType.GetMethod("get_selections");
							MethodInfo method2 = subType.GetMethod("get_items");
							if (null != method1 && null != method2) {
								var selections = (int[])method1.Invoke(subObject, null);
								var items = (string[])method2.Invoke(subObject, null);
								if (selections != null && selections.Length != 0 && items != null && items.Length > selections[0])
								{

									valueText = valueText + " = " + (items[selections[0]].Contains(".") ? items[selections[0]].Substring(items[selections[0]].LastIndexOf('.') + 1) : items[selections[0]]);
									valueText = valueText + " = " + key;
								}
							}
							break;
						}
						else if (aInfo.Name == "Empty")
						{
							// Hitting a field named Empty ends this object at once without adding
							// an entry; fields visited before it have already been processed.
							return;
						}


						// The prefix applies only to the direct children of the four special
						// containers below, because nested calls made from there pass the default
						// empty prefix.
						string fieldName = prefix + aInfo.Name;
						string friendlyName = FriendlyVariableName(fieldName);

						// These four containers are reflected without the field map and with short
						// prefixes, so their children get prefixed resource ids and no linked
						// IField.
						if (aInfo.Name == "SampleInfo")				// don't recurse sub-containers to watch out for Empty infinite recursion
							ReflectClassToNodes(fieldName, friendlyName, subObject, aInfo, list, null, prefix: "S");
						else if (aInfo.Name == "TestInfo")
							ReflectClassToNodes(fieldName, friendlyName, subObject, aInfo, list, null, prefix: "T");
						else if (aInfo.Name == "PostTestParams")
							ReflectClassToNodes(fieldName, friendlyName, subObject, aInfo, list, null, prefix: "TT");
						else if (aInfo.Name == "PreTestParams")
							ReflectClassToNodes(fieldName, friendlyName, subObject, aInfo, list, null, prefix: "ET");
						else if (aInfo.Name == "FilePath") {
							continue;
						}
						else
							ReflectClassToNodes(fieldName, friendlyName, subObject, aInfo, list, fieldByResourceId);
					}
				}
			}


			// Example: label "Rate", value 10 and units "°C/min" with key "Rate" give "Rate = 10
			// °C/min = Rate", which becomes value "10 °C/min", name "Rate" and resource id "Rate".
			var parts = valueText.Split('=');
			if (parts.Length > 1)
			{
				//vZero Factors should be added in this list: no because: EHSens temp separatley set
				if(parts[0].IndexOf("referencepaninfo", StringComparison.OrdinalIgnoreCase) == - 1)
				{
					// With only two parts, the key itself is used as the resource id.
					string rId = parts.Length > 2 ? parts[2].Trim() : key;
					list.Add(ParameterInformation.CreateString(parts[1].Trim(), fieldByResourceId?.Get(rId, null), parts[0].Trim(),
						resourceId: rId));
				}
			}
		}

		/// <summary>
		/// Links ten header resource ids to instrument configuration fields; any other id gets no
		/// field from the Get calls above.
		/// </summary>
		private static IImmutableDictionary<string, IField<string>> CreateFieldByResourceIdDictionary() =>
			ImmutableDictionary<string, IField<string>>.Create(
				"InstrumentType", InstrumentConfiguration.Type,
				"InstrumentSerialNumber", InstrumentConfiguration.SerialNumber,
				"InstrumentIpAddress", InstrumentConfiguration.IPAddress,
				"InstrumentName", InstrumentConfiguration.Name,
				"Gas1Type", InstrumentConfiguration.Gas1Type,
				"Gas2Type", InstrumentConfiguration.Gas2Type,
				"Gas3Type", InstrumentConfiguration.Gas3Type,
				"Gas4Type", InstrumentConfiguration.Gas4Type,
				"GasSelector", InstrumentConfiguration.SelectedGas,
				"SelectHeatFlow", InstrumentConfiguration.SelectedHeatFlow
			);

		#endregion DataHeaderReflect

		/// <summary>
		/// Only takes the lock; both the type-only constructor and SetDefaults call it.
		/// </summary>
		public void CreateDefault() {
			lock (Key) {

			}
		}

		public override void SetDefaults() {
			lock (Key) {
				base.SetDefaults();

				CreateDefault();
			}
		}

		public override Sample GetDefaultSample() {
			return new SampleThermal();
		}

		/// <summary>
		/// Returns true for every zone once the null check has run.
		/// </summary>
		public override bool ShouldAddView(IResultsZone zone) {
			lock (Key) {

				CheckParameter.ForNull(zone, null);

				return true;
			}
		}

		public override bool ShouldAddExperimentView() {
         // True only when data-file info with header text is present, since DataHeader is null
         // without info.
         return DataHeader != null;
		}

		/// <summary>
		/// Accepts only the one thermal sample object id and throws for any other; the data is read
		/// into a fresh SampleThermal.
		/// </summary>
		protected override Sample LoadSample(short objectTypeId, BinaryReader reader,
			IFastSerializationLog log, object o) {

			if (objectTypeId != 12368)
				throw new ArgumentOutOfRangeException(nameof(objectTypeId), objectTypeId, Resources.WrongSampleObjectId);

			Sample newSample = GetDefaultSample();
			newSample.Read(reader, log, o);

			return newSample;
		}

		/// <summary>
		/// Copies from the data-file info into the sample; ReloadSample copies in the opposite
		/// direction.
		/// </summary>
		public void UpdateSample()
		{
			if (Sample is SampleThermal sample)
			{
				SampleThermalHelper.CopyFromDataFileInfoToSample(DatafileInfo, sample);
			}
		}

		/// <summary>
		/// After the base reload, the sample's values are written back into the data-file info.
		/// </summary>
		public override void ReloadSample()
		{
			base.ReloadSample();

			if (Sample is SampleThermal sample)
			{
				SampleThermalHelper.CopyFromSampleIntoDataFileInfo(DatafileInfo, sample);
			}
		}

		/// <summary>
		/// Only the exotherm direction is carried over from the backup sample after a reload.
		/// </summary>
		public override void CompleteReloadData()
		{
			if (Sample is SampleThermal thermalSample)
			{
				if (BackupSample is SampleThermal thermalBackupSample)
				{
					thermalSample.IsExothermDown = thermalBackupSample.IsExothermDown;
				}
			}
		}

		/// <summary>
		/// Deep comparing method
		/// Call to check whether the matrix is consistent
		/// </summary>
		public override void MakeDataConsistent(ResultsMatrix matrix)
		{
			// When the current and backup samples disagree on exotherm direction, the matrix is
			// toggled once to match; matching or missing samples leave it unchanged.
			if (Sample is SampleThermal sample)
			{
				if (sample.ContainsExothermDown)
				{
					if (BackupSample is SampleThermal backupSample)
					{
						if (backupSample.IsExothermDown != sample.IsExothermDown)
						{ //We have to fix the matrix!
							ResultsMatrixCalculatorThermal.ToggleExotherm(matrix);
						}
					}
				}
			}
		}
		


		/// <summary>
		/// The info is dropped before base disposal; afterwards every forwarding member returns its
		/// fallback.
		/// </summary>
		protected override void Dispose(bool isDisposing) {
			datafileInfo = null;
			base.Dispose(isDisposing);
		}

		/// <summary>
		/// Four legend ids are answered from the data-file info as generic strings; without info
		/// they return a scalar with no value set, and all other ids go to the base.
		/// </summary>
		public override Scalar GetGraphTextItem(Guid scalarId) {
			Scalar item;
			if (scalarId == ScalarIds.GraphLegendRunDate) {
				item = new Scalar(ScalarIds.GenericString);
				if (datafileInfo != null) {
					// The start time is formatted with the invariant culture, so the legend text
					// does not depend on the user's locale.
					item.SetValue(datafileInfo.ExperimentStartTime.ToString(CultureInfo.InvariantCulture));
				}
			} else if (scalarId == ScalarIds.GraphLegendMethodName) {
				item = new Scalar(ScalarIds.GenericString);
				if (datafileInfo != null) {
					item.SetValue(datafileInfo.MethodName);
				}
			} else if (scalarId == ScalarIds.GraphLegendInstrumentName) {
				item = new Scalar(ScalarIds.GenericString);
				if (datafileInfo != null) {
					item.SetValue(datafileInfo.InstrumentTypeString);
				}
			} else if (scalarId == ScalarIds.GraphLegendInstrumentId) {
				item = new Scalar(ScalarIds.GenericString);
				if (datafileInfo != null) {
					item.SetValue(datafileInfo.InstrumentSerialNo);
				}
			} else {
				item = base.GetGraphTextItem(scalarId);
			}
			return item;
		}
		public override string InstrumentTypeName {
			get {
				if (datafileInfo != null) {
					return datafileInfo.InstrumentTypeString;
				} else
					return base.InstrumentTypeName;
			}
		}

		/// <summary>
		/// The base value wins unless it is still DateTime.MinValue, in which case the experiment
		/// start time is used.
		/// </summary>
		public override DateTime RunDateTime {
			get {
				var ret = base.RunDateTime;
				if (ret == DateTime.MinValue && datafileInfo != null) {
					ret = datafileInfo.ExperimentStartTime;
				}
				return ret;
			}
		}

		public override string InstrumentName {
			get {
				var ret = base.InstrumentName;
				if (!string.IsNullOrEmpty(ret ) && ret.StartsWith("TODO")) {
					ret = string.Empty;
				}
				if (string.IsNullOrEmpty(ret) && datafileInfo != null) {
					// The name comes from the InstrumentName field of the preferences as a string
					// set; the result is stored through the setter so later reads use the base
					// value.
					var tas = iiAccessor.GetObjectField("InstrumentName", datafileInfo.Preferences) as TAStringSet;
					ret = tas != null ? tas.ValueText : string.Empty;
					InstrumentName = ret;
				}
				return ret;
			}

			set => base.InstrumentName = value;
		}

		/// <summary>
		/// Caches the serial number from the info the first time the base value is empty; a null
		/// serial is stored as an empty string.
		/// </summary>
		public override string InstrumentSerialNumber {
			get {
				var ret = base.InstrumentSerialNumber;
				if (string.IsNullOrEmpty(ret) && datafileInfo != null) {
					ret = datafileInfo.InstrumentSerialNo ?? string.Empty;
					InstrumentSerialNumber = ret;
				}
				return ret;
			}

			set => base.InstrumentSerialNumber = value;
		}
		
		
		/// <summary>
		/// Runs after a save, only once a merge has set the rename flag. Renames the instrument
		/// data file to the archive extension when the header says CLOSED, the file exists, a fresh
		/// read reports it closed, and it does not already have that extension.
		/// </summary>
		public override void OnSaveSuccessful() {
			if (RenameInstrumentFileAfterSave && DatafileInfo != null) {
				var fileState = iiAccessor.GetObjectField("FileState", DatafileInfo.Header) as string;

				if (string.IsNullOrEmpty(fileState) || fileState != "CLOSED")
					return;	// Only if finished
				
				var fileName = ProcedureHistoryAccessor.GetInstDataFileName(DatafileInfo);

				if (File.Exists(fileName)) {
					var currentInfo = new NGDataFileInfo(fileName, true);
					if (currentInfo.IsClosed && Path.GetExtension(fileName) != ProcedureHistoryAccessor.ArchiveFileExtension) {
						var newExtName = Path.ChangeExtension(fileName, ProcedureHistoryAccessor.ArchiveFileExtension);
						try {
							// An IOException is ignored without a notice; any other exception is
							// reported with the old name, the new name and the message.
							File.Move(fileName, newExtName);
						} catch (IOException) {
							// happens extremely rarely
						} catch (Exception e) {
							MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1062,
								string.Format(Resources.ResultsFileThermalNG_OnSaveSuccessful_,
									fileName, newExtName, e.Message), e);
						}
					}
				}
			}
		}
		
		#region Running State

		/// <summary>
		/// With info present the state is only Running or Paused, depending on whether the file is
		/// active; other states come only from the base.
		/// </summary>
		public override RunningState InferredRunningState {
			get {
				if (datafileInfo != null) {
					if(datafileInfo.IsFileActive)
						return RunningState.Running;
					return RunningState.Paused;
				}

				return base.InferredRunningState;
			}
		}
		#endregion Running State

		#region Calculator

		public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix) {
			lock (Key) {

				CheckParameter.ForNull(matrix, null);

				return new ResultsMatrixCalculatorThermalNG(matrix);
			}
		}

		#endregion Calculator

		#region Read/Write

		/// <summary>
		/// Base results and header are read through FastReadContent only when PreRead accepts the
		/// version and byte count. The disk file is checked afterwards in any case, with saving
		/// enabled.
		/// </summary>
		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o) {
			lock (Key) {

				FastSerializationReadHelper2 fastSerializationReadHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
        
				byte thisVersion;
				int thisByteCount;
				bool ret = fastSerializationReadHelper.PreRead(out thisVersion, out thisByteCount);
				if (ret) {
					ret = FastReadContent(reader, log, thisVersion, thisByteCount,  o);
					fastSerializationReadHelper.PostRead();
				}

				// A new loader is made for each read; FillAdditionalDataPoints returns at once
				// when no header was restored.
				var loader = new ResultsFileLoaderThermalNG();
				FillAdditionalDataPoints(loader, this, true);
				
				return ret;
			}
		}

		/// <summary>
		/// Merges data written by the instrument since this results file was saved. It runs only
		/// for a header whose state is set and not CLOSED, whose load did not fail, and whose
		/// serial matches the connected instrument. When the disk copy has closed, it appends the
		/// new points and log events and sets the rename flag; it can then save the file or ask for
		/// a save.
		/// </summary>
		public static void FillAdditionalDataPoints(ResultsFileLoaderThermalNG loader, ResultsFileThermalNG resultsFile, bool doSaveIfClosed)
		{
			
			if (resultsFile.DatafileInfo != null && resultsFile.DatafileInfo.Header != null) {
				var fileState = iiAccessor.GetObjectField("FileState", resultsFile.DatafileInfo.Header) as string;

				// Files already saved as CLOSED, files with no state, and files whose load failed
				// are left untouched.
				if (string.IsNullOrEmpty(fileState) || (fileState == "CLOSED" || resultsFile.DatafileInfo.LoadFailed))
					return;

				// Leaves the file alone unless an instrument is available and both serial numbers
				// are non-empty and equal, ignoring case.
				var inst = iiAccessor.GetInstAccessor(null);
				// Tests the serial number
				if (!(inst != null && !string.IsNullOrEmpty(inst.Startup.InstSerial) &&
				    !string.IsNullOrEmpty(resultsFile.DatafileInfo.InstrumentSerialNo)) ||
				    string.Compare(inst.Startup.InstSerial, resultsFile.DatafileInfo.InstrumentSerialNo,
					    StringComparison.OrdinalIgnoreCase) != 0) {
					return;		// Ignore the other instrument !!!!
				}

				var fileName = ProcedureHistoryAccessor.GetInstDataFileName(resultsFile.DatafileInfo);

				if (File.Exists(fileName)) {
					

					var currentInfo = new NGDataFileInfo(fileName, true);
					// The file name is refreshed from disk whether or not the file has closed.
					resultsFile.datafileInfo.DataFileName = currentInfo.DataFileName;	// Either way
					if (currentInfo.IsClosed) {
						if (loader.resultsFile == null)
							loader.resultsFile = resultsFile;
                      
               			// An unknown point count (-1) is replaced by the number of points already
               			// held in the zones.
               			if (resultsFile.NumOfDataPoints == -1)
							resultsFile.datafileInfo.NumOfDataPoints = GetThermalPointCount(resultsFile);
						
						// Version "1.0" files are compared in bytes. For example, with no ignored
						// points, zones of 100 and 50 points with 5 columns hold 3000 bytes; if
						// 3200 data bytes now follow BinaryDataPosition, reading starts at
						// BinaryDataPosition + 3000.
						if (resultsFile.datafileInfo.Version == "1.0")
						{
							/*TRIOS version issue check only*/
							var fileSize = resultsFile.TRIOSDataSizeV1;
							var dataLength = currentInfo.DataFileLength - currentInfo.BinaryDataPosition;
							if (dataLength > fileSize)
							{
								try {
									// ReadWrite sharing lets the file be opened while another
									// process may still hold it open for writing.
									using (var fileStreamNew = new FileStream(
										currentInfo.DataFileName,
										FileMode.Open, 
										FileAccess.Read,
										FileShare.ReadWrite
									)) //Use fileStream to set FileShare readwrite
									using (var binReaderClosed = new BinaryReader(fileStreamNew)) {
									resultsFile.DatafileInfo.HeaderSize = currentInfo.HeaderSize;
									resultsFile.DatafileInfo.BinaryDataPosition = currentInfo.BinaryDataPosition;
									// Header size and data position are copied from the fresh info
									// first, so the seek and the V1 reader use the current layout.
									binReaderClosed.BaseStream.Position = currentInfo.BinaryDataPosition + fileSize;
									loader.ReadNGDataExV1(binReaderClosed, resultsFile);
									binReaderClosed.Close();
									fileStreamNew.Close();
									}
									resultsFile.datafileInfo.FileUpdated = true;
								} catch (Exception e) {
									MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1063,
										string.Format(Resources.ResultsFileThermalNG_FillAdditionalDataPoints_Failed_to_stream_ResultsFileLoaderThermalNG_file_in_file__0___Error__1_, currentInfo.DataFileName, e.Message), e);
									return;
								}
							}
						}
						else
						{
							// Later versions are compared in points, each 4 bytes per column. For
							// example, 8000 data bytes and 5 columns give 400 points; with 350
							// held, the difference of 50 is read.
							var newLength = (int)(currentInfo.DataFileLength - currentInfo.BinaryDataPosition) / currentInfo.NumOfColumns / 4;
							var nPoints = GetThermalPointCount(resultsFile);
							if (newLength > nPoints)
							{
								var diff = newLength - nPoints;
								try {
									using (var fileStreamNew = new FileStream(currentInfo.DataFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) //Use fileStream to set FileShare readwrite
									using (var binReaderClosed = new BinaryReader(fileStreamNew)) {
									// Seeks past the points already held: 350 points × 5 columns ×
									// 4 bytes = 7000 bytes after the data start.
									binReaderClosed.BaseStream.Position = currentInfo.BinaryDataPosition + nPoints * currentInfo.NumOfColumns * 4;
									// The reader's return value becomes the new total point count.
									resultsFile.DatafileInfo.NumOfDataPoints = loader.ReadNGDataEx(binReaderClosed, resultsFile.DatafileInfo, resultsFile.NumOfDataPoints, diff, true);
									binReaderClosed.Close();
									fileStreamNew.Close();
									}
								} catch (Exception e) {
									MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1064,
										string.Format(Resources.ResultsFileThermalNG_FillAdditionalDataPoints_Failed_to_stream_ResultsFileLoaderThermalNG_file_in_file__0___Error__1_, currentInfo.DataFileName, e.Message), e);
									return;
								}

								resultsFile.datafileInfo.FileUpdated = true;
							}

						}

						// Header details are refreshed from the disk copy, and listeners are told
						// through HeaderChanged.
						resultsFile.datafileInfo.Update(currentInfo);
						var tmp = resultsFile;
						tmp?.OnHeaderChanged();

						//adding an empty Events matrix in the Loader doesn't solo survive in CompleteReload
						for (var i = 0; i < resultsFile.Count; i++) {     // No events matrix
							if (((IHasInstrumentEvents) resultsFile[i]).InstrumentEvents== null) {
								((IHasInstrumentEvents)resultsFile[i]).InstrumentEvents = new ResultsMatrix();
								var eventMatrix = ((IHasInstrumentEvents)resultsFile[i]).InstrumentEvents;
								eventMatrix.AddVariable(VariableConstants.TimeSeconds);
								eventMatrix.AddVariable(VariableConstants.EventId, ResultsFileConstants.ResultsMatrixColumnStorageType);
								eventMatrix.AddVariable(VariableConstants.EventDescription, ResultsFileConstants.ResultsMatrixColumnStorageType);
							}
						}

						using (Transaction.On(resultsFile))	// No more changed events 
						{
							var log = currentInfo.ExperimentLog;

							/*
							* Addinng Events to Graph
							*/
							DateTime startTime = DateTime.MinValue;
							// Each log line is expected as "time; description; id". Lines with any
							// other number of ';' parts are skipped. Times are made relative to
							// the first log line whose time parses.
							for (int i = 0; i < log.Length; i++)
							{
								var logDetails = log[i].Split(';');
								if (logDetails.Length == 3)
								{
									DateTime eventTime;
									bool parsed = DateTime.TryParse(logDetails[0].Trim(), out eventTime);
									if (!parsed)
										continue;

									if (startTime == DateTime.MinValue)
										startTime = eventTime;
									//So Data file Info logs id offset with Header_start_time == Header_start_time, for each Zone, need to Binary select the zone that this time should be in
									int zoneId = -1;
									for (var j = 0; j < resultsFile.Count; j++)
									{
										if (resultsFile[j].Matrix.PointCount > 0)
										{
											var zoneEndTime = resultsFile[j].Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds,
												resultsFile[j].Matrix.PointCount - 1);
											if ((eventTime - startTime).TotalSeconds <= zoneEndTime)
											{
												zoneId = j;
												break;
											}
										}
									}
									if (zoneId < 0)
									{
										zoneId = resultsFile.Count - 1;
									}
									// Only false when there are no zones, in which case the event
									// is dropped.
									if (zoneId >= 0)
									{
										int newPointIndex =
											resultsFile[zoneId].InstrumentEvents.PointCount;
										resultsFile[zoneId].InstrumentEvents.AddPoint();
										resultsFile[zoneId].InstrumentEvents.SetValue(VariableConstants.TimeSeconds, newPointIndex,
											(eventTime - startTime).TotalSeconds, FromExperiment.No);
										resultsFile[zoneId].InstrumentEvents.SetValue(VariableConstants.EventDescription, newPointIndex,
											logDetails[1].Trim(), FromExperiment.No);
										resultsFile[zoneId].InstrumentEvents.SetValue(VariableConstants.EventId, newPointIndex,
											logDetails[2].Trim(), FromExperiment.No);
									}
								}
							}
						}
						// Lets the next successful save rename the instrument file to the archive
						// extension.
						resultsFile.RenameInstrumentFileAfterSave = true;
					}

					// When the stored state is not CLOSED but the disk copy has closed, the stored
					// info is reloaded from the disk copy's header text.
					if (resultsFile.datafileInfo.FileState != "CLOSED" && currentInfo.IsClosed) {
						resultsFile.datafileInfo.LoadDataFile(currentInfo.DataHeader);
                  		resultsFile.datafileInfo.FileUpdated = true;
					}

					// Saves right away when the file belongs to a document; otherwise it only
					// flags the save so the dialog can do it later.
					if (currentInfo.IsClosed & doSaveIfClosed)
					{
						if (resultsFile.Doc != null)
						{
							iiAccessor.SaveResultsFile(resultsFile);
						}
						else
						{
							resultsFile.ForceSaveFile = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Example: 5 ignored points plus zones of 100 and 50 points give 155, the point count used
		/// to find where new data starts.
		/// </summary>
		public static int GetThermalPointCount(ResultsFileThermalNG resultsFile)
		{
			var n = resultsFile.ScalarPool[ThermalScalarIds.IgnoredDataPoints].GetInt();

			for (var i = 0; i < resultsFile.Count; i++)
			{
				n += resultsFile[i].Matrix.PointCount ;
			}
			return n;
		}

		/// <summary>
		/// Byte count of the points already held, at NumOfColumns 4-byte floats per point; needs
		/// datafileInfo set whenever there are zones.
		/// </summary>
		public int TRIOSDataSizeV1 {
			get
			{
				// Not include column count as already in DatafileInfo.NumOfColumns TRIOS v1
				var n = ScalarPool[ThermalScalarIds.IgnoredDataPoints].GetInt();

				for (int i = 0; i < Count; i++)
				{
					n += this[i].Matrix.PointCount * datafileInfo.NumOfColumns * 4; //Float 4bytes data
				}

				return n;

			}
		}
		
		/// <summary>
		/// Writes this object's type id and version, with FastWriteContent supplying the content.
		/// </summary>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default, Keyword elementKeyword = default) {
			lock (Key) {
				return Functions.WriteObject(writer, context, entityIdToUse,
					ObjectTypeId, Version, FastWriteContent);
			}
		}

		/// <summary>
		/// The read order (base content, header flag, Int32 byte length, UTF-8 header bytes)
		/// mirrors what FastWriteContent writes in legacy format; the old info is always discarded
		/// first.
		/// </summary>
		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount,
			object o) {
			bool ret = base.Read(reader, log, o);

			datafileInfo = null;

			bool hasHeader = reader.ReadBoolean();
			if (hasHeader ) {
				
				int numBytes = reader.ReadInt32();
				// Rejects a negative length, and on seekable streams a length larger than the
				// bytes left, before the buffer is allocated.
				if (numBytes < 0 || (reader.BaseStream.CanSeek && numBytes > reader.BaseStream.Length - reader.BaseStream.Position))
					throw new InvalidDataException("The data header size is out of range.");
            	byte[] dataHeaderBytes = new byte[numBytes];

				reader.Read(dataHeaderBytes, 0, dataHeaderBytes.Length);

				var dataHeader = Encoding.UTF8.GetString(dataHeaderBytes);
				datafileInfo = new NGDataFileInfo(dataHeader, this);
				// For a closed file the sample's stored values are copied over the header-derived
				// info, so sample edits saved with the results take precedence.
				if (datafileInfo.IsClosed)
				{
					if (Sample is SampleThermal sample)
					{
						SampleThermalHelper.CopyFromSampleIntoDataFileInfo(DatafileInfo, sample);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Writes base content, then a header flag. In legacy format this is followed by the UTF-8
		/// byte length and the bytes; the header string is also written as a DataHeader field for
		/// all other target formats.
		/// </summary>
		private void FastWriteContent(IWriter writer, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId entityId, object context) {
			base.Write(writer, context, entityId);

			
			// A null info or empty header text writes false and nothing more, so reading leaves
			// the info null.
			var hasHeader = datafileInfo != null && !string.IsNullOrEmpty(datafileInfo.DataHeader);
			writer.WriteLegacyFormatOnly( hasHeader );
			if (hasHeader ) {
				var dataHeader = datafileInfo.DataHeader;
				var currentFlags = writer.CurrentTargetFormatFlags;
				if ((currentFlags & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat)
				{
					var dataHeaderBytes = System.Text.Encoding.UTF8.GetBytes(dataHeader);
					writer.WriteLegacyFormatOnly(dataHeaderBytes.Length);
					writer.WriteLegacyFormatOnly(dataHeaderBytes);
				}
				// Clearing the legacy flag keeps the string field out of the legacy stream, which
				// already holds the raw bytes.
				var withoutLegacyFlag = currentFlags & ~TargetFormatFlags.LegacyFormat;
				using (writer.BeginTargetFormatRestrictionScope(withoutLegacyFlag))
				{
					writer.WriteField(entityId, Fields.DataHeader, dataHeader); //all formats input as string
				}
			}
		}
		
		/// <summary>
		/// Passed to both Write and the read helper, so a stored object is only accepted when both
		/// values match.
		/// </summary>
		private short ObjectTypeId => 12289 ;
		private byte Version => 1;

		#endregion Read/Write

		#region Clone/Copy

		/// <summary>
		/// The copy gets the same instrument type and then rebuilds its own info from the source's
		/// header text through CopyFrom.
		/// </summary>
		public override object Clone() {
			lock (Key) {
				IResultsFile newObj = new ResultsFileThermalNG(InstrumentType);
				newObj.CopyFrom(this);
				return newObj;
			}
		}

		public override object CloneSelectedZones(List<int> zoneIndices) {
			lock (Key) {
				var newObj = new ResultsFileThermalNG(InstrumentType);
				newObj.CopyFromSelectedZones(this, zoneIndices);
				return newObj;
			}
		}

		public override void CopyFrom(object o) {
			lock (Key) {
				CheckParameter.ForNull(o, null);

				ResultsFileThermalNG datafile = o as ResultsFileThermalNG;
				CheckParameter.ForAsFailure(datafile, null);

				base.CopyFrom(o);

				// The info is rebuilt from the header string rather than shared; if the source has
				// no header, this instance keeps whatever info it already had.
				if (datafile != null && !string.IsNullOrEmpty(datafile.DataHeader)) {
					datafileInfo = new NGDataFileInfo(datafile.DataHeader, datafile);
				}
			}
		}

		#endregion Clone/Copy 

		#region IThermalDataFile Members


		public long AnalysisBlockPosition
		{
			get
			{
				if (datafileInfo == null) return -1;
				return datafileInfo.AnalysisBlockPosition;
			}
		}

		public long BinaryDataPosition
		{
			get
			{
				if (datafileInfo == null) return -1;
				return datafileInfo.BinaryDataPosition;
			}
		}

		public long DataFileLength
		{
			get
			{
				if (datafileInfo == null) return 0;
				return datafileInfo.DataFileLength;
			}
		}

		public string DataFileName
		{
			get
			{
				if (datafileInfo == null) return null;
				return datafileInfo.DataFileName;
			}
		}

		public string DataHeader
		{
			get
			{
				if (datafileInfo == null) return null;
				return datafileInfo.DataHeader;
			}
			set
			{
				if (datafileInfo != null)
					datafileInfo.DataHeader = value;
			}
		}

		public bool HasMethodLog
		{
			get
			{
				if (datafileInfo == null) return false;
				return datafileInfo.HasMethodLog;
			}
		}

		public bool HasSavedAnalysis
		{
			get
			{
				if (datafileInfo == null) return false;
				return datafileInfo.HasSavedAnalysis;
			}
		}

		public InstrumentType InstType
		{
			get
			{
				if (datafileInfo == null) return InstrumentType.Invalid;
				return datafileInfo.InstType;
			}
		}

		/// <summary>
		/// Unlike the other flags, a missing info makes the file count as a blank sample.
		/// </summary>
		public bool IsBlankSample
		{
			get
			{
				if (datafileInfo == null) return true;
				return datafileInfo.IsBlankSample;
			}
		}

		public bool IsFileActive
		{
			get
			{
				if (datafileInfo == null) return false;
				return datafileInfo.IsFileActive;
			}
		}

		public bool IsNGFile
		{
			get
			{
				if (datafileInfo == null) return false;
				return datafileInfo.IsNGFile;
			}
		}

		public bool IsQSFile
		{
			get
			{
				if (datafileInfo == null) return false;
				return datafileInfo.IsQSFile;
			}
		}
		public bool IsThermalFile
		{
			get
			{
				if (datafileInfo == null) return false;
				return datafileInfo.IsThermalFile;
			}
		}

		public string Language
		{
			get
			{
				if (datafileInfo == null) return "";
				return datafileInfo.Language;
			}
		}

		public long MethodLogPosition
		{
			get
			{
				if (datafileInfo == null) return -1;
				return datafileInfo.MethodLogPosition;
			}
		}

		public int MethodLogRecordSize
		{
			get
			{
				if (datafileInfo == null) return -1;
				return datafileInfo.MethodLogRecordSize;
			}
		}

		public int NumOfColumns
		{
			get
			{
				if (datafileInfo == null) return -1;
				return datafileInfo.NumOfColumns;
			}
		}

		public int NumOfDataPoints
		{
			get
			{
				if (datafileInfo == null) return -1;
				return datafileInfo.NumOfDataPoints;
			}
		}

		public Dictionary<string, string> Parameters
		{
			get
			{
				if (datafileInfo == null) return null;
				return datafileInfo.Parameters;
			}
		}

		public void RefreshDataFileInfo()
		{
			if (datafileInfo != null)
				datafileInfo.RefreshDataFileInfo();
		}

		public Dictionary<string, string> LoadDataFileHeader(string fileName)
		{
			if (datafileInfo == null) return null;
			return datafileInfo.LoadDataFileHeader(fileName);
		}

		/// <summary>
		/// No null guard here: DatafileInfo must be set before calling.
		/// </summary>
		public void LoadDataFile(string fileName, bool headerOnly)
		{
			DatafileInfo.LoadDataFile(fileName, headerOnly);
		}

		public object Procedure
		{
			get
			{
				if (datafileInfo == null) return null;
				return datafileInfo.Procedure;
			}
		}
		#region NGDataFileInfo
			public bool IsClosed
			{
				get
				{
					if (datafileInfo == null) return false;
					return datafileInfo.IsClosed;
				}
			}
			public bool IsRejected
			{
				get
				{
					if (datafileInfo == null) return false;
					return datafileInfo.IsRejected;
				}
			}
			public bool IsReceiving
			{
				get
				{
					if (datafileInfo == null) return false;
					return datafileInfo.IsReceiving;
				}
			}
			/// <summary>
			/// The out flag is cleared first so it is false whenever no info is present.
			/// </summary>
			public InstrumentType GetFileInstrumentType(string fileName, out bool isTriosFormat)
			{
				isTriosFormat = false;
				if (datafileInfo == null) return InstrumentType.Invalid;
				return datafileInfo.GetFileInstrumentType(fileName, out isTriosFormat);
			}
		#endregion

		/// <summary>
		/// Builds column names and units from the selected basic signals, then the selected
		/// advanced signals, and adds the matching variables to the first zone. Dots in signal ids
		/// become underscores, so "A.B" is named "A_B".
		/// </summary>
		public void SetNGVariables(IThermalDataFile resultsDoc) {
			var thermalDoc = resultsDoc as ResultsFileThermalNG;

			var dataFileInfo = thermalDoc.DatafileInfo;
			// A column count of zero is rejected because the arrays below are sized by it.
			if( dataFileInfo.NumOfColumns == 0 )
			{
				throw new System.IO.InvalidDataException(Resources.ResultsFileLoaderThermalNG_SetNGVariables_The_number_of_data_columns_cannot_be_zero_);
			}

			string[] columnNames = new string[dataFileInfo.NumOfColumns];
			string[] columnUnits = new string[dataFileInfo.NumOfColumns];

			for (int i = 0; i < dataFileInfo.NumOfColumnsBasic; i++) {
				var id = dataFileInfo.BasicSignals.items[dataFileInfo.BasicSignals.selections[i]];
				columnNames[i] = id.Replace(".", "_");
				columnUnits[i] = GetUnit(id);
			}
				
			// Advanced columns follow the basic ones, starting at index NumOfColumnsBasic.
			for (int i = 0; i < dataFileInfo.NumOfColumnsAdvanced; i++) {
				var id = dataFileInfo.Signals.items[dataFileInfo.Signals.selections[i]];
				columnNames[dataFileInfo.NumOfColumnsBasic + i] = id.Replace(".", "_");
				columnUnits[dataFileInfo.NumOfColumnsBasic + i] = GetUnit(id);
			}
			AddVariablesToResultsZone(thermalDoc, columnNames, columnUnits);
		}

		/// <summary>
		/// Takes the unit from the instrument's display string when it holds exactly one
		/// parenthesised part; for example, "Temperature (°C)" splits into three pieces and gives
		/// "°C". Otherwise the id itself is returned.
		/// </summary>
		private string GetUnit( string id ) {
			var unitExp = iiAccessor.GetInstString(id);	// looks for the instrument variable is used here
			if( !string.IsNullOrEmpty( unitExp ) ) {
				var blocks =  unitExp.Split(new[] { '(', ')' });
				if( blocks.Length == 3 ) {
					return blocks[1];
				}
			}
			return id; //default unit
		}

		/// <summary>
		/// Adds all the new Variables involved with this loaded file so they exist in the results.
		/// Updates the columnMap to use variable indexes in this project
		/// </summary>
		/// <param name="resultsFile"></param>
		/// <param name="names"></param>
		/// <param name="units"></param>
		private void AddVariablesToResultsZone(ResultsFileThermalNG resultsFile, string[] names, string[] units) {
			var sb = new StringBuilder();
			// Only zone 0's matrix receives variables. A name with no exact match creates a new
			// variable, and a name that matches but cannot be found by name and unit shows a
			// warning and leaves no map entry. Example: new, existing, new columns map to 0, -1
			// and 1.
			columnMap.Clear();

			var curColIndex = 0;
			for (var i = 0; i < names.Length; ++i) {
				IVariableDisplay variable;

				if (VariablesManager.Instance.FindVariableExactMatchingName(names[i], true).Count == 0) {
					variable = VariablesManager.Instance.MakeVariable(names[i],units[i],true);
					if (sb.Length > 0) {
						sb.Append('#');
					} else {
						sb.Append("\"");
					}
					sb.Append(names[i]);
					sb.Append('#');
					sb.Append(units[i]);
					sb.Append('#');
					sb.Append(variable.Id.ToString());
				} else {
					variable = VariablesManager.Instance.FindVariable(names[i], units[i]);
				}
				if (variable != null) {
					if (!resultsFile[0].Matrix.ContainsVariable(variable.Id)) {
						resultsFile[0].Matrix.AddVariable(variable.Id);
						columnMap.Add(i, curColIndex++);
					} else {
						columnMap.Add(i, -1);
					}
				} else {
					TAMessageBox.Show(
						MainApp.App.MainForm,
						Resources.ResultsFileThermalNG_AddVariablesToResultsZone_Variable_Not_Found,
						Resources.VariableWasNotFound,
						MessageBoxIcon.Warning);
				}
			}

			if (sb.Length > 0) {
				sb.Append("\"");
			}
		}

		#region DataFileHeader
		/// <summary>
		/// Empty string when no data-file info is present.
		/// </summary>
		public string GetQSStyleHeader() {
			if (datafileInfo != null) {
				return datafileInfo.GetQSStyleHeader();
			} else {
				return string.Empty;
			}
		}
		#endregion DataFileHeader

		

		#endregion

		#region IInformationDisplay overrides

		/// <summary>
		/// Instrument calibration and procedure information can only be chosen when data-file info
		/// is present.
		/// </summary>
		public override GraphInformationDisplay InformationAllowed {
			get {
				var allowed = GraphInformationDisplay.Sample |
				              GraphInformationDisplay.Method |
					GraphInformationDisplay.Instrument;

				if (datafileInfo != null) {
					allowed |= GraphInformationDisplay.InstrumentCalibration | GraphInformationDisplay.Procedure;
				}
				return allowed;
			}
		}

		public override GraphInformationDisplay InformationOnScreenDefault {
			get {
				var default_ = GraphInformationDisplay.Method |
					               GraphInformationDisplay.Instrument;
				if (datafileInfo != null) {
					default_ |= GraphInformationDisplay.Procedure;
				}
				return default_;
			}
		}

		public override GraphInformationDisplay InformationOnPrinterDefault {
			get {
				var default_ = GraphInformationDisplay.Method | GraphInformationDisplay.Instrument;
				if (datafileInfo != null) {
					default_ |= GraphInformationDisplay.Procedure;
				}
				return default_;
			}
		}

		/// <summary>
		/// Items are listed in left/right pairs per row, with the full file name at the bottom
		/// left.
		/// </summary>
		public override List<GraphTextItem> GetDefaultHeaderItems()
        {
            var defaultHeaderItems = new List<GraphTextItem>()
            {
				new GraphTextItem(GraphTextPosition.TopLeft, ScalarIds.GraphLegendSampleName, GraphTextShow.OnScreen | GraphTextShow.OnPrinter | GraphTextShow.Dialog),
				new GraphTextItem(GraphTextPosition.TopRight, ScalarIds.GraphLegendInstrumentNameAndRunDate, GraphTextShow.OnScreen | GraphTextShow.OnPrinter | GraphTextShow.Dialog),

				new GraphTextItem(GraphTextPosition.TopLeft, ScalarIds.GraphLegendSampleNotes, GraphTextShow.OnScreen | GraphTextShow.OnPrinter | GraphTextShow.Dialog),
				new GraphTextItem(GraphTextPosition.TopRight, ScalarIds.ThermalSampleSize, GraphTextShow.OnScreen | GraphTextShow.OnPrinter | GraphTextShow.Dialog),

				new GraphTextItem(GraphTextPosition.TopLeft, ScalarIds.GraphLegendMethodName, GraphTextShow.OnScreen | GraphTextShow.OnPrinter | GraphTextShow.Dialog),
				new GraphTextItem(GraphTextPosition.TopRight, ThermalScalarIds.PanTypeId, GraphTextShow.OnScreen | GraphTextShow.OnPrinter | GraphTextShow.Dialog),

				new GraphTextItem(GraphTextPosition.TopLeft, ScalarIds.GraphLegendOperator, GraphTextShow.OnScreen | GraphTextShow.OnPrinter | GraphTextShow.Dialog),
				new GraphTextItem(GraphTextPosition.TopRight, ScalarIds.GraphLegendProject, GraphTextShow.OnScreen | GraphTextShow.OnPrinter | GraphTextShow.Dialog),

                new GraphTextItem(GraphTextPosition.BottomLeft, ScalarIds.GraphTextFullFileName, GraphTextShow.OnScreen | GraphTextShow.OnPrinter | GraphTextShow.Dialog),
					
            };
            return defaultHeaderItems;
        }

		/// <summary>
		/// The available header items are the same set as the defaults.
		/// </summary>
		public override List<GraphTextItem> GetAvailableHeaderItems()
		{
			return GetDefaultHeaderItems();
		}

		/// <summary>
		/// No information text items are offered.
		/// </summary>
		public override List<GraphTextItem> GetInformationTextItems()
        {
			var headerItems = new List<GraphTextItem>();
			
            return headerItems;
        }

		/// <summary>
		/// Scalars for import/export in UFF, XML, etc
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override ScalarBucket GetSummaryScalars(SummaryScalarsContext context, object o) {
			var scalars = base.GetSummaryScalars(context, o);

			if( Sample is SampleThermal sample ) {
				//Thermal
				
				scalars[ScalarIds.ThermalInstrumentMode].SetValue(sample.InstrumentMode);
				scalars[ScalarIds.ThermalPanType].SetValue(sample.PanType);
				scalars[ScalarIds.ThermalReferencePanMass].SetValue(sample.ReferencePanMass);
				scalars[ScalarIds.ThermalReferencePanNumber].SetValue(sample.ReferencePanNumber);
				scalars[ScalarIds.ThermalSamplePanMass].SetValue(sample.SamplePanMass);
				scalars[ScalarIds.ThermalSamplePanNumber].SetValue(sample.SamplePanNumber);
				scalars[ScalarIds.ThermalSampleSize].SetValue(sample.SampleSize);
			}

			// Each Ramp segment's first argument, when it is a double set, is divided by 60; later
			// ramps overwrite earlier ones, so the last ramp wins. A rate of 10 gives about
			// 0.1667.
			if( datafileInfo != null ) {
				for( int i = 0; i < datafileInfo.MethodSegments.Count; i++ ) {
					SegmentInfo si = datafileInfo.GetMethodSegmentInfo(i);
					if( si.type == "Ramp" ) {
						TADoubleSet rate = si.Arguments[0] as TADoubleSet;
						if( rate != null ) {
							scalars[ScalarIds.HeatingRate].SetValue(rate.value * (1.0 / 60.0) );
						}
					}
				}
			}

			return scalars;
		}

		public override Dictionary<string, string> Metadata {
			get {
				var metadata = base.Metadata;

				if (Sample is SampleThermal sample) {
					if (sample.InstrumentMode != null) {
						// Only the text after the last '.' is kept for the mode and the template.
						var modeParts = sample.InstrumentMode.Split('.');
						metadata["instrumentmode"] = modeParts.Length != 0 ? modeParts[modeParts.Length - 1] : sample.InstrumentMode;
					}
					if (sample.SampleTemplate != null) {
						var templateParts = sample.SampleTemplate.Split('.');
						metadata["testtype"] = templateParts.Length != 0 ? templateParts[templateParts.Length - 1] : sample.SampleTemplate;
					}
					metadata["pantype"] = sample.PanType;
					metadata["samplepannumber"] = sample.SamplePanNumber.ToString(CultureInfo.InvariantCulture);
					metadata["samplesize"] = GetMetadataValue(sample.SampleSize, VariableConstants.ThermalSampleSize);
					metadata["samplepanmass"] = GetMetadataValue(sample.SamplePanMass, VariableConstants.ThermalSamplePanMass);
					metadata["referencepannumber"] = sample.ReferencePanNumber.ToString(CultureInfo.InvariantCulture);
					metadata["referencesize"] = GetMetadataValue(sample.ReferenceSize, VariableConstants.ThermalReferenceSize);
					metadata["referencepanmass"] = GetMetadataValue(sample.ReferencePanMass, VariableConstants.ThermalReferencePanMass);
				}

				if (datafileInfo != null) {
					var sb = new StringBuilder();
					// Segments are joined with "; " using the shared display string for each one.
					for (var i = 0; i < datafileInfo.MethodSegments.Count; i++) {
						if (i > 0) {
							sb.Append("; ");
						}
						SegmentInfo segment = datafileInfo.GetMethodSegmentInfo(i);
						sb.Append(NGDataFileInfo.GetSegmentDisplayString(segment));
					}
					metadata["proceduresegments"] = sb.ToString();
					metadata["procedurename"] = datafileInfo.MethodName;
					metadata["procedureGUID"] = datafileInfo.ProcGuid;

					sb = new StringBuilder();
					// Lists every selected basic signal, each cut to the part after its last '.',
					// joined with "; ".
					for (var i = 0; i < datafileInfo.BasicSignals.selections.Length; i++) {
						if (i > 0) {
							sb.Append("; ");
						}
						var signal = datafileInfo.BasicSignals.items[datafileInfo.BasicSignals.selections[i]];
						var signalParts = signal.Split('.');
						if (signalParts.Length != 0)
							signal = signalParts[signalParts.Length - 1];
						sb.Append(signal);
					}
					metadata["proceduresignals"] = sb.ToString();
				}
				return metadata;
			}
		}

		/// <summary>
		/// For DSC only, the first selected heat flow names a key in the header text, and the value
		/// up to the next ';' is written as a "Kcell" tab-separated line; nothing is written when
		/// the selection, the key or the ';' is missing.
		/// </summary>
		public void WriteKCell(TextWriter writer, SampleThermal sample) {
			if( InstrumentType == InstrumentType.DSC ) {
				var heatFlows = iiAccessor.GetObjectField("SelectHeatFlow", DatafileInfo.Preferences) as TAListSet<string>;
				if( heatFlows != null && heatFlows.selections.Length > 0) {
					int heatFlowIndex = heatFlows.selections[0];
					if( heatFlows.items.Length > heatFlowIndex ) {
						string tmp = heatFlows.items[heatFlowIndex];
						// The fixed signal prefix is removed and the rest is padded to five
						// characters, so a suffix "X" gives the key "X    Kcell: ".
						var kcellkey = string.Format( "{0}Kcell: ", tmp.Remove(0, "Signal.DSC.HeatFlow".Length).PadRight(5, ' '));
						var fileData = DatafileInfo.DataHeader;
						var indexBegin = fileData.IndexOf(kcellkey, StringComparison.Ordinal);
						if( indexBegin != -1 ) {
							var indexEnd = fileData.IndexOf(";", indexBegin, StringComparison.Ordinal);
							if( indexEnd != -1 ) {
								var valueId = indexBegin + kcellkey.Length;
								var kCell = fileData.Substring(valueId, indexEnd - valueId);
								StringBuilder sb = new StringBuilder("Kcell");
								sb.Append("\t");
								sb.Append( kCell);
								writer.WriteLine(sb.ToString());
							}
						}
					}
				}
			}
		}
		#endregion IInformationDisplay overrides

		#region IExperimentParameters

		public bool HasSample
		{
			get
			{
				var tokenHelper = GetTokensHelper();
				return tokenHelper != null && tokenHelper.HasSample;
			}
		}

		public IParameterInformationList GetSampleParameters(ParameterInformationExportMode exportModes)
		{
			var tokenHelper = GetTokensHelper();
			return tokenHelper == null? new ParameterInformationList(exportModes) : tokenHelper.GetSampleParameters(exportModes);
		}

		/// <summary>
		/// Null when the document's instrument does not provide experiment tokens; the members
		/// above then report false, an empty list or a null monitor.
		/// </summary>
		private IExperimentTokensHelper GetTokensHelper()
		{
			var experimentTokens = ((IHasInstrument)Doc).Instrument as IExperimentTokens;
			return experimentTokens?.GetExperimentTokensHelper(this);
		}
		public IParametersChange GetSampleMonitor()
		{
			var tokenHelper = GetTokensHelper();
			return tokenHelper?.GetSampleMonitor();
		}

		public bool HasProcedure
		{
			get
			{
				var tokenHelper = GetTokensHelper();
				return tokenHelper != null && tokenHelper.HasProcedure;
			}
		}

		public IParameterInformationList GetProcedureParameters(ParameterInformationExportMode exportModes)
		{
			var tokenHelper = GetTokensHelper();
			return tokenHelper == null? new ParameterInformationList(exportModes) : tokenHelper.GetProcedureParameters(exportModes);
		}

		public IParametersChange GetProcedureMonitor()
		{
			var tokenHelper = GetTokensHelper();
			return tokenHelper?.GetProcedureMonitor();
		}

		#endregion IExperimentParameters

	}
}
