using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using MercuryPanType = CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanType;
using MercuryStandardType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryStandardType;
using MercuryProcedureType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureType;

namespace CalroVex.MercurySATestService
{
    public sealed class SaTest : MercuryCommonTestService.Model.Test, ISaTest
    {
        private float _verificationCriteriaHumidity;

        public SaTest(
            ITestService testService,
            Dispatcher dispatcher,
            IUnitsService unitsService,
            IMercuryInstrument instrumentService,
            IApplicationService applicationService,
            MercuryTestStatus status = MercuryTestStatus.Design)
            : base(testService, dispatcher, unitsService, instrumentService, applicationService, status)
        {
            _updateProcedureGuid = false;
            _verificationCriteriaHumidity = 2;

            //For some reason, when demo instrument is created and copies procedures from a file, the instrument gets as NULL here
            if (instrumentService != null)
            {
                var procedure = instrumentService.GetProcedureOfType(MercuryProcedureType.StandardCustom, UpperLimit, LowerLimit);
                FromInstrument(procedure, instrumentService);
                if (instrumentService.AutoSampler != null)
                    instrumentService.AutoSampler.PropertyChanged += AutoSampler_PropertyChanged;
            }

            TestService = testService;
            if (TestService != null)
                TestService.PropertyChanged += TestService_PropertyChanged;

            if (!ReadOnly)
            {
                SetResolvedPath();
                ValidateTest();
            }

            _updateProcedureGuid = true;
            RegenerateProcedureGuidIfAllowed("Constructor");
        }

        private void AutoSampler_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "PanPunchDisable":
                    ValidateTest();
                    break;
            }
        }

        private void TestService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "StandardHumidityVerificationList":
                    SetStandardList();
                    break;
            }
        }

        public override void ValidateTest()
        {
            if (ReadOnly || isDisposing)
                return;

            base.ValidateTest();

            if (IsValid && SelectedPanType != null)
            {
                //if pan type selected is SaTareableWithPunch AND pan punching is disabled (sealed pans check box is checked),
                //SA procedure should consider sample pan as invalid
                if (SelectedPanType.PanType == MercuryPanTypesEnum.SaTareableWithPunch && ((ISAASNode)InstrumentService.AutoSampler).PanPunchDisable)
                {
                    IsValid = false;
                    IsValidInfo = ThermalResources.Properties.Resources.PanPunchSealedPan;
                }
                else
                {

                    if (!IsValid)
                    {
                        IsValid = true;
                        IsValidInfo = "";
                    }
                }
            }
        }

        public override void Dispose()
        {
            if(InstrumentService?.AutoSampler != null)
                InstrumentService.AutoSampler.PropertyChanged -= AutoSampler_PropertyChanged;
            if(TestService != null)
                TestService.PropertyChanged -= TestService_PropertyChanged;
            base.Dispose();
        }

        public override MercuryPanType SelectedPanType
        {
            get
            {
                if (SamplePan == null)
                    return null;
                if (InstrumentService == null)
                    return null;
                var selectedPanType = InstrumentService.PanTypesList.FirstOrDefault(x => x.PanType == SamplePan.PanType);
                if (selectedPanType == null) //If nothing is found, we go with the first one - to keep our result valid
                    return InstrumentService.PanTypesList[0];
                return selectedPanType;
            }
            set
            {
                var prev = _updateProcedureGuid;
                _updateProcedureGuid = false;
                if (value != null)
                    SamplePan.PanType = value.PanType;
                RaisePropertyChanged(nameof(SelectedPanType));
                ValidateTest();
                _updateProcedureGuid = prev;
                RegenerateProcedureGuidIfAllowed(nameof(SelectedPanType));
            }
        }

        public override object Clone()
        {
            var retVal = new SaTest(TestService, _dispatcher, UnitsService, InstrumentService, ApplicationService, MercuryTestStatus.Design);
            retVal.CopyFrom(this);
            retVal.ProcedureId = Guid.NewGuid();
            return retVal;
        }

        public override void CopyFrom(object o)
        {
            var prev = _updateProcedureGuid;
            _updateProcedureGuid = false;
            base.CopyFrom(o);
            var test = o as SaTest;
            CheckParameter.ForAsFailure(test, null);

            if (Procedure != null)
                ((IDisposable)Procedure).Dispose();
            if (test != null)
            {
                Procedure = (SaProcedure)((ICloneable)test.Procedure).Clone();
                TestTypeField(test.TestType);
            }

            _updateProcedureGuid = prev;
            _verificationCriteriaHumidity = test._verificationCriteriaHumidity;
        }

        public override IProcedure CreateDerivedProcedure() { return new SaProcedure(UnitsService, InstrumentService, TestService.NotificationService); }

        protected override IThermalPan CreateSamplePanObject()
        {
            return new TareablePan(0, InstrumentService.GetDefaultPanType().PanType, MercurySensorLocation.None);
        }

        public override IMercuryProcedure CreateInstrumentProcedureFromUiProcedure(
            IMercuryInstrument instrument, IProcedure fromUiProcedure, bool allowInstrumentValuesToOverrideProvidedValues)
        {
            var instrumentProcedure = new SACmdSetProcedureAction();
            var setupSA = instrumentProcedure.SetupSection as SASetupSectionData;
            if (setupSA == null)
                return instrumentProcedure;
            var saProcedure = (ISaProcedure)Procedure;
            setupSA.SamplePanNumberToLoad = (uint)SamplePanNumber;
            setupSA.MercuryPanType = SelectedPanType.PanType;
            setupSA.SkipWeightStabilization = saProcedure.SkipWeightStabilization;
            setupSA.PostTestTemperatureMethod = saProcedure.PostTestTemperatureMethod;
            setupSA.PostTestHumidityMethod = saProcedure.PostTestHumidityMethod;
            setupSA.UnloadSampleEndOfTest = saProcedure.UnloadSampleEndOfTest;
            setupSA.EnablePretestDrying = saProcedure.EnablePretestDrying;
            setupSA.DryingTemperature = Convert.ToSingle(saProcedure.DryingTemperature.DoubleValue);
            setupSA.MaxStabilizationDwellTime = Convert.ToSingle(saProcedure.MaxStabilizationDwellTime.DoubleValue);
            setupSA.EnablePretestDryingStabilization = saProcedure.EnablePretestDryingStabilization;
            setupSA.PretestDryingStabilizationPercent = Convert.ToSingle(saProcedure.PretestDryingStabilizationPercent.DoubleValue);
            setupSA.PretestDryingStabilizationTime = Convert.ToSingle(saProcedure.PretestDryingStabilizationTime.DoubleValue);
            setupSA.PostTestGas4ConcMethod = saProcedure.PostTestGas4ConcMethod;

            return instrumentProcedure;
        }

        public override void LoadInstrumentProcedureSetupSectionIntoTest(
            IMercuryProcedure fromProcedureRequest, IProcedure toUiProcedure, IMercuryInstrument instrument)
        {
            var wasUpdating = _updateProcedureGuid;
            _updateProcedureGuid = false;
            var panTypes = instrument.PanTypesList;
            var setupSA = fromProcedureRequest.SetupSection as SASetupSectionData;
            if (setupSA != null)
            {
                MercuryPanTypesEnum mercuryPantype = setupSA.MercuryPanType;

                SamplePanNumber = (int)setupSA.SamplePanNumberToLoad;
                SelectedPanType = panTypes.FirstOrDefault(x => x.PanType == mercuryPantype);
            }
            if (setupSA != null)
            {
                var saProcedure = (ISaProcedure)toUiProcedure;
                saProcedure.SkipWeightStabilization = setupSA.SkipWeightStabilization;
                saProcedure.PostTestTemperatureMethod = setupSA.PostTestTemperatureMethod;
                saProcedure.PostTestHumidityMethod = setupSA.PostTestHumidityMethod;
                saProcedure.UnloadSampleEndOfTest = setupSA.UnloadSampleEndOfTest;
                saProcedure.EnablePretestDrying = setupSA.EnablePretestDrying;
                saProcedure.DryingTemperature.DoubleValue = setupSA.DryingTemperature;
                saProcedure.MaxStabilizationDwellTime.DoubleValue = setupSA.MaxStabilizationDwellTime;
                saProcedure.EnablePretestDryingStabilization = setupSA.EnablePretestDryingStabilization;
                saProcedure.PretestDryingStabilizationPercent.DoubleValue = setupSA.PretestDryingStabilizationPercent;
                saProcedure.PretestDryingStabilizationTime.DoubleValue = setupSA.PretestDryingStabilizationTime;
                saProcedure.PostTestGas4ConcMethod = setupSA.PostTestGas4ConcMethod;
            }
            if (wasUpdating)
                ProcedureId = fromProcedureRequest.ProcedureGuid;
            else
                _procedureId = fromProcedureRequest.ProcedureGuid;
            ValidateTest();
            _updateProcedureGuid = wasUpdating;
        }

        protected override bool CanRunTestType(out string reason)
        {
            reason = "";
            return true;
        }

        protected override bool PanNumbersValid()
        {
            bool isValid = true;
            if (!InstrumentService.AutoSampler.IsAvailable)
                return isValid;
            var testService = TestService;
            isValid = SamplePanNumber <= testService.InstrumentService.MaxPanNumber && SamplePanNumber >= testService.InstrumentService.MinPanNumber;
            if (SamplePanNumber == 0 && ApplicationService.UserLevel <= ApplicationUserLevel.Normal)
                isValid = true; // if Sample=0 and logged in has basic user rights accept invalid test.
            if (isValid == false)
            {
                IsValid = false;
                IsValidInfo = ThermalResources.Properties.Resources.PanNumbersInvalid;
            }
            ValidateProperty(nameof(SamplePanNumber));
            return isValid;
        }

        protected override void Checkbox2ProcedureHandling(bool checkBox2Value)
        {
            var ptype = TestType;
            switch (ptype)
            {
                case MercuryProcedureType.SAStep:
                case MercuryProcedureType.SARamp:
                case MercuryProcedureType.SAIso:
                case MercuryProcedureType.StandardCustom:
                    {
                        if (checkBox2Value)
                        {
                            if (!Procedure.Segments.Any(x => x is AbortSASegment))
                            {
                                Procedure.Segments.Insert(Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is IsoThermalSegment)) + 1, new AbortSASegment(UnitsService, InstrumentService));
                            }
                        }

                        if (!checkBox2Value)
                        {
                            var x = Procedure.Segments.FirstOrDefault(y => y is AbortSASegment);
                            if (x != null)
                            {
                                Procedure.Segments.Remove(x);
                            }
                        }
                    }
                    break;
                case MercuryProcedureType.SACombined:
                    {
                        if (checkBox2Value)
                        {
                            if (!Procedure.Segments.Any(x => x is AbortSASegment))
                            {
                                var x = (IsoThermalSegment)Procedure.Segments.FirstOrDefault(y => y is IsoThermalSegment);
                                if (x != null)
                                {
                                    int index = Procedure.Segments.IndexOf(x);
                                    Procedure.Segments.Insert(index, new AbortSASegment(UnitsService, InstrumentService, abortValue1, abortValue2));
                                }
                            }
                            if (!Procedure.Segments.Any(x => x is SaStepHumidityAbortSegment))
                            {
                                if (Procedure.Segments.Count(x => x is MercuryStepHumiditySegment)==2)
                                {
                                    Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x is MercuryStepHumiditySegment));
                                    Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x is MercuryStepHumiditySegment));
                                    Procedure.Segments.Add(new SaStepHumidityAbortSegment(UnitsService, InstrumentService, stepHumValue1, stepHumValue2, stepHumUpperLimit));
                                    Procedure.Segments.Add(new SaStepHumidityAbortSegment(UnitsService, InstrumentService, stepHumValue1, stepHumValue2, stepHumLowerLimit));
                                }                                
                            }
                        }

                        if (!checkBox2Value)
                        {
                            if (Procedure.Segments.Any(x => x is AbortSASegment))
                            {
                                Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(y => y is AbortSASegment));
                            }

                            if (Procedure.Segments.Count(x => x is SaStepHumidityAbortSegment) == 2)
                            {
                                Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x is SaStepHumidityAbortSegment));
                                Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x is SaStepHumidityAbortSegment));
                                Procedure.Segments.Add(new MercuryStepHumiditySegment(UnitsService, InstrumentService, stepHumValue1, stepHumValue2, stepHumUpperLimit));
                                Procedure.Segments.Add(new MercuryStepHumiditySegment(UnitsService, InstrumentService, stepHumValue1, stepHumValue2, stepHumLowerLimit));
                            }
                        }
                    }
                    break;
                case MercuryProcedureType.Standby:
                    {
                        if (checkBox2Value)
                        {
                            if (!Procedure.Segments.Any(x => x is SaStepHumidityAbortSegment))
                            {
                                var x = (MercuryStepHumiditySegment)Procedure.Segments.FirstOrDefault(y => y is MercuryStepHumiditySegment);
                                if (x != null)
                                {
                                    Procedure.Segments.Remove(x);
                                }
                                Procedure.Segments.Insert(Procedure.Segments.IndexOf(Procedure.Segments.First(y => y is IsoThermalSegment)) + 1, new SaStepHumidityAbortSegment(UnitsService, InstrumentService));
                            }
                        }

                        if (!checkBox2Value)
                        {
                            var x = Procedure.Segments.FirstOrDefault(y => y is SaStepHumidityAbortSegment);
                            if (x != null)
                            {
                                Procedure.Segments.Remove(x);

                                var isoSegment = Procedure.Segments.First(s => s is IsoThermalSegment);
                                Procedure.Segments.Insert(Procedure.Segments.IndexOf(isoSegment) + 1, new MercuryStepHumiditySegment(UnitsService, InstrumentService));
                            }
                        }
                    }
                    break;
                // if TestType is any Humidity Calibration or Verification test, do not perform abort enable/disable inside the segment list
                case MercuryProcedureType.HumidityVerificationSA:
                case MercuryProcedureType.HumidityOnset:
                case MercuryProcedureType.HumidityCalibrationHydration:
                case MercuryProcedureType.HumidityCalibrationDehydration:
                default:
                    break;
            }
        }

        protected override void SetStandardList(bool refreshTemplate = true)
        {
            if (TestType == MercuryProcedureType.HumidityVerificationSA)
                _standardList = new List<MercuryStandard>(((ITestSupport)TestService).StandardHumidityVerificationList);
            else
            {
                base.SetStandardList(refreshTemplate);
                return;
            }

            if (_standard != null)
            {
                if (_standardList != null)
                {
                    var stdIndex = _standardList.FindIndex(item => item.UserName == Standard.UserName);
                    if (stdIndex >= 0)
                    {
                        if (_standard.StandardType == MercuryStandardType.Humidity)
                            ((MercuryHumidityStandard)_standard).DefaultDeliquescencePoint = ((MercuryHumidityStandard)_standardList[stdIndex]).DefaultDeliquescencePoint;

                        _standardList.RemoveAt(stdIndex);
                        _standardList.Insert(stdIndex, _standard);
                    }
                    else
                    {
                        _standardList.Add(_standard);
                        RaisePropertyChanged(nameof(StandardList));
                    }
                    stdIndex = _standardList.FindIndex(item => item.UserName == Standard.UserName);
                    _standard = stdIndex >= 0 ? _standardList[stdIndex] : _standardList[0];
                }
            }
            else
            {
                if (_standardList != null && TestType == MercuryProcedureType.HumidityVerificationSA)
                    _standard = StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.NoStandard);
            }

            RaisePropertyChanged(nameof(StandardList));
            RaisePropertyChanged(nameof(Standard));
            RegenerateProcedureGuidIfAllowed(nameof(Standard));
            if (refreshTemplate) RecalculateTemplate();
        }

        [DynamicRangeVariableValidator("MinHumidityVerification", "MaxHumidityVerification", ErrorMessageResourceName = "RangeError")]
        public float VerificationCriteriaHumidity
        {
            get { return _verificationCriteriaHumidity; }
            set { SetProperty(ref _verificationCriteriaHumidity, value); }
        }

        public float MinHumidityVerification { get { return 0.1f; } }
        public float MaxHumidityVerification { get { return 10; } }

        public override bool FastReadData(BinaryReader reader)
        {
            base.FastReadData(reader);

            if (TestType == MercuryProcedureType.HumidityVerificationSA)
                VerificationCriteriaHumidity = reader.ReadSingle();

            return true;
        }

        public override bool FastWriteData(IWriter writer, EntityId entityId, object context)
        {
            base.FastWriteData(writer, entityId, context);
            try
            {
                if (TestType == MercuryProcedureType.HumidityVerificationSA)
                    writer.WriteField(entityId, Fields.VerificationCriteriaHumidity, VerificationCriteriaHumidity, TargetFormatFlags.Saved | TargetFormatFlags.Legacy);
            }
            catch (Exception ex)
            {
                TestService.NotificationService.LogDebugMessage("Failed to write test: " + ex.InnerException, false);
                return false;
            }

            return true;
        }
        protected override MercuryStandard CreateInstrumentStandard(MercuryStandardType type)
        {
            if (type == MercuryStandardType.Humidity)
                return new MercuryHumidityStandard();

            base.CreateInstrumentStandard(type);
            return null;
        }

        protected override void RecalculateTemplate()
        {
            if (Standard != null && Standard is MercuryHumidityStandard)
            {
                //Do not edit humidity ramp or step when there is no humidity segment
                if (!Procedure.Segments.Any(x => x is MercuryRampHumiditySegment) || !Procedure.Segments.Any(x => x is MercuryHumiditySegment))
                    return;

                UpdateTestBasedOnHumidityStandard();
            }
        }
        private void UpdateTestBasedOnHumidityStandard()
        {
            var standard = Standard as MercuryHumidityStandard;

            if (standard == null)
                return;

            var firstRamp = Procedure.Segments.OfType<MercuryRampHumiditySegment>().FirstOrDefault();
            var lastRamp = Procedure.Segments.OfType<MercuryRampHumiditySegment>().LastOrDefault();
            var firstStep = Procedure.Segments.OfType<MercuryHumiditySegment>().FirstOrDefault();

            float value1;
            //set low point of DH
            float value2 = standard.UserDeliquescencePoint - 7;

            //set high point of DH, limit to 98 if needed
            value1 = standard.UserDeliquescencePoint + 7;
            if (value1 > 98) value1 = 98;

            firstStep.Value = value2.ToString("G");
            lastRamp.Value2 = value2.ToString("G");
            firstRamp.Value2 = value1.ToString("G");
        }

        private static double stepHumValue1 = 10;
        private static double stepHumValue2 = 60;
        private static double stepHumUpperLimit = 90;
        private static double stepHumLowerLimit = 10;
        private static double abortValue1 = 5;
        private static double abortValue2 = 60;
    }
}
