/*
 * Provides the TGA-specific test service on top of the shared TestService: it creates TgaTest
 * objects, adjusts imported Autotune and Autocal tests, and narrows and configures the segment
 * list offered for procedures. The constructor caches the PCU node, subscribes to property changes
 * on the instrument and its Cortex, and then builds the segments once. Later changes to furnace
 * type, hi-res or DTA settings rebuild the segments on a background task, and that rebuild runs
 * its work on the Dispatcher thread. Dispose removes both subscriptions before handing off to the
 * base.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using RequestCenter;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using static CalroVex.Utils.MainApp;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;

namespace CalroVex.MercuryTGATestService
{
    public sealed class TgaTestService : TestService, ITgaTestService
    {
        #region Fields

        /// <summary>
        /// UpdateSegments uses this only as a non-null check before setting ramp limits; the
        /// furnace type is always read from a fresh cast of InstrumentService.PCU.
        /// </summary>
        private readonly TGAPCUNode _tgaPcuNode;

        #endregion Fields

        #region Constructor

        public TgaTestService(IUnitsService unitsService, IMercuryInstrument instrumentService, IApplicationService appService, INotificationService notificationService, ISignalsService signalService)
            : base(unitsService, instrumentService, appService, notificationService, signalService)
        {
            // This is a direct cast, so construction throws InvalidCastException when the PCU is
            // not a TGAPCUNode.
            _tgaPcuNode = (TGAPCUNode)InstrumentService.PCU;
            ((INotifyPropertyChanged)InstrumentService.Cortex).PropertyChanged += CortexOnPropertyChanged;
            ((INotifyPropertyChanged)InstrumentService).PropertyChanged += InstrumentServiceOnPropertyChanged;
            // Runs after both subscriptions are attached, so any later change rebuilds the list
            // this call produced.
            UpdateSegments();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Parameterless delegate type that wraps the lambda passed to App.InvokeForUI in
        /// HandleRequest.
        /// </summary>
        private delegate void NoArgumentDelgate();

        /// <summary>
        /// The base gets the request first. Only the TestService and CurrentTest facilities are
        /// considered here, and a Facility of null throws on Equals.
        /// </summary>
        public override bool HandleRequest(IRequest request)
        {
            var handled = false;
            if (base.HandleRequest(request))
            {
                return true;
            }
            if (!request.Facility.Equals("TestService") && !request.Facility.Equals("CurrentTest"))
            {
                return false;
            }

            // handled is captured by the callback, so true is returned only when the callback has
            // already run with a SetProperties command; nothing else is done for that command
            // here.
            App.InvokeForUI(new NoArgumentDelgate(() =>
            {
                if (request.Command == "SetProperties")
                {
                    handled = true;
                }

            }));
            return handled;
        }

        private void InstrumentServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "FurnaceType")
            {
                // Started off the caller's thread; UpdateSegments marshals itself back through
                // Dispatcher.Invoke.
                Task.Factory.StartNew(UpdateSegments);
            }
        }

        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // A toggle of either flag triggers the same full rebuild.
            if (propertyChangedEventArgs.PropertyName == "IsHiResEnabled" ||
                propertyChangedEventArgs.PropertyName == "IsDtaEnabled")
            {
                Task.Factory.StartNew(UpdateSegments);
            }
        }

        public override ITest CreateTest(MercuryTestStatus status = MercuryTestStatus.Design)
        {
            // Status defaults to Design; the new test gets this service and its Dispatcher.
            return new TgaTest(this, Dispatcher, UnitsService, InstrumentService, ApplicationService, status);
        }

        /// <summary>
        /// After the base update, only Autotune and Autocal tests are changed further.
        /// </summary>
        public override ITest UpdateImportedTest(ITest test, bool keepAutoCalGuid = false)
        {
            var result = base.UpdateImportedTest(test, keepAutoCalGuid);

            if (InstrumentService.PCU.HasCurieMagnet)
            {
                if (result.TestType == MercuryProcedureType.Autotune || result.TestType == MercuryProcedureType.Autocal)
                {
                    // Adds an ElectroMagnet segment at index 2 only when none exists. The list
                    // must already hold at least two segments, or Insert throws
                    // ArgumentOutOfRangeException.
                    if (result.Procedure.Segments.All(x => x.Type != SegmentType.ElectroMagnet))
                    {
                        result.Procedure.Segments.Insert(2, new ElectroMagnetSegment(UnitsService, InstrumentService));
                    }
                }
            }
            // On models other than Discovery, a Curie standard turns off air cooling. The casts
            // throw if the standard or procedure is not of the TGA types.
            if (InstrumentService.Cortex.Model != MercuryInstrumentModels.Discovery)
            {
                if (result.TestType == MercuryProcedureType.Autotune || result.TestType == MercuryProcedureType.Autocal)
                {
                    if (((MercuryTemperatureKCellStandard)result.Standard).IsCurie)
                    {
                        ((TgaProcedure)result.Procedure).AirCoolEnable = false;
                    }
                }
            }
               
            return result;
        }

        /// <summary>
        /// Caps both pan values of the move-pan segment in UpdateSegments.
        /// </summary>
        public override int PanNumberMax => 25;

        /// <summary>
        /// The base rebuilds SegmentSource, a copy of it is edited, and the copy replaces it. Calls
        /// from other threads run the same steps synchronously through Dispatcher.Invoke.
        /// </summary>
        protected override void UpdateSegments()
        {
            if (_disposing) return;

            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() =>
                {
                    // Checked again because disposal can start while this call waits for the
                    // dispatcher.
                    if (_disposing) return;

                    base.UpdateSegments();
                    // Removals go to the copy while SegmentSource is still queried. The ramp and
                    // move-pan objects are shared by both, so changes to them carry over.
                    var repCollection = new ObservableCollection<ISegment>(SegmentSource);

                    var ramp = (RampSegment)SegmentSource.FirstOrDefault(x => x is RampSegment);

                    if (ramp != null && _tgaPcuNode != null)
                    {
                        // Example: an SCH1 furnace gives a ramp maximum of 500, and any other
                        // furnace gives 200.
                        ramp.MaxValue = (((TGAPCUNode)InstrumentService.PCU).FurnaceType == TgaFurnaceTypes.FurnaceSCH1) ? 500 : 200;
                    }

                    if (SegmentSource.Any(x => x.Type == SegmentType.Hold))
                    {
                        // Only the first Hold segment is removed; FastCool is treated the same way
                        // below.
                        repCollection.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.Hold));
                    }
                    // The ElectroMagnet segment stays only for the SCH1 furnace.
                    if (((TGAPCUNode)InstrumentService.PCU).FurnaceType != TgaFurnaceTypes.FurnaceSCH1)
                    {
                        if (SegmentSource.Any(x => x.Type == SegmentType.ElectroMagnet))
                        {
                            repCollection.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.ElectroMagnet));
                        }
                    }
                    if (SegmentSource.Any(x => x.Type == SegmentType.FastCool))
                    {
                        repCollection.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.FastCool));
                    }
                    var movePan = (MovePanSegment)SegmentSource.FirstOrDefault(x => x is MovePanSegment);
                    if (movePan != null)
                    {
                        movePan.MaxValue = PanNumberMax;
                        movePan.MaxValue2 = PanNumberMax;
                        // Defaults stored as strings: "1" for the first pan value and "0" for the
                        // second.
                        movePan.Value = 1.ToString();
                        movePan.Value2 = 0.ToString();
                    }

                    // Assigning a new collection replaces the whole list rather than changing it
                    // item by item.
                    SegmentSource = repCollection;
                });
                return;
            }


            // Already on the dispatcher thread, so the same steps run inline.
            base.UpdateSegments();
            var repCollectionLocal = new ObservableCollection<ISegment>(SegmentSource);

            var ramp2 = (RampSegment)SegmentSource.FirstOrDefault(x => x is RampSegment);

            if (ramp2 != null && _tgaPcuNode != null)
            {
                ramp2.MaxValue = 
                    (((TGAPCUNode)InstrumentService.PCU).FurnaceType == TgaFurnaceTypes.FurnaceSCH1) ? 500 : 200;
            }

            if (SegmentSource.Any(x => x.Type == SegmentType.Hold))
            {
                repCollectionLocal.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.Hold));
            }
            if (((TGAPCUNode)InstrumentService.PCU).FurnaceType != TgaFurnaceTypes.FurnaceSCH1)
            {
                if (SegmentSource.Any(x => x.Type == SegmentType.ElectroMagnet))
                {
                    repCollectionLocal.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.ElectroMagnet));
                }
            }
            if (SegmentSource.Any(x => x.Type == SegmentType.FastCool))
            {
                repCollectionLocal.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.FastCool));
            }
            var movePanLocal = (MovePanSegment)SegmentSource.FirstOrDefault(x => x is MovePanSegment);
            if (movePanLocal != null)
            {
                movePanLocal.MaxValue = PanNumberMax;
                movePanLocal.MaxValue2 = PanNumberMax;
                movePanLocal.Value = 1.ToString();
                movePanLocal.Value2 = 0.ToString();
            }

            SegmentSource = repCollectionLocal;
        }

        public override void Dispose()
        {
            // A repeated Dispose returns at once.
            if (_disposing) return;

            // Unsubscribing stops instrument events from starting rebuilds on this service. Cortex
            // is null-checked before its handler is removed, and base.Dispose runs last.
            if (InstrumentService != null)
            {
                if (InstrumentService.Cortex != null)
                {
                    ((INotifyPropertyChanged)InstrumentService.Cortex).PropertyChanged -= CortexOnPropertyChanged;
                }
                ((INotifyPropertyChanged)InstrumentService).PropertyChanged -= InstrumentServiceOnPropertyChanged;
            }

            base.Dispose();
        }

        #endregion Methods
    }
}
