/*
 * Drives a three-step pressure-cell calibration wizard. While live signals are arriving, Next1
 * records element 19 of the real-time signal list as the lower bound, Next2 records the same
 * element as the upper bound, and Apply timestamps the values and sends them to the instrument's
 * FEP calibration, reporting success or failure in a message box. A private state field decides
 * which command can execute, and every transition re-evaluates the CanExecute of all four
 * commands. Signals arrive only between ListenToRealTime and StopListeningToRealTime, and each
 * change event fetches the list on a new task. A clone of the instrument's current calibration is
 * held for display and refreshed whenever FEP raises a PressureCell change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using ICommand = System.Windows.Input.ICommand;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public class DSCPressureCellCalImplementation : INotifyPropertyChanged
    {
        #region implementation variables
        /// <summary>
        /// Steps run NotStarted, then Step2 after Next1, then ApplyOrCancel after Next2; Apply and
        /// Cancel both return to NotStarted.
        /// </summary>
        private enum NextState { NotStarted, Step2, ApplyOrCancel }
        NextState currentState;
        #endregion implementation variables

        #region real time and ready to send variables
        /// <summary>
        /// Set once a non-null signal list has been received; Next1 and Next2 both need it.
        /// </summary>
        bool _gotSignals;
        /// <summary>
        /// Assigned by RealTimeSignalChanged from a task started on the task factory, so this
        /// setter and its notifications run on that task's thread.
        /// </summary>
        public List<float> RealTimeSignals
        {
            get
            {
                return _realTimeSignals;
            }
            set
            {
                _realTimeSignals = value;
                if (value != null )
                {
                    // Command states are re-evaluated only on the first non-null list, not on
                    // every update. Going back to null clears the flag and re-evaluates.
                    if (_gotSignals != true)
                    {
                        _gotSignals = true;
                        AssertCanExecuteChanges();
                    }
                }
                else {
                    _gotSignals = false;
                    AssertCanExecuteChanges();
                }
                OnPropertyChanged("RealTimeSignals");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        List<float> _realTimeSignals;
        private IApplicationService _appService;
        public ICommand Next1 { get; set; }
        public ICommand Next2 { get; set; }
        public ICommand Apply { get; set; }
        public ICommand Cancel { get; set; }


        public IMercuryInstrument InstrumentService
        {
            get
            {
                return _instrumentService;
            }
            set
            {
                _instrumentService = value;
                OnPropertyChanged("InstrumentService");
            }
        }
        /// <summary>
        /// Values the wizard is assembling: a fresh empty response at construction and after
        /// Cancel, bounds filled in by Next1 and Next2, then sent by Apply.
        /// </summary>
        public DSCCmdGetFEPressureCalResponse PressureCellValuesToSend
        {
            get
            {
                return _pressureCellValuesToSend;
            }
            set
            {
                _pressureCellValuesToSend = value;

                OnPropertyChanged("PressureCellValuesToSend");
            }
        }
        /// <summary>
        /// The instrument's stored calibration held as a clone, or null when the instrument has
        /// none.
        /// </summary>
        public DSCCmdGetFEPressureCalResponse PressureCellValuesOnInstrument
        {
            get
            {
                return _pressureCellValuesOnInstrument;
            }
            set
            {
                _pressureCellValuesOnInstrument = value;
                OnPropertyChanged("PressureCellValuesOnInstrument");
            }
        }
        private DSCCmdGetFEPressureCalResponse _pressureCellValuesToSend;
        private DSCCmdGetFEPressureCalResponse _pressureCellValuesOnInstrument;
        IMercuryInstrument _instrumentService;
        #endregion real time and ready to send variables

        #region constructor
        /// <summary>
        /// FEP must be non-null and implement INotifyPropertyChanged, because it is cast and
        /// subscribed here without checks.
        /// </summary>
        public DSCPressureCellCalImplementation(IMercuryInstrument instrument, IApplicationService appService)
        {
            InstrumentService = instrument;
            _appService = appService;

            ((INotifyPropertyChanged)InstrumentService.FEP).PropertyChanged += (sender, args) =>
            {
                // Only PressureCell changes refresh the displayed copy; other FEP properties are
                // ignored.
                if (args.PropertyName == "PressureCell")
                {
                    var calibration = InstrumentService.FEP.GetCalibration(CalibrationTypes.FEPressure);
                    PressureCellValuesOnInstrument = calibration != null ? (DSCCmdGetFEPressureCalResponse)((ICloneable)calibration).Clone() : null;

                }
            };
            // set up the local version of the Pressure Values.
            PressureCellValuesToSend = new DSCCmdGetFEPressureCalResponse();
            // Same null handling as the handler above, done once for the starting value.
            if (InstrumentService.FEP.GetCalibration(CalibrationTypes.FEPressure) != null)
                PressureCellValuesOnInstrument = (DSCCmdGetFEPressureCalResponse)((ICloneable)InstrumentService.FEP.GetCalibration(CalibrationTypes.FEPressure)).Clone();
            else
                PressureCellValuesOnInstrument = null;
            Next1 = new StrongDelegateCommand<object>(OnNext1, CanNext1);
            Next2 = new StrongDelegateCommand<object>(OnNext2, CanNext2);
            Apply = new StrongDelegateCommand<object>(OnApply, CanApply);
            Cancel = new StrongDelegateCommand<object>(OnCancel, CanCancel);

            currentState = NextState.NotStarted;
        }
        #endregion constructor

        #region command handlers
        private bool CanCancel(object arg)
        {
            return true;
        }

        /// <summary>
        /// Drops any captured bounds by swapping in a new object rather than clearing fields, and
        /// goes back to the first step; Cancel can always execute.
        /// </summary>
        private void OnCancel(object obj)
        {
            this.currentState = NextState.NotStarted;
            PressureCellValuesToSend = new DSCCmdGetFEPressureCalResponse();
            AssertCanExecuteChanges();
        }

        private bool CanApply(object arg)
        {
            return this.currentState == NextState.ApplyOrCancel;
        }

        /// <summary>
        /// The timestamp goes into the object before it is sent. The state returns to NotStarted
        /// whether SetCalibration succeeds or fails, but this object is kept, so the next run
        /// overwrites its bounds in place.
        /// </summary>
        private void OnApply(object obj)
        {
            this.PressureCellValuesToSend.TimeApplied = DateTime.Now;
            if (this.InstrumentService.FEP.SetCalibration(this.PressureCellValuesToSend))
            {
                TAMessageBox.Show("Successfully set the Pressure Cell Calibration", "Success", MessageBoxIcon.Asterisk);
            }
            else {
                TAMessageBox.Show("Failed to set the Pressure Cell Calibration", "Failed", MessageBoxIcon.Error);
            }
            this.currentState = NextState.NotStarted;
            AssertCanExecuteChanges();
        }

        private bool CanNext2(object arg)
        {
            return this.currentState == NextState.Step2 && _gotSignals;
        }

        /// <summary>
        /// Reads the same element 19 as OnNext1; the two bounds differ only in when each button is
        /// pressed.
        /// </summary>
        private void OnNext2(object obj)
        {
            this.PressureCellValuesToSend.UpperBoundCellmV = this.RealTimeSignals[19];
            this.currentState = NextState.ApplyOrCancel;
            AssertCanExecuteChanges();
        }

        private bool CanNext1(object arg)
        {
            return this.currentState == NextState.NotStarted && _gotSignals;
        }

        private void OnNext1(object obj)
        {
            this.PressureCellValuesToSend.LowerBoundCellmV = this.RealTimeSignals[19];
            this.currentState = NextState.Step2;
            AssertCanExecuteChanges();
        }
        #endregion command handlers

        #region helper functions 
        /// <summary>
        /// Called after every state change and whenever signal availability flips, so buttons
        /// enable and disable to match CanNext1, CanNext2 and CanApply.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(Next1, Dispatcher.CurrentDispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(Next2, Dispatcher.CurrentDispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(Apply, Dispatcher.CurrentDispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(Cancel, Dispatcher.CurrentDispatcher);
        }

        /// <summary>
        /// Returns at once and fetches the latest list from the Cortex status on a new task; the
        /// assignment then runs through the RealTimeSignals setter.
        /// </summary>
        private void RealTimeSignalChanged(object sender, EventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                this.RealTimeSignals = ((MercuryRealTimeSignalsStatus)InstrumentService.Cortex.RealTimeSignalsStatus).SignalList;
            });
        }

        /// <summary>
        /// Each call adds one subscription, so pair it with StopListeningToRealTime to keep one
        /// handler attached.
        /// </summary>
        public void ListenToRealTime()
        {
            InstrumentService.Cortex.RealTimeSignalStatusChanged += RealTimeSignalChanged;
        }

        public void StopListeningToRealTime()
        {
            InstrumentService.Cortex.RealTimeSignalStatusChanged -= RealTimeSignalChanged;
        }
        #endregion helper functions

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
