/*
 * Tracks the instrument temperature and its target, raising change events, and drives the
 * instrument to a new target. A loop started in the constructor polls the temperature every 500 ms
 * while DoMonitorTemperature is true and passes each reading through the CurrentTemperature
 * setter. The current and target setters raise their events only when the value changes at two
 * decimal places, and both events run MonitorTemperatures, which recomputes AtTargetTemperature
 * with a looser tolerance. SetTemperatureAsync sets the target and returns at once if it is
 * already met; otherwise it runs the blocking instrument call on its own thread and races it
 * against a timeout and the caller's token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.General;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using Trios.Bqr.Instrument.Temperature.ErrorCodes;
using Trios.Bqr.Instrument.Temperature.Responses;
using Trios.Bqr.TouchscreenLink.Shared;

namespace Trios.Bqr.Instrument.Temperature
{

    public class BqrTemperature : IBqrTemperature
    {
        private const int INDEX_SUCCESS = 0;
        private const int INDEX_ERROR = 1;
        private const int INDEX_HANDLER_ERROR = 2;
        private const int INDEX_CANCELLED = 3;

        /// <summary>
        /// Both the change checks and the at-target check compare values truncated to hundredths
        /// through this precision argument of DoubleEqual.
        /// </summary>
        private const int DECIMAL_PLACES_TO_COMPARE = 2;

        /// <summary>
        /// The Temperature Precision to compare if they are equal
        /// </summary>
        private const int EXACT_PRECISION = 0;
        /// <summary>
        /// If the current temperature is at the target temperature within this precision (ideally would be a tolerance),
        /// then we consider the instrument at temperature.
        /// </summary>
        private const int AT_TEMP_PRECISION = 5;

        private readonly IArTemperatureControlBackground _arTemperatureControl;
        private readonly CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces.ITimeoutHelperFactory  _timeoutHelperFactory;

        private double _currentTemperature;
        private double _targetTemperature;
        private bool _atTargetTemperature;

        /// <summary>
        /// Values from before the last change, passed as the old half of the event tuples.
        /// </summary>
        private double _previousCurrentTemperature;
        private double _previousTargetTemperature;

        /// <summary>
        /// _setTemperature sends readings through the CurrentTemperature setter so the change check
        /// and events apply; _getTemperature reads the instrument directly.
        /// </summary>
        private readonly Action<double> _setTemperature;
        private readonly Func<double> _getTemperature;

        /// <summary>
        /// Raised on whichever thread sets the value, including the polling loop's pool thread.
        /// </summary>
        public event EventHandler<(double old, double @new)> CurrentTemperatureChanged;
        public event EventHandler<(double old, double @new)> TargetTemperatureChanged;
        public event EventHandler<bool> AtTargetTemperatureChanged;
        /// <summary>
        /// True until the first assignment, so the first value always raises its event, even a
        /// reading of 0 that equals the default.
        /// </summary>
        private bool _firstTimeSetCurrentTemperature = true;
        private bool _firstTimeSetTargetTemperature = true;
        private bool _firstTimeSetAtTargetTemperature = true;
        public BqrTemperature(IInstrumentArFactory instrumentArFactory, ITimeoutHelperFactory timeoutHelperFactory)
        {
            _arTemperatureControl = instrumentArFactory.ThrowIfNull(nameof(instrumentArFactory)).GetArTemperatureControlBackground().ThrowIfNull(nameof(instrumentArFactory.GetArTemperatureControlBackground));
            _timeoutHelperFactory = timeoutHelperFactory.ThrowIfNull(nameof(timeoutHelperFactory));
            _setTemperature = (t) => CurrentTemperature = t;
            _getTemperature = () => _arTemperatureControl.ReadTemperature().Value;
            // Started with CancellationToken.None, so the loop never ends; it reads nothing until
            // DoMonitorTemperature becomes true.
            Task.Run(() => CurrentTemperatureMonitorAsync(500 , CancellationToken.None)).ConfigureAwait(false);
            // Subscribed before the initial values below are set, so setting them also computes
            // AtTargetTemperature.
            CurrentTemperatureChanged += MonitorTemperatures;
            TargetTemperatureChanged += MonitorTemperatures;
            // When online, the target starts equal to the first reading. Setting the current value
            // first raises AtTargetTemperature against a target of 0, then setting the target
            // raises it again as true. When offline, all three properties stay at their defaults.
            if (instrumentArFactory.GetInstrumentAr().IsOnline)
            {
                CurrentTemperature = _arTemperatureControl.ReadTemperature().Value;
                TargetTemperature = CurrentTemperature;
            }
            // Leaves polling off; setting false triggers no read.
            DoMonitorTemperature = false;
         }
        
        public double CurrentTemperature
        {
            get => _currentTemperature;
            private set
            {
                // With tolerance 0, changes within the same truncated hundredth are dropped:
                // 20.011 then 20.019 both give 2001 and raise nothing, while a later 20.021 gives
                // 2002 and raises.
                if (_firstTimeSetCurrentTemperature || !DoubleEqual(_currentTemperature, value, DECIMAL_PLACES_TO_COMPARE, EXACT_PRECISION))
                {
                    _firstTimeSetCurrentTemperature = false;
                    _previousCurrentTemperature = _currentTemperature;
                    _currentTemperature = value;
                    CurrentTemperatureChanged?.Invoke(this, (_previousCurrentTemperature, _currentTemperature));
                }
            }
        }
        public double TargetTemperature
        {
            get => _targetTemperature;
            private set
            {
                if (_firstTimeSetTargetTemperature || !DoubleEqual(_targetTemperature, value, DECIMAL_PLACES_TO_COMPARE, EXACT_PRECISION))
                {
                    _firstTimeSetTargetTemperature = false;
                    _previousTargetTemperature = _targetTemperature;
                    _targetTemperature = value;
                    TargetTemperatureChanged?.Invoke(this, (_previousTargetTemperature, _targetTemperature));

                }
            }
        }
        public bool AtTargetTemperature
        {
            get => _atTargetTemperature;
            private set
            {
                if (_firstTimeSetAtTargetTemperature || _atTargetTemperature != value)
                {
                    _firstTimeSetAtTargetTemperature = false;
                    _atTargetTemperature = value;
                    AtTargetTemperatureChanged?.Invoke(this, _atTargetTemperature);
                }
            }
        }
        private volatile bool _doMonitorTemperature = false;
        /// <summary>
        /// Turning monitoring on reads once at once, so listeners need not wait up to a poll
        /// period; turning it off only stops later polls.
        /// </summary>
        public bool DoMonitorTemperature
        {
            get => _doMonitorTemperature;
            set
            {
                _doMonitorTemperature = value;
                if(value)
                {
                    _setTemperature(_getTemperature());
                }
            }
        }

        public async Task<SetTemperatureResponse> SetTemperatureAsync(double targetTemperatureC, int timeoutMs, CancellationToken cancellationToken)
        {
            TaskCompletionSource<SetTemperatureErrorCodes?> reachedTemperature = new TaskCompletionSource<SetTemperatureErrorCodes?>();
            // When the target changes, its event runs MonitorTemperatures, so the at-target test
            // below already reflects the new target.
            TargetTemperature = targetTemperatureC;

            //If we are already at target, just short circuit this task
            if(AtTargetTemperature)
            {
                // Raised by hand because the setter stays silent when the value has not changed,
                // yet listeners still learn that the target is met.
                AtTargetTemperatureChanged?.Invoke(this, _atTargetTemperature);
                return new SetTemperatureResponse();
            }

            Exception setTemperatureException = null;
            // LongRunning gives the blocking SetTemperatureAndWait its own thread. It reports
            // through the completion source with TrySetResult, where null means success, so
            // whichever comes first, the worker or the cancellation registration, decides the
            // result.
            var temperatureSettingTask = Task.Factory.StartNew(() =>
            {
                try
                {
                    ActualCommsError commsError = _arTemperatureControl.SetTemperatureAndWait(targetTemperatureC, true, EXACT_PRECISION, false, false, true);
                    if (commsError.IsNoError)
                    {
                        reachedTemperature.TrySetResult(null);

                    }
                    else if (commsError.IsUserAborted || commsError.IsOperatorAborted)
                    {
                        reachedTemperature.TrySetResult(SetTemperatureErrorCodes.Cancelled);
                    }
                    else
                    {
                        reachedTemperature.TrySetResult(SetTemperatureErrorCodes.Failed);
                    }
                }
                catch (Exception e)
                {
                    // Stored before the result is set so the Failed response can carry its text; a
                    // comms failure without an exception gives empty text.
                    setTemperatureException = e;
                    reachedTemperature.TrySetResult(SetTemperatureErrorCodes.Failed);
                }
            }, TaskCreationOptions.LongRunning);

            try
            {


                // The source cancels itself after timeoutMs, which completes the timeout task. A
                // negative value other than -1 throws here and ends as Failed.
                using (var timeoutHelper = new CancellationTokenSource(timeoutMs))
                {
                    TaskCompletionSource<EmptyType> timeout = new TaskCompletionSource<EmptyType>();
                    timeoutHelper.Token.Register(() => timeout.TrySetResult(default));
                    var reachedTemperatureTask = reachedTemperature.Task;
                    var tasks = new Task[] { reachedTemperatureTask, timeout.Task };
                    // Cancelling the caller's token only completes the completion source with
                    // Cancelled; the instrument call itself keeps going.
                    using (var cancelPressureSettingRegistration = cancellationToken.Register(() => reachedTemperature.TrySetResult(SetTemperatureErrorCodes.Cancelled)))
                    {
                        var completedTask = await Task.WhenAny(tasks).ConfigureAwait(false);
                        if (completedTask == reachedTemperatureTask)
                        {
                            var statusResult = reachedTemperatureTask.Result;
                            // A null result falls through to the success return after the using
                            // blocks.
                            if (statusResult != null)
                            {
                                if(statusResult == SetTemperatureErrorCodes.Cancelled)
                                {
                                    return new SetTemperatureResponse(SetTemperatureErrorCodes.Cancelled);

                                }
                                return new SetTemperatureResponse(SetTemperatureErrorCodes.Failed, $"{setTemperatureException}");
                            }
                        }
                        else
                        {
                            return new SetTemperatureResponse(SetTemperatureErrorCodes.Timeout);
                        }
                    }
                }

                return new SetTemperatureResponse();
            }
            catch (TimeoutException ex)
            {
                return new SetTemperatureResponse(SetTemperatureErrorCodes.Timeout, $"{ex}");
            }
            catch (OperationCanceledException ex)
            {
                return new SetTemperatureResponse(SetTemperatureErrorCodes.Cancelled, $"{ex}");
            }
            catch (Exception ex)
            {
                return new SetTemperatureResponse(SetTemperatureErrorCodes.Failed, $"{ex}");
            }
            finally
            {
                // Awaiting the worker means the method finishes only after SetTemperatureAndWait
                // has returned, even when a timeout or cancellation response was already chosen.
                await temperatureSettingTask.ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Scales both values by 10^precision, truncates them to integers, and treats them as equal
        /// when these differ by at most tolerance. With precision 2 and tolerance 5, 24.975 and
        /// 25.0 give 2497 and 2500, a difference of 3, so they are equal; 24.935 gives 2493, a
        /// difference of 7, so it is not.
        /// </summary>
        public static bool DoubleEqual(double value1, double value2, int precision, int tolerance)
        {
            //Handle all the NaN, infinity and negative infinity scenarios
            if ((double.IsNaN(value1) == false) && (double.IsNaN(value2) == false) && double.IsInfinity(value1) == false && double.IsInfinity(value2) == false)
            {
                //Get the power for creating the precision multiplier. 
                // For E.g. if Precision = 4,  then 10^4 will be 10000
                double powerResult = System.Math.Pow(10, precision);

                //Raise the input values to the power. this will give the integral part 
                // with respect to the required precision  
                var integralPart1 = (long)(value1 * powerResult);
                // The cast truncates toward zero instead of rounding, so 20.019 counts as 2001.
                var integralPart2 = (long)(value2 * powerResult);

                return ((System.Math.Abs(integralPart1 - integralPart2)) <= tolerance);
            }

            // NaN or infinite input is never equal, even to itself, so such a reading always
            // counts as changed and as not at target.
            return false;
        }
        /// <summary>
        /// async void loop: every exception, including cancellation during the delay, is swallowed
        /// and the next delay starts.
        /// </summary>
        private async void CurrentTemperatureMonitorAsync(int periodMs, CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(periodMs, cancellationToken);
                    if (DoMonitorTemperature)
                    {
                        _setTemperature(_getTemperature());
                    }
                }
                catch { 
                    //swallow 
                }
            }
        }

        /// <summary>
        /// Runs after each current or target change; a tolerance of 5 means within five truncated
        /// hundredths of the target.
        /// </summary>
        private void MonitorTemperatures(object sender, (double oldValue, double newValue) e)
        {
            AtTargetTemperature = DoubleEqual(CurrentTemperature, TargetTemperature, DECIMAL_PLACES_TO_COMPARE, AT_TEMP_PRECISION);
        }

    }
}
