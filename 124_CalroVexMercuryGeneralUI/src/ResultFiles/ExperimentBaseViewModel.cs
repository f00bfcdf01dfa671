/*
 * Abstract view-model for one experiment results document, exposing its test, segment list, pan
 * type and the sample's name, project, operator, notes and mass to bindings through
 * PropertyChanged. The sample fields read and write the SampleThermal held by Results, which is
 * resolved from Doc on every access, so Doc must be an IResults whose Results is a
 * ResultsFileMercury. The constructor takes the test from Results, relabels blended-gas segments
 * with gas types decoded from recorded instrument responses, builds the copy and reset commands,
 * and subscribes to document, scalar-pool and current-user events. Dispose removes those
 * subscriptions and releases the test through the Test setter. Derived classes supply TestModeList
 * and GetPrintHelper and may override ScalarChanged to react to scalar updates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using ISegment = CalroVex.MercuryCommonTestService.ISegment;
using ICommand = System.Windows.Input.ICommand;

namespace CalroVex.Mercury.GeneralUI.ResultFiles
{
    public abstract class ExperimentBaseViewModel : IExperimentBaseViewModel, INotifyPropertyChanged, IDisposable
    {
        #region Fields

        /// <summary>
        /// Null until the constructor finds a test; CanCopySegments and RetrieveSegmentText both
        /// treat null like an empty list.
        /// </summary>
        private ObservableCollection<ISegment> _currentSegmentCollection;
        private string _panType;

        /// <summary>
        /// Backing field of Test; the setter decides whether the previous value gets disposed.
        /// </summary>
        private ITest _test;
        #endregion

        #region Properties

        public abstract List<KeyValuePair<MercuryTestMode, string>> TestModeList { get; }

        public IAppDoc Doc { get; set; }

        /// <summary>
        /// Recomputed from Doc each time: null when Doc is not an IResults or its Results is not a
        /// ResultsFileMercury.
        /// </summary>
        public ResultsFileMercury Results
        {
            get
            {
                IResults resultsdoc = Doc as IResults;
                if (resultsdoc != null)
                    return resultsdoc.Results as ResultsFileMercury;
                return null;
            }
        }

        public ITest Test
        {
            get { return _test; }
            // The outgoing test is disposed only when the results file does not hold it as
            // TestObject, so the object the results file still references is not disposed here.
            set
            {
                ResultsFileMercury results = Results;
                if (_test != null)
                {
                    if (results == null || results.TestObject != _test)
                    {
                        _test.Dispose();
                    }
                }

                _test = value;
                OnPropertyChanged("Test");
            }
        }
        public ObservableCollection<ISegment> CurrentSegmentCollection 
        {
            get { return _currentSegmentCollection; }
            set
            {
                _currentSegmentCollection = value;
                OnPropertyChanged("CurrentSegmentCollection");
            }
        }

        public string PanType
        {
            get { return _panType; }
            set
            {
                _panType = value;
                OnPropertyChanged("PanType");
            }
        }

        public string MassUnit
        {
            get { return Resources.mg; }
        }

        /// <summary>
        /// With no SampleThermal the getter returns 0 and the setter stores nothing, yet both
        /// notifications are still raised.
        /// </summary>
        public virtual double SampleMassScalar
        {
            get
            {
                ThermalCommon.SampleThermal sample = Results.Sample as ThermalCommon.SampleThermal;
                if (sample == null)
                    return 0;
                return sample.SampleSize;
            }
            set
            {
                ThermalCommon.SampleThermal sample = Results.Sample as ThermalCommon.SampleThermal;
                if (sample != null)
                    sample.SampleSize = value;

                OnPropertyChanged("SampleMassScalar");
                // ScalarsAreOriginal is raised so bindings re-read it.
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }

        /// <summary>
        /// Same pattern as the other text scalars: an empty string when there is no SampleThermal,
        /// and a set that is ignored without a sample still notifies.
        /// </summary>
        public string SampleNameScalar
        {
            get
            {
                ThermalCommon.SampleThermal sample = Results.Sample as ThermalCommon.SampleThermal;
                if (sample == null)
                    return "";
                return sample.Name;
            }
            set
            {
                ThermalCommon.SampleThermal sample = Results.Sample as ThermalCommon.SampleThermal;
                if (sample != null)
                    sample.Name = value;

                OnPropertyChanged("SampleNameScalar");
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }

        public string OperatorScalar
        {
            get
            {
                ThermalCommon.SampleThermal sample = Results.Sample as ThermalCommon.SampleThermal;
                if (sample == null)
                    return "";
                return sample.Operator;
            }
            set
            {
                ThermalCommon.SampleThermal sample = Results.Sample as ThermalCommon.SampleThermal;
                if (sample != null)
                    sample.Operator = value;

                OnPropertyChanged("OperatorScalar");
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }

        public string ProjectScalar
        {
            get
            {
                ThermalCommon.SampleThermal sample = Results.Sample as ThermalCommon.SampleThermal;
                if (sample == null)
                    return "";
                return sample.Project;
            }
            set
            {
                ThermalCommon.SampleThermal sample = Results.Sample as ThermalCommon.SampleThermal;
                if (sample != null)
                    sample.Project = value;

                OnPropertyChanged("ProjectScalar");
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }

        public string CommentsScalar
        {
            get
            {
                ThermalCommon.SampleThermal sample = Results.Sample as ThermalCommon.SampleThermal;
                if (sample == null)
                    return "";
                return sample.Notes;
            }
            set
            {
                ThermalCommon.SampleThermal sample = Results.Sample as ThermalCommon.SampleThermal;
                if (sample != null)
                    sample.Notes = value;

                OnPropertyChanged("CommentsScalar");
                OnPropertyChanged("ScalarsAreOriginal");
            }
        }

        /// <summary>
        /// Restores the four text fields to the values stored on the test object; the mass is not
        /// touched.
        /// </summary>
        public virtual void OnResetSample(object o)
        {
            // Without a test object nothing is logged and nothing changes.
            if (Results.TestObject == null)
                return;

            ((IHasResultsLog)Results.Doc).AddResultsLogRecord(ResultsLogItemType.Limit, 12039, Resources.ResultsLogSampleReloaded, string.Empty);
            ((IHasResultsLog)Results.Doc).ResultsLog.SuppressComment = true;
            // The results log's SuppressComment flag is held true only while these four setters
            // run, then cleared, after the single reload record has been added.
            SampleNameScalar = Results.TestObject.SampleName;
            ProjectScalar = Results.TestObject.Project;
            OperatorScalar = Results.TestObject.Operator;
            CommentsScalar = Results.TestObject.Comments;
            ((IHasResultsLog)Results.Doc).ResultsLog.SuppressComment = false;
        }
        public ICommand ResetSampleMassCommand { get; set; }

        /// <summary>
        /// False when there is no test object; compares only name, project, comments and operator,
        /// not the sample mass.
        /// </summary>
        public virtual bool ScalarsAreOriginal
        {
            get
            {
                if (Results.TestObject == null)
                    return false;
                
                return SampleNameScalar == Results.TestObject.SampleName &&
                       ProjectScalar == Results.TestObject.Project && CommentsScalar == Results.TestObject.Comments &&
                       OperatorScalar == Results.TestObject.Operator;
            }
        }

        public string CalSetNameScalar
        {
            get
            {
                // Falls back to the literal "Unknown" when the scalar pool has no calibration-set
                // scalar.
                if (!Results.ScalarPool.ContainsScalar(ThermalScalarIds.CalSetId))
                    return "Unknown";
                return Results.ScalarPool[ThermalScalarIds.CalSetId].GetString();
            }
        }

        public InstrumentModels InstrumentModel
        {
            get
            {
                try
                {
                    // Enum.Parse is case-sensitive here and also accepts numeric text; any parse
                    // failure is logged as debug output and the property returns
                    // default(InstrumentModels), the value-0 member.
                    return (InstrumentModels) Enum.Parse(typeof (InstrumentModels), Results.Metadata["instrumenttype"]);
                }
                catch(Exception)
                {
                    MainAppNotify.NotifyNoDialogDebug(String.Format("Failed to parse {0} to a InstrumentModelsEnum", Results.Metadata["instrumenttype"]), null, false);
                }
                return default(InstrumentModels);
            }
        }

        public bool IsServiceUser
        {
            get
            {
                // True for the Service level and any level with a smaller enum value.
                return MainApp.App.UserLevel <= UserLevels.Service;
            }
        }

        public ICommand CopySegments { get; private set; }
        public ICommand CopySample { get; private set; }
        public ICommand CopySampleAndSegments { get; private set; }

        public virtual bool CanCopySegments
        {
            get
            {
                // Gates the segment copy commands: false for a null or empty collection.
                return _currentSegmentCollection != null && _currentSegmentCollection.Count > 0;
            }
        }

        #region Editing

        public bool NotRunning
        {
            get
            {
                // Casts Doc to IAppDocEx, so Doc must implement that interface as well as
                // IResults.
                return !((IAppDocEx)Doc).IsRunning;
            }
        }

        public bool IsEditable
        {
            get
            {
                // Needs both a document that is not running and the current user's permission;
                // OnChanged and CurrentUser_SettingChanged re-raise it when either input changes.
                return NotRunning && MainApp.App.Guardian.CurrentUser.IsEnabled(Common.PublicInterfaces.Guardian.SettingConstants.FileModifyExperimentParamsSetting);
            }
        }

        #endregion

        #endregion Properties


        /// <summary>
        /// Doc must be assigned first because Results, and so Test, is read through it.
        /// </summary>
        protected ExperimentBaseViewModel(IAppDoc doc)
        {
            Doc = doc;
            CurrentSegmentCollection = null;
            Test = Results.TestObject;
            if (Test != null)
            {
                // Without a selected pan type the localized Unknown text is shown.
                if (Test.SelectedPanType != null)
                    PanType = Test.SelectedPanType.UserDescription;
                else
                    PanType = Resources.Unknown;
                // This query is lazy, so Any and the foreach below each enumerate the procedure's
                // segments again.
                IEnumerable<ISegment> blendSegments = (Test.Procedure.Segments).Where(x =>
                {
                    return x.Type == SegmentType.BlendedGasFlowSegment;
                });
                // The four channel gas types are looked up only when at least one blended segment
                // exists, and the same four values are given to every such segment.
                if (blendSegments.Any())
                {
                    MercurySourceTwoGasType gasTypeA = GetGasType(BlendingChannelSelectionEnum.Channel1);
                    MercurySourceTwoGasType gasTypeB = GetGasType(BlendingChannelSelectionEnum.Channel2);
                    MercurySourceTwoGasType gasTypeC = GetGasType(BlendingChannelSelectionEnum.Channel3);
                    MercurySourceTwoGasType gasTypeD = GetGasType(BlendingChannelSelectionEnum.Channel4);
                    foreach (var blendSegment in blendSegments)
                    {
                        ((BlendedGasFlowSegment)blendSegment).UpdateGasStrings(gasTypeA, gasTypeB, gasTypeC, gasTypeD);
                    }
                }

                // The view model shares the procedure's own segment collection rather than a copy.
                CurrentSegmentCollection = Test.Procedure.Segments;
            }

            // All four commands pass their object argument straight to the handler and ignore it;
            // the handlers read state from this view model.
            CopySegments = new Common.PrismUtility.StrongDelegateCommand<object>(OnSegmentsCopy);
            CopySample = new Common.PrismUtility.StrongDelegateCommand<object>(OnSampleCopy);
            CopySampleAndSegments = new Common.PrismUtility.StrongDelegateCommand<object>(OnSampleSegmentCopy);
            ResetSampleMassCommand = new Common.PrismUtility.StrongDelegateCommand<object>(OnResetSample);
            ((IAppDocEx)doc).Events.OnChanged += OnChanged;
            Results.ScalarPool.Events.OnChanged += OnChanged;
            MainApp.App.Guardian.CurrentUser.SettingChanged += CurrentUser_SettingChanged;
        }

        /// <summary>
        /// Re-raises IsEditable because a permission change can flip it.
        /// </summary>
        private void CurrentUser_SettingChanged(object sender, Common.PublicInterfaces.Guardian.ISettingChangedArgs e)
        {
            OnPropertyChanged("IsEditable");
        }


        /// <summary>
        /// Finds the first recorded get-response whose Substatus matches the channel, decodes its
        /// payload into the channel's response type, and returns the gas type from it; with no such
        /// record, or an unlisted channel, it returns None.
        /// </summary>
        private MercurySourceTwoGasType GetGasType(BlendingChannelSelectionEnum channel)
        {
            Exception exc;
            // Materialized once so each case scans a list instead of re-filtering Records.
            var recs = Results.Records.OfType<MercuryGetRecord>().Select(item => item).ToList();
            switch (channel)
            {
                case BlendingChannelSelectionEnum.Channel1:
                {
                    MercuryGDMGetSourceOneGasResponse mercuryGdmGetSourceOneGasResponse;
                    MercuryGetRecord resp =
                        (recs).FirstOrDefault(x => x.Substatus == 16809994u);
                    if (resp != null)
                    {
                        // The response object is created inside the argument list and filled by
                        // FromBinary from the data after its first four elements, decoded with the
                        // file's protocol version; for example, a 10-element Data passes elements
                        // 4 to 9.
                        InstrumentItemBase.FromBinary(
                            mercuryGdmGetSourceOneGasResponse = new MercuryGDMGetSourceOneGasResponse(),
                            resp.Data.GetRange(4, resp.Data.Count() - 4), Results.InstrumentProtocolVersion, out exc);
                        return mercuryGdmGetSourceOneGasResponse.SourceOneSampleGas;
                    }
                    return MercurySourceTwoGasType.None;
                }
                case BlendingChannelSelectionEnum.Channel2:
                {
                    MercuryGDMGetSourceTwoGasTypeResponse mercuryGdmGetSourceTwoGasTypeResponse;
                    MercuryGetRecord resp =
                        (recs).FirstOrDefault(x => x.Substatus == 16809992u);
                    if (resp != null)
                    {
                        InstrumentItemBase.FromBinary(
                            mercuryGdmGetSourceTwoGasTypeResponse = new MercuryGDMGetSourceTwoGasTypeResponse(),
                            resp.Data.GetRange(4, resp.Data.Count() - 4), Results.InstrumentProtocolVersion, out exc);
                        return mercuryGdmGetSourceTwoGasTypeResponse.SourceTwoSampleGas;
                    }
                return MercurySourceTwoGasType.None;
                }
                // Channels 3 and 4 read blending response types whose field is GasType, unlike the
                // SourceOne and SourceTwo fields used above.
                case BlendingChannelSelectionEnum.Channel3:
                    {
                        MercuryBlendingGDMGetGas3TypeResponse mercuryBlendingGdmGetGas3TypeResponse;
                        MercuryGetRecord resp =
                            (recs).FirstOrDefault(x => x.Substatus == 50360323u);
                        if (resp != null)
                        {
                            InstrumentItemBase.FromBinary(
                                mercuryBlendingGdmGetGas3TypeResponse = new MercuryBlendingGDMGetGas3TypeResponse(),
                                resp.Data.GetRange(4, resp.Data.Count() - 4), Results.InstrumentProtocolVersion, out exc);
                            return mercuryBlendingGdmGetGas3TypeResponse.GasType;
                        }
                        return MercurySourceTwoGasType.None;
                    }
                case BlendingChannelSelectionEnum.Channel4:
                    {
                        MercuryBlendingGDMGetGas4TypeResponse mercuryBlendingGdmGetGas4TypeResponse;
                        MercuryGetRecord resp =
                            (recs).FirstOrDefault(x => x.Substatus == 50360324u);
                        if (resp != null)
                        {
                            InstrumentItemBase.FromBinary(
                                mercuryBlendingGdmGetGas4TypeResponse = new MercuryBlendingGDMGetGas4TypeResponse(),
                                resp.Data.GetRange(4, resp.Data.Count() - 4), Results.InstrumentProtocolVersion, out exc);
                            return mercuryBlendingGdmGetGas4TypeResponse.GasType;
                        }
                        return MercurySourceTwoGasType.None;
                    }
                // Any other channel value yields None without looking at records.
                default:
                    return MercurySourceTwoGasType.None;
            }
        }


        /// <summary>
        /// Hook for derived classes, called once for each scalar change in an event batch; the base
        /// does nothing.
        /// </summary>
        protected virtual void ScalarChanged(Guid scalarId)
        {
        }

        /// <summary>
        /// Walks the whole batch, skipping null entries; each entry is tested for both
        /// running-state and scalar-change types.
        /// </summary>
        private void OnChanged(object sender, MultipleEventArgs multipleEventArgs)
        {
            for (int x = 0; x < multipleEventArgs.Count; x++)
            {
                if (multipleEventArgs[x] != null)
                {
                    if (multipleEventArgs[x] is ResultsDocRunningStateChangedEventArgs)
                    {
                        // A running-state change affects both NotRunning and IsEditable, so both
                        // are raised.
                        OnPropertyChanged("NotRunning");
                        OnPropertyChanged("IsEditable");
                    }

                    if (multipleEventArgs[x] is ScalarChangedEventArgs)
                    {
                        ScalarChangedEventArgs scalarChangedEventArgs =
                            multipleEventArgs[x] as ScalarChangedEventArgs;
                        if (scalarChangedEventArgs != null)
                        {
                            ScalarChanged(scalarChangedEventArgs.ScalarId);
                        }
                    }
                }
            }
        }

        #region CopyCommands

        /// <summary>
        /// Builds sample text then segment text, each followed by a line break, and places the
        /// result on the clipboard as one string.
        /// </summary>
        private void OnSampleSegmentCopy(object args)
        {
            StringBuilder sb = new StringBuilder();
            var printHelper = GetPrintHelper(Doc);
            sb.AppendLine(printHelper.GetSampleText());
            sb.AppendLine(RetrieveSegmentText());
            Clipboard.SetText(sb.ToString());
        }

        /// <summary>
        /// Derived classes choose the helper that renders the sample text for the given document.
        /// </summary>
        protected abstract IPrintSampleText GetPrintHelper(IAppDoc doc);

        private void OnSampleCopy(object args)
        {
            Clipboard.SetText(GetPrintHelper(Doc).GetSampleText());
        }

        private void OnSegmentsCopy(object args)
        {
            Clipboard.SetText(RetrieveSegmentText());
        }


        /// <summary>
        /// Numbers segments from 1 with a tab before each segment's AsString; with two segments the
        /// text is "1.\t" plus the first and "2.\t" plus the second, one per line, and with none it
        /// is an empty string.
        /// </summary>
        protected virtual string RetrieveSegmentText()
        {
            StringBuilder sb = new StringBuilder();
            if (_currentSegmentCollection != null && _currentSegmentCollection.Count > 0)
            {
                for (int i = 0; i < CurrentSegmentCollection.Count; i++)
                {
                    sb.AppendLine(string.Format("{0}.\t{1}", i + 1, _currentSegmentCollection[i].AsString));
                }
            }

            return sb.ToString();
        }

        #endregion


        #region Notify
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a listener removed between the null check
            // and the call does not cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion Notify

        /// <summary>
        /// Undoes the constructor's subscriptions, then releases the test.
        /// </summary>
        public virtual void Dispose()
        {
            if (((IAppDocEx)Doc).Events.OnChanged != null) ((IAppDocEx)Doc).Events.OnChanged -= OnChanged;
            // Results is checked because Doc may no longer resolve to a results file here.
            if (Results != null && Results.ScalarPool.Events.OnChanged != null)
                Results.ScalarPool.Events.OnChanged -= OnChanged;
            MainApp.App.Guardian.CurrentUser.SettingChanged -= CurrentUser_SettingChanged;
            // Going through the setter disposes the current test unless the results file still
            // holds it, and raises a Test change.
            Test = null;
        }
    }
}
