/*
 * Test service that creates JalraRixTest instances and manages the segment lists of the test being
 * designed (Current) and the test being run (Running). New segments are cloned and given a fresh
 * unique tag. They then go either into the current test's visible list or into the running
 * procedure. Limits are readjusted, the test is validated and a property-change notification is
 * raised. Segment refreshes are queued on the dispatcher rather than run inline. For buoyancy
 * tests, the running view is a built sequence of prep, main and measurement segments.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.PrismUtility;

using SegmentCollectionEnum = CalroVex.MercuryCommonTestService.Model.Enums.SegmentCollection;

#endregion

namespace CalroVex.ZenvoTor
{
    public sealed partial class ZenvoTor : TestService, IZenvoTor
    {
        public ZenvoTor(
          IUnitsService unitsService,
          IMercuryInstrument instrumentService,
          IApplicationService appService,
          INotificationService notificationService,
          ISignalsService signalService)
          : base(unitsService, instrumentService, appService, notificationService, signalService)
        {
            // Only queues the base refresh, so it runs after construction finishes, on the
            // dispatcher thread.
            UpdateSegments();
        }

        /// <summary>
        /// Does nothing while disposing; otherwise base.UpdateSegments is queued with BeginInvoke,
        /// so the caller returns before the refresh runs.
        /// </summary>
        protected override void UpdateSegments()
        {
            if (_disposing == true)
                return;

            del action = new del(base.UpdateSegments);
            Dispatcher.BeginInvoke(action);
        }

        protected override void test_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.test_PropertyChanged(sender, e);

            // Senders that are not ITest get only the base handling.
            if (!(sender is ITest sTest))
                return;

            // A change to ProcedureEditingSegments makes the test recompute its procedure limits,
            // then stops further handling.
            if (e.PropertyName == "ProcedureEditingSegments")
            {
                sTest.ReAdjustProcedureLimits();
                return;
            }
        }

        public override void AddSegment(
          ISegment segment,
          SegmentCollectionEnum collection)
        {
            // A null segment is ignored without notice.
            if (segment == null)
            {
                return;
            }

            // The caller's segment is cloned, so the same instance is never inserted twice; a
            // temporary IsoThermalSegment supplies the unique tag and is disposed right after.
            Segment iSegment = (Segment)((ICloneable)segment).Clone();
            var newSeg = new IsoThermalSegment(UnitsService, InstrumentService); // need a way to initialize the unique tag
            iSegment.InstrumentItemSegment.UniqueTag = newSeg.InstrumentItemSegment.UniqueTag;
            newSeg.Dispose();

            if (collection == SegmentCollectionEnum.CurrentSegments)
            {
                // Without AllSegments nothing is added to the current test.
                if (((JalraRixProcedure)Current.Procedure).AllSegments == null)
                    return;

                // The clone is tied to AllSegments and every existing segment there is deselected,
                // so the new one ends up the only selected segment.
                iSegment.SegmentCollection = ((JalraRixProcedure)Current.Procedure).AllSegments;

                foreach (var s in ((JalraRixProcedure)Current.Procedure).AllSegments)
                {
                    s.IsSelected = false;
                }

                // The check is on the original segment, but the clone is the one edited. Channels
                // A and B are preset to the blending GDM's primary and secondary gas.
                if (segment is ISupportGdmChannelSelection)
                {
                    ((ISupportGdmChannelSelection)iSegment).ChannelA.SelectedChannel = ((ISupportGdmChannelSelection)iSegment).ChannelA.ChannelList.FirstOrDefault(x => x.Key == InstrumentService.BlendingGdm.PrimaryGas).Key;
                    ((ISupportGdmChannelSelection)iSegment).ChannelB.SelectedChannel = ((ISupportGdmChannelSelection)iSegment).ChannelB.ChannelList.FirstOrDefault(x => x.Key == InstrumentService.BlendingGdm.SecondaryGas).Key;
                }

                // CurrentSegmentCollection resolves to PrepSegments in the buoyancy view and to
                // Procedure.Segments otherwise, so the view decides which list receives the
                // segment.
                CurrentSegmentCollection.Add(iSegment);
                RaisePropertyChanged(nameof(this.CurrentSegmentCollection));
                Current.ValidateTest();
                iSegment.IsSelected = true; // must set the selection after adding because if not, the test might not notice new segment containing warnings (since the property isSelected doesn't change)
            }
            else
            {
                // Running tests are edited through the procedure's main segment list, then limits
                // are adjusted before validation, so validation sees the new bounds.
                Running.Procedure.Segments.Add(iSegment);
                Running.ReAdjustProcedureLimits();
                Running.Procedure.Validate(false);
                RaisePropertyChanged(nameof(this.RunningSegmentCollection));
            }
        }

        public override ObservableCollection<ISegment> CurrentSegmentCollection
        {
            get
            {
                // With no current test, a new empty collection is returned that belongs to no
                // test.
                if (Current == null)
                    return new ObservableCollection<ISegment>();
                else if(((JalraRixTest)Current).IsCurrentViewBuoyancy)
                    return ((JalraRixProcedure)Current.Procedure).PrepSegments;
                return Current.Procedure.Segments;
            }
        }

        // for viewing of running test only!!!!!!!!
        public override ObservableCollection<ISegment> RunningSegmentCollection
        {
            get
            {
                if (Running == null ||
                  Running.Procedure == null)
                {
                    // Returns null here, unlike CurrentSegmentCollection, so callers must check
                    // for it.
                    return null;
                }

                // Buoyancy runs are shown as prep segments, PrepEndSegment, main segments and
                // Measure1Segment, followed by either cloned main segments plus Measure2Segment or
                // just Measure3Segment. With 2 prep and 3 main segments, this gives 11 entries for
                // RuboTgaBuoyancyProcedure and 8 for RuboTgaBuoyancySampleProcedure.
                if (Running.TestType == MercuryProcedureType.RuboTgaBuoyancyProcedure || Running.TestType == MercuryProcedureType.RuboTgaBuoyancySampleProcedure)
                {
                    // A new collection is built on every get, so changes made to it never reach
                    // the procedure.
                    ObservableCollection<ISegment> segs = new ObservableCollection<ISegment>();

                    foreach (var item in ((JalraRixProcedure)Running.Procedure).PrepSegments)
                    {
                        segs.Add(item);
                    }

                    segs.Add(new PrepEndSegment(UnitsService, InstrumentService));

                    foreach (var item in ((JalraRixProcedure)Running.Procedure).Segments)
                    {
                        segs.Add(item);
                    }

                    segs.Add(new Measure1Segment(UnitsService, InstrumentService));
                    if (Running.TestType == MercuryProcedureType.RuboTgaBuoyancyProcedure)
                    {
                        foreach (var item in ((JalraRixProcedure)Running.Procedure).Segments)
                        {
                            // Clones keep the second pass distinct from the first pass's objects.
                            segs.Add( (ISegment)item.Clone());
                        }

                        segs.Add(new Measure2Segment(UnitsService, InstrumentService));
                    }
                    else
                    {
                        segs.Add(new Measure3Segment(UnitsService, InstrumentService));
                    }

                    return segs;
                }

                return Running.Procedure.Segments;
            }
        }

        public override ITest CreateTest(MercuryTestStatus status = MercuryTestStatus.Design)
        {
            // Each test receives this service and its dispatcher.
            return new JalraRixTest(this, base.Dispatcher, UnitsService, InstrumentService, ApplicationService, status);
        }

        public override int PanNumberMax => 25;

        /// <summary>
        /// Delegate type used only to wrap base.UpdateSegments for BeginInvoke.
        /// </summary>
        private delegate void del();
    }
}
