/*
 * Tracks whether a phase calibration is applied on the instrument's FEP node and exposes a command
 * that clears it. The node's PropertyChanged event is forwarded only for the "PhaseCal" name. The
 * clear handler removes the entry and then raises the same notification itself.
 */
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.CalData
{
    internal class PhaseCalDataViewModel : ViewModel<IMercuryInstrument>, IPhaseCalDataViewModel
    {
        #region Members

        private IApplicationService _applicationService;

        #endregion

        public PhaseCalDataViewModel()
        {
            ApplicationService = Resolve<IApplicationService>();

            ClearCalibration = new StrongDelegateCommand<object>(OnClear);

            Model.FEP.PropertyChanged += this.FEP_PropertyChanged;
        }

        private void FEP_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PhaseCal")
            {
                this.RaisePropertyChanged(nameof(HasAppliedPhaseCal));
            }
        }

        private void OnClear(object arg)
        {
            Model.Log.Debug("Button Press: Clear Phase Cal pressed from cal data page");

            ((TMAFEPNode)Model.FEP).UnsetCalibration(CalibrationTypes.PhaseCal);

            this.RaisePropertyChanged(nameof(HasAppliedPhaseCal));
        }

        #region Properties

        public ICommand ClearCalibration { get; set; }

        /// <summary>
        /// Evaluated on every read with no cached value: for example, after UnsetCalibration
        /// removes the PhaseCal key this returns false, but a bound view only sees that once the
        /// change notification is raised.
        /// </summary>
        public bool HasAppliedPhaseCal => Model.FEP.Calibrations.ContainsKey(CalibrationTypes.PhaseCal);

        public IApplicationService ApplicationService
        {
            get { return _applicationService; }
            private set
            {
                _applicationService = value;
                RaisePropertyChanged(nameof(ApplicationService));
            }
        }

        #endregion
    }
}
