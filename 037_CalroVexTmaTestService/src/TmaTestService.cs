/*
 * Builds the list of method segments offered for a TMA instrument. It starts from the segments the
 * base service produces, then inserts, replaces or removes entries according to the instrument
 * type, the user level, the offline state and the cortex model. The constructor subscribes to the
 * FEP node's property changes so that a "ProbeZeroed" change rebuilds the list again. Each rebuild
 * is queued on the dispatcher, edits a private copy, and swaps SegmentSource in one assignment.
 * ModifiedSegmentSource narrows that list further for the running procedure, using the force
 * calibration and the sample shape and size.
 */
namespace CalroVex.TmaTestService
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using InstrumentMercuryTma;
    using InstrumentMercuryTma.Nodes;
    using MercuryCommonApplicationService;
    using Common.PublicInterfaces.MercuryCommonNotificationService;
    using MercuryCommonSignalsService;
    using MercuryCommonTestService;
    using MercuryCommonTestService.Enums;
    using MercuryCommonTestService.Model;
    using MercuryCommonUnitsService;
    using Thermal.Mercury.InstrumentSupport;
    using ThermalResources = CalroVex.ThermalResources.Properties.Resources;

    /// <summary>
    /// Test service for the TMA and TMARH instrument types. Its segment list is rebuilt at
    /// construction and on every "ProbeZeroed" change, and it creates TmaTest objects for this
    /// service.
    /// </summary>
    public sealed class TmaTestService : TestService, ITmaTestService
    {
        /// <summary>
        /// Subscribes before the first UpdateSegments so that a probe change arriving after
        /// construction still triggers a rebuild. The cast throws InvalidCastException if the FEP
        /// object does not implement INotifyPropertyChanged.
        /// </summary>
        public TmaTestService(IUnitsService unitsService, IMercuryInstrument instrumentService, IApplicationService appService,
            INotificationService notificationService, ISignalsService signalService) : 
            base(unitsService, instrumentService, appService, notificationService, signalService)
        {
            ((INotifyPropertyChanged)instrumentService.FEP).PropertyChanged += FepOnPropertyChanged; 
            // Only queues the rebuild on the dispatcher, so SegmentSource still holds the base
            // list when the constructor returns.
            UpdateSegments();
        }

        /// <summary>
        /// Rebuilds SegmentSource asynchronously. The body runs later on the dispatcher, and the
        /// method returns at once.
        /// </summary>
        protected override void UpdateSegments()
        {
            // _disposing is checked here and again inside the queued work, because disposal can
            // begin between queueing and execution.
            if (_disposing)
            {
                return;
            }

            // Wraps the rebuild in the parameterless del delegate so Dispatcher.BeginInvoke can
            // run it on the dispatcher thread.
            var del = new del(() =>
            {
                if(_disposing)
                {
                    return;
                }

                // Lets the base class fill SegmentSource first; every step below edits a copy of
                // that result.
                base.UpdateSegments();

                // Presence checks below often query SegmentSource but remove from newSegments.
                // This works because both lists hold the same segment objects until newSegments is
                // assigned at the end.
                var newSegments = new ObservableCollection<ISegment>(SegmentSource);
                var tmaInstrumentService = InstrumentService as IMercuryTmaInstrument;

                if (tmaInstrumentService != null)
                {
                    // IsEMMode is compared with true, so a null value counts as not in EM mode.
                    // Insert needs index ≤ Count, so the base list must hold at least five
                    // segments here or Insert throws ArgumentOutOfRangeException.
                    if (tmaInstrumentService.IsEMMode==true || ApplicationService.IsInstanceOffline)
                    {
                        var modulateSegment = new ModulateSegment(UnitsService, InstrumentService, 1.000, 0.000, 10.00, 60.00, 10.00, 1000.00);
                        newSegments.Insert(5, modulateSegment);
                    }
                }

                // Like every optional segment below, this one is added only when its
                // InstrumentItemSegment is non-null. Positions are live: with modulate at 5, this
                // insert at 6 lands right after it.
                var incSegment = new IncrementSegment(UnitsService, InstrumentService, 5);
                if (incSegment.InstrumentItemSegment != null)
                {
                    newSegments.Insert(6, incSegment);
                }

                // Demo users lose the RampOil segment whatever the instrument type.
                if (ApplicationService.UserLevel == ApplicationUserLevel.Demo)
                {
                    if (SegmentSource.Any(x => x.Type == SegmentType.RampOil))
                        newSegments.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.RampOil));
                }

                // Non-TMARH branch: the fixed insert indexes below refer to positions at the
                // moment of each insert, so reordering these steps changes where segments appear.
                if (InstrumentService.GetInstrumentType !=
                    MercuryInstrumentTypes.MercuryDMA_TMARH)
                {
                    // Adjusts the ramp found in the copy. If that segment is not a RampSegment,
                    // the cast throws InvalidCastException.
                    if (SegmentSource.Any(x => x.Type == SegmentType.Ramp))
                    {
                        ((RampSegment)newSegments.FirstOrDefault(x => x.Type == SegmentType.Ramp)).TempEquilibratedBandwidth.SetBackingDouble(5);
                        ((RampSegment)newSegments.FirstOrDefault(x => x.Type == SegmentType.Ramp)).TempEquilibratedTimeout.SetBackingDouble(300);
                    }

                    // Relative-humidity segments are dropped for instruments without humidity
                    // control.
                    if (SegmentSource.Any(x => x.Type == SegmentType.RampRHRamp))
                    {
                        newSegments.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.RampRHRamp));
                    }

                    // Inserting at 14 needs at least 14 entries at this point, counting the
                    // segments already inserted above.
                    var repeatSegment = new RepeatSegment(UnitsService, InstrumentService, 1,1,99, ThermalResources.SeparatorFor, 2,1,9999);
                    if (repeatSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Insert(14, repeatSegment);
                    }

                    if (SegmentSource.Any(x => x.Type == SegmentType.StepHumidity))
                    {
                        newSegments.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.StepHumidity));
                    }

                    // Inserting at 5 pushes every segment from index 5 onward down one place. For
                    // example, a modulate inserted earlier at 5 moves to 6, and the increment
                    // moves from 6 to 7.
                    var tmaStepSegment = new TMAStepSegment(UnitsService, InstrumentService);
                    if (tmaStepSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Insert(5, tmaStepSegment);
                    }

                    // Humidity increment and humidity abort segments are removed for the same
                    // reason as the other humidity segments.
                    if (SegmentSource.Any(x => x.Type == SegmentType.IncrementHumidity))
                    {
                        newSegments.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.IncrementHumidity));
                    }

                    // Placed at 10 in the list as it stands after the TMA step insert.
                    var massFlowSegment = new MassFlowSegment(UnitsService, InstrumentService, 40, 0, 200);
                    if (massFlowSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Insert(10, massFlowSegment);
                    }

                    if (SegmentSource.Any(x => x.Type == SegmentType.HumidityAbort))
                    {
                        newSegments.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.HumidityAbort));
                    }

                    // Inserted at 7, after the TMA step insert has already shifted the list.
                    var heaterPIDSegment = new HeaterPIDSegment(UnitsService, InstrumentService, 60,0,1000000, ThermalResources.ITerm, 135.000, 0, 1000000, ThermalResources.DTerm, 2,0,1000000);
                    if (heaterPIDSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Insert(7, heaterPIDSegment);
                    }
                }
                else
                {
                    // TMARH branch: generic segments are swapped for RH variants in place, and
                    // RampTMA is dropped outright.
                    if (newSegments.Any(x => x.Type == SegmentType.RampTMA))
                    {
                        newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.RampTMA));
                    }

                    if (newSegments.Any(x => x.Type == SegmentType.RampSampleIntervalRampInstrument))
                    {
                        // The index is captured before removal so the replacement takes the same
                        // slot. If the replacement has no InstrumentItemSegment, the original is
                        // removed and nothing takes its place.
                        var indexOfRampSampleIntervalRamp = newSegments.IndexOf(newSegments.Where(X => X.Type == SegmentType.RampSampleIntervalRampInstrument).FirstOrDefault());
                        newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.RampSampleIntervalRampInstrument));
                        var sampleIntervalSegment = new SampleIntervalSegment(UnitsService, InstrumentService, 0.5);
                        if (sampleIntervalSegment.InstrumentItemSegment != null)
                        {
                            newSegments.Insert(indexOfRampSampleIntervalRamp, sampleIntervalSegment);
                        }
                    }

                    // Same in-place swap: the generic Ramp becomes a TmaRHRampSegment at the same
                    // position.
                    if (newSegments.Any(x => x.Type == SegmentType.Ramp))
                    {
                        var indexOfRampRh = newSegments.IndexOf(newSegments.Where(X => X.Type == SegmentType.Ramp).FirstOrDefault());
                        newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.Ramp));
                        var rhRamp = new TmaRHRampSegment(UnitsService, InstrumentService);
                        if (rhRamp.InstrumentItemSegment != null)
                        {
                            newSegments.Insert(indexOfRampRh, rhRamp);
                        }
                    }

                    // The humidity step is replaced by the TMARH step variant at its old index.
                    if (newSegments.Any(x => x.Type == SegmentType.StepHumidity))
                    {
                        var indexOfStepHumidity = newSegments.IndexOf(newSegments.Where(X => X.Type == SegmentType.StepHumidity).FirstOrDefault());
                        newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.StepHumidity));
                        var humidityStep = new TmaRHStepSegment(UnitsService, InstrumentService);
                        if (humidityStep.InstrumentItemSegment != null)
                        {
                            newSegments.Insert(indexOfStepHumidity, humidityStep);
                        }
                    }

                    // The humidity ramp is replaced by a TmaRHIncrementSegment at its old index.
                    if (newSegments.Any(x => x.Type == SegmentType.RampHumidity))
                    {
                        var indexOfRampHumidity = newSegments.IndexOf(newSegments.Where(X => X.Type == SegmentType.RampHumidity).FirstOrDefault());
                        newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.RampHumidity));
                        var humidityRamp = new TmaRHIncrementSegment(UnitsService, InstrumentService);
                        if (humidityRamp.InstrumentItemSegment != null)
                        {
                            newSegments.Insert(indexOfRampHumidity, humidityRamp);
                        }
                    }



                }

                // Applies to both branches. The cast throws InvalidCastException if the isothermal
                // segment is not an IsoThermalSegment.
                if (SegmentSource.Any(x => x.Type == SegmentType.Isothermal))
                {
                    ((IsoThermalSegment)newSegments.FirstOrDefault(x => x.Type == SegmentType.Isothermal)).TempEquilibratedBandwidth.SetBackingDouble(5);
                }

                // The modulate equilibration settings are set only when the instance is online,
                // whether the modulate came from the base list or from the insert at the top.
                if (ApplicationService.IsInstanceOffline == false)
                {
                    if (SegmentSource.Any(x => x.Type == SegmentType.Modulate))
                    {
                        ((ModulateSegment)newSegments.FirstOrDefault(x => x.Type == SegmentType.Modulate)).TempEquilibratedBandwidth.SetBackingDouble(5);
                        ((ModulateSegment)newSegments.FirstOrDefault(x => x.Type == SegmentType.Modulate)).TempEquilibratedTimeout.SetBackingDouble(300);
                    }
                }

                // Fixed power is appended for non-demo users unless the cortex model is
                // DmaCortexPlus.
                if (ApplicationService.UserLevel != ApplicationUserLevel.Demo && InstrumentService.Cortex.Model != MercuryInstrumentModels.DmaCortexPlus)
                {
                    var fixedPowerSegment = new FixedPowerSegment(UnitsService, InstrumentService);
                    if (fixedPowerSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(fixedPowerSegment);
                    }
                }

                // Non-demo users get probe up and probe down on every instrument type. Furnace
                // open and close are added only for non-TMARH instruments.
                if (ApplicationService.UserLevel != ApplicationUserLevel.Demo)
                {
                    if (InstrumentService.GetInstrumentType != MercuryInstrumentTypes.MercuryDMA_TMARH)
                    {
                        var openFurnaceSegment = new OpenFurnaceSegment(UnitsService, InstrumentService);
                        if (openFurnaceSegment.InstrumentItemSegment != null)
                        {
                            newSegments.Add(openFurnaceSegment);
                        }

                        var closeFurnaceSegment = new CloseFurnaceSegment(UnitsService, InstrumentService);
                        if (closeFurnaceSegment.InstrumentItemSegment != null)
                        {
                            newSegments.Add(closeFurnaceSegment);
                        }
                    }

                    var probeUp = new ProbeUp(UnitsService, InstrumentService);
                    if (probeUp.InstrumentItemSegment != null)
                    {
                        newSegments.Add(probeUp);
                    }

                    var probeDown = new ProbeDown(UnitsService, InstrumentService);
                    if (probeDown.InstrumentItemSegment != null)
                    {
                        newSegments.Add(probeDown);
                    }
                }

                // TMARH instruments get the humidity segments, bounded by LowerRH 0 and UpperRH 95
                // with a default of 10, plus the RH step, ramp and abort variants. Other
                // instruments get only AbortTMASegment.
                if (InstrumentService.GetInstrumentType == MercuryInstrumentTypes.MercuryDMA_TMARH)
                {
                    var rampHumiditySegment = new MercuryIncrementHumiditySegment(UnitsService, InstrumentService, DefaultRH, LowerRH, UpperRH);
                    if (rampHumiditySegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(rampHumiditySegment);
                    }

                    var stepHumiditySegment = new MercuryHumiditySegment(UnitsService, InstrumentService, DefaultRH, LowerRH, UpperRH);
                    if (stepHumiditySegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(stepHumiditySegment);
                    }

                    var tmaTmarhStepSegment = new TmaRHStepHumidity(UnitsService, InstrumentService);
                    if (tmaTmarhStepSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(tmaTmarhStepSegment);
                    }

                    var tmaTmarhRampSegment = new TmaRHRampHumiditySegment(UnitsService, InstrumentService);
                    if (tmaTmarhRampSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(tmaTmarhRampSegment);
                    }

                    var abortTmaRhSegment = new AbortTmaRHSegment(UnitsService, InstrumentService, ApplicationService);
                    if (abortTmaRhSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(abortTmaRhSegment);
                    }

                    var tmarhStepAbortSegment = new TmaRHStepHumidityAbortSegment(UnitsService, InstrumentService);
                    if (tmarhStepAbortSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(tmarhStepAbortSegment);
                    }

                    var tmaAbortTmarhSegment = new AbortTMARHSegment2(UnitsService, InstrumentService, ApplicationService);
                    if (tmaAbortTmarhSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(tmaAbortTmarhSegment);
                    }

                }
                else
                {
                    // Single abort segment used for every instrument type other than TMARH.
                    var abortTmaSegment = new AbortTMASegment(UnitsService, InstrumentService, ApplicationService);
                    if (abortTmaSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(abortTmaSegment);
                    }
                }

                // Force, ramp force, increment force, iso-strain and measure segments are appended
                // for every instrument type and user level.
                var forceSegment = new ForceSegment(UnitsService, InstrumentService);
                if (forceSegment.InstrumentItemSegment != null)
                {
                    newSegments.Add(forceSegment);
                }

                var rampForceSegment = new RampForceSegment(UnitsService, InstrumentService);
                if (rampForceSegment.InstrumentItemSegment != null)
                {
                    newSegments.Add(rampForceSegment);
                }

                var incForceSegment = new IncrementForceSegment(UnitsService, InstrumentService);
                if (incForceSegment.InstrumentItemSegment != null)
                {
                    newSegments.Add(incForceSegment);
                }

                var isoStrainSegment = new IsoStrainSegment(UnitsService, InstrumentService);
                if (isoStrainSegment.InstrumentItemSegment != null)
                {
                    newSegments.Add(isoStrainSegment);
                }

                var measureSegment = new MeasureSegment(UnitsService, InstrumentService);
                if (measureSegment.InstrumentItemSegment != null)
                {
                    newSegments.Add(measureSegment);
                }


                // Stress, strain and displacement segments are appended only for the Compression
                // and DmaCortexPlus cortex models.
                if (InstrumentService.Cortex.Model == MercuryInstrumentModels.Compression ||
                    InstrumentService.Cortex.Model == MercuryInstrumentModels.DmaCortexPlus)
                {
                    var stressSegment = new StressSegment(UnitsService, InstrumentService);
                    if (stressSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(stressSegment);
                    }

                    var rampStressSegment = new RampStressSegment(UnitsService, InstrumentService,
                        1.000, -1000000, 1000000,
                        10, -1000000, 1000000);
                    if (rampStressSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(rampStressSegment);
                    }

                    var modulateForceSegment = new ModulateForceSegment(UnitsService, InstrumentService);
                    if (modulateForceSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(modulateForceSegment);
                    }

                    var displaceRecoverSegment = new DisplaceRecoverSegment(UnitsService, InstrumentService);
                    if (displaceRecoverSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(displaceRecoverSegment);
                    }

                    var setStrainSegment = new SetStrainSegment(UnitsService, InstrumentService);
                    if (setStrainSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(setStrainSegment);
                    }

                    var rampStrainSegment = new RampStrainSegment(UnitsService, InstrumentService);
                    if (rampStrainSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(rampStrainSegment);
                    }

                    var rampDisplacementSegment = new RampDisplacementSegment(UnitsService, InstrumentService);
                    if (rampDisplacementSegment.InstrumentItemSegment != null)
                    {
                        newSegments.Add(rampDisplacementSegment);
                    }
                }

                // These removals are not guarded by Any. When a type is absent, FirstOrDefault
                // gives null and Remove returns false without changing the list.
                if (InstrumentService.GetInstrumentType == MercuryInstrumentTypes.MercuryDMA_TMARH)
                {
                    newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.Modulate));
                    newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.PostMethodStandardDeviation));
                }

                // A single assignment at the end, so the many edits above happen on a private copy
                // rather than on the live list.
                SegmentSource = newSegments;


            });

            // BeginInvoke queues the work and returns immediately. The argument array is empty
            // because del takes no parameters.
            Dispatcher.BeginInvoke(del, new object[] { });
        }

        /// <summary>
        /// Returns a filtered copy and leaves SegmentSource unchanged. It needs a running
        /// TmaProcedure and a TMAFEPNode: both are cast with as, so either one missing gives a
        /// NullReferenceException at first use.
        /// </summary>
        public override ObservableCollection<ISegment> ModifiedSegmentSource()
        {
            var fepConfiguration = InstrumentService.FEP as TMAFEPNode;
            var current = Running.Procedure as TmaProcedure;

            var newSegments = new ObservableCollection<ISegment>(SegmentSource);

            // With no force calibration recorded, all the below-auto-calibration and density or
            // cross-section calculation segments are dropped. Removing a segment that is already
            // gone does nothing.
            if (fepConfiguration.ForceCalGUID == Guid.Empty)
            {
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.IBJForceStrainBelowAutoCalibration));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.IfOldStrainBelowAutoCalibration));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.IfNewStrainBelowAutoCalibration));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CFastForceStrainBelowAutoCalibration));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CFastNewMethodStrainForceBelowAutoCalibration));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CFastNewMethodStrainStressBelowAutoCalibration));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateCrossSectionFromBulkDensity));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.PostConstantDensityToDifferentFormat));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateBulkDensity));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateSampleVolume));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateSampleMass));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateInputsForConstantCrossSection));
            }

            // A constant-density sample keeps CalculateCrossSectionFromBulkDensity but loses the
            // segments that derive volume, mass, bulk density and cross-section inputs.
            if (current.UserSampleShape == SampleShapesEnum.ConstantDensity)
            {
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateInputsForConstantCrossSection));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.PostConstantDensityToDifferentFormat));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateBulkDensity));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateSampleVolume));
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateSampleMass));
            }

            // Any other shape needs both of the first two size parameters above zero. For example,
            // param1 = 2.0 with param2 = 0 removes the five derivation segments.
            if (current.UserSampleShape != SampleShapesEnum.ConstantDensity)
            {
                if (current.SampleSizeParam1.DoubleValue <= 0 || current.SampleSizeParam2.DoubleValue <= 0)
                {
                    newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateInputsForConstantCrossSection));
                    newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.PostConstantDensityToDifferentFormat));
                    newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateBulkDensity));
                    newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateSampleVolume));
                    newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateSampleMass));
                }
            }

            // These four shapes need a third positive dimension as well. A rectangular sample with
            // sizes 2, 3 and 0 drops the same five segments.
            if (current.UserSampleShape == SampleShapesEnum.Rectangular || current.UserSampleShape == SampleShapesEnum.Cylindrical ||
                current.UserSampleShape == SampleShapesEnum.Sample || current.UserSampleShape == SampleShapesEnum.SampleL)
            {
                if (current.SampleSizeParam1.DoubleValue <= 0 || current.SampleSizeParam2.DoubleValue <= 0 || current.SampleSizeParam3.DoubleValue <= 0)
                {
                    newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateInputsForConstantCrossSection));
                    newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.PostConstantDensityToDifferentFormat));
                    newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateBulkDensity));
                    newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateSampleVolume));
                    newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateSampleMass));
                }
            }

            // A density parameter type always drops the cross-section-from-bulk-density segment.
            if (current.ProcedureParameterType == ProcedureParameterTypeEnum.ParameterDensity)
            {
                newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateCrossSectionFromBulkDensity));
            }

            // For other parameter types, that segment is dropped only when the method parameter is
            // exactly 0.
            if (current.ProcedureParameterType != ProcedureParameterTypeEnum.ParameterDensity)
            {
                if (current.UserMethodParameter.DoubleValue == 0)
                {
                    newSegments.Remove(newSegments.FirstOrDefault(x => x.Type == SegmentType.CalculateCrossSectionFromBulkDensity));
                }
            }

            return newSegments;
        }

        /// <summary>
        /// Static humidity bounds and default passed to the TMARH humidity segments, shared by
        /// every instance of this service.
        /// </summary>
        private static double LowerRH = 0;
        private static double UpperRH = 95;
        private static double DefaultRH = 10;
        /// <summary>
        /// Fixed upper limit of 250 for pan numbers on this service.
        /// </summary>
        public override int PanNumberMax
        {
            get
            {
                return 250;
            }
        }

        public ProbeTypeEnum Probe { get; set; }
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<SampleShapesEnum, string>> AvailableSampleShapes { get; set; }

        /// <summary>
        /// Each test receives this service, its dispatcher and the shared units, instrument and
        /// application services, with the status defaulting to Design.
        /// </summary>
        public override ITest CreateTest(MercuryTestStatus status = MercuryTestStatus.Design)
        {
            return new TmaTest(this, this.Dispatcher, this.UnitsService, this.InstrumentService, this.ApplicationService, status);
        }

        /// <summary>
        /// For TMA and TMARH files, returns a StandardCustom procedure whatever the model or file
        /// version. Every other instrument type gets null.
        /// </summary>
        protected override IMercuryProcedure GetProcedureForDeserializingProcedureFile(MercuryInstrumentTypes instrumentType,
            MercuryInstrumentModels model, int version)
        {
            if (instrumentType == MercuryInstrumentTypes.MercuryDMA_TMA ||
                instrumentType == MercuryInstrumentTypes.MercuryDMA_TMARH)
            {
                return InstrumentService.GetProcedureOfType(MercuryProcedureType.StandardCustom, 0, 0);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Only an exact, case-sensitive "ProbeZeroed" name triggers a rebuild; other FEP property
        /// changes are ignored.
        /// </summary>
        private void FepOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "ProbeZeroed")
            {
                this.UpdateSegments();
            }
        }

        /// <summary>
        /// Parameterless delegate type that lets the rebuild lambda be passed to
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void del();
    }
}
