/*
 * Reports whether an oscillatory calibration is stored on the instrument's FEP node and offers a
 * command to clear it. Construction resolves the application service, creates the command and
 * subscribes to the node's PropertyChanged event, so Model must already be available once the base
 * class is built. HasAppliedOscillatoryCal is computed from the node's calibration dictionary on
 * each read and depends on explicit change notifications to refresh the view.
 */
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.CalData
{
    internal class OscillatoryCalDataViewModel: ViewModel<IMercuryInstrument>, IOscillatoryCalDataViewModel
    {
        #region Members

        private IApplicationService _applicationService;

        #endregion

        public OscillatoryCalDataViewModel()
        {
            ApplicationService = Resolve<IApplicationService>();

            ClearCalibration = new StrongDelegateCommand<object>(OnClear);

            Model.FEP.PropertyChanged += this.FEP_PropertyChanged;
        }

        private void FEP_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "OscillatoryCal")
            {
                this.RaisePropertyChanged(nameof(HasAppliedOscillatoryCal));
            }
        }

        /// <summary>
        /// Removes the calibration through the concrete node type; the explicit cast throws
        /// InvalidCastException if FEP is any other implementation.
        /// </summary>
        private void OnClear(object arg)
        {
            Model.Log.Debug("Button Press: Clear Oscillatory Cal pressed from cal data page");

            ((TMAFEPNode)Model.FEP).UnsetCalibration(CalibrationTypes.OscillatoryCal);

            this.RaisePropertyChanged(nameof(HasAppliedOscillatoryCal));
        }

        #region Properties

        public ICommand ClearCalibration { get; set; }

        public bool HasAppliedOscillatoryCal => Model.FEP.Calibrations.ContainsKey(CalibrationTypes.OscillatoryCal);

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
