using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations
{
    /// <summary>
    ///     View Model for the Calibration Section designed for display output data
    ///     from calibrations from the MercuryTGA model.
    /// </summary>
    internal class WeightCalDataViewModel : ViewModel<IMercuryInstrument>, IWeightCalDataViewModel
    {
        #region Private Fields

        private IApplicationService _applicationService;

        #endregion

        /// <summary>
        ///     Constructor
        /// </summary>
        public WeightCalDataViewModel()
        {
            // The application service is resolved once at construction, so the view model must be
            // created after the container has registered IApplicationService.
            ApplicationService = Resolve<IApplicationService>();
        }

        #region Public Properties

        public IApplicationService ApplicationService
        {
            get => _applicationService;
            // The setter is private so the service can only be replaced from inside this class,
            // and each replacement raises a change notification for bindings.
            private set
            {
                _applicationService = value;
                RaisePropertyChanged("ApplicationService");
            }
        }
        #endregion
    }
}
