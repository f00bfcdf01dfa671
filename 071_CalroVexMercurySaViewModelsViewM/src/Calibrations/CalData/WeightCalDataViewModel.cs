/*
 * Exposes the application service as a bindable property on a view model whose model is the
 * Mercury instrument. The service is resolved once in the constructor. The setter is private and
 * raises a change notification, so the value can only be replaced from inside the class, and
 * bindings refresh when it is.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonApplicationService;

namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.CalData
{
    using MercuryCommonTestService;
    using MercuryCommonCalibrationService;

    /// <summary>
    /// Weight calibration data Viewmodel
    /// </summary>
    internal class WeightCalDataViewModel : ViewModel<IMercuryInstrument>, IWeightCalDataViewModel
    {

        #region Private Variables

        private IApplicationService _applicationService;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public WeightCalDataViewModel()
        {
            // Resolve the application service
            ApplicationService = Resolve<IApplicationService>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Application service
        /// </summary>
        public IApplicationService ApplicationService
        {
            get => _applicationService;
            private set
            {
                // Assignment happens only in the constructor, so this notification fires once,
                // during construction.
                _applicationService = value;
                RaisePropertyChanged(nameof(ApplicationService));
            }
        }
        #endregion
    }
}
