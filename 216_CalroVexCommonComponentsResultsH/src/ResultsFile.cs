/*
 * Holds one results document: file-level scalars (name, instrument details, file names, run date),
 * comments, attachments, an optional sample, geometry, procedure and options, and an ordered list
 * of zones that carry the measured matrices. Change notifications from every child object are
 * funnelled into one TransactedEventsManager. The file's transaction manager is pushed down to all
 * children, and that manager's Key becomes the lock object used by nearly every member.
 * Persistence writes and reads the parts in one fixed order, gated by a format version. Matrix
 * columns can be moved to a temporary file and back, and copies of the sample and geometry are
 * kept so later edits can be detected or undone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public partial class ResultsFile : IResultsFile, IResultsFileMain, ICloneable, IDeepCopyableFrom, IEnumerable, IVeryFastSerializable, IHasScalars, IHasMetadata, ITransactionable, IDisposable, IResultsFileEx, IResultsMatrixCalculatorFactory, IAttachableTo, ICommentable, IHasGeometry, IHasOptions, IHasProcedure, IHasSample, IGraphTextItems, ISummaryScalars, IResultsFileDataLoad
	{
		/// <summary>
		/// Identity of the file itself, not of its zones. FastWriteContent writes it first and
		/// FastReadContent replaces it, so a reloaded file keeps the identity it was saved with.
		/// </summary>
		private Guid _id = Guid.NewGuid();
		/// <summary>
		/// Zones in display order; a zone's index is simply its position, so inserting or removing
		/// a zone shifts the indices of every zone after it.
		/// </summary>
		private readonly ResultsZoneList _zones = new ResultsZoneList();
		private readonly CommentList _comments = new CommentList();
		/// <summary>
		/// File-level scalar pool; most properties below are thin wrappers that read or write one
		/// ScalarIds entry here.
		/// </summary>
		private readonly ResultsScalars _scalars = new ResultsScalars(ScalarBucketIdsResults.ResultsFileScalars);
		private readonly AttachmentList _attachments = new AttachmentList();
		/// <summary>
		/// Swapped only through the Sample property, so event subscriptions and disposal stay
		/// paired with the instance that is current.
		/// </summary>
		private Sample _sample = null;
		/// <summary>
		/// Copy taken by BackupObjects or after a read; SampleChanged compares against it and
		/// ReloadSample restores from it.
		/// </summary>
		private Sample _backupSample;
		private IGeometry _geometry = null;
		/// <summary>
		/// Geometry counterpart of _backupSample, used by GeometryChanged and ReloadGeometry.
		/// </summary>
		private IGeometry _backupGeometry;
		private Procedure _procedure = null;
		private Options _options = null;
		/// <summary>
		/// Every change notification of the file goes out through this manager, including ones
		/// forwarded from child objects.
		/// </summary>
		private readonly TransactedEventsManager _events;
		/// <summary>
		/// Never left null by the setter; a null assignment installs a fresh TransactionManager
		/// instead.
		/// </summary>
		private ITransactionManager _transactionManager;
		private bool _alreadyDisposed = false;
		/// <summary>
		/// Set by the constructor and persisted as the last field of the stream, so it only
		/// survives a round trip for format version 3 and above.
		/// </summary>
		private bool _isThermalFile = false;
		private IResultsDoc _doc = null;

		/// <summary>
		/// Lock for most members. The TransactionManager setter replaces it with the manager's Key,
		/// so after construction the file and its transaction manager share one lock.
		/// </summary>
		protected object Key = new object();

		public TransactedEventsManager Events => _events;

		public bool AlreadyDisposed => _alreadyDisposed;

		public IResultsDoc Doc
		{
			get => _doc;
			// Raises DocPropertySet on every assignment, even when the same document is assigned
			// again.
			set
			{
				_doc = value;
				_events.Changed(new DocPropertySet());
			}
		}

		public Guid Id
		{
			get => _id;
			set
			{
				lock (Key)
				{
					_id = value;
				}
			}
		}

		public virtual bool HasParametersToShow => false;


		/// <summary>
		/// The document argument is ignored here; the result is the same list GetFileParameters
		/// builds.
		/// </summary>
		public virtual List<string[]> GetListOfParameters(IAppDoc doc)
		{
			List<string[]> parameters = GetFileParameters();
			return parameters;
		}

		public virtual List<IParameterInformation> GetListOfParametersWithId(IAppDoc doc)
		{
			List<IParameterInformation> parameters = GetFileParametersWithId();
			return parameters;
		} 
		/// <summary>
		/// The standardUser flag is ignored in this class and the full scalar-based list is
		/// returned.
		/// </summary>
		public virtual List<IParameterInformation> GetListOfParametersWithId(IAppDoc doc, bool standardUser)
		{
			List<IParameterInformation> parameters = GetFileParametersWithId();
			return parameters;
		}

		/// <summary>
		/// Flattens GetFileParametersWithId into string arrays of name, value and id text; section
		/// rows get a fourth element "H" so callers can tell headers from values. A header row
		/// becomes four elements, each scalar row three.
		/// </summary>
		public List<string[]> GetFileParameters()
		{
			var fileParameters = new List<string[]>();

			List<IParameterInformation> internalList = GetFileParametersWithId();
			if (internalList != null)
			{
				fileParameters.AddRange(internalList.Select(parameter => parameter.IsSection ? new[] { parameter.Name, parameter.Value, parameter.Id.ToString(), "H" } : new[] { parameter.Name, parameter.Value, parameter.Id.ToString() }));
			}

			return fileParameters;
		}

		/// <summary>
		/// Builds a header row followed by one row per visible file scalar. A scalar is skipped
		/// silently when it is null, has an empty variable id or its variable is unknown to
		/// VariablesManager, so the result always has at least the header row.
		/// </summary>
		public List<IParameterInformation> GetFileParametersWithId()
		{
			var result = new List<IParameterInformation>
			{
				new ParameterInformation() { Name = Properties.Resources.FileParameters, Value = string.Empty, IsSection = true }
			};

			foreach (var scalarLocation in _scalars.VisibleScalars)
			{
				var scalar = _scalars.GetScalar(scalarLocation);
				if (scalar != null)
				{
					var id = scalar.VariableId;
					if (id != Guid.Empty)
					{
						var variable = VariablesManager.Instance.FindVariable(id);
						if (variable != null)
						{
							// Relies on MainApp.App implementing IVariablesApp; the name and
							// numeric value are rendered with the user's variable preferences.
							var vPreferences = ((MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences);
							string name = variable.GetCurrentName(vPreferences, "{0}");
							string value;
							// Numeric scalars are formatted by their variable, dates in the
							// current culture, and anything else is taken as its stored string.
							if (scalar.IsNumeric)
							{
								value = variable.Format(scalar.GetDouble(), vPreferences);
							}
							else if (scalar.StorageType == ValueStorageType.DateTime)
							{
								value = scalar.GetDateTime().ToString(CultureInfo.CurrentCulture);
							}
							else
							{
								value = scalar.GetString();
							}

							result.Add(new ParameterInformation()
							{
								Name = name,
								Value = value,
								Id = scalar.Id,
								IsSection = false,
							});
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Unlike GetFileParameters, this builds a fixed list of four rows (run date, version
		/// number, original and current file name) behind the header, without scanning the scalar
		/// pool.
		/// </summary>
		public List<string[]> GetBasicFileParameters()
		{
			var fileParameters = new List<string[]>();

			var result = new List<IParameterInformation>
			{
				new ParameterInformation() { Name = Properties.Resources.FileParameters, Value = string.Empty, IsSection = true }
			};

			// RunDateTime falls back to DateTime.MinValue when no run date scalar exists, so that
			// value is what gets shown then.
			result.Add(new ParameterInformation()
			{
				Name = Properties.Resources.RunDate,
				Value = RunDateTime.ToString(CultureInfo.CurrentCulture),
				Id = ScalarIds.RunDateTime,
				IsSection = false,
			});
			result.Add(new ParameterInformation()
			{
				Name = Properties.Resources.TriosVersion,
				Value = TriosVersionNumber,
				Id = ScalarIds.TriosVersionNumber,
				IsSection = false,
			});
			result.Add(new ParameterInformation()
			{
				Name = Properties.Resources.OriginalFileName,
				Value = OriginalFileName,
				Id = ScalarIds.OriginalFileName,
				IsSection = false,
			});
			result.Add(new ParameterInformation()
			{
				Name = Properties.Resources.CurrentFileName,
				Value = FullFileName,
				Id = ScalarIds.FullFileName,
				IsSection = false,
			});

			if (result != null)
			{
				// Same conversion as GetFileParameters: the header row gets the trailing "H"
				// marker.
				fileParameters.AddRange(result.Select(parameter => parameter.IsSection ? new[] { parameter.Name, parameter.Value, parameter.Id.ToString(), "H" } : new[] { parameter.Name, parameter.Value, parameter.Id.ToString() }));
			}

			return fileParameters;
		}


		public int Count => _zones.Count;

		/// <summary>
		/// Valid indices run from 0 to Count - 1; anything else is rejected by CheckParameter
		/// before the list is touched.
		/// </summary>
		public ResultsZone this[int index]
		{
			get
			{
				lock (Key)
				{
					CheckParameter.ForOutOfRange(index, 0, Count - 1);
					return _zones[index];
				}
			}
		}

		public string Name
		{
			get
			{
				lock (Key)
				{
					// Reads through the pool indexer without a presence check; CreateDefault gives
					// the scalar a value during construction.
					return _scalars[ScalarIds.Name].GetString();
				}
			}
			set
			{
				lock (Key)
				{
					// A null name is rejected; an empty string is accepted.
					CheckParameter.ForNull(value);
					_scalars[ScalarIds.Name].SetValue(value);
				}
			}
		}

		public bool HasInstrumentName
		{
			get
			{
				lock (Key)
				{
					// An empty stored name counts the same as no name.
					return !string.IsNullOrEmpty(InstrumentName);
				}
			}
		}
		/// <summary>
		/// Returns an empty string when the scalar has never been set, so callers never see null
		/// from the getter.
		/// </summary>
		public virtual string InstrumentName
		{
			get
			{
				lock (Key)
				{
					if (_scalars.ContainsScalar(ScalarIds.InstrumentName))
					{
						return _scalars[ScalarIds.InstrumentName].GetString();
					}
					return string.Empty;
				}
			}
			set
			{
				lock (Key)
				{
					// Null is normalised to an empty string rather than rejected, unlike
					// InstrumentSerialNumber.
					_scalars[ScalarIds.InstrumentName].SetValue(string.IsNullOrEmpty(value) ? string.Empty : value);
				}
			}
		}

		/// <summary>
		/// Same empty-string fallback and null normalisation as InstrumentName.
		/// </summary>
		public virtual string InstrumentLocation
		{
			get
			{
				lock (Key)
				{
					if (_scalars.ContainsScalar(ScalarIds.InstrumentLocation))
					{
						return _scalars[ScalarIds.InstrumentLocation].GetString();
					}
					return string.Empty;
				}
			}
			set
			{
				lock (Key)
				{
					_scalars[ScalarIds.InstrumentLocation].SetValue(string.IsNullOrEmpty(value) ? string.Empty : value);
				}
			}

		}

		public bool HasInstrumentSerialNumber
		{
			get
			{
				lock (Key)
				{
					// An empty serial number counts the same as none.
					return !string.IsNullOrEmpty(InstrumentSerialNumber);
				}
			}
		}
		public virtual string InstrumentSerialNumber
		{
			get
			{
				lock (Key)
				{
					if (_scalars.ContainsScalar(ScalarIds.InstrumentSerialNumber))
					{
						return _scalars[ScalarIds.InstrumentSerialNumber].GetString();
					}
					return string.Empty;
				}
			}
			set
			{
				lock (Key)
				{
					// Null is rejected here, where InstrumentName and InstrumentLocation normalise
					// it.
					CheckParameter.ForNull(value);
					_scalars[ScalarIds.InstrumentSerialNumber].SetValue(value);
				}
			}
		}

		/// <summary>
		/// Only checks that the scalar exists, so a stored empty string still counts as having a
		/// company name.
		/// </summary>
		public bool HasCompanyName
		{
			get
			{
				lock (Key)
				{
					return _scalars.ContainsScalar(ScalarIds.CompanyName);
				}
			}
		}
		public string CompanyName
		{
			get
			{
				lock (Key)
				{
					if (HasCompanyName)
					{
						return _scalars[ScalarIds.CompanyName].GetString();
					}
					return string.Empty;
				}
			}
			set
			{
				lock (Key)
				{
					CheckParameter.ForNull(value);
					_scalars[ScalarIds.CompanyName].SetValue(value);
				}
			}
		}

		/// <summary>
		/// Presence check only; an empty stored version string still returns true.
		/// </summary>
		public bool HasTriosVersionNumber
		{
			get
			{
				lock (Key)
				{
					return _scalars.ContainsScalar(ScalarIds.TriosVersionNumber);
				}
			}
		}

		public string TriosVersionNumber
		{
			get
			{
				lock (Key)
				{
					if (HasTriosVersionNumber)
					{
						return _scalars[ScalarIds.TriosVersionNumber].GetString();
					}
					return string.Empty;
				}
			}
			set
			{
				lock (Key)
				{
					CheckParameter.ForNull(value);
					_scalars[ScalarIds.TriosVersionNumber].SetValue(value);
				}
			}
		}

		/// <summary>
		/// Reads the scalar without a presence check, unlike the instrument properties.
		/// </summary>
		public string FullFileName
		{
			get
			{
				lock (Key)
				{
					return _scalars[ScalarIds.FullFileName].GetString();
				}
			}
			set
			{
				lock (Key)
				{
					CheckParameter.ForNull(value);
					_scalars[ScalarIds.FullFileName].SetValue(value);
				}
			}
		}

		/// <summary>
		/// FastReadContent fills this from FullFileName when the stream holds none, and
		/// SetOriginalFileName only writes it while it is still empty.
		/// </summary>
		public string OriginalFileName
		{
			get
			{
				lock (Key)
				{
					return _scalars[ScalarIds.OriginalFileName].GetString();
				}
			}
			set
			{
				lock (Key)
				{
					CheckParameter.ForNull(value);
					_scalars[ScalarIds.OriginalFileName].SetValue(value);
				}
			}
		}

		public DateTime RunDateTime
		{
			get
			{
				lock (Key)
				{
					// A file that never recorded a run date reports DateTime.MinValue.
					return _scalars.ContainsScalar(ScalarIds.RunDateTime) ? _scalars[ScalarIds.RunDateTime].GetDateTime() : DateTime.MinValue;
				}
			}
			set
			{
				lock (Key)
				{
					CheckParameter.ForNull(value);
					_scalars[ScalarIds.RunDateTime].SetValue(value);
				}
			}
		}

		/// <summary>
		/// Persisted as a long in the scalar pool and cast back on read; CreateDefault sets
		/// Undefined.
		/// </summary>
		public InstrumentType InstrumentType
		{
			get
			{
				lock (Key)
				{
					return (InstrumentType)_scalars[ScalarIds.InstrumentType].GetLong();
				}
			}
			set
			{
				lock (Key)
				{
					_scalars[ScalarIds.InstrumentType].SetValue((long)value);
				}
			}
		}

		/// <summary>
		/// Returns a new snapshot list; later zone changes are not reflected in it.
		/// </summary>
		public List<string> ZoneNames
		{
			get
			{
				lock (Key)
				{
					return _zones.Select(zone => zone.Name).ToList();
				}
			}
		}

		public List<Guid> ZoneIds
		{
			get
			{
				lock (Key)
				{
					return _zones.Select(zone => zone.Id).ToList();
				}
			}
		}

		public Sample BackupSample
		{
			get
			{
				lock (Key)
				{
					return _backupSample;
				}
			}
			protected set
			{
				lock (Key)
				{
					_backupSample = value;
				}
			}
		}

		/// <summary>
		/// True only when both a sample and a backup exist and their scalar pools differ, ignoring
		/// SampleFileName so a changed sample file name alone does not count as a sample change.
		/// With either side null the answer is false.
		/// </summary>
		public bool SampleChanged
		{
			get
			{
				bool result = false;

				if (Sample != null && BackupSample != null)
				{
					result = !ScalarsMatch(Sample.ScalarPool, BackupSample.ScalarPool,
						new List<Guid> { ScalarIds.SampleFileName });
				}

				return result;
			}
		}

		/// <summary>
		/// Only geometries implementing IGeometryScalars are compared; any other geometry always
		/// reports unchanged.
		/// </summary>
		public bool GeometryChanged
		{
			get
			{
				bool result = false;

				if (Geometry is IGeometryScalars geometry && BackupGeometry != null)
				{
					result = !geometry.Matches(BackupGeometry);
				}

				return result;
			}
		}

		public IGeometry BackupGeometry
		{
			get
			{
				lock (Key)
				{
					return _backupGeometry;
				}
			}
			protected set
			{
				lock (Key)
				{
					_backupGeometry = value;
				}
			}
		}

		/// <summary>
		/// Plain flag with no logic in this class.
		/// </summary>
		public bool PreventEndRun
		{
			get; set;
		}

		/// <summary>
		/// Base files report an undefined range; derived classes may override.
		/// </summary>
		public virtual InstrumentRange InstrumentRange => InstrumentRange.Undefined;

		public virtual bool IsThermalResultsFile => _isThermalFile;
		/// <summary>
		/// Follows IsThermalResultsFile unless overridden.
		/// </summary>
		public virtual bool CanSaveAsUA => IsThermalResultsFile;
		public virtual bool CanSaveAsOMN => false;

		#region ----- Construction and Creation -----

		public ResultsFile() : this(false)
		{
		}

		/// <summary>
		/// Order matters: the scalar owner and event manager must exist before TransactionManager
		/// is assigned, and the manager must be in place (it also replaces Key and sets _scalars'
		/// manager) before CreateDefault writes the Name and InstrumentType scalars. The thermal
		/// flag is stored last.
		/// </summary>
		public ResultsFile(bool isThermalFile)
		{
			_scalars.Owner = this;
			_events = new TransactedEventsManager(this);
			MetadataEx = new Dictionary<string, object>();
			TransactionManager = new TransactionManager();
			CreateDefault();
			_isThermalFile = isThermalFile;
		}

		/// <summary>
		/// Empties comments, attachments and zones, then resets the sub-objects through their
		/// setters so each old instance is unsubscribed and disposed, and finally restores the
		/// default Name and InstrumentType. Backup sample and geometry are not touched here.
		/// </summary>
		public void Clear()
		{
			lock (Key)
			{
				_comments.Clear();
				_attachments.Clear();
				RemoveAllZones();
				_scalars.Dispose();
				Sample = null;
				// The Geometry setter raises its change event only when a geometry was present.
				Geometry = null;
				Procedure = null;
				Options = null;
				SetDefaults();
			}
		}

		/// <summary>
		/// Removes zones only, raising one removal event per zone; scalars, sample and the other
		/// sub-objects stay.
		/// </summary>
		public void ClearData()
		{
			lock (Key)
			{
				RemoveAllZones();
			}
		}

		/// <summary>
		/// Runs from the constructor, so every file starts with the default name resource and
		/// InstrumentType.Undefined.
		/// </summary>
		public void CreateDefault()
		{
			lock (Key)
			{
				Name = Properties.Resources.ResultsFileDefaultName;
				InstrumentType = InstrumentType.Undefined;
			}
		}

		public virtual void SetDefaults()
		{
			lock (Key)
			{
				CreateDefault();
			}
		}

		/// <summary>
		/// Only the sample gets a real default here; the procedure and options hooks are empty in
		/// this class.
		/// </summary>
		public virtual void CreateDefaultObjects()
		{
			lock (Key)
			{
				CreateDefaultSample();
				CreateDefaultProcedure();
				CreateDefaultOptions();
			}
		}
		/// <summary>
		/// A procedure is created only when the instrument implements IInstrumentProcedure;
		/// otherwise the current Procedure is left as it is.
		/// </summary>
		public virtual void CreateDefaultObjects(IInstrument instr)
		{
			lock (Key)
			{
				CreateDefaultSample();
				if (instr is IInstrumentProcedure)
				{
					Procedure = (instr as IInstrumentProcedure).ProcedureFactory.CreateDefaultProcedure();
				}
				CreateDefaultOptions();
			}
		}

		public virtual void CreateDefaultSample()
		{
			lock (Key)
			{
				Sample = GetDefaultSample();
			}
		}

		/// <summary>
		/// Hook for derived classes to supply a specialised Sample; CreateDefaultSample installs
		/// whatever this returns.
		/// </summary>
		public virtual Sample GetDefaultSample()
		{
			return new Sample();
		}

		/// <summary>
		/// Empty in this class; it only takes the lock.
		/// </summary>
		public virtual void CreateDefaultProcedure()
		{
			lock (Key)
			{
			}
		}

		public virtual void CreateDefaultOptions()
		{
			lock (Key)
			{
			}
		}

		/// <summary>
		/// Appends a zone of undefined procedure type at the end; all overloads funnel into the
		/// seven-argument InsertZone.
		/// </summary>
		public ResultsZone AddZone()
		{
			return AddZone(ProcedureType.Undefined);
		}

		public ResultsZone AddZone(ProcedureType procedureType, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false)
		{
			// Passing Count as the index means append.
			return InsertZone(Count, procedureType, AddDefaultVariables.No, FromExperiment.No, suppressActiveViewSwitch, includeScalarsInSpreadsheet);
		}

		public ResultsZone AddZone(ProcedureType procedureType, AddDefaultVariables addDefaultVariables, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false)
		{
			return InsertZone(Count, procedureType, addDefaultVariables, FromExperiment.No, suppressActiveViewSwitch, includeScalarsInSpreadsheet);
		}

		public ResultsZone AddZone(ProcedureType procedureType, AddDefaultVariables addDefaultVariables, FromExperiment fromExperiment, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false)
		{
			return InsertZone(Count, procedureType, addDefaultVariables, fromExperiment, suppressActiveViewSwitch, includeScalarsInSpreadsheet);
		}

		public ResultsZone InsertZone(int index, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false)
		{
			return InsertZone(index, ProcedureType.Undefined, AddDefaultVariables.No, FromExperiment.No, suppressActiveViewSwitch, includeScalarsInSpreadsheet);
		}

		public ResultsZone InsertZone(int index, ProcedureType procedureType, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false)
		{
			return InsertZone(index, procedureType, AddDefaultVariables.No, FromExperiment.No, suppressActiveViewSwitch, includeScalarsInSpreadsheet);
		}

		public ResultsZone InsertZone(int index, ProcedureType procedureType, AddDefaultVariables addDefaultVariables, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false)
		{
			return InsertZone(index, procedureType, addDefaultVariables, FromExperiment.No, suppressActiveViewSwitch, includeScalarsInSpreadsheet);
		}

		public ResultsZone InsertZone(int index, ProcedureType procedureType, AddDefaultVariables addDefaultVariables, FromExperiment fromExperiment, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false)
		{
			return InsertZone(index, procedureType, 0, addDefaultVariables, fromExperiment, suppressActiveViewSwitch, includeScalarsInSpreadsheet);
		}

		/// <summary>
		/// Index may range from 0 to Count inclusive: with 2 zones, 2 appends and 3 is rejected.
		/// The new zone first receives the visible numeric sample scalars, is subscribed to and
		/// given the transaction manager, typed, owned, inserted, optionally filled with default
		/// variables, and only then announced with ZoneAddedEventArgs carrying its index.
		/// </summary>
		public ResultsZone InsertZone(int index, ProcedureType procedureType, int rampType, AddDefaultVariables addDefaultVariables, FromExperiment fromExperiment, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false)
		{
			lock (Key)
			{
				CheckParameter.ForOutOfRange(index, 0, Count);

				ResultsZone zone = new ResultsZone();

				// Done before ConnectToZone and insertion, so these initial values are not
				// forwarded as change events.
				CopyScalarsFromSample(zone);

				// This can update scalars so it is important that it happens before
				// the zone is attached to the file and BeginProcessing is called.
				ConnectToZone(zone);
				zone.ProcedureType = procedureType;
				zone.RampType = rampType;

				zone.SetOwningFile(this);
				_zones.Insert(index, zone);

				// Each AddDefaultVariables value adds standard fundamentals, optionally extended
				// fundamentals, and optionally the calculated variables available for them; No
				// adds nothing.
				if (addDefaultVariables == AddDefaultVariables.StandardStored)
				{
					zone.Matrix.AddStandardFundamentalVariables();
				}
				else if (addDefaultVariables == AddDefaultVariables.StandardAndExtendedStored)
				{
					zone.Matrix.AddStandardFundamentalVariables();
					zone.Matrix.AddExtendedFundamentalVariables();
				}
				else if (addDefaultVariables == AddDefaultVariables.StandardStoredAndCalculated)
				{
					zone.Matrix.AddStandardFundamentalVariables();
					zone.Matrix.AddAvailableCalculatedVariables();
				}
				else if (addDefaultVariables == AddDefaultVariables.StandardAndExtendedStoredAndCalculated)
				{
					zone.Matrix.AddStandardFundamentalVariables();
					zone.Matrix.AddExtendedFundamentalVariables();
					zone.Matrix.AddAvailableCalculatedVariables();
				}

				// include scalars in spreadsheet is replaced by a more general variable visibility option.
				// This still stands because sometimes we need to insert the zone without changing the
				// selected variables.
				Events.Changed(new ZoneAddedEventArgs(index, fromExperiment, suppressActiveViewSwitch, includeScalarsInSpreadsheet));
				return zone;
			}
		}

		/// <summary>
		/// Inserts an already built zone: no sample scalars are copied and no variables are added,
		/// and listeners receive ZoneInsertedEventArgs instead of ZoneAddedEventArgs.
		/// </summary>
		public ResultsZone InsertZone(int index, ResultsZone zone, FromExperiment fromExperiment, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false)
		{
			lock (Key)
			{
				CheckParameter.ForOutOfRange(index, 0, Count);

				// This can update scalars so it is important that it happens before
				// the zone is attached to the file and BeginProcessing is called.
				ConnectToZone(zone);
				zone.SetOwningFile(this);
				_zones.Insert(index, zone);

				Events.Changed(new ZoneInsertedEventArgs(index, fromExperiment, suppressActiveViewSwitch, includeScalarsInSpreadsheet));
				return zone;
			}

		}

		/// <summary>
		/// The id and the zone are captured before removal so the event can still identify what was
		/// removed. DisconnectFromZone unsubscribes and disposes the zone before it leaves the
		/// list.
		/// </summary>
		public void RemoveZone(int index)
		{
			lock (Key)
			{
				CheckParameter.ForOutOfRange(index, 0, Count - 1);

				var zoneId = _zones[index].Id;
				var removedZone = _zones[index];

				DisconnectFromZone(_zones[index]);
				_zones.RemoveAt(index);

				Events.Changed(new ZoneRemovedEventArgs(index, zoneId, removedZone));
			}
		}

		/// <summary>
		/// Goes through the id; an unknown id yields -1 from IndexOf, which the range check in
		/// RemoveZone(int) rejects.
		/// </summary>
		public void RemoveZone(ResultsZone zone)
		{
			RemoveZone(zone.Id);
		}

		public void RemoveZone(Guid id)
		{
			lock (Key)
			{
				RemoveZone(IndexOf(id));
			}
		}

		/// <summary>
		/// Walks from the last index down so each removal leaves the remaining lower indices valid;
		/// each removal raises its own ZoneRemovedEventArgs.
		/// </summary>
		public void RemoveAllZones()
		{
			lock (Key)
			{
				int zoneCount = _zones.Count;
				for (int index = zoneCount - 1; index >= 0; index--)
				{
					RemoveZone(index);
				}
			}
		}

		public int IndexOf(ResultsZone zone)
		{
			lock (Key)
			{
				return _zones.IndexOf(zone);
			}
		}

		/// <summary>
		/// Returns the index of the first zone with this id, or -1 when none matches.
		/// </summary>
		public int IndexOf(Guid id)
		{
			lock (Key)
			{
				int index = -1;
				for (int j = 0; j < _zones.Count && index == -1; j++)
				{
					if (_zones[j].Id == id)
					{
						index = j;
					}
				}
				return index;
			}
		}

		/// <summary>
		/// Returns the first zone with the id, or null.
		/// </summary>
		public ResultsZone GetZone(Guid zoneId)
		{
			lock (Key)
			{
				ResultsZone zoneFound = null;
				for (int index = 0; index < Count && zoneFound == null; index++)
				{
					if (_zones[index].Id == zoneId)
					{
						zoneFound = _zones[index];
					}
				}
				return zoneFound;
			}
		}

		/// <summary>
		/// Both procedure type and ramp type must match; the first zone found wins and null means
		/// no match.
		/// </summary>
		public ResultsZone GetZone(ProcedureType type, int rampType)
		{
			lock (Key)
			{
				ResultsZone zoneFound = null;
				int index = 0;
				while (index < Count && zoneFound == null)
				{
					if (_zones[index].ProcedureType == type && _zones[index].RampType == rampType)
					{
						zoneFound = _zones[index];
					}

					index++;
				}
				return zoneFound;
			}
		}

		/// <summary>
		/// Null when the file has no zones.
		/// </summary>
		public ResultsZone LastZone()
		{
			if (Count > 0) return _zones[Count - 1];
			return null;
		}

		/// <summary>
		/// Gives every zone a fresh Guid and returns a map from old id to new id, for example to
		/// rewrite references elsewhere. Dictionary.Add throws if two zones shared an old id. Key
		/// is not taken here.
		/// </summary>
		public Dictionary<Guid, Guid> AdjustZoneIds()
		{
			var adjustedIds = new Dictionary<Guid, Guid>();
			var zoneCount = Count;

			for (var index = 0; index < zoneCount; index++)
			{
				var oldZoneId = _zones[index].Id;

				_zones[index].Id = Guid.NewGuid();
				var newZoneId = _zones[index].Id;
				adjustedIds.Add(oldZoneId, newZoneId);
			}

			return adjustedIds;
		}

		/// <summary>
		/// First zone whose ProcedureStepId matches, or null.
		/// </summary>
		public ResultsZone GetZoneFromProcedureId(Guid procedureStepId)
		{
			lock (Key)
			{
				ResultsZone zoneFound = null;
				for (var index = 0; index < Count && zoneFound == null; index++)
				{
					if (_zones[index].ProcedureStepId == procedureStepId)
					{
						zoneFound = _zones[index];
					}
				}
				return zoneFound;
			}
		}

		/// <summary>
		/// Used after a read, when zones come from the stream and must point back at this file.
		/// </summary>
		protected void ReinstateZoneOwnership()
		{
			lock (Key)
			{
				foreach (ResultsZone zone in _zones)
				{
					// This also connects the matrix to the zone.
					zone.ReinstateOwningFile(this);
				}
			}
		}

		public void RemoveBackups()
		{
			lock (Key)
			{
				foreach (ResultsZone zone in _zones)
				{
					zone.RemoveBackup();
				}
			}
		}

		/// <summary>
		/// Takes no lock of its own; its one caller in this file, FastReadContent, runs inside
		/// FastRead's lock.
		/// </summary>
		private void PerformZoneBackupIfNecessary()
		{
			foreach (ResultsZone zone in _zones)
			{
				// Note that this must be done AFTER BeginProcessing is called.
				zone.PerformBackupIfNecessary();
			}
		}

		/// <summary>
		/// Used by CopyFrom after the zones have been copied from another file.
		/// </summary>
		protected void ClaimZoneOwnership()
		{
			foreach (ResultsZone zone in _zones)
			{
				// This also connects the matrix to the zone.
				zone.SetOwningFile(this);
			}
		}

		/// <summary>
		/// The base class cannot build a geometry: it skips the serialized object and returns null,
		/// so a plain ResultsFile drops geometry and backup geometry on read. Derived classes
		/// override this to materialise one.
		/// </summary>
		protected virtual IGeometry LoadGeometry(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
		{
			var hlpr = new FastSerializationHelper();
			hlpr.SkipObject(reader);
			return null;
		}

		/// <summary>
		/// Accepts only the one object type id checked here; any other id fails CheckParameter
		/// before reading.
		/// </summary>
		protected virtual Sample LoadSample(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
		{
			CheckParameter.ForEquality(objectTypeId, 10496);
			Sample sample = new Sample();
			sample.FastRead(reader, log, o);
			return sample;
		}

		/// <summary>
		/// Applies the replacement to every zone; the file-level scalars are not affected.
		/// </summary>
		public void ReplaceVariable(Guid oldVariableId, Guid newVariableId)
		{
			lock (Key)
			{
				foreach (var zone in _zones)
				{
					zone.ReplaceVariable(oldVariableId, newVariableId);
				}
			}
		}

		public void RemoveVariable(Guid variableId)
		{
			lock (Key)
			{
				foreach (var zone in _zones)
				{
					zone.RemoveVariable(variableId);
				}
			}
		}

		/// <summary>
		/// Always true in this class; the lock is taken even though no state is read.
		/// </summary>
		public virtual bool ShouldAddView(ResultsZone zone)
		{
			lock (Key)
			{
				return true;
			}
		}

		public virtual bool ShouldAddExperimentView()
		{
			return true;
		}
		#endregion

		#region ----- Transactions -----

		/// <summary>
		/// Assigning null installs a fresh TransactionManager. When the manager actually changes,
		/// handlers move from the old one to the new one, Key is swapped to the new manager's Key
		/// and the event manager's transaction state is brought in line. On every assignment the
		/// manager is then pushed to all zones, the scalars and each present sub-object.
		/// </summary>
		public ITransactionManager TransactionManager
		{
			get
			{
				lock (Key)
				{
					return _transactionManager;
				}
			}
			set
			{
				lock (Key)
				{
					// The null test makes the first assignment from the constructor take this
					// branch.
					if (_transactionManager != value || _transactionManager == null)
					{
						if (_transactionManager != null)
						{
							_transactionManager.OnStartTransaction -= OnStartTransaction;
							_transactionManager.OnEndTransaction -= OnEndTransaction;
						}
						_transactionManager = value ?? new TransactionManager();
						// From here on, locks on Key use the manager's lock; the lock statement
						// around this setter still holds the previous object.
						Key = _transactionManager.Key;
						// If the new manager is already inside a transaction the event manager
						// starts buffering too, and if it is not, any buffering from the old
						// manager is ended, so events are not left held back.
						if (_transactionManager.TransactionActive && !_events.TransactionActive)
						{
							_events.StartTransaction();
						}
						else if (!_transactionManager.TransactionActive && _events.TransactionActive)
						{
							_events.EndTransaction();
						}
						_transactionManager.OnStartTransaction += OnStartTransaction;
						_transactionManager.OnEndTransaction += OnEndTransaction;
					}
					// Runs even when the manager is unchanged, so children that were added without
					// it are brought back in line.
					foreach (ResultsZone zone in _zones)
					{
						zone.TransactionManager = _transactionManager;
					}
					_scalars.TransactionManager = _transactionManager;
					if (_sample != null) _sample.TransactionManager = _transactionManager;
					if (_geometry != null)
					{
						// Only geometries implementing IGeometryTransaction can take part in
						// transactions.
						if (_geometry is IGeometryTransaction t)
						{
							t.TransactionManager = _transactionManager;
						}
					}
					if (_procedure != null) _procedure.TransactionManager = _transactionManager;
					if (_options != null) _options.TransactionManager = _transactionManager;
				}
			}
		}

		/// <summary>
		/// Mirrors the manager's transaction boundaries onto the event manager, so events raised
		/// inside a transaction are delivered when it ends.
		/// </summary>
		private void OnStartTransaction(object sender, EventArgs args)
		{
			_events.StartTransaction();
		}

		private void OnEndTransaction(object sender, EventArgs args)
		{
			_events.EndTransaction();
		}
		#endregion ------ Transactions ----

		#region ----- Event Handling -----
		/// <summary>
		/// Used only by Dispose; every sub-object is unsubscribed and disposed, zones are also
		/// removed from the list and the geometry field is cleared.
		/// </summary>
		private void DisconnectFromSubObjects()
		{
			DisconnectFromSample();
			DisconnectFromProcedure();
			DisconnectFromOptions();
			DisconnectFromZones();
			DisconnectFromScalars();
			DisconnectFromGeometry(true);
		}

		/// <summary>
		/// Unsubscribes both handlers before disposing so the disposed sample can no longer raise
		/// into this file. The _sample field itself is left for the caller to overwrite.
		/// </summary>
		private void DisconnectFromSample()
		{
			if (_sample != null)
			{
				_sample.ScalarPool.Events.OnChangedUntransacted -= subObject_ChangedUntransacted;
				_sample.UserScalars.Events.OnChanged -= sampleUserScalars_Changed;
				_sample.Dispose();
			}
		}

		/// <summary>
		/// Only geometries exposing scalars are unsubscribed, optionally disposed and cleared from
		/// the field; any other geometry stays in _geometry untouched.
		/// </summary>
		private void DisconnectFromGeometry(bool doDispose)
		{
			if (_geometry is IHasScalars geomHasScalars)
			{
				if (geomHasScalars.ScalarPool != null)
				{
					geomHasScalars.ScalarPool.Events.OnChangedUntransacted -= subObject_ChangedUntransacted;
				}
				if (doDispose)
				{
					if (geomHasScalars is IDisposable hasScalars)
					{
						hasScalars.Dispose();
					}
				}
				_geometry = null;
			}
		}

		private void DisconnectFromProcedure()
		{
			if (_procedure != null)
			{
				_procedure.ScalarPool.Events.OnChangedUntransacted -= subObject_ChangedUntransacted;
				_procedure.Dispose();
			}
		}

		private void DisconnectFromOptions()
		{
			if (_options != null)
			{
				_options.ScalarPool.Events.OnChangedUntransacted -= subObject_ChangedUntransacted;
				_options.Dispose();
			}
		}

		/// <summary>
		/// Unlike RemoveAllZones, this empties the list without raising any removal events.
		/// </summary>
		private void DisconnectFromZones()
		{
			foreach (ResultsZone zone in _zones)
			{
				DisconnectFromZone(zone);
				zone.Dispose();
			}
			_zones.Clear();
		}

		/// <summary>
		/// Every zone leaving the file is unsubscribed and disposed here.
		/// </summary>
		private void DisconnectFromZone(ResultsZone zone)
		{
			zone.Events.OnChangedUntransacted -= subObject_ChangedUntransacted;
			zone.Dispose();
		}

		private void DisconnectFromScalars()
		{
			_scalars.Events.OnChangedUntransacted -= subObject_ChangedUntransacted;
			_scalars.Dispose();
		}

		/// <summary>
		/// Subscribes to two channels: untransacted pool changes are forwarded as file events, and
		/// user scalar changes are copied into the zones by sampleUserScalars_Changed.
		/// </summary>
		private void ConnectToSample()
		{
			if (_sample != null)
			{
				_sample.ScalarPool.Events.OnChangedUntransacted += subObject_ChangedUntransacted;
				_sample.TransactionManager = _transactionManager;
				_sample.UserScalars.Events.OnChanged += sampleUserScalars_Changed;
			}
		}

		/// <summary>
		/// Geometries without a scalar pool are not subscribed to at all.
		/// </summary>
		private void ConnectToGeometry()
		{
			if (_geometry is IHasScalars geomhasScalars)
			{
				geomhasScalars.ScalarPool.Events.OnChangedUntransacted += subObject_ChangedUntransacted;
				if (_geometry is IGeometryTransaction t)
				{
					t.TransactionManager = _transactionManager;
				}
			}
		}

		private void ConnectToProcedure()
		{
			if (_procedure != null)
			{
				_procedure.ScalarPool.Events.OnChangedUntransacted += subObject_ChangedUntransacted;
				_procedure.TransactionManager = _transactionManager;
			}
		}

		private void ConnectToOptions()
		{
			if (_options != null)
			{
				_options.ScalarPool.Events.OnChangedUntransacted += subObject_ChangedUntransacted;
				_options.TransactionManager = _transactionManager;
			}
		}

		private void ConnectToZones()
		{
			foreach (ResultsZone zone in _zones)
			{
				ConnectToZone(zone);
			}
		}

		/// <summary>
		/// Per the notes in InsertZone, this must run before the zone is owned and inserted.
		/// </summary>
		private void ConnectToZone(ResultsZone zone)
		{
			zone.Events.OnChangedUntransacted += subObject_ChangedUntransacted;
			zone.TransactionManager = _transactionManager;
		}

		private void subObject_ChangedUntransacted(object sender, SingleEventArgs e)
		{
			// This is used for the fundemental problem that child objects are allowed
			// to create transactions.  We need to actually trigger events when the top
			// transaction has completed.
			_events.Changed(e);
		}

		/// <summary>
		/// Collects the ids of sample user scalars whose value or visibility changed, then copies
		/// each current value into every zone whose pool is a ResultsScalars. With one changed
		/// scalar and three zones, three zone scalars are made editable and set, all inside one
		/// transaction so listeners see a single batch.
		/// </summary>
		private void sampleUserScalars_Changed(object sender, MultipleEventArgs e)
		{
			var scalarsAdded = new List<Guid>();
			foreach (var args in e)
			{
				if (args is ScalarChangedEventArgs)
				{
					scalarsAdded.Add((args as ScalarChangedEventArgs).ScalarId);
				}
				else if (args is ScalarVisibilityChangedInPoolEventArgs)
				{
					scalarsAdded.Add((args as ScalarVisibilityChangedInPoolEventArgs).ScalarId);
				}
			}

			// Nothing happens when no relevant event arrived or the file has no zones.
			if (scalarsAdded.Count > 0 && Count > 0)
			{
				// Since we are updating all zones, it is best to do this inside a transaction.
				using (var tr = Transaction.On(this))
				{
					for (int i = 0; i < Count; i++)
					{
						var zone = this[i];
						if (zone.ScalarPool is ResultsScalars)
						{
							foreach (var scalarId in scalarsAdded)
							{
								// Ids no longer present in the sample are skipped; values are
								// copied through GetDouble, so only numeric content carries over.
								if (Sample.UserScalars.ContainsScalar(scalarId))
								{
									(zone.ScalarPool as ResultsScalars).UserScalars[scalarId].Editable = true;
									var temp = Sample.UserScalars[scalarId].GetDouble();
									(zone.ScalarPool as ResultsScalars).UserScalars[scalarId].SetValue(temp);
								}
							}

						}
					}
				}
			}
		}
		#endregion ------ Event Handling ----

		#region --- Data Unloading and Reloading ---

		/// <summary>
		/// Setting true moves matrix columns to a temporary file and setting false brings them
		/// back; assigning the current state does nothing.
		/// </summary>
		public bool DataUnloaded
		{
			get { return _dataUnloaded; }
			set
			{
				if (value && !_dataUnloaded)
				{
					UnloadData();
				}
				else if (!value && _dataUnloaded)
				{
					ReloadData();
				}
			}
		}

		private string _dataFileName;
		private bool _dataUnloaded = false;

		/// <summary>
		/// For each zone in list order it writes the backup matrix columns, then the current matrix
		/// columns. ReloadData reads in exactly that order, so zones and matrices must stay the
		/// same between unload and reload.
		/// </summary>
		private void UnloadData()
		{
			if (!_dataUnloaded)
			{
				lock (Key)
				{
					// GetTempFileName already creates an empty file, which is why the stream opens
					// it with FileMode.Open.
					_dataFileName = Path.GetTempFileName();

					FileStream stream = null;
					BinaryWriter writer = null;
					bool success;
					try
					{
						stream = new FileStream(_dataFileName, FileMode.Open, FileAccess.Write);
						writer = new BinaryWriter(stream);
						for (int i = 0; i < Count; i++)
						{
							ResultsZone zone = _zones[i];
							if (zone.BackupMatrix != null)
							{
								zone.BackupMatrix.WriteAndUnloadColumns(writer);
							}
							if (zone.Matrix != null)
							{
								zone.Matrix.WriteAndUnloadColumns(writer);
							}
						}
						success = true;
					}
					finally
					{
						if (writer != null)
						{
							writer.Close();
						}
						if (stream != null)
						{
							stream.Close();
						}
					}

					if (!success)
					{
						File.Delete(_dataFileName);
					}

					_dataUnloaded = success;
				}
			}
		}

		/// <summary>
		/// Reads the columns back in the same zone and matrix order they were written, then deletes
		/// the temporary file.
		/// </summary>
		private void ReloadData()
		{
			if (_dataUnloaded)
			{
				lock (Key)
				{
					FileStream stream = null;
					BinaryReader reader = null;
					bool success;
					try
					{
						stream = new FileStream(_dataFileName, FileMode.Open, FileAccess.Read);
						reader = new BinaryReader(stream);
						for (var i = 0; i < Count; i++)
						{
							ResultsZone zone = _zones[i];
							if (zone.BackupMatrix != null)
							{
								zone.BackupMatrix.ReloadColumns(reader);
							}
							if (zone.Matrix != null)
							{
								zone.Matrix.ReloadColumns(reader);
							}
						}

						success = true;
					}
					finally
					{
						if (reader != null)
						{
							reader.Close();
						}
						if (stream != null)
						{
							stream.Close();
						}
					}

					// The temporary file is deleted after the reload, so a second unload gets a
					// new file.
					File.Delete(_dataFileName);

					_dataUnloaded = !success;
				}
			}
		}

		// This is done AFTER we have reloaded all of the data into memory.  Doing this when the data is
		// already in memory prevents some file formats from losing the internal cyclic data when the file
		// is saved.
		public virtual void CompleteReloadData()
		{
		}

		/// <summary>
		/// Empty hook for derived classes; nothing in this class calls it.
		/// </summary>
		[SuppressMessage("ReSharper", "UnusedParameter.Global")]
		public virtual void MakeDataConsistent(ResultsMatrix matrix)
		{
		}

		#endregion ------ Data Unloading and Reloading ---

		#region ----- Backup / Restore -----

		/// <summary>
		/// Seeds a new zone from the sample; user scalars are copied after the main pool, so a
		/// value present in both ends up as the user scalar's value.
		/// </summary>
		private void CopyScalarsFromSample(ResultsZone zone)
		{
			if (Sample != null)
			{
				CopyScalarsFromPool(zone, Sample.ScalarPool);
				CopyScalarsFromPool(zone, Sample.UserScalars);
			}
		}

		/// <summary>
		/// Only visible numeric scalars are copied, through GetDouble; string and date scalars are
		/// skipped.
		/// </summary>
		private void CopyScalarsFromPool(ResultsZone zone, ScalarPool sourcePool)
		{
			if (sourcePool != null && zone != null)
			{
				List<ScalarLocation> scalarLocations = sourcePool.VisibleScalars;
				foreach (ScalarLocation loc in scalarLocations)
				{
					Scalar sourceScalar = sourcePool.GetScalar(loc);
					if (sourceScalar.IsNumeric)
					{
						zone.ScalarPool[sourceScalar.Id].SetValue(sourceScalar.GetDouble());
					}
				}
			}
		}

		/// <summary>
		/// Always overwrites any existing backups, unlike BackupObjectsIfNotAlready.
		/// </summary>
		public virtual void BackupObjects()
		{
			BackupSample = MakeSampleBackup();
			BackupGeometry = MakeGeometryBackup();
		}

		/// <summary>
		/// Keeps backups that were read from the stream; only missing ones are taken from the
		/// current sample and geometry.
		/// </summary>
		public virtual void BackupObjectsIfNotAlready()
		{
			if (BackupSample == null)
			{
				BackupSample = MakeSampleBackup();
			}

			if (BackupGeometry == null)
			{
				BackupGeometry = MakeGeometryBackup();
			}
		}

		/// <summary>
		/// Null when there is no sample.
		/// </summary>
		protected virtual Sample MakeSampleBackup()
		{
			var result = Sample?.Clone() as Sample;
			return result;
		}

		/// <summary>
		/// Null when there is no geometry or it is not ICloneable, which leaves GeometryChanged
		/// reporting false.
		/// </summary>
		protected virtual IGeometry MakeGeometryBackup()
		{
			var result = (Geometry as ICloneable)?.Clone() as IGeometry;
			return result;
		}

		/// <summary>
		/// Restores the sample's contents in place inside one transaction on the sample, so
		/// listeners see one batch. It expects a current Sample to exist whenever a backup does.
		/// </summary>
		public virtual void ReloadSample()
		{
			if (BackupSample != null)
			{
				using (Transaction.On(Sample))
				{
					Sample.CopyFrom(BackupSample);
				}
			}
		}

		/// <summary>
		/// Only geometries that support both in-place copying and transactions can be restored;
		/// others are left unchanged without error.
		/// </summary>
		public virtual void ReloadGeometry()
		{
			if (BackupGeometry != null && Geometry != null)
			{
				if (Geometry is IDeepCopyableFrom geometry)
				{
					if (Geometry is ITransactionable transactionableGeometry)
					{
						using (Transaction.On(transactionableGeometry))
						{
							geometry.CopyFrom(BackupGeometry);
						}
					}
				}
			}
		}

		/// <summary>
		/// Compares the main buckets first, then the child buckets pairwise by position. A
		/// different number of child buckets, or either pool being null, counts as a mismatch.
		/// </summary>
		private bool ScalarsMatch(ScalarPool scalarPool1, ScalarPool scalarPool2, List<Guid> ignoreScalars)
		{
			bool matches = true;

			if (scalarPool1 != null && scalarPool2 != null)
			{
				if (ScalarsMatch(scalarPool1.MainBucket, scalarPool2.MainBucket, ignoreScalars))
				{
					List<ScalarBucket> scalars1 = scalarPool1.GetChildBuckets(scalarPool1.MainBucket);
					List<ScalarBucket> scalars2 = scalarPool2.GetChildBuckets(scalarPool2.MainBucket);
					if (scalars1.Count == scalars2.Count)
					{
						for (int i = 0; i < scalars1.Count; i++)
						{
							if (!ScalarsMatch(scalars1[i], scalars2[i], ignoreScalars))
							{
								matches = false;
								break;
							}
						}
					}
					else
					{
						matches = false;
					}
				}
				else
				{
					matches = false;
				}
			}
			else
			{
				matches = false;
			}

			return matches;
		}

		/// <summary>
		/// The comparison is one-directional: only scalars in bucket2 are checked, so an extra
		/// scalar present only in bucket1 does not cause a mismatch. When bucket2 is null the
		/// buckets match only if bucket1 is null too.
		/// </summary>
		private bool ScalarsMatch(ScalarBucket scalarBucket1, ScalarBucket scalarBucket2, List<Guid> ignoreScalars)
		{
			bool matches = true;

			if (scalarBucket2 != null)
			{
				foreach (Scalar scalar in scalarBucket2)
				{
					if (!ignoreScalars.Contains(scalar.Id))
					{
						if (scalarBucket1.Contains(scalar.Id))
						{
							Scalar scalarUs = scalarBucket1[scalar.Id];
							// The storage type of bucket1's scalar decides the comparison: strings
							// must be equal exactly, everything else is compared as doubles.
							if (scalarUs.StorageType == ValueStorageType.String)
							{
								if (scalarUs.GetString() != scalar.GetString())
								{
									matches = false;
									break;
								}
							}
							else
							{
								// The tolerance is tiny, so values such as 0.1 and 0.1000000001
								// already count as different.
								if (Math.Abs(scalarUs.GetDouble() - scalar.GetDouble()) > 1e-35)
								{
									matches = false;
									break;
								}
							}
						}
						else
						{
							matches = false;
							break;
						}
					}
				}
			}
			else
			{
				matches = scalarBucket1 == null;
			}

			return matches;
		}

		[SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
		public virtual void OnSaveSuccessful()
		{
		}

		/// <summary>
		/// Derives the state purely from whether any zone exists: one or more zones means Run, none
		/// means NotRun.
		/// </summary>
		[SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
		public virtual RunningState InferredRunningState
		{
			get
			{
				if (Count > 0)
				{
					// Zones are only added when data points are added.
					return RunningState.Run;
				}

				return RunningState.NotRun;
			}
		}

		/// <summary>
		/// Writes the original name only once, while it is still empty. A path without a directory
		/// part is ignored, so "run.dat" is dropped while a full path is kept; null or empty is
		/// stored as an empty string.
		/// </summary>
		[SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
		public virtual void SetOriginalFileName(string value)
		{
			if (string.IsNullOrEmpty(OriginalFileName))
			{
				var isValid = true;
				if (!string.IsNullOrEmpty(value))
				{
					var dir = Path.GetDirectoryName(value);
					if (string.IsNullOrEmpty(dir))
					{
						isValid = false;
					}
				}

				if (isValid)
				{
					OriginalFileName = value ?? string.Empty;
				}
			}
		}
		#endregion ------ Backup / Restore ----

		#region -------- Persistence ---------

		/// <summary>
		/// These pass straight through to the current transaction manager and return what it
		/// returns.
		/// </summary>
		public int StartTransaction()
		{
			return _transactionManager.StartTransaction();
		}

		public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
		{
			return _transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
		}

		public int EndTransaction()
		{
			return _transactionManager.EndTransaction();
		}

		[SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
		public virtual void FastWrite(BinaryWriter writer, object o)
		{
			lock (Key)
			{
				var hlpr = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
				hlpr.PreWrite();
				FastWriteContent(writer, o);
				hlpr.PostWrite();
			}
		}

		[SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
		public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
		{
			// Content is read only when the header check succeeds; OnFastReadComplete runs only
			// after a successful content read, while PostRead runs whenever the header was
			// accepted.
			lock (Key)
			{
				var hlpr = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
				bool success = hlpr.PreRead(out byte version, out int size);
				if (success)
				{
					success = FastReadContent(reader, log, version, o);
					if (success)
					{
						OnFastReadComplete();
					}
					hlpr.PostRead();
				}
				return success;
			}
		}

		/// <summary>
		/// Reloads unloaded columns first; if the data is still marked unloaded afterwards, nothing
		/// at all is written. Otherwise the order is id, comments, scalars, attachments, then
		/// presence flag plus object for sample, geometry, procedure and options, zones, backup
		/// sample, backup geometry and the thermal flag. FastReadContent depends on this exact
		/// order.
		/// </summary>
		private void FastWriteContent(BinaryWriter writer, object o)
		{
			if (_dataUnloaded)
			{
				ReloadData();
			}

			if (!_dataUnloaded)
			{
				writer.Write(_id.ToByteArray());

				_comments.FastWrite(writer, o);
				_scalars.FastWrite(writer, o);
				_attachments.FastWrite(writer, o);

				// Each optional object is preceded by a boolean so the reader knows whether an
				// object follows.
				bool hasSample = (_sample != null);
				writer.Write(hasSample);
				if (hasSample)
				{
					_sample.FastWrite(writer, o);
				}

				// A geometry that does not implement IVeryFastSerializable is written as absent.
				IVeryFastSerializable ser = _geometry as IVeryFastSerializable;
				bool hasGeometry = (ser != null);
				writer.Write(hasGeometry);
				if (hasGeometry)
				{
					ser.FastWrite(writer, o);
				}

				bool hasInstrumentProcedure = (_procedure != null);
				writer.Write(hasInstrumentProcedure);

				if (hasInstrumentProcedure)
				{
					_procedure.FastWrite(writer, o);
				}

				bool hasInstrumentOptions = (_options != null);
				writer.Write(hasInstrumentOptions);

				if (hasInstrumentOptions)
				{
					Trace.WriteLine("ResultsFile FastWrite options " + _options.ScalarPool.MainBucket.Count + " visible " + _options.ScalarPool.VisibleScalars.Count);
					_options.FastWrite(writer, o);
				}

				_zones.FastWrite(writer, o);

				bool hasBackupSample = (_backupSample != null);
				writer.Write(hasBackupSample);
				if (hasBackupSample)
				{
					_backupSample.FastWrite(writer, o);
				}

				ser = _backupGeometry as IVeryFastSerializable;
				bool hasBackupGeometry = (ser != null);
				writer.Write(hasBackupGeometry);
				if (hasBackupGeometry)
				{
					ser.FastWrite(writer, o);
				}

				writer.Write(_isThermalFile);
			}
		}

		/// <summary>
		/// Starts from a cleared file and reads the fields in the order FastWriteContent writes
		/// them. Version gating: a version 1 stream ends after the zones, version 2 adds the backup
		/// sample and geometry, and version 3 adds the thermal flag.
		/// </summary>
		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			Clear();

			_id = new Guid(reader.ReadBytes(16));

			_comments.FastRead(reader, log, o);
			_scalars.FastRead(reader, log, o);
			_scalars.CreateVariablesForDisplayable();
			// Streams without an original file name get the current full file name instead.
			if (string.IsNullOrEmpty(OriginalFileName))
			{
				OriginalFileName = FullFileName;
			}

			_attachments.FastRead(reader, log, o);

			bool hasSample = reader.ReadBoolean();
			var helper = new FastSerializationHelper();
			if (hasSample)
			{
				// The type id is peeked and passed to the loader before the object itself is read.
				Sample = LoadSample(helper.PeekObjectTypeId(reader), reader, log, o);
			}

			bool hasGeometry = reader.ReadBoolean();
			if (hasGeometry)
			{
				short objectTypeId = helper.PeekObjectTypeId(reader);
				Geometry = LoadGeometry(objectTypeId, reader, log, o);
			}

			var hasInstrumentProcedure = reader.ReadBoolean();

			if (hasInstrumentProcedure)
			{
				LoadProcedure(helper.PeekObjectTypeId(reader), reader, log, o);
			}

			var hasInstrumentOptions = reader.ReadBoolean();

			if (hasInstrumentOptions)
			{
				LoadOptions(helper.PeekObjectTypeId(reader), reader, log, o);
			}

			long zoneOffsetStart = reader.BaseStream.Position;
			_zones.FastRead(reader, log, o);
			long zoneOffsetEnd = reader.BaseStream.Position;

			// Zones read from the stream must be subscribed to before their ownership is
			// reinstated, matching the order InsertZone uses.
			ConnectToZones();

			// Clear out the backup objects.
			BackupSample = null;
			// Clear does not reset the backups, so this prevents backups from a previously loaded
			// file surviving when the stream has none.
			BackupGeometry = null;

			if (thisVersion > 1)
			{
				hasSample = reader.ReadBoolean();
				if (hasSample)
				{
					BackupSample = LoadSample(helper.PeekObjectTypeId(reader), reader, log, o);
				}

				hasGeometry = reader.ReadBoolean();
				if (hasGeometry)
				{
					BackupGeometry = LoadGeometry(helper.PeekObjectTypeId(reader), reader, log, o);
				}

				if (thisVersion > 2)
				{
					_isThermalFile = reader.ReadBoolean();
				}
			}

			// Must precede PerformZoneBackupIfNecessary, as the comment below notes.
			ReinstateZoneOwnership();

			// Freshly read data is in memory, whatever the flag was before.
			_dataUnloaded = false;

			// This is done here because we need to ReinstateZoneOwnership() before this.
			PerformZoneBackupIfNecessary();

			return true;
		}

		[SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
		protected virtual void OnFastReadComplete()
		{
			// Backup after file is loaded and matrices are initialized.
			BackupObjectsIfNotAlready();
		}

		/// <summary>
		/// Type id written in the header by FastWrite and checked by FastRead.
		/// </summary>
		private short ObjectTypeId => 8450;

		/// <summary>
		/// Current format version; FastReadContent reads backups for versions above 1 and the
		/// thermal flag for versions above 2.
		/// </summary>
		private byte Version => 3;

		#endregion ----- Persistence ----

		#region ------ IEnumerable ------

		/// <summary>
		/// Enumerates the zones in list order.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			lock (Key)
			{
				return _zones.GetEnumerator();
			}
		}

		#endregion ---- IEnumerable ----

		#region ----- IHasScalars -----

		public ScalarPool ScalarPool
		{
			get
			{
				lock (Key)
				{
					return _scalars;
				}
			}
		}

		#endregion --- IHasScalars ---

		#region ----- IHasGeometry -----

		public IGeometry Geometry
		{
			get
			{
				lock (Key)
				{
					return _geometry;
				}
			}
			// Acts only when a different instance is assigned: the old geometry is unsubscribed
			// and disposed, the new one connected, and the change event carries both new and
			// previous geometry.
			set
			{
				lock (Key)
				{
					if (value != _geometry)
					{
						var old = _geometry;
						DisconnectFromGeometry(true);
						_geometry = value;
						ConnectToGeometry();
						Events.Changed(new ResultsFileNewGeometryEventArgs(_geometry, old));
					}
				}
			}
		}

		#endregion --- IHasGeometry ---

		#region ----- IHasOptions -----

		public Options Options
		{
			get
			{
				lock (Key)
				{
					return _options;
				}
			}
			// Disconnects and disposes the current options before installing and connecting the
			// new value.
			protected set
			{
				lock (Key)
				{
					DisconnectFromOptions();
					_options = value;
					ConnectToOptions();
				}
			}
		}

		#endregion --- IHasOptions ---

		#region ----- IHasProcedure -----

		public Procedure Procedure
		{
			get
			{
				lock (Key)
				{
					return _procedure;
				}
			}
			// Same disconnect, dispose and reconnect sequence as Options.
			set
			{
				lock (Key)
				{
					DisconnectFromProcedure();
					_procedure = value;
					ConnectToProcedure();
				}
			}
		}

		#endregion --- IHasProcedure ---

		#region ----- IHasSample -----

		public Sample Sample
		{
			get
			{
				lock (Key)
				{
					return _sample;
				}
			}
			// Same disconnect, dispose and reconnect sequence; it is used by Clear, the default
			// creators, loading and copying.
			protected set
			{
				lock (Key)
				{
					DisconnectFromSample();
					_sample = value;
					ConnectToSample();
				}
			}
		}

		#endregion --- IHasSample ---

		#region ----- IDeepCopyableFrom -----

		/// <summary>
		/// Always creates a plain ResultsFile and deep-copies this one into it.
		/// </summary>
		public virtual object Clone()
		{
			lock (Key)
			{
				var newFile = new ResultsFile();
				newFile.CopyFrom(this);
				return newFile;
			}
		}

		public virtual object CloneOverrideCheck()
		{
			return Clone();
		}

		/// <summary>
		/// Same as CopyFrom but without copying zones; because Clear runs first, the result has no
		/// zones at all.
		/// </summary>
		public virtual void CopyFromNoZones(object o)
		{
			lock (Key)
			{
				CheckParameter.ForNull(o);
				ResultsFile f = o as ResultsFile;
				CheckParameter.ForAsFailure(f);

				Clear();

				_comments.CopyFrom(f._comments);
				_scalars.CopyFrom(f._scalars);
				_attachments.CopyFrom(f._attachments);

				if (f._sample != null)
				{
					Sample = (Sample)f._sample.Clone();
				}

				if (f._procedure != null)
				{
					Procedure = (Procedure)f._procedure.Clone();
				}

				if (f._geometry != null)
				{
					if (f._geometry is ICloneable clonable)
					{
						Geometry = (IGeometry)clonable.Clone();
					}
				}

				if (f._options != null)
				{
					Options = (Options)f._options.Clone();
				}
			}
		}

		/// <summary>
		/// The source must be a ResultsFile. Everything is cleared first, then comments, scalars,
		/// attachments and zones are copied and the sub-objects cloned. The file id, backups and
		/// thermal flag are not copied.
		/// </summary>
		public virtual void CopyFrom(object o)
		{
			lock (Key)
			{
				CheckParameter.ForNull(o);
				ResultsFile f = o as ResultsFile;
				CheckParameter.ForAsFailure(f);

				Clear();

				_comments.CopyFrom(f._comments);
				_scalars.CopyFrom(f._scalars);
				_attachments.CopyFrom(f._attachments);
				_zones.CopyFrom(f._zones);

				if (f._sample != null)
				{
					Sample = (Sample)f._sample.Clone();
				}

				if (f._procedure != null)
				{
					Procedure = (Procedure)f._procedure.Clone();
				}

				if (f._geometry != null)
				{
					if (f._geometry is ICloneable clonable)
					{
						Geometry = (IGeometry)clonable.Clone();
					}
				}

				if (f._options != null)
				{
					Options = (Options)f._options.Clone();
				}

				// The copied zones are subscribed to and given this file as their owner.
				ConnectToZones();
				// Must follow ConnectToZones, matching the order used when zones are inserted.
				ClaimZoneOwnership();
			}
		}

		#endregion --- IDeepCopyableFrom ---

		#region ----- IResultsMatrixCalculatorFactory -----

		/// <summary>
		/// Each call returns a new calculator for the given matrix; a null matrix is rejected.
		/// </summary>
		public virtual ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
		{
			lock (Key)
			{
				CheckParameter.ForNull(matrix);
				return new ResultsMatrixCalculator(matrix);
			}
		}

		#endregion --- IResultsMatrixCalculatorFactory ---

		#region ----- ICommentable -----

		public int CommentCount
		{
			get
			{
				lock (Key)
				{
					return _comments.Count;
				}
			}
		}

		public void AddComment(string text)
		{
			lock (Key)
			{
				// Comment storage and index checks are left to CommentList.
				_comments.Add(new Comment(text));
			}
		}

		public void InsertComment(int insertAt, string text)
		{
			lock (Key)
			{
				_comments.Insert(insertAt, new Comment(text));
			}
		}

		public void RemoveComment(int index)
		{
			lock (Key)
			{
				_comments.RemoveAt(index);
			}
		}

		public void RemoveAllComments()
		{
			lock (Key)
			{
				_comments.Clear();
			}
		}

		public string GetComment(int index)
		{
			lock (Key)
			{
				return _comments[index].Text;
			}
		}

		public void SetComment(int index, string text)
		{
			lock (Key)
			{
				_comments[index].Text = text;
			}
		}

		public List<string> GetComments()
		{
			lock (Key)
			{
				return _comments.Select(comment => comment.Text).ToList();
			}
		}
		#endregion --- ICommentable ---

		#region ----- IAttachableTo -----

		public int AttachmentCount
		{
			get
			{
				lock (Key)
				{
					return _attachments.Count;
				}
			}
		}

		public void AddAttachment(Attachment attachment)
		{
			lock (Key)
			{
				// Null attachments are rejected here.
				CheckParameter.ForNull(attachment);
				_attachments.Add(attachment);
			}
		}

		public void InsertAttachment(int insertAt, Attachment attachment)
		{
			lock (Key)
			{
				_attachments.Insert(insertAt, attachment);
			}
		}

		public void RemoveAttachment(int index)
		{
			lock (Key)
			{
				_attachments.RemoveAt(index);
			}
		}

		public void RemoveAllAttachments()
		{
			lock (Key)
			{
				_attachments.Clear();
			}
		}

		public Attachment GetAttachment(int index)
		{
			lock (Key)
			{
				return _attachments[index];
			}
		}

		public void SetAttachment(int index, Attachment attachment)
		{
			lock (Key)
			{
				_attachments[index] = attachment;
			}
		}

		public AttachmentList GetAttachments()
		{
			lock (Key)
			{
				return _attachments.GetAttachments();
			}
		}

		public AttachmentList GetAttachments(AttachmentType type)
		{
			lock (Key)
			{
				return _attachments.GetAttachments(type);
			}
		}

		public AttachmentList GetAttachments(AttachmentType type, Guid id)
		{
			lock (Key)
			{
				return _attachments.GetAttachments(type, id);
			}
		}

		/// <summary>
		/// True as soon as any zone's matrix reports an attachment of the type; false for a file
		/// with no zones.
		/// </summary>
		public bool HasPointAttachmentsOfType(AttachmentType type)
		{
			lock (Key)
			{
				return _zones.Any(zone => zone.Matrix.HasAttachmentsOfType(type));
			}
		}
		#endregion --- IAttachableTo ---

		#region ----- IDisposable -----

		/// <summary>
		/// Standard dispose pattern; the finalizer is suppressed because cleanup already happened.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
		// ReSharper disable once UnusedParameter.Global
		protected virtual void Dispose(bool isDisposing)
		{
			// Runs once. Assigning null installs a fresh manager, which unhooks this file from the
			// old manager's transaction events before all sub-objects are disconnected and
			// disposed.
			if (!_alreadyDisposed)
			{
				if (isDisposing)
				{
					// Uninstall transaction manager!
					TransactionManager = null;

					DisconnectFromSubObjects();
				}
				_alreadyDisposed = true;
			}
		}

		#endregion --- IDisposable ---

		#region ----- IGraphTextItems -----

		/// <summary>
		/// By default the title and header may be shown, and only the title is on by default for
		/// screen and printer.
		/// </summary>
		public virtual GraphInformationDisplay InformationAllowed => GraphInformationDisplay.Title | GraphInformationDisplay.Header;

		public virtual GraphInformationDisplay InformationOnScreenDefault => GraphInformationDisplay.Title;

		public virtual GraphInformationDisplay InformationOnPrinterDefault => GraphInformationDisplay.Title;

		/// <summary>
		/// The default header is a single centred file name legend item shown always;
		/// GetAvailableHeaderItems returns the same list.
		/// </summary>
		public virtual List<GraphTextItem> GetDefaultHeaderItems()
		{
			var items = new List<GraphTextItem>
			{
				new GraphTextItem(GraphTextPosition.Center, ScalarIds.GraphLegendFileName, GraphTextShow.Always),
			};
			return items;
		}

		public virtual List<GraphTextItem> GetAvailableHeaderItems()
		{
			return GetDefaultHeaderItems();
		}

		public virtual List<GraphTextItem> GetInformationTextItems()
		{
			var items = new List<GraphTextItem>();
			return items;
		}

		/// <summary>
		/// Only the four instrument and run date legend ids are resolved, through
		/// ResultsFileTextItemHelper using this file and its RunDateString; any other id gives
		/// null.
		/// </summary>
		public virtual Scalar GetGraphTextItem(Guid scalarId)
		{
			Scalar scalar = null;
			if (scalarId == ScalarIds.GraphLegendInstrumentNameAndRunDate ||
				 scalarId == ScalarIds.GraphLegendRunDate ||
				 scalarId == ScalarIds.GraphLegendInstrumentName ||
				 scalarId == ScalarIds.GraphLegendInstrumentType)
			{

				var helper = new ResultsFileTextItemHelper
				{
					File = this,
					RunDateString = RunDateString
				};
				scalar = helper.GetGraphTextItem(scalarId);
			}
			return scalar;
		}

		public virtual List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
		{
			return new List<Guid>();
		}

		/// <summary>
		/// Uses the stored scalar when present. Otherwise it takes the enum name, replaces it with
		/// the document instrument's type name when a document with an instrument is set, and
		/// stores the result so later calls return it directly. A non-null Doc must implement
		/// IHasInstrument.
		/// </summary>
		public virtual string InstrumentTypeName
		{
			get
			{
				if (ScalarPool.ContainsScalar(ScalarIds.InstrumentTypeName))
				{
					return ScalarPool[ScalarIds.InstrumentTypeName].GetString();
				}
				var instrumentTypeName = InstrumentType.ToString();
				if (Doc != null && ((IHasInstrument)Doc).Instrument != null)
				{
					instrumentTypeName = ((IHasInstrument)Doc).Instrument.InstrumentTypeName;
				}
				ScalarPool[ScalarIds.InstrumentTypeName].SetValue(instrumentTypeName);
				return instrumentTypeName;
			}
		}

		[SuppressMessage("ReSharper", "UnusedMember.Global")]
		[SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
		protected virtual string RunDateString
		{
			get
			{
				// Falls back to today's short date when no run date scalar exists.
				var result = ScalarPool.MainBucket.Contains(ScalarIds.RunDateTime) ? RunDateTime.ToString("d", CultureInfo.CurrentCulture) : DateTime.Now.ToString("d", CultureInfo.CurrentCulture);
				return result;
			}
		}

		[SuppressMessage("ReSharper", "UnusedMember.Global")]
		[SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
		protected virtual string Ticks
		{
			get
			{
				// Same fallback as RunDateString, giving the current time's ticks when no run date
				// is stored.
				var result = ScalarPool.MainBucket.Contains(ScalarIds.RunDateTime) ? RunDateTime.Ticks.ToString() : DateTime.Now.Ticks.ToString();
				return result;
			}
		}

		#endregion --- IGraphTextItems ---

		#region ----- ISummaryScalars -----

		/// <summary>
		/// Builds a new bucket with instrument name and run date, adds sample name, notes, operator
		/// and project plus the sample's user scalars when a sample exists, then the file's user
		/// scalars. When o is a ResultsZone, that zone's summary scalars are merged in as well.
		/// </summary>
		[SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
		public virtual ScalarBucket GetSummaryScalars(SummaryScalarsContext context, object o)
		{
			var scalars = new ScalarBucket();

			scalars[ScalarIds.InstrumentName].SetValue(InstrumentName);
			scalars[ScalarIds.RunDateTime].SetValue(RunDateTime);

			if (_sample != null)
			{
				scalars[ScalarIds.Name].SetValue(_sample.Name);
				scalars[ScalarIds.Notes].SetValue(_sample.Notes);
				scalars[ScalarIds.Operator].SetValue(_sample.Operator);
				scalars[ScalarIds.Project].SetValue(_sample.Project);

				if (_sample.UserScalars.HasUserScalars)
				{
					scalars.Merge(_sample.UserScalars.UserScalars, false);
				}
			}

			if (_scalars.HasUserScalars)
			{
				scalars.Merge(_scalars.UserScalars, false);
			}

			if (o is ResultsZone)
			{
				scalars.Merge((o as ResultsZone).GetSummaryScalars(context, null));
			}

			return scalars;
		}
		#endregion ----- ISummaryScalars ----

		#region ----- IHasMetadata -------

		/// <summary>
		/// Free-form metadata; the constructor starts it as an empty dictionary.
		/// </summary>
		public Dictionary<string, object> MetadataEx { get; private set; }

		/// <summary>
		/// Builds a new string dictionary on every read: fixed keys for instrument, company, run
		/// date, culture and ticks, plus holder, sample and procedure keys only when those objects
		/// exist.
		/// </summary>
		public virtual Dictionary<string, string> Metadata
		{
			get
			{
				var md = new Dictionary<string, string>()
				{
					{ "instrumenttype", InstrumentTypeName },
					{ "instrumentserialnumber", InstrumentSerialNumber },
					{ "instrumentname", InstrumentName },
					{ "companyname", CompanyName },
					{ "rundate", RunDateString },
					{ "culture", CultureInfo.CurrentCulture.Name },
					{ "ticks", Ticks }
				};

				if (Geometry != null)
				{
					md["holder"] = Geometry.Name;
				}

				if (Sample != null)
				{
					md["operator"] = Sample.Operator;
					md["project"] = Sample.Project;
					md["samplename"] = Sample.Name;
					md["comments"] = Sample.Notes;
				}

				if (_procedure != null)
				{
					md["procedurename"] = _procedure.Name;

					string procType = string.Empty;
					string rampType = string.Empty;
					var sb = new StringBuilder();
					// Conditioning steps are skipped. The names of the other steps are joined with
					// "#"; the procedure or ramp type is reported when all steps agree, and the
					// mixed resource once two differ. Steps "A" and "B" with equal procedure type
					// but different ramp types give "A#B", that type name, and mixed.
					for (int i = 0; i < _procedure.StepCount; i++)
					{
						Procedure segment = _procedure.GetStep(i);
						if (segment.ProcedureType != ProcedureType.Conditioning)
						{
							if (sb.Length > 0)
							{
								sb.Append("#");
							}

							sb.Append(segment.Name);

							if (procType == string.Empty)
							{
								procType = segment.ProcedureType.ToString();
							}
							else if (procType != segment.ProcedureType.ToString())
							{
								procType = Properties.Resources.ProcOrRampTypeMixed;
							}

							if (rampType == string.Empty)
							{
								rampType = segment.RampTypeName;
							}
							else if (rampType != segment.RampTypeName)
							{
								rampType = Properties.Resources.ProcOrRampTypeMixed;
							}
						}
					}

					md["proceduresegments"] = sb.ToString();
					md["instrumentmode"] = procType;
					md["testtype"] = rampType;
				}

				return md;
			}
		}

		/// <summary>
		/// Formats a value with its variable's preferences; an unknown variable or an application
		/// without variables support gives an empty string.
		/// </summary>
		protected string GetMetadataValue(double value, Guid variableId)
		{
			Variable variable = VariablesManager.Instance.FindVariable(variableId);
			if (variable != null && MainApp.App is IVariablesApp)
			{
				return variable.Format(value, (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences);
			}
			return string.Empty;
		}
		#endregion ---- IHaseMetadata ----

		#region ------ ICollection members -------

		public object SyncRoot { get; }

		public bool IsSynchronized => false;

		/// <summary>
		/// Only one-dimensional arrays are accepted; an object array receives the zones starting at
		/// index.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			if (array != null && array.Rank != 1)
				throw new ArgumentException("Only single dimensional arrays are supported for the requested action.", nameof(array));

			if (array is ResultsFile[])
				CopyTo((ResultsFile[])array, index);
			else if (array is object[])
			{
				var objects = (object[])array;
				for (int i = 0; i < Count; i++)
					objects[index++] = this[i];
			}
			else
				throw new ArgumentException("Target array type is not compatible with the type of items in the collection.");
		}

		#endregion
		#region ----- Local Static Methods -----

		/// <summary>
		/// Wraps the object's scalar pool in a monitor; a null argument gives null.
		/// </summary>
		protected static IParametersChange GetScalarPoolMonitor(IHasScalars hasScalars)
		{
			if (hasScalars != null)
			{
				return new ScalarPoolMonitor(hasScalars.ScalarPool);
			}
			return null;
		}
		#endregion --- Local Static Methods

		/// <summary>
		/// Selects which variable sets InsertZone adds to a new zone's matrix; No adds none.
		/// </summary>
		public enum AddDefaultVariables
		{
			No, 
			StandardStored, 
			StandardStoredAndCalculated, 
			StandardAndExtendedStored, 
			StandardAndExtendedStoredAndCalculated
		}
	}
}
