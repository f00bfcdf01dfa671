using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using CalroVex;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.Settings;
using CalroVex.InstrumentMercuryTypesTma;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.StageMotorCal;
using CalroVex.InstrumentTriosTma;
using CalroVex.InstrumentTriosTmaRH;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI.ResultFiles;
using CalroVex.Mercury.TmaUI;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.Utils;

namespace CalroVex.Mercury.TmaUI.ResultsFile
{
    public class TmaResultsExperimentViewModel : ExperimentBaseViewModel, INotifyPropertyChanged
    {
        #region ~Constants
        public Dictionary<DimensionChangeOffsetEnum, string> DimensionChangeOffsetSelections { get; } = new Dictionary<DimensionChangeOffsetEnum, string>() {
                                                                                                                                                         { DimensionChangeOffsetEnum.None, ThermalResources.Properties.Resources.None },
                                                                                                                                                         { DimensionChangeOffsetEnum.SizeAt25, ThermalResources.Properties.Resources.SizeAt25C },
                                                                                                                                                         {DimensionChangeOffsetEnum.Zero, ThermalResources.Properties.Resources.Zero }
                                                                                                                                                     };
        #endregion
        
        #region ~Constructors

        public TmaResultsExperimentViewModel(CalroVex.Utils.IAppDoc doc) :
            base(doc)
        {
            var desc = Results.Records.OfType<MercuryGetRecord>().Select(item => item).ToList();
            MercuryGetRecord rec = null;
            rec = desc.FirstOrDefault(x => x.Substatus == 0x0600_0001);
            if (rec == null)
            {
                MainAppNotify.NotifyNoDialogDebug("Procedure Get is missing in the data file in TmaResultsExperimentViewModel", null);
            }
            else
            {
                TMACmdGetProcedureAction procGet = new TMACmdGetProcedureAction();
                try
                {
                    InstrumentItemBase.FromBinary(procGet, rec.Data.GetRange(4, rec.Data.Count() - 4), Results.InstrumentProtocolVersion, out var ex);
                }
                catch
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize single sample procedure from get record in TmaResultsExperimentViewModel", null);
                }


                TMASetupSectionData setupSection = procGet.SetupSection as TMASetupSectionData;
                if (setupSection != null)
                {
                    _procedureSetupSection = setupSection;
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Procedure Get setup section returned null for single sample in TmaResultsExperimentViewModel", null);
                }

            }

            // Set Whether the user had changed the length
            if (UserInitialLengthScalar != 0)
            {
                LengthUpdated = true;
            }

            // Initialized User Probe type from data file
            ProbeTypeEnum type = ProbeTypeEnum.Tension; // Film/Tension probe is mandatory for HD25 so using that as default
            TmaCmdGetProbeTypeResponse response = new TmaCmdGetProbeTypeResponse();
            rec = desc.FirstOrDefault(x => x.Substatus == 0x0600_200D);
            if (rec != null)
            {
                InstrumentItemBase.FromBinary(response, rec.Data.GetRange(4, rec.Data.Count() - 4), Results.InstrumentProtocolVersion, out var ex); 
                type = response.ProbeType;
            }
            ProbeType = type;

            // Initialize the user look 0ffset to default
            if (!Results.ScalarPool.ContainsScalar(ThermalCommon.ThermalScalarIds.DimensionChangeOffset))
            {
                DimensionChangeOffsetEnum selectedOffset = (DimensionChangeOffsetEnum)MainApp.App.Prefs.GetUserSetting("DimensionChangeOffset", (int)DimensionChangeOffsetEnum.None);
                (Results.ScalarPool.MainBucket[ThermalCommon.ThermalScalarIds.DimensionChangeOffset] as SuperValue).SetValue((int)selectedOffset);
                (Results.ScalarPool.MainBucket[ThermalCommon.ThermalScalarIds.UserDimensionChangeOffset] as SuperValue).SetValue((int)selectedOffset);
                OnPropertyChanged(nameof(SelectedDimensionChangeOffset));
            }

            ProcedureParamTypesWithLocalized = new Dictionary<ProcedureParameterTypeEnum, string>
                                               {
                                                   { ProcedureParameterTypeEnum.None, ThermalResources.Properties.Resources.None },
                                                   { ProcedureParameterTypeEnum.Force, ThermalResources.Properties.Resources.Force },
                                                   { ProcedureParameterTypeEnum.Strain, ThermalResources.Properties.Resources.Strain },
                                                   { ProcedureParameterTypeEnum.Stress, ThermalResources.Properties.Resources.Stress }
                                               };

            ExtractAndSendShuttleCal = new StrongDelegateCommand<object>(OnExtractShuttle);
            UpdateSizes();
        }
        #endregion
        private void UpdateSizes()
        {
            if (double.IsNaN(_originalSize1))
            {
                if (Results.ScalarPool.ContainsScalar(ThermalScalarIds.SampleSize1mm))
                {
                    _originalSize1 = (Results.ScalarPool.MainBucket[ThermalScalarIds.SampleSize1mm] as SuperValue).GetDouble();
                }
                else if (Results.Records.OfType<MercuryGetRecord>().Any(x => x.Substatus == 0x0600_0001))
                {
                    var setupSection = new TMACmdGetProcedureAction();
                    var records = Results.Records.OfType<MercuryGetRecord>().Select(item => item);
                    var singleRec = records.FirstOrDefault(x => x.Substatus == 0x0600_0001);
                    InstrumentItemBase.FromBinary(setupSection, singleRec.Data.GetRange(4, singleRec.Data.Count() - 4), 0, out var ex);

                    if (ex == null)
                    {
                        TMASetupSectionData tmaSetupSection = setupSection.SetupSection as TMASetupSectionData;
                        _originalSize1 = tmaSetupSection.SampleSizeParam1;
                        _originalSize2 = tmaSetupSection.SampleSizeParam2;
                        _originalSize3 = tmaSetupSection.SampleSizeParam3;

                        (Results.ScalarPool.MainBucket[ThermalScalarIds.SampleSize1mm] as SuperValue).SetValue(_originalSize1);
                        (Results.ScalarPool.MainBucket[ThermalScalarIds.SampleSize2mm] as SuperValue).SetValue(_originalSize2);
                        (Results.ScalarPool.MainBucket[ThermalScalarIds.SampleSize3mm] as SuperValue).SetValue(_originalSize3);
                        
                    }
                    else
                    {
                        MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Procedure message from data file get records.Cannot initialize dimensions for signal calculation " +
                                            "inside results matrix calculator", null);
                    }
                }



            }
            if (double.IsNaN(_originalSize2))
            {
                if (Results.ScalarPool.ContainsScalar(ThermalScalarIds.SampleSize2mm))
                {
                    _originalSize2 = (Results.ScalarPool.MainBucket[ThermalScalarIds.SampleSize2mm] as SuperValue).GetDouble();
                }
                else if (Results.Records.OfType<MercuryGetRecord>().Any(x => x.Substatus == 0x0600_0001))
                {
                    var setupSection = new TMACmdGetProcedureAction();
                    var records = Results.Records.OfType<MercuryGetRecord>().Select(item => item);
                    var singleRec = records.FirstOrDefault(x => x.Substatus == 0x0600_0001);
                    InstrumentItemBase.FromBinary(setupSection, singleRec.Data.GetRange(4, singleRec.Data.Count() - 4), 0, out var ex);

                    if (ex == null)
                    {
                        TMASetupSectionData tmaSetupSection = setupSection.SetupSection as TMASetupSectionData;
                        _originalSize2 = tmaSetupSection.SampleSizeParam2;

                        (Results.ScalarPool.MainBucket[ThermalScalarIds.SampleSize2mm] as SuperValue).SetValue(_originalSize2);
                        
                    }
                    else
                    {
                        MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Procedure message from data file get records.Cannot initialize dimensions for signal calculation " +
                                            "inside results matrix calculator", null);
                    }
                }



            }
            if (double.IsNaN(_originalSize3))
            {
                if (Results.ScalarPool.ContainsScalar(ThermalScalarIds.SampleSize3mm))
                {
                    _originalSize3 = (Results.ScalarPool.MainBucket[ThermalScalarIds.SampleSize3mm] as SuperValue).GetDouble();
                }
                else if (Results.Records.OfType<MercuryGetRecord>().Any(x => x.Substatus == 0x0600_0001))
                {
                    var setupSection = new TMACmdGetProcedureAction();
                    var records = Results.Records.OfType<MercuryGetRecord>().Select(item => item);
                    var singleRec = records.FirstOrDefault(x => x.Substatus == 0x0600_0001);
                    InstrumentItemBase.FromBinary(setupSection, singleRec.Data.GetRange(4, singleRec.Data.Count() - 4), 0, out var ex);

                    if (ex == null)
                    {
                        TMASetupSectionData tmaSetupSection = setupSection.SetupSection as TMASetupSectionData;
                        _originalSize3 = tmaSetupSection.SampleSizeParam3;

                        (Results.ScalarPool.MainBucket[ThermalScalarIds.SampleSize3mm] as SuperValue).SetValue(_originalSize3);

                    }
                    else
                    {
                        MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Procedure message from data file get records.Cannot initialize dimensions for signal calculation " +
                                            "inside results matrix calculator", null);
                    }
                }



            }

            if (!Results.ScalarPool.ContainsScalar(ThermalScalarIds.UserSampleSize1mm))
            {
                (Results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize1mm] as SuperValue).SetValue(_originalSize1);
            }
            if (!Results.ScalarPool.ContainsScalar(ThermalScalarIds.UserSampleSize2mm))
            {
                (Results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize2mm] as SuperValue).SetValue(_originalSize2);
            }
            if (!Results.ScalarPool.ContainsScalar(ThermalScalarIds.UserSampleSize3mm))
            {
                (Results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize3mm] as SuperValue).SetValue(_originalSize3);
            }


            UserSize1 = new ValidatableScalarProperty(Results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize1mm], 0, 100000, 3);
            UserSize2 = new ValidatableScalarProperty(Results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize2mm], 0, 100000, 3);
            UserSize3 = new ValidatableScalarProperty(Results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize3mm], 0, 100000, 3);
           
        }

        protected override void ScalarChanged(Guid scalar)
        {
            if (this.ignoreScalarChanges)
            {
                return;
            }
            if (scalar == ThermalScalarIds.UserInitialLengthMeters)
            {
                OnPropertyChanged(nameof(UserInitialLengthScalar));
            }
            if (scalar == ThermalScalarIds.InstrumentCTEConstant)
            {
                OnPropertyChanged(nameof(UserCteScalar));
            }
            if (scalar == ThermalScalarIds.UserDimensionChangeOffset)
            {
                OnPropertyChanged(nameof(SelectedDimensionChangeOffset));
            }
            if (scalar == ThermalScalarIds.UserSampleSize1mm || scalar == ThermalScalarIds.UserSampleSize2mm || scalar == ThermalScalarIds.UserSampleSize3mm)
            {
                OnPropertyChanged(nameof(ScalarsAreOriginal));
            }
            if (scalar == ThermalScalarIds.DimensionAt25C)
            {
                OnPropertyChanged(nameof(HasInitialLengthAt25C));
            }

        }

        #region ~Properties
        /// <summary>
        /// Whether we have already updated the length for the user
        /// </summary>
        public bool LengthUpdated
        {
            get
            {
                return _lengthUpdated;
            }
            set
            {
                _lengthUpdated = value;
                OnPropertyChanged(nameof(LengthUpdated));
            }
        }

        public override List<KeyValuePair<MercuryTestMode, string>> TestModeList => TmaTestModes.AllTestModeList;

        public Dictionary<ProcedureParameterTypeEnum, string> ProcedureParamTypesWithLocalized
        {
            get
            {
                return _procedureParamTypesWithLocalized;
            }
            set
            {
                _procedureParamTypesWithLocalized = value;
                OnPropertyChanged(nameof(ProcedureParamTypesWithLocalized));
            }
        }

        public override bool ScalarsAreOriginal
        {
            get
            {
                if (double.IsNaN(_initialWeightMeters))
                {
                    if (Results.ScalarPool.ContainsScalar(ThermalScalarIds.InstrumentInitialLengthMeters))
                    {
                        _initialWeightMeters = (Results.ScalarPool.MainBucket[ThermalScalarIds.InstrumentInitialLengthMeters] as SuperValue).GetDouble();
                    }
                    else
                    {
                        var cmdData = new TMACmdGetInitialLengthResponse();
                        var records = Results.Records.OfType<MercuryGetRecord>().Select(item => item);

                        MercuryGetRecord rec = records.FirstOrDefault(x => x.Substatus == 0x0600_2014);
                        if (rec != null)
                        {
                            if (InstrumentItemBase.FromBinary(cmdData, rec.Data.GetRange(4, rec.Data.Count() - 4), Results.InstrumentProtocolVersion, out var ex))
                            {
                                _initialWeightMeters = (double)cmdData.InitalLengthMicroMeter / 1000000;
                            }
                        }
                    }
                }
                if (double.IsNaN(_originalCteConstant))
                {
                    if (Results.ScalarPool.ContainsScalar(ThermalScalarIds.InstrumentCTEConstant))
                    {
                        _originalCteConstant = (Results.ScalarPool[ThermalScalarIds.InstrumentCTEConstant] as SuperValue).GetDouble();
                    }
                    else
                    {
                        TmaCmdGetCTECalConstantResponse cmdData = new TmaCmdGetCTECalConstantResponse();
                        var records = Results.Records.OfType<MercuryGetRecord>().Select(item => item);

                        MercuryGetRecord rec = records.FirstOrDefault(x => x.Substatus == 0x0600_201D);
                        if (rec != null)
                        {
                            var result = InstrumentItemBase.FromBinary(cmdData, rec.Data.GetRange(4, rec.Data.Count() - 4), Results.InstrumentProtocolVersion, out var ex);

                            if (result == true)
                            {
                                _originalCteConstant = cmdData.CTEConstant;
                                if (_originalCteConstant == 0)
                                {
                                    _originalCteConstant = 1;
                                }
                                (Results.ScalarPool[ThermalScalarIds.InstrumentCTEConstant] as SuperValue).SetValue(_originalCteConstant);
                                (Results.ScalarPool[ThermalScalarIds.UserCteConstant] as SuperValue).SetValue(_originalCteConstant);
                                OnPropertyChanged(nameof(UserCteScalar));
                            }
                            else
                            {
                                _originalCteConstant = 1;
                                (Results.ScalarPool[ThermalScalarIds.InstrumentCTEConstant] as SuperValue).SetValue(1);
                                (Results.ScalarPool[ThermalScalarIds.UserCteConstant] as SuperValue).SetValue(1);
                                OnPropertyChanged(nameof(UserCteScalar));
                            }
                        }
                        else
                        {
                            _originalCteConstant = 1;
                            (Results.ScalarPool[ThermalScalarIds.InstrumentCTEConstant] as SuperValue).SetValue(1);
                            (Results.ScalarPool[ThermalScalarIds.UserCteConstant] as SuperValue).SetValue(1);
                            OnPropertyChanged(nameof(UserCteScalar));
                        }
                    }
                }

                return base.ScalarsAreOriginal
                    && Math.Abs(UserInitialLengthScalar/1000.0 - (double)_initialWeightMeters) < 0.000000001
                    && Math.Abs(UserCteScalar - (double)_originalCteConstant) < 0.000000001
                    && (Results.ScalarPool.MainBucket[ThermalScalarIds.UserDimensionChangeOffset] as SuperValue).GetInt() == (Results.ScalarPool.MainBucket[ThermalScalarIds.DimensionChangeOffset] as SuperValue).GetInt()
                    && _originalSize1 == UserSize1.DoubleValue
                    && _originalSize2 == UserSize2.DoubleValue
                    && _originalSize3 == UserSize3.DoubleValue;

            }
        }


        public override void OnResetSample(object o)
        {
            this.ignoreScalarChanges = true;
            base.OnResetSample(null);
            this.UserInitialLengthScalar = this._initialWeightMeters * 1000;
            this.UserCteScalar = this._originalCteConstant;
            this.SelectedDimensionChangeOffset = (DimensionChangeOffsetEnum)(Results.ScalarPool.MainBucket[ThermalScalarIds.DimensionChangeOffset] as SuperValue).GetInt();
            
            (Results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize1mm] as SuperValue).SetValue(_originalSize1);
            (Results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize2mm] as SuperValue).SetValue(_originalSize2);
            (Results.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize3mm] as SuperValue).SetValue(_originalSize3);

            this.ignoreScalarChanges = false;
            OnPropertyChanged(nameof(ScalarsAreOriginal));
        }


        public double UserInitialLengthScalar
        {
            get
            {
                return (Results.ScalarPool.MainBucket[ThermalScalarIds.UserInitialLengthMeters] as SuperValue).GetDouble() * 1000.0;
            }
            set
            {
                (Results.ScalarPool.MainBucket[ThermalScalarIds.UserInitialLengthMeters] as SuperValue).SetValue(value/1000);
                MainAppNotify.NotifyNoDialogDebug("Changing user Size to: " + value.ToString() + " mm", null);
                
                OnPropertyChanged(nameof(UserInitialLengthScalar));
                OnPropertyChanged(nameof(ScalarsAreOriginal));
            }
        }
        public ValidatableScalarProperty UserSize1
        {
            get;
            set;
        }
        public ValidatableScalarProperty UserSize2
        {
            get;
            set;
        }
        public ValidatableScalarProperty UserSize3
        {
            get;
            set;
        }

        public double UserCteScalar
        {
            get
            {
                return (Results.ScalarPool.MainBucket[ThermalScalarIds.UserCteConstant] as SuperValue).GetDouble();
            }
            set
            {
                (Results.ScalarPool.MainBucket[ThermalScalarIds.UserCteConstant] as SuperValue).SetValue(value); ;
                MainAppNotify.NotifyNoDialogDebug("Changing user Cte Constant to: " + value.ToString(), null);

                OnPropertyChanged(nameof(UserCteScalar));
                OnPropertyChanged(nameof(ScalarsAreOriginal));
            }
        }

        protected override CalroVex.Mercury.General.IPrintSampleText GetPrintHelper(CalroVex.Utils.IAppDoc doc)
        {
            return new CalroVex.InstrumentTriosTma.TmaPrintHelper(doc);
        }

        /// <summary>
        /// Probe type of the instrument used while saving the data file
        /// </summary>
        public ProbeTypeEnum ProbeType
        {
            get
            {
                return _probeType;
            }
            set
            {
                _probeType = value;
                OnPropertyChanged(nameof(ProbeType));
            }
        }


        public ICommand ExtractAndSendShuttleCal
        {
            get;
            set;
        }
        private void OnExtractShuttle(object obj)
        {
            MainAppNotify.NotifyNoDialogDebug("Button Press: Extract and Apply Shuttle cal from experiment view ", null);

#if DEBUG
#else
            if ((int)MainApp.App.UserLevel > 2)
            {
                return;
            }
#endif
            TriosMercuryCommonInstrument instrument;
            if ((MainApp.App as IHasInstrument).Instrument.InstrumentType == InstrumentType.MercuryTmaRH)
            {
                instrument = (MainApp.App as IHasInstrument).Instrument as TriosTmaRHInstrument;
            }
            else
            {
                instrument = (MainApp.App as IHasInstrument).Instrument as TriosTmaInstrument;
            }
            if (instrument == null)
            {
                MainAppNotify.NotifyNoDialogDebug("Cannot apply shuttle cal from data file since not connected to a TMA instrument", null);
                TAMessageBox.Show("Cannot apply shuttle cal from data file since not connected to a TMA instrument", "Error Applying", System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            if (instrument.TheMercuryInstrument.IsConnected == false)
            {
                MainAppNotify.NotifyNoDialogDebug("Cannot apply shuttle cal from data file since not connected to an instrument", null);
                TAMessageBox.Show("Cannot apply shuttle cal from data file since not connected to an instrument", "Error Applying", System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            var setupSection = new TmaCmdGetStageMotorCalResponse();

            var records = Results.Records.OfType<MercuryGetRecord>().Select(item => item);
            MercuryGetRecord rec = records.FirstOrDefault(x => x.Substatus == 0x0600_2016);
            if (rec == null)
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get shuttle cal message from data file get records.  Cannot get shuttle cal from the data file", null);
                TAMessageBox.Show("Failed to find Get shuttle cal message from data file get records.  Cannot get shuttle cal from the data file", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            InstrumentItemBase.FromBinary(setupSection, rec.Data.GetRange(4, rec.Data.Count() - 4), 0, out var ex);

            if (ex != null)
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to deserialize shuttle cal message from data file get records.  Cannot get shuttle cal from the data file", null);
                TAMessageBox.Show("Failed to deserialize Get Procedure message from data file get records.  Cannot get shuttle cal from the data filen", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }



            DialogResult dresult = TAMessageBox.Show("Warning! Are you sure you want to replace the current shuttle cal with the one in this data file?", "", System.Windows.Forms.MessageBoxButtons.YesNo, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Tma_Container_TmaContainerUI_ModalDialogDefaultResultProvider>().Mercury_TmaUI_ResultsFile_TmaResultsExperimentViewModel_PromptReplaceShuttleCal(), MessageBoxIcon.Information);
            if (dresult != DialogResult.Yes)
            {
                MainAppNotify.NotifyNoDialogDebug("User cancelled applying a shuttle cal to the instrument from the data file", null);
                return;
            }

            MainAppNotify.NotifyNoDialogDebug("Applying Shuttle Cal from data file into the instrument", null);
            if (instrument.TheMercuryInstrument.FEP.SetCalibration(setupSection))
            {
                TAMessageBox.Show("Successfully applied shuttle motor calibration", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
            else
            {
                TAMessageBox.Show("Setting shuttle motor calibration failed, see logs for more information", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Selected Dimension Change offset to set it in client dll so that it can be used while saving the file or performing any processing
        /// </summary>
        public DimensionChangeOffsetEnum SelectedDimensionChangeOffset
        {
            get
            {
                return (DimensionChangeOffsetEnum)(Results.ScalarPool.MainBucket[ThermalScalarIds.UserDimensionChangeOffset] as SuperValue).GetInt();
            }
            set
            {
                (Results.ScalarPool.MainBucket[ThermalScalarIds.UserDimensionChangeOffset] as SuperValue).SetValue((int)value);
                OnPropertyChanged(nameof(SelectedDimensionChangeOffset));
                OnPropertyChanged(nameof(ScalarsAreOriginal));
            }
        }

        /// <summary>
        /// Whether the data file has LengthAt25C to display the selection  in UI appropriately
        /// </summary>
        public bool HasInitialLengthAt25C
        {
            get
            {
                bool returnValue = false;
                if (Results.ScalarPool.MainBucket.Contains(ThermalScalarIds.DimensionAt25C) == false)
                {
                    returnValue = false;
                }
                else if (double.IsNaN((Results.ScalarPool.MainBucket[ThermalScalarIds.DimensionAt25C] as SuperValue).GetDouble()))
                {
                    returnValue = false;
                }
                else
                {
                    returnValue = true;
                }
                return returnValue;
            }
        }


        #endregion

       

        #region ~Member Variables
        private readonly TMASetupSectionData _procedureSetupSection;
        private bool ignoreScalarChanges;
        private double _initialWeightMeters = double.NaN;
        private double _originalCteConstant = double.NaN;
        private bool _lengthUpdated;
        private Dictionary<ProcedureParameterTypeEnum, string> _procedureParamTypesWithLocalized;

        private double _originalSize1 = double.NaN;
        private double _originalSize2 = double.NaN;
        private double _originalSize3 = double.NaN;

        private ProbeTypeEnum _probeType = ProbeTypeEnum.Tension;
        #endregion

        public override void Dispose()
        {
            base.Dispose();
            UserSize1.Dispose();
            UserSize1 = null;
            UserSize2.Dispose();
            UserSize2 = null;
            UserSize3.Dispose();
            UserSize3 = null;

        }
    }
}
