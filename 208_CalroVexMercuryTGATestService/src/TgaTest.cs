/*
 * Specialises the common Test for a TGA instrument. It fills its setup from an instrument
 * procedure. It subscribes to Cortex and BlendingGdm property changes so it can refresh signals or
 * revalidate. It keeps electromagnet segments in line with the standard and the magnet hardware,
 * and it converts between the UI procedure and the instrument's TGA setup section. Several members
 * share the _updateProcedureGuid flag: they save it, clear it during bulk changes and restore it
 * afterwards, so that only RegenerateProcedureGuidIfAllowed decides when ProcedureId changes.
 * Handlers attached in the constructor are detached in Dispose.
 */
using Prism.Events;
using System;
using System.Windows.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Common.PublicInterfaces.RestApi;

namespace CalroVex.MercuryTGATestService
{
    /// <summary>
    /// A TGA-specific test whose procedure is a TgaProcedure, created in CreateDerivedProcedure and
    /// cast to it in several members.
    /// </summary>
    public sealed class TgaTest : Test, ITgaTest
    {
        public TgaTest(ITestService testService, Dispatcher dispatcher, IUnitsService unitsService, IMercuryInstrument instrumentService,
            IApplicationService applicationService, MercuryTestStatus status = MercuryTestStatus.Design)
            : base(testService, dispatcher, unitsService, instrumentService, applicationService, status)
        {
            _updateProcedureGuid = false; // changes to properties should not generate a new ProcedureGuid when initializing

            // Without an instrument service, nothing is loaded from the instrument and no handlers
            // are attached; Dispose makes the same null check.
            if (instrumentService != null)
            {
                // Asks the instrument for its StandardCustom procedure bounded by this test's
                // UpperLimit and LowerLimit, then copies it into the test.
                IMercuryProcedure procedure = instrumentService.GetProcedureOfType(MercuryProcedureType.StandardCustom, UpperLimit, LowerLimit);
                FromInstrument(procedure, instrumentService);
                instrumentService.Cortex.PropertyChanged += CortexOnPropertyChanged;
                if (instrumentService.BlendingGdm != null)
                {
                    // BlendingGdm is only subscribed if it exists now; Dispose checks it again
                    // before unsubscribing.
                    instrumentService.BlendingGdm.PropertyChanged += BlendingGdmOnPropertyChanged;
                }
            }

            // Read-only tests skip path resolution and validation.
            if (ReadOnly == false)
            {
                SetResolvedPath();
                ValidateTest();
            }

            // Changes to properties are allowed now within ProcedureId regeneration
            _updateProcedureGuid = true;
            // Once the flag is back on, the constructor requests one regeneration itself, tagged
            // "Constructor".
            RegenerateProcedureGuidIfAllowed("Constructor");
        }

        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // HiRes and DTA changes alter which signals are offered (AdjustSignalsForNormalUser
            // checks IsDtaEnabled). An inert pan type change reruns CanRunTestType, which depends
            // on IsInertPanSettingValid.
            if (propertyChangedEventArgs.PropertyName == "IsHiResEnabled" || propertyChangedEventArgs.PropertyName == "IsDtaEnabled")
            {
                RefreshSignalList();
            }
            else if (propertyChangedEventArgs.PropertyName == "IsInertPanTypeEnabled")
            {
                string reason;
                IsValid = CanRunTestType(out reason);
                IsValidInfo = reason;
            }
        }

        private void BlendingGdmOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "IsOnline")
            {
                RefreshSignalList();
            }
        }

        /// <summary>
        /// Users above Normal get the instrument's minimum; Normal or lower users get 0, which
        /// matches the zero exemption in PanNumbersValid.
        /// </summary>
        public override int MinPanNumber => ApplicationService.UserLevel > ApplicationUserLevel.Normal ? InstrumentService.MinPanNumber : 0;

        public override MercuryPanType SelectedPanType
        {
            get
            {
                if (SamplePan == null) { return null; }
                if (InstrumentService == null) { return null; }
                // Looks up the instrument's pan type entry for the sample pan's type; yields null
                // when the instrument lists no such type.
                var match = InstrumentService.PanTypesList.FirstOrDefault(x => x.PanType == SamplePan.PanType);
                return match;
            }

            set
            {
                // Temporarily disable the ProcedureId so it doesn't re-generate from changing Pan Type
                bool outerUpdateProcedureGuid = _updateProcedureGuid;
                // The caller's value is saved and restored rather than forced to true, so an outer
                // suppression stays in force. For example,
                // LoadInstrumentProcedureSetupSectionIntoTest sets this property while it has the
                // flag cleared.
                _updateProcedureGuid = false;

                // A null value leaves the pan type unchanged, but the change is still raised and
                // the test still revalidated.
                if (value != null)
                {
                    SamplePan.PanType = value.PanType;
                }

                RaisePropertyChanged(nameof(SelectedPanType));
                
                ValidateTest();

                // Restore the current value to be restored after handling the ProcedureId generation
                _updateProcedureGuid = outerUpdateProcedureGuid;
                RegenerateProcedureGuidIfAllowed("SelectedPanType");
            }
        }

        protected override void InstrumentServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.InstrumentServiceOnPropertyChanged(sender, args);
            // When the PCU reports no Curie magnet, every electromagnet segment is removed, one
            // per loop pass, and the method returns. Otherwise a magnet calibration gets a new
            // magnet segment at index 2 when CheckBox1 is set, or at index 1 when it is not.
            if (args.PropertyName == "HasCurieMagnet")
            {
                var tgaInst = sender as IMercuryInstrument;
                if (tgaInst != null && !tgaInst.PCU.HasCurieMagnet)
                {
                    while (Procedure.Segments.Any(x => x is ElectroMagnetSegment))
                    {
                        Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x is ElectroMagnetSegment));
                    }
                    return;
                }
                if (TestType == MercuryProcedureType.CalibrationMagnet)
                {
                    Procedure.Segments.Insert(CheckBox1 ? 2 : 1, new ElectroMagnetSegment(UnitsService, InstrumentService));
                }
            }
        }

        public override void LoadInstrumentProcedureSetupSectionIntoTest(IMercuryProcedure fromProcedureRequest,
            IProcedure toUiProcedure,
            IMercuryInstrument instrument)
        {
            // Temporarily disable the ProcedureId so it doesn't re-generate from changing Pan Type
            bool outerUpdateProcedureGuid = _updateProcedureGuid;
            _updateProcedureGuid = false;

            // Pan types come from the instrument passed in, not from InstrumentService.
            IList<MercuryPanType> panTypesList = instrument.PanTypesList;

            TGASetupSectionData sectionData = fromProcedureRequest.SetupSection as TGASetupSectionData;
            // A setup section that is not TGASetupSectionData copies nothing, but ProcedureId is
            // still taken from the request and the test is still validated.
            if (sectionData != null)
            {
                MercuryPanTypesEnum panType = sectionData.MercuryPanType;
                // The pan number is set first; then the pan type is matched by enum and assigned
                // through SelectedPanType, which revalidates the test. A type the instrument does
                // not list becomes null there, leaving the sample pan unchanged.
                SamplePanNumber = (int)sectionData.SamplePanNumberToLoad;
                SelectedPanType = panTypesList.FirstOrDefault(x => x.PanType == panType);
            }
            
            if (sectionData != null)
            {
                ITgaProcedure proc = (ITgaProcedure)toUiProcedure;

                proc.SkipWeightStabilization = sectionData.SkipWeightStabilization;
                proc.AirCoolEnable = sectionData.AirCoolEnable;
                proc.EndOfTestDelay.DoubleValue = Convert.ToSingle(sectionData.EndOfRunDelay);
                // Cool temperature and cool time arrive in instrument units and are converted for
                // display, using the test's temperature variable and minutes respectively.
                proc.CoolUntilTemperature.Value = UnitsService.ConvertToDisplay(TemperatureVariable, sectionData.CoolUnitTemperature);
                proc.CoolForTime.Value = UnitsService.ConvertToDisplay(VariableConstants.TimeMinutes, sectionData.CoolUnitTimeInMins);
            }

            // When suppression was not active on entry, the id is assigned through the ProcedureId
            // property. Otherwise only the _procedureId field is written, bypassing the property.
            if (outerUpdateProcedureGuid)
            {
                ProcedureId = fromProcedureRequest.ProcedureGuid;
            }
            else
            {
                _procedureId = fromProcedureRequest.ProcedureGuid;
            }

            ValidateTest();

            // Restore the current value to be restored after handling the ProcedureId generation
            _updateProcedureGuid = outerUpdateProcedureGuid;
        }

        /// <summary>
        /// Builds a new set-procedure action and fills its TGA setup section from this test's own
        /// Procedure and sample pan; the values from LoadInstrumentProcedureSetupSectionIntoTest
        /// are written back here.
        /// </summary>
        public override IMercuryProcedure CreateInstrumentProcedureFromUiProcedure(IMercuryInstrument instrument, IProcedure fromUiProcedure, bool allowInstrumentValuesToOverrideProvidedValues)
        {
            TGACmdSetProcedureAction outgoingProcedure = new TGACmdSetProcedureAction();
            TGASetupSectionData setupSection = outgoingProcedure.SetupSection as TGASetupSectionData;

            // If the action's setup section is not TGA data, the empty action is returned
            // unchanged.
            if (setupSection == null)
            {
                return outgoingProcedure;
            }

            setupSection.SamplePanNumberToLoad = (uint)SamplePanNumber;
            setupSection.MercuryPanType = SelectedPanType.PanType;

            setupSection.SkipWeightStabilization = ((ITgaProcedure)Procedure).SkipWeightStabilization;
            setupSection.AirCoolEnable = ((ITgaProcedure)Procedure).AirCoolEnable;
            setupSection.EndOfRunDelay = Convert.ToSingle(((ITgaProcedure)Procedure).EndOfTestDelay.DoubleValue);
            setupSection.CoolUnitTemperature = (float)((ITgaProcedure)Procedure).CoolUntilTemperature.DoubleValue;
            setupSection.CoolUnitTimeInMins = (float)((ITgaProcedure)Procedure).CoolForTime.DoubleValue;

            return outgoingProcedure;
        }

        protected override bool PanNumbersValid()
        {
            // Without an available autosampler, any pan number is accepted.
            if (InstrumentService.AutoSampler.IsAvailable == false)
            {
                return true;
            }
            
            bool isValid;
            ITestService testService = TestService;

            // The valid range runs from the instrument's minimum to its maximum, both inclusive,
            // and 0 is always allowed for Normal or lower users. Example with Min 1 and Max 50: 0
            // fails for an advanced user but passes for a Normal user, and 51 fails for everyone.
            isValid = SamplePanNumber <= testService.InstrumentService.MaxPanNumber;

            if (SamplePanNumber < testService.InstrumentService.MinPanNumber)
            {
                isValid = false;
            }

            if (SamplePanNumber == 0 && ApplicationService.UserLevel <= ApplicationUserLevel.Normal)
            {
                // Allow a pan number of 0 if the user level is Normal or lower
                isValid = true;
            }

            // This only marks the test invalid; a valid result never sets IsValid to true here.
            if (isValid == false)
            {
                IsValid = false;
                IsValidInfo = Resources.PanNumbersInvalid;
            }

            return isValid;
        }

        public override void CopyFrom(object o)
        {
            bool outerUpdateProcedureGuid = _updateProcedureGuid;
            _updateProcedureGuid = false;

            // Base state is copied first, with ProcedureId regeneration suppressed throughout.
            base.CopyFrom(o);

            TgaTest test = o as TgaTest;
            CheckParameter.ForAsFailure(test, null);

            // The current procedure is disposed before the source procedure's clone takes its
            // place.
            Procedure?.Dispose();

            if (test != null)
            {
                Procedure = (TgaProcedure)test.Procedure.Clone();

                // The source's test type is copied through TestTypeField.
                TestTypeField(test.TestType);
            }

            // Restore the current value to be restored after handling the ProcedureId generation
            _updateProcedureGuid = outerUpdateProcedureGuid;
        }

        public override object Clone()
        {
            //Performing a Deep Copy here
            var objectCopy = new TgaTest(TestService, _dispatcher, UnitsService, InstrumentService, ApplicationService);
            objectCopy.CopyFrom(this);
            // A fresh id is assigned after copying, so the clone does not share the source's
            // ProcedureId.
            objectCopy.ProcedureId = System.Guid.NewGuid();
            return objectCopy;
        }

        protected override void UpdateProcedureFromTestType()
        {
            base.UpdateProcedureFromTestType();

            if (TestType == MercuryProcedureType.CalibrationMagnet)
            {
                // This assumes Standard is a MercuryTemperatureKCellStandard; the type's change has
                // just cleared it. Magnet calibrations against a non-Curie standard lose all their
                // magnet segments.
                if (Standard != null && ((MercuryTemperatureKCellStandard)Standard).IsCurie == false)
                {
                    while (Procedure.Segments.Any(x => x is ElectroMagnetSegment))
                    {
                        Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x is ElectroMagnetSegment));
                    }
                }
            }

            if (TestType == MercuryProcedureType.TGAIsoMonitor)
            {
                // Takes the first segment whose type is Ramp, treated as a RampSegment, and writes
                // UpperLimit as its Value2 text in the current culture.
                RampSegment tempRamp = (RampSegment)Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.Ramp);
                if (tempRamp != null)
                {
                    tempRamp.Value2 = UpperLimit.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
            }

            // A Curie standard disables air cooling on every model except Tga1000;
            // UpdateTestFromStandard applies the same rule.
            if (Standard != null && ((MercuryTemperatureKCellStandard)Standard).IsCurie
                && InstrumentService.Cortex.Model != MercuryInstrumentModels.Tga1000)
            {
                ((TgaProcedure)Procedure).AirCoolEnable = false;
            }
        }

        protected override void UpdateTestFromStandard()
        {
            base.UpdateTestFromStandard();

            // Unlike UpdateProcedureFromTestType, this does not check Standard for null before
            // casting it.
            if (((MercuryTemperatureKCellStandard)Standard).IsCurie)
            {
                if (InstrumentService.Cortex.Model != MercuryInstrumentModels.Tga1000)
                {
                    ((TgaProcedure)Procedure).AirCoolEnable = false;
                }

                // A magnet segment is added only when no end-of-test method segment exists. It
                // goes after the iso method segment (index 2) if one is present, otherwise at
                // index 1. No magnet segment is added if one is already present.
                if (InstrumentService.PCU.HasCurieMagnet && Procedure.Segments.All(x => x.Type != SegmentType.EOTMethod)
                    && !Procedure.Segments.Any(x => x is ElectroMagnetSegment))
                {
                    Procedure.Segments.Insert(Procedure.Segments.Any(x => x.Type == SegmentType.IsoMethod) ? 2 : 1, 
                        new ElectroMagnetSegment(UnitsService, InstrumentService));
                }
            }
            else
            {
                // A standard that is not a Curie standard removes every electromagnet segment.
                while (Procedure.Segments.Any(x => x is ElectroMagnetSegment))
                {
                    Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x is ElectroMagnetSegment));
                }
            }
        }

        protected override List<KeyValuePair<int, string>> AdjustSignalsForNormalUser(List<KeyValuePair<int, string>> signalsToSet)
        {
            //so we're passing in what the base class deems valid for the signals page
            List<KeyValuePair<int, string>> signalsOut = base.AdjustSignalsForNormalUser(signalsToSet);
            //we now apply our local niche to the signals to set in this test

            List<KeyValuePair<int, string>> itemsToRemove = new List<KeyValuePair<int, string>>();
            List<KeyValuePair<int, string>> itemsToAdd = new List<KeyValuePair<int, string>>();

            // With DTA enabled, signal 56 is added if absent; with DTA disabled, signals 56, 55
            // and 135 are dropped if present. Changes are collected first and applied afterwards.
            if (InstrumentService.Cortex.IsDtaEnabled)
            {
                if (signalsOut.All(x => x.Key != 56))
                {
                    itemsToAdd.Add(new KeyValuePair<int, string>(56, InstrumentService.GetSignalEnumToString(56)));
                }
            }
            else
            {
                if (signalsOut.Any(x => x.Key == 56))
                {
                    itemsToRemove.Add(new KeyValuePair<int, string>(56, InstrumentService.GetSignalEnumToString(56)));
                }
                if (signalsOut.Any(x => x.Key == 55))
                {
                    itemsToRemove.Add(new KeyValuePair<int, string>(55, InstrumentService.GetSignalEnumToString(55)));
                }
                if (signalsOut.Any(x => x.Key == 135))
                {
                    itemsToRemove.Add(new KeyValuePair<int, string>(135, InstrumentService.GetSignalEnumToString(135)));
                }
            }

            // Contains compares both key and text, while removal takes the first entry with a
            // matching key; each change is logged as a debug message.
            foreach (var signal in itemsToRemove)
            {
                if (signalsOut.Contains(signal))
                {
                    signalsOut.Remove(signalsOut.FirstOrDefault(x => x.Key == signal.Key));
                    TestService.NotificationService.LogDebugMessage("Removing signal from procedure: " + signal.Value);
                }
            }
            foreach (var signal in itemsToAdd)
            {
                if (!signalsOut.Contains(signal))
                {
                    signalsOut.Add(signal);
                    TestService.NotificationService.LogDebugMessage("Adding signal from procedure: " + signal.Value);
                }
            }

            return signalsOut;
        }

        protected override bool CanRunTestType(out string reason)
        {
            // An empty reason means the test can run; only a mismatch between the inert pan
            // setting and the selected pan sets a reason.
            reason = "";

            // Check if Inert pan setting mismatches the connected pan
            if (IsInertPanSettingValid() == false)
            {
                reason = Resources.InvalidPanTypeSelected;
            }

            return (reason == "");
        }

        public override IProcedure CreateDerivedProcedure()
        {
            // Each call builds a new TgaProcedure from the test's units, instrument and
            // notification services.
            return new TgaProcedure(UnitsService, InstrumentService, TestService.NotificationService);
        }

        /// <summary>
        /// Replace this test's procedure segments with segments under {"Procedure": [ ... ]} in a stable REST definition.
        /// </summary>
        /// <param name="segmentDefinitions">Parsed JSON: each item is a segment dictionary (Type or type, plus values).</param>
        public void ApplyProcedureSegmentsFromApi(IList<Dictionary<string, object>> segmentDefinitions)
        {
            // Delegates entirely to the shared REST helper, passing this test's current procedure
            // and the services needed to build segments.
            RestApiThermalProcedureSegments.ApplyFromSegmentDefinitions(
                Procedure,
                UnitsService,
                InstrumentService,
                segmentDefinitions);
        }

        protected override IThermalPan CreateSamplePanObject()
        {
            // The sample pan starts at number 0 with the instrument's default pan type and no
            // sensor location.
            IThermalPan pan = new TareablePan(0, InstrumentService.GetDefaultPanType().PanType, MercurySensorLocation.None);
            return pan;
        }

        public override void Dispose()
        {
            if (InstrumentService != null)
            {
                // Detaches the handlers attached in the constructor before the base class
                // disposes.
                InstrumentService.Cortex.PropertyChanged -= CortexOnPropertyChanged;
                if (InstrumentService.BlendingGdm != null)
                {
                    InstrumentService.BlendingGdm.PropertyChanged -= BlendingGdmOnPropertyChanged;
                }
            }

            base.Dispose();
        }

        public bool IsInertPanSettingValid()
        {
            // Check if Inert pan setting mismatches the connected pan
            bool inertPanSettingValid = true;
            // Returns true when no pan type is selected or the Cortex is not an ITGACortex. It
            // returns false only when inert pan types are disabled and the selected type is
            // PerFromJobFileConfig.
            if (SelectedPanType != null)
            {
                ITGACortex tgaCortex = InstrumentService.Cortex as ITGACortex;
                if (tgaCortex != null)
                {
                    if (!tgaCortex.IsInertPanTypeEnabled
                        && SelectedPanType.PanType == MercuryPanTypesEnum.PerFromJobFileConfig)
                    {
                        inertPanSettingValid = false;
                    }
                }
            }
            return inertPanSettingValid;
        }
    }
}
