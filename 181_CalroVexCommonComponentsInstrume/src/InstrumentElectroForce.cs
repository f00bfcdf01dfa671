/*
 * An offline ElectroForce instrument adapter that never runs tests or reports itself online, so
 * most run, procedure and document hooks are empty or return fixed values. Its real work is import
 * support, where it supplies the allowed variables and a results file and infers procedure and
 * ramp type from the imported columns. It also defines the load and displacement point graph and
 * forwards the current waveform matrix to listeners. It prompts before loading large files and
 * stops sync tracking when a results document closes. The injected sync tracker is shared by file
 * assessment and document closing, and unit overrides are cached after the first load.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.RheologyGeneral;
using ElectroForce.FileSyncing.Tracking;
using CalroVex.Rheology.EvmeLio.InstrumentElectroForce;
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis;

#endregion

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// Presents a fixed offline identity (serial number, loopback connection point) to the host
    /// while implementing import, point-data, document and file-assessment contracts.
    /// </summary>
    [Localizable(false)]
    public class InstrumentElectroForce : IInstrument, IInstrumentProcedure, ICmdConsumer, IInstrumentDataImportSupport,
        IInstrumentClamps, IInstrumentPointData, IInstrumentDocumentSupport, IInstrumentFileAssessor,
        ISupportUnitPrefOverrides, IDataSupportsIntelligentAnalysis
    {
        /// <summary>
        /// Guaranteed non-null by the constructor, so AssessFile and BeforeCloseDocument call it
        /// without checks.
        /// </summary>
        private readonly ElectroForce.FileSyncing.Tracking.ISyncTracker _syncTracker;
        private readonly UIRequest uiRequestHandler = new UIRequest();
        /// <summary>
        /// Stays null until the first GetUnitsPrefOverride call, then holds the list parsed from
        /// the embedded resource for every later call.
        /// </summary>
        private List<ConverterOverride> _unitsPrefOverride;
        /// <summary>
        /// Fixed graph type reported through LastPointGraphType and passed to OnWaveformChange
        /// listeners; no member of this class reassigns it.
        /// </summary>
        private Guid EsgPointGraphType = new Guid("1e82c5fc-1388-4d12-92a8-8f1eee139223");

        /// <summary>
        /// Variable setup is only done if this instrument is loaded.
        /// </summary>
        public InstrumentElectroForce(ElectroForce.FileSyncing.Tracking.ISyncTracker syncTracker)
        {
            //32185 Need to load all forms with ElectroForce variables here since RHC and TTDU are using ElectroForce variables
            ElectroForceVariablesLoader.Instance.EnsureLoaded();
            // EnsureLoaded runs before this null check, so the ElectroForce variables are loaded
            // even when the constructor then throws.
            this._syncTracker = syncTracker ?? throw new ArgumentNullException(nameof(syncTracker));
        }

        #region IInstrument

        /// <summary>
        /// Always null; results live in files created by CreateExperiment or
        /// CreateResultsFileForImport, not on the instrument.
        /// </summary>
        public IResultsFile Results => null;

        /// <summary>
        /// Both accessors discard the handler, so subscribing has no effect and the event is never
        /// raised.
        /// </summary>
        public event EventHandler<NewResultsEventArgs> NewResults
        {
            add
            {
            }
            remove
            {
            }
        }

        public object GetUIRequest()
        {
            return uiRequestHandler.GetUIRequest();
        }

        public bool CanCreateExperiments => false;

        /// <summary>
        /// Builds a new offline results file each call, with clamp geometry, a default procedure
        /// and a default sample, even though CanCreateExperiments reports false.
        /// </summary>
        public IResultsFile CreateExperiment()
        {
            //If the electroforce instrument cannot be connected to, work offline
            //32490 Need to set a clamp (even if not used), or assert when creating the data manager
            ResultsFile resFile = new ResultsFile();
            resFile.SetGeometry(new Geometry.ElectroForceClampGeometry());
            resFile.SetProcedure(new Procedure());
            resFile.CreateDefaultSample();
            return resFile;
        }

        public InstrumentType InstrumentType => InstrumentType.ElectroForce;

        [Localizable(false)]
        public string InstrumentTypeName => "ElectroForce";

        public string Name => "ElectroForce";

        public string SerialNumber => "ElectroForceOffline";

        public string ConnectionPoint => "127.0.0.1";

        public void CloseConnection()
        {
        }

        public IAppViewFactory AppViewFactory { get; set; }

        public bool CanRun => false;

        public bool RunTest(IAppDoc runDoc)
        {
            return false;
        }

        /// <summary>
        /// Clears the waveform matrix without raising OnWaveformChange, so listeners keep whatever
        /// matrix they last received.
        /// </summary>
        public bool StopTest(bool stopOnError = false)
        {
            LastWaveformMatrix = null;
            return false;
        }

        public bool IsRunning => false;

        /// <summary>
        /// Indicates if the instrument is online
        /// </summary>
        public bool IsOnline => false;

        /// <summary>
        /// Indicates if the instrument is master, so supports run
        /// </summary>
        public bool IsMaster => true;

        public UserLevels UserLevel { get; set; }

        public RunState RunState => RunState.None;


#pragma warning disable 0067
        public event EventHandler<RunStateEventArgs> RunStateChanged
        {
            add { }
            remove { }
        }
#pragma warning restore 0067

        /// <summary>
        /// The setter ignores its value, so the instrument reports not busy at all times.
        /// </summary>
        public bool IsBusy
        {
            get { return false; }
            set { }
        }

        public event EventHandler<EventArgs> MasterChanged
        {
            add { }
            remove { }
        }

        #region SingleInstanceOnly

        public bool SingleInstanceOnly => false;

        #endregion

        #endregion

        #region IInstrumentProcedure

        public void ProcedureGeometryChanged(IProcedure procedure)
        {
        }

        public IProcedureFactory ProcedureFactory => null;

        public void ProcedureCreated(IProcedure procedure)
        {
        }

        public void ProcedureAccessoryChanged(IProcedure procedure)
        {
        }

        /// <summary>
        /// Matches the clamp geometry used by CreateExperiment and CreateResultsFileForImport.
        /// </summary>
        public bool UsesClamps => true;

        #endregion

        #region ICmdConsumer

        /// <summary>
        /// Menu tweaking and command handling are both delegated to the shared ElectroForce command
        /// handler singleton.
        /// </summary>
        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            return ElectroForceCmdHandler.Instance.TweakMenuItem(mi);
        }

        public bool HandleCmd(MenuItemWrapper mi)
        {
            return ElectroForceCmdHandler.Instance.HandleCmd(mi);
        }
        #endregion

        #region IInstrumentDataImportSupport

        /// <summary>
        /// A new list is built on every access, so a caller that changes it does not affect later
        /// callers.
        /// </summary>
        public List<Guid> AllowedVariablesForImport => new List<Guid>()
        {
            VariableConstants.ExperimentTimeSeconds,
            VariableConstants.Frequency,
            VariableConstants.AngularFrequency,
            ElectroForceVariableConstants.DesiredMeanDeflection,
            ElectroForceVariableConstants.DesiredOscillationForce,
            ElectroForceVariableConstants.DesiredMeanForce,
            ElectroForceVariableConstants.DesiredTemp,
            ElectroForceVariableConstants.DesiredOscillationDisplacement,
            RheologyVariableConstants.OscAxialDisp,
            ElectroForceVariableConstants.DispMean,
            ElectroForceVariableConstants.Offset,
            ElectroForceVariableConstants.StaticDisp,
            RheologyVariableConstants.OscForce,
            ElectroForceVariableConstants.MeanForce,
            ElectroForceVariableConstants.DisplacementTHDN,
            ElectroForceVariableConstants.LoadTHDN,
            ElectroForceVariableConstants.DwellAtMean,
            ElectroForceVariableConstants.PreCycles,
            ElectroForceVariableConstants.DwellAtTemp,
            ElectroForceVariableConstants.LoadHoldValue,
            ElectroForceVariableConstants.DispHoldValue,
            ElectroForceVariableConstants.HoldValueDwell,
            RheologyVariableConstants.ZoneIndex,
            ElectroForceVariableConstants.ControlTemp,
            VariableConstants.Temperature,
            VariableConstants.EPrime,
            VariableConstants.EDoublePrime,
            VariableConstants.EStar,
            VariableConstants.GPrime,
            VariableConstants.GDoublePrime,
            VariableConstants.GStar,
            VariableConstants.Delta,
            VariableConstants.TanDelta,
            VariableConstants.DPrime,
            VariableConstants.DDoublePrime,
            VariableConstants.DStar,
            VariableConstants.JPrime,
            VariableConstants.JDoublePrime,
            VariableConstants.JStar,
            VariableConstants.ExtensionalOscillatoryStress,
            VariableConstants.OscillatoryStress,
            VariableConstants.ExtensionalOscillatoryStrain,
            VariableConstants.OscillatoryStrain,
            ElectroForceVariableConstants.MeanExtensionalStrain,
            ElectroForceVariableConstants.MeanStrain,
            ElectroForceVariableConstants.MeanExtensionalStress,
            ElectroForceVariableConstants.MeanStress,
            ElectroForceVariableConstants.Hysteresis,
            ElectroForceVariableConstants.PretensionRatio,
            ElectroForceVariableConstants.DesiredMeanExtensionalStrain,
            ElectroForceVariableConstants.DesiredMeanStrain,
            ElectroForceVariableConstants.DesiredMeanExtensionalStress,
            ElectroForceVariableConstants.DesiredMeanStress,
            ElectroForceVariableConstants.DesiredOscillationExtensionalStrain,
            ElectroForceVariableConstants.DesiredOscillationStrain,
            ElectroForceVariableConstants.DesiredOscillationExtensionalStress,
            ElectroForceVariableConstants.DesiredOscillationStress,
            RheologyVariableConstants.LinearStrainConstant,
            RheologyVariableConstants.LinearStressConstant
        };

        /// <summary>
        /// Import files are tagged with the ElectroForce range, this instrument's type and the
        /// clamp geometry, cast to short for that constructor.
        /// </summary>
        public IResultsFile CreateResultsFileForImport()
        {
            //Create results file
            return new ResultsFileDataImport(InstrumentRange.ElectroForce, InstrumentType, (short) GeometryType.ElectroForceClamp);
        }

        /// <summary>
        /// Checks the oscillation group first, so a set containing both oscillation and compliance
        /// or modulus variables is treated as oscillation. For example, {EPrime, Temperature} gives
        /// Oscillate with a temperature sweep, {EPrime, Frequency} gives Oscillate with a frequency
        /// ramp, {Compliance} gives StressRelaxation with a Creep ramp and {Modulus} gives
        /// StressRelaxation with a StressRelaxation ramp. A set matching neither group keeps the
        /// Oscillate and Frequency defaults.
        /// </summary>
        public void SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables)
        {
            ProcedureType procedureType = ProcedureType.Oscillate;
            int rampType = (int)OscillationRampType.Frequency;
            if (variables.Contains(VariableConstants.GPrime) 
                || variables.Contains(VariableConstants.EPrime) 
                || variables.Contains(VariableConstants.GDoublePrime) 
                || variables.Contains(VariableConstants.EDoublePrime)
                || variables.Contains(VariableConstants.TanDelta))
            {
                procedureType = ProcedureType.Oscillate;
                rampType = variables.Contains(VariableConstants.Frequency)
                    ? (int)OscillationRampType.Frequency
                    : (int)OscillationRampType.TemperatureSweep;
            }
            else if (variables.Contains(VariableConstants.Compliance)
                || variables.Contains(VariableConstants.RecoverableCompliance)
                || variables.Contains(VariableConstants.Modulus)
                || variables.Contains(VariableConstants.ExtensionalCompliance)
                || variables.Contains(VariableConstants.RecoverableExtensionalCompliance)
                || variables.Contains(VariableConstants.ExtensionalModulus))
            {
                procedureType = ProcedureType.StressRelaxation;
                rampType = variables.Contains(VariableConstants.Modulus)|| variables.Contains(VariableConstants.ExtensionalModulus)
                    ? (int)StepRampType.StressRelaxation
                    : (int)StepRampType.Creep;
                
            }
            // Both values are written back onto the step even when no group matched, so the
            // defaults overwrite whatever the step held.
            step.ProcedureType = procedureType;
            step.RampType = rampType;
        }

        /// <summary>
        /// Produces one XY graph plus one table; the results matrix matters only for choosing which
        /// displacement channel the graph plots.
        /// </summary>
        public PointDataDefinition GetPointDataDefinition(Guid pointDataType, ResultsMatrix resultsMatrix)
        {
            PointDataGraphDefinition graph = CreatePointGraphDefinition(resultsMatrix); //already set up for xy
            SetPointGraphVariables(graph, resultsMatrix);

            PointDataDefinition pdd = new PointDataDefinition { AllowShowTable = true };
            pdd.AddGraphDefinition(graph);
            pdd.AddTableDefinition(new PointDataTableDefinition());

            return pdd;
        }

        /// <summary>
        /// The results matrix argument is not read here; the definition depends only on the XY
        /// template, a fixed name and tick settings.
        /// </summary>
        private PointDataGraphDefinition CreatePointGraphDefinition(ResultsMatrix resultsMatrix)
        {
            PointDataGraphDefinition def = PointDataGraphDefinition.GetXYPlotDefinition();

            def.Name = "Experiment point data";
            def.DoDisplayTicksY = true;
            def.DoDisplayTicksX = true;

            return def;
        }

        /// <summary>
        /// Elapsed time goes on X, with load on Y axis 0 and displacement on Y axis 1, so the two
        /// channels get separate axes.
        /// </summary>
        private void SetPointGraphVariables(PointDataGraphDefinition graphDefinition, ResultsMatrix resultsMatrix)
        {
            graphDefinition.XVariable = ElectroForceVariableConstants.EsgElapsedTime;
            var loadChannel = ElectroForceVariableConstants.LoadChannel;
            var dispChannel = GetDispCompVariable(resultsMatrix);
            graphDefinition.SetYVariables(0, new List<Guid> { loadChannel });
            graphDefinition.SetYVariables(1, new List<Guid> { dispChannel });
        }

        private Guid GetDispCompVariable(ResultsMatrix rm)
        {
            //If DispCompChannel doesn't exist, then use DispCompChannelDupe. Otherwise use DispCompChannel.
            if (!rm.ContainsVariable(ElectroForceVariableConstants.DispCompChannel))
            {
                return ElectroForceVariableConstants.DispCompChannelDupe;
            }
            return ElectroForceVariableConstants.DispCompChannel;
        }

        /// <summary>
        /// The data point definition argument is ignored; listeners receive LastPointGraphType
        /// instead.
        /// </summary>
        public void SetLastWaveformMatrix(ResultsMatrix rm, Guid dataPointDef)
        {
            LastWaveformMatrix = rm;
            OnWaveformChanged();
        }

        /// <summary>
        /// ResultsMatrix holding any waveform type data points
        /// </summary> 
        public ResultsMatrix LastWaveformMatrix { get; set; }

        /// <summary>
        /// The getter always returns the fixed graph type and the setter discards assignments.
        /// </summary>
        public Guid LastPointGraphType
        {
            get { return EsgPointGraphType; }
            set { }
        }

        public bool DefaultToLiveDisplay => true;

        /// <summary>
        /// The tracker is queried on each call, so the prompt wording reflects whether a sync is in
        /// progress at that moment.
        /// </summary>
        public FileAssessment AssessFile(string filePath) => new EsgFileAssessment(_syncTracker.HasSyncingFiles()).AssessFile(filePath);

        /// <summary>
        /// Holds the syncing flag captured by AssessFile and applies the size limit to one path per
        /// call.
        /// </summary>
        private sealed class EsgFileAssessment
        {
            private readonly bool _isSyncing;

            public EsgFileAssessment(bool isSyncing)
            {
                _isSyncing = isSyncing;
            }

            public FileAssessment AssessFile(string path)
            {
                var fi = new FileInfo(path);
                // A missing file or one under the limit passes with no prompt. A 60 MB file is
                // 62914560 bytes, which is not below 52428800, so it is reported as "60.00Mb"
                // against a 50Mb limit.
                if (!fi.Exists || fi.Length < FileSizeLimit)
                    return FileAssessment.Pass;
                var size = (double) fi.Length / BytesToMb;
                var sizeStr = size.ToString("F2");
                var message = "The size of file " + fi.Name + " - " + sizeStr + "Mb - is greater than " +
                          (FileSizeLimit / BytesToMb).ToString() + "Mb and may cause TRIOS to become unresponsive while it loads.";
                var continueMsg = "Continue loading " + fi.Name + "?";
                // While a sync is in progress the message adds a warning about the sync, and each
                // branch passes a delegate that fetches its default dialog result from the
                // registered modal dialog default provider.
                var proceed = _isSyncing
                    ? TAMessageBox.Show(message + " This may have adverse effects on the file sync in progress. " + continueMsg, "Large file detected",
                        MessageBoxButtons.OKCancel,
                        new Func<DialogResult>(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance
                            .Get()
                            .Get<IRheology_ElectroForce_InstrumentElectroForce_ModalDialogDefaultResultProvider>()
                            .CommonComponents_InstrumentElectroForce_PromptLargeFileDetectedWhileSyncing()),
                        MessageBoxIcon.Exclamation)
                    : TAMessageBox.Show(message + " " + continueMsg, "Large file detected", MessageBoxButtons.OKCancel,
                        new Func<DialogResult>(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance
                            .Get()
                            .Get<IRheology_ElectroForce_InstrumentElectroForce_ModalDialogDefaultResultProvider>()
                            .CommonComponents_InstrumentElectroForce_PromptLaargeFileDetectedWhileNotSyncing()),
                        MessageBoxIcon.Exclamation);
                // Only OK lets loading continue; Cancel or any other result cancels it.
                return proceed == DialogResult.OK ? FileAssessment.Pass : FileAssessment.Cancel;
            }

            /// <summary>
            /// Bytes per megabyte, used both to format the size and to build the limit.
            /// </summary>
            private const double BytesToMb = 1048576.0; //1024^2
            /// <summary>
            /// The limit is 50 * 1048576 = 52428800 bytes, and the prompt shows it as 50 after
            /// dividing back by BytesToMb.
            /// </summary>
            private const long FileSizeLimit = 50 * (long) BytesToMb; //MB
        }

        public event GeneralInstrument.WaveformMatrixChange OnWaveformChange;

        /// <summary>
        /// With no subscribers the null-conditional call does nothing.
        /// </summary>
        private void OnWaveformChanged()
        {
            OnWaveformChange?.Invoke(LastWaveformMatrix, LastPointGraphType);
        }
        #endregion

        #region IDocumentSupport

        public void BeforeSaveDocument(IAppDoc document)
        {
        }

        public void AfterSaveDocument(IAppDoc document)
        {
        }

        /// <summary>
        /// Closing is never blocked, because the method returns true whether or not tracking was
        /// stopped.
        /// </summary>
        public bool BeforeCloseDocument(IAppDoc document)
        {
            //ensure file is no longer being watched for syncing (was watched when opening experiment)
            IResultsDoc resultsDoc = document as IResultsDoc;

            // The is-check after the as-cast serves as a null check, so non-results documents and
            // results that do not implement ISyncableResults are skipped.
            if (resultsDoc is IResultsDoc && resultsDoc.Results is ElectroForce.FileSyncing.Syncing.ISyncableResults)
            {
                string path = resultsDoc.Results.FullFileName;
                //Stopping tracking uses the file path to determine which file to stop on by path.
                _syncTracker.StopTracking(path);
            }
           
            return true;
        }

        public bool AllowCloseDocument(IAppDoc document)
        {
            return true;
        }

        public bool CanCloseApp()
        {
            return true;
        }
        #endregion

        #region ISupportUnitPrefOverrides

        /// <summary>
        /// The first call reads the embedded XML resource and caches the parsed list, and the using
        /// block disposes the stream once parsing returns.
        /// </summary>
        public List<ConverterOverride> GetUnitsPrefOverride()
        {
            if (_unitsPrefOverride == null)
            {
                using (Stream overrideStream = Assembly.GetExecutingAssembly()
                    .GetManifestResourceStream("CalroVex.Rheology.ElectroForce.InstrumentElectroForce.ConverterOverrideList.xml"))
                {
                    _unitsPrefOverride = ConverterManager.Instance.GetConverterOderList(overrideStream);
                }
            }
            return _unitsPrefOverride;
        }

        #endregion
    }

    /// <summary>
    /// Holds a property name and value pair, with Found starting false until a caller sets it.
    /// </summary>
    internal class PropertyParser
    {
        private string _propName;
        private string _propValue;

        public PropertyParser(string propName, string propValue)
        {
            _propName = propName;
            _propValue = propValue;
            Found = false;
        }

        public bool Found { get; set; }
    }
}
