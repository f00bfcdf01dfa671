/*
 * Specialises the shared Test model for TMA instruments. It converts between the UI-side
 * TmaProcedure and the instrument's TMASetupSectionData, checks sample shape, dimensions, force
 * calibration and parameter type against the procedure's segments, and edits the segment list when
 * the option checkboxes change. Data comes in through the constructor, which asks the instrument
 * for a StandardCustom procedure, and through LoadInstrumentProcedureSetupSectionIntoTest, and
 * goes out through CreateInstrumentProcedureFromUiProcedure. Around batched edits the
 * _updateProcedureGuid flag is saved, cleared and restored before RegenerateProcedureGuidIfAllowed
 * runs. FEP node and instrument property changes feed back into ValidateTest, and Dispose removes
 * the FEP subscription that the constructor adds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercuryTma;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using Properties = CalroVex.ThermalResources.Properties;

namespace CalroVex.TmaTestService
{

    /// <summary>
    /// The class which implements the Model's data and all its properties.
    /// </summary>
    public class TmaTest : Test, ITmaTest
    {
        /// <summary>
        /// These static values are shared by every instance and passed unchanged to the humidity
        /// segment constructors in the TMA_HUMIDITY branch of Checkbox1ProcedureHandling. They are
        /// not readonly, so assigning one changes every test.
        /// </summary>
        private static double stepHumValue1 = 10;
        private static double stepHumValue2 = 60;
        private static double stepHumUpperLimit = 80;
        private static double stepHumLowerLimit = 10;
        private static double abortValue1 = 5;
        private static double abortValue2 = 60;

        #region Pan

        /// <summary>
        /// Exposes the sample pan's type as the instrument's matching MercuryPanType entry, so a UI
        /// selector can bind to objects from InstrumentService.PanTypesList.
        /// </summary>
        public override MercuryPanType SelectedPanType
        {
            get
            {
                // Returns null when there is no sample pan, when there is no instrument, or when
                // no entry in the instrument's list has the pan's PanType. In the last case a pan
                // type the instrument doesn't list shows as no selection.
                return SamplePan == null ? null : InstrumentService == null ? null : InstrumentService.PanTypesList.FirstOrDefault(x => x.PanType == SamplePan.PanType);
            }
            set
            {
                // The flag is saved and cleared so the change notification and validation below
                // run with it off. It is restored before the single
                // RegenerateProcedureGuidIfAllowed call at the end.
                bool hold = _updateProcedureGuid;
                _updateProcedureGuid = false;

                // A null selection leaves SamplePan unchanged, but the property change, validation
                // and GUID step still run.
                if (value != null)
                {
                    SamplePan.PanType = value.PanType;
                }

                RaisePropertyChanged("SelectedPanType");
                ValidateTest();
                _updateProcedureGuid = hold;
                RegenerateProcedureGuidIfAllowed("SelectedPanType");
            }
        }
        #endregion

        #region Constructor(s)/Destructor

#pragma warning disable 4014
        /// <summary>
        /// Constructor that requires the test, units, instrument and application services, and a Dispatcher.
        /// </summary>
        /// <param name="testService"></param>
        /// <param name="dispatcher"></param>
        /// <param name="unitsService"></param>
        /// <param name="instrumentService"></param>
        /// <param name="applicationService"></param>
        /// <param name="status"></param>
        public TmaTest(ITestService testService, Dispatcher dispatcher, IUnitsService unitsService, IMercuryInstrument instrumentService, IApplicationService applicationService, MercuryTestStatus status = MercuryTestStatus.Design) : base(testService, dispatcher, unitsService, instrumentService, applicationService, status)
        {
            // The flag stays off while the procedure is loaded from the instrument, so the loading
            // steps run with it cleared. It is switched on just before the one explicit
            // regeneration below.
            _updateProcedureGuid = false;

            if (instrumentService != null)
            {
                // UpperLimit and LowerLimit come from the base Test as it stands after the base
                // constructor. The returned procedure then goes through FromInstrument, which
                // fills this test from it.
                var newProcedure = instrumentService.GetProcedureOfType(MercuryProcedureType.StandardCustom, UpperLimit, LowerLimit);
                FromInstrument(newProcedure, instrumentService);
                // This subscription is added only when an instrument is supplied. Dispose removes
                // it, so a disposed test no longer receives FEP notifications.
                InstrumentService.FEP.PropertyChanged += FepOnPropertyChanged;
            }

            // Read-only tests skip path resolution and validation here. ValidateTest also returns
            // at once for them.
            if (!ReadOnly)
            {
                SetResolvedPath();
                ValidateTest();
            }

            // The order matters. Regeneration is allowed only after loading is complete, and
            // UpdateProcedureFromTestType then writes this file's per-type parameter defaults on
            // top of the loaded procedure.
            _updateProcedureGuid = true;
            RegenerateProcedureGuidIfAllowed("Constructor");
            UpdateProcedureFromTestType();
        }

        /// <summary>
        /// Reacts to FEP node property changes by name. Several names lead to revalidation, because
        /// ValidateTest reads FEP values such as ForceCalGUID, ProbeZeroed and PreLoadForceUI.
        /// </summary>
        private void FepOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "StandbyTemperature")
            {
                RegenerateProcedureGuidIfAllowed("StandbyTemperature");
            }

            // Copies the FEP initial length into the first sample dimension, divided by 1000 (a
            // reading of 5000 becomes 5). This happens only while neither this test nor the
            // instrument is running and the test is editable, so a measured value never overwrites
            // the procedure during a run. The cast assumes the procedure is a TmaProcedure and the
            // FEP is a TMAFEPNode.
            if (propertyChangedEventArgs.PropertyName == "InitialLength_um" && !IsRunning && !InstrumentService.IsRunning && !ReadOnly)
            {
                ((TmaProcedure)Procedure).SampleSizeParam1.DoubleValue = ((TMAFEPNode)InstrumentService.FEP).InitialLength_um / 1000;
            }

            // These three FEP values each change the outcome of ValidateTest: the
            // force-calibration check, and the ModulateForceSegment MaxValue that is worked out
            // from PreLoadForceUI.
            if(propertyChangedEventArgs.PropertyName == "ForceCalGUID")
            {
                ValidateTest();
            }

            if(propertyChangedEventArgs.PropertyName == "ProbeType")
            {
                ValidateTest();
            }

            if (propertyChangedEventArgs.PropertyName == "PreLoadForceUI")
            {
                ValidateTest();
            }
        }

        /// <summary>
        /// Copies the TMA setup section of an instrument procedure into the UI procedure, then
        /// adopts the request's procedure GUID. This is the reverse of
        /// CreateInstrumentProcedureFromUiProcedure. The GUID flag is off throughout and restored
        /// at the end.
        /// </summary>
        public override void LoadInstrumentProcedureSetupSectionIntoTest(IMercuryProcedure fromProcedureRequest, IProcedure toUiProcedure, IMercuryInstrument instrument)
        {
            bool hold = _updateProcedureGuid;
            var node = InstrumentService;
            _updateProcedureGuid = false;

            var currentPanTypes = instrument.PanTypesList;

            // Begin loading procedure stuff into the test            
            var tmaData = fromProcedureRequest.SetupSection as TMASetupSectionData;

            // A setup section of any other type leaves every TMA field untouched, but the GUID is
            // still adopted and the test revalidated. SampleShape is stored as a number on the
            // instrument side and cast back to SampleShapesEnum here.
            if (tmaData != null)
            {
                ((ITmaProcedure) toUiProcedure).SampleSizeParam1.DoubleValue = tmaData.SampleSizeParam1;
                ((ITmaProcedure) toUiProcedure).SampleSizeParam2.DoubleValue = tmaData.SampleSizeParam2;
                ((ITmaProcedure) toUiProcedure).SampleSizeParam3.DoubleValue = tmaData.SampleSizeParam3;

                ((ITmaProcedure)toUiProcedure).UserMethodParameter.DoubleValue = tmaData.MethodParameter;
                ((ITmaProcedure)toUiProcedure).UserProcedureMode = tmaData.ProcedureMode;
                ((ITmaProcedure)toUiProcedure).ProcedureParameterType = tmaData.ProcedureParameterType;

                var fep = InstrumentService.FEP;
                ((ITmaProcedure)toUiProcedure).UserPostTestOpenFurnace = tmaData.PostTestOpenFurnace;
                
                ((ITmaProcedure) toUiProcedure).UserSampleShape = (SampleShapesEnum) tmaData.SampleShape;
                
                ((ITmaProcedure)toUiProcedure).UserPostTestProbeUp = tmaData.PostTestProbeUp;
                ((ITmaProcedure) toUiProcedure).UserPostTestCoolerOff = tmaData.PostTestCoolerOff;
                ((ITmaProcedure) toUiProcedure).UserPreTestAutoZeroDimension = tmaData.PreTestAutoZeroDimension;

                ((ITmaProcedure)toUiProcedure).UsePostTestTempWindow = tmaData.UsePostTestTempWindow;
                ((ITmaProcedure)toUiProcedure).UserMinPostTestTempWindowVal.DoubleValue = tmaData.MinPostTestTempWindowVal;
                ((ITmaProcedure)toUiProcedure).UserMaxPostTestTempWindowVal.DoubleValue = tmaData.MaxPostTestTempWindowVal;

                ((ITmaProcedure)toUiProcedure).UserStaticTrayWeight.DoubleValue = tmaData.StaticTrayWeight;
                ((ITmaProcedure)toUiProcedure).UserPreLoadForce.DoubleValue = tmaData.PreLoadForce;
                ((ITmaProcedure)toUiProcedure).UseDefaultPreloadForce = tmaData.UseDefaultPreloadForce;
            }

            // When regeneration was allowed on entry, the GUID goes through the ProcedureId
            // property, as the inline note says.
            if (hold)
            {
                //needs to regenerate procedure guid
                ProcedureId = fromProcedureRequest.ProcedureGuid;
            }
            else
            {
                // Writing the backing field skips the ProcedureId setter, so the loaded GUID is
                // kept exactly, with none of the setter's side effects.
                _procedureId = fromProcedureRequest.ProcedureGuid;
            }

            // Validation runs with the flag still off. Only then is the caller's flag value
            // restored.
            ValidateTest();
            _updateProcedureGuid = hold;
        }

        /// <summary>
        /// Adds TMA-specific rules on top of base.ValidateTest. Each failing rule sets IsValid to
        /// false and overwrites IsValidInfo, and nothing here sets IsValid back to true. When
        /// several rules fail, the message left is from the last failing rule in this order, so the
        /// order of the blocks decides what the user sees.
        /// </summary>
        public override void ValidateTest()
        {
            //if read only or if test is disposing, no point in validating
            if (ReadOnly || isDisposing)
            {
                return;
            }

            // The base checks run first, so a TMA failure below replaces the base message.
            base.ValidateTest();

            // With no instrument there are no FEP or shape data, so only the base result stands.
            if (InstrumentService == null) return;

            var fep = InstrumentService.FEP as TMAFEPNode;
            var instrument = InstrumentService as IMercuryTmaInstrument;
            var template = Procedure as ITmaProcedure;
            // The allowed shapes are the keys of the instrument's SampleShapePairs. A procedure
            // shape missing from them flags SampleShapeInValid on the procedure and fails
            // validation.
            var instrumentSampleShape = instrument.SampleShapePairs.Select(kvp => kvp.Key).ToList();

            // Every block below reads Procedure.Segments and casts Procedure to TmaProcedure.
            if (Procedure == null) return;

            if (!instrumentSampleShape.Contains(template.UserSampleShape))
            {
                template.SampleShapeInValid = true;
                IsValid = false;
                IsValidInfo = Properties.Resources.SampleShapeNotPresent;
            }
            else
            {
                template.SampleShapeInValid = false;
            }

            // Any one of these twelve segment types needs a force calibration. An empty
            // ForceCalGUID on the FEP fails validation.
            if (Procedure.Segments.Any(x => x.Type == SegmentType.TMA_TGA) ||
                Procedure.Segments.Any(x => x.Type == SegmentType.FORCE_RAMP) ||
                Procedure.Segments.Any(x => x.Type == SegmentType.TMA_DMA) || 
                Procedure.Segments.Any(x => x.Type == SegmentType.MODULATE_FORCE) || 
                Procedure.Segments.Any(x => x.Type == SegmentType.MEASURE) || 
                Procedure.Segments.Any(x => x.Type == SegmentType.STRESS_STRAIN) || 
                Procedure.Segments.Any(x => x.Type == SegmentType.DISPLACE_RECOVER) || 
                Procedure.Segments.Any(x => x.Type == SegmentType.RAMP_STRAIN) || 
                Procedure.Segments.Any(x => x.Type == SegmentType.SET_STRAIN) || 
                Procedure.Segments.Any(x => x.Type == SegmentType.NANOINDENTATION) || 
                Procedure.Segments.Any(x => x.Type == SegmentType.STRESS_RAMP) || 
                Procedure.Segments.Any(x => x.Type == SegmentType.TMA_STATIC_FORCE))
            {
                if (fep.ForceCalGUID == Guid.Empty)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.ForceCalPriorSegments;
                }
            }

            // Each dimension check follows the same three steps. Because && binds tighter than ||,
            // the first condition fails when a known shape has SampleSizeParam1 <= 0, or when
            // SampleSizeParam2 <= 0 for any shape. Film and rectangle shapes also need
            // SampleSizeParam3 > 0. An unknown shape always fails last, so its message wins. For
            // example, a FILM_FLAT_GAUGE shape with sizes 2, 1, 0 fails only in the second step.
            if (Procedure.Segments.Any(x => x.Type == SegmentType.TMA_STATIC_FORCE))
            {
                if (((TmaProcedure) Procedure).UserSampleShape != SampleShapesEnum.kTmaSampleShapeUnknown && ((TmaProcedure) Procedure).SampleSizeParam1.DoubleValue <= 0 ||
                    ((TmaProcedure) Procedure).SampleSizeParam2.DoubleValue <= 0)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.SampleParameterCannotBeZero;
                }

                if (((TmaProcedure) Procedure).UserSampleShape == SampleShapesEnum.FILM_CURLED ||
                    ((TmaProcedure) Procedure).UserSampleShape == SampleShapesEnum.FILM_FLAT_GAUGE || 
                    ((TmaProcedure) Procedure).UserSampleShape == SampleShapesEnum.CUSTOM_RECTANGLE || 
                    ((TmaProcedure) Procedure).UserSampleShape == SampleShapesEnum.STANDARD_RECTANGLE)
                {
                    if (((TmaProcedure) Procedure).SampleSizeParam1.DoubleValue <= 0 ||
                        ((TmaProcedure) Procedure).SampleSizeParam2.DoubleValue <= 0 ||
                        ((TmaProcedure) Procedure).SampleSizeParam3.DoubleValue <= 0)
                    {
                        IsValid = false;
                        IsValidInfo = Properties.Resources.SampleParameterCannotBeZero;
                    }
                }

                // This check comes after the size checks for the same segment type, so an unknown
                // shape reports the shape message even when a size message was set just before.
                if (((TmaProcedure) Procedure).UserSampleShape == SampleShapesEnum.kTmaSampleShapeUnknown)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.SampleShapeCannotBeUnknown;
                }
            }

            // Same three-step check as the static-force block, for RAMP_STRAIN segments, with the
            // RampStrain resource messages.
            if (Procedure.Segments.Any(x => x.Type == SegmentType.RAMP_STRAIN))
            {
                if (((TmaProcedure)Procedure).UserSampleShape != SampleShapesEnum.kTmaSampleShapeUnknown && ((TmaProcedure)Procedure).SampleSizeParam1.DoubleValue <= 0 ||
                    ((TmaProcedure)Procedure).SampleSizeParam2.DoubleValue <= 0)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.SampleParameterCannotBeZeroRampStrain;
                }

                if (((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.FILM_CURLED ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.FILM_FLAT_GAUGE ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.CUSTOM_RECTANGLE ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.STANDARD_RECTANGLE)
                {
                    if (((TmaProcedure)Procedure).SampleSizeParam1.DoubleValue <= 0 ||
                        ((TmaProcedure)Procedure).SampleSizeParam2.DoubleValue <= 0 ||
                        ((TmaProcedure)Procedure).SampleSizeParam3.DoubleValue <= 0)
                    {
                        IsValid = false;
                        IsValidInfo = Properties.Resources.SampleParameterCannotBeZeroRampStrain;
                    }
                }

                if (((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.kTmaSampleShapeUnknown)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.SampleShapeCannotBeUnknownRampStrain;
                }
            }

            // Same three-step check for SET_STRAIN segments, with the SetStrain messages.
            if (Procedure.Segments.Any(x => x.Type == SegmentType.SET_STRAIN))
            {
                if (((TmaProcedure)Procedure).UserSampleShape != SampleShapesEnum.kTmaSampleShapeUnknown && ((TmaProcedure)Procedure).SampleSizeParam1.DoubleValue <= 0 ||
                    ((TmaProcedure)Procedure).SampleSizeParam2.DoubleValue <= 0)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.SampleParameterCannotBeZeroSetStrain;
                }

                if (((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.FILM_CURLED ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.FILM_FLAT_GAUGE ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.CUSTOM_RECTANGLE ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.STANDARD_RECTANGLE)
                {
                    if (((TmaProcedure)Procedure).SampleSizeParam1.DoubleValue <= 0 ||
                        ((TmaProcedure)Procedure).SampleSizeParam2.DoubleValue <= 0 ||
                        ((TmaProcedure)Procedure).SampleSizeParam3.DoubleValue <= 0)
                    {
                        IsValid = false;
                        IsValidInfo = Properties.Resources.SampleParameterCannotBeZeroSetStrain;

                    }
                }

                if (((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.kTmaSampleShapeUnknown)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.SampleShapeCannotBeUnknownSetStrain;
                }
            }

            // Same three-step check for NANOINDENTATION segments, with the resource messages whose
            // names end in IsoStrain.
            if (Procedure.Segments.Any(x => x.Type == SegmentType.NANOINDENTATION))
            {
                if (((TmaProcedure)Procedure).UserSampleShape != SampleShapesEnum.kTmaSampleShapeUnknown && ((TmaProcedure)Procedure).SampleSizeParam1.DoubleValue <= 0 ||
                    ((TmaProcedure)Procedure).SampleSizeParam2.DoubleValue <= 0)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.SampleParameterCannotBeZeroIsoStrain;
                }

                if (((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.FILM_CURLED ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.FILM_FLAT_GAUGE ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.CUSTOM_RECTANGLE ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.STANDARD_RECTANGLE)
                {
                    if (((TmaProcedure)Procedure).SampleSizeParam1.DoubleValue <= 0 ||
                        ((TmaProcedure)Procedure).SampleSizeParam2.DoubleValue <= 0 ||
                        ((TmaProcedure)Procedure).SampleSizeParam3.DoubleValue <= 0)
                    {
                        IsValid = false;
                        IsValidInfo = Properties.Resources.SampleParameterCannotBeZeroIsoStrain;
                    }
                }

                if (((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.kTmaSampleShapeUnknown)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.SampleShapeCannotBeUnknownIsoStrain;
                }
            }

            // Same three-step check for STRESS_RAMP segments, with the StressRamp messages.
            if (Procedure.Segments.Any(x => x.Type == SegmentType.STRESS_RAMP))
            {
                if (((TmaProcedure)Procedure).UserSampleShape != SampleShapesEnum.kTmaSampleShapeUnknown && ((TmaProcedure)Procedure).SampleSizeParam1.DoubleValue <= 0 ||
                    ((TmaProcedure)Procedure).SampleSizeParam2.DoubleValue <= 0)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.SampleParameterCannotBeZeroStressRamp;
                }

                if (((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.FILM_CURLED ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.FILM_FLAT_GAUGE ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.CUSTOM_RECTANGLE ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.STANDARD_RECTANGLE)
                {
                    if (((TmaProcedure)Procedure).SampleSizeParam1.DoubleValue <= 0 ||
                        ((TmaProcedure)Procedure).SampleSizeParam2.DoubleValue <= 0 ||
                        ((TmaProcedure)Procedure).SampleSizeParam3.DoubleValue <= 0)
                    {
                        IsValid = false;
                        IsValidInfo = Properties.Resources.SampleParameterCannotBeZeroStressRamp;
                    }
                }

                if (((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.kTmaSampleShapeUnknown)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.SampleShapeCannotBeUnknownStressRamp;
                }
            }

            // With a DISPLACE_RECOVER segment, the procedure parameter type must not be NONE, and
            // the method parameter must not be exactly 0. For example, FORCE with 0.5, the default
            // set in UpdateProcedureFromTestType, passes both.
            if (Procedure.Segments.Any(x => x.Type == SegmentType.DISPLACE_RECOVER))
            {
                if (((TmaProcedure)Procedure).ProcedureParameterType == ProcedureParameterTypeEnum.NONE)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.ParameterCannotBeNoneDisplaceRecover;
                }
                else if (((TmaProcedure)Procedure).ProcedureParameterType != ProcedureParameterTypeEnum.NONE && 
                    ((TmaProcedure)Procedure).UserMethodParameter.DoubleValue == 0)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.ParameterValueCannotBeZeroDisplaceRecover;
                }
            }
            else if (((TmaProcedure)Procedure).ProcedureParameterType == ProcedureParameterTypeEnum.STRESS ||
                     ((TmaProcedure)Procedure).ProcedureParameterType == ProcedureParameterTypeEnum.STRAIN)
            {
                // Without a DISPLACE_RECOVER segment, a STRESS or STRAIN parameter type is
                // rejected.
                IsValid = false;
                IsValidInfo = Properties.Resources.ParameterCannotbeStressStrainDisplaceRecover;
            }

            // This runs whatever the segments are. STRESS or STRAIN parameter types get the same
            // three-step dimension check as the segment blocks above.
            if (((TmaProcedure)Procedure).ProcedureParameterType == ProcedureParameterTypeEnum.STRESS ||
                ((TmaProcedure)Procedure).ProcedureParameterType == ProcedureParameterTypeEnum.STRAIN)
            {
                if (((TmaProcedure)Procedure).UserSampleShape != SampleShapesEnum.kTmaSampleShapeUnknown && ((TmaProcedure)Procedure).SampleSizeParam1.DoubleValue <= 0 ||
                    ((TmaProcedure)Procedure).SampleSizeParam2.DoubleValue <= 0)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.SampleParamterCannotBeZeroStressStrainParameter;
                }

                if (((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.FILM_CURLED ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.FILM_FLAT_GAUGE ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.CUSTOM_RECTANGLE ||
                    ((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.STANDARD_RECTANGLE)
                {
                    if (((TmaProcedure)Procedure).SampleSizeParam1.DoubleValue <= 0 ||
                        ((TmaProcedure)Procedure).SampleSizeParam2.DoubleValue <= 0 ||
                        ((TmaProcedure)Procedure).SampleSizeParam3.DoubleValue <= 0)
                    {
                        IsValid = false;
                        IsValidInfo = Properties.Resources.SampleParamterCannotBeZeroStressStrainParameter;
                    }
                }

                if (((TmaProcedure)Procedure).UserSampleShape == SampleShapesEnum.kTmaSampleShapeUnknown)
                {
                    IsValid = false;
                    IsValidInfo = Properties.Resources.SampleShapeCannotBeUnknownStressStrainParameter;
                }
            }

            // This block changes data rather than validating it. Each ModulateForceSegment's
            // MaxValue is recomputed on every validation, so it follows FEP PreLoadForceUI
            // changes, which trigger ValidateTest through FepOnPropertyChanged.
            if (Procedure.Segments.Any(x => x.Type == SegmentType.MODULATE_FORCE))
            {
                foreach (var segment in Procedure.Segments)
                {
                    if (segment is ModulateForceSegment modSegment)
                    {
                        double preLoadValue = fep.PreLoadForceUI;
                        double userDefinedForce = ((ITmaProcedure) Procedure).UserPreLoadForce.DoubleValue;

                        // The result is the absolute value of FEP preload plus user preload minus
                        // 1.2. For example, 0.05 + 0.1 gives |0.15 − 1.2| = 1.05. A sum above 1.2,
                        // such as 1.5, gives 0.3.
                        double result = Math.Abs(preLoadValue + userDefinedForce - 1.2);

                        // The value is rounded to four decimal places, so 1.049999 becomes 1.05.
                        modSegment.MaxValue = Math.Round(result, 4);
                    }
                }
            }

            // A MEASURE segment needs the FEP ProbeZeroed value to be exactly 1.
            if (Procedure.Segments.Any(x => x.Type == SegmentType.MEASURE) && fep.ProbeZeroed != 1)
            {
                IsValid = false;
                IsValidInfo = Properties.Resources.MeasureSegmentInvalidateText;
            }
        }

        /// <summary>
        /// Builds the instrument command from the test's own Procedure. Doubles are narrowed to
        /// float, and the enum shape and parameter fields are copied as they are.
        /// LoadInstrumentProcedureSetupSectionIntoTest reads these fields back.
        /// </summary>
        public override IMercuryProcedure CreateInstrumentProcedureFromUiProcedure(IMercuryInstrument instrument, IProcedure fromUiProcedure, bool allowInstrumentValuesToOverrideProvidedValues)
        {
            var instrumentCmd = new TMACmdSetProcedureAction();

            // If the new command's setup section is not TMASetupSectionData, the command is
            // returned as built, with no TMA fields set.
            if (!(instrumentCmd.SetupSection is TMASetupSectionData cmdData))
            {
                return instrumentCmd;
            }

            var nodes = InstrumentService.Nodes.ToList();
            var fep = (IMercuryTMAFEP)nodes.Find(n => n.Role == MercuryNodeRole.FEP);

            cmdData.SampleSizeParam1 = (float)((ITmaProcedure) Procedure).SampleSizeParam1.DoubleValue;
            cmdData.SampleSizeParam2 = (float)((ITmaProcedure) Procedure).SampleSizeParam2.DoubleValue;
            cmdData.SampleSizeParam3 = (float)((ITmaProcedure) Procedure).SampleSizeParam3.DoubleValue;

            cmdData.MethodParameter = (float) ((ITmaProcedure) Procedure).UserMethodParameter.DoubleValue;

            cmdData.UsePostTestTempWindow = ((ITmaProcedure) Procedure).UsePostTestTempWindow;

            // The window bounds are copied only when the window is enabled. Otherwise the command
            // keeps its own default bounds, whatever the UI values are.
            if (cmdData.UsePostTestTempWindow)
            {
                cmdData.MinPostTestTempWindowVal = (float)((ITmaProcedure) Procedure).UserMinPostTestTempWindowVal.DoubleValue;
                cmdData.MaxPostTestTempWindowVal = (float)((ITmaProcedure) Procedure).UserMaxPostTestTempWindowVal.DoubleValue;
            }

            cmdData.PostTestOpenFurnace = ((ITmaProcedure) Procedure).UserPostTestOpenFurnace;
            cmdData.PostTestProbeUp = ((ITmaProcedure) Procedure).UserPostTestProbeUp;
            cmdData.PostTestCoolerOff = ((ITmaProcedure) Procedure).UserPostTestCoolerOff;
            cmdData.PreTestAutoZeroDimension = ((ITmaProcedure) Procedure).UserPreTestAutoZeroDimension;

            cmdData.ProcedureParameterType = ((ITmaProcedure) Procedure).ProcedureParameterType;

            cmdData.ProcedureMode = ((ITmaProcedure) Procedure).UserProcedureMode;
            // The shape goes out as a uint and is cast back to SampleShapesEnum on load.
            cmdData.SampleShape = (uint)((ITmaProcedure) Procedure).UserSampleShape;
            cmdData.AirCoolEnable = ((ITmaProcedure) Procedure).UserAirCoolEnable;

            cmdData.StaticTrayWeight = (float)((ITmaProcedure) Procedure).UserStaticTrayWeight.DoubleValue;
            cmdData.PreLoadForce = (float)((ITmaProcedure) Procedure).UserPreLoadForce.DoubleValue;
            cmdData.UseDefaultPreloadForce = ((ITmaProcedure) Procedure).UseDefaultPreloadForce;

            return instrumentCmd;
        }

        /// <summary>
        /// Copies another test into this one with the GUID flag off. After base.CopyFrom, the
        /// current procedure is cleared, replaced by a clone of the source's procedure, and the
        /// source's test type is applied.
        /// </summary>
        public override void CopyFrom(object o)
        {
            bool hold = _updateProcedureGuid;
            _updateProcedureGuid = false;
            base.CopyFrom(o);
            var toCopy = o as TmaTest;
            CheckParameter.ForAsFailure(toCopy, null);

            // The property setter is used to clear the old procedure before the clone is assigned,
            // rather than overwriting it in one step.
            if (_procedure != null)
            {
                Procedure = null;
            }

            if (toCopy != null)
            {
                // A clone is taken, so later edits to either test's procedure don't affect the
                // other.
                Procedure = (TmaProcedure)toCopy._procedure.Clone();
                // TestTypeField writes ProcedureType on the current Procedure, so it must run
                // after the clone is assigned. Otherwise the type would land on the procedure that
                // was just replaced.
                TestTypeField(toCopy.TestType);
            }

            // The flag is restored without calling RegenerateProcedureGuidIfAllowed. Callers such
            // as Clone set the GUID themselves.
            _updateProcedureGuid = hold;
        }

        /// <summary>
        /// Creates a design-status test on the same services, copies this test into it, then gives
        /// it a fresh procedure GUID so the copy's procedure ID differs from the source's.
        /// </summary>
        public override object Clone()
        {
            // The constructor runs its full instrument-based setup, which CopyFrom then overwrites
            // with this test's data.
            var myClone = new TmaTest(TestService, _dispatcher, UnitsService, InstrumentService, ApplicationService, MercuryTestStatus.Design);

            myClone.CopyFrom(this);

            // Now reset the Test ID with this new copy.
            myClone.ProcedureId = Guid.NewGuid();

            return myClone;
        }

        /// <summary>
        /// After the base update, sets the parameter type and method parameter for the new test
        /// type. DISPLACE_RECOVER gets FORCE with 0.5, ForceRamp gets STRESS with 0.05, SET_FORCE
        /// gets STRAIN with 1, and every other type gets NONE with 0.
        /// </summary>
        protected override void UpdateProcedureFromTestType()
        {
            base.UpdateProcedureFromTestType();
            
            if (TestType == MercuryProcedureType.DISPLACE_RECOVER)
            {
                ((TmaProcedure)Procedure).ProcedureParameterType = ProcedureParameterTypeEnum.FORCE;
                ((TmaProcedure)Procedure).UserMethodParameter.DoubleValue = 0.5;
            }
            else if (TestType == MercuryProcedureType.ForceRamp)
            {
                ((TmaProcedure)Procedure).ProcedureParameterType = ProcedureParameterTypeEnum.STRESS;
                ((TmaProcedure)Procedure).UserMethodParameter.DoubleValue = 0.05;
            }
            else if (TestType == MercuryProcedureType.SET_FORCE)
            {
                ((TmaProcedure)Procedure).ProcedureParameterType = ProcedureParameterTypeEnum.STRAIN;
                ((TmaProcedure)Procedure).UserMethodParameter.DoubleValue = 1;
            }
            else
            {
                ((TmaProcedure)Procedure).ProcedureParameterType = ProcedureParameterTypeEnum.NONE;
                ((TmaProcedure)Procedure).UserMethodParameter.DoubleValue = 0;
            }

            // hook up period recalculation
            if (TestType == MercuryProcedureType.MODULATE_TEMPERATURE)
            {
                // The handler is attached only when a ModulateTemperatureSegment exists (see
                // HookUpModulatedPeriodRecalculate).
                HookUpModulatedPeriodRecalculate();
            }
        }

        /// <summary>
        /// Sets the test type without running UpdateProcedureFromTestType, so the parameter
        /// defaults there are not reapplied. CopyFrom relies on this to keep the copied procedure's
        /// parameters.
        /// </summary>
        public override void TestTypeField(MercuryProcedureType testType)
        {
            // The backing field is written directly, then the type is passed on to the procedure,
            // and TestType change is raised by name.
            _testType = testType;

            // hook up period recalculation
            if (_testType == MercuryProcedureType.MODULATE_TEMPERATURE)
            {
                HookUpModulatedPeriodRecalculate();
            }

            Procedure.ProcedureType = _testType;
            RaisePropertyChanged("TestType");
        }
        
        /// <summary>
        /// Subscribes to the first ModulateTemperatureSegment only. A procedure without one is left
        /// unhooked, and later segments are not watched.
        /// </summary>
        protected void HookUpModulatedPeriodRecalculate()
        {
            var modSegment = Procedure.Segments.OfType<ModulateTemperatureSegment>().FirstOrDefault();
            if (modSegment != null)
            {
                modSegment.PropertyChanged += ModulatePeriodChange;
            }
        }

        /// <summary>
        /// A change to Value2 of a ModulateTemperatureSegment triggers RecalculateTemplate. Other
        /// properties, and other senders, are ignored.
        /// </summary>
        private void ModulatePeriodChange(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (sender is ModulateTemperatureSegment && propertyChangedEventArgs.PropertyName == "Value2")
            {
                RecalculateTemplate();
            }
        }

        /// <summary>
        /// Detaches the handler from the first ModulateTemperatureSegment. First throws
        /// InvalidOperationException when the procedure has none.
        /// </summary>
        private void UnHookModulatedPeriodRecalculate()
        {
            Procedure.Segments.OfType<ModulateTemperatureSegment>().First().PropertyChanged -= ModulatePeriodChange;
        }

        protected override void UpdateTestFromStandard()
        {
            if (Standard.StandardType == MercuryStandardType.PERCENT_STRAIN)
            {
                var test = (MercuryCTEStandard) Standard;
            }
            else
            {
                var test = (MercuryTemperatureKCellStandard) Standard;
            }
            base.UpdateTestFromStandard();
        }

        /// <summary>
        /// No TMA test type is blocked here: the result is always true with an empty reason.
        /// </summary>
        protected override bool CanRunTestType(out string reason)
        {
            reason = "";
            return true;
        }

        /// <summary>
        /// Procedures for this test are TmaProcedure instances built from the test's units,
        /// instrument and notification services. The casts throughout this file depend on that.
        /// </summary>
        public override IProcedure CreateDerivedProcedure()
        {
            return new TmaProcedure(UnitsService, InstrumentService, TestService.NotificationService);
        }

        /// <summary>
        /// Whether the current test type supports TemperatureCalLowerLimit / TemperatureCalUpperLimit binding
        /// (Temperature Calibration = 12, Temperature KCell Calibration = 7).
        /// </summary>
        private bool SupportsTemperatureCalLimitBindings =>
            TestType == MercuryProcedureType.CalibrationTemperature ||
            TestType == MercuryProcedureType.TMA_TEMPERATURE_KCELL;

        /// <summary>
        /// Low end of Temperature Cal / Temperature KCell session temperature range (Procedure EquilibrateSegment.Value as °C).
        /// </summary>
        public string TemperatureCalLowerLimit
        {
            // Returns null for test types that don't support the binding, or when the procedure or
            // its segments are missing. It also returns null when there is no EquilibrateSegment.
            // Otherwise it returns the first one's Value string as it is.
            get
            {
                if (!SupportsTemperatureCalLimitBindings || Procedure?.Segments == null)
                {
                    return null;
                }

                return Procedure.Segments.OfType<EquilibrateSegment>().FirstOrDefault()?.Value;
            }
            set
            {
                // Writes are silently ignored under the same conditions as the getter. The change
                // notification is raised only when a segment was actually updated.
                if (!SupportsTemperatureCalLimitBindings || Procedure?.Segments == null)
                {
                    return;
                }

                var segment = Procedure.Segments.OfType<EquilibrateSegment>().FirstOrDefault();
                if (segment == null)
                {
                    return;
                }

                segment.Value = value;
                RaisePropertyChanged(nameof(TemperatureCalLowerLimit));
            }
        }

        /// <summary>
        /// High end for Temperature Cal / Temperature KCell (Procedure RampSegment.Value2 / temperature setting as °C).
        /// </summary>
        public string TemperatureCalUpperLimit
        {
            // Reads Value2 of the first RampSegment, with the same null rules as the lower limit.
            get
            {
                if (!SupportsTemperatureCalLimitBindings || Procedure?.Segments == null)
                {
                    return null;
                }

                return Procedure.Segments.OfType<RampSegment>().FirstOrDefault()?.Value2;
            }
            set
            {
                if (!SupportsTemperatureCalLimitBindings || Procedure?.Segments == null)
                {
                    return;
                }

                var segment = Procedure.Segments.OfType<RampSegment>().FirstOrDefault();
                if (segment == null)
                {
                    return;
                }

                segment.Value2 = value;
                RaisePropertyChanged(nameof(TemperatureCalUpperLimit));
            }
        }

        /// <summary>
        /// Maps current in-memory procedure segments to Temperature Cal / Temperature KCell option checkboxes.
        /// Callers that use non-default segment lists (e.g. custom <see cref="TmaProcedure.Segments"/> content after
        /// <see cref="Test.FromProcedure"/>) should call this so options agree.
        /// </summary>
        public void ReconcileTemperatureCalCheckboxFlagsFromProcedure()
        {
            // Only turns checkboxes on, and never clears one. A MeasureSegment sets CheckBox3 and
            // an IsoThermalSegment sets CheckBox2, so a procedure loaded with those segments shows
            // the matching options ticked.
            if (!SupportsTemperatureCalLimitBindings || Procedure?.Segments == null)
            {
                return;
            }

            if (Procedure.Segments.Any(x => x is MeasureSegment) && CheckBox3 == false)
            {
                CheckBox3 = true;
            }

            if (Procedure.Segments.Any(x => x is IsoThermalSegment) && CheckBox2 == false)
            {
                CheckBox2 = true;
            }
        }

        /// <summary>
        /// Refreshes both limit bindings after segment values are changed directly rather than
        /// through the limit properties.
        /// </summary>
        private void NotifyTemperatureCalLimitPropertiesChanged()
        {
            RaisePropertyChanged(nameof(TemperatureCalLowerLimit));
            RaisePropertyChanged(nameof(TemperatureCalUpperLimit));
        }

        /// <summary>
        /// Writes the upper limit into the first RampSegment's Value2 and the lower limit into the
        /// first EquilibrateSegment's Value, both formatted with "G". For example, 600f becomes
        /// "600" and 1.5f becomes "1.5". The number is formatted with the current culture, so the
        /// decimal separator follows the culture in effect.
        /// </summary>
        protected override void SetRecalculatedUpperLowerTemplateValues(float upperLimit, float lowerLimit)
        {
            // Without a RAMP segment, a debug message is logged and nothing changes, not even the
            // equilibrate value.
            if (!Procedure.Segments.Any(x => x.Type == SegmentType.RAMP))
            {
                TestService.NotificationService.LogDebugMessage(
                    "Failed to adjust upper and lower limit of template in test due to missing segments", false, null);
                return;
            }

            // The lookup relies on a segment whose Type is RAMP being a RampSegment. Otherwise
            // First would throw here.
            var rampSegment = Procedure.Segments.OfType<RampSegment>().First();
            rampSegment.Value2 = upperLimit.ToString("G");

            // The equilibrate value is optional: without one, only the upper limit is written.
            if (Procedure.Segments.Any(x => x.Type == SegmentType.EQUILIBRATE))
            {
                var equSegment = Procedure.Segments.OfType<EquilibrateSegment>().First();
                equSegment.Value = lowerLimit.ToString("G");
            }

            NotifyTemperatureCalLimitPropertiesChanged();
        }

        /// <summary>
        /// Only TEMPERATURE and PERCENT_STRAIN standards get a TMA-specific instance. Any other
        /// type returns null.
        /// </summary>
        protected override MercuryStandard CreateInstrumentStandard(MercuryStandardType type)
        {
            switch (type)
            {
                case MercuryStandardType.TEMPERATURE:
                    return new MercuryTemperatureKCellStandard(); 
                case MercuryStandardType.PERCENT_STRAIN:
                    return new MercuryCTEStandard();                                                                                                       
                default:
                    return null;
            }
        }

        /// <summary>
        /// Picks the standard list by test type. The four temperature-calibration types use
        /// TemperatureStandardList, and SET_STRAIN, SET_STRAIN_1100, TMA_CTE and RAMP_STRAIN use
        /// StandardCTEList. Every other type goes to the base version and returns early, skipping
        /// the steps below.
        /// </summary>
        protected override void SetStandardList(bool refreshTemplate = true)
        {
            if (TestType == MercuryProcedureType.CalibrationTemperature || TestType == MercuryProcedureType.TEMPERATURE_CAL_HC ||
                TestType == MercuryProcedureType.TMA_TEMPERATURE_KCELL || TestType == MercuryProcedureType.TMA_TEMPERATURE_KCELL_HC)
            {
                // The list is copied into a new List, so the inserts and removals below don't
                // change the service's own list.
                _standardList = new List<MercuryStandard>(TestService.TemperatureStandardList);
            }
            else if (TestType == MercuryProcedureType.SET_STRAIN || TestType == MercuryProcedureType.SET_STRAIN_1100 || TestType == MercuryProcedureType.TMA_CTE || TestType == MercuryProcedureType.RAMP_STRAIN)
            {
                _standardList = new List<MercuryStandard>(TestService.StandardCTEList);
            }
            else
            {
                base.SetStandardList(refreshTemplate);
                return;
            }

            // When a standard is already selected, the list entry with the same UserName is
            // replaced by the selected instance. If there is no such entry, the selected instance
            // is appended. Either way, the selection ends up being an object that is in the list.
            if (_standard != null)
            {
                if (_standardList != null)
                {
                    // Find Standard in standard list, replace it with the instance if it already exists.
                    int index = _standardList.FindIndex(item => item.UserName == Standard.UserName);
                    if (index >= 0)
                    {
                        // For a CTE standard, the list entry's TemperatureCteDict is copied into a
                        // new dictionary on the selected instance before the swap. The selection
                        // therefore takes the entry's table without sharing the dictionary object.
                        if (_standard.StandardType == MercuryStandardType.PERCENT_STRAIN)
                        {
                            ((MercuryCTEStandard)_standard).TemperatureCteDict = new Dictionary<float, float>(((MercuryCTEStandard)_standardList[index]).TemperatureCteDict);
                        }
                        // Remove then insert at the same index replaces the entry in place, so the
                        // list order stays the same.
                        _standardList.RemoveAt(index);
                        _standardList.Insert(index, _standard);
                    }
                    else
                    {
                        _standardList.Add(_standard);
                        RaisePropertyChanged("StandardList");
                    }

                    // And then find it in the standardlist
                    index = _standardList.FindIndex(item => item.UserName == Standard.UserName);
                    // The selection is looked up again by UserName. If nothing matches, the first
                    // list entry is used, which throws when the list is empty.
                    _standard = index >= 0 ? _standardList[index] : _standardList[0];
                }
            }
            else if(_standardList != null)
            {
                // Only TMA6000 instruments get a default standard when none is selected. On other
                // instruments _standard stays null. FirstOrDefault also leaves it null when no
                // default of the wanted kind is in the list.
                if (InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA6000)
                {
                    if (TestType == MercuryProcedureType.CalibrationTemperature || TestType == MercuryProcedureType.TMA_TEMPERATURE_KCELL)
                    {
                        // CalibrationTemperature and TMA_TEMPERATURE_KCELL take the current
                        // default temperature standard. Any other type that reaches this point
                        // takes the current default CTE standard.
                        _standard = StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.CURRENT_DFLT_TEMPERATURE);
                    }
                    else 
                    {
                        _standard = StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.CURRENT_DFLT_CTE);
                    }
                }
                
            }

            // Both properties are announced and a GUID regeneration is requested on every path
            // through this method except the base delegation.
            RaisePropertyChanged("StandardList");
            RaisePropertyChanged("Standard");
            RegenerateProcedureGuidIfAllowed("Standard");

            // UpdateTestToCurrentParameters passes false to skip the template recalculation.
            if (refreshTemplate)
            {
                RecalculateTemplate();
            }
        }

        /// <summary>
        /// Skips the base CTE handling on TMA_HC instruments. Then, for CTE standards only, resets
        /// the first RampSegment's backing values and applies the instrument's temperature limits
        /// to the template.
        /// </summary>
        protected override void UpdateTestBasedOnCTEStandard()
        {
            if (InstrumentService.GetInstrumentType != MercuryInstrumentTypes.TMA_HC)
            {
                base.UpdateTestBasedOnCTEStandard();
            }

            // Non-CTE standards stop here, after the base call where it applies.
            if (!(Standard is MercuryCTEStandard))
            {
                return;
            }

            // First throws when the procedure has no RampSegment.
            var rampSegment = Procedure.Segments.OfType<RampSegment>().First();

            // The backing values are set to 1 and 120 directly. The limits written by
            // SetRecalculatedUpperLowerTemplateValues afterwards are formatted from the
            // instrument's Max and Min temperatures.
            rampSegment.SetBackingDouble1(1);
            rampSegment.SetBackingDouble2(120);

            SetRecalculatedUpperLowerTemplateValues(InstrumentService.Limits.MaxTemperature, InstrumentService.Limits.MinTemperature);
        }   

        /// <summary>
        /// A CoolerType change on the instrument triggers revalidation after the base handling.
        /// </summary>
        protected override void InstrumentServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.InstrumentServiceOnPropertyChanged(sender, args);
            if (args.PropertyName == "CoolerType")
            {
                ValidateTest();
            }
        }

        /// <summary>
        /// Pan numbers are always accepted for TMA tests.
        /// </summary>
        protected override bool PanNumbersValid()
        {
            return true;
        }

        #region Overrides of DisposableBase

        /// <summary>
        /// The FEP handler is removed before base disposal. Otherwise the FEP event would still
        /// hold this test and keep calling FepOnPropertyChanged after disposal.
        /// </summary>
        public override void Dispose()
        {
            if (InstrumentService != null && InstrumentService.FEP != null)
            {
                InstrumentService.FEP.PropertyChanged -= FepOnPropertyChanged;
            }
            base.Dispose();
        }
        #endregion

        #region Overrides of Test

        public override void UpdateTestToCurrentParameters()
        {
            base.UpdateTestToCurrentParameters();

            // On TMA6000 with the post-test window disabled, the window values are reset to 21 and
            // 25 each time. Re-enabling the window then starts from those values.
            if (!((TmaProcedure) Procedure).UsePostTestTempWindow &&
                InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA6000)
            {
                ((TmaProcedure) Procedure).UserMinPostTestTempWindowVal.DoubleValue = 21;
                ((TmaProcedure) Procedure).UserMaxPostTestTempWindowVal.DoubleValue = 25;
            }

            // Rebuilds the standard list without recalculating the template.
            SetStandardList(false);
        }

        #endregion

        /// <summary>
        /// Adds or removes an IsoThermalSegment when option 2 is ticked or unticked. Where it goes,
        /// and the number passed to its constructor, depend on the test type and the instrument.
        /// Each "break" inside an insert path exits the whole switch. Unticking removes only the
        /// first IsoThermalSegment. Test types not listed are ignored.
        /// </summary>
        protected override void Checkbox2ProcedureHandling(bool checkBox2Value)
        {
            switch (TestType)
            {
                case MercuryProcedureType.CalibrationTemperature:
                case MercuryProcedureType.TMA_TEMPERATURE_KCELL:
                case MercuryProcedureType.TMA_EXPANSION:
                case MercuryProcedureType.TMA_PENETRATION:
                case MercuryProcedureType.TMA_FLEXURE:
                case MercuryProcedureType.TMA_ISO_HC:
                    if (checkBox2Value == true)
                    {
                        // Nothing is inserted when an IsoThermalSegment already exists, so ticking
                        // twice doesn't duplicate it.
                        if (!Procedure.Segments.Any(x => x is IsoThermalSegment))
                        {
                            // On TMA_HC, the segment goes right after the last humidity segment
                            // when the procedure has humidity but no measure segment. For example,
                            // [Equilibrate, Humidity, Ramp] becomes [Equilibrate, Humidity,
                            // IsoThermal, Ramp].
                            if (InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA_HC)
                            {
                                if (Procedure.Segments.Any(x => x is MercuryHumiditySegment))
                                {
                                    if (!Procedure.Segments.Any(x => x is MeasureSegment))
                                    {
                                        Procedure.Segments.Insert(
                                            Procedure.Segments.IndexOf(
                                                Procedure.Segments.Last(x => x is MercuryHumiditySegment)) + 1,
                                            new IsoThermalSegment(UnitsService, InstrumentService, 1));
                                        break;
                                    }
                                }
                                // In every other TMA_HC case it goes after the last
                                // MeasureSegment. Last throws InvalidOperationException when there
                                // is none.
                                Procedure.Segments.Insert(
                                    Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is MeasureSegment))+1,
                                    new IsoThermalSegment(UnitsService, InstrumentService, 1));
                                break;
                            }

                            // On other instruments the same rule applies, with the last
                            // EquilibrateSegment as the anchor when no measure segment exists.
                            // Otherwise the segment goes after the last MeasureSegment, and Last
                            // throws when there is none.
                            if (Procedure.Segments.Any(x => x is EquilibrateSegment))
                            {
                                if (!Procedure.Segments.Any(x => x is MeasureSegment))
                                {
                                    Procedure.Segments.Insert(
                                        Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is EquilibrateSegment))+1,
                                        new IsoThermalSegment(UnitsService, InstrumentService, 5));
                                    break;
                                }
                            }
                            Procedure.Segments.Insert(
                                Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is MeasureSegment))+1,
                                new IsoThermalSegment(UnitsService, InstrumentService, 5));
                            break;
                        }
                    }
                    if (checkBox2Value == false)
                    {
                        // Unticking removes the first IsoThermalSegment, if any. Other
                        // IsoThermalSegments stay.
                        var item = Procedure.Segments.FirstOrDefault(x => x is IsoThermalSegment);
                        if (item != null) Procedure.Segments.Remove(item);
                    }
                    break;

                // These force test types follow the same placement rules as the group above. Only
                // some constructor arguments differ: 5 after a humidity segment on TMA_HC, and 1
                // after a measure segment there.
                case MercuryProcedureType.ForceRamp:
                case MercuryProcedureType.DISPLACE_RECOVER:
                case MercuryProcedureType.SET_FORCE:
                case MercuryProcedureType.STRESS_RAMP_UNCORRECTED_DIMENSION:
                    if (checkBox2Value == true)
                    {
                        if (!Procedure.Segments.Any(x => x is IsoThermalSegment))
                        {
                            if (InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA_HC)
                            {
                                if (Procedure.Segments.Any(x => x is MercuryHumiditySegment))
                                {
                                    if (!Procedure.Segments.Any(x => x is MeasureSegment))
                                    {
                                        Procedure.Segments.Insert(
                                            Procedure.Segments.IndexOf(
                                                Procedure.Segments.Last(x => x is MercuryHumiditySegment)) + 1,
                                            new IsoThermalSegment(UnitsService, InstrumentService, 5));
                                        break;
                                    }
                                }
                                Procedure.Segments.Insert(
                                    Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is MeasureSegment))+1,
                                    new IsoThermalSegment(UnitsService, InstrumentService, 1));
                                break;
                            }

                            if (Procedure.Segments.Any(x => x is EquilibrateSegment))
                            {
                                if (!Procedure.Segments.Any(x => x is MeasureSegment))
                                {
                                    Procedure.Segments.Insert(
                                        Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is EquilibrateSegment))+1,
                                        new IsoThermalSegment(UnitsService, InstrumentService, 5));
                                    break;
                                }
                            }
                            Procedure.Segments.Insert(
                                Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is MeasureSegment))+1,
                                new IsoThermalSegment(UnitsService, InstrumentService, 5));
                            break;
                        }
                    }
                    if (checkBox2Value == false)
                    {
                        var item = Procedure.Segments.FirstOrDefault(x => x is IsoThermalSegment);
                        if (item != null) Procedure.Segments.Remove(item);
                    }
                    break;

                // For this type, option 2 swaps between a plain step-humidity segment and its
                // abort variant, placed right after the first IsoThermalSegment.
                case MercuryProcedureType.TMA_RH_STEP_HUMIDITY:
                    if (checkBox2Value == true)
                    {
                        // Ticking removes the first MercuryStepHumiditySegment before the insert
                        // index is computed. The index therefore refers to the shortened list.
                        // First throws when there is no IsoThermalSegment.
                        if (!Procedure.Segments.Any(x => x is TmaRHStepHumidityAbortSegment))
                        {
                            var item = Procedure.Segments.FirstOrDefault(x => x is MercuryStepHumiditySegment);
                            if (item != null) Procedure.Segments.Remove(item);
                            Procedure.Segments.Insert(Procedure.Segments.IndexOf(Procedure.Segments.First(x => x is IsoThermalSegment))+1, new TmaRHStepHumidityAbortSegment(UnitsService, InstrumentService));
                        }
                    }
                    else
                    {
                        // Unticking removes the abort variant and, only when one was removed,
                        // inserts a plain step segment in its place.
                        var item = Procedure.Segments.FirstOrDefault(x => x is TmaRHStepHumidityAbortSegment);
                        if (item != null)
                        {
                            Procedure.Segments.Remove(item);
                            Procedure.Segments.Insert(Procedure.Segments.IndexOf(Procedure.Segments.First(x => x is IsoThermalSegment))+1, new MercuryStepHumiditySegment(UnitsService, InstrumentService));
                        }
                    }
                    break;

                case MercuryProcedureType.TMA_STABILITY:
                    // Stability procedures may already hold one IsoThermalSegment, so a second is
                    // allowed. Ticking adds one after the last humidity segment only while there
                    // is at most one, and only when a humidity segment exists.
                    if (checkBox2Value == true && Procedure.Segments.OfType<IsoThermalSegment>().Count() <= 1)
                    {
                        if (Procedure.Segments.Any(x => x is MercuryHumiditySegment))
                        {
                            Procedure.Segments.Insert(
                                Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is MercuryHumiditySegment))+1,
                                new IsoThermalSegment(UnitsService, InstrumentService, 60));
                        }
                    }
                    if (checkBox2Value == false)
                    {
                        var item = Procedure.Segments.FirstOrDefault(x => x is IsoThermalSegment);
                        if (item != null) Procedure.Segments.Remove(item);
                    }
                    break;

                // For CTE procedures, the segment goes after the last EquilibrateSegment when
                // there is one. The constructor argument is 5 on TMA6000 and 1 otherwise.
                case MercuryProcedureType.TMA_CTE:
                    if (checkBox2Value == true)
                    {
                        if (!Procedure.Segments.Any(x => x is IsoThermalSegment))
                        {
                            if (Procedure.Segments.Any(x => x is EquilibrateSegment))
                            {
                                Procedure.Segments.Insert(
                                    Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is EquilibrateSegment))+1,
                                    new IsoThermalSegment(UnitsService, InstrumentService, InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA6000 ? 5 : 1));
                            }
                            else if (Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is RampSegment)) < 1)
                            {
                                // Reached when the last RampSegment is at index 0: the new segment
                                // goes first. Last throws when the procedure has no RampSegment at
                                // all.
                                Procedure.Segments.Insert(0, new IsoThermalSegment(UnitsService, InstrumentService, InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA6000 ? 5 : 1));
                            }
                            else
                            {
                                // Otherwise it is inserted at the ramp's index minus one. For
                                // example, in [A, B, Ramp] the ramp is at 2, so the result is [A,
                                // IsoThermal, B, Ramp].
                                Procedure.Segments.Insert(
                                    Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is RampSegment)) - 1,
                                    new IsoThermalSegment(UnitsService, InstrumentService, InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA6000 ? 5 : 1));
                            }
                        }
                    }
                    if (checkBox2Value == false)
                    {
                        var item = Procedure.Segments.FirstOrDefault(x => x is IsoThermalSegment);
                        if (item != null) Procedure.Segments.Remove(item);
                    }
                    break;

                // Ramp-strain procedures may already hold one IsoThermalSegment. A new one goes
                // after the last ModulateTemperatureSegment, and only when such a segment exists.
                case MercuryProcedureType.RAMP_STRAIN:
                    if (checkBox2Value == true && Procedure.Segments.OfType<IsoThermalSegment>().Count() <= 1)
                    {
                        if (Procedure.Segments.Any(x => x is ModulateTemperatureSegment))
                        {
                            Procedure.Segments.Insert(
                                Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is ModulateTemperatureSegment))+1,
                                new IsoThermalSegment(UnitsService, InstrumentService, 10));
                        }
                    }
                    if (checkBox2Value == false)
                    {
                        var item = Procedure.Segments.FirstOrDefault(x => x is IsoThermalSegment);
                        if (item != null) Procedure.Segments.Remove(item);
                    }
                    break;

                // VISC_HC adds the segment after the last ModulateForceSegment, and does nothing
                // when there is none.
                case MercuryProcedureType.TMA_VISC_HC:
                    if (checkBox2Value == true)
                    {
                        if (!Procedure.Segments.Any(x => x is IsoThermalSegment))
                        {
                            if (Procedure.Segments.Any(x => x is ModulateForceSegment))
                            {
                                Procedure.Segments.Insert(
                                    Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is ModulateForceSegment))+1,
                                    new IsoThermalSegment(UnitsService, InstrumentService, InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA6000 ? 5 : 1));
                            }
                        }
                    }
                    if (checkBox2Value == false)
                    {
                        var item = Procedure.Segments.FirstOrDefault(x => x is IsoThermalSegment);
                        if (item != null) Procedure.Segments.Remove(item);
                    }
                    break;

                // The segment goes after the last ModulateTemperatureSegment, with argument 10 on
                // TMA6000 and 1 otherwise.
                case MercuryProcedureType.MODULATE_TEMPERATURE:
                    if (checkBox2Value == true)
                    {
                        if (!Procedure.Segments.Any(x => x is IsoThermalSegment))
                        {
                            if (Procedure.Segments.Any(x => x is ModulateTemperatureSegment))
                            {
                                Procedure.Segments.Insert(
                                    Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is ModulateTemperatureSegment))+1,
                                    new IsoThermalSegment(UnitsService, InstrumentService, InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA6000 ? 10 : 1));
                                // The template is recalculated only on the insert path. Removing
                                // the segment below does not trigger it.
                                RecalculateTemplate();
                            }
                        }
                    }
                    if (checkBox2Value == false)
                    {
                        var item = Procedure.Segments.FirstOrDefault(x => x is IsoThermalSegment);
                        if (item != null) Procedure.Segments.Remove(item);
                    }
                    break;
            }
        }

        /// <summary>
        /// Option 1 toggles an EquilibrateSegment at a fixed position. Ticking removes it only if
        /// it is at that position, and unticking inserts one there if it is missing. The position
        /// (0 or 1) and the constructor argument (50 or 25) depend on test type and instrument. The
        /// humidity and stability types instead manage abort segments.
        /// </summary>
        protected override void Checkbox1ProcedureHandling(bool checkBox1Value)
        {
            switch (TestType)
            {
                case MercuryProcedureType.TMA_STANDARD:
                case MercuryProcedureType.STRESS_RAMP_UNCORRECTED_DIMENSION:
                    if (InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA6000)
                    {
                        if (checkBox1Value == true)
                        {
                            // The Any() test comes first, so Segments[1] is read only when some
                            // EquilibrateSegment exists. An EquilibrateSegment at another index is
                            // left alone.
                            if (Procedure.Segments.OfType<EquilibrateSegment>().Any() && Procedure.Segments[1] is EquilibrateSegment)
                            {
                                Procedure.Segments.RemoveAt(1);
                            }
                        }

                        if (checkBox1Value == false)
                        {
                            if (!(Procedure.Segments[1] is EquilibrateSegment))
                            {
                                // Here TMA6000 uses argument 50, while other instruments use 25 at
                                // the same index 1.
                                Procedure.Segments.Insert(1, new EquilibrateSegment(UnitsService, InstrumentService, 50));
                            }
                        }
                    }
                    else
                    {
                        if (checkBox1Value == true)
                        {
                            if (Procedure.Segments.OfType<EquilibrateSegment>().Any() && Procedure.Segments[1] is EquilibrateSegment)
                            {
                                Procedure.Segments.RemoveAt(1);
                            }
                        }

                        if (checkBox1Value == false)
                        {
                            if (!(Procedure.Segments[1] is EquilibrateSegment))
                            {
                                Procedure.Segments.Insert(1, new EquilibrateSegment(UnitsService, InstrumentService, 25));
                            }
                        }
                    }
                    break;

                // On TMA6000 the equilibrate sits at index 1 with argument 50. On other
                // instruments it sits at index 0 with argument 25.
                case MercuryProcedureType.TMA_RH_STEPPED_ISOTHERMAL:
                    if (InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA6000)
                    {
                        if (checkBox1Value == true)
                        {
                            if (Procedure.Segments.OfType<EquilibrateSegment>().Any() && Procedure.Segments[1] is EquilibrateSegment)
                            {
                                Procedure.Segments.RemoveAt(1);
                            }
                        }

                        if (checkBox1Value == false)
                        {
                            if (!(Procedure.Segments[1] is EquilibrateSegment))
                            {
                                Procedure.Segments.Insert(1, new EquilibrateSegment(UnitsService, InstrumentService, 50));
                            }
                        }
                    }
                    else
                    {
                        if (checkBox1Value == true)
                        {
                            if (Procedure.Segments.OfType<EquilibrateSegment>().Any() && Procedure.Segments[0] is EquilibrateSegment)
                            {
                                Procedure.Segments.RemoveAt(0);
                            }
                        }

                        if (checkBox1Value == false)
                        {
                            if (!(Procedure.Segments[0] is EquilibrateSegment))
                            {
                                Procedure.Segments.Insert(0, new EquilibrateSegment(UnitsService, InstrumentService, 25));
                            }
                        }
                    }
                    break;

                // On TMA_HC these types use index 1, and index 0 elsewhere. The argument is 50 in
                // both cases.
                case MercuryProcedureType.TMA_VISC_HC:
                case MercuryProcedureType.MODULATE_TEMPERATURE:
                    if (InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA_HC)
                    {
                        if (checkBox1Value == true)
                        {
                            if (Procedure.Segments.OfType<EquilibrateSegment>().Any() && Procedure.Segments[1] is EquilibrateSegment)
                            {
                                Procedure.Segments.RemoveAt(1);
                            }
                        }

                        if (checkBox1Value == false)
                        {
                            if (!(Procedure.Segments[1] is EquilibrateSegment))
                            {
                                Procedure.Segments.Insert(1, new EquilibrateSegment(UnitsService, InstrumentService, 50));
                            }
                        }
                    }
                    else
                    {
                        if (checkBox1Value == true)
                        {
                            if (Procedure.Segments.OfType<EquilibrateSegment>().Any() && Procedure.Segments[0] is EquilibrateSegment)
                            {
                                Procedure.Segments.RemoveAt(0);
                            }
                        }

                        if (checkBox1Value == false)
                        {
                            if (!(Procedure.Segments[0] is EquilibrateSegment))
                            {
                                Procedure.Segments.Insert(0, new EquilibrateSegment(UnitsService, InstrumentService, 50));
                            }
                        }
                    }
                    break;

                // CTE and ramp-strain procedures always keep the equilibrate first, with argument
                // 25, on every instrument.
                case MercuryProcedureType.TMA_CTE:
                case MercuryProcedureType.RAMP_STRAIN:
                    if (checkBox1Value == true)
                    {
                        if (Procedure.Segments.OfType<EquilibrateSegment>().Any() && Procedure.Segments[0] is EquilibrateSegment)
                        {
                            Procedure.Segments.RemoveAt(0);
                        }
                    }

                    if (checkBox1Value == false)
                    {
                        if (!(Procedure.Segments[0] is EquilibrateSegment))
                        {
                            Procedure.Segments.Insert(0, new EquilibrateSegment(UnitsService, InstrumentService, 25));
                        }
                    }
                    break;

                // Ticking adds an AbortTmaRHSegment after the first humidity segment and converts
                // a pair of step-humidity segments into abort variants. Unticking undoes both.
                case MercuryProcedureType.TMA_HUMIDITY:
                    if (checkBox1Value == true)
                    {
                        // Nothing is inserted when an abort segment already exists or when there
                        // is no humidity segment.
                        if (!Procedure.Segments.Any(x => x is AbortTmaRHSegment))                        
                        {
                            if (Procedure.Segments.Any(x => x is MercuryHumiditySegment))
                            {
                                Procedure.Segments.Insert(
                                    Procedure.Segments.IndexOf(Procedure.Segments.FirstOrDefault(x => x is MercuryHumiditySegment))+1,
                                    new AbortTmaRHSegment(UnitsService, InstrumentService, abortValue1, abortValue2));
                            }
                        }
                        // The swap happens only when exactly two MercuryStepHumiditySegments exist
                        // and no abort variant does. Any other count leaves them as they are.
                        if (!Procedure.Segments.Any(x => x is TmaRHStepHumidityAbortSegment))
                        {
                            if (Procedure.Segments.Count(x => x is MercuryStepHumiditySegment) == 2)
                            {
                                Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x is MercuryStepHumiditySegment));
                                Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x is MercuryStepHumiditySegment));
                                // The replacements are appended at the end rather than put back
                                // where the old ones were. Both get stepHumValue1 and
                                // stepHumValue2; the first also gets stepHumUpperLimit and the
                                // second stepHumLowerLimit.
                                Procedure.Segments.Add(new TmaRHStepHumidityAbortSegment(UnitsService, InstrumentService, stepHumValue1, stepHumValue2, stepHumUpperLimit));
                                Procedure.Segments.Add(new TmaRHStepHumidityAbortSegment(UnitsService, InstrumentService, stepHumValue1, stepHumValue2, stepHumLowerLimit));
                            }
                        }
                    }

                    if (checkBox1Value == false)
                    {
                        if (Procedure.Segments.Any(x => x is AbortTmaRHSegment))
                        {
                            Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x is AbortTmaRHSegment));
                        }
                        // The reverse swap also needs exactly two abort variants, and rebuilds
                        // plain segments from the same static values, again at the end of the
                        // list.
                        if (Procedure.Segments.Count(x => x is TmaRHStepHumidityAbortSegment) == 2)
                        {
                            Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x is TmaRHStepHumidityAbortSegment));
                            Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x is TmaRHStepHumidityAbortSegment));
                            Procedure.Segments.Add(new MercuryStepHumiditySegment(UnitsService, InstrumentService, stepHumValue1, stepHumValue2, stepHumUpperLimit));
                            Procedure.Segments.Add(new MercuryStepHumiditySegment(UnitsService, InstrumentService, stepHumValue1, stepHumValue2, stepHumLowerLimit));
                        }
                    }

                        break;

                // Ticking inserts a default AbortTmaRHSegment once, unless one already exists.
                // Unticking removes the first one.
                case MercuryProcedureType.TMA_RH_STEP_HUMIDITY:
                    if (checkBox1Value == true)
                    {
                        if (!Procedure.Segments.OfType<AbortTmaRHSegment>().Any())
                        {
                            var abortSeg = new AbortTmaRHSegment(UnitsService, InstrumentService);
                            // When the segment at index 2 is an IsoThermalSegment, the abort goes
                            // after the last IsoThermalSegment. Otherwise it goes after the first
                            // humidity segment.
                            if (Procedure.Segments.OfType<IsoThermalSegment>().Any() && Procedure.Segments[2] is IsoThermalSegment)
                            {
                                Procedure.Segments.Insert(Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is IsoThermalSegment))+1, abortSeg);
                            }
                            else
                            {
                                Procedure.Segments.Insert(Procedure.Segments.IndexOf(Procedure.Segments.FirstOrDefault(x => x is MercuryHumiditySegment))+1, abortSeg);
                            }
                        }
                    }

                    if (checkBox1Value == false)
                    {
                        if (Procedure.Segments.OfType<AbortTmaRHSegment>().Any())
                        {
                            Procedure.Segments.RemoveAt(Procedure.Segments.IndexOf(Procedure.Segments.FirstOrDefault(x => x is AbortTmaRHSegment)));
                        }
                    }

                    break;

                // Ticking inserts an AbortTmaRHSegment built with 1 and 10. When option 2 is
                // ticked it goes after the first IsoThermalSegment, which
                // Checkbox2ProcedureHandling adds, and otherwise after the first humidity segment.
                case MercuryProcedureType.TMA_STABILITY:
                    if (checkBox1Value == true)
                    {
                        if (CheckBox2)
                        {
                            Procedure.Segments.Insert(Procedure.Segments.IndexOf(Procedure.Segments.FirstOrDefault(x => x is IsoThermalSegment))+1, new AbortTmaRHSegment(UnitsService, InstrumentService, 1, 10));
                        }
                        else
                        {
                            Procedure.Segments.Insert(Procedure.Segments.IndexOf(Procedure.Segments.FirstOrDefault(x => x is MercuryHumiditySegment))+1, new AbortTmaRHSegment(UnitsService, InstrumentService, 1, 10));
                        }                        
                    }
                    // Unticking removes the first AbortTmaRHSegment.
                    if (checkBox1Value == false)
                    {
                        Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x is AbortTmaRHSegment));
                    }


                    break;
            }
        }

        /// <summary>
        /// Replaces or adjusts the procedure's segments from API-supplied definitions, passing on
        /// the test's units and instrument services. Procedures that are not a TmaProcedure are
        /// left unchanged.
        /// </summary>
        public void ApplyProcedureSegmentsFromApi(IList<Dictionary<string, object>> segmentDefinitions)
        {
            if (!(Procedure is TmaProcedure tmaProcedure))
            {
                return;
            }

            RestApiTmaProcedureSegments.ApplyFromSegmentDefinitions(tmaProcedure, UnitsService, InstrumentService, segmentDefinitions);
        }
    }
    #endregion
}
