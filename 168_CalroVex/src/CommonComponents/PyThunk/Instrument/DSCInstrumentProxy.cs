/*
 * Handles DSC 2500 and multi-head autosampler instruments on top of the Mercury proxy. The
 * constructor gets test, execution and Mercury instrument services from the Unity container, which
 * it reaches through the service locator. QuerySampleInformation chooses a sample-name dialog by
 * instrument type and runs it through the application's UI invoker.
 */
using CalroVex.CommonComponents.PyThunk.GUI;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonExecutionService;
using CommonServiceLocator;
using System;
using Unity;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
    /// <summary>
    /// DSC proxy for Thermal DSC's (2500 instruments only as of AUG 2012)
    /// </summary>
    public class DSCInstrumentProxy : InstrumentMercuryProxy
    {
        CalroVex.MercuryCommonTestService.ITestService _testService = null;
        CalroVex.MercuryCommonExecutionService.IExecutionService _executionService = null;
        IMercuryInstrument _mercuryInstrument = null;
        public DSCInstrumentProxy( IInstrument instr ) : base( instr )
        {
            // The container comes from the global service locator, so the locator must be set up,
            // and these three services must be resolvable, before any proxy of this kind is built.
            IUnityContainer container = CommonServiceLocator.ServiceLocator.Current.GetInstance<IUnityContainer>();
            _testService = container.Resolve<CalroVex.MercuryCommonTestService.ITestService>();
            _executionService = container.Resolve<CalroVex.MercuryCommonExecutionService.IExecutionService>();
            _mercuryInstrument = container.Resolve<IMercuryInstrument>();
        }
        //---------------------------------------------------------------------------------
        /// <summary>
        /// This'll launch the sample name dialer.  If querySampleInfo returns true
        /// we should also close out the dialog!
        /// </summary>
        /// <returns>true if data was succesfullyupdated</returns>
        public override bool QuerySampleInformation()
        {
            string sampleName = null;
            string operatorName = null;
            string notes = null;
            string project = null;
            bool bUpdate = false;
            ISampleNameDialog dialog = null;

            // DSC2500 gets the single-sample dialog and the multi-head autosampler gets the
            // multi-sample one; the factory in InstrumentBaseProxy sends only these two types to
            // this class.
            switch( this.Instrument.InstrumentType )
            {
                
                case InstrumentType.DSC2500:
                     dialog = new DSCSampleNameDialog();
                    break;
                case InstrumentType.InstrumentDiscoveryMultiHeadAutosampler:
                    dialog = new DSCMultiSampleNameDialog();
                    break;
            }
            // The lambda sets bUpdate and the four ref strings from the dialog.
            CalroVex.Utils.MainApp.App.InvokeForUI( new Action( () =>
            {
                 bUpdate = dialog.QuerySampleNameEx( ref sampleName,
                                                            ref operatorName,
                                                            ref notes,
                                                            ref project );
            } ) );

            // The dialog's result is returned as is; unlike the base method, no call to
            // SetSampleInformation follows.
            return bUpdate;
        }
    }
}
