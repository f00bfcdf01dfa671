/*
 * Extends the shared test model with SDT state: a reference pan number and the pan object behind
 * it, reference and sample mass calibration values, a second sample name and a
 * skip-weight-stabilization flag. It listens to the instrument's autosampler, Cortex and blending
 * gas module, and reacts by copying pans from the tray, refreshing the signal list or rebuilding
 * the resolved path. Many setters clear _updateProcedureGuid while nested changes run, then
 * restore it before a single RegenerateProcedureGuidIfAllowed call. The test converts to and from
 * the instrument's SDT setup section, writes its fields after the base fields in versioned binary
 * form, and adds or removes procedure segments when checkbox 2 changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.ThermalResources.Properties;
using MercuryPanType = CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanType;
using MercuryProcedureType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureType;
using MercuryStandardType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryStandardType;
using MercuryTestMode = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestMode;

namespace CalroVex.MercurySDTTestService
{
    /// <summary>
    /// SDT test model built on the shared Test base, exposed through ISdtTest.
    /// </summary>
    public sealed class SdtTest : Test, ISdtTest
    {
        #region ' Fields '

        /// <summary>
        /// Backing field for ReferencePanNumber. It is written directly, skipping the setter's pan
        /// handling, when a setup section is loaded without an autosampler and in CopyFrom.
        /// </summary>
        private int _referencePanNumber;
        /// <summary>
        /// Pan object owned by this test. Every replacement unsubscribes
        /// ReferencePanOnPropertyChanged from the old pan and disposes it first.
        /// </summary>
        private IThermalPan _referencePan;
        /// <summary>
        /// Owned like the reference pan: the old instance is disposed whenever a different one is
        /// assigned.
        /// </summary>
        private IValidatableProperty _referenceMassCal;
        private IValidatableProperty _sampleMassCal;

        #endregion

        #region ' Constructor '

        /// <summary>
        /// Version number written ahead of the SDT fields. FastReadData reads the two mass
        /// calibrations only from version 2 on, and the second sample name and reference pan type
        /// only from version 3 on.
        /// </summary>
        public const int SDTVersion = 3;

        public SdtTest(ITestService testService, Dispatcher dispatcher, IUnitsService unitsService, IMercuryInstrument instrumentService, IApplicationService applicationService, MercuryTestStatus status = MercuryTestStatus.Design)
            : base(testService, dispatcher, unitsService, instrumentService, applicationService, status)
        {
            // With the flag off, each setter called during construction can restore only a false
            // value. The one regeneration happens explicitly after the flag is switched back on.
            _updateProcedureGuid = false;

            // Going through the setter rather than the field also creates the first ReferencePan.
            // It is copied from the tray or built as a new pan numbered 0, depending on
            // autosampler availability and ReadOnly.
            ReferencePanNumber = 0;

            // create procedure and update properties
            if (instrumentService != null)
            {
                // Uses the current upper and lower limits to request a StandardCustom procedure
                // from the instrument, then loads this test's settings from it.
                var procedure = instrumentService.GetProcedureOfType(MercuryProcedureType.StandardCustom, this.UpperLimit, this.LowerLimit);

                this.FromInstrument(procedure, instrumentService);
            }

            // Both mass calibration values start from the same ValidatableProperty arguments. The
            // private setters dispose any instance they replace.
            this.ReferenceMassCal = new ValidatableProperty(0.0f,
                1000.0f, 0.0f, 4);
            this.SampleMassCal = new ValidatableProperty(0.0f,
                1000.0f, 0.0f, 4);

            // Read-only tests skip resolved-path building and validation during construction.
            if (!ReadOnly)
            {
                SetResolvedPath();
                ValidateTest();
            }

            _updateProcedureGuid = true;

            // The label passed in only identifies the caller of the regeneration.
            RegenerateProcedureGuidIfAllowed("Constructor");

            // The same three handlers are removed in Dispose, each only if its source object is
            // non-null at that point.
            if (instrumentService != null)
            {
                if (instrumentService.AutoSampler != null)
                {
                    instrumentService.AutoSampler.PropertyChanged += this.AutoSamplerOnPropertyChanged;
                }

                if (instrumentService.Cortex != null)
                {
                    instrumentService.Cortex.PropertyChanged += this.CortexOnPropertyChanged;
                }

                if (instrumentService.BlendingGdm != null)
                {
                    instrumentService.BlendingGdm.PropertyChanged += BlendingGdmOnPropertyChanged;
                }
            }
        }

        /// <summary>
        /// When the blending gas module goes on- or offline, only the signal list is refreshed.
        /// Checkbox2ProcedureHandling also reads IsOnline when deciding whether to add a gas-switch
        /// segment.
        /// </summary>
        private void BlendingGdmOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "IsOnline")
            {
                // isolate this method, as it is called at the same time as cortex OnPropertyChanged
                RefreshSignalList();
            }
        }

        /// <summary>
        /// Queued tests keep their procedure id. The Cortex and reference-pan handlers consult this
        /// and skip regeneration for QueuedForValidation and QueuedForExecution, while the other
        /// setters do not.
        /// </summary>
        private bool ShouldKeepProcedureIdStableForQueuedExperiment()
        {
            switch (Status)
            {
                case MercuryTestStatus.QueuedForValidation:
                case MercuryTestStatus.QueuedForExecution:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The Cortex sampling mode feeds TryGetSdtSamplingMode. Resolved name tokens,
        /// ShortDescription, CanRunTestType and the SelectedPanType setter all depend on it, so a
        /// mode change refreshes the signal list, the test type list and the resolved path.
        /// </summary>
        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "SamplingMode")
            {
                // The flag is held off while the refresh runs and restored afterwards.
                // Regeneration then runs once, and only if the test is not queued.
                bool oldUpdateIdValue = _updateProcedureGuid;
                _updateProcedureGuid = false;

                RefreshSignalList();
                this.RaisePropertyChanged("TestTypeList");
                SetResolvedPath();

                _updateProcedureGuid = oldUpdateIdValue;
                if (!this.ShouldKeepProcedureIdStableForQueuedExperiment())
                {
                    RegenerateProcedureGuidIfAllowed("Cortex Sample Mode");
                }
            }
        }

        /// <summary>
        /// When the autosampler becomes available on an editable test, both pans are replaced with
        /// copies taken from the tray.
        /// </summary>
        private void AutoSamplerOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "IsAvailable")
            {
                if (InstrumentService != null && InstrumentService.AutoSampler != null && InstrumentService.AutoSampler.IsAvailable && !ReadOnly)
                {
                    var testService = this.TestService;

                    // The tray entry is looked up at pan number plus one. The result of Clone is
                    // assigned so this test owns an object it can later dispose through the
                    // ReferencePan setter.
                    this.ReferencePan = (IThermalPan)testService.Tray[this.ReferencePanNumber + 1].Clone();
                    // The sample pan is replaced only when its number lies between 0 and
                    // Tray.Count, both inclusive.
                    if (this.SamplePanNumber >= 0 && this.SamplePanNumber <= testService.Tray.Count)
                    {
                        this.SamplePan = (IThermalPan)testService.Tray[this.SamplePanNumber + 1].Clone();
                    }
                }
            }
        }

        #endregion

        #region ' Public Properties '

		// parameters for SDT
	    [SampleRefPanValidator(minPanField: "MinPanNumber", maxPanField: "MaxPanNumber", refPanNumber: "ReferencePanNumber")]
		public int ReferencePanNumber
		{
			get
			{
				return _referencePanNumber;
			}

			// The flag is held off so that the nested ReferencePan setter does not regenerate.
			// Regeneration happens once at the end with the caller's original flag value.
			set
			{
				bool oldUpdateIdValue = _updateProcedureGuid;
				_updateProcedureGuid = false;

                SetProperty(ref _referencePanNumber, value);
				// ShortDescription shows pan numbers, so it changes with this value.
				RaisePropertyChanged("ShortDescription");

				// There are three outcomes. An editable test with an autosampler copies both pans
				// from the tray. An editable test without one gets a new open aluminum pan at the
				// lower sensor. A read-only test gets a pan of type None. The last two use the new
				// value as the pan number.
				if (!ReadOnly)
				{
				    if (InstrumentService.AutoSampler.IsAvailable)
				    {
				        UpdatePansToTrayReference();
				    }
				    else
				        ReferencePan = new ThermalPan(value, MercuryPanTypesEnum.AluminumOpen, MercurySensorLocation.Lower, 0.0, 0.0);
				}
				else
                    ReferencePan = new ThermalPan(value, MercuryPanTypesEnum.None, MercurySensorLocation.Lower, 0.0, 0.0);


			    // Runs the SampleRefPanValidator declared on this property with the new value.
			    ValidateProperty("ReferencePanNumber");
				_updateProcedureGuid = oldUpdateIdValue;
                RegenerateProcedureGuidIfAllowed("ReferencePanNumber");
			}
		}

        public IThermalPan ReferencePan
        {
            get
            {
                return _referencePan;
            }

            // The old pan is unsubscribed and disposed before the new one is stored, so a pan
            // passed in here must not still be in use elsewhere. Assigning null, as Dispose does,
            // clears the pan without validating or rebuilding the resolved path.
            private set
            {
                bool oldUpdateIdValue = _updateProcedureGuid;
                _updateProcedureGuid = false;
                if (_referencePan != null)
                {
                    _referencePan.PropertyChanged -= this.ReferencePanOnPropertyChanged;
                    _referencePan.Dispose();
                    _referencePan = null;
                }

                _referencePan = value;

                // Only a non-null pan is subscribed to for change tracking and triggers test
                // validation.
                if (_referencePan != null)
                {
                    _referencePan.PropertyChanged += this.ReferencePanOnPropertyChanged;
                    this.ValidateTest();
                }
                RaisePropertyChanged("ReferencePan");


                // The resolved path is rebuilt only for a non-null pan.
                if (_referencePan != null)
                {
                    SetResolvedPath();
                }

                //update manually because resolved path depends on the pancontroller.pantype and not
                //reference or sample pan object pantypes.
                RaisePropertyChanged("SelectedPanType");
				// The flag is restored after all notifications, so only the final call below can
				// regenerate the id.
				_updateProcedureGuid = oldUpdateIdValue;
                RegenerateProcedureGuidIfAllowed("ReferencePan");
            }
        }

        public IValidatableProperty ReferenceMassCal
        {
            get
            {
                return _referenceMassCal;
            }
            // Assigning the same instance does nothing. Any other assignment, including null from
            // Dispose, disposes the current instance first.
            private set
            {
                if (_referenceMassCal == value)
                    return;
                if (_referenceMassCal != null)
                {
                    _referenceMassCal.Dispose();
                    _referenceMassCal = null;
                }

                _referenceMassCal = value;
                RaisePropertyChanged("ReferenceMassCal");
			    RegenerateProcedureGuidIfAllowed("ReferenceMassCal");
            }
        }


        public IValidatableProperty SampleMassCal
        {
            get
            {
                return _sampleMassCal;
			}
            // Same rules as ReferenceMassCal: the same instance is ignored, and a replaced
            // instance is disposed.
            private set
            {
                if (_sampleMassCal == value)
					return;
                if (_sampleMassCal != null)
                {
                    _sampleMassCal.Dispose();
                    _sampleMassCal = null;
                }

                _sampleMassCal = value;
                RaisePropertyChanged("SampleMassCal");
			    RegenerateProcedureGuidIfAllowed("SampleMassCal");
            }
        }

        /// <summary>
        /// Name of the second sample. It is used only by GetResolvedSampleNameForToken when the
        /// Cortex is in SampleA/SampleB mode. It starts empty and is saved from file version 3 on.
        /// </summary>
        private string _sampleBName = "";
        public string SampleBName
        {
            get
            {
                return _sampleBName;
            }
            set
            {
                // An unchanged value returns early, so no path rebuild and no id regeneration
                // happen.
                if (_sampleBName == value)
                {
                    return;
                }
                _sampleBName = value;
                bool oldUpdateIdValue = _updateProcedureGuid;

                _updateProcedureGuid = false;
                // The resolved path includes the sample name token, which depends on this name in
                // dual-sample mode.
                SetResolvedPath();

                RaisePropertyChanged("SampleBName");
                _updateProcedureGuid = oldUpdateIdValue;
                RegenerateProcedureGuidIfAllowed("SampleBName");
            }
        }

        /// <summary>
        /// Only SampleA/SampleB mode changes the token. Example: SampleName "A1" with SampleBName
        /// "B2" gives "A1-B2". An empty SampleName gives "B2", and an empty SampleBName gives "A1".
        /// Outside that mode, or with no SDT Cortex, the result is SampleName or an empty string.
        /// </summary>
        protected override string GetResolvedSampleNameForToken(string token)
        {
            string resolvedToken = SampleName ?? string.Empty;

            SampleModeEnum samplingMode;
            if (TryGetSdtSamplingMode(out samplingMode) && samplingMode == SampleModeEnum.SampleASampleBSampling)
            {
                // in this case, sample name is "SAMPLETFNAME-SAMPLEBTFNAME 

                if (!String.IsNullOrEmpty(SampleBName))
                {
                    if (!String.IsNullOrEmpty(SampleName))
                    {
                        resolvedToken += "-" + SampleBName;
                    }
                    else
                    {
                        resolvedToken = SampleBName;
                    }
                }
            }

            return resolvedToken ?? string.Empty;
        }

        /// <summary>
        /// In dual-sample mode with a reference pan, the token becomes the base pan type name, a
        /// hyphen, and the reference pan's type name. Otherwise the base token is used unchanged.
        /// </summary>
        protected override string GetResolvedPanTypeNameForToken()
        {
            SampleModeEnum sdtSampleModeEnum;
            if (TryGetSdtSamplingMode(out sdtSampleModeEnum) && sdtSampleModeEnum == SampleModeEnum.SampleASampleBSampling && ReferencePan != null)
            {
                // sampleA-refpan
                return $"{base.GetResolvedPanTypeNameForToken()}-{MercuryPanTypes.GetName(ReferencePan.PanType)}";
            }

            return base.GetResolvedPanTypeNameForToken();
        }

        #endregion

        #region ' Private Methods '

        /// <summary>
        /// Changes to UserStringPanType are ignored. Any other reference pan change raises
        /// ReferencePan, rebuilds the resolved path with the flag held off, regenerates the id
        /// unless the test is queued, and revalidates the test.
        /// </summary>
        private void ReferencePanOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != "UserStringPanType")
            {
                RaisePropertyChanged("ReferencePan");
                bool oldUpdateIdValue = _updateProcedureGuid;
                _updateProcedureGuid = false;
                SetResolvedPath();
                _updateProcedureGuid = oldUpdateIdValue;
                if (!this.ShouldKeepProcedureIdStableForQueuedExperiment())
                {
                    this.RegenerateProcedureGuidIfAllowed("SamplePan Property: " + propertyChangedEventArgs.PropertyName);
                }
                ValidateTest();
            }
        }

        #endregion

        #region ' IMercurySDTTest Properties '

        private bool _skipWeightStabilization;

        /// <summary>
        /// RegenerateProcedureGuidIfAllowed is called on every assignment, whatever the
        /// notification helper does with the value.
        /// </summary>
        public bool SkipWeightStabilization
        {
            get
            {
                return _skipWeightStabilization;
            }
            set
            {
                RaisePropertyChanged(value, ref _skipWeightStabilization, () => SkipWeightStabilization);
                RegenerateProcedureGuidIfAllowed("SkipWeightStabilization");
            }
        }

        #endregion
        #region ' Test Overrides '
        #region ' Properties'
        /// <summary>
        /// Every standard whose type is Temperature must be a MercuryTemperatureKCellStandard, or
        /// the cast throws InvalidCastException. A Curie standard forces CheckBox1 off.
        /// </summary>
        protected override void UpdateTestFromStandard()
        {
            // make sure checkbox is unchecked when using curie standards
            if (Standard != null && Standard.StandardType == MercuryStandardType.Temperature)
            {
                var tempStandard = (MercuryTemperatureKCellStandard)Standard;
                if (tempStandard.IsCurie)
                {
                    CheckBox1 = false;
                }
            }
        }

        /// <summary>
        /// After the base status is stored, moving to Executing, QueuedForExecution or
        /// QueuedForValidation copies both pans from the tray again when an autosampler is
        /// available. Other statuses leave the pans alone.
        /// </summary>
        public override MercuryTestStatus Status
        {
            get
            {
                return base.Status;
            }
            set
            {
                base.Status = value;
                //Update Sample and Reference pan position on a status change
                if (value == MercuryTestStatus.Executing || value == MercuryTestStatus.QueuedForExecution || value == MercuryTestStatus.QueuedForValidation)
                {
                    if (InstrumentService.AutoSampler.IsAvailable)
                    {
                        UpdatePansToTrayReference();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there is no sample pan or no instrument service. Otherwise it returns
        /// the instrument's entry whose PanType matches the sample pan.
        /// </summary>
        public override MercuryPanType SelectedPanType
        {
            get
            {
                if (SamplePan == null)
                    return null;

                if (InstrumentService == null)
                    return null;

                // When the sample pan's type is not in the instrument list, an ad-hoc entry is
                // built. It takes its enum and its name from the sample pan.
                if (InstrumentService.PanTypesList.All(x => x.PanType != SamplePan.PanType))
                    return new MercuryPanType(this.SamplePan.PanType,
                        MercuryPanTypes.GetName(this.SamplePan.PanType));

                return InstrumentService.PanTypesList.FirstOrDefault(x => x.PanType == SamplePan.PanType);
            }
            // A null value changes no pan but still raises the change, validates and regenerates.
            // In SampleA/SampleB mode the reference pan keeps its own type. Otherwise both pans
            // take the chosen type.
            set
            {
                if (value != null)
                {
                    bool oldUpdateIdValue = _updateProcedureGuid;
                    _updateProcedureGuid = false;

                    SampleModeEnum samplingMode;
                    if (!(TryGetSdtSamplingMode(out samplingMode) && samplingMode == SampleModeEnum.SampleASampleBSampling))
                    {
                        this.ReferencePan.PanType = value.PanType;
                    }

                    SamplePan.PanType = value.PanType;

                    // The flag is restored before the notification, so the final regeneration sees
                    // the caller's setting.
                    _updateProcedureGuid = oldUpdateIdValue;
                }
                this.RaisePropertyChanged("SelectedPanType");
                this.ValidateTest();
                RegenerateProcedureGuidIfAllowed("SelectedPanType");
            }
        }

        /// <summary>
        /// The validator here names no refPanNumber field, unlike the one on ReferencePanNumber.
        /// </summary>
        [SampleRefPanValidator(minPanField: "MinPanNumber", maxPanField: "MaxPanNumber")]
        public override int SamplePanNumber
        {
            set
            {
                bool oldUpdateIdValue = _updateProcedureGuid;
                _updateProcedureGuid = false;
                // _samplePanNumber belongs to the base class; this override only adds the SDT side
                // effects around the assignment.
                SetProperty(ref _samplePanNumber, value);
                this.RaisePropertyChanged("ShortDescription");

                // Editable tests with an autosampler copy both pans from the tray after a change.
                if (!ReadOnly && InstrumentService.AutoSampler.IsAvailable)
                {
                    UpdatePansToTrayReference();
                }

                // The ReferencePanNumber property, whose validator is given the refPanNumber
                // field, is revalidated because its outcome can depend on the new sample number.
                ValidateProperty("ReferencePanNumber");
                _updateProcedureGuid = oldUpdateIdValue;
                RegenerateProcedureGuidIfAllowed("SamplePanNumber");
            }

            get
            {
                return _samplePanNumber;
            }
        }
        #endregion
        #region ' Instrument Interaction '

        /// <summary>
        /// Copies the instrument's SDT setup section into this test and the UI procedure with id
        /// regeneration held off. The procedure id is then taken from the request, and a single
        /// regeneration follows.
        /// </summary>
        public override void LoadInstrumentProcedureSetupSectionIntoTest(IMercuryProcedure fromProcedureRequest,
            IProcedure toUiProcedure, IMercuryInstrument instrument)
        {
            bool oldUpdateIdValue = _updateProcedureGuid;
            _updateProcedureGuid = false;

            var presentPanTypes = instrument.PanTypesList;

            // re-populate procedure setup section tab
            var setup = fromProcedureRequest.SetupSection as SDTSetupSectionData;
            // When the setup section is not SDTSetupSectionData, pans and SDT settings are left
            // unchanged. Only the procedure id, validation and regeneration steps run.
            if (setup != null)
            {
                var panType = setup.MercuryPanType;

                // With an autosampler the pan numbers go through their setters, which copy pans
                // from the tray. The reference pan is set first because the SamplePanNumber setter
                // revalidates ReferencePanNumber.
                if (!ReadOnly && this.InstrumentService.AutoSampler.IsAvailable)
                {
                    this.ReferencePanNumber = (int)setup.ReferencePanNumberToLoad;

                    // set the sample pan number after the reference pan
                    this.SamplePanNumber = (int)setup.SamplePanNumberToLoad;
                }
                else
                {
                    // Without an autosampler, or for a read-only test, the numbers are stored
                    // through SetProperty, bypassing the setters. The existing pan objects are
                    // renumbered in place, and the sample pan takes the setup's pan type.
                    this.SetProperty(ref _referencePanNumber, (int)setup.ReferencePanNumberToLoad, "ReferencePanNumber");
                    this.SetProperty(ref _samplePanNumber, (int)setup.SamplePanNumberToLoad, "SamplePanNumber");

                    this.ReferencePan.PanNumber = this._referencePanNumber;
                    this.SamplePan.PanNumber = this._samplePanNumber;

                    this.SamplePan.PanType = setup.MercuryPanType;
                }

                this.RaisePropertyChanged("SelectedPanType");
            }


            if (setup != null)
            {
                // Air cooling and the cool-until temperature go to this test's Procedure, with the
                // temperature converted to display units. The end-of-run delay goes to the passed
                // UI procedure.
                this.SkipWeightStabilization = setup.SkipWeightStabilization;
                ((ISdtProcedure)this.Procedure).AirCoolEnable = setup.AirCoolEnable;
                ((ISdtProcedure)this.Procedure).CoolUntilTemperature.Value =
				this.UnitsService.ConvertToDisplay(id:this.TemperatureVariable,
                    value:setup.CoolUntilTemperature, returnTrailingZeroes:false);
                ((ISdtProcedure)toUiProcedure).EndOfTestDelay.DoubleValue = setup.EndOfRunDelay;
            }

            // When regeneration was enabled, the ProcedureId setter is used. Otherwise the backing
            // field is written directly, skipping whatever that setter does.
            if (oldUpdateIdValue)
            {
                this.ProcedureId = fromProcedureRequest.ProcedureGuid;
            }
            else
            {
                this._procedureId = fromProcedureRequest.ProcedureGuid;
            }

            ValidateTest();
            _updateProcedureGuid = oldUpdateIdValue;

            RegenerateProcedureGuidIfAllowed("LoadInstrumentProcedureIntoTestMethod");
        }

        /// <summary>
        /// Assigning each pan number to itself reruns its setter. This copies the pans from the
        /// tray again and revalidates both numbers.
        /// </summary>
        public override void UpdateTestToCurrentParameters()
        {
            base.UpdateTestToCurrentParameters();
            //force a reverification of pan locations during refresh of properties and method editor.

            if (!ReadOnly && InstrumentService.AutoSampler.IsAvailable)
            {
                ReferencePanNumber = ReferencePanNumber;
                SamplePanNumber = SamplePanNumber;
            }
        }

        /// <summary>
        /// Builds an SDT set-procedure command from this test's own state and Procedure. The setup
        /// section is filled only when it is an SDTSetupSectionData.
        /// </summary>
        public override IMercuryProcedure CreateInstrumentProcedureFromUiProcedure(IMercuryInstrument instrument, IProcedure fromUiProcedure, bool allowInstrumentValuesToOverrideProvidedValues)
        {
            var newCmd = new SDTCmdSetProcedureAction();
            var setupSection = newCmd.SetupSection as SDTSetupSectionData;

            if (setupSection != null)
            {
                // Pan numbers are cast to uint, so a negative number wraps around: -1 becomes
                // 4294967295.
                setupSection.ReferencePanNumberToLoad = (uint)ReferencePanNumber;
                setupSection.SamplePanNumberToLoad = (uint)SamplePanNumber;
                setupSection.MercuryPanType = this.SelectedPanType.PanType;
                setupSection.SkipWeightStabilization = SkipWeightStabilization;
                setupSection.AirCoolEnable = ((ISdtProcedure)this.Procedure).AirCoolEnable;
                // The end-of-run delay and cool-until temperature are converted from double to
                // float for the setup section.
                setupSection.EndOfRunDelay = Convert.ToSingle((this.Procedure as ISdtProcedure).EndOfTestDelay.DoubleValue);
                setupSection.CoolUntilTemperature =
                    Convert.ToSingle(((ISdtProcedure)this.Procedure).CoolUntilTemperature.DoubleValue);

                SampleModeEnum sampleMode;
                if (TryGetSdtSamplingMode(out sampleMode))
                {
                    // The Cortex sampling mode is sent as its numeric enum value.
                    setupSection.SampleMode = (uint)sampleMode;
                }
                else
                {
                    // when the test has never been loaded to the instrument,
                    // The GUI and the resolved path is set.
                    // However, if this test is sent, it will not have good defaults for
                    // the above parameters. This fallback state prevents sending NaN to the
                    // instrument, but it knows nothing about the actual user interface status
                    setupSection.SampleMode = (uint)SampleModeEnum.SingleSample;
                }
            }
            return newCmd;
        }

        #endregion

        /// <summary>
        /// Without an autosampler, any pan numbers pass. With no instrument service, the check
        /// fails. Otherwise both numbers must not exceed the tray location count, the reference
        /// number must be in the reference pan list, and a nonzero sample number must not be in it.
        /// Example: with 10 locations, reference 3 not listed fails the check.
        /// </summary>
        protected override bool PanNumbersValid()
        {
            // if no autosampler, then no pan locations, so valid
            if (InstrumentService != null && !InstrumentService.AutoSampler.IsAvailable)
                return true;

            if (InstrumentService == null)
            {
                return false;
            }

            bool isValid = (SamplePanNumber <= InstrumentService.AutoSampler.NumberTrayLocations) &&
                           (ReferencePanNumber <= InstrumentService.AutoSampler.NumberTrayLocations);

            if (InstrumentService.AutoSampler.IsAvailable)
            {
                if (!TestService.ReferencePans.Contains(ReferencePanNumber))
                {
                    isValid = false;
                }
            }

            // Sample pan number 0 skips the reference-list check.
            if (SamplePanNumber != 0)
            {
                if (TestService.ReferencePans.Contains(SamplePanNumber))
                {
                    isValid = false;
                }
            }

            // Only a failure writes IsValid and IsValidInfo. A success leaves them as they were.
            if (!isValid)
            {
                IsValid = false;
                this.IsValidInfo = Resources.PanNumbersInvalid;
            }

            return isValid;
        }

        #region ' Clone '

        /// <summary>
        /// Builds a new test with the same services, copies this one into it, then assigns a fresh
        /// Guid as its procedure id.
        /// </summary>
        public override object Clone()
        {
            // The clone starts as Design, copies every field, then gets a new
            // procedure id so it is never confused with the source test.
            var sdtTest = new SdtTest(TestService, _dispatcher, UnitsService, InstrumentService, ApplicationService)
            {
                Status = MercuryTestStatus.Design
            };

            sdtTest.CopyFrom(this);
            sdtTest.ProcedureId = Guid.NewGuid();
            return sdtTest;
        }
        /// <summary>
        /// The flag is held off for the whole copy. When the source is not an SdtTest, only the
        /// base copy is made. Otherwise SDT fields are written directly, with no change
        /// notifications for them, and owned objects are replaced by clones.
        /// </summary>
        public override void CopyFrom(object o)
        {
            // Turn off the Guid generation during the copy
            bool oldUpdateIdValue = _updateProcedureGuid;
            _updateProcedureGuid = false;
            base.CopyFrom(o);
            var sdtTest = o as SdtTest;
            CheckParameter.ForAsFailure(sdtTest, null);

            if (sdtTest != null)
            {
                _skipWeightStabilization = sdtTest.SkipWeightStabilization;

                // create a new reference pan 
                _referencePanNumber = sdtTest.ReferencePanNumber;
                // The current reference pan is released the same way the ReferencePan setter
                // releases it, then replaced by a clone of the source's pan and subscribed to.
                if (_referencePan != null)
                {
                    _referencePan.PropertyChanged -= this.ReferencePanOnPropertyChanged;
                    _referencePan.Dispose();
                    _referencePan = null;
                }
                _referencePan = ((IThermalPan)sdtTest.ReferencePan.Clone());
                _referencePan.PropertyChanged += this.ReferencePanOnPropertyChanged;

                if (_referenceMassCal != null)
                {
                    _referenceMassCal.Dispose();
                    _referenceMassCal = null;
                }
                // Each mass calibration is replaced by a clone of the source's value, after
                // disposing the one held.
                _referenceMassCal = sdtTest.ReferenceMassCal.Clone() as IValidatableProperty;

                if (_sampleMassCal != null)
                {
                    _sampleMassCal.Dispose();
                    _sampleMassCal = null;
                }
                _sampleMassCal = sdtTest.SampleMassCal.Clone() as IValidatableProperty;

                _sampleBName = sdtTest._sampleBName;

                // create a new procedure
                if (this.Procedure != null)
                {
                    // The current procedure is disposed before being replaced with a clone of the
                    // source procedure, which is cast to SdtProcedure.
                    this.Procedure.Dispose();
                }
                this.Procedure = (SdtProcedure)sdtTest.Procedure.Clone();

                this.TestTypeField(sdtTest.TestType); //we want to reset the elements to match the procedure
            }

            _updateProcedureGuid = oldUpdateIdValue;
        }

        #endregion
        #region ' File I/O '

        /// <summary>
        /// Procedures created for this test are SdtProcedure instances sharing the test's units,
        /// instrument and notification services.
        /// </summary>
        public override IProcedure CreateDerivedProcedure()
        {
            return new SdtProcedure(UnitsService, InstrumentService, this.TestService.NotificationService);
        }

        /// <summary>
        /// Tray pan changes other than SelectedForTare go to the base handler first. A changed
        /// lower-sensor pan matching the reference pan replaces the reference pan with a fresh tray
        /// copy. A changed upper-sensor pan matching the sample pan replaces the sample pan. Any
        /// match on an editable test revalidates the test and both pan numbers.
        /// </summary>
        protected override void pan_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedForTare")
                return;

            base.pan_PropertyChanged(sender, e);

            if (((IThermalPan)sender).SensorPosition == MercurySensorLocation.Lower)
            {
                if (this.ReferencePan != null && this.ReferencePan.PanNumber == ((IThermalPan)sender).PanNumber && !base.ReadOnly)
                {
                    this.ReferencePan = (IThermalPan)TestService.Tray[this.ReferencePanNumber + 1].Clone();
                    ValidateTest();
                    ValidateProperty("SamplePanNumber");
                    ValidateProperty("ReferencePanNumber");
                }
                if (this.SamplePan != null && this.SamplePan.PanNumber == ((IThermalPan)sender).PanNumber && !base.ReadOnly)
                {
                    ValidateTest();
                    ValidateProperty("SamplePanNumber");
                    ValidateProperty("ReferencePanNumber");
                }
            }

            // if the pan is a reference pan, update it
            // the sample pan auto-updates itself
            if (((IThermalPan)sender).SensorPosition == MercurySensorLocation.Upper)
            {
                if (this.ReferencePan != null && this.ReferencePan.PanNumber == ((IThermalPan)sender).PanNumber && !base.ReadOnly)
                {
                    ValidateTest();
                    ValidateProperty("SamplePanNumber");
                    ValidateProperty("ReferencePanNumber");
                }
                if (this.SamplePan != null && this.SamplePan.PanNumber == ((IThermalPan)sender).PanNumber && !base.ReadOnly)
                {
                    this.SamplePan = (IThermalPan)TestService.Tray[this.SamplePanNumber + 1].Clone();
                    ValidateTest();
                    ValidateProperty("SamplePanNumber");
                    ValidateProperty("ReferencePanNumber");
                }
            }
        }

        /// <summary>
        /// The passed test must implement ISdtTest, or the cast throws after the base load has
        /// already run.
        /// </summary>
        public override void FromLoadProcedure(ITest test)
        {
            base.FromLoadProcedure(test);
            this.SkipWeightStabilization = ((ISdtTest)test).SkipWeightStabilization;
        }

        /// <summary>
        /// Creates the sample pan with the instrument's default pan type
        /// </summary>
        /// <returns></returns>
        protected override IThermalPan CreateSamplePanObject()
        {
            // The new pan is numbered 0 and sits at the Upper sensor location, the same location
            // pan_PropertyChanged checks against the sample pan.
            return new TareablePan(0, this.InstrumentService.GetDefaultPanType().PanType, MercurySensorLocation.Upper);
        }

        /// <summary>
        /// Base fields are written first, then the version number, both mass calibrations as
        /// doubles, the second sample name and the reference pan type. This order must match
        /// FastReadData. Any exception is logged and reported as false.
        /// </summary>
        public override bool FastWriteData(IWriter writer, EntityId entityId, object context)
        {
            try
            {
                base.FastWriteData(writer, entityId, context);

                writer.WriteLegacyFormatOnly(SDTVersion);
                writer.WriteField(entityId, Fields.ReferenceMassCal, ReferenceMassCal.DoubleValue, TargetFormatFlags.Reset);
                writer.WriteField(entityId, Fields.SampleMassCal, SampleMassCal.DoubleValue, TargetFormatFlags.Reset);
                writer.WriteField(entityId, Fields.SampleBName, SampleBName, TargetFormatFlags.Reset);
                // The reference pan's type is stored through an enum mapping, and FastReadData
                // reads it back into ReferencePan.PanType as an int.
                writer.WriteEnumField(entityId, Fields.PanType, typeof(MercuryPanTypesEnum), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryPanType), (int)ReferencePan.PanType, TargetFormatFlags.Reset);
            }
            catch (Exception ex)
            {
                this.TestService.NotificationService.LogDebugMessage("Failed to write test: " + ex.InnerException, false);

                return false;
            }
            return true;
        }

        /// <summary>
        /// The base read result is ignored. If the version cannot be read, the method returns true
        /// with the SDT fields unchanged. Example: version 2 reads the two mass calibrations and
        /// keeps the current second sample name and reference pan type.
        /// </summary>
        public override bool FastReadData(BinaryReader reader)
        {
            base.FastReadData(reader);

            int version;
            try
            {
                version = reader.ReadInt32();
            }
            catch (Exception ex)
            {
                return true;
            }

            if (version >= 2)
            {
                this.ReferenceMassCal.DoubleValue = reader.ReadDouble();
                this.SampleMassCal.DoubleValue = reader.ReadDouble();
            }

            if (version >= 3)
            {
                // The name goes through its setter, so the resolved path is rebuilt when it
                // differs from the current value.
                SampleBName = reader.ReadString();
                ReferencePan.PanType = (MercuryPanTypesEnum)reader.ReadInt32();
            }

            return true;
        }

        #endregion
        #region ' Valid '

        /// <summary>
        /// Only SampleA/SampleB mode restricts the test type. The type must appear among the SDT
        /// test list for the current user level, otherwise the reason combines the type name with
        /// the resource message.
        /// </summary>
        protected override bool CanRunTestType(out string reason)
        {
            reason = "";

            SampleModeEnum sdtSampleMode;
            if (TryGetSdtSamplingMode(out sdtSampleMode) && sdtSampleMode == SampleModeEnum.SampleASampleBSampling)
            {
                // make sure the test type is valid before sending storing it or sending it to instrument
                var triosPluginDel = TestService.TriosPluginDelegate;
                var tests = triosPluginDel.GetTestList(MercuryTestMode.SDT, ApplicationService.UserLevel);

                if (tests.Any(x => x.Key == TestType))
                {
                    return true;
                }
                reason = $"{TestService.TriosPluginDelegate.GetTestTypeName(TestType)} {Resources.TestTypeNotValidInDualSampleMode}";
                return false;
            }

            return true;
        }

        #endregion

        #endregion

        #region ' SDT Specific Properties

        /// <summary>
        /// When the autosampler can edit pan locations, the text is the Pan1 resource followed by
        /// the pan numbers and a name. Example: sample 5 and reference 2 in dual mode give
        /// "&lt;Pan1&gt; 5, 2 - name". The name is ProcedureName, or TestTypeName when
        /// ProcedureName is empty.
        /// </summary>
        public override string ShortDescription
        {
            get
            {
                if (InstrumentService != null && InstrumentService.AutoSampler != null &&
                    InstrumentService.AutoSampler.CanEditPanLocations)
                {
                    string panNumberString = "";
                    SampleModeEnum sampleModeEnum;
                    if (TryGetSdtSamplingMode(out sampleModeEnum) && sampleModeEnum == SampleModeEnum.SampleASampleBSampling)
                    {
                        panNumberString = SamplePanNumber.ToString() + ", " + ReferencePanNumber;
                    }
                    else
                    {
                        panNumberString = SamplePanNumber.ToString();
                    }
                    return String.Format(CalroVex.ThermalResources.Properties.Resources.Pan1 + " {0} - {1}",
                        panNumberString.ToString(),
                        String.IsNullOrEmpty(ProcedureName) ? TestTypeName : ProcedureName);
                }
                else
                {
                    return String.IsNullOrEmpty(ProcedureName) ? TestTypeName : ProcedureName;
                }
            }
        }

        #endregion

        #region ' SDT List Overrides

        /// <summary>
        /// Chooses the standard list by test type. Curie generic types get only non-Curie
        /// temperature standards, non-Curie types get every temperature standard, and heating-rate
        /// types get the heat-capacity list. Any other type clears both the list and the standard.
        /// </summary>
        protected override void SetStandardList(bool refreshTemplate = true)
        {
            bool findAndSetFirstMatchStandard = false;
            switch (TestType)
            {
                case MercuryProcedureType.CurieGenericSDT:
                case MercuryProcedureType.CurieGenericTMDSC:
                    _standardList = new List<MercuryStandard>(TestService.TemperatureStandardList.Where(x => !x.IsCurie).ToList());
                    break;
                case MercuryProcedureType.NonCurieStandardSDT:
                case MercuryProcedureType.NonCurieStandardTMDSC:
                    _standardList = new List<MercuryStandard>(TestService.TemperatureStandardList);
                    break;
                case MercuryProcedureType.HeatingRateAuto:
                case MercuryProcedureType.HeatingRateUser:
                    _standardList = new List<MercuryStandard>(TestService.HeatCpStandardsList);
                    findAndSetFirstMatchStandard = true;
                    break;
                default:
                    _standardList = null;
                    _standard = null;
                    break;
            }

            // A current standard is matched by UserName in the new list, falling back to the first
            // entry. The list must be non-empty here, or indexing it throws. The field is assigned
            // directly, bypassing the Standard setter.
            if (_standard != null)
            {
                if (_standardList != null)
                {
                    var index = _standardList.FindIndex(item => item.UserName == Standard.UserName);
                    _standard = (index >= 0) ? _standardList[index] : _standardList[0];
                }
            }
            else
            {
                // Without a current standard, the Standard setter receives the LinearTempHCp entry
                // for heating-rate types, or the NonCurieStandardSDT entry otherwise. It receives
                // null when no entry matches.
                if (_standardList != null)
                {
                    Standard = findAndSetFirstMatchStandard
                        ? StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.LinearTempHCp)
                        : StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.NonCurieStandardSDT);
                }
            }

            RaisePropertyChanged("StandardList");
            RaisePropertyChanged("Standard");

            // The template is recalculated only when the caller asks for it, which is the default.
            if (refreshTemplate)
            {
                RecalculateTemplate();
            }
        }

        #endregion

        #region ' SDT Checkbox2 Procedure Handling

        /// <summary>
        /// For SDT, checkBox2 is for purge.  If true it inserts the purge (abort) segment before the last segment.  
        /// If false it removes the purge segment.
        /// After the procedure is updated we call the base.Checkbox2ProcedureHandling.  
        /// </summary>
        /// <param name="checkBox2Value"></param>
        protected override void Checkbox2ProcedureHandling(bool checkBox2Value)
        {
            // Only StandardSDT and SdtAdvanced tests change segments here. Other types go straight
            // to the base handling.
            switch (TestType)
            {
                case MercuryProcedureType.StandardSDT:
                    // A new combo is built on every call. Its Type is used to find an existing
                    // purge segment when removing.
                    AbortSegmentCombo purgeSegment = new AbortSegmentCombo(UnitsService, InstrumentService)
                    {
                        Value = Resources.mW,
                        Value2 = ">",
                        Value3 = "0.5"
                    };
                    if (checkBox2Value)
                    {
                        // Inserted before the last segment, so with four segments it lands at
                        // index 3. An empty segment list would make the index -1, and Insert
                        // throws.
                        Procedure.Segments.Insert(Procedure.Segments.Count - 1, purgeSegment);
                    }
                    else
                    {
                        // Removes the first segment whose Type matches the purge combo, not a
                        // particular instance.
                        if (Procedure.Segments.Any(x => x.Type == purgeSegment.Type))
                        {
                            Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault((x) => x.Type == purgeSegment.Type));
                        }
                    }
                    break;
                case MercuryProcedureType.SdtAdvanced:
                    if (checkBox2Value)
                    {
                        // With the blending gas module online, the method returns here and also
                        // skips base.Checkbox2ProcedureHandling.
                        if (InstrumentService.BlendingGdm.IsOnline)
                        {
                            //BGM is present on the instrument, so we don't need to take action.
                            return;
                        }

                        // Insert a selectgas segment with gas2 into the profile.  (no return path, staying at the switched to the second gas
                        if (!Procedure.Segments.OfType<SelectGasSegment>().Any() && Procedure.Segments.OfType<RampSegment>().Count() == 1)
                        {
                            // Runs only with no gas-switch segment and exactly one ramp, putting
                            // the Gas2 segment right after that ramp.
                            var segments = Procedure.Segments;
                            var index = Procedure.Segments.IndexOf(Procedure.Segments.OfType<RampSegment>().First()) + 1;
                            // The third argument is true whenever the instrument type cast to uint
                            // is nonzero.
                            var segment = new SelectGasSegment(UnitsService, InstrumentService, (uint)InstrumentService.GetInstrumentType != 0)
                            {
                                Value = Resources.Gas2
                            };
                            segments.Insert(index, segment);
                        }

                        // if there is a selectgas segment and one ramp segment, only insert the second ramp
                        if (Procedure.Segments.OfType<RampSegment>().Count() == 1 && Procedure.Segments.OfType<SelectGasSegment>().Any())
                        {

                            // we clone the first ramp segment
                            var oldSegment = (RampSegment)Procedure.Segments.OfType<RampSegment>().First().Clone();
                            // the clone gets the unique tag of a newly created ramp segment
                            var newSegment = new RampSegment(UnitsService, InstrumentService);

                            // Giving the copy its own UniqueTag keeps it distinct from the ramp it
                            // was cloned from.
                            oldSegment.InstrumentItemSegment.UniqueTag = newSegment.InstrumentItemSegment.UniqueTag;

                            // set the first ramp to 500
                            Procedure.Segments.OfType<RampSegment>().First().Value2 = "500";

                            // finally, insert it after the selectgas
                            Procedure.Segments.Insert(Procedure.Segments.IndexOf(Procedure.Segments.OfType<SelectGasSegment>().First()) + 1,
                                oldSegment);
                        }
                    }
                    else
                    {
                        // Unchecking removes the gas-switch segment and, when there are two or
                        // more ramps, the first ramp. Example: [Ramp 500, SelectGas, Ramp copy, X]
                        // returns to [Ramp copy, X], and the copy keeps the original ramp's
                        // Value2.
                        if (Procedure.Segments.OfType<SelectGasSegment>().Any())
                        {
                            Procedure.Segments.Remove(Procedure.Segments.OfType<SelectGasSegment>().First());
                        }
                        if (Procedure.Segments.OfType<RampSegment>().Count() > 1)
                        {
                            Procedure.Segments.Remove(Procedure.Segments.OfType<RampSegment>().First());
                        }
                    }
                    break;
            }

            // The base handling runs after the segment edits for every path except the early
            // return above.
            base.Checkbox2ProcedureHandling(checkBox2Value);
        }

        #endregion

        #region ' SDT Helper Functions '

        /// <summary>
        /// Reports SingleSample and returns false when there is no instrument service or its Cortex
        /// is not an ISDTCortex. Callers treat false as "not in dual-sample mode".
        /// </summary>
        private bool TryGetSdtSamplingMode(out SampleModeEnum mode)
        {
            mode = SampleModeEnum.SingleSample;
	        ISDTCortex cortex = InstrumentService?.Cortex as ISDTCortex;
            if (cortex != null)
            {
                mode = cortex.SamplingMode;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces the sample pan and then the reference pan with tray copies at number plus one.
        /// Each is replaced only when its number lies between 0 and Tray.Count inclusive. The
        /// ReferencePan setter disposes the pan it replaces.
        /// </summary>
        private void UpdatePansToTrayReference()
        {
            var testService = this.TestService;

            if (this.SamplePanNumber >= 0 && this.SamplePanNumber <= testService.Tray.Count)
            {
                this.SamplePan = (IThermalPan)testService.Tray[this.SamplePanNumber + 1].Clone();
            }

            if (this.ReferencePanNumber >= 0 && this.ReferencePanNumber <= testService.Tray.Count)
            {
                this.ReferencePan = (IThermalPan)testService.Tray[this.ReferencePanNumber + 1].Clone();
            }
        }

        #endregion ' SDT Helper Functions '

        /// <summary>
        /// Handlers are removed before the base dispose. Setting the reference pan and both mass
        /// calibrations to null afterwards makes their setters dispose the objects currently held.
        /// </summary>
        public override void Dispose()
        {
            if ((InstrumentService != null))
            {
                if ((InstrumentService.AutoSampler != null))
                {
                    InstrumentService.AutoSampler.PropertyChanged -= AutoSamplerOnPropertyChanged;
                }

	            if ((InstrumentService.Cortex != null))
                {
                    InstrumentService.Cortex.PropertyChanged -= CortexOnPropertyChanged;
                }

                if ((InstrumentService.BlendingGdm != null))
                {
                    InstrumentService.BlendingGdm.PropertyChanged -= BlendingGdmOnPropertyChanged;
		        }
	        }

            base.Dispose();
            this.ReferencePan = null;
            SampleMassCal = null;
            this.ReferenceMassCal = null;

        }
    }
}
