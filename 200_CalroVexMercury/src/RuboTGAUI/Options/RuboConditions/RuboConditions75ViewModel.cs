/*
 * Edits a set of standby conditions: temperature, pressure and flow editors, an enable flag for
 * the heater, pressure control and flow, and a gas line. The constructor either uses the room
 * values with all three controls forced on, or the stored values and flags. Each editor's allowed
 * range comes from the gas configuration record for the current gas line and is recomputed
 * whenever the gas line, an enable flag or the configuration changes. IsModified records changes
 * made after construction, and IsValid combines the three editors' error states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.Mercury.RuboTGAUI.Options.RuboConditions
{
    public class RuboConditions75ViewModel : IRuboConditions75ViewModel, IDisposable
    {

        #region Backing Fields

        IValidatableVariableProperty _temperature;
        IValidatableVariableProperty _pressure;
        IValidatableVariableProperty _flow;

        bool _heaterEnabled;
        bool _pControlEnabled;
        bool _flowEnabled;

        int _gasLine;

        /// <summary>
        /// Gas records keyed by gas line number; they supply the min and max of each editor's
        /// range.
        /// </summary>
        Dictionary<int, GartanorGasTypeRecord> _gasConfiguration;

        #endregion
        #region Constructor

        /// <summary>
        /// When forceTPFControl is set, the room values are used and all three controls are enabled
        /// whatever the stored Off flags say.
        /// </summary>
        public RuboConditions75ViewModel(StandbyConditions rubo75Condition, Dictionary<int, GartanorGasTypeRecord> dict, bool forceTPFControl)
        {
            _gasConfiguration = dict;
            if (forceTPFControl)
            {
                Temperature = new ValidatableVariableProperty(0d, 1100, rubo75Condition.RoomTemperature, VariableConstants.Temperature, false);
                Pressure = new ValidatableVariableProperty(1, 80, rubo75Condition.RoomPressure, ThermalVariableConstants.Pressure, false);
                Flow = new ValidatableVariableProperty(0, 150, rubo75Condition.RoomFlow, VariableConstants.Flow1, false);
                // The flags are written to the backing fields so their setters do not mark the
                // model modified or run limit updates while the editors are being built.
                _heaterEnabled = true;
                _pControlEnabled = true;
                _flowEnabled = true;
                GasLine = rubo75Condition.RoomGasLine;
            }
            else
            {
                Temperature = new ValidatableVariableProperty(0d, 1100, rubo75Condition.Temperature, VariableConstants.Temperature, false);
                Pressure = new ValidatableVariableProperty(1, 80, rubo75Condition.Pressure, ThermalVariableConstants.Pressure, false);
                Flow = new ValidatableVariableProperty(0, 150, rubo75Condition.Flow, VariableConstants.Flow1, false);
                _heaterEnabled = !rubo75Condition.HeaterOff;
                _pControlEnabled = !rubo75Condition.PControlOff;
                _flowEnabled = !rubo75Condition.FlowOff;
                GasLine = rubo75Condition.GasLine;
            }

            // The limits are applied once the editors, the flags and the gas line are all set.
            UpdateFlowLimits();
            UpdatePressureLimits();
            UpdateTemperatureLimits();
            // The GasLine setter above marked the model modified, so the flag is cleared to start
            // unmodified.
            IsModified = false;
        }

        #endregion
        #region IRuboConditions75ViewModel Implementation

        /// <summary>
        /// Valid only when none of the three editors reports errors.
        /// </summary>
        public bool IsValid => !Temperature.HasErrors && !Pressure.HasErrors && !Flow.HasErrors;

        public bool IsModified { get; private set; }

        public IValidatableVariableProperty Temperature
        {
            get => _temperature;
            set
            {
                // The replaced editor is unsubscribed and disposed, so it can no longer set
                // IsModified.
                if (_temperature != null)
                {
                    _temperature.PropertyChanged -= ValueChanged;
                    _temperature.Dispose();
                }
                _temperature = value;
                if (_temperature != null)
                {
                    _temperature.PropertyChanged += ValueChanged;
                }
            }
        }

        private void ValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes count as user edits; other notifications from the editors are
            // ignored.
            if (e.PropertyName == "Value")
            {
                IsModified = true;
            }
        }

        public IValidatableVariableProperty Pressure 
        {
            get => _pressure;
            set
            {
                if (_pressure != null)
                {
                    _pressure.PropertyChanged -= ValueChanged;
                    _pressure.Dispose();
                }
                _pressure = value;
                if (_pressure != null)
                {
                    _pressure.PropertyChanged += ValueChanged;
                }
            }
        }

        public IValidatableVariableProperty Flow 
        {
            get => _flow;
            set
            {
                if (_flow != null)
                {
                    _flow.PropertyChanged -= ValueChanged;
                    _flow.Dispose();
                }
                _flow = value;
                if (_flow != null)
                {
                    _flow.PropertyChanged += ValueChanged;
                }
            }
        }

        public int GasLine
        {
            get => _gasLine;
            set
            {
                // Any assignment marks the model modified, even one with the same line number, and
                // all three ranges are recomputed for the new line.
                _gasLine = value;
                IsModified = true;
                UpdateFlowLimits();
                UpdatePressureLimits();
                UpdateTemperatureLimits();
            }
        }

        /// <summary>
        /// user wants the heater on
        /// </summary>
        public bool HeaterEnabled
        {
            get => _heaterEnabled;
            set
            {
                _heaterEnabled = value;
                IsModified = true;
                // Switching the heater changes only the temperature range.
                UpdateTemperatureLimits();
            }
        }

        /// <summary>
        /// user wants the pressure control enabled
        /// </summary>
        public bool PControlEnabled
        {
            get => _pControlEnabled;
            set
            {
                _pControlEnabled = value;
                IsModified = true;
                // Switching pressure control changes only the pressure range.
                UpdatePressureLimits();
            }
        }

        /// <summary>
        /// user wants the flow controler enabled
        /// </summary>
        public bool FlowEnabled
        {
            get => _flowEnabled;
            set
            {
                _flowEnabled = value;
                IsModified = true;
                // Switching the flow controller changes only the flow range.
                UpdateFlowLimits();
            }
        }

        #endregion
        #region Updaters for the values

        private void UpdateTemperatureLimits()
        {
            if (Temperature == null || _gasConfiguration == null || !_gasConfiguration.ContainsKey(1) || !_gasConfiguration.ContainsKey(2) || !_gasConfiguration.ContainsKey(3))
            {
                return;
            }

            if (HeaterEnabled) //turns off the range when the heater is off
            {
                if (_gasConfiguration.ContainsKey(GasLine))
                {
                    Temperature.MaxValue = _gasConfiguration[GasLine].TempMax;
                    Temperature.MinValue = _gasConfiguration[GasLine].TempMin;
                }
                else
                {
                    // With no record for the gas line, the maximum is set below the minimum.
                    Temperature.MaxValue = -1;
                    Temperature.MinValue = 0;
                }
            }
            else
            {
                // With the heater off, the range is widened to the full float range.
                Temperature.MaxValue = float.MaxValue;
                Temperature.MinValue = float.MinValue;
            }
        }

        private void UpdatePressureLimits()
        {
            if (Pressure == null || _gasConfiguration == null)
            {
                return;
            }

            if (PControlEnabled)
            {
                // Pressure range for the current gas line; with no record the maximum falls below
                // the minimum.
                if (_gasConfiguration.ContainsKey(GasLine))
                {
                    Pressure.MaxValue = _gasConfiguration[GasLine].PressureMax;
                    Pressure.MinValue = _gasConfiguration[GasLine].PressureMin;
                }
                else
                {
                    Pressure.MaxValue = -1;
                    Pressure.MinValue = 0;
                }
            }
            else
            {
                // With pressure control off, any float value is within range.
                Pressure.MaxValue = float.MaxValue;
                Pressure.MinValue = float.MinValue;
            }
        }

        private void UpdateFlowLimits()
        {
            if (Flow == null || _gasConfiguration == null)
            {
                return;
            }

            if (FlowEnabled)
            {
                // Flow range for the current gas line; with no record the maximum falls below the
                // minimum.
                if (_gasConfiguration.ContainsKey(GasLine))
                {
                    Flow.MaxValue = _gasConfiguration[GasLine].FlowMax;
                    Flow.MinValue = _gasConfiguration[GasLine].FlowMin;
                }
                else
                {
                    Flow.MaxValue = -1;
                    Flow.MinValue = 0;
                }
            }
            else
            {
                // With the flow controller off, any float value is within range.
                Flow.MaxValue = float.MaxValue;
                Flow.MinValue = float.MinValue;
            }
        }

        #endregion
        #region Dispose support

        /// <summary>
        /// Unsubscribes and disposes each editor that is set; the fields keep their references
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            if (_temperature != null)
            {
                _temperature.PropertyChanged -= ValueChanged;
                _temperature.Dispose();
            }

            if (_pressure != null)
            {
                _pressure.PropertyChanged -= ValueChanged;
                _pressure.Dispose();
            }

            if (_flow != null)
            {
                _flow.PropertyChanged -= ValueChanged;
                _flow.Dispose();
            }

        }
        #endregion
        #region Calibration methods

        /// <summary>
        /// this is public because calibration of variables does not update dynamically when the instrument is updated
        /// i.e. power failure or the manual options are shown.
        /// </summary>
        public void UpdateGasConfiguration(Dictionary<int, GartanorGasTypeRecord> dict)
        {
            // Reapplies all three ranges from the new records without changing IsModified.
            _gasConfiguration = dict;
            UpdateFlowLimits();
            UpdatePressureLimits();
            UpdateTemperatureLimits();
        }

        #endregion
    }
}
