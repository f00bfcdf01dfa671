/*
 * Builds the list of test segments offered for the SA instrument and keeps it in step with the
 * autosampler's tray type. The constructor hooks the autosampler node's PropertyChanged event and
 * requests a first build. Each later TrayType change starts a rebuild on a worker task, which in
 * turn queues the actual work on the Dispatcher. A rebuild starts from the base list, drops
 * generic segment types, and replaces or adds SA- and humidity-specific segments at positions
 * relative to the Step and RepeatUntil/RepeatUntilHumidity entries. It can also swap in blend-gas
 * segments and add a punch-pan segment, then publishes the finished copy in one assignment.
 * Dispose unhooks the event before base disposal.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.Common.Model.MercuryCommonTestService.Model.InstrumentSegments.SASegments;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySATestService
{
    public sealed class SaTestService : TestService, ISaTestService
    {
        /// <summary>
        /// Autosampler node, kept so its TrayType can be read and its event unhooked in Dispose.
        /// </summary>
        private readonly SAASNode _saASNode;

        public SaTestService(IUnitsService unitsService, IMercuryInstrument instrumentService, IApplicationService appService, INotificationService notificationService, ISignalsService signalService) : base(unitsService, instrumentService, appService, notificationService, signalService)
        {
            // Direct cast: construction throws InvalidCastException if the instrument's
            // autosampler is not an SAASNode.
            _saASNode = (SAASNode)InstrumentService.AutoSampler;
            _saASNode.PropertyChanged += AutoSamplerOnPropertyChanged;
            // The build is only queued on the Dispatcher, so the segment list is not yet rebuilt
            // when the constructor returns.
            UpdateSegments();
        }

        private void AutoSamplerOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only TrayType changes trigger a rebuild, since TrayType decides PanNumberMax and
            // whether the punch-pan segment is offered; all other property changes are ignored.
            if (propertyChangedEventArgs.PropertyName == nameof(_saASNode.TrayType))
            {
                // Runs on a worker task, and UpdateSegments then marshals the work back to the
                // Dispatcher, so the handler returns without waiting for the rebuild.
                Task.Factory.StartNew(UpdateSegments);
            }
        }

        public override ITest CreateTest(MercuryTestStatus status = MercuryTestStatus.Design)
        {
            // Each call returns a new SaTest sharing this service, its Dispatcher and its
            // services; status defaults to Design.
            return new SaTest(this, Dispatcher, UnitsService, InstrumentService, ApplicationService, status);
        }
              
        /// <summary>
        /// Numeric value of the current tray type enum, read on every access, so it follows tray
        /// changes immediately.
        /// </summary>
        public override int PanNumberMax => (int)_saASNode.TrayType;
        

        protected override void UpdateSegments()
        {
            // Exits early so no work is queued once disposal has started.
            if (_disposing)
            {
                return;
            }
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Checked again inside the queued action because Dispose may run between queueing
                // and execution.
                if (_disposing)
                {
                    return;
                }
                // base.UpdateSegments fills SegmentSource; every edit below goes to a local copy,
                // so SegmentSource is replaced only once, at the end.
                base.UpdateSegments();              
                var segmentSource = new ObservableCollection<ISegment>(SegmentSource);              
                // Each removal takes out only the first segment of that type. The instance is
                // looked up in SegmentSource, and because the copy holds the same references,
                // Remove finds it there.
                if (segmentSource.Any(x => x.Type == SegmentType.Loop))
                {
                    segmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.Loop));
                }
                if (segmentSource.Any(x => x.Type == SegmentType.ConditionalBranchEnd))
                {
                    segmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.ConditionalBranchEnd));
                }
                if (segmentSource.Any(x => x.Type == SegmentType.BranchOnVerification))
                {
                    segmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.BranchOnVerification));
                }
                if (segmentSource.Any(x => x.Type == SegmentType.ConditionalBranchElse))
                {
                    segmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.ConditionalBranchElse));
                }
                if (segmentSource.Any(x => x.Type == SegmentType.ConditionalBranchStart))
                {
                    segmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.ConditionalBranchStart));
                }
                if (segmentSource.Any(x => x.Type == SegmentType.Repeat))
                {
                    segmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.Repeat));
                }
                // Position of the first RepeatUntil, or 0 when there is none, taken before removal
                // so the SA replacement lands in the same slot.
                var repeatIndex = segmentSource.Where(X => X.Type == SegmentType.RepeatUntil).FirstOrDefault() == null ? 0 : segmentSource.IndexOf(segmentSource.Where(X => X.Type == SegmentType.RepeatUntil).FirstOrDefault());
                if (segmentSource.Any(x => x.Type == SegmentType.RepeatUntil))
                {
                    segmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.RepeatUntil));
                    var repeatuntil = new SARepeatUntilSegment(UnitsService, InstrumentService);
                    // The replacement is inserted only when it has an InstrumentItemSegment;
                    // otherwise RepeatUntil just disappears. The bound allows inserting at Count,
                    // which appends.
                    if (repeatuntil.InstrumentItemSegment != null && repeatIndex <= segmentSource.Count)
                    {
                        segmentSource.Insert(repeatIndex, repeatuntil);
                    }
                }
                // Same pattern for Step, and stepIndex is also the anchor for every segment
                // inserted after it.
                var stepIndex = segmentSource.Where(X => X.Type == SegmentType.Step).FirstOrDefault() == null ? 0 : segmentSource.IndexOf(segmentSource.Where(X => X.Type == SegmentType.Step).FirstOrDefault());
                if (segmentSource.Any(x => x.Type == SegmentType.Step))
                {
                    segmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.Step));
                    var step = new SAStepSegment(UnitsService, InstrumentService);
                    if (step.InstrumentItemSegment != null && stepIndex <= segmentSource.Count)
                    {
                        segmentSource.Insert(stepIndex, step);
                    }
                }
                if (segmentSource.Any(x => x.Type == SegmentType.Increment))
                {
                    segmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.Increment));
                    var incrementSegment = new SAIncrementSegment(UnitsService, InstrumentService);
                    // The SA increment goes directly after the SA step, at stepIndex + 1.
                    if (incrementSegment.InstrumentItemSegment != null && stepIndex + 1 <= segmentSource.Count)
                    {
                        segmentSource.Insert(stepIndex + 1, incrementSegment);
                    }
                } 

                // The following segments use fixed offsets stepIndex + 2 through + 8. Example with
                // Step at 4: abort 6, humidity 7, humidity increment 8, humidity step 9, humidity
                // ramp 10, dry sample 11, step-humidity abort 12. A skipped segment leaves its
                // offset to whatever item already sits there, and an offset beyond Count skips
                // that insert. With no Step, stepIndex is 0, so these start at index 2.
                var abort = new AbortSASegment(UnitsService, InstrumentService);
                if (abort.InstrumentItemSegment != null && stepIndex + 2 <= segmentSource.Count)
                {
                    segmentSource.Insert(stepIndex + 2, abort);
                }

                var humidity = new MercuryHumiditySegment(UnitsService, InstrumentService);
                if (humidity.InstrumentItemSegment != null && stepIndex + 3 <= segmentSource.Count)
                {
                    segmentSource.Insert(stepIndex + 3, humidity);
                }
                var humidityIncrement = new MercuryIncrementHumiditySegment(UnitsService, InstrumentService);
                if (humidityIncrement.InstrumentItemSegment != null && stepIndex + 4 <= segmentSource.Count)
                {
                    segmentSource.Insert(stepIndex + 4, humidityIncrement);
                }
                var humidityStep = new MercuryStepHumiditySegment(UnitsService, InstrumentService);
                if (humidityStep.InstrumentItemSegment != null && stepIndex + 5 <= segmentSource.Count)
                {
                    segmentSource.Insert(stepIndex + 5, humidityStep);
                }
                var humidityRamp = new MercuryRampHumiditySegment(UnitsService, InstrumentService);
                if (humidityRamp.InstrumentItemSegment != null && stepIndex + 6 <= segmentSource.Count)
                {
                    segmentSource.Insert(stepIndex + 6, humidityRamp);
                }
                var drySample = new MercuryDrySampleSegment(UnitsService, InstrumentService);
                if (drySample.InstrumentItemSegment != null && stepIndex + 7 <= segmentSource.Count)
                {
                    segmentSource.Insert(stepIndex + 7, drySample);
                }
                var abortStepHumidity = new SaStepHumidityAbortSegment(UnitsService, InstrumentService);
                if (abortStepHumidity.InstrumentItemSegment != null && stepIndex + 8 <= segmentSource.Count)
                {
                    segmentSource.Insert(stepIndex + 8, abortStepHumidity);
                }

                // Index of the first RepeatUntilHumidity, or 0 when absent; the ramp balance flow
                // segment goes right after it, so it lands at index 1 if there is none.
                var rampRepeatIndex = segmentSource.Where(X => X.Type == SegmentType.RepeatUntilHumidity).FirstOrDefault() == null ? 0 : segmentSource.IndexOf(segmentSource.Where(X => X.Type == SegmentType.RepeatUntilHumidity).FirstOrDefault());
                var rampSegment = new MercuryRampBalanceFlowSegment(UnitsService, InstrumentService);
                if (rampSegment.InstrumentItemSegment != null && rampRepeatIndex + 1 <= segmentSource.Count)
                {
                    segmentSource.Insert(rampRepeatIndex + 1, rampSegment);
                }

                // Blend segments are offered when the blending GDM is online or the application
                // instance is offline.
                if (InstrumentService.BlendingGdm.IsOnline || ApplicationService.IsInstanceOffline)
                {
                    // The first generic blend-gas and each rapid-mix segment are removed, then the
                    // four SA blend segments are appended at the end in this order, each only if
                    // it has an InstrumentItemSegment.
                    if (segmentSource.Any(x => x.Type == SegmentType.BlendGas))
                    {
                        segmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.BlendGas));
                    }
                    if (segmentSource.Any(x => x.Type == SegmentType.RapidMixStart))
                    {
                        segmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.RapidMixStart));
                    }
                    if (segmentSource.Any(x => x.Type == SegmentType.RapidMixEnd))
                    {
                        segmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.RapidMixEnd));
                    }
                    if (segmentSource.Any(x => x.Type == SegmentType.RapidMixInit))
                    {
                        segmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.RapidMixInit));
                    }
                    var blendGasSegment = new SABlendGasSegment(UnitsService, InstrumentService);
                    if (blendGasSegment.InstrumentItemSegment != null)
                    {
                        segmentSource.Add(blendGasSegment);
                    }
                    var blendRampGasSegment = new SABlendRampGasSegment(UnitsService, InstrumentService);
                    if (blendRampGasSegment.InstrumentItemSegment != null)
                    {
                        segmentSource.Add(blendRampGasSegment);
                    }
                    var blendedStepSegment = new SABlendedStepSegment(UnitsService, InstrumentService);
                    if (blendedStepSegment.InstrumentItemSegment != null)
                    {
                        segmentSource.Add(blendedStepSegment);
                    }  
                    var blendedIncrementSegment = new SABlendedIncrementSegment(UnitsService, InstrumentService);
                    if (blendedIncrementSegment.InstrumentItemSegment != null)
                    {
                        segmentSource.Add(blendedIncrementSegment);
                    }
                }
                // Punch pan is appended only for user levels other than TARestricted and when
                // TrayType is not None; the null checks guard both references before they are
                // read.
                if (ApplicationService != null && ApplicationService.UserLevel != ApplicationUserLevel.TARestricted && _saASNode != null && _saASNode.TrayType != TrayTypeEnum.None)
                {
                    var punchSegment = new PunchPanSegment(UnitsService, InstrumentService);
                    if (punchSegment.InstrumentItemSegment != null)
                    {
                        segmentSource.Add(punchSegment);
                    }
                }
                // A single assignment publishes the completed list instead of exposing each
                // intermediate edit.
                SegmentSource = segmentSource;
            }));
        
        }

        public override void Dispose()
        {
            // Unhooked first so later tray changes no longer start rebuilds while or after the
            // base disposes.
            _saASNode.PropertyChanged -= AutoSamplerOnPropertyChanged;
            base.Dispose();
        }
    }
}
