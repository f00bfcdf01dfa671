/*
 * Holds the input of a matrix-results analysis: one input matrix, output matrix and limits slot
 * per region, together with variables, point ranges, output zones, compiled equations and file and
 * step details. The definition constructor sizes the per-region lists, and SatisfiesRequirements
 * later checks each region's row count against the definition. Write hands FastWriteContent to
 * FastSerializationWriteHelperV2 under this object's type id and version. Read uses
 * FastSerializationReadHelper2 and then FastReadContent, which reads the fields in the same order
 * and uses the stored version to default fields added in later versions. CopyFrom copies by
 * writing the source to memory and reading it back, then carries over the graph axes and input
 * zone, which are not written.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.GraphAxisConvert;
using AT = CalroVex.Common.LegacyTriFileFormat.AnalysisAxesType;

namespace CalroVex.CommonComponents.Analysis
{
	/// <summary>
	/// This is the actual input data of a matrix results analysis. It can satisfy a 
	/// AnalysisMatrixInputDefinition defintion in that it stores an input zone's results matrix
	/// and other parameters that when associated with the definition can run or initialize an 
	/// AnalysisModel
	/// </summary>
	public class AnalysisMatrixInputData : AnalysisInputData
	{
		#region Private Constants

		/// <summary>
		/// Current format version, written with every object. FastReadContent compares the stored
		/// version against 1 to 9 to decide which later fields exist, so a new field needs this
		/// raised and a matching version guard on the read side.
		/// </summary>
		private byte Version
		{
			get { return 10; }
		}

		/// <summary>
		/// Type id given to both the write helper and the read helper, so the two must agree for a
		/// stream to be read back as this class.
		/// </summary>
		private short ObjectTypeId
		{
			get { return 12052; }
		}

        #endregion

		#region Private Fields

		private Guid _inputZoneId;
		/// <summary>
		/// Set from the definition or from the stream. SatisfiesRequirements and the blank-output
		/// write path loop over this count, not over the list sizes.
		/// </summary>
		private int _regionCount;
		private AnalysisAxesType _axesType;
        private string _fileName = string.Empty;
		private string _stepName = string.Empty;
		private string _filePath = string.Empty;
		private string _hostFilePath = string.Empty;
        /// <summary>
        /// Input, limits and output lists hold one slot per region. The definition constructor
        /// fills them with nulls so that regions can be assigned by index later.
        /// </summary>
        private readonly List<AnalysisMatrix> _inputData = new List<AnalysisMatrix>();
		/// <summary>
		/// One list of point numbers per entry. Each list is written as its own external data block
		/// and read back as a count followed by that many ints.
		/// </summary>
		private readonly List<List<int>> _inputDataPointNumbers = new List<List<int>>();
		private readonly List<AnalysisMatrix> _outputData = new List<AnalysisMatrix>();
        private AnalysisVariables _variables;
		private readonly List<AnalysisLimits> _limits = new List<AnalysisLimits>();
		private readonly PointRangeCollection _pointRanges = new PointRangeCollection();
		private readonly List<IResultsZone> _outputZones = new List<IResultsZone>();
		private readonly List<AnalysisUserEquation> _compiledEquations = new List<AnalysisUserEquation>();
		/// <summary>
		/// Not written by FastWriteContent. CopyFrom copies this array itself after the serialized
		/// copy succeeds.
		/// </summary>
		private IAnalyseableViewAxis[] _graphAxes;
		private AnalysisAxesNeedGraphValues _needGraphValues;
		private bool _decreasingX;
		private ScalarBucket _summaryScalars = new ScalarBucket();
		/// <summary>
		/// Defaults to Y1, and FastReadContent resets it to Y1 for streams older than version 9.
		/// </summary>
		private int _yVariableIndexLimitsApplyTo = (int) AnalysisAxis.Y1;

		#endregion Private Fields

        #region Public Fields/Properties

		public Guid InputZoneId
		{
			get
			{
				return _inputZoneId;
			}
			set
			{
				_inputZoneId = value;
			}
		}

		/// <summary>
		/// Only _inputZoneId is serialized. This reference is never written, and CopyFrom shares it
		/// with the source.
		/// </summary>
		private IResultsZone _inputZone;
		public IResultsZone InputZone
		{
			get { return _inputZone; }
			set { _inputZone = value; }
		}

		/// <summary>
		/// Path where the model currently resides. Model-dependent only.
		/// </summary>
		public string FilePath
		{
			get { return _filePath; }
			set { _filePath = value; }
		}

		/// <summary>
		/// Path where the data originated before our analysis modifications to it. Either the AV data file or the data
		/// behind this whole model's filePath field if it has been modified.
		/// </summary>
		public string HostFilePath
		{
			get { return _hostFilePath; }
			set { _hostFilePath = value; }
		}

		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}

		public string StepName
		{
			get { return _stepName; }
			set { _stepName = value; }
		}

		public int RegionCount
		{
			get { return _regionCount; }
		}

		public List<AnalysisMatrix> InputData
		{
			get { return _inputData; }
		}

		public List<List<int>> InputDataPointNumbers
		{
			get { return _inputDataPointNumbers; }
		}

		public List<AnalysisMatrix> OutputData
		{
			get { return _outputData; }
		}

		public AnalysisVariables Variables
		{
			get { return _variables; }
		}

		public List<AnalysisLimits> Limits
		{
			get { return _limits; }
		}

		public PointRangeCollection PointRanges
		{
			get { return _pointRanges; }
		}

		public List<IResultsZone> OutputZones
		{
			get { return _outputZones; }
		}

		public List<AnalysisUserEquation> CompiledEquations
		{
			get { return _compiledEquations; }
		}

		public IAnalyseableViewAxis[] GraphAxes
		{
			get { return _graphAxes; }
			set { _graphAxes = value; }
		}

		public AnalysisAxesNeedGraphValues ViewAxesNeedGraphValues
		{
			get { return _needGraphValues; }
		}

		internal ScalarBucket SummaryScalars
		{
			get { return _summaryScalars; }
			set { _summaryScalars = value; }
		}

		public bool DecreasingX
		{
			get { return _decreasingX; }
			set { _decreasingX = value; }
		}

		public int YVariableIndexLimitsApplyTo
		{
			get { return _yVariableIndexLimitsApplyTo; }
			set { _yVariableIndexLimitsApplyTo = value; }
		}

		#endregion Public Fields/Properties

		#region Constructor/Destructor

		#region AnalysisMatrixInputData(definition) Constructor

		public AnalysisMatrixInputData(AnalysisMatrixInputDefinition definition)
			: base(AnalysisInputDataType.ResultsMatrix)
		{
			// Example: RequiredRegionCount 2 leaves _inputData, _limits and _outputData each
			// holding [null, null] until the regions are filled in.
			_regionCount = definition.RequiredRegionCount;

			_axesType = definition.AxesType;

			for (var index = 0; index < _regionCount; index++)
			{
				_inputData.Add(null);
				_limits.Add(null);
				_outputData.Add(null);
			}

			// Variables and graph-value flags are built for the definition's axes type. The
			// parameterless constructor below leaves _variables null.
			_variables = new AnalysisVariables(_axesType);
			_needGraphValues = new AnalysisAxesNeedGraphValues(_axesType);
		}

		#endregion AnalysisMatrixInputData(definition) Constructor

		#region AnalysisMatrixInputData() Constructor

		public AnalysisMatrixInputData()
			: base(AnalysisInputDataType.ResultsMatrix)
		{
			_needGraphValues = new AnalysisAxesNeedGraphValues();
		}

		#endregion AnalysisMatrixInputData() Constructor

		#region AnalysisMatrixInputData(BinaryReader reader, IFastSerializationLog log, object o) Constructor

		/// <summary>
		/// All fields come from the stream through Read, which runs the version-aware
		/// FastReadContent.
		/// </summary>
		public AnalysisMatrixInputData(BinaryReader reader, IFastSerializationLog log, object o)
			: base(AnalysisInputDataType.ResultsMatrix)
		{
			Read(reader, log, o);
		}

		#endregion AnalysisMatrixInputData(BinaryReader reader, IFastSerializationLog log, object o) Constructor

        #endregion Constructor/Destructor

		#region public methods

		#region public virtual bool SatisfiesRequirements(AnalysisInputDefinition definition, AnalysisModel model)

		/// <summary>
		/// Fails when any region has fewer rows than the definition requires, and adds one error
		/// per short region. Example: required 5 with region row counts 3 and 7 gives one error and
		/// false. Each of the first _regionCount input matrices is expected to be set.
		/// </summary>
		public override bool SatisfiesRequirements(AnalysisInputDefinition definition, AnalysisModel model)
		{
			CheckParameter.ForNull(definition, null);
			CheckParameter.ForNull(model, null);
			
			AnalysisMatrixInputDefinition matrixDefinition = definition as AnalysisMatrixInputDefinition;
			
			CheckParameter.ForAsFailure(matrixDefinition, null);
			bool result = true;
			for (int index = 0; index < _regionCount; index++)
			{
				if (matrixDefinition.RequiredPointCount > _inputData[index].RowCount)
				{
					model.Errors.Add(AnalysisErrorType.InsufficientPointsInCurveToRun, matrixDefinition.RequiredPointCount);
					result = false;
				}
			}
			return result;
		}

		#endregion public virtual bool SatisfiesRequirements(AnalysisInputDefinition definition, AnalysisModel model)

		#region public bool InitializeEquations(string modelName,
		//               List<string> equations, AnalysisCalculatedParameters parameters,
		//               AnalysisParameters inputParameters, AnalysisParameters outputParameters)

		public bool InitializeEquations(string modelName,
			List<string> equations, AnalysisCalculatedParameters parameters,
			AnalysisParameters inputParameters, AnalysisParameters outputParameters, out string errorMessage)
		{
			// Clearing first lets a repeated call replace the equations instead of adding to them.
			// Every equation is kept even if it fails to compile. Example: three equations where
			// the first and third fail gives false, with errorMessage holding the third one's
			// message.
			_compiledEquations.Clear();
			
			bool result = true;
			errorMessage = null;
			foreach (string equation in equations)
			{
				AnalysisUserEquation userEquation = new AnalysisUserEquation(modelName, equation,
					parameters, inputParameters, outputParameters);
				_compiledEquations.Add(userEquation);
				if (userEquation.Compiled == false)
				{
					result = false;
					errorMessage = userEquation.ErrorMessage;
				}
			}
			return result;
		}

		#endregion public bool InitializeEquations(string modelName,
		//               List<string> equations, AnalysisCalculatedParameters parameters,
		//               AnalysisParameters inputParameters, AnalysisParameters outputParameters)

        #region public bool CopyFrom(AnalysisMatrixInputData source)

		public bool CopyFrom(AnalysisMatrixInputData source)
		{
			// The copy is made by serializing the source into a memory stream and reading that
			// stream back into this object. Null context means output data is written as stored,
			// not in the blank-output form.
			bool copiedOK = false;
			try
			{
				using (MemoryStream theStream = new MemoryStream())
				{
					// The true argument keeps the memory stream open after the BinaryWriter is
					// disposed, so it can be rewound and read.
					using (BinaryWriter writer = new BinaryWriter(theStream, new System.Text.UTF8Encoding(), true))
					{
						using (LegacyTriFileFormatWriter formatWriter = new LegacyTriFileFormatWriter(writer, true))
						{
							source.Write(formatWriter, null, null, null);	
						}
					}
					// Rewinds to the start so Read sees the object from its first byte.
					theStream.Seek(0, SeekOrigin.Begin);
					using (BinaryReader reader = new BinaryReader(theStream))
					{
						Read(reader, new FastSerializationLog(), null);
						copiedOK = true;
					}
				}
			}
			catch
			{
				// A failed copy is reported through the return value.
			}
			// Any exception leaves copiedOK false. If Read failed partway, the fields it had
			// already read keep their new values.
			if (copiedOK)
			{
				if (source._graphAxes != null)
				{
					// A new array is made, but each element is the same axis object the source
					// holds.
					_graphAxes = new IAnalyseableViewAxis[source._graphAxes.Length];
					for (int ii = 0; ii < _graphAxes.Length; ii++)
					{
						_graphAxes[ii] = source._graphAxes[ii];
					}
				}
				_inputZone = source.InputZone;
			}
			return copiedOK;
		}
		#endregion public bool CopyFrom(AnalysisMatrixInputData source)

		/// <summary>
		/// Replaces every output slot with a single matrix copied from the first input matrix, so
		/// outputs of other regions are dropped. Needs _inputData to have at least one entry.
		/// </summary>
		public void ResetOutputData()
		{
			_outputData.Clear();
			_outputData.Add(new AnalysisMatrix());
			_outputData[0].CopyFrom(_inputData[0]);
		}

		#region public override EntityId? Write(IWriter writer, object context, ...)

		/// <summary>
		/// FastWriteContent is passed as the callback that writes the content under the entity id
		/// obtained here.
		/// </summary>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);
			FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version,
				FastWriteContent, context);
		
			return entityId;
		}

		#endregion public override EntityId? Write(IWriter writer, object context, ...)

        #region public override bool Read(...)

		public sealed override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			// PreRead reports whether content follows and gives the stored version. Only then is
			// the content read with that version, followed by PostRead.
			FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

			byte version;
			int preReadIntValue;
			bool alreadyRead = helper.PreRead(out version, out preReadIntValue);
			if (alreadyRead)
			{
				FastReadContent(reader, log, version, o);
				helper.PostRead();
			}
			return alreadyRead;
		}
		#endregion public override bool Read(...)

		#endregion public methods

        #region non-Public methods

		#region private void FastWriteContent(IWriter writer, EntityId entityId, object context)

		/// <summary>
		/// Field order here must match FastReadContent exactly: zone id, file name, region count,
		/// axes type, input, output, limits, variables, four obsolete flags, point ranges, first
		/// output zone, step name, point numbers, four legacy axis objects, remaining output zones,
		/// summary scalars, paths, decreasing-X, limit Y index, graph-value flags. Each
		/// WriteLegacyFormatOnly count or flag matches a ReadInt32 or ReadBoolean on the read side.
		/// </summary>
		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
			// Parent class
			base.Write(writer, context, entityId);

			writer.WriteField(entityId, Fields.ZoneId, _inputZoneId);
			writer.WriteField(entityId, Fields.FileName, _fileName);
			
			int count = _regionCount;
			writer.WriteField(entityId, Fields.RegionCount, _regionCount);
			
			writer.WriteEnumField(entityId, Fields.AnalysisAxesType, typeof(AnalysisAxesType), typeof(AT), (int)_axesType);
			
			count = _inputData.Count;
			// A list holding one null slot is written as a count of 0, so it reads back as an
			// empty list while _regionCount stays 1. Any other list has each entry written through
			// its own Write.
			if (count == 1 && _inputData[0] == null)
			{
				writer.WriteLegacyFormatOnly(0);
			}
			else
			{
				writer.WriteLegacyFormatOnly(count);
				for (int ii = 0; ii < count; ii++)
				{
					EntityId? subEntityId = _inputData[ii].Write(writer, context);
					// Each sub-matrix is tagged with its index so region order survives in the
					// entity form. The parent then links to it through the field below.
					writer.WriteField(subEntityId.Value, Fields.PositionInParent, ii, TargetFormatFlags.EntityIdAndReadWrite);

					// In order for this entity id to actually be used by the the fast serialization stuff to write the data in the new
					// fast serializing way, it has to be written as data with this form
					writer.WriteField(entityId, Fields.InputDataAsAnalysisMatrix, subEntityId);
				}
			}
			
			// v5 on
			if (context as string == "SaveBlankOutputData")
			{
				// This branch writes exactly _regionCount output matrices and puts a new empty
				// matrix in place of a missing or null slot. Example: region count 3 with one
				// stored output writes that output and then two blank matrices.
				writer.WriteLegacyFormatOnly(_regionCount);
				for (int ii = 0; ii < _regionCount; ii++)
				{
					AnalysisMatrix saveThis = (ii < _outputData.Count && _outputData[ii] != null) ? _outputData[ii] : new AnalysisMatrix();
					EntityId? subEntityId = saveThis.Write(writer, context);
					writer.WriteField(subEntityId.Value, Fields.PositionInParent, ii, TargetFormatFlags.EntityIdAndReadWrite);
					// In order for this entity id to actually be used by the the fast serialization stuff to write the data in the new
					// fast serializing way, it has to be written as data with this form
					writer.WriteField(entityId, Fields.OutputDataAsAnalysisMatrix, subEntityId);
				}
			}
			else
			{
				count = _outputData.Count;
				if (count == 1 && _outputData[0] == null)
				{
					writer.WriteLegacyFormatOnly(0);
				}
				else
				{
					writer.WriteLegacyFormatOnly(count);
					for (int ii = 0; ii < count; ii++)
					{
						EntityId? subEntityId = _outputData[ii].Write(writer, context);
						writer.WriteField(subEntityId.Value, Fields.PositionInParent, ii, TargetFormatFlags.EntityIdAndReadWrite);
						// In order for this entity id to actually be used by the the fast serialization stuff to write the data in the new
						// fast serializing way, it has to be written as data with this form
						writer.WriteField(entityId, Fields.OutputDataAsAnalysisMatrix, subEntityId);
					}
				}
			}
			// Null limit slots are written as one shared blank AnalysisLimits, created only on
			// first need. Example: [L, null, null] writes L and then the blank object twice, so
			// those slots read back as blank limits, not null.
			count = _limits.Count;
			if (count == 1 && _limits[0] == null)
			{
				writer.WriteLegacyFormatOnly(0);
			}
			else
			{
				writer.WriteLegacyFormatOnly(count);
				AnalysisLimits dummy = null;
				for (int ii = 0; ii < count; ii++)
				{
					AnalysisLimits saveThis = _limits[ii];
					if (saveThis == null)
					{
						if (dummy == null)
						{
							dummy = new AnalysisLimits();
						}
						saveThis = dummy;
					}
					EntityId? subEntityId = saveThis.Write(writer, context);
					writer.WriteField(subEntityId.Value, Fields.PositionInParent, ii, TargetFormatFlags.EntityIdAndReadWrite);
					// In order for this entity id to actually be used by the the fast serialization stuff to write the data in the new
					// fast serializing way, it has to be written as data with this form
					writer.WriteField(entityId, Fields.AnalysisLimits, subEntityId);
				}
			}

			// A presence flag comes before the variables, and the reader reads them only when the
			// flag is true.
			writer.WriteLegacyFormatOnly(_variables != null);
			if (_variables != null)
			{
				EntityId? subEntityId = _variables.Write(writer, context);
				writer.WriteField(entityId, Fields.Variables, subEntityId);
			}
			
			// v1 on
			// Obsolete axis log and factor entries are always written as absent
			writer.WriteLegacyFormatOnly(false);
			// Each false flag matches one ReadBoolean in FastReadContent, which then skips its
			// obsolete log or factor read. The count of four flags must stay the same on both
			// sides.
			writer.WriteLegacyFormatOnly(false);
			writer.WriteLegacyFormatOnly(false);
			writer.WriteLegacyFormatOnly(false);

			EntityId? pointRanges = _pointRanges.Write(writer, context);
			writer.WriteField(entityId, Fields.PointRanges, pointRanges);

			// v2
			int outputCount = _outputZones.Count;
			// Only the first output zone is written here, behind a presence flag. The rest follow
			// in the v5 section after the full count, with the loop starting at 1. Example: three
			// zones write flag true and zone 0 here, then count 3 and zones 1 and 2 later.
			writer.WriteLegacyFormatOnly(outputCount > 0);
			if (outputCount > 0)
			{
				EntityId? subEntityId = ((IWritable)_outputZones[0]).Write(writer, context, null);
				writer.WriteField(subEntityId.Value, Fields.PositionInParent, 0, TargetFormatFlags.EntityIdAndReadWrite);
				writer.WriteField(entityId, Fields.OutputZone, subEntityId);
			}

			// v3
			writer.WriteField(entityId, Fields.StepName, _stepName);
			count = _inputDataPointNumbers.Count;
			writer.WriteLegacyFormatOnly(count);
			for (int ii = 0; ii < count; ii++)
			{
				// Each point-number list gets its own entity holding its count and an external
				// data block named by a fresh GUID in "n" form. The block is filled by writing
				// every int in turn.
				EntityId subEntityId = writer.GetNextEntityId();
				int count2 = _inputDataPointNumbers[ii].Count;
				writer.WriteField(subEntityId, Fields.InputDataPointNumbersCount, count2);
				writer.WriteExternalDataField<Field<IImmutableValueTypeList<int>>, List<int>>(
					subEntityId, Fields.InputDataPointNumbers, Guid.NewGuid().ToString("n"), _inputDataPointNumbers[ii],
					(list, ew) =>
					{
						for (int kk = 0, mm = list.Count; kk < mm; kk++)
						{
							ew.Write(list[kk]);
						}
					});
				writer.WriteField(subEntityId, Fields.PositionInParent, ii, TargetFormatFlags.EntityIdAndReadWrite);
				// This is making use of the fact you can have a non-persistent field just as a general linking entity id, not
				// as a full on field itself, in order to be able to get the fast serialization stuff to track the serializing
				// of this particular data.
				writer.WriteField(entityId, Fields.InputDataPointNumbersEntity, subEntityId);
			}
			
			// v4
			LegacyDoNotUseAnalysisAxesAbsolute byVariableIndexXAboutXZero = new LegacyDoNotUseAnalysisAxesAbsolute();
			// New, default legacy axis objects are written only to keep the version 4 layout. The
			// reader reads the same four in the same order and discards them.
			byVariableIndexXAboutXZero.Write(writer, context);
			LegacyDoNotUseAnalysisAxesLogBase byVariableIndexXLogBase = new LegacyDoNotUseAnalysisAxesLogBase();
			byVariableIndexXLogBase.Write(writer, context);
			LegacyDoNotUseAnalysisAxesAbsolute yVariableAboutXZero = new LegacyDoNotUseAnalysisAxesAbsolute();
			yVariableAboutXZero.Write(writer, context);
			LegacyDoNotUseAnalysisAxesLogBase yVariableLogBase = new LegacyDoNotUseAnalysisAxesLogBase();
			yVariableLogBase.Write(writer, context);

			// v5
			outputCount = _outputZones.Count;
			writer.WriteLegacyFormatOnly(outputCount);
			for (int ii = 1; ii < outputCount; ii++)
			{
				EntityId? subEntityId = ((IWritable)_outputZones[ii]).Write(writer, context);
				writer.WriteField(subEntityId.Value, Fields.PositionInParent, ii, TargetFormatFlags.EntityIdAndReadWrite);
				writer.WriteField(entityId, Fields.OutputZone, subEntityId);
			}

			// v6
			EntityId? summaries = _summaryScalars.Write(writer, context);
			writer.WriteField(entityId, Fields.SummaryScalarBucket, summaries);

			// v7
			writer.WriteField(entityId, Fields.FilePath, _filePath);
			writer.WriteField(entityId, Fields.HostFilePath, _hostFilePath);

			// v8
			writer.WriteField(entityId, Fields.DecreasingX, _decreasingX);

			// v9
			int val = _yVariableIndexLimitsApplyTo;
			// The int index is written as a constant field together with the keyword that
			// AnalysisAxis.EavFormatMapping gives for it.
			writer.WriteConstantField(entityId, Fields.YVariableIndexLimitsApplyTo, val, ((ILookupValue)AnalysisAxis.EavFormatMapping).Get<Keyword>(val));

			// v10
			EntityId? analysisAxesNeedGraphValues = _needGraphValues.Write(writer, context);
			// Written last, as the version 10 field, and read last when the stored version is
			// above 9.
			writer.WriteField(entityId, Fields.AnalysisAxesNeedGraphValues, analysisAxesNeedGraphValues);
		}

		#endregion private void FastWriteContent(IWriter writer, EntityId entityId, object context)


		#region private void FastReadContent()

		/// <summary>
		/// Reads back the same layout FastWriteContent writes. Each field added after version 1 is
		/// first reset to its default and read only when thisVersion is high enough. Example: a
		/// version 6 stream restores the summary scalars but leaves the file paths empty,
		/// DecreasingX false and the limit index Y1.
		/// </summary>
		private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			//Parent class
			base.Read(reader, log, o);

            // A Guid is read as its 16 raw bytes.
            _inputZoneId = new Guid(reader.ReadBytes(16));
            // v1
            _fileName = reader.ReadString();

			// v0
            _regionCount = reader.ReadInt32();
            _axesType = (AnalysisAxesType)reader.ReadInt32();

            // Each list is cleared and rebuilt from the stored count, so its length follows the
            // stream and not _regionCount.
            int count = reader.ReadInt32();
            _inputData.Clear();

			for (int ii = 0; ii < count; ii++)
			{
				AnalysisMatrix matrix = new AnalysisMatrix();
                matrix.Read(reader, log, o);
                _inputData.Add(matrix);
			}

			count = reader.ReadInt32();
			_outputData.Clear();
			for (int ii = 0; ii < count; ii++)
			{
				AnalysisMatrix matrix = new AnalysisMatrix();
				matrix.Read(reader, log, o);
				_outputData.Add(matrix);
			}

			count = reader.ReadInt32();
            _limits.Clear();

			for (int ii = 0; ii < count; ii++)
			{
				AnalysisLimits limits = new AnalysisLimits();
				limits.Read(reader, log, o);
				_limits.Add(limits);
			}

            _variables = null;
			// _variables stays null unless the presence flag is set.
			bool haveVariables = reader.ReadBoolean();
			if (haveVariables)
			{
                _variables = new AnalysisVariables();
                _variables.Read(reader, log, o);
			}

			//v1
			bool readBool = reader.ReadBoolean();
			if (readBool)
			{
				AnalysisAxesLogs dummyLogs = new AnalysisAxesLogs();
				dummyLogs.Read(reader, log, o);
			}
			
			readBool = reader.ReadBoolean();
			if (readBool)
			{
				AnalysisAxesFactors dummyFactors = new AnalysisAxesFactors();
				dummyFactors.Read(reader, log, o);
			}

            readBool = reader.ReadBoolean(); 
            if (readBool)
            {
				AnalysisAxesLogs dummyLogs = new AnalysisAxesLogs();
				dummyLogs.Read(reader, log, o);
            }

            readBool = reader.ReadBoolean();
            if (readBool)
            {
				AnalysisAxesFactors dummyFactors = new AnalysisAxesFactors();
				dummyFactors.Read(reader, log, o);
            }

			_pointRanges.Read(reader, log, o);

            //V2
			_outputZones.Clear();
			// Zones are always recreated as AnalysisZone, whatever type was written, and the first
			// comes from this flag.
			readBool = reader.ReadBoolean();
            if (readBool)
            {
				_outputZones.Add(new AnalysisZone());
                (_outputZones[0] as ILegacyFormatReadable).Read(reader, log, o);
            }
			_stepName = string.Empty;
			if (thisVersion > 1)
			{
				//v3
				_stepName = reader.ReadString();
			}
			// Older streams without point numbers leave this list empty.
			_inputDataPointNumbers.Clear();
			if (thisVersion > 2)
			{
				//v3
				count = reader.ReadInt32();
				for (int ii = 0; ii < count; ii++)
				{
					List<int> dataPointNumbers = new List<int>();
					_inputDataPointNumbers.Add(dataPointNumbers);

					int count2 = reader.ReadInt32();
					for (int jj = 0; jj < count2; jj++)
					{
						int number = reader.ReadInt32();
						dataPointNumbers.Add(number);
					}
				}
			}
			// Built with the axes type read above. They are only read to move past the version 4
			// data, and their values are discarded.
			LegacyDoNotUseAnalysisAxesLogBase byVariableIndexXLogBase = new LegacyDoNotUseAnalysisAxesLogBase(_axesType);
			LegacyDoNotUseAnalysisAxesAbsolute byVariableIndexXAboutXZero = new LegacyDoNotUseAnalysisAxesAbsolute(_axesType);
			LegacyDoNotUseAnalysisAxesAbsolute yVariableAboutXZero = new LegacyDoNotUseAnalysisAxesAbsolute(_axesType);
			LegacyDoNotUseAnalysisAxesLogBase yVariableLogBase = new LegacyDoNotUseAnalysisAxesLogBase(_axesType);
			if (thisVersion > 3)
			{
				// thisVersion v4
				// These obsolete values are read only to move past them in the stream
				byVariableIndexXAboutXZero.Read(reader, log, o);
				byVariableIndexXLogBase.Read(reader, log, o);
				yVariableAboutXZero.Read(reader, log, o);
				yVariableLogBase.Read(reader, log, o);
			}

			if (thisVersion > 4)
			{
				// thisVersion v5
				int outputCount = reader.ReadInt32();
				// Starts at 1 because zone 0 came from the version 2 flag. Indexing
				// _outputZones[ii] relies on that zone being present, and the writer sets the flag
				// whenever the count is above zero.
				for (int ii = 1; ii < outputCount; ii++)
				{
					_outputZones.Add(new AnalysisZone());
					(_outputZones[ii] as ILegacyFormatReadable).Read(reader, log, o);
				}
			}

			// A fresh bucket replaces the old one, so streams before version 6 end up with an
			// empty one.
			_summaryScalars = new ScalarBucket();
			if (thisVersion > 5)
			{
				// thisVersion v6
				_summaryScalars.FastRead(reader, log, o);
			}
			
			_filePath = string.Empty;
			_hostFilePath = string.Empty;
			if (thisVersion > 6)
			{
				// thisVersion v7 on
				_filePath = reader.ReadString();
				_hostFilePath = reader.ReadString();
			}
			
			_decreasingX = false;
			if (thisVersion > 7)
			{
				// thisVersion v8 on
				_decreasingX = reader.ReadBoolean();
			}

			_yVariableIndexLimitsApplyTo = (int) AnalysisAxis.Y1;
			if (thisVersion > 8)
			{
				// thisVersion v9 on
				_yVariableIndexLimitsApplyTo = reader.ReadInt32();
			}

			// Rebuilt for the axes type just read. A version 10 stream then overwrites it with the
			// stored flags.
			_needGraphValues = new AnalysisAxesNeedGraphValues(_axesType);
			if (thisVersion > 9)
			{
				_needGraphValues.Read(reader, log, o);
			}
		}

		#endregion private void FastReadContent()

        #endregion non-Public methods
	}
}
