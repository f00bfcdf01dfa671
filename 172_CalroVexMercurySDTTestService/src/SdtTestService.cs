/*
 * Keeps an SDT test service's tray pans, the instrument's tare items and the list of offered
 * segment types in step. The constructor subscribes to the cortex's property changes and the
 * transducer's tare item events, then builds the segment list. Tare item changes are copied onto
 * the matching tray pan, and pan property changes flow back to the transducer unless
 * IgnorePanChanges is set. Segment rebuilds run on the dispatcher thread: the base list is built
 * first, then a filtered copy replaces it. Dispose removes both event subscriptions before base
 * cleanup.
 */
#pragma warning disable ArrangeThisQualifier
#region using...
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes.Transducer;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
#endregion

namespace CalroVex.MercurySDTTestService
{
    /// <summary>
    /// Test service for the SDT instrument; each test from CreateTest gets this service plus its
    /// dispatcher, units, instrument and application services.
    /// </summary>
    public sealed class SdtTestService : TestService, ISdtTestService
    {
        /// <summary>
        /// Backing field for IgnorePanChanges; while true, pan property changes are not pushed to
        /// the transducer.
        /// </summary>
        private bool _ignorePanChanges;

        public SdtTestService(IUnitsService unitsService, IMercuryInstrument instrumentService, IApplicationService appService, INotificationService notificationService, ISignalsService signalService) : base(unitsService, instrumentService, appService, notificationService, signalService)
        {
            // Both subscriptions are removed again in Dispose.
            this.InstrumentService.Cortex.PropertyChanged += CortexOnPropertyChanged;
            this.InstrumentService.Transducer.TareItemChanged += TransducerOnTareItemChanged;

            // Builds the initial segment list; off the dispatcher thread the work is queued, not
            // run inline.
            UpdateSegments();
        }

        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only the HiRes toggle triggers a rebuild, run on a worker task so the handler
            // returns at once; UpdateSegments then marshals back to the dispatcher.
            if (propertyChangedEventArgs.PropertyName == "IsHiResEnabled")
            {
                Task.Factory.StartNew(UpdateSegments);
            }
        }

        private void TransducerOnTareItemChanged(object sender, EventArgs eventArgs)
        {
            // Nothing to sync until the tray holds pans.
            if (Tray == null || Tray.Count == 0) return;

            // The sender must be a MercuryTareStatusItem and the args a PropertyChangedEventArgs;
            // any other type throws InvalidCastException here or in the checks below.
            var item = (MercuryTareStatusItem)sender;
            // Null when no tray pan has this tray location; nothing is updated then.
            var pan = this.Tray.FirstOrDefault(x => x.PanNumber == item.TrayLocation);
            if (pan == null) return;

                // Each branch copies the one changed property from the tare item to the pan; e.g.
                // a "Tare" change on tray location 3 sets Tare on pan 3. The tare branches need
                // the pan to implement ITareablePan.
                if (((PropertyChangedEventArgs)eventArgs).PropertyName == "Tare")
                    ((ITareablePan)pan).Tare = item.Tare;

                if (((PropertyChangedEventArgs)eventArgs).PropertyName == "TareState")
                    ((ITareablePan)pan).TareState = item.TareState;

                if (((PropertyChangedEventArgs)eventArgs).PropertyName == "PanType")
                    pan.PanType = item.PanType;

                if (((PropertyChangedEventArgs)eventArgs).PropertyName == "SensorLocation")
                    pan.SensorPosition = item.SensorLocation;

                if (((PropertyChangedEventArgs)eventArgs).PropertyName == "SelectForTare")
                {
                    try
                    {
                        ((ITareablePan)pan).SelectedForTare = item.SelectForTare;
                    }
                    catch (Exception)
                    {
                        // Exception caused by timing issues when step is re-executed.
                    }
                }

            // Segments are rebuilt after every tare item change that reaches this point, whichever
            // property changed.
            Task.Factory.StartNew(this.UpdateSegments);
        }

        /// <summary>
        /// The SDT tray allows at most 30 pans.
        /// </summary>
        public override int PanNumberMax { get { return 30; } }

        public override ITest CreateTest(MercuryTestStatus status = MercuryTestStatus.Design)
        {
            return new SdtTest(this, this.Dispatcher, this.UnitsService, this.InstrumentService, this.ApplicationService, status);
        }

        protected override void PanOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Base handling runs before the IgnorePanChanges check, so it happens even while
            // changes are ignored.
            base.PanOnPropertyChanged(sender, propertyChangedEventArgs);

            // Called by UpdateSegments from InstrumentSupport; otherwise cause recursion in PanNumber.
            if (IgnorePanChanges) return;

            this.Tests.Where(x => x.SamplePanNumber == ((IThermalPan)sender).PanNumber).ToList().AddRange(this.Tests.Where(x => ((SdtTest)x).ReferencePanNumber == ((IThermalPan)sender).PanNumber).ToList());

            IThermalPan pan = (IThermalPan)sender;
            if (pan == null) return;

            // Sends the new pan type to the transducer, keyed by pan number.
            if (propertyChangedEventArgs.PropertyName == "PanType")
            {
                ((ISDTTransducer)this.InstrumentService.Transducer).SetTarePanPanType(pan.PanNumber, pan.PanType);
            }

            if (propertyChangedEventArgs.PropertyName == "SensorPosition")
            {
                // Skipped when no tare item has this tray location, or when the instrument already
                // reports the same sensor location.
                var tarePan = this.InstrumentService.Transducer.TareItems.FirstOrDefault(x => x.TrayLocation == pan.PanNumber);
                if (tarePan != null && tarePan.SensorLocation != pan.SensorPosition) //If a new sensor location was set call the API.  Procedures have the sensor position set but the instrument has not.
                    ((ISDTTransducer)this.InstrumentService.Transducer).SetPanSensorLocation(pan.PanNumber, pan.SensorPosition);
            }

            if (propertyChangedEventArgs.PropertyName == "SelectedForTare")
            {
                // The tray's selected pan numbers are compared with the instrument's. Tray {1,2}
                // against instrument {1}: 1 and 2 are not both contained, so SetPansToTare([1,2])
                // is sent. Both {1,2}: nothing is sent. The count test catches the instrument
                // holding extra pans, e.g. tray {1} against instrument {1,2}.
                var pans = this.Tray.Where(traypan => ((ITareablePan)traypan).SelectedForTare).Select(traypan => traypan.PanNumber).ToList();
                var instrumentList = this.InstrumentService.Transducer.TareItems.Where(tarePan => tarePan.SelectForTare).Select(tarePan => tarePan.TrayLocation).ToList();

                // This is necessary because the pan could potentially be reset (De-selected for Tare) and be reselected for taring prior to the instrument sending the update.
                // This could cause the call to Transducer.SetPansToTare() to not be called twice.
                if (!pans.All(value => instrumentList.Contains((uint)value)) || pans.Count != instrumentList.Count)
                    ((ISDTTransducer)this.InstrumentService.Transducer).SetPansToTare(pans);
            }

            // Raised for every pan change that is not ignored, whatever the property.
            RaisePropertyChanged("ReferencePans");
        }

        protected override void UpdateSegments()
        {
            // Nothing is rebuilt once disposal has begun.
            if (_disposing) return;

            // Dispatcher can be null during batch processing and other headless operations; skip UI work.
            if (Dispatcher == null) return;

            // Calls from worker threads queue the rebuild and return at once; the rebuild runs
            // later on the dispatcher.
            if (!Dispatcher.CheckAccess())
            {
                try
                {
                    // Normal priority, so the rebuild waits behind work already queued at that
                    // priority or higher.
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(ApplySdtSegmentSourceAfterBaseUpdate));
                }
                catch (InvalidOperationException)
                {
                    // Dispatcher may be shutting down.
                }

                return;
            }

            ApplySdtSegmentSourceAfterBaseUpdate();
        }

        private void ApplySdtSegmentSourceAfterBaseUpdate()
        {
            // Checked again because disposal may start between queuing and running.
            if (_disposing) return;

            // The base builds the full SegmentSource first; everything below only filters it.
            base.UpdateSegments();

            // Removals go to a copy, so the queries below still read the unfiltered list.
            var segmentSource = new ObservableCollection<ISegment>(this.SegmentSource);

            // Remove all segments that are not supported in HiRes mode.
            if (this.SegmentSource.Any(x => x.Type == MercuryCommonTestService.Enums.SegmentType.PressureChange))
            {
                segmentSource.Remove(this.SegmentSource.FirstOrDefault(x => x.Type == MercuryCommonTestService.Enums.SegmentType.PressureChange));
            }

            // In Auto sampling mode the three until-type segments are removed as well; in other
            // modes they stay offered.
            if (((SDTCortexNode)this.InstrumentService.Cortex).SamplingMode == SampleModeEnum.Auto)
            {
                if (this.SegmentSource.Any(x => x.Type == MercuryCommonTestService.Enums.SegmentType.RamAUntil))
                {
                    segmentSource.Remove(this.SegmentSource.FirstOrDefault(x => x.Type == MercuryCommonTestService.Enums.SegmentType.RamAUntil));
                }

                if (this.SegmentSource.Any(x => x.Type == MercuryCommonTestService.Enums.SegmentType.RamCUntil))
                {
                    segmentSource.Remove(this.SegmentSource.FirstOrDefault(x => x.Type == MercuryCommonTestService.Enums.SegmentType.RamCUntil));
                }

                if (this.SegmentSource.Any(x => x.Type == MercuryCommonTestService.Enums.SegmentType.RamHoldUntil))
                {
                    segmentSource.Remove(this.SegmentSource.FirstOrDefault(x => x.Type == MercuryCommonTestService.Enums.SegmentType.RamHoldUntil));
                }
            }

            // The filtered copy replaces the list built by the base.
            this.SegmentSource = segmentSource;
        }

        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool IgnorePanChanges { get { return _ignorePanChanges; } set { _ignorePanChanges = value; RaisePropertyChanged("IgnorePanChanges"); } }

        public override void Dispose()
        {
            // Each source is checked for null before unsubscribing, so Dispose tolerates a partly
            // built instrument service.
            if (this.InstrumentService != null)
            {
                if (this.InstrumentService.Transducer != null)
                    this.InstrumentService.Transducer.TareItemChanged -= TransducerOnTareItemChanged;
                if (this.InstrumentService.Cortex != null)
                    this.InstrumentService.Cortex.PropertyChanged -= CortexOnPropertyChanged;
            }

            // Base disposal runs only after this class's handlers are detached.
            base.Dispose();
        }
    }
}
