/*
 * A view model for oscillatory compliance calibration on the instrument's FEP node. The user
 * enters three coefficients, and the start command sends them to the instrument in a start command
 * only if the node has both a force calibration and a probe calibration. The zero and stop
 * commands call methods on the node. The status text and button visibility follow the node's
 * OscillatoryCalStatus through UIState. UIState runs once at construction and again on a
 * background task each time the FEP reports a change to that property after the node is
 * initialized.
 */
using Immutable2;
using System;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.OscillatoryComplianceCal;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercuryTypesTma.Statuses;
using System.Resources;
using CalroVex.Common.RenmeDor;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public class ComplianceCalViewModel : ViewModel<IMercuryInstrument>, IComplianceCalViewModel
    {
        public ComplianceCalViewModel()
        {
            NotificationService = Resolve<INotificationService>();
            // Model.FEP must be a TMAFEPNode. Otherwise fepNode is null, and UIState and every
            // command that reads it would fail.
            fepNode = Model.FEP as TMAFEPNode;
            CalibrateOscillatoryCommand = new StrongDelegateCommand<object>(OnCalibrateOscillatoryCommand);
            ZeroButtonCommand = new StrongDelegateCommand<object>(OnZeroButtonCommand);
            StopButtonCommand = new StrongDelegateCommand<object>(OnStopButtonCommand);

            // This sets the UI from the status the node holds right now, before any change event
            // arrives.
            UIState();

            // Task.Factory.StartNew runs the handler on a pool thread, so UIState and the
            // PropertyChanged events it raises run off the thread that raised the FEP event.
            Model.FEP.PropertyChanged += (sender, args) => System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // Changes reported before the node finishes initializing are ignored.
                if (!Model.FEP.NodeInitialized)
                {
                    return;
                }

                // The nameof expression gives "OscillatoryCalStatus". A change to any other node
                // property does not refresh the UI.
                if (args.PropertyName == nameof(fepNode.OscillatoryCalStatus))
                    UIState();
            });
        }

        /// <summary>
        /// The constructor casts this once. UIState and all three command handlers share it.
        /// </summary>
        private TMAFEPNode fepNode;
        private readonly INotificationService NotificationService;

        #region Properties

        /// <summary>
        /// None of the three coefficients is checked here. Their values are copied into the start
        /// command when the button is pressed.
        /// </summary>
        private double _oCalCoeff1;

        public double OCalCoeff1
        {
            get => _oCalCoeff1;
            set
            {
                _oCalCoeff1 = value;
                RaisePropertyChanged(nameof(OCalCoeff1));
            }
        }

        private double _oCalCoeff2;

        public double OCalCoeff2
        {
            get => _oCalCoeff2;
            set
            {
                _oCalCoeff2 = value;
                RaisePropertyChanged(nameof(OCalCoeff2));
            }
        }

        private double _oCalCoeff3;

        public double OCalCoeff3
        {
            get => _oCalCoeff3;
            set
            {
                _oCalCoeff3 = value;
                RaisePropertyChanged(nameof(OCalCoeff3));
            }
        }

        private string _statusText = "";

        public string StatusText
        {
            get => _statusText;
            set
            {
                _statusText = value;
                RaisePropertyChanged(nameof(StatusText));
            }
        }

        /// <summary>
        /// Each visibility flag starts true, and UIState overwrites it in the constructor when the
        /// status matches a case. A status outside the switch leaves these starting values in
        /// place.
        /// </summary>
        private bool _stopButtonVisibility = true;

        public bool StopButtonVisibility
        {
            get => _stopButtonVisibility;
            set
            {
                _stopButtonVisibility = value;
                RaisePropertyChanged(nameof(StopButtonVisibility));
            }
        }

        private bool _startButtonVisibility = true;

        public bool StartButtonVisibility
        {
            get => _startButtonVisibility;
            set
            {
                _startButtonVisibility = value;
                RaisePropertyChanged(nameof(StartButtonVisibility));
            }
        }

        private bool _zeroButtonVisibility = true;

        public bool ZeroButtonVisibility
        {
            get => _zeroButtonVisibility;
            set
            {
                _zeroButtonVisibility = value;
                RaisePropertyChanged(nameof(ZeroButtonVisibility));
            }
        }

        /// <summary>
        /// In the shown code these are only ever cleared, which happens in the IDLE state.
        /// </summary>
        private bool _failLB1Visibility;

        public bool FailLB1Visibility
        {
            get => _failLB1Visibility;
            set
            {
                _failLB1Visibility = value;
                RaisePropertyChanged(nameof(FailLB1Visibility));
            }
        }

        private bool _successLB1Visibility;

        public bool SuccessLB1Visibility
        {
            get => _successLB1Visibility;
            set
            {
                _successLB1Visibility = value;
                RaisePropertyChanged(nameof(SuccessLB1Visibility));
            }
        }

        private double _currentProgress1;

        public double CurrentProgress1
        {
            get => _currentProgress1;
            // Only this class can set the progress value.
            private set
            {
                _currentProgress1 = value;
                RaisePropertyChanged(nameof(CurrentProgress1));
            }
        }

        #endregion

        #region Commands

        public ICommand CalibrateOscillatoryCommand { get; set; }
        public ICommand ZeroButtonCommand { get; set; }
        public ICommand StopButtonCommand { get; set; }

        #endregion

        #region Method Delegates

        private void OnCalibrateOscillatoryCommand(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Compliance Calibration started");

            // The coefficients are copied when the user presses start. Edits made after the
            // command is sent do not reach the instrument.
            TMACmdStartOscillatoryCal oscCalCmd = new TMACmdStartOscillatoryCal(null);

            oscCalCmd.CalCoeff1 = OCalCoeff1;
            oscCalCmd.CalCoeff2 = OCalCoeff2;
            oscCalCmd.CalCoeff3 = OCalCoeff3;

            // Both checks run before the decision, so every missing prerequisite is reported. For
            // example, if neither GUID is set, errors 10910 and 10911 are both logged and nothing
            // is sent.
            bool continueComplianceCal = true;
            if (fepNode.ForceCalGUID == Guid.Empty)
            {
                NotificationService.LogErrorMessage((ushort)10910, CalroVex.ThermalResources.Properties.Resources.TMAComplianceCalWithoutForceCal);
                continueComplianceCal = false;
            }

            if (fepNode.ProbeCalGUID == Guid.Empty)
            {
                NotificationService.LogErrorMessage((ushort)10911, CalroVex.ThermalResources.Properties.Resources.TMAComplianceCalWithoutProbeCal);
                continueComplianceCal = false;
            }

            if (continueComplianceCal)
            {
                // Only a Success result counts as started. Any other result logs error 10912 and a
                // debug line with the result name. The buttons do not change here, because they
                // follow later status changes.
                var cmdResult = Model.SendCommand(oscCalCmd);

                if (cmdResult.Result == InstrumentCommandResult.Success)
                {
                    NotificationService.LogDebugMessage($"Compliance Calibration successfully started ");
                }
                else
                {
                    NotificationService.LogErrorMessage((ushort)10912, Resources.TMAComplianceCalFailed);
                    NotificationService.LogDebugMessage($" Compliance Calibration Failed: " + cmdResult.Result.ToString());
                }
            }
        }

        private void OnZeroButtonCommand(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Compliance Calibration Zero button pressed");
            // The zero button only calls OnProbeLength on the node, and nothing is logged after
            // that.
            fepNode.OnProbeLength();

        }

        private void OnStopButtonCommand(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Compliance Calibration Stop button pressed");
            fepNode.OnStopDTMAOscillatoryCal();

            // Start and stop are flipped at once without waiting for a new status, and zero
            // visibility is left as it was. The next status change handled by UIState overrides
            // these values.
            StartButtonVisibility = true;
            StopButtonVisibility = false;
        }

        private void UIState()
        {
            // START, MEAS and SAVING hide start and zero and show stop. DONE and ERROR show start
            // and zero again and hide stop. An unlisted value changes nothing.
            switch (fepNode.OscillatoryCalStatus)
            {
                case TMAOscillatoryComplianceCalStatus.OscillatoryCalStateEnum.IDLE:
                    StatusText = "Idle";
                    // Only IDLE clears the success and fail indicators.
                    FailLB1Visibility = false;
                    SuccessLB1Visibility = false;
                    StartButtonVisibility = true;
                    ZeroButtonVisibility = true;
                    StopButtonVisibility = false;
                    break;
                case TMAOscillatoryComplianceCalStatus.OscillatoryCalStateEnum.START:
                    StatusText = "Start";
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ZeroButtonVisibility = false;
                    break;
                case TMAOscillatoryComplianceCalStatus.OscillatoryCalStateEnum.MEAS:
                    StatusText = "Measuring";
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ZeroButtonVisibility = false;
                    break;
                case TMAOscillatoryComplianceCalStatus.OscillatoryCalStateEnum.SAVING:
                    StatusText = "Saving";
                    StartButtonVisibility = false;
                    StopButtonVisibility = true;
                    ZeroButtonVisibility = false;
                    break;
                case TMAOscillatoryComplianceCalStatus.OscillatoryCalStateEnum.DONE:
                    StatusText = "Done";
                    StartButtonVisibility = true;
                    StopButtonVisibility = false;
                    ZeroButtonVisibility = true;

                    // The success message is logged every time UIState sees DONE. This includes
                    // construction while the node is already DONE, and each OscillatoryCalStatus
                    // notification that arrives while it stays DONE.
                    NotificationService.LogInfoMessage((ushort)10916, CalroVex.ThermalResources.Properties.Resources.TMAComplianceCalSuccess);
                    break;
                case TMAOscillatoryComplianceCalStatus.OscillatoryCalStateEnum.ERROR:
                    StatusText = "Error";
                    StartButtonVisibility = true;
                    StopButtonVisibility = false;
                    ZeroButtonVisibility = true;
                    break;
                default:
                    break;
            }
        }

        #endregion

    }
}
