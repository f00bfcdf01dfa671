/*
 * View model that resolves the application and instrument services and, during construction, asks
 * the instrument's cortex to fetch weight calibration data. The request is made only when the
 * cortex is a TGACortexNode and is online; otherwise nothing is fetched, and the properties simply
 * hold the services and raise change notifications.
 */
namespace CalroVex.GarvaRel.ViewModels.Calibrations.CalData
{
    using Common.PrismUtility;
    using InstrumentRuboTGA.Nodes;
    using MercuryCommonApplicationService;
    using Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// RuboWeightCalDataViewModel
    /// </summary>
    internal class RuboWeightCalDataViewModel : ViewModel<IMercuryInstrument>,
        IRuboWeightCalDataViewModel
    {
        #region member variables

        private IApplicationService _applicationService;
        private IMercuryInstrument _instrumentService;

        #endregion

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        public RuboWeightCalDataViewModel()
        {
            ApplicationService = Resolve<IApplicationService>();
            InstrumentService = Resolve<IMercuryInstrument>();
            // The as-cast yields null for any other cortex type, and the check below treats that
            // the same as an offline cortex.
            TGACortexNode cortex = InstrumentService.Cortex as TGACortexNode;
            if (cortex == null || !cortex.IsOnline)
            {
                return;
            }

            // Requested only here, so a cortex that comes online after construction gets no
            // request from this instance.
            cortex.GetWeightCalData();
        }
        #endregion

        #region properties

        /// <summary>
        /// ApplicationService
        /// </summary>
        public IApplicationService ApplicationService
        {
            get
            {
                return _applicationService;
            }
            private set
            {
                _applicationService = value;
                RaisePropertyChanged("ApplicationService");
            }
        }

        /// <summary>
        /// InstrumentService
        /// </summary>
        public IMercuryInstrument InstrumentService
        {
            get
            {
                return _instrumentService;
            }
            // Replacing the instrument through this public setter does not repeat the weight data
            // request.
            set
            {
                _instrumentService = value;
                RaisePropertyChanged("InstrumentService");
            }
        }
        #endregion
    }
}
