/*
 * Represents one stored test result for a single instrument family and fills its parts from an
 * instrument test database, from the binary serializer, or from defaults. Tart loading and the
 * per-part loaders create the sample, procedure, options and geometry through family-specific
 * factories. During binary reads, sample and options type ids are checked, and procedure steps the
 * factory rejects are removed. Many overrides switch on whether InstrumentType is DMA, including
 * header items, geometry helpers, titles and sample parameters. Most state-changing and
 * serialization members take the lock on Key, so they do not interleave on one instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.AliasService.Classes;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.DataExportSchema.ScalarBasedFields;
using CalroVex.Common.General;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.Variables.DataExport;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.Utils;
using Immutable2;
using ScalarAres = CalroVex.CommonComponents.InstrumentAres.TartScalarIds;
using Sample = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// Adds the family-specific procedure, sample, options and geometry handling to the base
	/// results file. It also exposes print and parameter information through the experiment
	/// parameter interfaces.
	/// </summary>
	public class ResultsFileAresG2 : ResultsFile, IScalarsPrint, IExperimentSampleParameters, IExperimentGeometryParameters, IExperimentProcedureParameters
	{
		/// <summary>
		/// The instrument definitions singleton is loaded before anything else runs. The instrument
		/// type therefore starts as AresG2, and the DMA branches below apply only after
		/// InstrumentType is changed.
		/// </summary>
		public ResultsFileAresG2()
		{
			TartInstrDefinitions.Instance.EnsureLoaded();
			CreateDefault();
		}

		#region IResultsFile Members

		public override	InstrumentRange       InstrumentRange 	{ get { return InstrumentRange.InstrumentRangeAresG2; } }
		/// <summary>
		/// Saving in this format is offered only when the file is a DMA file.
		/// </summary>
		public override	bool				  CanSaveAsUA		{ get { return (InstrumentType == InstrumentType.DMA); } }

		/// <summary>
		/// Decides whether a zone is temperature driven from its procedure type and integer ramp
		/// type. The same integer is read against two different enums. Temperature zones match
		/// TemperatureRampType members, and frequency sweep zones match PostFilterType members.
		/// Every other procedure type, and any unlisted ramp value, gives false.
		/// </summary>
		public override bool IsThermalResultsZone(IResultsZone zone)
		{
			var bRtn = false;
			var rampType = zone.RampType;
			switch (zone.ProcedureType)
			{
				case (ProcedureType.Temperature):
					if (rampType == (int)AresG2ProcByType.TemperatureRampType.TempEquil ||
					    rampType == (int)AresG2ProcByType.TemperatureRampType.TempSoak ||
					    rampType == (int)AresG2ProcByType.TemperatureRampType.TempStep ||
					    rampType == (int)AresG2ProcByType.TemperatureRampType.TempCustom ||
					    rampType == (int)AresG2ProcByType.TemperatureRampType.TempRamp ||
					    rampType == (int)AresG2ProcByType.TemperatureRampType.TempRamp2 ||
					    rampType == (int)AresG2ProcByType.TemperatureRampType.TempUser ||
					    rampType == (int)AresG2ProcByType.TemperatureRampType.TempCosineStep ||
					    rampType == (int)AresG2ProcByType.TemperatureRampType.TempCosineRamp ||
					    rampType == (int)AresG2ProcByType.TemperatureRampType.TempUser1 ||
					    rampType == (int)AresG2ProcByType.TemperatureRampType.TempAutotensionStep)
					{
						bRtn = true;
					}
					break;
					
				// In a frequency sweep, RampType carries a post-filter value, so a temperature
				// ramp value here would not match.
				case (ProcedureType.Freq_Sweep):
					if (rampType == (int) PostFilterType.StepTemp ||
					    rampType == (int) PostFilterType.RampTemp ||							// for frequency sweep ramp temp is unique
					    rampType == (int) PostFilterType.Cool    ||
					    rampType == (int) PostFilterType.UserDefinedTemp ||
					    rampType == (int) PostFilterType.ThermalCycle ||
					    rampType == (int) PostFilterType.ThermalCyclev2 ||
					    rampType == (int) PostFilterType.CosineStepTemp ||
					    rampType == (int) PostFilterType.CosineRampTemp ||
					    rampType == (int) PostFilterType.RampTempv2)
					{
						bRtn = true;
					}
					break;
			}
			return bRtn;
		}

		public override bool HasParametersToShow	{ get { return true; } }
		/// <summary>
		/// Builds the parameter list with ids. Only when the Export flag is set does it rewrite the
		/// list for alias lookup. The result is null rather than an empty list when nothing was
		/// collected.
		/// </summary>
		public override IParameterInformationList GetListOfParameters(IAppDoc doc, ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null)
		{
			var listParameter = GetListOfParametersWithId(doc, exportModes, excludedSections);

			// Checking Count first guards the index 0 access used to turn the top-level entry into
			// the "FileParameters" container.
			if (listParameter.Count > 0 && (exportModes & ParameterInformationExportMode.Export) == ParameterInformationExportMode.Export)
			{
				//look up up the input aliases - default name space?
				var aliasService = (CalroVex.AliasService.Interfaces.IAliasService)Factory.Resolve<CalroVex.AliasService.Interfaces.IAliasService>();

				//Change the top level parameters to a container to allow provider to work with it
				listParameter.ReplaceAt(0, listParameter[0].UpdateWith(resourceId: "FileParameters"));
				
				//look up the scalars and resources
				for (var i = 0; i < listParameter.Count; i++)
				{
					// Each entry with a non-empty Guid gets that Guid's string as its resource id.
					// For example, an entry with id G ends up with ResourceId G.ToString() and
					// then id aliasService.Get("aresg2", G.ToString()). An entry with an empty
					// Guid keeps its existing resource id, so the container name survives only
					// when its Id is empty.
					var p = listParameter[i];
					var id = p.Id;
					
					//are these aliases inside of the app? - app scope
					if (id != System.Guid.Empty)
					{
						p = p.UpdateWith(resourceId: id.ToString());
					}

					var resource = p.ResourceId;
					
					//need to know what namespace to look up the resource - default name space?
					if (!string.IsNullOrEmpty(resource))
					{
						// All entries are looked up in the same fixed "aresg2" alias namespace.
						var providerAlias = aliasService.Get("aresg2", resource);
						p = p.UpdateWith(id: providerAlias);
					}

					// UpdateWith results exist only in the local variable, so writing them back is
					// what keeps the changes.
					listParameter.ReplaceAt(i, p);
				}
			}

			// Callers get null, not an empty list, when there are no parameters.
			return (listParameter.Count > 0) ? listParameter : null;
		}
		
		/// <summary>
		/// Joins the base parameters with the instrument-specific ones built by
		/// ResultsFileAresG2Parameters. The excluded sections are handed to that
		/// instrument-specific builder.
		/// </summary>
		public override IParameterInformationList GetListOfParametersWithId(IAppDoc doc, ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null)
		{
			var listParameter = base.GetListOfParametersWithId(doc, exportModes);

			var resultsFileParameters = new ResultsFileAresG2Parameters(InstrumentType);
			// The main application must implement IVariablesApp to supply variable preferences.
			// The as-cast yields null otherwise, and the member access then fails.
			var listParamCustomExport = resultsFileParameters.GetListOfParametersWithId(doc, exportModes, VariablesManager.Instance, (Utils.MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, this, excludedSections);
			if (listParamCustomExport != null)
			{
				listParameter.AddRange(listParamCustomExport);
			}

			return (listParameter.Count > 0) ? listParameter : null;
		}

		/// <summary>
		/// Export fields are produced in a fixed order: instrument configuration, calibration and
		/// version fields from the fake scalar buckets, then the live instrument configuration
		/// fields. Each item is a (bucket id, scalar id, field) triple.
		/// </summary>
		protected override IEnumerable<(Guid, Guid, IField)> CreateDataExportFieldsToInclude()
		{
			return CreateTartScalarFieldsDataExportFieldsForFakeScalarBucketId(TartScalarFields.InstrumentConfigurationDataExportFakeScalarBucketId)
				.Concat(CreateTartScalarFieldsDataExportFieldsForFakeScalarBucketId(TartScalarFields.CalibrationDataExportFakeScalarBucketId))
				.Concat(CreateTartScalarFieldsDataExportFieldsForFakeScalarBucketId(TartScalarFields.VersionDataExportFakeScalarBucketId))
				.Concat(CreateInstrumentConfigurationDataExportFields());
		}

		private IEnumerable<(Guid BucketId, Guid ScalarId, IField Field)> CreateInstrumentConfigurationDataExportFields()
		{
			// Every configuration field is placed under the global bucket id rather than a fake
			// bucket.
			return InstrumentConfiguration.FieldByScalarId.Select(kvp => (ParameterInformationFromScalarFactory.GlobalBucketId, kvp.Key, kvp.Value));
		}
		
		private static IEnumerable<(Guid BucketId, Guid ScalarId, IField Field)> CreateTartScalarFieldsDataExportFieldsForFakeScalarBucketId(Guid fakeScalarBucketId)
		{
			// Each field is tagged with the same fake bucket id it was created for, so the triple
			// and the field agree on their bucket.
			return TartScalarFields.CreateFieldByScalarId(fakeScalarBucketId)
				.Select(kvp => (fakeScalarBucketId, kvp.Key, kvp.Value));
		}

		#endregion

		#region SuperTart Loading

		/// <summary>
		/// The name is always replaced by the test name from the database. The sample, procedure,
		/// options and geometry are created only when still null, so parts already present are
		/// kept. The whole load runs under the instance lock.
		/// </summary>
		public void FromTart(AresLink.TartDBWrapper.ISuperTartDB superTart, IMainApp mainApp)
		{
			lock (Key)
			{
				string tartName = (string)superTart.GetObject(TocDef.TestInfo_TestName);

				// used to support ares from TART name
				Name = tartName;

				if (Sample == null)
				{
					// An empty test name becomes "Previous Test", but only when a new sample is
					// being created. Otherwise the name stays empty.
					Name = (Name.Length == 0) ? "Previous Test" : Name;

					// Always create a default g2 sample
					Sample = new SampleAresG2();
					Sample.Name = Name;
				}

				if (Procedure == null)
					SetProcedure(AresG2ProcedureFactory.Create(superTart));

				//Get Ares2 options
				if (Options == null)
				{
					// New options are handed to the connected instrument when it is of this
					// family. Its FTP scalars are refreshed from this file only while a run is in
					// progress.
					Options = new OptionsAresG2();

					// mainApp must implement IHasInstrument, since a direct cast throws
					// InvalidCastException otherwise.
					IHasInstrument hasInstrument = (IHasInstrument)mainApp;
					if (hasInstrument.Instrument is AresG2Instrument)
					{
						AresG2Instrument ares = hasInstrument.Instrument as AresG2Instrument;
						ares.SetOptions(Options);

						// Update for instrument running option scalars.
						if (ares.RunState == RunState.Running)
						{
							((AresCalScalars)ares.CalScalars).UpdateFTPScalars(this, true);
						}
					}
				}
				if (Geometry == null)
				{
					// The geometry factory receives the current InstrumentType, which the
					// constructor set to AresG2.
					SetGeometry(GeometryAresG2Factory.Create(superTart, InstrumentType));
				}
			}
		}

		#endregion

		#region defaults methods

		public void CreateDefault()
		{
			lock (Key)
			{
				InstrumentType = InstrumentType.AresG2;
			}
		}

		/// <summary>
		/// The base reset runs first and CreateDefault runs after it, so the AresG2 instrument type
		/// is the value left in place.
		/// </summary>
		public override void SetDefaults()
		{
			lock (Key)
			{
				base.SetDefaults();
				CreateDefault();
			}
		}

		public override Sample GetDefaultSample()
		{
			return new SampleAresG2();
		}

		/// <summary>
		/// LoadProcedure depends on this to supply an empty generic procedure that the serialized
		/// data is read into.
		/// </summary>
		public override void CreateDefaultProcedure()
		{
			lock (Key)
			{
				SetProcedure(new CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Procedure());
			}
		}

		public override void CreateDefaultOptions()
		{
			lock (Key)
			{
				Options = new OptionsAresG2();
			}
		}

		/// <summary>
		/// Axial zones with ramp type 2 or 3 get no view. Temperature, conditioning and post-test
		/// zones get none either, and every other zone does. A null zone is rejected by the
		/// parameter check.
		/// </summary>
		public override bool ShouldAddView(IResultsZone zone)
		{
			lock (Key)
			{
				CheckParameter.ForNull(zone, null);

				var procedureType = zone.ProcedureType;
				if (procedureType == ProcedureType.Axial && (zone.RampType == 3 || zone.RampType == 2))
					return false;

				return procedureType != ProcedureType.Temperature &&
				       procedureType != ProcedureType.Conditioning &&
				       procedureType != ProcedureType.PostTest;
			}
		}

		#endregion

		#region IByteSerializable

        /// <summary>
        /// The factory picks the geometry class from the stored type id, and that object then reads
        /// its own legacy-format data. The id is not checked here.
        /// </summary>
        protected override IGeometry LoadGeometry(short objectTypeId, System.IO.BinaryReader reader, IFastSerializationLog log, object o)
		{
			IGeometry geometry = new GeometryAresG2Factory().Create(objectTypeId);
			ILegacyFormatReadable legacyGeometryUpdater = geometry;
			legacyGeometryUpdater.Read(reader, log, o);
			
			return geometry;
		}

        /// <summary>
        /// Only the sample type id for this family is accepted. Any other id throws
        /// ArgumentOutOfRangeException before any bytes are read.
        /// </summary>
        protected override Sample LoadSample(short objectTypeId, System.IO.BinaryReader reader, IFastSerializationLog log, object o)
		{
			//Create the appropriate sample
			if (objectTypeId != (short)ObjectTypeIds.SampleAresG2)
			{
				throw new ArgumentOutOfRangeException("objectTypeId", objectTypeId, "Wrong sample object id");
			}
			Sample newSample = GetDefaultSample();
			newSample.Read(reader, log, o);
			return newSample;
		}

        /// <summary>
        /// Reads into a fresh default procedure, then removes steps the factory reports as invalid.
        /// If any step was removed, every remaining step and the procedure itself are disabled and
        /// a warning is raised without a dialog. Finally each step is brought up to the current
        /// instrument's definitions.
        /// </summary>
        protected override void LoadProcedure(short objectTypeId, System.IO.BinaryReader reader, IFastSerializationLog log, object o)
		{
			CreateDefaultProcedure();
			((ILegacyFormatReadable)Procedure).Read(reader, log, o);
			
			//Delete unsupported steps
			bool badProc = false;
			
			// Walking backwards means a removal never shifts steps still to be visited. For
			// example, with steps 0 to 3 and step 1 invalid, the loop sees 3, 2 and 1, removes 1,
			// then sees 0.
			for (var i = Procedure.StepCount-1; i >= 0; i--)
			{
				var step = Procedure.GetStep(i);
				if (!AresG2ProcedureFactory.isValidProc((CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Procedure)step))
				{
					Procedure.RemoveStep(i);
					badProc = true;
				}
			}
			
			if (badProc == true)
			{
				for (int i = 0; i < Procedure.StepCount; i++)
				{
					Procedure.GetStep(i).Disabled = true;
				}
				Procedure.Disabled = true;
				
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 29210, Resources.ResultsFileAresG2_LoadProcedure_Removed_invalid_procedure);
			}
			
			// fix file created before we set RampType of discovery to TempStep
			updateProcedure(Procedure);
		}

        /// <summary>
        /// Options must carry this family's options type id, otherwise ArgumentOutOfRangeException
        /// is thrown. The defaults are created first so that Read has an object to fill.
        /// </summary>
        protected override void LoadOptions(short objectTypeId, System.IO.BinaryReader reader, IFastSerializationLog log, object o)
		{
			//Create default options
			if (objectTypeId != (short)ObjectTypeIds.OptionsAresG2)
			{
				throw new ArgumentOutOfRangeException("objectTypeId", objectTypeId, "Wrong options object id");
			}

			CreateDefaultOptions();
			Options.Read(reader, log, o);
		}

		#endregion

		#region graph text

		/// <summary>
		/// Non-DMA files get six publish-report items, including the full file name at lower left.
		/// DMA files get eight, adding clamp size, procedure name and run date. The instrument type
		/// item is shown only in the graph manager legend and results node.
		/// </summary>
		public override List<GraphTextItem> GetDefaultHeaderItems()
		{
			if(InstrumentType != InstrumentType.DMA)
			{
				List<GraphTextItem> headerItems = new List<GraphTextItem>()
				{
					new GraphTextItem(GraphTextPosition.UpperLeft, ScalarIds.GraphLegendSampleName, GraphTextShow.PublishReportLegend),
					new GraphTextItem(GraphTextPosition.UpperRight, ScalarIds.GraphLegendInstrumentNameAndRunDate, GraphTextShow.PublishReportLegend),
					new GraphTextItem(GraphTextPosition.UpperLeft, ScalarIds.GraphLegendSampleNotes, GraphTextShow.PublishReportLegend),
					new GraphTextItem(GraphTextPosition.UpperLeft, ScalarIds.GraphLegendOperator, GraphTextShow.PublishReportLegend),
					new GraphTextItem(GraphTextPosition.UpperRight, ScalarIds.GraphLegendGeometryName, GraphTextShow.PublishReportLegend),
					new GraphTextItem(GraphTextPosition.LowerLeft, ScalarIds.GraphTextFullFileName, GraphTextShow.PublishReportLegend)
				};
				return headerItems;
			}
			else
			{
				List<GraphTextItem> headerItems = new List<GraphTextItem>()
				{
					new GraphTextItem(GraphTextPosition.UpperLeft, ScalarIds.GraphLegendSampleName, GraphTextShow.PublishReportLegend),
					new GraphTextItem(GraphTextPosition.UpperRight, ScalarIds.GraphLegendFileName, GraphTextShow.PublishReportLegend),
					new GraphTextItem(GraphTextPosition.UpperLeft, ScalarAres.GraphLegendDMASampleSize, GraphTextShow.PublishReportLegend),
					new GraphTextItem(GraphTextPosition.UpperCenter, ScalarIds.GraphLegendInstrumentType, GraphTextShow.GraphManagerLegend | GraphTextShow.ResultsNode),
					new GraphTextItem(GraphTextPosition.UpperRight, ScalarIds.GraphLegendOperator, GraphTextShow.PublishReportLegend),
					new GraphTextItem(GraphTextPosition.UpperLeft, ScalarIds.GraphLegendProcedureName, GraphTextShow.PublishReportLegend),
					new GraphTextItem(GraphTextPosition.UpperRight, ScalarIds.GraphLegendRunDate, GraphTextShow.PublishReportLegend),
					new GraphTextItem(GraphTextPosition.UpperRight, ScalarIds.GraphLegendInstrumentName, GraphTextShow.PublishReportLegend)
				};
				return headerItems;
			}
		}

		/// <summary>
		/// Procedure name and DMA sample size are built here as generic string scalars, and every
		/// other id goes to the base class. When the geometry is not a DMA clamp, the sample size
		/// scalar is returned with no value set.
		/// </summary>
		public override Scalar GetGraphTextItem(Guid scalarId)
		{
			Scalar scalar;

			if (scalarId == ScalarIds.GraphLegendProcedureName)
			{
				scalar = new Scalar(ScalarIds.GenericString);
				scalar.SetValue(Procedure.Name);
			}
			else if (scalarId == ScalarAres.GraphLegendDMASampleSize)
			{
				scalar = new Scalar(ScalarIds.GenericString);

				if (Geometry is DMAClampGeometry geometry)
				{
					scalar.SetValue(geometry.GetClampSize());
				}
			}
			else
			{
				scalar = base.GetGraphTextItem(scalarId);
			}

			return scalar;
		}
		
		/// <summary>
		/// Returns the procedure-name legend id only when the pool given is the procedure's own
		/// pool (same Id) and the scalar is Name. Otherwise it returns an empty list, never null.
		/// </summary>
		public override List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
		{
			var ids = new List<Guid>();

			if (scalarPool != null && Procedure != null && Procedure.ScalarPool != null && Procedure.ScalarPool.Id == scalarPool.Id)
			{
				if (scalarId == ScalarIds.Name)
				{
					ids.Add(ScalarIds.GraphLegendProcedureName);
				}
			}

			return ids;
		}

		#endregion

		#region calculator

		public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
		{
			lock(Key)
			{			
				// A null matrix is rejected before the family-specific calculator is built.
				CheckParameter.ForNull(matrix, null);
				return new ResultsMatrixCalculatorAresG2(matrix);	
			}			
		}

		#endregion

		#region SAVE/LOAD methods

		/// <summary>
		/// The helper reads and checks the object header. When PreRead reports false, no content is
		/// read and false is returned. PostRead runs only after the base content has been read.
		/// </summary>
		public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (Key)
			{
				FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
				byte readVersion;
				int readByteCount;

				if (readHelper.PreRead(out readVersion, out readByteCount))
				{
					FastReadContent(reader, log, readVersion, readByteCount, o);
					readHelper.PostRead();
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// The writer receives the type id, version and a callback, and the callback writes the
		/// base class content inside that object.
		/// </summary>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			lock (Key)
			{
				return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
			}
		}

		private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
		{
			return base.Read(reader, log, o);
		}

		void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			base.Write(writer, context, entityId);
		}

        /// <summary>
        /// Read and Write share this type id and version, so the header that is written is the one
        /// the read helper checks.
        /// </summary>
        private short ObjectTypeId
		{
			get { return (short)ObjectTypeIds.ResultsFileAresG2; }
		}

		private byte Version
		{
			get { return 1; }
		}

		#endregion

		#region cloning methods
		//Local Clones
		//eventually because it is loaded from a template
		public override object Clone()
		{
			// After copying, the procedure steps are matched against the connected instrument, as
			// happens when a file is created from a template or another results file.
			lock(Key)
			{
				IResultsFile rfClone = new ResultsFileAresG2();
				rfClone.CopyFrom(this);
				// include both fftr and smr checks
				checkDmaSteps(rfClone);

				return rfClone;
			}
		}

		//pasting into a new rheo window
		public override object CloneSelectedZones(List<int> zoneIndices)
		{
			lock (Key)
			{
				// Only the listed zones are copied, and no step matching is applied.
				ResultsFileAresG2 rfNew = new ResultsFileAresG2();
				rfNew.CopyFromSelectedZones(this, zoneIndices);
				return rfNew;
			}
		}

		//overriding setSource
		public override object CloneOverrideCheck()
		{
			// A plain copy with no step matching, so the procedure stays exactly as stored.
			lock (Key)
			{
				IResultsFile rfClone = new ResultsFileAresG2();
				rfClone.CopyFrom(this);
				// remove dma checks - this is the import source
				// we load on the file snapshot
				// purposely not checking DMA steps since this
				// is the file box, which is true source
				return rfClone;
			}
		}
		
		/// <summary>
		/// Runs two independent adjustments. Simple-step instruments match the steps, and procedure
		/// instruments whose factory supports it ensure the steps are valid. Both run when the
		/// instrument implements both interfaces.
		/// </summary>
		private void checkDmaSteps(IResultsFile rfNew)
		{
			// for creating from template, which uses smr
			if (((IHasInstrument)Utils.MainApp.App).Instrument is ISimpleStepInstrument instSmr)
				instSmr.MatchSimpleStep(rfNew);
			
			// for creating from results file, which uses fftr
			if (((IHasInstrument)Utils.MainApp.App).Instrument is IInstrumentProcedure instProc)
			{
				if (instProc.ProcedureFactory is IProcedureFactoryEx pfEx)
					pfEx.InsureValidProcedureSteps(rfNew.Procedure);
			}
		}
		#endregion
		
		#region Scalar Printing Experiment - Mapped Parameters (based on IScalarsPrint)
		//scalars tagged with this attribute are included for each procedure step.
		//they may not always be present!
		public List<Guid> ScalarsMustPrint
		{
			// Both print lists come straight from the DMA procedure print helper, whatever the
			// instrument type.
			get { return ResultsDMAProcedurePrintHelper.ScalarsMustPrint; }
		}

		public List<Guid> ScalarsMustNotPrint
		{
			get { return ResultsDMAProcedurePrintHelper.ScalarsMustNotPrint; }
		}

		public List<ScalarNameReplacement> ScalarNameReplacements
		{
			get
			{
				// Procedure is cast directly to the concrete procedure class, so any other
				// procedure type throws InvalidCastException.
				return ResultsDMAProcedurePrintHelper.GetScalarNameReplacements((CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Procedure)Procedure);	
			}
		}
		#endregion
		
		#region SPP
		/// <summary>
		/// Steps are updated only when the connected instrument is of this family. Otherwise the
		/// loaded procedure is left as read.
		/// </summary>
		private void updateProcedure(IProcedure proc)
		{
			if (((IHasInstrument)Utils.MainApp.App).Instrument is AresG2Instrument instr)
			{
				int count = proc.StepCount;
				for (int i = 0; i < count; i++)
					updateStep(proc.GetStep(i), instr);
			}
		}
		
		/// <summary>
		/// A temperature step using the custom ramp is converted to a discovery step with ramp type
		/// 0. The reference procedure for the step's type is then looked up. Scalars it has and the
		/// step lacks are added, while scalars already in the step keep their values. Without a
		/// reference, only the conversion applies.
		/// </summary>
		private void updateStep(IProcedure step, AresG2Instrument instr)
		{
			// if temperature discovery step changes
			// if we are using a ramp that does not exist anymore
			if (step.ProcedureType == ProcedureType.Temperature
			   	&& step.RampType == (int)AresG2ProcByType.TemperatureRampType.TempCustom)
			{
				step.ProcedureType = ProcedureType.Discovery;
				step.RampType = 0;	// not using - stepped all the time
			}
			
			IProcedure p = instr.ProcedureFactory.GetProcedureRef(instr.InstrumentType, step.ProcedureType, 
			                                                     step.RampType);
			if (p != null)
			{
				foreach (Scalar s in p.ScalarPool.MainBucket)
				{
					if (step.ScalarPool.MainBucket.Contains(s.Id) == false)
						step.ScalarPool.MainBucket.Add(s);
				}
				ScalarFormTweaker.TweakProc((CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Procedure)step, step.InstrumentType);
			}
		}
        #endregion
                
		#region SAMPLE: IExperimentSampleParameters - Mapped Parameters (based on IScalarsPrint)
		public virtual bool HasSample { get { return (Sample != null); } }
		
		/// <summary>
		/// DMA files use the DMA sample helper and others use the rheology helper. A sample that is
		/// not a RheologySample is passed as null.
		/// </summary>
		public virtual IParameterInformationList GetSampleParameters(ParameterInformationExportMode exportModes)
		{
			if(InstrumentType == InstrumentType.DMA)
			{
				var sampleParameterInformationFactory = new DMASampleParameters();
				return sampleParameterInformationFactory.GetSampleParameters(Sample as RheologySample, exportModes);
			}
			else
				return new RheologyFileSampleParameters().GetSampleParameters(Sample as RheologySample, exportModes);
		}
		
		public virtual IParametersChange GetSampleMonitor()
		{
			return GetScalarPoolMonitor(Sample);
		}
        #endregion
		
        #region PROCEDURE: IExperimentProcedureParameters - Mapped Parameters (based on IScalarsPrint)
		public virtual bool HasProcedure { get { return (Procedure != null); } }
		
		public virtual IParameterInformationList GetProcedureParameters(ParameterInformationExportMode exportModes)
		{
			// The last argument is true for every instrument type except DMA.
			return RheologyFileProcedureParameters.GetProcedureParameters(Procedure, exportModes, InstrumentType != InstrumentType.DMA);
		}
		
		public virtual IParametersChange GetProcedureMonitor()
		{
			return GetScalarPoolMonitor(Procedure);
		}
        #endregion

		#region GEOMETRY: IExperimentGeometryParameters - Mapped Parameters (based on IScalarsPrint)
		public	virtual bool					 HasGeometry           { get { return (Geometry != null); } }
        public	virtual string					 GeometryTitle         { get { return (InstrumentType == InstrumentType.DMA) ? Resources.ClampTitle : Resources.GeometryTitle; } }
		public	virtual string					 GeometryTypeLabel     { get { return "Unknown"; } }
        
		/// <summary>
		/// Returns an empty list in the requested export modes when there is no geometry or it does
		/// not supply parameters. Otherwise the DMA or family helper is chosen by instrument type.
		/// </summary>
		public	virtual IParameterInformationList GetGeometryParameters(ParameterInformationExportMode exportModes)
		{
			if(HasGeometry)
			{
				IGeometryParameters geometryParameters = Geometry as IGeometryParameters;
				if(geometryParameters != null)
				{
					return InstrumentType == InstrumentType.DMA ? 
						geometryParameters.GetGeometryParameters(new DmaGeometryParametersHelper(), exportModes, this) : 
						geometryParameters.GetGeometryParameters(new AresG2GeometryParametersHelper(), exportModes, this);
				}
			}
			return new ParameterInformationList(exportModes);
		}
		
		public	virtual IParametersChange		  GetGeometryMonitor()
		{
			// A geometry without scalars is passed to the monitor as null.
			return GetScalarPoolMonitor(Geometry as IHasScalars);
		}
		#endregion
    }
}
