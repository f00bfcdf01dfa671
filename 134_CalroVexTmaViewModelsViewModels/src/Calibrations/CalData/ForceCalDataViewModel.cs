/*
 * Reports whether a force calibration is present on the instrument's FEP node and lets the user
 * remove it. The constructor resolves the application service, wires the clear command and
 * subscribes to the node's change events. The applied flag has no backing field and is read from
 * the node's calibration dictionary on each access, so both handlers re-raise it to make bindings
 * fetch it again.
 */
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.CalData
{
    internal class ForceCalDataViewModel : ViewModel<IMercuryInstrument>, IForceCalDataViewModel
    {
        #region Members

        private IApplicationService _applicationService;

        #endregion

        public ForceCalDataViewModel()
        {
            ApplicationService = Resolve<IApplicationService>();

            ClearCalibration = new StrongDelegateCommand<object>(OnClear);

            Model.FEP.PropertyChanged += this.FEP_PropertyChanged;
        }

        private void FEP_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Exact, case-sensitive name match; every other node property change is ignored.
            if (e.PropertyName == "ForceCal")
            {
                this.RaisePropertyChanged(nameof(HasAppliedForceCal));
            }
        }

        private void OnClear(object arg)
        {
            Model.Log.Debug("Button Press: Clear Oscillatory Cal pressed from cal data page");

            ((TMAFEPNode)Model.FEP).UnsetCalibration(CalibrationTypes.ForceCal);

            // Raised after the removal so listeners read the updated dictionary.
            this.RaisePropertyChanged(nameof(HasAppliedForceCal));
        }

        #region Properties

        public ICommand ClearCalibration { get; set; }

        public bool HasAppliedForceCal => Model.FEP.Calibrations.ContainsKey(CalibrationTypes.ForceCal);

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
