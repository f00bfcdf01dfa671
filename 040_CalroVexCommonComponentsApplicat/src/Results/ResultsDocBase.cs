namespace CalroVex.CommonComponents.ApplicationSupport.Results
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Drawing;
	using System.Diagnostics;
	using System.ComponentModel;
	using System.Globalization;
	using System.Windows.Forms;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	using Utils;

	using Common.RenmeDor;
	using Variables;

	using ResultsHandler;
	using CommonComponents.General;
	using CommonComponents.General.FastSerialization;
	using CommonComponents.Analysis;
	using ResultsHandler.ResultsLog;
	using Common.ApplicationSupport;
	using Common.ResultsHandler;
	using Common.PublicInterfaces.Guardian;
	using Common.PublicInterfaces.Utils.Enums;
	using Common.PublicInterfaces.CommonComponents.General.FastSerialization;

	using Common.LegacyTriFileFormat;
	using Common.General;
	using Common.General.EAVDataFormat;
	using Common.General.ModalDialogSentinel;
	using Common.General.ModalDialogSentinel.WinForms;

	using Immutable2;
	using ResultsHandler.InstrumentGeneral;
	using ApplicationSupport.Instrument;
	using ApplicationSupport.Properties;
	using UI;
	using InstrumentType = global::CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;
	using RunningState = global::CalroVex.CommonComponents.ResultsHandler.RunningState;
	using ResultsLogItemType = global::CalroVex.CommonComponents.ResultsHandler.ResultsLog.ResultsLogItemType;
	using AppViewType = global::CalroVex.Utils.AppViewType;
	using VariableType = global::CalroVex.CommonComponents.Variables.VariableType;
	using ValueStorageType = global::CalroVex.CommonComponents.General.ValueStorageType;

	/// <summary>
	/// Base class for documents that handle results.
	/// </summary>
	public abstract class ResultsDocBase : AppDocBase, IResultsDoc, IResultsDocEx, IVariablesHandler, IHasGeometry, IHasOptions, IHasProcedure, IHasSample, IFormattable, IHasInstrument, IHasResultsLogExtended, IHasMetadata, ISourceGeometry, IGuardianSignable, IResultsAnalysisDoc, IResultsDocDataTable
		, ISupportUnitPrefOverrides
	{
		#region Constants
		/// <summary>
		/// Default file extension (e.g. ".tri")
		/// </summary>
		public const string DefaultResultsFileExtension = ".tri";

		/// <summary>
		/// View type code of graph views.
		/// </summary>
		private const int GraphViewTypeCode = 4;
		#endregion

		#region Fields and Events

		/// <summary>
		/// Read/Write version
		/// </summary>
		private const int SerializationVersion = 14;

		private readonly List<IResultsFile> _foreignResults = new List<IResultsFile>();

		private readonly AppDocSave _documentSaveSettings = new AppDocSave();
		private readonly MetadataBase _metadata = new MetadataBase();

		// Analysis
		private readonly ResultsDocAnalysisModels _analysisModels = new ResultsDocAnalysisModels();

		private bool versionChecked;
		private Image _imageMetadata;

		/// <summary>
		/// Results are only written to disk when this key changes.
		/// Used for import from GNRQ, when both file names have the same write to disk key.
		/// </summary>
		private object _writeToDiskKey = new object();
		private static int _unnamedNumber;

        /// <summary>
        /// Result of a run (if any)
        /// </summary>
        private IResultsFile _results;

        private IUndoableHelper _undoHelper;
		private FullVariablesHandler _localVariablesHandler;
		private FullVariablesHandler _variablesHandler;
		private bool _online;
        private bool _isStartUpResults;
        private RunningState _runningState;
        private Guid _geometryId;
        private IInstrument _instrument;

		private IAppViewFactory _appViewFactory;

		private ResultsDocType _documentType;
		private bool _checkSumEnabled;

		private ResultsLog _resultsLog;

		private List<DataTableDefinition> _dataTableDefinitions = new List<DataTableDefinition>();
		private IGuardianSignature _signature;
		#endregion

        #region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of the <see cref="ResultsDocBase"/> class (intended to create a blank document).
		/// </summary>
		protected ResultsDocBase()
			: this(InstrumentType.Unknown)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ResultsDocBase"/> class for an existing instrument data file.
		/// </summary>
		/// <param name="instrumentType">instrument type</param>
		protected ResultsDocBase(InstrumentType instrumentType)
			: base(Guid.NewGuid())
		{
			_undoHelper = new UndoableHelper();

			VariablesHandler = ApplicationHelper.VariablesHandler;

			SetInitialFileName(UnnamedFileName);

			InitializeInstrument(instrumentType);

			events = new TransactedEventsManager(this);

			MainApp.App.Guardian.GlobalStringSettings.PropertyChanged += VersionExtChanged;
			
			CreateResultsLog();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ResultsDocBase"/> class for the results object.
		/// </summary>
		/// <param name="results">Results object</param>
		/// <param name="instrument">Instrument for this results file.</param>
		protected ResultsDocBase(IResultsFile results, IInstrument instrument)
			: this()
		{
			CheckParameter.ForNull(results, null);

			TransactionManager = results.TransactionManager;
			results.Events.OnChangedUntransacted += ResultsChangedUntransacted;

			_results = results;
			_results.Doc = this;

			_instrument = instrument;

			ConnectProcedureEvents();
			ConnectSampleEvents();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ResultsDocBase"/> class for a special document type.
		/// </summary>
		/// <param name="type">type of document</param>
		protected ResultsDocBase(ResultsDocType type)
			: this()
		{
			_documentType = type;

			if (type == ResultsDocType.Overlay)
			{
				RunningState = RunningState.Run;
				Results = new ResultsFile();
			}
			else if (type == ResultsDocType.Analysis)
			{
				RunningState = RunningState.Run;
				Results = new AnalysisResultsFile(false, true);
			}
		}

		#endregion

		#region Abstract Members

		/// <summary>
		/// Gets the path in which results are saved.
		/// </summary>
		protected abstract string SavePath { get; }

		/// <summary>
		/// Gets the template used to build the save file name.
		/// </summary>
		protected abstract string SaveFileNameTemplate { get; }

		/// <summary>
		/// Gets the run number preference.
		/// </summary>
		public abstract object RunNumberPreference { get; }

		/// <summary>
		/// Creates a copy of this document.
		/// </summary>
		/// <returns>The copy.</returns>
		public abstract object Clone();

		#endregion

		#region Public Properties
		#region Event Handlers
		/// <summary>
		/// Event for percentage of completion event.
		/// </summary>
		public override event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;
		#endregion

		/// <summary>
		/// Gets the file filter for the File/Open dialog boxes.
		/// E.g. "Trios data file (*.tri)&#64;*.tri"
		/// </summary>
		public static string FileDialogFilter
		{
			get
			{
				return string.Format("{0} (*.tri)|*.tri", Resources.ResultsDocFilter);
			}
		}

		/// <summary>
		/// List file filter for the File/Open dialog box.
		/// </summary>
		public static string ResultsFileListFilter
		{
			get
			{
				return string.Format("{0} (*.trfl*)|*.trfl*", Resources.ResultsFileList);
			}
		} 

		/// <summary>
		/// Gets the file extension including the dot (e.g. ".tri")
		/// </summary>
		[Localizable(false)]
		public static string FileExtension
		{
			get
			{
				return DefaultResultsFileExtension;
			}
		}

		/// <summary>
		/// Gets the bitmap to store as metadata in the file.
		/// </summary>
		public Image ImageMetadata
		{
			get
			{
				return _imageMetadata;
			}

			set
			{
				if (_imageMetadata != null)
				{
					_imageMetadata.Dispose();
				}

				_imageMetadata = value;
			}
		}

		/// <summary>
		/// Gets the latest version of this class (for serialization)
		/// </summary>
		public static byte LatestVersion
		{
			get { return SerializationVersion; }
		}

		/// <summary>
		/// Gets or sets the undo helper that processes undo/redo stacks.
		/// </summary>
		/// <value>Undo helper.</value>
		public IUndoableHelper IUndoHelper
		{
			get
			{
				return _undoHelper;
			}

			protected set
			{
				_undoHelper = value;
			}
		}

		/// <summary>
		/// Gets/sets the variables handler for the document
		/// </summary>
		public IVariablesHandler VariablesHandler
		{
			get
			{
				lock (key)
				{
					return _variablesHandler;
				}
			}

			set
			{
				lock (key)
				{
					// Warn for any NULLs
					if (value == null)
					{
						throw new ArgumentNullException(
							"value", Resources.ResultsDocBase_VariablesHandler_The_variables_handler_cannot_be_set_to_null_);
					}

					// Make a copy
					_variablesHandler = new FullVariablesHandler(value as FullVariablesHandler);
					_variablesHandler.PreferencesChanged += VariablesHandlerPreferencesChanged;
					_variablesHandler.OverridesChanged += VariablesHandlerOverridesChanged;
				}
			}
		}

		/// <summary>
		/// Gets the geometry id.
		/// </summary>
		/// <value>geometry id</value>
		public Guid GeometryId
		{
			get
			{
				lock (key)
				{
					return _geometryId;
				}
			}
		}

		/// <summary>
		/// Gets/sets the selected geometry
		/// </summary>
		public IGeometryDoc SourceGeometry
		{
			// get sample name from selected geometry
			get
			{
				lock (key)
				{
					IGeometryManager geometryManager = ApplicationHelper.GeometryManager;
					return geometryManager == null ? null : geometryManager.FindGeometry(_geometryId);
				}
			}

			set
			{
				lock (key)
				{
					if (_runningState == RunningState.NotRun)
					{
						DisconnectGeometryEvents();

						if (value == null)
						{
							_geometryId = Guid.Empty;
							Geometry = null;
						}
						else
						{
							_geometryId = value.Id;

							var geometry = value.Geometry as ICloneable;
							CheckParameter.ForNull(geometry, null);

							if (geometry != null)
							{
								Geometry = (IGeometry) geometry.Clone();
							}

							ConnectSampleToGeometry();

							ConnectGeometryEvents();
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the instrument for this results file
		/// </summary>
		public IInstrument Instrument
		{
			get
			{
				return _instrument;
			}
		}

        /// <summary>
        /// Returns true, if the document is an overlay document
        /// </summary>
        public bool IsOverlayDoc
        {
            get { return _documentType == ResultsDocType.Overlay; }
        }

        /// <summary>
        /// Returns true, if the document is an experiment document
        /// </summary>
        public bool IsExperimentDoc
        {
            get
            {
                lock (key)
                {
					return (_runningState == RunningState.NotRun) && (_documentType == ResultsDocType.ResultsOrExperiment);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is analysis document].
        /// </summary>
        /// <value><c>true</c> if [is analysis document]; otherwise, <c>false</c>.</value>
        public bool IsAnalysisDoc
        {
            get { return _documentType == ResultsDocType.Analysis; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is report doc.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is report doc; otherwise, <c>false</c>.
        /// </value>
        public bool IsReportDoc
        {
            get { return _documentType == ResultsDocType.Report; }
        }

        /// <summary>
        /// Gets a value indicating whether this document is a regular results doc (overlay/analysis/experiment doc return false).
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is a regular results doc; otherwise, <c>false</c>.
        /// </value>
        public bool IsRegularResultsDoc
        {
            get
            {
                lock (key)
                {
                    return !(IsExperimentDoc || IsOverlayDoc || IsReportDoc) && (Results != null);
                }
            }
        }

        /// <summary>
        /// Gets/Sets a value indicating whether [next save auto save].
        /// </summary>
        /// <value><c>true</c> if [next save auto save]; otherwise, <c>false</c>.</value>
        public bool NextSaveAutoSave
        {
            get;
            set;
        }

		/// <summary>
		/// Gets/sets the document guid (note that the results file guid also gets changed)
		/// </summary>
		public override Guid Id
		{
			get
			{
				return base.Id;
			}

			protected set
			{
				var previousId = Id;
				
				base.Id = value;
				AdjustResultsIds(previousId);
		}
		}

		/// <summary>
		/// Returns the type constant of results documents.
		/// </summary>
		public override int Type
		{
			get
			{
				lock (key)
				{
					return 1;
				}
			}
		}

		/// <summary>
		/// Returns the context for this type ("Experiments" or "Results").
		/// No more than one doc from any given context will be loaded at once,
		/// and context can be used to identify objects of a specific document subtype.
		/// </summary>
		public override string Context
		{
			get
			{
				if (IsExperimentDoc)
				{
					return "Experiments";
				}

				return "Results";
			}
		}

		#region online
       /// <summary>
        /// Gets/sets the Is-Online flag.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                return _online;
            }

            set
            {
                lock (key)
                {
                    using (var t = Transaction.On(this))
                    {
                        bool changed = value != _online;

                        _online = value;
                        if (changed)
                        {
                            if (_online)
                            {
                                Dirty = true;
                            }

                            events.Changed(new ResultsDocOnlineStateChangedEventArgs(_online));
                        }
                    }
                }
            }
		}
		#endregion 
		#region Start up
		/// <summary>
		/// Gets/sets the IsStartUpResults flag.
		/// </summary>
		public bool IsStartUpResults
		{
			get
			{
				return _isStartUpResults;
			}

			set
			{
				lock (key)
				{
					using (var t = Transaction.On(this))
					{
						bool changed = value != _isStartUpResults;

						_isStartUpResults = value;
						if (changed)
						{
							if (_isStartUpResults)
							{
								Dirty = true;
							}
							 
							// Online sets the same/similar flag
							if (_isStartUpResults)
							{
								events.Changed(new ResultsDocOnlineStateChangedEventArgs(_isStartUpResults));
							}
						}
					}
				}
			}
		}
		#endregion 
		#region Running state

		/// <summary>
        /// Gets/Sets the running state of the document.
        /// </summary>
        public RunningState RunningState
        {
            get
            {
                return _runningState;
            }

            set
            {
                lock (key)
                {
                    // Check for valid values
                    if (value != RunningState.NotRun && value != RunningState.Running && value != RunningState.Run)
                    {
                        throw new ArgumentOutOfRangeException("value", value, Resources.ResultsDocBase_RunningState_Invalid_running_state_);
                    }

                    if (_runningState != value)
                    {
                        RunningState oldValue = _runningState;
                        _runningState = value;

                        IsRunning = _runningState == RunningState.Running;

                        if (events != null)
                        {
                            events.Changed(new ResultsDocRunningStateChangedEventArgs(oldValue, _runningState));
                        }
                    }
                }
            }
		}
		#endregion
		#region File Name

		/// <summary>
        /// Sets the file name for this document (to be used after realizing the path/file name tokens in a non-results file context).
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public void SetFileNameFromTokens(string fileName)
        {
            FileName = RealizeFileName(fileName);
        }

        /// <summary>
        /// Gets/sets the base file path/name in which we store the results (i.e., not the aux data).
        /// </summary>
        public override string FileName
        {
            get
            {
                return base.FileName;
            }

            set
            {
                lock (key)
                {
                    base.FileName = value;
                    if (HasResults)
                    {
                        Results.Name = DisplayFileName();

                        if (RunningState == RunningState.Running)
                        {
                            Results.SetOriginalFileName(value);
                        }
                    }

                    Events.Changed(new ResultsDocNameChangedEventArgs(
                        DisplayFileName(DisplayFileNameType.Short),
                        DisplayFileName(DisplayFileNameType.Long)));
                }
            }
        }

		/// <summary>
		/// Gets the save as filename (initial save dialog filename)
		/// </summary>
		public override string SaveAsFileName
		{
			get
			{
				lock (key)
				{
				string fileName = FileName;
					string extension = Path.GetExtension(fileName);
				if (IsUnnamedFile)
				{
					fileName = RealizeFileName(string.Empty);
				}
					else if (string.IsNullOrEmpty(extension) || string.Compare(extension, FileExtension, false, CultureInfo.CurrentCulture) != 0)
				{
					if (InstrumentFactory.IsResultsFile(fileName))
					{
						var buf = new StringBuilder(Path.GetFileNameWithoutExtension(FileName));
						buf.Append(" ");

						if (!string.IsNullOrEmpty(extension))
						{
							buf.Append(extension.Substring(1));
						}

						buf.Append(FileExtension);
						fileName = buf.ToString();
					}
				}
				
					 return fileName;
			}
			}
		}
		#endregion 

		#region Results

		/// <summary>
		/// Returns true if this document has results (i.e. has a valid/initialized results file)
		/// </summary>
		public bool HasResults
		{
			get
			{
				lock (key)
				{
					return _results != null;
				}
			}
		}
		#endregion

		/// <summary>
        /// File extension when saving this document (i.e. ".tri").
        /// </summary>
        public override string DefaultFileExtension
        {
            get
            {
                return FileExtension;
            }
        }

        /// <summary>
        /// Gets the 16x16 image to be shown when this document becomes the active document.  
        /// If null, then an image will not be shown in that situation.
        /// </summary>
        public override Image Image16
        {
            get
            {
                lock (key)
                {
                    Image result = Resources.OverlayDoc16x16;
                    if (IsAnalysisDoc)
                    {
                        result = Resources.AnalysisAppearance16;
                    }
                    else if (!IsOverlayDoc)
                    {
                        if (IsCurrentRunningDocument)
                        {
                            result = Resources.running16;
                        }
                        else
                        {
                            result = RunningState == RunningState.NotRun ? Resources.notRunDocument16 : Resources.document16;
                        }
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Gets/sets a pointer to the full view for the results document (if any).
        /// This returns an IResultsView interface - which is implemented by IAppViewSettings.
        /// Construct a view-view pair and associate the view's settings with this document, then 
        /// pass the settings to the TTS and they will be used as the TTS view.
        /// </summary>
        public object TTSView { get; set; }

        /// <summary>
        /// Gets the total point count (i.e. for all zones).
        /// </summary>
        /// <returns>The total point count of all the zones</returns>
        public int GetTotalPointCount()
        {
            if (Results == null)
            {
                return 0;
            }

            int total = 0;
            foreach (IResultsZone zone in Results)
            {
                total += zone.Matrix.PointCount;
            }

            return total;
		}

        /// <summary>
        /// Gets the undo description.
        /// </summary>
        public override string UndoDescription
        {
            get
            {
                lock (key)
                {
                    return _undoHelper.UndoDescription;
                }
            }
        }

        /// <summary>
        /// Gets the redo description.
        /// </summary>
        public override string RedoDescription
        {
            get
            {
                lock (key)
                {
                    return _undoHelper.RedoDescription;
                }
            }
        }

		/// <summary>
		/// Gets/sets the results.
		/// </summary>
		public IResultsFile Results
        {
            get
            {
                return _results;
            }

            private set
            {
                if (value != _results)
                {
                    DisconnectFromResults();
                    _results = value;
                    ConnectToResults();

                    if (_results != null)
                    {
                        // Synchronize the name and make sure that the file name is fully qualifed
                        _results.Name = DisplayFileName();
                        _results.FullFileName = DisplayFileName(DisplayFileNameType.Long);
                        _results.Doc = this;
                    }

                    Dirty = true;
                }
            }
        }

        /// <summary>
        /// Gets/sets the variable preferences.
        /// </summary>
        public IVariablePreferences VariablePreferences
        {
            get
            {
                return _variablesHandler.VariablePreferences;
            }

            set
            {
                _variablesHandler.VariablePreferences = value;
            }
        }

		/// <summary>
		/// Gets the system overrides.
		/// </summary>
		public VariableOverrideCollection SystemOverrides
		{
			get
			{
				return _variablesHandler.SystemOverrides;
			}
		}

		/// <summary>
		/// Gets the user overrides.
		/// </summary>
		public VariableOverrideCollection UserOverrides
		{
			get
			{
				return _variablesHandler.UserOverrides;
			}
		}

        /// <summary>
        /// Gets/sets the geometry.
        /// </summary>
        public IGeometry Geometry
        {
            get
            {
                lock (key)
                {
                    return _results != null ? _results.Geometry : null;
                }
            }

            set
            {
                lock (key)
                {
                    if (_results != null)
                    {
                        _results.SetGeometry(value);
                        if (value != null)
                        {
                            // Force scalars to be recalculated, since sample dependents were not present when the procedure scalars were calculated
                            ForceProcedureScalarsRecalculate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets/sets the options.
        /// </summary>
        public Options Options
        {
            get
            {
                lock (key)
                {
                    return _results != null ? _results.Options : null;
                }
            }

            protected set { }
        }
        
        /// <summary>
        /// Gets/sets the procedure.
        /// </summary>
        public IProcedure Procedure
        {
            get
            {
                lock (key)
                {
                    return _results != null ? _results.Procedure : null;
                }
            }

            protected set { }
        }
        
        /// <summary>
        /// Gets/sets the sample.
        /// </summary>
        public Sample Sample
        {
            get
            {
                lock (key)
                {
                    return _results != null ? _results.Sample : null;
                }
            }

            protected set { }
        }

		/// <summary>
		/// For use with binary protocol based exporter name lookup.
		/// </summary>
		public Dictionary<string, object> MetadataEx { get; private set; }

		/// <summary>
		/// Gets the document's metadata.
		/// </summary>
		public Dictionary<string, string> Metadata
        {
            get
            {
                lock (key)
                {
                    RefreshMetadata();
                    return _metadata.Data;
                }
            }
        }

		/// <summary>
		/// Gets the document's metadata display text.
		/// </summary>
		public Dictionary<string, string> MetadataDisplayText
		{
			get
			{
				lock (key)
				{
					RefreshMetadata();
					var retval = new Dictionary<string, string>();

					foreach (string key in _metadata.Keys)
					{
						string localizedKey = Resources.ResourceManager.GetString("Metadata_" + key, Resources.Culture);
						retval.Add(key, !string.IsNullOrEmpty(localizedKey) ? localizedKey : key);
					}

					return retval;
				}
			}
		}

		/// <summary>
		/// Gets the results log.
		/// </summary>
		public IResultsLog ResultsLog
		{
			get
			{
				return _resultsLog;
			}
		}

        /// <summary>
        /// Gets the doc type (e.g., determines whether this is an overlay doc or experiment doc, etc.).
        /// If it's determined to be a overlay doc, for example, some methods, like Save, will return false,
        /// since overlay results docs do not get saved.
        /// </summary>
        public ResultsDocType DocType
        {
            get
            {
                return _documentType;
            }
        }
        
		/// <summary>
		/// Gets the analysis models.
		/// </summary>
		public ResultsDocAnalysisModels AnalysisModels
		{
			get
			{
				return _analysisModels;
			}
		}

		/// <summary>
		/// Add results log record.
		/// </summary>
		/// <param name="itemType">item type</param>
		/// <param name="messageCode">message code</param>
		/// <param name="message">message</param>
		/// <param name="stepName">Step Name</param>
		void IHasResultsLog.AddResultsLogRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName)
		{
			AddResultsLogRecord(itemType, messageCode, message, stepName);
		}

		/// <summary>
		/// Gets the datatables to export given the current state being analyzed.
		/// </summary>
		public List<DataTableDefinition> DataTableDefinitions
		{
			get
			{
				return _dataTableDefinitions;
			}
		}

		#region ISignable

		/// <summary>
		/// Gets the file name with signed marker.
		/// </summary>
		public string DisplaySignedFileName
		{
			get 
			{
				return Signed ? string.Format(Resources.SignedDocument, DisplayFileName()) : DisplayFileName();
			}
		}
		#endregion ISignable

		#endregion

		#region Properties
        /// <summary>
        /// gets a value which indicates if this object's associated RunFile is running a procedure. so this doc is displaying that RunFile
        /// </summary>
        protected virtual bool IsCurrentRunningDocument
        {
            get
            {
                var docViewApp = ApplicationHelper.DocViewApp;
                return docViewApp != null && (docViewApp.RunningDoc != null && (ResultsDocBase)(docViewApp.RunningDoc as ResultsDocBase) == this);
            }
        }

		/// <summary>
		/// Gets/creates a view factory for the app doc base implementation
		/// </summary>
		protected override IAppViewFactory GetOrCreateAppViewFactory()
		{
			return _appViewFactory;
		}

		/// <summary>
		/// Gets list of foreign Results.
		/// </summary>
		protected List<IResultsFile> ForeignResults
		{
			get
			{
				return _foreignResults;
			}
		}

		/// <summary>
		/// Gets document save settings.
		/// </summary>
		protected AppDocSave DocumentSaveSettings
		{
			get
			{
				return _documentSaveSettings;
			}
		}

		/// <summary>
		/// Gets a unique unnamed file name for an unsaved document.
		/// </summary>
		private string UnnamedFileName
		{
			get
			{
				return string.Format("[{0} {1}]", Resources.UnNamedFileName, _unnamedNumber = _unnamedNumber + 1);
			}
		}

		/// <summary>
		/// Returns true if the doc is a [Unnamed N] document
		/// </summary>
		private bool IsUnnamedFile
		{
			get
			{
                return FileName.Contains("[") && FileName.Contains("]")
                    && (FileName.Contains(Resources.UnNamedFileName) || FileName.Contains(Resources.LastExperimentFileName));
			}
		}

		/// <summary>
		/// Gets or sets before we clone we need to know that we've already added add the change notification record.
		/// </summary>
		private bool ChangeNotificationAdded { get; set; }

		/// <summary>
		/// Gets the object type id used for serialization
		/// </summary>
		private short ObjectTypeId
		{
			get { return 9472; }
		}

		/// <summary>
		/// Gets the version number (used for file IO).
		/// </summary>
		private byte Version
		{
			get
			{
				return SerializationVersion;
			}
		}
		#endregion 

		#region Methods
		#region Static Accessors

		/// <summary>
		/// Ensures the variable's short name is unique.
		/// </summary>
		/// <param name="variable">The variable.</param>
		public static void MakeShortNameUnique(UserDefinedVariable variable)
		{
			if (VariablesManager.Instance.FindVariableExactMatchingShortName(
			                                                                 	variable.ShortName,
			                                                                 	VariablesManager.IgnoreCase.Yes,
			                                                                 	VariablesManager.IgnoreUserDefinedVariables.No).Count > 0)
			{
				int i = 1;
				while (true)
				{
					string tryingShortName = variable.ShortName + i;
					if (VariablesManager.Instance.FindVariableExactMatchingShortName(
						tryingShortName,
						VariablesManager.IgnoreCase.Yes,
						VariablesManager.IgnoreUserDefinedVariables.No).Count == 0)
					{
						variable.ShortName = tryingShortName;
						break;
					}

					++i;
				}
			}
		}
		#endregion 
		#region Public Methods
		/// <summary>
		/// Can this document load the procedure for the specified instrument type.
		/// </summary>
		/// <param name="instrumentType">instrument type</param>
		/// <returns>true if the specified instrument type is supported</returns>
		public bool CanLoadProcedure(InstrumentType instrumentType)
		{
			return false;
		}

        /// <summary>
        /// Saves to user selected path, allowing custom save dialog.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="syncResultsNameFromFileName">if set to <c>true</c> [sync results name from file name].</param>
        /// <param name="o">The o.</param>
        public bool SaveToUserSelectedPath(string path, bool syncResultsNameFromFileName = true, object o = null)
        {
            if (string.IsNullOrEmpty(path))
            {
                // We cancel in this case.
                return false;
            }

            lock (key)
            {
                base.FileName = path;
                if (syncResultsNameFromFileName)
                {
                    if (HasResults)
                    {
                        Results.Name = DisplayFileName();

                        if (RunningState == RunningState.Running)
                        {
                            Results.SetOriginalFileName(path);
                        }
                    }
                }

                Events.Changed(new ResultsDocNameChangedEventArgs(DisplayFileName(DisplayFileNameType.Short), DisplayFileName(DisplayFileNameType.Long)));

                // Write the file out next time through
                Dirty = true;
                versionChecked = true;

				try
				{
                return Save(o);
				}
				finally
				{
					versionChecked = false;
				}
            }
        }

		/// <summary>
		/// Clears any cached metadata entries indicated by the provided options.
		/// </summary>
		/// <param name="options">The options indicating what metadata should be cleaned.</param>
		public void ClearCachedMetadataForClean(CleanDataFileOptions options)
		{
			if (options == null)
			{
				return;
			}

			lock (key)
			{
				if (options.CleanSampleIdentification)
				{
					_metadata["samplename"] = string.Empty;
					_metadata["project"] = string.Empty;
					_metadata["comments"] = string.Empty;
				}

				if (options.CleanOperatorUserInfo)
				{
					_metadata["operator"] = string.Empty;
				}

				if (options.CleanInstrumentIdentity)
				{
					_metadata["instrumentname"] = string.Empty;
					_metadata["instrumentserialnumber"] = string.Empty;
				}

				if (options.CleanOrganizationSoftware)
				{
					_metadata["companyname"] = string.Empty;
				}

				if (options.CleanTimestamps)
				{
					_metadata["rundate"] = string.Empty;
				}
			}
		}

		/// <summary>
		/// Saves the document to disk optionally prompting for name if document does not have a file name.
		/// </summary>
		/// <param name="o">The o.</param>
		public override bool Save(object o = null)
		{
			ForceAttachmentsIntoMemory(o);

			// Check Versioning flag only if set and not an analysis Doc
			if (File.Exists(FileName) 
                && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioning) 
                && MainApp.App is IDocViewApp 
                && (MainApp.App as IDocViewApp).IsUnderDefaultFolder(Path.GetDirectoryName(FileName)) 
                && !versionChecked)
			{
				versionChecked = true;
				var postFix = MainApp.App.Guardian.GlobalStringSettings.GetValue(SettingConstants.FileVersioningExtenstionStringSetting);
				var newFileName = GenerateFileName(FileName, postFix);
				return SaveAs(newFileName, o);
			}

			versionChecked = false;
			return base.Save(o);
		}

		/// <summary>
		/// Write out the results to a file name specified
		/// </summary>
		/// <param name="saveAsFilename">specified file name</param>
		/// <param name="o">the o.</param>
		public override bool SaveAs(string saveAsFilename, object o = null)
		{
			if (string.IsNullOrEmpty(FileName) || string.Compare(FileName, saveAsFilename, true, CultureInfo.CurrentCulture) != 0)
			{
				string message = string.Format(Resources.ResultsLogFileSaveAs, string.IsNullOrEmpty(FileName) ? string.Empty : FileName);
				AddResultsLogRecord(ResultsLogItemType.Information, 12002, message, string.Empty);
			}

			return base.SaveAs(saveAsFilename, o);
		}

		/// <summary>
		/// This should create an appropriate name for the kind of document
		/// </summary>
		/// <param name="directoryName">file path</param>
		/// <returns>the default file name</returns>
		public override string NewFileName(string directoryName)
		{
			lock (key)
			{
			return NewFileName(directoryName, DefaultFileExtension);
		}
		}

		/// <summary>
		/// This should create an appropriate name for the kind of document
		/// </summary>
		/// <param name="directoryName">file path</param>
		/// <param name="fileExtension">the file extension</param>
		/// <returns>the default file name</returns>
		public override string NewFileName(string directoryName, string fileExtension)
		{
			lock (key)
			{
				string nextFilename;
				int i = 0;
				do
				{
                    nextFilename = string.Format("{0}\\{1}{2}{3}", directoryName, Resources.ResultsDocDefaultName, ++i, fileExtension);
				} while (File.Exists(nextFilename));

				return nextFilename;
			}
		}

        /// <summary>
        /// Updates the sample file name.
        /// </summary>
        public void UpdateSampleFileName()
        {
            if (Sample != null)
            {
                if (FileName.Contains("[") && FileName.Contains("]"))
                {
                    Sample.FileName = RealizeFileName(string.Empty);
                }
                else
                {
                    Sample.FileName = FileName;
                }
            }
        }

        /// <summary>
        /// Create ane new experiment for this document
        /// </summary>
        public void CreateExperiment()
        {
            lock (key)
            {
                if (_instrument != null)
                {
                    Results = _instrument.CreateExperiment();
                    ConnectProcedureEvents();
                    ConnectSampleEvents();
                }
            }

            // Do this now that Results are set.
            UpdateSampleFileName();
        }

        /// <summary>
        /// Return true, if the document passes all requirements to run the procedure
        /// </summary>
        /// <returns>true, if the document can be run</returns>
        public bool CheckCanRun()
        {
            CheckParameter.ForNull(_instrument, "instrument");

            bool result = true;

            IInstrument instrument = ApplicationHelper.Instrument;
            if (instrument != null)
            {
                IInstrumentRunExtended extended = instrument as IInstrumentRunExtended;
                bool typesOk = false;
                if (instrument.InstrumentType != _instrument.InstrumentType)
                {
                    if (extended != null)
                    {
                        typesOk = extended.IsProcedureInstrumentTypeValid(_instrument.InstrumentType);
                    }

                    if (!typesOk)
                    {
                        TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Resources.StartExperimentTitle, 
                            Resources.WrongInstrumentType, MessageBoxIcon.Exclamation);
                        result = false;
                    }
                }
                else
                {
                    typesOk = true;
                }

                if (typesOk)
                {
                    if (_instrument is IInstrumentGeometry && SourceGeometry == null && Geometry == null)
                    {
                        TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Resources.StartExperimentTitle, Resources.GeometrySelectText, MessageBoxIcon.Exclamation);
                        result = false;
                    }
                }

                if (result)
                {
                    IInstrumentGap instrumentGap = _instrument as IInstrumentGap;
                    if (instrumentGap != null)
                    {
                        result = instrumentGap.CheckGap(Geometry);
                    }
                }

                // Check parameters if the parameters list is valid
                if (result)
                {
                    result = ValidateParametersForRun();
                }

                // Do extra checks only for applications that support extended interface
                if (result && extended != null)
                {
                    string message = null;
                    result = extended.CheckCanRun(_results, true, out message);
                }
            }

            return result;
        }

		/// <summary>
		/// Return true if the modified step in <c>crs</c> and its dependencies can run given the present conditions.
		/// </summary>
		/// <param name="step">The modified step.  Must be non-null.</param>
		/// <param name="message">Contains a description of the first problem found, if any, upon return if this method returns <c>false</c>.</param>
		/// <returns><c>true</c> if all subsequent scalars can be calculated; otherwise, <c>false</c>.</returns>
		public bool CheckCanRunStepIfModified(IProcedure step, out string message)
		{
			var result = new CheckCanRunStepResult();
			if (MainApp.App.InvokeRequiredForUI)
			{
				MainApp.App.InvokeForUI(new CheckCanRunStepDelegate(CheckCanRunStepIfModifiedMethod), step, result);
			}
			else
			{
				CheckCanRunStepIfModifiedMethod(step, result);
			}

			message = result.Message;

			return result.CanRun;
		}

		/// <summary>
		/// Start experiment run.
		/// </summary>
		public void StartRun()
		{
			RunningState = RunningState.Running;
			IsOnline = true;
			DisconnectExternalGeometryEvents();
		}

        /// <summary>
        /// Mark document as started (where it did not finish because of an error).
        /// </summary>
		public void RunFailed()
        {
            RunningState = RunningState.NotRun;
            ConnectToSelectedGeometry();
        }

        /// <summary>
        /// End experiment run.
        /// </summary>
		/// <param name="clearIsOnline">set to true to reset the online flag</param>
		public void EndRun(bool clearIsOnline)
        {
            bool preventEndRun = false;
            if (Results != null)
            {
                preventEndRun = Results.PreventEndRun;
            }

            if (!preventEndRun)
            {
                RunningState = RunningState.Run;
                ClearAllRunningViews();
                if (clearIsOnline)
                {
                    IsOnline = false;
                }
            }
        }

		/// <summary>
		/// Gets the zone with the zone id.
		/// </summary>
		/// <param name="zoneId">zone Id</param>
		/// <returns>matching IResultsZone or null if not match</returns>
		public virtual IResultsZone GetZone(Guid zoneId)
		{
			lock (key)
			{
				IResultsZone result = null;

				if (HasResults)
				{
					result = Results.GetZone(zoneId);
				}

				if (result == null)
				{
					for (int i = 0; i < _foreignResults.Count && result == null; i++)
					{
						result = _foreignResults[i].GetZone(zoneId);
					}
				}

				if (result == null)
				{
					result = GetAnalysisZone(zoneId);
				}

				return result;
			}
		}

		/// <summary>
		/// Returns true, if the document contains the specified zone (this actual results file or in the overlay results files).
		/// </summary>
		/// <param name="zoneId">Zone id</param>
		/// <returns>true if the document contains the zone</returns>
		public bool ContainsZone(Guid zoneId)
		{
			lock (key)
			{
				return HasResults && Results.GetZone(zoneId) != null;
			}
		}

        /// <summary>
        /// Create the default views.
        /// </summary>
        public override void CreateDefaultViews()
        {
        }

        /// <summary>
        /// Create the default views.
        /// </summary>
        /// <param name="viewType">The view type.</param>
        public virtual void CreateDefaultViews(ResultsDocDefaultViewType viewType)
        {
        }

        /// <summary>
        /// Sets the running view settings for the running view type.
        /// </summary>
        /// <param name="viewType">Type of running view.</param>
        /// <param name="view">View settings.  May be null</param>
        public virtual void SetRunningView(AppViewType viewType, IAppViewSettings view)
        {
        }

        /// <summary>
        /// Gets the running view for the specified type.
        /// </summary>
        /// <param name="viewType">Type of view to return.</param>
        /// <returns>View settings or null if no such view is associated with this document (e.g. returns null for ViewType.Data).</returns>
        public virtual IAppViewSettings GetRunningView(AppViewType viewType)
        {
            return null;
        }

        /// <summary>
        /// Tweaks the menu item.
        /// </summary>
        /// <param name="mi">Menu item</param>
        /// <returns>false</returns>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool handled = false;
            string cmd = mi.MenuCmd;
            if (cmd == "EditUndo" || cmd == "EditRedo")
            {
                lock (key)
                {
                    handled = _undoHelper.TweakMenuItem(mi);
                }
            }

            // If the view didn't handle it, base will
            if (!handled)
            {
                handled = base.TweakMenuItem(mi);
            }

            return handled;
        }

        /// <summary>
        /// Handles the command.
        /// </summary>
        /// <param name="mi">Menu item</param>
        /// <returns>false</returns>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            lock (key)
            {
                bool result = false;

                string cmd = mi.MenuCmd;
                Trace.WriteLine("EuphylliaDoc: " + cmd);

                if (cmd == "EditUndo" || cmd == "EditRedo")
                {
                    result = _undoHelper.HandleCmd(mi);
                }

                return result;
            }
        }

        /// <summary>
        /// Creates an undo/redo command from the result of some work (sets the transaction manager, as well).
        /// </summary>
        /// <param name="cmd">The command to perform.</param>
		/// <returns>true if to do successful, false otherwise</returns>
		public override bool Do(IUndoRedoCommand cmd)
        {
            lock (key)
            {
                return _undoHelper.Do(cmd);
            }
        }

        /// <summary>
        /// Undoes an undo/redo command
        /// </summary>
        /// <returns>true if to undo successful, false otherwise</returns>
        public override bool Undo()
        {
            lock (key)
            {
                return _undoHelper.Undo();
            }
        }

        /// <summary>
        /// Redoes an undo/redo command
        /// </summary>
        /// <returns>true if redo is successful, false otherwise</returns>
        public override bool Redo()
        {
            lock (key)
            {
                return _undoHelper.Redo();
            }
        }

        /// <summary>
        /// Indicates whether [can undo].
        /// </summary>
        /// <returns>true if can undo, false otherwise</returns>
        public override bool CanUndo()
        {
            lock (key)
            {
                return _undoHelper.CanUndo();
            }
        }

        /// <summary>
        /// Indicates whether [can redo].
        /// </summary>
        /// <returns>true if can redo, false otherwise</returns>
        public override bool CanRedo()
        {
            lock (key)
            {
                return _undoHelper.CanRedo();
            }
        }

        /// <summary>
        /// Flushes the undo/redo stacks.
        /// </summary>
        public override void Flush()
        {
            lock (key)
            {
                _undoHelper.Flush();
            }
        }

        /// <summary>
        /// Flushes the specified to remove.
        /// </summary>
        /// <param name="toRemove">Elements to remove</param>
        public override void Flush(List<object> toRemove)
        {
            lock (key)
            {
                _undoHelper.Flush(toRemove);
            }
        }


        /// <summary>
        /// Creates a new view object from this document.  Sets the view's three major properities.  The other major properties are handled in a 
        /// call to CloneView right after this method.
        /// </summary>
        /// <param name="document">Document that is making the request (we'll reject if someone else asks us).</param>
        /// <param name="settings">View settings to use when constructing the view.</param>
        /// <returns>An instance of a view (or null if the settings are incompatible with the document).</returns>
        public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            IDocTab result = null;

            if (_instrument != null && _instrument.AppViewFactory != null)
            {
                result = _instrument.AppViewFactory.CreateView(document, settings);
            }

            if (result == null)
            {
                result = base.CreateView(document, settings);
            }

            return result;
        }

        /// <summary>
        /// Creates a view object from this document.  Sets the view's major properities (as opposed to the state
        /// properties - the other 4 out of 7 major properties are handled in CloneView).
        /// </summary>
        /// <param name="type">Code identifying type of ViewSettings to create.</param>
        /// <returns>Allocated ViewSettings</returns>
        public override IAppViewSettings CreateViewSettings(AppViewType type)
        {
            IAppViewSettings result = null;

            if (_instrument != null && _instrument.AppViewFactory != null)
            {
                result = _instrument.AppViewFactory.CreateViewSettings(type);
            }

            if (result == null)
            {
                result = base.CreateViewSettings(type);
            }

            return result;
        }

        /// <summary>
        /// Creates a view object from this document.  Sets the view's major properities (as opposed to the state
        /// properties - the other 4 out of 7 major properties are handled in CloneView).  This overload is designed to be 
        /// flexible, and create other document types, not just regular document types.
        /// </summary>
        /// <param name="objectTypeId">The object type id.</param>
        /// <returns>Allocated ViewSettings</returns>
        public override IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            if (MainApp.App.MainForm == null)
            {
                // our window is closed!
                return null;
            }

            IAppViewSettings result = null;

            if (_instrument != null && _instrument.AppViewFactory != null)
            {
                result = _instrument.AppViewFactory.CreateViewSettings(objectTypeId);
            }

            if (result == null)
            {
                result = base.CreateViewSettings(objectTypeId);
            }

            return result;
        }

        /// <summary>
        /// Read the IWritable representation from an appropriate reader.
        /// </summary>
        /// <param name="reader">The reader from which to draw the IWritable representation.  It will be disposed of by the caller.</param>
        /// <param name="log">Log for errors while reading (may be null).</param>
		/// <param name="o">additional object</param>
		/// <returns>True, if the document was read successfully</returns>
		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
			{
                return new FastSerializationReadHelper(ObjectTypeId, Version, FastReadContent).Read(reader, log, this);
			}
        }

        /// <summary>
        /// Write the instance to an appropriate writer.
        /// </summary>
        /// <param name="writer">Writer to which the instance is to be written.  It will be disposed of by the caller.</param>
        /// <param name="context">Serialization context.</param>
        /// <param name="entityIdToUse">The entity id to use, or null to use the next one in sequence.</param>
        /// <param name="elementKeyword">The keyword that identifies the child subobject element, or null, to use the default.</param>
        /// <returns>Entity ID, if serialized successfully (null otherwise).</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            lock (key)
            {
                FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
                return entityId;
            }
        }

        /// <summary>
        /// Gets the specified variable.
        /// </summary>
        /// <param name="id">The id of the variable.</param>
        /// <returns>Returns the specified variable for the document.</returns>
        public IVariableDisplay GetVariable(Guid id)
        {
            return _variablesHandler.GetVariable(id);
        }

        /// <summary>
        /// Finds the variable using the name and unit.
        /// </summary>
        /// <param name="name">The variables name.</param>
        /// <param name="unit">The variables unit.</param>
        /// <returns>Returns the specified variable for the document.</returns>
        public IVariableDisplay FindVariable(string name, string unit)
        {
            return _variablesHandler.FindVariable(name, unit);
        }

        /// <summary>
        /// Makes a variable given a symbolic name and units.
        /// </summary>
        /// <param name="name">Symbolic variable name</param>
        /// <param name="unit">Proper unit name.</param>
        /// <returns>The requested variable</returns>
        public IVariableDisplay MakeVariable(string name, string unit)
        {
            return _variablesHandler.MakeVariable(name, unit);
        }

        /// <summary>
        /// Resets the preferences to default.
        /// </summary>
        public void ResetPreferencesToDefault()
        {
            UseGlobalPreferences();
        }

        /// <summary>
        /// Loads the settings.
        /// </summary>
        /// <param name="whatToLoad">What to load.</param>
        /// <param name="userPreferences">User preferences.</param>
        public void LoadSettings(VariablesHandlerSettingsType whatToLoad, IPreferences userPreferences)
        {
        }

        /// <summary>
        /// Saves the settings
        /// </summary>
        /// <param name="whatToSave">What to save.</param>
        /// <param name="userPreferences">User preferences.</param>
        public void SaveSettings(VariablesHandlerSettingsType whatToSave, IPreferences userPreferences)
        {
        }

        /// <summary>
        /// Copies the global preferences.
        /// </summary>
        public void UseOwnPreferences()
        {
            lock (key)
			{
				IVariablesHandler globalVariablesHandler = ApplicationHelper.VariablesHandler;
                if (_variablesHandler != null && globalVariablesHandler != null && _variablesHandler.VariablePreferences == globalVariablesHandler.VariablePreferences)
                {
					VariablePreferences newPreferences = new VariablePreferences();
					newPreferences.Add(_variablesHandler.VariablePreferences);
                    VariablesHandler.VariablePreferences = newPreferences;
                }
            }
        }

		/// <summary>
		/// Uses the global preferences.
		/// </summary>
		public void UseGlobalPreferences()
		{
			lock (key)
			{
				IVariablesHandler globalVariablesHandler = ApplicationHelper.VariablesHandler;
				if (_variablesHandler != null && globalVariablesHandler != null && _variablesHandler.VariablePreferences != globalVariablesHandler.VariablePreferences)
				{
					VariablesHandler.VariablePreferences = globalVariablesHandler.VariablePreferences;
				}
			}
		}

        /// <summary>
        /// Copy all elements from the incoming object into this document object.
        /// </summary>
        /// <param name="o">The incoming object to copy from.</param>
        public virtual void CopyFrom(object o)
        {
            lock (key)
			{
                CheckParameter.ForNull(o, null);
                var incoming = o as ResultsDocBase;
                CheckParameter.ForAsFailure(incoming, null);

                if (incoming != null)
                {
                    Results = (IResultsFile)((ICloneable)incoming._results).Clone();
					_runningState = incoming._runningState;
					_geometryId = incoming._geometryId;
					_instrument = incoming._instrument;
                    _localVariablesHandler = incoming._localVariablesHandler;
                    ConnectProcedureEvents();
                    ConnectSampleEvents();

                    // Now do Id because it tries to modify Results - must be done at the end
                    AdjustResultsIds(incoming.Id);

                    _signature = incoming._signature == null ? null : (IGuardianSignature)((ICloneable)incoming._signature).Clone();
                }
            }
        }
        
        /// <summary>
        /// Copy all elements from the incoming object into this document object.
        /// </summary>
        /// <param name="o">The incoming document to copy from.</param>
        /// <param name="newResults">Substitute the results file by the given results.</param>
        public virtual void CopyFrom(object o, IResultsFile newResults)
        {
            lock (key)
			{
                CheckParameter.ForNull(o, null);
                var incoming = o as ResultsDocBase;
                CheckParameter.ForAsFailure(incoming, null);

                if (incoming != null)
                {
                    Results = newResults;
					_runningState = incoming._runningState;
					_geometryId = incoming._geometryId;
					_instrument = incoming._instrument;
                    _localVariablesHandler = incoming._localVariablesHandler;
                    ConnectProcedureEvents();
                    ConnectSampleEvents();
                    _signature = incoming._signature == null ? null : (IGuardianSignature)((ICloneable)incoming._signature).Clone();
                }
            }
        }

        /// <summary>
        /// Copies the write to disk key from a source document and assigns it to the target (this) document.
        /// </summary>
        /// <param name="source">The source document whose key is to be copied into this document.</param>
        public void CopyWriteToDiskKeyFrom(ResultsDocBase source)
        {
            CheckParameter.ForNull(source, null);
            _writeToDiskKey = source._writeToDiskKey;
        }

        /// <summary>
        /// Copies all elements from the incoming object into this document object, doing a override check clone.
        /// </summary>
        /// <param name="o">The incoming object to copy from.</param>
        public virtual void CopyFromOverrideCloneCheck(object o)
        {
            lock (key)
			{
                CheckParameter.ForNull(o, null);
                var incoming = o as ResultsDocBase;
                CheckParameter.ForAsFailure(incoming, null);

                if (incoming != null)
                {
                    Results = (IResultsFile)incoming._results.CloneOverrideCheck();
					_runningState = incoming._runningState;
					_geometryId = incoming._geometryId;
					_instrument = incoming._instrument;
                    _localVariablesHandler = incoming._localVariablesHandler;
                    ConnectProcedureEvents();
                    ConnectSampleEvents();

                    // Now do Id because it tries to modify Results - must be done at the end
                    AdjustResultsIds(incoming.Id);

                    _signature = incoming._signature == null ? null : (IGuardianSignature)((ICloneable)incoming._signature).Clone();
                }
            }
        }

        /// <summary>
        /// Convert the document to a string.
        /// </summary>
        /// <param name="format">Format flags.</param>
        /// <param name="formatProvider">Format provider.</param>
        /// <returns>The formatted string for the document.</returns>
        /// <remarks>format is a string parseable with StringUtils.Split(char) or race conditions might occur!</remarks>
        public virtual string ToString(string format, IFormatProvider formatProvider)
        {
            string[] sections = format.Split('#');
            int sectionCount = sections.GetUpperBound(0) + 1;

            char columnSeparator = format.Contains(TextColumnSeparator.Comma.ToString()) ? ',' : '\t';

            bool includeAnalysis = sectionCount > 4 ? bool.Parse(sections[4]) : true;
			bool includeLims = sectionCount > 5 ? bool.Parse(sections[5]) : true;

            Dictionary<string, string> metadata = Metadata;
            Dictionary<string, string> metadataDisplayText = MetadataDisplayText;

            var result = new StringBuilder();
            result.Append("Filename");
            result.Append(columnSeparator);
            result.Append(DisplayFileName(DisplayFileNameType.Short));
            result.Append("\r\n");

            if (metadata.ContainsKey("instrumentname") && metadataDisplayText.ContainsKey("instrumentname"))
            {
                result.Append(metadataDisplayText["instrumentname"]);
                result.Append(columnSeparator);
                result.Append(metadata["instrumentname"]);
                result.Append("\r\n");
            }

            if (metadata.ContainsKey("operator") && metadataDisplayText.ContainsKey("operator"))
            {
                result.Append(metadataDisplayText["operator"]);
                result.Append(columnSeparator);
                result.Append(metadata["operator"]);
                result.Append("\r\n");
            }

            if (metadata.ContainsKey("rundate") && metadataDisplayText.ContainsKey("rundate"))
            {
                result.Append(metadataDisplayText["rundate"]);
                result.Append(columnSeparator);
                result.Append(metadata["rundate"]);
                result.Append("\r\n");
            }

            string exportDetails = sectionCount > 0 ? sections[0] : FileExportDetails.SampleGeometrySpec.ToString();
            string hashlistDetails = sectionCount > 1 ? sections[1] : new string('\t', 1);
            string listDetails = string.Format("{0}#{1}", exportDetails, hashlistDetails);

            if (Sample != null)
            {
                result.Append(Sample.ToString(listDetails, formatProvider));
            }

            if (Geometry != null)
            {
                result.Append(((IFormattable)Geometry).ToString(listDetails, formatProvider));
            }

            if (Procedure != null)
            {
                result.Append(((IFormattable)Procedure).ToString(listDetails, formatProvider));
            }

            if (metadata.ContainsKey("proceduresegments") && metadataDisplayText.ContainsKey("proceduresegments"))
            {
                result.Append(metadataDisplayText["proceduresegments"]);
                result.Append(columnSeparator);
                result.Append(metadata["proceduresegments"]);
                result.Append("\r\n");
            }

            if (includeAnalysis)
            {
                IParameterInformationList list = Results.GetListOfParameters(this, ParameterInformationExportMode.DefaultAnalysisReportExport, null);
                if (list != null)
                {
                    foreach (ParameterInformation info in list)
                    {
                        if (info.IsSectionHeader)
                        {
                            result.Append(string.Format("[{0}]", FormatValue(columnSeparator, info.Name)));
                            result.Append(Environment.NewLine);
                        }
                        else
                        {
                            result.Append(string.Format("{0}{1}{2}", FormatValue(columnSeparator, info.Name), columnSeparator, FormatValue(columnSeparator, info.Value)));
                            result.Append(Environment.NewLine);
                        }
                    }
                }
            }

			if (includeLims)
			{
				// always reconsile the models before we spit this data out
				EnsureAllModelsReconsiled();

				foreach (AnalysisModel model in _analysisModels.AnalysisModels)
				{
				    var limsPar =
				        new ResultsDocLimsExportParameters(
				            new SectionAndKeyValueTextBuilderParameters('[', ']', '\t'),
				            ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences, 1);
					foreach (string s in model.BuildLimsExportText(Resources.LimsExportAnalysisSection, limsPar))
						result.Append(s);
				}
			}

            return result.ToString();
        }

        /// <summary>
        /// Converts a doc to text, writing it to the text writer.
        /// </summary>
        /// <param name="format">Format options for text.</param>
        /// <param name="formatProvider">Format provider.</param>
        /// <param name="writer">Where to write to.</param>
        /// <remarks>The format parameter is a string parseable with StringUtils.Split(char) or race conditions might occur!</remarks>
        public virtual void ExportToText(string format, IFormatProvider formatProvider, StreamWriter writer)
        {
            string[] sections = format.Split('#');
            int sectionCount = sections.GetUpperBound(0) + 1;

            char columnSeparator = format.Contains(TextColumnSeparator.Comma.ToString()) ? ',' : '\t';

            bool includeAnalysis = sectionCount > 4 ? bool.Parse(sections[4]) : true;
            bool includeLims = sectionCount > 5 ? bool.Parse(sections[5]) : true;

            Dictionary<string, string> metadata = Metadata;
            Dictionary<string, string> metadataDisplayText = MetadataDisplayText;

            writer.Write("Filename");
            writer.Write(columnSeparator);
            writer.Write(DisplayFileName(DisplayFileNameType.Short));
            writer.Write("\r\n");

            if (metadata.ContainsKey("instrumentname") && metadataDisplayText.ContainsKey("instrumentname"))
            {
                writer.Write(metadataDisplayText["instrumentname"]);
                writer.Write(columnSeparator);
                writer.Write(metadata["instrumentname"]);
                writer.Write("\r\n");
            }

            if (metadata.ContainsKey("operator") && metadataDisplayText.ContainsKey("operator"))
            {
                writer.Write(metadataDisplayText["operator"]);
                writer.Write(columnSeparator);
                writer.Write(metadata["operator"]);
                writer.Write("\r\n");
            }

            if (metadata.ContainsKey("rundate") && metadataDisplayText.ContainsKey("rundate"))
            {
                writer.Write(metadataDisplayText["rundate"]);
                writer.Write(columnSeparator);
                writer.Write(metadata["rundate"]);
                writer.Write("\r\n");
            }

            string exportDetails = sectionCount > 0 ? sections[0] : FileExportDetails.SampleGeometrySpec.ToString();
            string hashlistDetails = sectionCount > 1 ? sections[1] : new string('\t', 1);
            string listDetails = string.Format("{0}#{1}", exportDetails, hashlistDetails);

            if (Sample != null)
            {
                writer.Write(Sample.ToString(listDetails, formatProvider));
            }

            if (Geometry != null)
            {
                writer.Write(((IFormattable)Geometry).ToString(listDetails, formatProvider));
            }

            if (Procedure != null)
            {
                writer.Write(((IFormattable)Procedure).ToString(listDetails, formatProvider));
            }

            if (metadata.ContainsKey("proceduresegments") && metadataDisplayText.ContainsKey("proceduresegments"))
            {
                writer.Write(metadataDisplayText["proceduresegments"]);
                writer.Write(columnSeparator);
                writer.Write(metadata["proceduresegments"]);
                writer.Write("\r\n");
            }

            if (includeAnalysis)
            {
                IParameterInformationList list = Results.GetListOfParameters(this, ParameterInformationExportMode.DefaultAnalysisReportExport, null);
                if (list != null)
                {
                    foreach (ParameterInformation info in list)
                    {
                        if (info.IsSectionHeader)
                        {
                            writer.Write(string.Format("[{0}]", FormatValue(columnSeparator, info.Name)));
                            writer.Write(Environment.NewLine);
                        }
                        else
                        {
                            writer.Write(string.Format("{0}{1}{2}", FormatValue(columnSeparator, info.Name), columnSeparator, FormatValue(columnSeparator, info.Value)));
                            writer.Write(Environment.NewLine);
                        }
                    }
                }
            }

            if (includeLims)
            {
                // always reconsile the models before we spit this data out
                EnsureAllModelsReconsiled();

                foreach (AnalysisModel model in _analysisModels.AnalysisModels)
                {
                    var resultsearParameters = new ResultsDocLimsExportParameters(
                            new SectionAndKeyValueTextBuilderParameters('[', ']', '\t'),
                                ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences, 1);
                    foreach (string s in model.BuildLimsExportText(Resources.LimsExportAnalysisSection, resultsearParameters))
                        writer.Write(s);
                }
            }
        }

        private static string FormatValue(char columnSeparator, string str)
        {
            if (str != null && str.Contains(columnSeparator))
            {
                str = string.Format("\"{0}\"", str);
            }

            return str;
        }
		#endregion 
		#region Analysis Methods

		/// <summary>
		/// Gets the number of analyses done.
		/// </summary>
		public int AnalysisModelCount
		{
			get
			{
				lock (key)
				{
					return _analysisModels.AnalysisModels.Count();
				}
			}
		}

        /// <summary>
        /// Adds the analysis.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <remarks>Adds the analysis model.  Caller is responsible for placing the zones into the results and getting the top-most zone</remarks>
        public void AddAnalysis(AnalysisModel model)
        {
            lock (key)
            {
                // This notifies any analysis models that need parents to link them
                // to this result file and sets the model document to this
                _analysisModels.Add(model);
                Dirty = true;
            }
        }

        /// <summary>
        /// Deletes the analysis.
        /// </summary>
        /// <param name="id">The id.</param>
        public void DeleteAnalysis(Guid id)
        {
            lock (key)
            {
                _analysisModels.Delete(id);
                Dirty = true;
            }
        }

        /// <summary>
        /// Containses the analyses.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>True if the document contains the specified id, false otherwise</returns>
        public bool ContainsAnalysis(Guid id)
        {
            lock (key)
            {
                return _analysisModels.Contains(id);
            }
        }

        /// <summary>
        /// Returns analysis to caller
        /// </summary>
        /// <param name="modelId">The model id.</param>
        /// <returns>Analysis model</returns>
        public AnalysisModel GetAnalysis(Guid modelId)
        {
            lock (key)
            {
                return _analysisModels.GetAnalysis(modelId);
            }
        }

        /// <summary>
        /// Gets the analysis id.
        /// </summary>
        /// <param name="zoneId">Zone Id</param>
        /// <returns>The guid of the analysis associated with the zone</returns>
        public Guid GetAnalysisIdFromOutputZone(Guid zoneId)
        {
            lock (key)
            {
                return _analysisModels.GetAnalysisIdFromOutputZone(zoneId);
            }
        }

        /// <summary>
        /// Gets the analysis ids from analysed zone.
        /// </summary>
        /// <param name="zoneId">zone Id</param>
        /// <returns>The analyzed zones.</returns>
        public List<Guid> GetAnalysisIdsFromAnalysedZone(Guid zoneId)
        {
            lock (key)
            {
                return _analysisModels.GetAnalysisIdsFromAnalysedZone(zoneId);
            }
        }

		/// <summary>
		/// Finds views with analysis model of specific type.
		/// </summary>
		/// <param name="typeId">The type id.</param>
		/// <returns>The views utilizing the specified analysis model.</returns>
		public List<IAppViewSettings> FindViewsWithAnalysisModelOfSpecificType(Guid typeId)
		{
			lock (key)
			{
				IEnumerable<Guid> modelsFound = from model in _analysisModels.AnalysisModels
												where model.TypeId == typeId
												select model.Id;

				List<IAppViewSettings> views = GetViewsOfType(GraphViewTypeCode);

				var result = new List<IAppViewSettings>();
				foreach (IAppViewSettings view in views)
				{
					if ((view as IAnalysisAppViewSettings).ModelIds.Any(x => modelsFound.Any(y => y == x)))
					{
						result.Add(view);
					}
				}

				return result;
			}
		}

        /// <summary>
        /// Makes sure all the analyses using this type are started.
        /// </summary>
        /// <param name="typeId">Analysis model type id.</param>
        public void EnsureModelsOfSpecificTypeReconsiled(Guid typeId)
        {
			// the analysis must be reconciled if it is used as a backup. We need to rebuild the backup if the original has changed
			// 1) If the active view is the a view that has IProcessing, then we need have the current document that the view
			// is activated in.
            if (this != (MainApp.App as IDocViewApp).ActiveDoc)
            {
                (MainApp.App as IDocViewApp).ActiveDoc = this;
            }

            IAppViewSettings currentView = ActiveView;
			List<IAppViewSettings> viewsToReconcile = FindViewsWithAnalysisModelOfSpecificType(typeId);

            // whilst the active view, if it is one of those that contains the analysis, will be reconciled by default, we do not
            // want to processes this view again, because by doing so, we will be creating a new analysis.
            if (viewsToReconcile.Contains(currentView))
            {
                viewsToReconcile.Remove(currentView);

            }

            if (viewsToReconcile.Count > 0)
            {
                // Switch app views to these views making sure each is opened, so that we can then activate the original view
                // once done.
                foreach (IAppViewSettings view in viewsToReconcile)
                {
                    ActiveView = view;
                }

                // Put back the original view
                ActiveView = currentView;
            }
        }

		/// <summary>
		/// Ensures all models are reconsiled so that all views can be "viewed" from the results point of view
		/// You can get this to run for an individual model/view using GetModelViews(IAnalysisModel)
		/// </summary>
		public void EnsureAllModelsReconsiled()
		{
			// If the active view is the a view that has IProcessing, then we need have the 
            // current document that the view is activated in.
			if (this != (MainApp.App as IDocViewApp).ActiveDoc)
			{
				(MainApp.App as IDocViewApp).ActiveDoc = this;
			}

			IAppViewSettings currentView = ActiveView;

			List<IAppViewSettings> views = GetViewsOfType(GraphViewTypeCode);
			var viewsReconciled = new List<IAppViewSettings>();
			foreach (IAppViewSettings view in views)
			{
				if (view != currentView)
				{
					if ((view as IAnalysisAppViewSettings).ModelIds.Count > 0)
					{
						viewsReconciled.Add(view);
					}
				}
			}

			if (viewsReconciled.Count > 0)
			{
				foreach (IAppViewSettings view in viewsReconciled)
				{
					ActiveView = view;
				}

				ActiveView = currentView;
			}
		}

        /// <summary>
        /// Removes all analysis from current document.
        /// </summary>
        public void RemoveAllAnalyses()
        {
            lock (key)
            {
                // for each graph view, we want to remove all analysis models, because we
                // want to remove the analysis from this document - in later case when the graph view
                // does exist, we can directly get it to remove the analysis rather than waiting for
                // it to appear and get the doc to remove it
                List<IAppViewSettings> graphViews = GetViewsOfType(GraphViewTypeCode);
                foreach (IAppViewSettings graphView in graphViews)
                {
                    IDocTab tab = (IDocTab)graphView.PhysicalView;
                    IAnalysisAppViewSettings ourGraphView = (IAnalysisAppViewSettings)graphView;
                    IAnalyseableView analyseable = tab as IAnalyseableView;
                    foreach (Guid id in ourGraphView.ModelIds.ToArray())
                    {
                        if (tab == null || tab.NotYetInitialized)
                        {
                            // get app doc to remove analysis after the graph view has been shown
                            ourGraphView.RegisterAnalysisForDeletionOnNextInitialization(id);
                        }
                        else
                        {
                            // get app model to remove analysis straight away
                            analyseable.RemoveAnalysis(id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the orphaned analysis models that exist in the results/document,
        /// not are not associated with any graph.
        /// </summary>
        protected void RemoveOrphanedAnalysisModels()
        {
            var identifiers = GetAnalysisModelIdsAssociatedWithGraphs();
            
            // get any analysis models that are not in this set, and delete them
            foreach (Guid id in _analysisModels.ModelIds.Except(identifiers))
            {
                _analysisModels.Delete(id);
            }
        }

        /// <summary>
        /// Gets the analysis model identifiers associated with graphs.
        /// </summary>
        /// <returns>Returns the ids of analysis models associated with graphs.
        /// </returns>
        private IEnumerable<Guid> GetAnalysisModelIdsAssociatedWithGraphs()
        {
            IList<IAppViewSettings> graphViews = GetViewsOfType(GraphViewTypeCode);
            foreach (IAppViewSettings graphView in graphViews)
            {
                foreach (Guid id in ((IAnalysisAppViewSettings)graphView).ModelIds)
                {
                    yield return id;
                }
            }
		}
		#endregion 
		#region Results Log
        /// <summary>
        /// Adds a record to the result file's message log.
        /// </summary>
        /// <param name="itemType">type of the message to log</param>
        /// <param name="messageCode">code of message</param>
        /// <param name="message">text of the message</param>
        /// <param name="stepName">Step Name</param>
        public void AddResultsLogRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName)
        {
            if (ResultsLog != null)
            {
				ResultsLog.AddRecord(itemType, messageCode, message, stepName, MainApp.App.GetCurrentUserName());
                Dirty = true;
            }
        }

        /// <summary>
        /// Adds a record to the result file's message log.
        /// </summary>
        /// <param name="itemType">type of the message to log</param>
        /// <param name="messageCode">code of message</param>
        /// <param name="message">text of the message</param>
        /// <param name="stepName">Step Name</param>
        /// <param name="additionalData">Additional Data</param>
        public void AddResultsLogRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName, string additionalData)
        {
            if (ResultsLog != null)
            {
				ResultsLog.AddRecord(itemType, messageCode, message, stepName, MainApp.App.GetCurrentUserName(), additionalData);
				Dirty = true;
            }
        }

        /// <summary>
        /// Adds the results log record.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="messageCode">The message code.</param>
        /// <param name="message">The message.</param>
        /// <param name="stepName">Name of the step.</param>
        /// <param name="additionalData">The additional data.</param>
        /// <param name="analysisId">The unique identifier of the analysis</param>
        public void AddResultsLogRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName, string additionalData, string analysisId)
        {
            if (ResultsLog != null)
            {
                ResultsLog.AddRecord(itemType, messageCode, message, stepName, MainApp.App.GetCurrentUserName(), additionalData, analysisId);
                Dirty = true;
            }
        }

        /// <summary>
        /// Adds the results log record.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="messageCode">The message code.</param>
        /// <param name="message">The message.</param>
        /// <param name="stepName">Name of the step.</param>
        /// <param name="time">The time of the message</param>
        public void AddResultsLogRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName, DateTime time)
        {
            if (ResultsLog != null)
            {
				ResultsLog.AddRecord(itemType, messageCode, message, stepName, MainApp.App.GetCurrentUserName(), time);
                Dirty = true;
            }
        }
		#endregion

		/// <summary>
		/// Adds the data table.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		/// <param name="zoneIds">The zones created by the analysis context or by data table generation.</param>
		public void AddDataTable(DataTableParameters parameters, List<System.Guid> zoneIds)
		{
			DataTableDefinitions.Add(new DataTableDefinition
			                         	{
			                         		Parameters = parameters,
			                         		GeneratedZones = zoneIds
			                         	});
		}

		/// <summary>
		/// Gets the valid data table definitions.
		/// A valid data table definition is one where all the zones exist that are referrenced by the DataTableDefinition.
		/// </summary>
		/// <returns>The valid data table definitions.</returns>
		public List<DataTableDefinition> GetValidDataTableDefinitions()
		{
			return DataTableDefinitions.Where(definition => definition.GeneratedZones.Any(ContainsZone)).ToList();
		}

		/// <summary>
		/// Sets the transaction manager, first calling the base then call any subobject as appropriate.
		/// </summary>
		/// <param name="manager">The transaction manager.</param>
		protected override void SetTransactionManagerSubObjects(ITransactionManager manager)
        {
			base.SetTransactionManagerSubObjects(manager);

			if (_results != null)
			{
				_results.TransactionManager = manager;
			}
		}

		/// <summary>
		/// Gets/sets whether refresh should be done.  
		/// Used when user is adding scalars when printing, etc., and we
		/// want to preserve the image that is there.
		/// </summary>
		private bool DoNotRefreshImageMetadataNextSave { get; set; }

		/// <summary>
		/// Overridden to ensure we don't wipe out the image metadata field.
		/// </summary>
		/// <param name="o">optional parameter</param>
		protected override void BeforeSaveAs(object o = null)
		{
			RefreshImageMetadata();
			ForceAttachmentsIntoMemory(o);
			DoNotRefreshImageMetadataNextSave = true;
		}

        /// <summary>
        /// Write the file to disk (on the thread of the doc viewer).
        /// </summary>
        /// <param name="o">optional parameter</param>
        /// <returns>true on success, false on failure</returns>
        protected override bool WriteFile(object o = null)
        {
            lock (key)
            {
                lock (_writeToDiskKey)
				{
                    bool unnamedFile = false;
                    if (IsUnnamedFile)
                    {
                        FileName = RealizeFileName(string.Empty);
                        if (HasResults && RunningState != RunningState.Run)
                        {
                            Results.SetOriginalFileName(FileName);
                        }

                        unnamedFile = true;
                    }

					RefreshMetadata();

					if (!DoNotRefreshImageMetadataNextSave)
				{
						RefreshImageMetadata();
				}

					ForceAttachmentsIntoMemory(o);

					DoNotRefreshImageMetadataNextSave = false;

					// Do write; create temporary file first, delete-copy main file
                    bool success = false;

					string tempFile = Path.GetTempFileName();

					try
					{
                        Stopwatch fileWriteTimer = new Stopwatch();

                        using (var rawStream = new FileStream(tempFile, FileMode.Create, FileAccess.Write))
                        {
                            using (var bw = new BinaryWriter(rawStream))
                            {
                                using (var tfw = new LegacyTriFileFormatWriter(bw, true))
                                {

                                    fileWriteTimer.Start();
                                    Write(tfw, o, null);
                                    fileWriteTimer.Stop();
						}
                            }
                        }

                        MainAppNotify.NotifyNoDialogDebug("File write took " + fileWriteTimer.ElapsedMilliseconds.ToString(CultureInfo.InvariantCulture) + "ms");

                        if (!FileCheckSum.ApplyCheckSum(tempFile))
                        {
                            MainAppNotify.NotifyDialog(NotificationLevel.Error, 10135, string.Format(Resources.NotifyFileCheckSumNotWritten, tempFile));
                        }

                        success = true;
                    }
					catch (Exception e)
					{    
                        if (NextSaveAutoSave)
						{
							MainAppNotify.NotifyNoDialog(NotificationLevel.PrintFailure, 10406, string.Format(Resources.FailedToAutoSaveFile, tempFile, e.Message), e);
				}
				else
				{
							string message = string.Format(Resources.FailedToSaveFile, FileName, e.Message);
							TAMessageBox.Show(MainApp.App.MainForm, Resources.FailedToSaveFileTitle, message, MessageBoxIcon.Warning);
							MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10407, message, e);
						}

                        success = false;
					}

                    // Record the auto save setting locally - used when copying the temp file.
                    bool bNextSaveAutoSave = NextSaveAutoSave;
                    
                    // Always reset the autosave
                    NextSaveAutoSave = false;
                    
                    if (success)
                    {
                        if (Results != null && 
                            (Results.InstrumentType == InstrumentType.Pyris ||
                            Results.InstrumentType == InstrumentType.TGA_Env ||
                            Results.InstrumentType == InstrumentType.NanoThermal ||
                            Results.InstrumentType == InstrumentType.TGA) &&
                            bNextSaveAutoSave)
                        {
                            if (!FileUtils.CopyTemporarySavedFileToTarget(tempFile, Results.FullFileName))
                            {
                                success = false;
                            }
                        }
                        else
                        {
                            if (!FileUtils.CopyTemporarySavedFileToTarget(tempFile, FileName))
                            {
                                if (!bNextSaveAutoSave)
                                {
                                    MainAppNotify.NotifyDialog(NotificationLevel.Error, 10480, string.Format(Resources.NotifyFailedDocSaveCopy, FileName));
                                }

                                success = false;
							}
						}

						// If we just did a save as from an unnamed file then we need to bump up the counter, otherwise doing the save a second time could end
						// up copying the file to itself and effectively deleting it. Hard to detect such as scenario, bumping the counter is easy.
                        if (unnamedFile)
                        {
							AdjustFileCounter();
						}

						// Ensure the sample file name is linked to the results doc - only really useful for an experiment doc
						UpdateSampleFileName();
					}
					else
					{
                        if (File.Exists(tempFile))
						{
                            try
                            {
							    File.Delete(tempFile);
                            }
                            catch 
                            {
                                // ignore any errors
                            }
						}
					}
						 
                    return success;
                }
            }
        }

        /// <summary>
        /// Read the file content from disk (on background thread).
        /// </summary>
        /// <param name="log">Log for errors while reading.</param>
        /// <returns>true on success, false on failure</returns>
        protected override bool ReadFile(IFastSerializationLog log)
        {
            CheckParameter.ForNull(log, null);

            if (log != null)
            {
                lock (key)
                {
                    string ext = Path.GetExtension(FileName);
                    if (!string.IsNullOrEmpty(ext) && ext.ToLower().Contains(FileExtension))
                    {
                        // check to see if the file is loaded by an attached results file loader
                        // if it is, then it will know how to read the file and provide the valid
                        // instance of the Results File (interface IResultsFile)
                        var resultsFileLoader = InstrumentFactory.GetResultsFileLoader(FileName);
                        if (resultsFileLoader != null)
                        {
                            Results = resultsFileLoader.LoadResultsFile(FileName, log);
                            if (Results == null)
                            {
                                return false;
                            }

                            InitializeInstrument(Results.InstrumentType);

                            // Experiment or the Tri file uses the number setting for the InstrumentType
                            // but the Instrument overrides this setting.
                            Results.InstrumentType = Results.InstrumentType;

                            RunningState = RunningState.Run;

                            // if this object's instrument is an owner draw instrument, then check whether the data file is still active.
                            if (_instrument is IOwnerDrawInstrument)
                            {
                                object datafileInfo = Results.GetType().GetProperty("DatafileInfo").GetValue(Results, new object[0]);
                                if (datafileInfo.GetType().GetProperty("FileState").GetValue(datafileInfo, new object[0]) as string == "ACTIVE")
                                {
                                    RunningState = RunningState.Running;
                                }
                            }

                            // Setup view
                            CreateDefaultViews(ResultsDocDefaultViewType.AllZonesSpreadsheetAndGraph);

                            return !log.HasErrorsOrFatalErrors;
                        }

#region LoadV1
                        /////////////////////////////////
                        // V1 LOADER

                        var fileReadTimer = new Stopwatch();

                        using (var fs = new FileStream(FileName, FileMode.Open, FileAccess.Read))
                        {
                            using (var br = new BinaryReader(fs))
                            {
                            fileReadTimer.Start();
                            Read(br, log, null);
                            fileReadTimer.Stop();
                        }
                        }

                        MainAppNotify.NotifyNoDialogDebug("File read took " + fileReadTimer.ElapsedMilliseconds.ToString(CultureInfo.InvariantCulture) + "ms");

                        if (_checkSumEnabled)
                        {
                            ulong fileCheckSum;
                            ulong calculatedCheckSum = FileCheckSum.CheckSumOfFile(FileName, out fileCheckSum);
                            if (fileCheckSum == 0 || fileCheckSum != calculatedCheckSum)
                            {
                                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10134, string.Format(Resources.NotifyFileModified, FileName));
                                log.Add(Resources.ResultsDocFailedToPassFileHash, FastSerializationLogEventType.Error, this, Resources.ResultsDocBase_ReadFile_Failed_to_load_file_);
                            }
                        }
#endregion
                }
                    else if (InstrumentFactory.IsResultsFile(FileName))
                    {
                        var loader = InstrumentFactory.GetResultsFileLoader(FileName);
                        if (loader != null)
                        {
                            Results = loader.LoadResultsFile(FileName, log);
                            if (Results != null)
                            {
                                InstrumentType instrumentType = Results.InstrumentType;
                                if ((int)Results.InstrumentType == (int)InstrumentType.NotDefined)
                                {
                                    var alternative = Results as IResultsFileAlternativeInstrumentType;
                                    instrumentType = alternative != null ? alternative.AlternativeInstrumentType : InstrumentType.Unknown;
                                }

                                InitializeInstrument(instrumentType);
                                RunningState = RunningState.Run;

                                CreateDefaultViews(Results.Count > 1
                                                    ? ResultsDocDefaultViewType.AllZonesOverlayGraph
                                                        : ResultsDocDefaultViewType.AllZonesSpreadsheetAndGraph);
                                MustSaveAs = true;
                            }
                        }
                        else
                        {
                            log.Add(
                                string.Format(Resources.ResultsDocFailedToCreateResultsLoader, FileName),
                                FastSerializationLogEventType.Error,
                                this,
                                string.Format(Resources.ResultsDocFailedToCreateResultsLoader, FileName));
                        }
                }
                }

                return !log.HasErrorsOrFatalErrors && !log.Cancelled;
            }

            return false;
        }

		/// <summary>
		/// Called when the save has provably completed successfully so that any tasks that depend
		/// on a completed save can be done.
		/// Parts of the analysis set themselves to Resolved when saves are performed, so this is done
		/// only once saving has actually completed, not before.
		/// </summary>
		protected override void OnSaveSuccessful()
		{
			if (Results != null)
			{
				Results.OnSaveSuccessful();
			}
		}
		/// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="isDisposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool isDisposing)
        {
            // this object is already being disposed so don't attempt to dispose again
			if (alreadyDisposed)
            {
                // return as we're already disposed.
                return;
            }

            // if this object is being disposed by DocBoss, release managed resources as well as any unmanaged resources
            if (isDisposing)
            {
                //---------------------------
                // RELEASE MANAGED RESOURCES
                //---------------------------

                // For managed objects that expose events, remove event handlers that were attached to them in
                // the constructor
                //--------------------------------------------------------------------------------------------

                // dispose of managed disposable resources

                if (_localVariablesHandler != null)
                {
					_localVariablesHandler.Dispose();
                }
				
				_variablesHandler.Dispose();
                _variablesHandler.PreferencesChanged -= VariablesHandlerPreferencesChanged;
                _variablesHandler.OverridesChanged -= VariablesHandlerOverridesChanged;

				MainApp.App.Guardian.GlobalStringSettings.PropertyChanged -= VersionExtChanged;
				
				DisconnectGeometryEvents();
                DisconnectProcedureEvents();
                DisconnectSampleEvents();
                DisconnectFromResults();
                if (_instrument != null)
                {
                    IInstrumentDataSupport support = _instrument as IInstrumentDataSupport;
                    if (support != null)
                    {
                        support.Limits.Events.OnChanged -= InstrumentLimitsChanged;
                    }

                    _instrument = null;
                }

				FixUnusedVariables();


                if (_resultsLog != null)
                {
                    _resultsLog.Events.OnChanged -= ResultsLogChanged;
                    _resultsLog.Dispose();
                }
                
                if (ImageMetadata != null)
                {
                    ImageMetadata.Dispose();
                }
            }

            //----------------
            // RELEASE SUPER
            //----------------

            // Release Base Resources
            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Determines whether the step can run and records the result in <c>result</c>.
        /// </summary>
        /// <param name="step">Step to run.</param>
        /// <param name="result">Contains the result</param>
        protected virtual void CheckCanRunStepIfModifiedMethod(IProcedure step, CheckCanRunStepResult result)
		{
			result.CanRun = false;
			result.Message = Resources.CannotRunExperiment;
        }

		/// <summary>
		/// Clear all running views.
		/// </summary>
		protected virtual void ClearAllRunningViews()
		{
		}

		/// <summary>
		/// Sets additional information, not in the view base class - intended to be called by the subclasses constructors
		/// </summary>
		/// <param name="factory">app view factory</param>
		protected void SetAppViewFactory(IAppViewFactory factory)
        {
            _appViewFactory = factory;
        }

		#region Notifications from file save process
		/// <summary>
		/// Called after file write from WriteFile
		/// </summary>
		protected virtual void AdjustFileCounter()
		{
		}
		#endregion 

		/// <summary>
		/// Called before a document is written.
		/// </summary>
		protected virtual void BeforeWrite()
		{
		}

		/// <summary>
		/// Called after a document is written.
		/// </summary>
		protected virtual void AfterWrite()
		{
		}

		/// <summary>
		/// Removes any view settings that are listed in the "excluded view settings" list.
		/// </summary>
		protected virtual void RemoveProhibitedLegacyViews()
		{
        }

		/// <summary>
		/// Exclude views not supported / illegal etc
		/// </summary>
		protected virtual void RemoveUnsupportedViews()
		{
		}

        /// <summary>
        /// Adds any missing required views.
        /// </summary>
        protected virtual void AddMissingRequiredViews()
        {
        }

        /// <summary>
        /// Settings the views to defer load
        /// </summary>
        protected virtual void SetDeferLoadViews()
        {
            foreach (IAppViewSettings settings in Views)
            {
                IDeferLoadViewSettings defer = settings as IDeferLoadViewSettings;
                if (defer != null)
                {
                    defer.DeferLoad = true;
                }
            }
        }

		/// <summary>
		/// Fixes the unused variables in the variable handler
		/// </summary>
		protected virtual void FixUnusedVariables()
		{
		}

		/// <summary>
        /// Resets the results to pre-run state (after a failed orbit experiment).
        /// </summary>
        protected void ResetToPreRun()
        {
            // Now it is time to clear out data that was added and reset
            _results.ClearData();
            _results.RemoveAllAttachments();
            _results.OriginalFileName = string.Empty;
            RunningState = RunningState.NotRun;

            // Reset this flag for the next run
            ChangeNotificationAdded = false;

            // Reset the instrument based on original params
            if (_instrument != null)
            {
                InitializeInstrument(_instrument.InstrumentType);
            }

            ConnectToSelectedGeometry();
        }

        /// <summary>
        /// Returns true if the Analysis zone with id is represented by this doc.
        /// </summary>
        /// <param name="zoneId">Zone id.</param>
        /// <returns>True if there's a zone id matching zoneId</returns>
        protected bool ContainsAnalysisZone(Guid zoneId)
        {
            lock (key)
            {
                return GetAnalysisZone(zoneId) != null;
            }
        }

        /// <summary>
        /// Returns true if the foreign file with id is represented by this doc.
        /// </summary>
        /// <param name="id">Foreign file id.</param>
        /// <returns>True if there's a zone id matching zoneId</returns>
        protected bool ContainsForeignZone(Guid id)
        {
            IResultsZone zone = null;
            for (int i = 0; i < _foreignResults.Count && zone == null; i++)
            {
                zone = _foreignResults[i].GetZone(id);
            }

            return zone != null;
        }

        /// <summary>
        /// Returns a pointer to the foreign result file as well as the zone. 
        /// Note that foreign files can contain multiple zones, so the return result
        /// is the file and to go with it, the zone in it that is represented by the
        /// foreign file
        /// </summary>
        /// <param name="id">The unique id.</param>
        /// <param name="zone">zone</param>
        /// <returns>Foreign results</returns>
        protected IResultsFile GetForeignFileAndZone(Guid id, out IResultsZone zone)
        {
            zone = null;

            IResultsFile found = null;
            for (int i = 0; i < _foreignResults.Count && zone == null; i++)
            {
                zone = _foreignResults[i].GetZone(id);
                if (zone != null)
                {
                    found = _foreignResults[i];
                }
            }

            return found;
        }

        /// <summary>
        /// Check whether the parameters are valid for running the procedure.
        /// </summary>
        /// <returns>If true, the parameters list is valid.</returns>
        protected virtual bool ValidateParametersForRun()
        {
            return true;
        }

        /// <summary>
        /// Replaces placeholders in the file name with real values, and changes invalid characters to underscores.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <returns>Returns a modified file name.</returns>
        private string RealizeFileName(string fileName)
        {
            RefreshMetadata();

			FileTokenHelper helper = null;
            IFileTokens fileTokens = _instrument as IFileTokens;
            if (fileTokens != null)
            {
				helper = fileTokens.TokenHelper;
            }

			ResultsFileNameResolver res = new ResultsFileNameResolver() {ResultsDoc = this, TokenHelper = helper};
			return res.RealizeFileName(fileName, SavePath, SaveFileNameTemplate, FileExtension);
        }

        /// <summary>
        /// While loading, bubbles up PercentProgress event to the main app from the IResultsFileHelper
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">event args</param>
        private void HelperLoadProgressChanged(object sender, ProgressChangeEventArgs e)
        {
            lock (key)
            {
                if (LoadProgressChanged != null)
                {
                    LoadProgressChanged(sender, e);
                }
            }
        }

		/// <summary>
		/// Connect our results to us as appropriate (e.g., the transactional stuff).
		/// </summary>
		private void ConnectToResults()
        {
            if (_results != null)
            {
                _results.TransactionManager = transactionManager;
                _results.Events.OnChangedUntransacted += ResultsChangedUntransacted;
            }
        }

        /// <summary>
        /// Disconnects from the results (not due to being destructed - i.e. a new file has been opened).
        /// </summary>
        private void DisconnectFromResults()
        {
            if (_results != null)
            {
                _results.Events.OnChangedUntransacted -= ResultsChangedUntransacted;
                _results.TransactionManager = null;
                _results.Dispose();
            }
        }

        /// <summary>
        /// Descendant of the results got something changed - repost this event.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void ResultsChangedUntransacted(object sender, SingleEventArgs e)
		{
			Dirty = true;
			events.Changed(e);
		}

		/// <summary>
		/// Works out what instrument type should be and instantiates and configures that instrument (synchronizing default accessories as needed, for example)
		/// </summary>
		/// <param name="type">Instrument type</param>
		/// <remarks>Side effects the instrument variable</remarks>
		private void InitializeInstrument(InstrumentType type)
		{
			IInstrumentDataSupport previousSupport = _instrument as IInstrumentDataSupport;
			if (previousSupport != null)
			{
				previousSupport.Limits.Events.OnChanged -= InstrumentLimitsChanged;
			}

			if (type == InstrumentType.Unknown)
			{
				_instrument = null;
				return;
			}

			IHasInstrument hasInstrument = ApplicationHelper.HasInstrument;
			if (hasInstrument.CanLoadProcedure(type))
			{
				if (RunningState != RunningState.Run || hasInstrument.Instrument.SingleInstanceOnly)
				{
					_instrument = hasInstrument.Instrument;
				}
				else
				{
					IAppInstruments instruments = ApplicationHelper.AppInstruments;
					_instrument = instruments.GetOfflineInstrument(type);
				}
			}
			else
			{
				IAppInstruments instruments = ApplicationHelper.AppInstruments;
				_instrument = instruments.GetOfflineInstrument(type);
			}

			IInstrumentDataSupport supportLimits = _instrument as IInstrumentDataSupport;
			if (supportLimits != null)
			{
				if (RunningState != RunningState.Run)
				{
					supportLimits.Limits.Events.OnChanged += InstrumentLimitsChanged;
				}
			}
		}

		/// <summary>
		/// Variables handler overrides changed.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event args</param>
		private void VariablesHandlerOverridesChanged(object sender, VariableOverrideEventArgs e)
		{
		}

		/// <summary>
		/// Variables handler preferences changed.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event args</param>
		private void VariablesHandlerPreferencesChanged(object sender, VariablePreferenceEventArgs e)
		{
		}

		/// <summary>
		/// Generates the new file name.
		/// </summary>
		/// <param name="curFullName">Current full name</param>
		/// <param name="postFix">The post-fix</param>
		/// <returns>The new file name</returns>
		private string GenerateFileName(string curFullName, string postFix)
		{
			string extension = DefaultResultsFileExtension;
			string newName = Path.Combine(Path.GetDirectoryName(curFullName), Path.GetFileNameWithoutExtension(curFullName)) + postFix;
			int version = 1;

			// If this file exists then iterate until we find one that does not exist
			for (; File.Exists(newName + version + extension); version++)
			{
			}

			return newName + version + extension;
		}

		#region Loading Support

		/// <summary>
		/// Reads the document from the specifed stream.
		/// </summary>
		/// <param name="r">Stream for reading</param>
        /// <param name="log">Logger to use if problems are encountered while reading the file.  If null, log to the app logger.</param>
		/// <param name="o">additional parameters</param>
        /// <param name="thisVersion">Version that was written in the file (should be LatestVersion).</param>
		/// <param name="thisByteCount">Byte count that was written to the file.</param>
		/// <returns>True if the document was read successfully</returns>
		private bool FastReadContent(BinaryReader r, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            lock (key)
            {
            if (thisVersion > 3)
                {
                    ReadHeader(r, log, o);
                }

				Results = FastReadResults(r, log, o);

                int instTypeCode = -1;
                if (Results != null)
                {
                    instTypeCode = (int)Results.InstrumentType;
                    _runningState = Results.InferredRunningState;
					}

                InitializeInstrument((InstrumentType)instTypeCode);

                bool ok = true;

                _localVariablesHandler = new FullVariablesHandler();
                _localVariablesHandler.Read(r, log, o);

                if (!base.Read(r, log, o))
                {
                    ok = false;
                }

                if (!ReadLocalVariables(r, log, o, thisVersion))
                {
                    ok = false;
                }

                if (ok)
                {
                    _geometryId = new Guid(r.ReadBytes(16));
                }

                // instrument should read this "spare area"
                if (ok && thisVersion > 1)
                {
                    int previousInstTypeCode = instTypeCode;
                    instTypeCode = r.ReadInt32();
                    if (instTypeCode != previousInstTypeCode && instTypeCode != 0 && ShouldResolveInstrumentTypeDiscrepancyOnLoad())
                    {
                        InitializeInstrument((InstrumentType)instTypeCode);
                    }

                    r.ReadInt32();

					// OnFileLoaded first, then OnFileLoadProcedureCheck for IInstrumentProcedureCheck
                    var support = _instrument as IInstrumentDataSupport;
                    if (support != null && RunningState != RunningState.Run)
                    {
                        support.OnFileLoaded(this);
                    }

                    var procedureCheck = _instrument as IInstrumentProcedureCheck;
                    if (procedureCheck != null)
                    {
                        procedureCheck.OnFileLoadedProcedureCheck(this);
                    }

                    if (_runningState == RunningState.NotRun)
                    {
                        ConnectToSelectedGeometry();
                    }
                    else
                    {
						ConnectSampleToGeometry();
                        ConnectLocalGeometryEvents();
                    }
                }
                else
                {
                    InitializeInstrument(InstrumentType.Unknown);
                }

                ConnectProcedureEvents();
                ConnectSampleEvents();

                if (ok)
                {
                    // Backwards compatibility - load foreign zones - but everything requires these zones to exist, including
                    // view settings, so since even the file I/O manager can't open this file if there aren't zones, we'll load them
                    // but get the rest to complain that the views, for example, will reference non- existing stuff
                    if (thisVersion > 2)
                    {
                        ReadForeignResults(r, log, o);
                    }
                }

				RemoveProhibitedLegacyViews();

                if (ok && thisVersion > 5)
                {
                    ok = ReadAnalysisModels(r, log, o);
                }

				// Not used anymore (overlay is used to open data instead now)
				_documentType = ResultsDocType.ResultsOrExperiment;
                if (ok && thisVersion > 6)
                {
                    bool nonMaterializedDoc = r.ReadBoolean();
					if (nonMaterializedDoc)
					{
						_documentType = ResultsDocType.Overlay;
						if (Results != null)
						{
							Results.RemoveBackups();
						}

						// An overlay doc seems to save geometry info
						if (Results != null && Results.Geometry != null)
						{
							Results.SetGeometry(null);
						}
					}
                }

				// Not used anymore - formerly the save mode flag
                if (ok && thisVersion > 8)
                {
                    r.ReadUInt64();
                }

                if (ok && thisVersion > 9)
                {
                    _checkSumEnabled = true;
                }

                // AnalysisDoc
                if (ok && thisVersion > 10)
                {
                    var b = r.ReadBoolean();
                    if (b)
                    {
                        _documentType = ResultsDocType.Analysis;
                        if (Results != null)
                        {
                            Results.RemoveBackups();
                        }
                    }
                }

                if (ok && thisVersion > 11)
                {
                    CreateResultsLog();
                    if (_resultsLog != null)
                    {
                        ok = _resultsLog.Read(r, log, o);
                    }
                }

                if (ok && thisVersion > 12)
                {
                    _dataTableDefinitions = new List<DataTableDefinition>();
                    int count = r.ReadInt32();
                    for (int i = 0; i < count && ok; ++i)
                    {
                        var definition = new DataTableDefinition();
                        ok = definition.Read(r, log, o);
                        if (ok)
                        {
                            _dataTableDefinitions.Add(definition);
                        }
                    }
                }

                // Data Information
                if (ok && thisVersion > 13)
                {
                    _signature = null;
                    if (r.ReadBoolean())
                    {
                        _signature = new TriosGuardianSignature();
                        ok = ((ILegacyFormatReadable) _signature).Read(r, log, o);
                    }
                }

                if (ok)
                {
                    RemoveUnsupportedViews();
                    // this will always insert the views into the correct (known) position - because this function
                    // is really only designed for custom views we must now check for the missing required and fix it
                    // this must be done after RemoveUnsupportedViews
                    AddMissingRequiredViews();
                    SetDeferLoadViews();
                    
                }

                return ok;
            }
            }

		/// <summary>
		/// Connect sample to geometry.
		/// </summary>
		private void ConnectSampleToGeometry()
		{
			var relatedSample = Sample as ISampleGeometry;
			if (relatedSample != null)
			{
				relatedSample.GeometryChanged(Geometry);
			}
		}

        /// <summary>
        /// Read results document header from the specified stream.
        /// </summary>
        /// <param name="r">Stream for reading.</param>
        /// <param name="log">Logger to use if problems are encountered while reading the file.  If null, log to the app logger.</param>
		/// <param name="o">additional object</param>
		private void ReadHeader(BinaryReader r, IFastSerializationLog log, object o)
        {
            var header = new ResultsDocHeader(_metadata, ImageMetadata);
            header.Read(r, log, o);
        }

        /// <summary>
        /// Read the local variables info from the specified stream.
        /// </summary>
        /// <param name="r">Stream for reading.</param>
        /// <param name="log">Logger to use if problems are encountered while reading the file.  If null, log to the app logger.</param>
		/// <param name="o">additional object</param>
		/// <param name="thisVersion">serialization version</param>
		private bool ReadLocalVariables(BinaryReader r, IFastSerializationLog log, object o, int thisVersion)
        {
            bool ok = true;

            r.ReadInt32();

                if (thisVersion > 4)
                {
                    var userDefined = new VariableCollection();
                    ok = userDefined.Read(r, log, null);
                    if (ok)
                    {
                        List<Guid> requiredUserDefined = new List<Guid>();
                        foreach (Variable var in userDefined)
                        {
                            UserDefinedVariable variable = var as UserDefinedVariable;
                            if (variable != null)
                            {
                                string equation = variable.Equation;
                                string prefix = "Guid";
                                int ptr = 0;
                                int found;
                                do
                                {
                                    found = equation.IndexOf(prefix, ptr);
                                    if (found != -1)
                                    {
                                        try
                                        {
                                            string sym = equation.Substring(found + prefix.Length, 36);

                                            // ok, not 100% guaranteed to detect the guid but quite nice and simple,
                                            // but has no knowledge of the "replacement", i.e. its should be inside
                                            // the "VariablePresent(Guid)"
                                            Guid id = new Guid(sym.Replace('_', '-'));

                                            if (!requiredUserDefined.Contains(id))
                                            {
                                                requiredUserDefined.Add(id);
                                            }
                                        }
                                        catch
                                        {
                                            // ignore any parsing failures 
                                        }

                                        ptr = found + prefix.Length;
                                    }
                                }
                                while (found != -1);
                            }
                        }

                        using (Transaction.On(VariablesManager.Instance))
                        {
                            foreach (Variable variable in userDefined)
                            {
                                variable.ResultsFileVariable = true;

                                if (VariablesManager.Instance.Derivatives.IsDerivativeVariable(variable))
                                {
                                    // do nothing here, the GetVariableZone will recollect the derivative
                                    // BUT, need to add the variable to the variable collection
                                    
                                    // Regenerate the name and symbolic name on load in case the preferences changed, or the locale changed
                                    RegenerateDerivativeNameAndSymbolicName(variable);
                                    VariablesManager.Instance.Derivatives.AddDerivativeVariable(variable);
                                }
                                else if (VariablesManager.Instance.FindVariable(variable.Id) == null)
                                {
                                    variable.IsGlobal = false;
                                    if (UsingVariable(variable.Id) ||
                                        requiredUserDefined.Contains(variable.Id))
                                    {
                                        VariablesManager.Instance.AddVariable(variable);
                            }
                            else
                            {
                                        foreach (IResultsZone zone in Results)
                                        {
                                            if (zone.Matrix.ContainsVariable(variable.Id))
                                            {
                                                VariablesManager.Instance.AddVariable(variable);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            return ok;
        }

        private void RegenerateDerivativeNameAndSymbolicName(Variable variable)
        {
            VariablesManager vm = VariablesManager.Instance;
            try
            {
                string[] parts = variable.TypeId.Split('.');
                if (parts.Length == 3)
                {
                    string xvartypeid = parts[1];
                    string yvartypeid = parts[2];

                    IVariableDisplay xvar = vm.FindVariableWithTypeId(xvartypeid);
                    IVariableDisplay yvar = vm.FindVariableWithTypeId(yvartypeid);

                    string args = variable.SymbolicName;
                    DerivativeParser parser = new DerivativeParser();
                    var derivativeInfo = parser.ParseDerivativeText(args);

                    var prefs = ApplicationHelper.VariablePreferences;
                    var names = vm.Derivatives.GetDerivativeNameAndSymbolicName(derivativeInfo.Type, xvar.GetCurrentName(prefs, "{0}", null), xvar.GetCurrentName(prefs, "{1}", null),
                        yvar.GetCurrentName(prefs, "{0}", null), yvar.GetCurrentName(prefs, "{1}", null), derivativeInfo.YIsLog, derivativeInfo.XIsLog);

                    string name = names.Item1;
                    string symName = names.Item2;

                    variable.Name = name;
                    variable.SymbolicName = symName;
                }
            }
            catch (Exception)
            {
                // nothing to do here
            }
        }

        /// <summary>
        /// Finds out if the specified variable is used
        /// </summary>
        /// <param name="variableId">variableId</param>
        /// <returns>result</returns>
        public bool UsingVariable(Guid variableId)
        {
            bool result = false;

            foreach (IAppViewSettings settings in Views)
            {
                if (settings.UsingVariable(variableId))
            {
                    result = true;
                    break;
                }
            }

            return result;
        }

		/// <summary>
		/// Checks whether the short name of the variable exists in the application handler.<br/>
		/// If it does, we then need to get the related variables and force the one with a shortname that already exists
		/// to take on the value found already in the VariablesManager
		/// </summary>
		/// <param name="variable">the variable to check</param>
		/// <param name="localUserVariables">local variables handler list</param>
		/// <param name="oldVariableIds">Variable ids that need to be remapped due to duplicate short names with different Id</param>
		/// <param name="newVariableIds">New Variable ids (from Variables Manager)</param>
		/// <param name="shortNames">List of short names of already added variables so when an exception is finally thrown, the completer list can be shown.</param>
		/// <param name="oldVariableIdsAutoChange">Variable ids that need to be remapped due to duplicate short names with the same user defined variable.</param>
		/// <param name="newVariableIdsAutoChange">The new variable ids autoChange.</param>
		private void CheckShortNamePresent(Variable variable, VariableCollection localUserVariables, List<Guid> oldVariableIds, List<Guid> newVariableIds, StringBuilder shortNames, List<Guid> oldVariableIdsAutoChange, List<Guid> newVariableIdsAutoChange)
        {
            if (VariablesManager.Instance.FindVariable(variable.Id) == null)
            {
                // if there is a short name, then work out if the Variables Manager has the variable already
                if (!string.IsNullOrEmpty(variable.ShortName))
                {
                    VariableCollection found = VariablesManager.Instance.FindVariableExactMatchingShortName(variable.ShortName,
                        VariablesManager.IgnoreCase.Yes,
                        VariablesManager.IgnoreUserDefinedVariables.No);
                    
                    // if we get something then search...
                    if (found.Count > 0)
                    {
	                    // if any of the variables that were found are built-in, i.e., non-user defined, then we need
	                    // to auto-change, otherwise, the value of the Id variable is stored in the Id field OR
	                    // 2) the variable is calculated, i.e. not read from the file
	                    bool autochange = false;
                        if (!variable.IsCalculated)
                        {
                            // check if any is not user defined
                            foreach (Variable test in found)
                            {
                                if (!(test is UserDefinedVariable) || !((UserDefinedVariable)test).IsCalculated)
                                {
                                    autochange = true;
                                    break;
                                }
                            }
                        }

                        if (!autochange)
                        {
                            // nicely show all the short names
                            if (shortNames.Length > 0)
                            {
                                shortNames.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                            }

                            // add it to the list of variables to be remapped
                            if (!oldVariableIds.Contains(variable.Id))
                            {
                                shortNames.Append(variable.ShortName);

                                List<Guid> ids = found.VariableIds;
                                oldVariableIds.Add(variable.Id);
                                newVariableIds.Add(ids[0]);
                            }

                            // Yes, this must happen for any variable not just the one that has the conflicting shortname. 
                            foreach (UserDefinedVariable userDefinedVariable in FindVariablesUsing(variable.Id, localUserVariables.VariableDisplayCollection))
                            {
                                // only check it if it has not been mapped yet - otherwise it could get into an infinite loop
                                if (!oldVariableIds.Contains(userDefinedVariable.Id))
                                {
                                    if (VariablesManager.Instance.FindVariable(
                                        userDefinedVariable.Id) == null)
                                    {
                                        CheckShortNamePresent(userDefinedVariable, localUserVariables, oldVariableIds, newVariableIds, shortNames, oldVariableIdsAutoChange, newVariableIdsAutoChange);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // if the current variable is one of those in the collection, please don't add this to the list
                            if (!oldVariableIdsAutoChange.Contains(variable.Id))
                            {
                                // we need to auto-change this as above (i.e., only when it's NOT a custom/user-defined equation)

                                // we want to preserve the variable id of any user defined equation because we don't know whether
                                // references to that equation will be made using the Guid in a function in this file, or in the VariablesManager in the already populated
                                foreach (Variable test in found)
                                {
                                    if (test is UserDefinedVariable)
                                    {
                                        // add it to the list of ids to change
                                        oldVariableIdsAutoChange.Add(variable.Id);
                                        newVariableIdsAutoChange.Add(test.Id);

                                        // no point checking anymore, the first one will be the one
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        VariablesManager.Instance.AddVariable(variable);
                    }
                }
                else
                {
                    VariablesManager.Instance.AddVariable(variable);
                }
            }
        }

		/// <summary>
		/// Finds the variables used in a user defined variable equation
		/// </summary>
		/// <param name="variableToFind">the variable id</param>
		/// <param name="variables">the list of variable to work through</param>
		/// <returns>the variables that use the variable</returns>
		private IEnumerable<UserDefinedVariable> FindVariablesUsing(Guid variableToFind, VariableDisplayCollection variables)
        {
            var result = new List<UserDefinedVariable>();

            foreach (IVariableDisplay var in variables)
            {
                var userVariable = var as UserDefinedVariable;
				if (userVariable != null && variableToFind != userVariable.Id && userVariable.RequiredItemIds.Contains(variableToFind))
					{
						result.Add(userVariable);

						foreach (UserDefinedVariable use in FindVariablesUsing(userVariable.Id, variables))
						{
							if (!result.Contains(use))
							{
					            result.Add(use);
					}
				}
			}
		}

            return result;
        }

		/// <summary>
		/// Prompts the user from worker.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="title">The title.</param>
		/// <param name="buttons">The buttons.</param>
		/// <returns>The dialog result.</returns>
		private DialogResult PromptUserFromWorker(string message, string title, MessageBoxButtons buttons)
		{
			PromptUserSettings promptUser = new PromptUserSettings(message, title, buttons);
			if (MainApp.App.InvokeRequiredForUI)
			{
				MainApp.App.InvokeForUI(new PromptUserDelegate(PromptUser), promptUser);
				}
            else
            {
				PromptUser(promptUser);
				}

			return promptUser.Result;
					}

		/// <summary>
		/// Prompts the user.
		/// </summary>
		/// <param name="promptSettings">The prompt settings.</param>
		private void PromptUser(PromptUserSettings promptSettings)
		{
			promptSettings.Result = TAMessageBox.Show(
									MainApp.App.MainForm,
									promptSettings.Title,
									promptSettings.Message,
									promptSettings.Buttons,
									MessageBoxIcon.Question,
									() =>
										{
											return
												ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
													.Get<ICommon_ApplicationSupport_ModalDialogDefaultResultProvider>().
													CommonComponents_ApplicationSupport_Results_ResultsDocBase_PromptUserUsingPromptSetting(
														promptSettings.Buttons);
										});
		}

		#endregion

		#region Saving Support

		/// <summary>
		/// Writes data to the stream in an ordered fashion based on the passed fast serialization stuff
        /// </summary>
        /// <param name="writer">writer</param>
        /// <param name="entityId">Id of this entity</param>
		/// <param name="context">Serialization context</param>
		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
			_documentSaveSettings.AdditionalSettings = context;
            lock (key)
            {
                BeforeWrite();
                WriteHeader(writer, entityId, _documentSaveSettings);

                // Write flag for Results file
                bool haveResults = _results != null;
                writer.WriteLegacyFormatOnly(haveResults);
                if (haveResults)
                {
                    EntityId? resultsRef = _results.Write(writer, _documentSaveSettings);
                    writer.WriteField(entityId, Fields.ResultsFile, resultsRef);
                }

				{
					var resultsRef = _variablesHandler.Write(writer, _documentSaveSettings);
					writer.WriteField(entityId, Fields.FullVariablesHandler, resultsRef);
                }

                base.Write(writer, _documentSaveSettings, entityId);
                WriteLocalVariables(writer, entityId, _documentSaveSettings);

                // Geometry Id must follow the local variables info (we must let the geometry object know who it is)
                writer.WriteField(entityId, Fields.GeometryId, _geometryId);
                writer.WriteEnumField(
                    entityId,
                    Fields.InstrumentType,
                    typeof(InstrumentType),
                    typeof(global::CalroVex.Common.LegacyTriFileFormat.InstrumentType),
                    _instrument == null ? 0 : (int)_instrument.InstrumentType);

				var runningState = RunningState;
				if (runningState == RunningState.Running)
				{
					writer.WriteEnumField(
						entityId,
						Fields.RunningState,
						typeof(RunningState),
						typeof(global::CalroVex.Common.LegacyTriFileFormat.RunningState),
						(int)RunningState.Run);
                }
                else
                {
					writer.WriteEnumField(
						entityId,
						Fields.RunningState,
						typeof(RunningState),
						typeof(global::CalroVex.Common.LegacyTriFileFormat.RunningState),
						(int)runningState);
				}

                WriteForeignResults(writer, entityId, _documentSaveSettings);

				AfterWrite();

				WriteAnalysisModels(writer, entityId, _documentSaveSettings);

                // Not used anymore (overlay is used to open data instead now)
                writer.WriteLegacyFormatOnly(_documentType == ResultsDocType.Overlay);

                // Not used anymore - formerly, save mode flag for microthreading (long since removed)
                writer.WriteLegacyFormatOnly((ulong)0);
                
                // always write this information for DocType backup strategy 
                writer.WriteLegacyFormatOnly(_documentType == ResultsDocType.Analysis);

                // v12+ data needed for results log
                var resultsLogRef = _resultsLog.Write(writer, _documentSaveSettings);
                writer.WriteField(entityId, Fields.ResultsLog, resultsLogRef);

				// v13+ data
				var validDefinitions = GetValidDataTableDefinitions();
				int count = validDefinitions.Count;
				writer.WriteLegacyFormatOnly(count);
				for (int i = 0; i < count; ++i)
				{
					var dataTableDefinitionRef = validDefinitions[i].Write(writer, context);
					writer.WriteField(dataTableDefinitionRef.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
					writer.WriteField(entityId, Fields.DataTableDefinition, dataTableDefinitionRef);
				}

				// v14+ data
				writer.WriteLegacyFormatOnly(_signature != null);
				if (_signature != null)
				{
					var sigRef = ((IWritable)_signature).Write(writer, context);
					writer.WriteField(entityId, Fields.GuardianSignature, sigRef);
				}
			}
        }

        /// <summary>
        /// Writes the results document header to the specified stream.
        /// </summary>
        /// <param name="writer">Stream to write.</param>
        /// <param name="entityId">Id of this entity</param>
        /// <param name="context">Serialization context</param>
		private void WriteHeader(IWriter writer, EntityId entityId, object context)
		{
            var header = new ResultsDocHeader(_metadata, ImageMetadata);
			var resultsDocHeaderRef = header.Write(writer, context);
			writer.WriteField(entityId, Fields.ResultsDocumentHeader, resultsDocHeaderRef);
		}

        /// <summary>
        /// Writes the local variables info to the specified stream.
        /// </summary>
        /// <param name="writer">Stream to write.</param>
        /// <param name="entityId">Id of this entity</param>
        /// <param name="context">Serialization context</param>
		private void WriteLocalVariables(IWriter writer, EntityId entityId, object context)
        {
            // Need write only variables from graphs, therefore cannot
            // just get variables from handler.
            List<IResultsFile> files = new List<IResultsFile>();
            if (HasResults)
            {
                files.Add(Results);
            }

            files.AddRange(_foreignResults);

            List<Guid> usedVariables = new List<Guid>();
            foreach (IResultsFile file in files)
            {
                foreach (IResultsZone zone in file)
                {
                    ResultsMatrix matrix = zone.Matrix;
                    for (int j = 0, count = matrix.VariableCount; j < count; j++)
                    {
                        Guid newId = matrix.GetVariable(j);
                        if (!usedVariables.Contains(newId))
                        {
                            usedVariables.Add(newId);
                        }
                    }
                }
            }

            var variablesToSave = new VariableCollection();
            foreach (Guid id in usedVariables)
            {
                Variable var = VariablesManager.Instance.FindVariable(id);
                if (var != null && var.Type != VariableType.ConstantCollection)
                {
                    variablesToSave.Add(var);
                }
            }
				 
            writer.WriteLegacyFormatOnly(variablesToSave.Count);

            var resultsVariables = variablesToSave.Write(writer, context);
            writer.WriteField(entityId, Fields.Variables, resultsVariables);
        }

        /// <summary>
        /// Writes the foreign results information to the specified stream.
        /// </summary>
        /// <param name="writer">Stream to write.</param>
        /// <param name="entityId">Id of this entity</param>
        /// <param name="context">Serialization context</param>
        private void WriteForeignResults(IWriter writer, EntityId entityId, object context)
        {
            var files = _foreignResults;
            int count = files.Count;
            writer.WriteLegacyFormatOnly(count);
            for (int i = 0; i < count; ++i)
            {
                IResultsFile foreignResults = files[i];
                writer.WriteLegacyFormatOnly(true); // Not null

                var resultsRef = foreignResults.Write(writer, context);
                writer.WriteField(resultsRef.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);

                writer.WriteField(entityId, Fields.ForeignResultsFile, resultsRef);
            }
        }

        /// <summary>
        /// Reads the foreign results information from the specified stream.
        /// </summary>
        /// <param name="reader">Stream to read.</param>
        /// <param name="log">Logger to use if problems are encountered while reading the file.  If null, log to the app logger.</param>
		/// <param name="o">Optional additional object</param>
		private void ReadForeignResults(BinaryReader reader, IFastSerializationLog log, object o)
        {
            _foreignResults.Clear();

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                IResultsFile foreignResults = FastReadResults(reader, log, o);
                if (foreignResults != null)
                {
                    foreignResults.TransactionManager = transactionManager;
                    _foreignResults.Add(foreignResults);
                }
            }
        }

        /// <summary>
        /// Reads the results document from the specified stream.
        /// </summary>
        /// <param name="reader">Stream to read.</param>
        /// <param name="log">Logger to use if problems are encountered while reading the file.  If null, log to the app logger.</param>
		/// <param name="o">additional object</param>
		/// <returns>Created result file or null.</returns>
		private IResultsFile FastReadResults(BinaryReader reader, IFastSerializationLog log, object o)
        {
            IResultsFile result = null;
            if (reader.ReadBoolean())
            {
                var helper = new FastSerializationHelper();
                var objectTypeId = helper.PeekObjectTypeId(reader);
				InstrumentType instType;
				bool changed;
				result = InstrumentFactory.CreateResultsFile(objectTypeId, out changed, out instType);
				if (result == null)
				{
					if (log != null)
					{
						log.Add(string.Format(Resources.ResultsDocFailedToCreateResultsFile, objectTypeId), FastSerializationLogEventType.Error, this, string.Format(Resources.ResultsDocBase_FastReadResults_Failed_to_create_results_file_for_object_type__0_, objectTypeId));
					}
					}
				else
				{
					if (changed)
					{
						InitializeInstrument(instType);
					}

					result.Doc = this;
					result.Read(reader, log, o);
				}
			}

			return result;
		}
		#endregion 

		#region Helper Methods
        /// <summary>
        /// Connects all the events for geometries that could possibly link with this document.
        /// </summary>
        private void ConnectGeometryEvents()
        {
            ConnectExternalGeometryEvents();
            ConnectLocalGeometryEvents();
        }

        /// <summary>
        /// Connects all external geometry events.
        /// </summary>
        /// <remarks>External means not visible in this document.</remarks>
        private void ConnectExternalGeometryEvents()
        {
            IGeometryManager geometryManager = ApplicationHelper.GeometryManager;
            if (geometryManager != null)
            {
                geometryManager.GeometryRemoved += GeometryManagerGeometryRemoved;
                geometryManager.SelectedGeometryChanged += GeometryManagerSelectedGeometryChanged;

                IGeometryDoc source = SourceGeometry;
                if (source != null)
                {
                    var geometry = source.Geometry as IGeometryTransaction;
                    CheckParameter.ForNull(geometry, null);
                    if (geometry != null)
                    {
                        geometry.Events.OnChanged += SourceGeometryChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Connects all local geometry events.
        /// </summary>
        /// <remarks>This includes geometries visible in this document.</remarks>
        private void ConnectLocalGeometryEvents()
        {
            if (Geometry != null)
            {
                var geometry = Geometry as IGeometryTransaction;
                CheckParameter.ForNull(geometry, null);

                if (geometry != null)
                {
                    geometry.Events.OnChanged += GeometryChanged;
                }
            }
        }

        /// <summary>
        /// Disconnects all events for geometries.
        /// </summary>
        private void DisconnectGeometryEvents()
        {
            DisconnectExternalGeometryEvents();
            DisconnectLocalGeometryEvents();
        }

        /// <summary>
        /// Disconnects all external geometry events.
        /// </summary>
        /// <remarks>External means not visible in this document.</remarks>
        private void DisconnectExternalGeometryEvents()
        {
            IGeometryManager geometryManager = ApplicationHelper.GeometryManager;
            if (geometryManager != null)
            {
                geometryManager.GeometryRemoved -= GeometryManagerGeometryRemoved;
                geometryManager.SelectedGeometryChanged -= GeometryManagerSelectedGeometryChanged;

                IGeometryDoc source = SourceGeometry;
                if (source != null)
                {
                    var geometry = source.Geometry as IGeometryTransaction;
                    CheckParameter.ForNull(geometry, null);
                    if (geometry != null)
                    {
                        geometry.Events.OnChanged -= SourceGeometryChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Disconnects all local geometry events.
        /// </summary>
        /// <remarks>This includes geometries visible in this document.</remarks>
        private void DisconnectLocalGeometryEvents()
        {
            if (Geometry != null)
            {
                var geometry = Geometry as IGeometryTransaction;
                CheckParameter.ForNull(geometry, null);

                if (geometry != null)
        {
                    geometry.Events.OnChanged -= GeometryChanged;
                }
            }
        }

        /// <summary>
        /// Connects all procedure events.
        /// </summary>
        private void ConnectProcedureEvents()
        {
            if (Procedure != null)
            {
                Procedure.ScalarPool.Events.OnChanged += ProcedureChanged;
            }
        }

        /// <summary>
        /// Disconnects all procedure events.
        /// </summary>
        private void DisconnectProcedureEvents()
        {
            if (Procedure != null)
            {
                Procedure.ScalarPool.Events.OnChanged -= ProcedureChanged;
            }
        }

        /// <summary>
        /// Connects all sample events.
        /// </summary>
        public void ConnectSampleEvents()
        {
            if (Sample != null)
            {
                Sample.ScalarPool.Events.OnChanged -= SampleChanged;
                Sample.ScalarPool.Events.OnChanged += SampleChanged;
                Sample.UserScalars.Events.OnChanged -= SampleChanged;
                Sample.UserScalars.Events.OnChanged += SampleChanged;
            }
        }

        /// <summary>
        /// Disconnects all sample events.
        /// </summary>
        private void DisconnectSampleEvents()
        {
            if (Sample != null)
            {
                Sample.ScalarPool.Events.OnChanged -= SampleChanged;
                Sample.UserScalars.Events.OnChanged -= SampleChanged;
            }
        }

        /// <summary>
        /// Refreshes the meta data fields.
        /// </summary>
        protected void RefreshMetadata()
        {
            // Update any metadata from the data file - only if it has these items
            if (Results != null)
            {
                Dictionary<string, string> resultMetadata = Results.Metadata;
                if (resultMetadata != null)
                {
            _metadata.Merge(resultMetadata);
        }
            }

            // Update metadata parameters that need to be calculated here dynamically.
            _metadata["analysispassfail"] = GetVisibleAnalysisPassFailMetaData();
        }

        private string GetVisibleAnalysisPassFailMetaData()
        {
            if (!AnalysisModels.AnalysisModels.Any(x => x.GetLastVisiblePassFailTestsResult().HasValue))
            {
                return string.Empty;
            }

            return AnalysisModels.AnalysisModels.Any(x => x.GetLastVisiblePassFailTestsResult().HasValue && !x.GetLastVisiblePassFailTestsResult().Value) ? 
                Resources.Fail : Resources.Pass;
        }

		/// <summary>
		/// Updates the image metadata, if possible.
		/// </summary>
		private void RefreshImageMetadata()
		{
			IAppView view = ActivePhysicalView;
			if (view is IImageExportSupport)
			{
				Bitmap bitmap = (view as IImageExportSupport).GetBitmap(920, 560);
				if (bitmap != null)
				{
					ImageMetadata = bitmap;
				}
			}
		}

		/// <summary>
		/// Geometry has been removed from the geometry manager.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event args</param>
		private void GeometryManagerGeometryRemoved(object sender, AppDocEventArgs e)
		{
			ConnectToSelectedGeometry();
		}

		/// <summary>
		/// The selection in the geometry manager has changed.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event args</param>
		private void GeometryManagerSelectedGeometryChanged(object sender, AppDocEventArgs e)
		{
			ConnectToSelectedGeometry();
			if (RunningState == RunningState.NotRun)
            {
                ResetProcedureDefaults();
            }
        }

		/// <summary>
		/// Resets the procedure defaults.
		/// </summary>
        private void ResetProcedureDefaults()
        {
            if (Procedure != null)
            {
				using (Transaction.On(Procedure))
					{
                    ResetProcedureDefaults(Procedure);
					}
            }
        }

        /// <summary>
        /// Resets the procedure defaults.
        /// </summary>
		/// <param name="procedure">Procedure</param>
        private void ResetProcedureDefaults(IProcedure procedure)
        {
            var instrumentProcedure = _instrument as IInstrumentProcedureAr;
            if (instrumentProcedure != null)
            {
                instrumentProcedure.ResetProcedureDefaults(procedure);

                for (int step = 0; step < procedure.StepCount; ++step)
                {
                    using (var subProcedure = procedure.GetStep(step))
                    {
                        subProcedure.UsesExternalScalars = true;
                        ResetProcedureDefaults(subProcedure);
                    }
                }
            }
        }

        /// <summary>
        /// Connects document to selected geometry.
        /// </summary>
        private void ConnectToSelectedGeometry()
        {
            lock (key)
            {
                // If this doc has a geometry selection scheme and we're not running then select the geometry
                if (_runningState == RunningState.NotRun && _instrument is IInstrumentGeometry)
                {
                    IGeometryManager geometryManager = ApplicationHelper.GeometryManager;
                    if (geometryManager != null)
                    {
                        if (geometryManager.SelectedGeometry != null)
            {
                            SourceGeometry = geometryManager.SelectedGeometryDoc;
            }
                        else if (geometryManager.Count > 0)
                        {
                            SourceGeometry = geometryManager[0];
                        }
                        else
                        {
                            SourceGeometry = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Procedure has been modified.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
		private void ProcedureChanged(object sender, MultipleEventArgs e)
        {
            var scalarPool = sender as ScalarPool;
            if (scalarPool != null && _instrument != null)
            {
                bool chnfMsg = true;
                var support = _instrument as IInstrumentDataSupport;
                var procedureScalars = _instrument as IInstrumentProcedureScalars;
                using (Transaction.On(scalarPool))
                {
                    for (int i = 0; i < e.Count; i++)
                    {
                        var sce = e[i] as ScalarChangedEventArgs;
                        if (sce != null)
                        {
                            if (support != null)
                            {
                                support.ProcedureScalarChanged(scalarPool.GetBucket(sce.Location), sce.ScalarId, sce.ScalarIndex);
                                if (sce.ScalarId == ScalarIds.Notes ||
                                    sce.ScalarId == ScalarIds.Summary)
                                {
                                    chnfMsg = false;
                                }
                            }
                        }
                        else
                        {
                            var ae = e[i] as ScalarArrayAugmentedEventArgs;
                            if (ae != null)
                            {
                                if (procedureScalars != null)
                                {
                                    procedureScalars.ProcedureScalarListChanged(scalarPool.GetBucket(ae.Location), ae.ScalarId);
                                }
                                else if (support != null)
                                {
                                    support.ProcedureScalarChanged(scalarPool.GetBucket(ae.Location), ae.ScalarId, ae.Index);
                                }
                            }
                            else
                            {
                                var de = e[i] as ScalarArrayDiminishedEventArgs;
                                if (de != null)
                                {
                                    if (procedureScalars != null)
                                    {
                                        procedureScalars.ProcedureScalarListChanged(scalarPool.GetBucket(de.Location), de.ScalarId);
                                    }
                                    else if (support != null)
                                    {
                                        support.ProcedureScalarChanged(scalarPool.GetBucket(de.Location), de.ScalarId, de.Index);
                                    }
                                }
                                else if (e[i] is ScalarVisibilityChangedInPoolEventArgs)
                                {
                                    chnfMsg = false;
                                }
                            }
                        }
                    }
                }

                if (_instrument.IsRunning && IsRunning && !ChangeNotificationAdded && chnfMsg)
                {
                    ChangeNotificationAdded = true;
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10133, string.Format(Resources.NotifyProcedureModified, SaveAsFileName));
                }
            }
        }

        /// <summary>
        /// Sample has changed.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void SampleChanged(object sender, MultipleEventArgs e)
        {
            var sampleScalars = sender as ScalarPool;
            var geometryScalars = Geometry as IGeometryScalars;

            if (sampleScalars != null && _instrument != null)
            {
                if (geometryScalars != null)
                {
                    using (Transaction.On(sampleScalars))
                    {
                        for (int i = 0; i < e.Count; i++)
                        {
                            var scalarChangedEventArgs = e[i] as ScalarChangedEventArgs;
                            if (scalarChangedEventArgs != null)
                            {
                                geometryScalars.OnRelatedScalarChanged(scalarChangedEventArgs.ScalarId, sampleScalars);
                            }
                        }
                    }
                }

                if (RunningState == RunningState.Run)
                {
                    using (Transaction.On(sampleScalars))
				{
                        Sample.ScalarChangedAfterRun(e, Results.BackupSample, this);
					}
                }

                using (Transaction.On(sampleScalars))
                {
                for (int i = 0; i < e.Count; i++)
                {
                    Guid scalarId = Guid.Empty;
                    if (e[i] is ScalarChangedEventArgs)
                    {
                        scalarId = (e[i] as ScalarChangedEventArgs).ScalarId;
                    }
                    else if (e[i] is ScalarVisibilityChangedInPoolEventArgs)
                    {
                        scalarId = (e[i] as ScalarVisibilityChangedInPoolEventArgs).ScalarId;
                    }

                    if (scalarId != Guid.Empty)
                    {
                            if ((sender as ScalarPool).ContainsScalar(scalarId))
                        {
                                var sampleScalar = (sender as ScalarPool)[scalarId];
                                if (sampleScalar.IsNumeric)
                            {
                                    foreach (IResultsZone zone in Results)
                                    {
                                        ((SuperValue)zone.ScalarPool[scalarId]).SetValue(((SuperValue)sampleScalar).GetDouble());
                                }
                            }
                        }
                            else
                        {
                                foreach (IResultsZone zone in Results)
                            {
                                    ResultsScalars resultsScalars = zone.ScalarPool as ResultsScalars;
                                    if ((resultsScalars != null) && resultsScalars.UserScalars.Contains(scalarId))
                                {
                                        (zone.ScalarPool as ResultsScalars).UserScalars.Remove(scalarId);
                                }
                            }
                        }
                    }
                }
                }
            }
        }

        /// <summary>
        /// Geometry has changed.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
		private void GeometryChanged(object sender, MultipleEventArgs e)
        {
            var geometryScalars = sender as ScalarPool;
            if (geometryScalars != null && _instrument != null)
            {
                if (_runningState != RunningState.Run)
                {
                    if (_runningState == RunningState.NotRun && SourceGeometry != null)
                    {
                        CopyChangedValues(geometryScalars, SourceGeometry.Geometry, e);
                    }

                    using (Transaction.On(geometryScalars))
                    {
                        // Force scalars to be recalculated, since sample dependents were not present when the procedure scalars were calculated
                        ForceProcedureScalarsRecalculate();
                    }
                }
                else
                {
                    using (Transaction.On(this))
                    {
                        var geometry = Geometry as IGeometryChangeAfterRun;
                        if (geometry != null)
                        {
                            geometry.GeometryChanged(e, Results.BackupGeometry);
                        }
                    }
                }
		}
        }

        /// <summary>
        /// Source geometry has changed.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
		private void SourceGeometryChanged(object sender, MultipleEventArgs e)
		{
			CopyChangedValues(sender as ScalarPool, Geometry, e);
		}

        /// <summary>
        /// Copy changed values from source to destination.
        /// </summary>
        /// <param name="sourceScalars">Source scalar pool</param>
        /// <param name="destination">Destination geometry</param>
        /// <param name="e">Change event args - args for fields that did not change will be skipped</param>
        private void CopyChangedValues(ScalarPool sourceScalars, IGeometry destination, MultipleEventArgs e)
        {
            if (sourceScalars != null && _instrument != null && _runningState == RunningState.NotRun)
        {
                var destinationScalars = destination as IGeometryScalars;
                if (destinationScalars != null)
                {
                    using (Transaction.On(sourceScalars))
                    {
                        using (Transaction.On(destinationScalars as ITransactionable))
                        {
                            var gScalarsExtended = destination as IGeometryScalarsExtended;
                            foreach (var singleChange in e)
                            {
                                Guid id = ScalarEventHelper.GetScalarIdFromEventArgs(singleChange);
                                bool showResult = true;
                                if (gScalarsExtended != null) // guard condition
                                {
                                    showResult = !gScalarsExtended.IsCalculated(id);
                                }

                                if (id != Guid.Empty && showResult)
        {
                    if (sourceScalars[id].StorageType == ValueStorageType.String)
                    {
                                        destinationScalars.SetValue(id, sourceScalars[id].GetString());
                    }
                    else
                    {
                                        destinationScalars.SetValue(id, sourceScalars[id].GetDouble());
                    }
                }
            }
					}
				}
            }
        }
		}

		/// <summary>
		/// Instrument limits changed.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event args</param>
		private void InstrumentLimitsChanged(object sender, MultipleEventArgs e)
		{
			if (e.GetLastOccurrence(12289) != null)
			{
				ForceProcedureScalarsRecalculate();
			}

			if (e.GetLastOccurrence(12290) != null)
		{
			    UpdateProcedureScalarOnInstrumentAccessoryChanged();
			}
		}

		/// <summary>
		/// Update procedure scalar when an instrument's accesory changes.
		/// </summary>
		private void UpdateProcedureScalarOnInstrumentAccessoryChanged()
		{
			if (Procedure != null)
			{
				var instProcedure = _instrument as IInstrumentProcedure;
				if (instProcedure != null)
				{
					using (Transaction.On(Procedure))
					{
						UpdateProcedureScalarOnInstrumentAccessoryChanged(Procedure, instProcedure);
					}
				}
			}
		}

		/// <summary>
		/// Update procedure scalar when an instrument's accesory changes.
		/// </summary>
		/// <param name="procedure">Procedure</param>
		/// <param name="instrumentProcedure">Instrument</param>
		private static void UpdateProcedureScalarOnInstrumentAccessoryChanged(IProcedure procedure, IInstrumentProcedure instrumentProcedure)
		{
			instrumentProcedure.ProcedureAccessoryChanged(procedure);

			int count = procedure.StepCount;
			for (int step = 0; step < count; ++step)
            {
				using (var subProcedure = procedure.GetStep(step))
				{
                    subProcedure.UsesExternalScalars = true;
				    UpdateProcedureScalarOnInstrumentAccessoryChanged(subProcedure, instrumentProcedure);
				}
            }
        }
		
		/// <summary>
		/// Forces procedure scalars to be recalculated.
		/// </summary>
		private void ForceProcedureScalarsRecalculate()
        {
            if (Procedure != null)
            {
                var instrumentProcedure = _instrument as IInstrumentProcedure;
                if (instrumentProcedure != null)
                {
                    using (Transaction.On(Procedure))
                    {
                        ForceProcedureScalarRecalculate(instrumentProcedure, Procedure);
				}
			}
			}
		}

		/// <summary>
		/// Forces procedure scalar to be recalculated.
		/// </summary>
		/// <param name="instrumentProcedure">Instrument</param>
		/// <param name="procedure">Procedure</param>
		public static void ForceProcedureScalarRecalculate(IInstrumentProcedure instrumentProcedure, IProcedure procedure)
		{
			// We do this particular recalc so the sample name doesn't get messed up.
			instrumentProcedure.ProcedureGeometryChanged(procedure);

			for (int step = 0; step < procedure.StepCount; ++step)
            {
				using (var subProcedure = procedure.GetStep(step))
				{
                    subProcedure.UsesExternalScalars = true;
				    ForceProcedureScalarRecalculate(instrumentProcedure, subProcedure);
				}
            }
        }
		#endregion 
		#region Analysis Private Methods

		/// <summary>
		/// Gets the analysis zone.
		/// </summary>
		/// <param name="zoneId">The zone id.</param>
		/// <returns>Returns the analysis zone.</returns>
		private IResultsZone GetAnalysisZone(Guid zoneId)
		{
			lock (key)
			{
				return _analysisModels.GetZone(zoneId);
			}
		}

        /// <summary>
        /// Writes the analysis models to stream.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="entityId">Id of this entity</param>
		/// <param name="context">Serialization context</param>
		private void WriteAnalysisModels(IWriter writer, EntityId entityId, object context)
        {
            EntityId? doc = _analysisModels.Write(writer, context);
            writer.WriteField(entityId, Fields.ResultsDocAnalysisModels, doc);
        }

        /// <summary>
        /// Reads the analysis models from stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
		/// <param name="log">Logger to use if problems are encountered while reading the file.  If null, log to the app logger.</param>
		/// <param name="o">additional object</param>
		/// <returns>True or false for success or failure</returns>
		private bool ReadAnalysisModels(BinaryReader reader, IFastSerializationLog log, object o)
        {
            return _analysisModels.Read(reader, log, Results);
        }

        /// <summary>
        /// Adjusts the results guids.
        /// </summary>
        /// <param name="oldResultsId">The ancestor id.</param>
        private void AdjustResultsIds(Guid oldResultsId)
        {
            if (_results != null)
			{
                // This method is called from the Dispose which will lock on object
                // that is already in Dispose function. To remove this type of deadlock,
                // we avoid locking on "key".
			    {
			        // AdjustZoneIds adjusts the results _zones too
			        Dictionary<Guid, Guid> zoneTranslationMap = _results.AdjustZoneIds();
			        var oldZoneIds = new List<Guid>(zoneTranslationMap.Keys);
			        var newZoneIds = new List<Guid>(zoneTranslationMap.Values);
                    try
                    {
                        // Tells plots, etc., not to synchronize.
                        SetAdjusting(true);
                        // this must get done with before AdjustZoneIds on the ID adjustment in case
                        // something is initialized, calls doc.GetZone, which will fail
                        int count = Views.Count;
                        for (int i = 0; i < count; ++i)
                        {
                            var appViewSettings = Views[i];
                            if (appViewSettings.HandlesResultsZones)
                            {
                            // Do the file id first
                                appViewSettings.AdjustFileIds(new List<Guid>() { oldResultsId }, new List<Guid>() { Id });

                            // do this next, it bubbles up to the FileId within
                                appViewSettings.AdjustZoneIds(oldZoneIds, newZoneIds, true);
                        }
                    }

                        // do the analysis next - the project doesn't care about the renaming in IDs, and just adjusts the
                        // Guids that are sitting lonely out in the cold if there is no File Id (i.e. for analysis.
                        _analysisModels.AdjustZoneIds(oldZoneIds, newZoneIds);
                        
                        // Data tables.
                        AdjustDataTableZoneIds(oldZoneIds, newZoneIds);
                    }
                    finally
                    {
                        // Reinstate plot synchronization.
                        SetAdjusting(false);
                    }
                }
            }
            }

        /// <summary>
        /// Sets a value indicating whether all views that handle adjustment 
        /// should prohibit synchronization associated with adjustment
        /// or should resume synchronization because adjustment has ended.
        /// </summary>
        /// <param name="adjusting">Indicates whether adjustment has started or ended.</param>
        private void SetAdjusting(bool adjusting)
        {
            for (int i = 0; i < Views.Count; ++i)
            {
                var view = Views[i].PhysicalView as IAppViewAdjust;
                if (view != null)
                {
                    view.Adjusting = adjusting;
                }
            }
        }

        private void AdjustDataTableZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds)
        {
            foreach (var definition in DataTableDefinitions)
            {
                definition.AdjustZoneIds(oldZoneIds, newZoneIds);
            }
        }

		/// <summary>
		/// Forces the attachments into memory.
		/// </summary>
		/// <param name="o">The optional object.</param>
		private void ForceAttachmentsIntoMemory(object o)
		{
			var s = o as ResultsDocSaveSettings;

			if (s == null || !s.ExcludeImages)
			{
				AttachmentList attachments = _results == null ? null : _results.GetAttachments();
				if (attachments != null)
				{
					foreach (Attachment attachment in attachments)
					{
						var obj = attachment.TheAttachment as IPartiallyLoadedAttachmentWrapper;
						if (obj != null)
						{
							obj.ForceIntoMemory(FileName);
						}
					}
				}
			}
		}

        private void VersionExtChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SettingConstants.FileVersioningExtenstionStringSetting)
            {
				if (Instrument == null)
				{
					return;
				}

				// Do not update the sample file name while the instrument is scanning, purging or heating
				if (Instrument.RunState != RunState.Scanning
						&& Instrument.RunState != RunState.Purging
						&& Instrument.RunState != RunState.Heating)
				{
				UpdateSampleFileName();
			}
		}
        }

		/// <summary>
		/// Creates results log.
		/// </summary>
		private void CreateResultsLog()
		{
			if (_resultsLog != null)
			{
				_resultsLog.Events.OnChanged -= ResultsLogChanged;
				_resultsLog.Dispose();
				_resultsLog = null;
			}

            _resultsLog = new ResultsHandler.ResultsLog.ResultsLog() { TransactionManager = TransactionManager };
			_resultsLog.Events.OnChanged += ResultsLogChanged;
		}

		/// <summary>
		/// Handles changes to the results log.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="MultipleEventArgs" /> instance containing the event data.</param>
		private void ResultsLogChanged(object sender, MultipleEventArgs e)
		{
			// Note: list of events has been accumulated and we only get called one time
			if (e.Count <= 0)
			{
				return;
			}

			// Note: the events are accumulated so even though there might be other events in there, we have to have
			// confirmed that there is at least one item added event in there.
			if (!(e[0] is ResultsLogItemAddedEventArgs))
			{
				return;
			}

			var resultsLog = sender as ResultsHandler.ResultsLog.ResultsLog;
			if (resultsLog == null)
			{
				return;
			}

			// If the check fails then we should call the SetGuardianFlagsAfterRun. Because the operator could
			// have logged back in as a different user. When we add a record, we check the current user. If the check fails we will hear about it when
			// the user presses OK button, then we call the SetGuardianFlagsAfterRun(false).
			if (MainApp.App.Guardian.GlobalSettings.IsEnabled(SettingConstants.ForceCommentOnResultLogEntry)
				&& !resultsLog.SuppressComment)
			{
				using (DialogWrapper<NoteDialog> dlg = DialogWrapper.CreateFromForm(new NoteDialog(false)))
				{
				    var tuple = dlg.ShowDialog(form => form.CancelEnabled = false, (res, frm) => frm.NoteText,
					    () =>
						    {
							    return
								    ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
									    .
									    Get
									    <
										ICommon_ApplicationSupport_ModalDialogDefaultResultProvider
									    >().
									    CommonComponents_ApplicationSupport_Results_ResultsDocBase_GetNoteText();
						    }
				    );
					DialogResult result = tuple.Item1;
				    string notes = tuple.Item2;
					if (result == DialogResult.OK)
				{
					resultsLog.SuppressComment = true;
					AddResultsLogRecord(ResultsLogItemType.Note, 12019, notes, string.Empty);
					resultsLog.SuppressComment = false;
				}
			}
		}
	}

		/// <summary>
		/// Should we attempt to resolve the instrument type discrepancy or keep it as is when we load?
		/// After a download the instrument type needs to be changed to reflect the embedded instrument
		/// type but not if the loaded file used the legacy triosfilemanager to load itself since the
		/// alternate instrument types would not piuck up the information correctly.
		/// </summary>
		/// <returns>true if the instrument type discrepancy should be resolved.</returns>
		private bool ShouldResolveInstrumentTypeDiscrepancyOnLoad()
		{
			return Results == null || !Results.InstrumentTypeFixedDuringLoad;
		}
		#endregion

		#region ISignable

		/// <summary>
		/// Gets a value indicating whether this instance is signed.
		/// </summary>
		/// <value><c>true</c> if signed; otherwise, <c>false</c>.</value>
		public bool Signed
		{
			get
			{
				return _signature != null;
			}
		}

        /// <summary>
        /// Gets the signature.
        /// </summary>
        /// <value>The signature.</value>
        public IGuardianSignature Signature
        {
            get
            {
                return _signature;
            }
        }

		/// <summary>
		/// Signs the document.
		/// </summary>
		/// <param name="signature">The signature.</param>
		public void Sign(IGuardianSignature signature)
		{
			CheckParameter.ForNull(signature, null);
			_signature = signature;
		}

		/// <summary>
		/// Removes the signature.
		/// </summary>
		public void Unsign()
		{
			_signature = null;
		}

		#endregion	// ISignable

        /// <summary>
        /// Gets the units preference overrides for this object.
        /// </summary>
        /// <returns>A list of the overrides</returns>
        public List<ConverterOverride> GetUnitsPrefOverride()
        {
            var result = new List<ConverterOverride>();

            var instPref = _instrument as ISupportUnitPrefOverrides;
            if (instPref != null)
            {
                result = instPref.GetUnitsPrefOverride();
            }

            return result;
        }

        /// <summary>
        /// Result of checking whether a step can run.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        protected class CheckCanRunStepResult
		{
			public string Message { get; set; }

			public bool CanRun { get; set; }
		}

		#endregion	// Methods
		private delegate void CheckCanRunStepDelegate(IProcedure step, CheckCanRunStepResult result);

		private class PromptUserSettings
		{
			private readonly string _message;
			private readonly string _title;
			private readonly MessageBoxButtons _buttons;


			public PromptUserSettings(string message, string title, MessageBoxButtons buttons)
			{
				_message = message;
				_title = title;
				_buttons = buttons;
			}

			public string Message
			{
				get
				{
					return _message;
				}
			}

			public string Title
			{
				get
				{
					return _title;
				}
			}

			public MessageBoxButtons Buttons
			{
				get
				{
					return _buttons;
				}
			}

			public DialogResult Result { get; set; }
		}

		private delegate void PromptUserDelegate(PromptUserSettings promptSettings);
	}
}
