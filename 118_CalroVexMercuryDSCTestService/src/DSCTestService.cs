/*
 * A DSC-specific test service that keeps the list of offered procedure segments (SegmentSource) in
 * step with the instrument and the user, and applies remote sample settings to the current test.
 * The constructor subscribes to property changes on the PCA, FEP and Cortex nodes; each relevant
 * change queues UpdateSegments on the thread pool, which hands the real rebuild to the Dispatcher.
 * The rebuild starts from the base list and then adds or removes segments by user level, cooler
 * type, PCA state, instrument model and camera. Dispose unsubscribes the handlers before the base
 * disposes, and CoinCellDscTestService differs only in the test type it creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.Variables;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Common.LegacyTriFileFormat;
using RequestCenter;
using static CalroVex.Utils.MainApp;
using FilterType = CalroVex.MercuryCommonTestService.Model.Enums.FilterType;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryDsc.Nodes;

namespace CalroVex.MercuryDSCTestService
{
    public class DscTestService : TestService, IDscTestService
    {
        /// <summary>
        /// Despite its name, this limit is applied as the first ramp segment's maximum only when
        /// the plugin model is MWA.
        /// </summary>
        public const double CoinCellRampHeatingRateMaxCPerMin = 20d;

        /// <summary>
        /// Kept as a field so Dispose can unsubscribe from the same node and then clear the
        /// reference.
        /// </summary>
        private IDscPcaNode _pca;

        public DscTestService(IUnitsService unitsService, IMercuryInstrument instrumentService, IApplicationService appService, INotificationService notificationService, ISignalsService signalService)
            : base(unitsService, instrumentService, appService, notificationService, signalService)
        {
            // A hard cast, so constructing this service with an instrument that is not a
            // DSCInstrument throws InvalidCastException.
            _pca = ((InstrumentMercuryDSC.DSCInstrument) InstrumentService).PCA;
            _pca.PropertyChanged += PcaOnPropertyChanged;

                InstrumentService.FEP.PropertyChanged += FepOnPropertyChanged;

                InstrumentService.Cortex.PropertyChanged += CortexOnPropertyChanged;
            // Builds the segment list once at start-up; the subscriptions above are made first so
            // that any later node change also triggers a rebuild.
            UpdateSegments();
        }

        /// <summary>
        /// The base gets the first chance at every request; only if it declines are TestService or
        /// CurrentTest requests handled here.
        /// </summary>
        public override bool HandleRequest(IRequest request)
        {
            bool handled = false;
            if (base.HandleRequest(request))
            {
                return true;
            }
            if (request.Facility.Equals("TestService")|| request.Facility.Equals("CurrentTest"))
            {
                // The work runs on the UI thread, and handled is set only inside this delegate, so
                // the value returned depends on the delegate having run before the method returns.
                App.InvokeForUI(new NoArgumentDelgate
                (
                    () =>
                    {
                        // Only SetProperties is handled; any other command leaves handled false.
                        if (request.Command == "SetProperties")
                        {
                            if (Current != null)
                            {
                                string value = ""; ;
                                // Each key is optional and applied on its own; name and mass
                                // strings are passed through unchanged to the test's values.
                                if (request.Info.TryGetValue("SAMPLE_A_NAME", out value))
                                {
                                    (Current as DscTest).SampleName = value;
                                }
                                if (request.Info.TryGetValue("SAMPLE_B_NAME", out value))
                                {
                                    (Current as DscTest).SampleBName = value;
                                }
                                if (request.Info.TryGetValue("SAMPLE_C_NAME", out value))
                                {
                                    (Current as DscTest).SampleCName = value;
                                }
                                if (request.Info.TryGetValue("SAMPLE_A_MASS", out value))
                                {
                                    (Current as DscTest).SamplePan.SampleMass.Value = value;
                                }
                                if (request.Info.TryGetValue("SAMPLE_B_MASS", out value))
                                {
                                    (Current as DscTest).SampleBPan.SampleMass.Value = value;
                                }
                                if (request.Info.TryGetValue("SAMPLE_C_MASS", out value))
                                {
                                    (Current as DscTest).SampleCPan.SampleMass.Value = value;
                                }
                                if (request.Info.TryGetValue("SAMPLE_A_PAN_MASS", out value))
                                {
                                    (Current as DscTest).SamplePan.PanMass.Value = value;
                                }
                                if (request.Info.TryGetValue("SAMPLE_B_PAN_MASS", out value))
                                {
                                    (Current as DscTest).SampleBPan.PanMass.Value = value;
                                }
                                if (request.Info.TryGetValue("SAMPLE_C_PAN_MASS", out value))
                                {
                                    (Current as DscTest).SampleCPan.PanMass.Value = value;
                                }
                                if (request.Info.TryGetValue("SAMPLE_A_PAN_NUMBER", out value))
                                {
                                    // Pan numbers are parsed as float and truncated, so "12.0" and
                                    // "12.7" both give 12; float.Parse uses the current culture
                                    // and throws FormatException on non-numeric text.
                                    Current.SamplePanNumber = (int)float.Parse(value);
                                }
                                if (request.Info.TryGetValue("SAMPLE_B_PAN_NUMBER", out value))
                                {
                                    (Current as IDscMultiSampleSupport).SampleBPanNumber = (int)float.Parse(value);
                                }
                                if (request.Info.TryGetValue("SAMPLE_C_PAN_NUMBER", out value))
                                {
                                    (Current as IDscMultiSampleSupport).SampleCPanNumber = (int)float.Parse(value);
                                }
                                if (request.Info.TryGetValue("REFERENCE_PAN_NUMBER", out value))
                                {
                                    (Current as DscTest).ReferencePanNumber = (int)float.Parse(value);
                                }
                                if (request.Info.TryGetValue("REFERENCE_PAN_MASS", out value))
                                {
                                    (Current as DscTest).ReferencePan.PanMass.Value = value;
                                }
                                if (request.Info.TryGetValue("REFERENCE_MASS", out value))
                                {
                                    (Current as DscTest).ReferencePan.SampleMass.Value = value;
                                }

                            }
                            // Set even when there is no current test, so a SetProperties request
                            // is reported as handled with nothing applied.
                            handled = true;
                        }
                    }), new object[] { });
            }
            return handled;
        }
        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Camera availability and model decide which camera and model-specific segments are
            // offered, so either change triggers a rebuild.
            if (e.PropertyName == "CameraEnabled" || e.PropertyName == "Model")
            {
                Task.Factory.StartNew(UpdateSegments);

            }
        }
        private void FepOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "CoolerType")
            {
                Task.Factory.StartNew(UpdateSegments);
            }
        }

        /// <summary>
        /// PCA IsEnabled and IsOnline together decide whether the shutter and PCA exposure segments
        /// are offered, so a change to either triggers a rebuild.
        /// </summary>
        private void PcaOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if(propertyChangedEventArgs.PropertyName == "IsEnabled")
            {
                Task.Factory.StartNew(UpdateSegments);
            }
            if (propertyChangedEventArgs.PropertyName == "IsOnline")
            {
                Task.Factory.StartNew(UpdateSegments);
            }
        }

        protected override void UpdateSampleInfoFromAppend(FilterType filterType, ITest clone)
        {
            // The base receives the filterType parameter.
            base.UpdateSampleInfoFromAppend(filterType, clone);
            // The cast throws if the appended clone does not support multiple samples; B and C
            // sample and pan masses are reset to zero while the base keeps its own updates.
            IDscMultiSampleSupport sample = (IDscMultiSampleSupport)clone;
            sample.SampleBPan.SampleMass.DoubleValue = 0;
            sample.SampleBPan.PanMass.DoubleValue = 0;
            sample.SampleCPan.SampleMass.DoubleValue = 0;
            sample.SampleCPan.PanMass.DoubleValue = 0;
        }

        public override Dictionary<string, Dictionary<string, string>> TestProperties
        {
            get
            {
                // Dictionary.Add throws ArgumentException if the base result already holds a
                // ReferencePanNumber entry.
                Dictionary < string, Dictionary<string, string>> returnValue = base.TestProperties;

                returnValue.Add("ReferencePanNumber", new Dictionary<string, string>() { { "description", "Reference Pan Number" } });
                return returnValue;
            }
        }

        /// <summary>
        /// Pan numbers accepted by this service range up to 54.
        /// </summary>
        public override int PanNumberMax => 54;

        public override ITest CreateTest(MercuryTestStatus status = MercuryTestStatus.Design)
        {
            return new DscTest(this, Dispatcher, UnitsService, InstrumentService, ApplicationService, status);
        }

        protected override void PanOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            base.PanOnPropertyChanged(sender, propertyChangedEventArgs);

            Tests.Where(x => x.SamplePanNumber == ((IThermalPan)sender).PanNumber).ToList()
                .AddRange(Tests.Where(x => ((DscTest)x).ReferencePanNumber == ((IThermalPan)sender).PanNumber).ToList());
            // Raised after the base handling so views bound to the reference pans refresh whenever
            // a pan changes.
            RaisePropertyChanged("ReferencePans");
        }

        /// <summary>
        /// _disposing is checked both before queuing and inside the queued action, because disposal
        /// can begin between the two. The steps run in order and later ones see earlier edits: for
        /// a service-level user on an MWA model the ramp maximum is first set to 300, then lowered
        /// to 20 by the MWA step.
        /// </summary>
        protected override  void UpdateSegments()
        {
            if (_disposing)
                return;
           Dispatcher.BeginInvoke(new Action(() => 
           {
               if (_disposing)
                   return;
               base.UpdateSegments();
               // The comparison relies on the ordering of ApplicationUserLevel: any level that
               // compares at or below Service gets the service-only segments.
               if (ApplicationService.UserLevel<= ApplicationUserLevel.Service)
               {
                   var segment = (RampSegment)SegmentSource.FirstOrDefault(x => x is RampSegment);
                   if (segment != null)
                       segment.MaxValue = 300;
               }
               // Offline instances get the LNP segments too, so they can be used without a
               // connected LNP cooler; the FEP cast throws if the node is not a DSCFEPNode.
               if(((DSCFEPNode)InstrumentService.FEP).CoolerType == MercuryCoolerTypeEnum.LNP || ApplicationService.IsInstanceOffline)
               {
                   if (ApplicationService.UserLevel <= ApplicationUserLevel.Service)
                   {
                       Segment seg = new LnpTankRefillSegment(UnitsService, InstrumentService);
                       // Each instrument-backed segment is added only when it resolved an
                       // InstrumentItemSegment.
                       if (seg.InstrumentItemSegment != null)
                           SegmentSource.Add(seg);
                       seg = new LnpTankFillSegment(UnitsService, InstrumentService);
                       if (seg.InstrumentItemSegment != null)
                           SegmentSource.Add(seg);
                       seg = new LnpPumpToggleSegment(UnitsService, InstrumentService);
                       if (seg.InstrumentItemSegment != null)
                           SegmentSource.Add(seg);
                   }
               }
               // Shutter and exposure segments need the PCA to be both online and enabled, unless
               // the instance is offline.
               if (ApplicationService.IsInstanceOffline || (((InstrumentMercuryDSC.DSCInstrument)InstrumentService).PCA.IsOnline && ((InstrumentMercuryDSC.DSCInstrument)InstrumentService).PCA.IsEnabled))
               {
                   var seg = new ShutterSegment(UnitsService, InstrumentService);
                   if(seg.InstrumentItemSegment!= null)
                        SegmentSource.Add(seg);
                   var seg2 = new PcaExposureSegment(UnitsService, InstrumentService);
                   if (seg2.InstrumentItemSegment != null)
                       SegmentSource.Add(seg2);
               }
               if (ApplicationService.UserLevel <= ApplicationUserLevel.Service)
               {
                   var seg = new PerformEcalSegment(UnitsService, InstrumentService);
                   if (seg.InstrumentItemSegment != null)
                       SegmentSource.Add(seg);
               }
               // For the CoinCell model, six segment types are removed; each removal takes only
               // the first segment of that type.
               if (ApplicationService.PluginDelegate.Model == InstrumentModels.CoinCell)
               {
                   if (SegmentSource.Any(x => x.Type == SegmentType.MicroscopeFocus))
                   {
                       SegmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.MicroscopeFocus));
                   }
                   if (SegmentSource.Any(x => x.Type == SegmentType.PressureVsTime))
                   {
                       SegmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.PressureVsTime));
                   }
                   if (SegmentSource.Any(x => x.Type == SegmentType.PressureTestManual))
                   {
                       SegmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.PressureTestManual));
                   }
                   if (SegmentSource.Any(x => x.Type == SegmentType.MercuryGasDevice))
                   {
                       SegmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.MercuryGasDevice));
                   }
                   if (SegmentSource.Any(x => x.Type == SegmentType.PressureSegment))
                   {
                       SegmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.PressureSegment));
                   }
                   if (SegmentSource.Any(x => x.Type == SegmentType.SelectGas))
                   {
                       SegmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.SelectGas));
                   }
               }
               // Camera segments are added without the InstrumentItemSegment check used for the
               // other instrument segments.
               if (((DSCCortexNode)InstrumentService.Cortex).CameraEnabled || ApplicationService.IsInstanceOffline)
               {
                   CameraSegment segment = new CameraSegment(UnitsService, InstrumentService);
                   SegmentSource.Add(segment);
                   CameraVideoSegment videoSegment = new CameraVideoSegment(UnitsService, InstrumentService);
                   SegmentSource.Add(videoSegment);
                   DynamicVideoSegment dynamicVideoSegment = new DynamicVideoSegment(UnitsService, InstrumentService);
                   SegmentSource.Add(dynamicVideoSegment);
               }

               if (ApplicationService.PluginDelegate.Model == InstrumentModels.MWA)
               {
                   // Runs after the service-level step, so on MWA this limit replaces the 300 set
                   // earlier.
                   var segment = (RampSegment)SegmentSource.FirstOrDefault(x => x is RampSegment);
                   if (segment != null)
                       segment.MaxValue = CoinCellRampHeatingRateMaxCPerMin;

                   var tempController = SegmentSource.FirstOrDefault(x => x.Type == SegmentType.TempController);
                   if (tempController != null)
                   {
                       SegmentSource.Remove(tempController);
                   }
                   if (SegmentSource.Any(x => x.Type == SegmentType.PressureSegment))
                   {
                       SegmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.PressureSegment));
                   }
                   if (SegmentSource.Any(x => x.Type == SegmentType.GasFlowRate))
                   {
                       SegmentSource.Remove(SegmentSource.FirstOrDefault(x => x.Type == SegmentType.GasFlowRate));
                   }
               }
               // Raised once after all additions and removals so bound views refresh from the
               // finished list.
               RaisePropertyChanged("SegmentSource");
           }), new object[] { });
        }

        protected override IMercuryProcedure GetProcedureForDeserializingProcedureFile(MercuryInstrumentTypes instrumentType, MercuryInstrumentModels model, int version)
        {
            // A procedure file for another instrument type gets null, meaning no procedure to
            // deserialize into.
            if (instrumentType != InstrumentService.GetInstrumentType)
            {
                return null;
            }
            if (model == MercuryInstrumentModels.DscMultisample)
            {
                return new InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdSetProcedureAction(InstrumentService);
            }

            // Only the CoinCell model passes true to the procedure action; DscMultisample and
            // every other model use the one-argument form.
            if (model == MercuryInstrumentModels.CoinCell)
            {
                return new InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdSetProcedureAction(InstrumentService, true);
            }
            return new InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdSetProcedureAction(InstrumentService);
        }

        public override void Dispose()
        {
            // A repeat call returns before touching any subscription.
            if(_disposing)
            {
                return;
            }
            if (_pca != null)
            {
                _pca.PropertyChanged -= PcaOnPropertyChanged;
            }
            // Each unsubscribe is guarded so disposal does not throw when a node is absent; _pca
            // is cleared only after it has been unsubscribed.
            if (InstrumentService != null && InstrumentService.FEP != null)
            {
                InstrumentService.FEP.PropertyChanged -= FepOnPropertyChanged;
            }
            if (InstrumentService != null && InstrumentService.FEP != null)
            {
                InstrumentService.Cortex.PropertyChanged -= CortexOnPropertyChanged;
            }
            _pca = null;
            base.Dispose();
        }

        /// <summary>
        /// Delegate type used to pass the SetProperties work to App.InvokeForUI.
        /// </summary>
        private delegate void NoArgumentDelgate();
    }

    /// <summary>
    /// Shares all segment logic with DscTestService and changes only the type of test created.
    /// </summary>
    public class CoinCellDscTestService : DscTestService
    {
        public CoinCellDscTestService(IUnitsService unitsService, IMercuryInstrument instrumentService, IApplicationService appService, INotificationService notificationService, ISignalsService signalService) : base(unitsService, instrumentService, appService, notificationService, signalService)
        {

        }
        public override ITest CreateTest(MercuryTestStatus status = MercuryTestStatus.Design)
        {
            return new CoinCellDscTest(this, Dispatcher, UnitsService, InstrumentService, ApplicationService, status);
        }
    }
}
