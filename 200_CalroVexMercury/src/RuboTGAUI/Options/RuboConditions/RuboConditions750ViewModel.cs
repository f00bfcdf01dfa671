/*
 * Holds the editable conditions for the 750 model as validatable properties: temperature, pressure
 * and three gas flows, each flow paired with an enable property. The constructor builds them from
 * a Conditions750 and then derives limits and compatibility: UpdateLimits narrows temperature and
 * pressure to the range shared by every enabled gas in the gas table, and UpdateGasCompatibility
 * flags gases whose chemical behaviour is too far from another enabled gas. Toggling a gas reruns
 * both, while value edits only set IsModified. The view model owns every property object,
 * unhooking and disposing the old one on replacement, and all of them in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.Mercury.RuboTGAUI.Options.RuboConditions
{
  public class RuboConditions750ViewModel : IRuboConditions750ViewModel, IDisposable
  {
    /// <summary>
    /// Gas table keyed by gas number. UpdateGasCompatibility always reads keys 2, 3 and 4, and
    /// UpdateLimits reads the key of each enabled gas; a missing key makes the Dictionary indexer
    /// throw KeyNotFoundException.
    /// </summary>
    private Dictionary<int, GartanorGasTypeRecord> _gasConfiguration;
    private double _defaultPMin;
    private IValidatableVariableProperty _temperature;
    private IValidatableVariableProperty _pressure;
    private IHPTGAFlowValidatableVariableProperty _flow2;
    private IHPTGAFlowValidatableVariableProperty _flow3;
    private IHPTGAFlowValidatableVariableProperty _flow4;

    public IHPTGAGasEnableValidatableProperty _flow2Enabled;
    public IHPTGAGasEnableValidatableProperty _flow3Enabled;
    public IHPTGAGasEnableValidatableProperty _flow4Enabled;
    /// <summary>
    /// True means the heater or pressure control is off, which lifts that value's limits; both
    /// start false unless the checkboxes are shown.
    /// </summary>
    private bool _heaterOff, _pControlOff;

    #region Constructor

    public bool ShowTPCheckBoxes { get; }

    public bool IsValid
    {
      get
      {
        // Needs all eight properties to be non-null; any one with errors makes the whole set
        // invalid.
        return !this.Temperature.HasErrors &&
               !this.Pressure.HasErrors &&
               !this.Flow2.HasErrors &&
               !this.Flow3.HasErrors &&
               !this.Flow4.HasErrors &&
               !this.Flow2Enabled.HasErrors &&
               !this.Flow3Enabled.HasErrors &&
               !this.Flow4Enabled.HasErrors;
      }
    }

    /// <summary>
    /// Set by the enable, heater and pressure-control paths and by value edits; the constructor
    /// resets it to false once everything is built.
    /// </summary>
    public bool IsModified { get; private set; }

    public bool HeaterEnabled
    {
      get { return !_heaterOff; }
      set
      {
        _heaterOff = !value;
        this.IsModified = true;

        // With the heater off, any temperature from float.MinValue to float.MaxValue passes.
        // Switching it back on recomputes the narrowed range through UpdateLimits, which also
        // recomputes pressure.
        if (_heaterOff)
        {
          Temperature.MaxValue = float.MaxValue;
          Temperature.MinValue = float.MinValue;
        }
        else
        {
          this.UpdateLimits();
        }
      }
    }

    public bool PControlEnabled
    {
      get { return !_pControlOff; }
      set
      {
        _pControlOff = !value;
        this.IsModified = true;

        // Same widening as HeaterEnabled, applied to pressure.
        if (_pControlOff)
        {
          this.Pressure.MaxValue = float.MaxValue;
          this.Pressure.MinValue = float.MinValue;
        }
        else
        {
          this.UpdateLimits();
        }
      }
    }

    public IHPTGAGasEnableValidatableProperty Flow2Enabled
    {
      get
      {
        return this._flow2Enabled;
      }

      // Unhooks and disposes the replaced object before taking the new one, so only the current
      // enable property drives GasEnableChanged; the same pattern repeats in every property setter
      // below.
      private set
      {
        if (this._flow2Enabled != null)
        {
          this._flow2Enabled.PropertyChanged -= this.GasEnableChanged;
          this._flow2Enabled.Dispose();
        }

        this._flow2Enabled = value;

        if (this._flow2Enabled != null)
        {
          this._flow2Enabled.PropertyChanged += this.GasEnableChanged;
        }
      }
    }

    public IHPTGAGasEnableValidatableProperty Flow3Enabled
    {
      get
      {
        return this._flow3Enabled;
      }

      private set
      {
        if (this._flow3Enabled != null)
        {
          this._flow3Enabled.PropertyChanged -= this.GasEnableChanged;
          this._flow3Enabled.Dispose();
        }

        this._flow3Enabled = value;

        if (this._flow3Enabled != null)
        {
          this._flow3Enabled.PropertyChanged += this.GasEnableChanged;
        }
      }
    }

    public IHPTGAGasEnableValidatableProperty Flow4Enabled
    {
      get
      {
        return this._flow4Enabled;
      }

      private set
      {
        if (this._flow4Enabled != null)
        {
          this._flow4Enabled.PropertyChanged -= this.GasEnableChanged;
          this._flow4Enabled.Dispose();
        }

        this._flow4Enabled = value;

        if (this._flow4Enabled != null)
        {
          this._flow4Enabled.PropertyChanged += this.GasEnableChanged;
        }
      }
    }

    public IValidatableVariableProperty Temperature
    {
      get { return _temperature; }
      set
      {
        // Value properties feed ValueChanged rather than GasEnableChanged, so editing them never
        // changes limits.
        if (this._temperature != null)
        {
          ((INotifyPropertyChanged) this._temperature).PropertyChanged -= this.ValueChanged;
          this._temperature.Dispose();
        }
        this._temperature = value;
        if (this._temperature != null)
        {
          ((INotifyPropertyChanged) this._temperature).PropertyChanged += this.ValueChanged;
        }
      }
    }

    public IValidatableVariableProperty Pressure
    {
      get { return _pressure; }
      set
      {
        if (this._pressure != null)
        {
          ((INotifyPropertyChanged) this._pressure).PropertyChanged -= this.ValueChanged;
          this._pressure.Dispose();
        }
        this._pressure = value;
        if (_pressure != null)
        {
          ((INotifyPropertyChanged) this._pressure).PropertyChanged += this.ValueChanged;
        }
      }
    }

    public IHPTGAFlowValidatableVariableProperty Flow2
    {
      get { return this._flow2; }
      set
      {
        if (this._flow2 != null)
        {
          ((INotifyPropertyChanged) this._flow2).PropertyChanged -= this.ValueChanged;
          this._flow2.Dispose();
        }
        this._flow2 = value;
        if (this._flow2 != null)
        {
          ((INotifyPropertyChanged) this._flow2).PropertyChanged += this.ValueChanged;
        }
      }
    }

    public IHPTGAFlowValidatableVariableProperty Flow3
    {
      get { return this._flow3; }
      set
      {
        if (this._flow3 != null)
        {
          ((INotifyPropertyChanged) this._flow3).PropertyChanged -= this.ValueChanged;
          this._flow3.Dispose();
        }
        this._flow3 = value;
        if (this._flow3 != null)
        {
          ((INotifyPropertyChanged) this._flow3).PropertyChanged += this.ValueChanged;
        }
      }
    }

    public IHPTGAFlowValidatableVariableProperty Flow4
    {
      get { return this._flow4; }
      set
      {
        if (this._flow4 != null)
        {
          ((INotifyPropertyChanged) this._flow4).PropertyChanged -= this.ValueChanged;
          this._flow4.Dispose();
        }
        this._flow4 = value;
        if (this._flow4 != null)
        {
          ((INotifyPropertyChanged) this._flow4).PropertyChanged += this.ValueChanged;
        }
      }
    }

    public RuboConditions750ViewModel(Conditions750 conditions, Dictionary<int, GartanorGasTypeRecord> gasConfiguration, IMercuryInstrument instrument = null, bool showTPCheckBoxes = false)
    {
      _gasConfiguration = gasConfiguration;

      this.ShowTPCheckBoxes = showTPCheckBoxes;
      this.Temperature = new ValidatableVariableProperty(0,1100, conditions.Temperature, VariableConstants.Temperature, false);
      this.Pressure = new ValidatableVariableProperty(1, 80, conditions.Pressure, ThermalVariableConstants.Pressure, false,4);
      this.Flow2 = new HPTGAFlowValidatableVariableProperty(0, 50, (double)conditions.Flow2, VariableConstants.Flow1, conditions.Flow2Enabled, 150);
      this.Flow3 = new HPTGAFlowValidatableVariableProperty(0, 50, (double)conditions.Flow3, VariableConstants.Flow1, conditions.Flow3Enabled, 150);
      this.Flow4 = new HPTGAFlowValidatableVariableProperty(0, 50, (double)conditions.Flow4, VariableConstants.Flow1, conditions.Flow4Enabled, 150);

      // Each flow is registered with the other two flows, passing the backing fields by ref; all
      // three flows are assigned just above, so none of these fields is null here.
      this.Flow2.AddReferenceProperty(ref _flow3);
      this.Flow2.AddReferenceProperty(ref _flow4);

      this.Flow3.AddReferenceProperty(ref _flow2);
      this.Flow3.AddReferenceProperty(ref _flow4);

      this.Flow4.AddReferenceProperty(ref _flow2);
      this.Flow4.AddReferenceProperty(ref _flow3);

      // Enable properties are created after the flows. Their setters subscribe GasEnableChanged,
      // which later calls UpdateLimits and reads the flows.
      this.Flow2Enabled = new HPTGAGasEnableValidatableProperty(conditions.Flow2Enabled, true);
      this.Flow3Enabled = new HPTGAGasEnableValidatableProperty(conditions.Flow3Enabled, true);
      this.Flow4Enabled = new HPTGAGasEnableValidatableProperty(conditions.Flow4Enabled, true);

      // Heater and pressure control can only start off when the checkboxes are shown. Writing the
      // fields directly skips the setters, so UpdateLimits does not run before the default limits
      // below are assigned.
      this._heaterOff = showTPCheckBoxes && conditions.HeaterOff;
      this._pControlOff = showTPCheckBoxes && conditions.PControlOff;

      this.IsModified = false;

      if (instrument != null && instrument.Limits != null)
      {
        // Instrument pressure limits are multiplied by 100000, so a MaxPressure of 80 gives a
        // default maximum of 8000000.
        _defaultPMax = instrument.Limits.MaxPressure * 100000;
        _defaultPMin = instrument.Limits.MinPressure * 100000;

        _defaultTMax = instrument.Limits.MaxTemperature;
        _defaultTMin = instrument.Limits.MinTemperature;
      }
      else
      {
        // Without instrument limits the defaults narrow nothing, leaving the gas table as the only
        // source of bounds.
        _defaultPMax = double.MaxValue;
        _defaultPMin = double.MinValue;

        _defaultTMax = double.MaxValue;
        _defaultTMin = double.MinValue;
      }

      // UpdateLimits reads the defaults just assigned, so it has to come after them.
      this.UpdateLimits();
      this.UpdateGasCompatibility();
    }

    private double _defaultTMin = 50;
    private double _defaultTMax = 1100;
    private double _defaultPMax = 1e7;

    #endregion Constructor

    #region Dispose Pattern

    /// <summary>
    /// Releases the same objects the property setters release on replacement, unhooking each
    /// handler first so no event from a disposed object reaches this model.
    /// </summary>
    public void Dispose()
    {
      if (this._temperature != null)
      {
        ((INotifyPropertyChanged)this._temperature).PropertyChanged -= this.ValueChanged;
        this._temperature.Dispose();
      }
      if (this._pressure != null)
      {
        ((INotifyPropertyChanged)this._pressure).PropertyChanged -= this.ValueChanged;
        this._pressure.Dispose();
      }
      if (this._flow2 != null)
      {
        ((INotifyPropertyChanged)this._flow2).PropertyChanged -= this.ValueChanged;
        this._flow2.Dispose();
      }
      if (this._flow3 != null)
      {
        ((INotifyPropertyChanged)this._flow3).PropertyChanged -= this.ValueChanged;
        this._flow3.Dispose();
      }
      if (this._flow4 != null)
      {
        ((INotifyPropertyChanged)this._flow4).PropertyChanged -= this.ValueChanged;
        this._flow4.Dispose();
      }

      if (this._flow2Enabled != null)
      {
        this._flow2Enabled.PropertyChanged -= this.GasEnableChanged;
        this._flow2Enabled.Dispose();
      }
      if (this._flow3Enabled != null)
      {
        this._flow3Enabled.PropertyChanged -= this.GasEnableChanged;
        this._flow3Enabled.Dispose();
      }
      if (this._flow4Enabled != null)
      {
        this._flow4Enabled.PropertyChanged -= this.GasEnableChanged;
        this._flow4Enabled.Dispose();
      }
    }
    #endregion Dispose Pattern

    /// <summary>
    /// Starts from the instrument defaults and intersects them with the range of each enabled gas,
    /// taking the larger minimum and the smaller maximum. For example, defaults of 50 to 1100, with
    /// gas 2 at 100 to 900 and gas 3 at 0 to 1000, give a temperature range of 100 to 900. With no
    /// gas enabled, the defaults apply unchanged.
    /// </summary>
    public void UpdateLimits()
    {
      double tMin = this._defaultTMin;
      double tMax = this._defaultTMax;
      double pMin = this._defaultPMin;
      double pMax = this._defaultPMax;


      // Flow editors follow their enable properties before the limits are computed.
      this.Flow2.Enabled = this.Flow2Enabled.Enabled;
      this.Flow3.Enabled = this.Flow3Enabled.Enabled;
      this.Flow4.Enabled = this.Flow4Enabled.Enabled;

      if (Flow2Enabled.Enabled)
      {
        tMin = Math.Max(tMin, _gasConfiguration[2].TempMin);
        tMax = Math.Min(tMax, _gasConfiguration[2].TempMax);

        pMin = Math.Max(pMin, _gasConfiguration[2].PressureMin);
        pMax = Math.Min(pMax, _gasConfiguration[2].PressureMax);

        // Flow limits are set only for enabled gases; a disabled flow keeps whatever range it had.
        this.Flow2.MinValue = _gasConfiguration[2].FlowMin;
        this.Flow2.MaxValue = _gasConfiguration[2].FlowMax;
      }
      if (Flow3Enabled.Enabled)
      {
        tMin = Math.Max(tMin, _gasConfiguration[3].TempMin);
        tMax = Math.Min(tMax, _gasConfiguration[3].TempMax);

        pMin = Math.Max(pMin, _gasConfiguration[3].PressureMin);
        pMax = Math.Min(pMax, _gasConfiguration[3].PressureMax);

        this.Flow3.MinValue = _gasConfiguration[3].FlowMin;
        this.Flow3.MaxValue = _gasConfiguration[3].FlowMax;
      }
      if (Flow4Enabled.Enabled)
      {
        tMin = Math.Max(tMin, _gasConfiguration[4].TempMin);
        tMax = Math.Min(tMax, _gasConfiguration[4].TempMax);

        pMin = Math.Max(pMin, _gasConfiguration[4].PressureMin);
        pMax = Math.Min(pMax, _gasConfiguration[4].PressureMax);

        this.Flow4.MinValue = _gasConfiguration[4].FlowMin;
        this.Flow4.MaxValue = _gasConfiguration[4].FlowMax;
      }
      // With the heater or pressure control off, the limit is lifted to the full float range
      // instead of the computed one.
      if (this.HeaterEnabled)
      {
        this.Temperature.MaxValue = tMax;
        this.Temperature.MinValue = tMin;
      }
      else
      {
        this.Temperature.MaxValue = float.MaxValue;
        this.Temperature.MinValue = float.MinValue;
      }

      if (PControlEnabled)
      {
        this.Pressure.MaxValue = pMax;
        this.Pressure.MinValue = pMin;
      }
      else
      {
        this.Pressure.MaxValue = float.MaxValue;
        this.Pressure.MinValue = float.MinValue;
      }
    }

    /// <summary>
    /// Marks each gas compatible only if its chemical behaviour differs by less than 2 from every
    /// other enabled gas; its own enable state does not affect its own flag. For example, with
    /// behaviours 0, 1 and 2 for gases 2, 3 and 4, all enabled, gases 2 and 4 differ by 2. So gas 2
    /// and gas 4 become incompatible, and gas 3 stays compatible.
    /// </summary>
    public void UpdateGasCompatibility()
    {
      // Returns without changing any flag while any of the three enable properties is null.
      if (this.Flow2Enabled == null || this.Flow3Enabled == null || this.Flow4Enabled == null)
        return;

      // All three entries are read even for disabled gases, so the table must hold keys 2, 3 and
      // 4.
      int cb2 = _gasConfiguration[2].ChemicalBehavior;
      int cb3 = _gasConfiguration[3].ChemicalBehavior;
      int cb4 = _gasConfiguration[4].ChemicalBehavior;

      bool g2OK = true;
      bool g3Ok = true;
      bool g4Ok = true;

      if (Flow2Enabled.Enabled)
      {
        g3Ok &= Math.Abs(cb3 - cb2) < 2;
        g4Ok &= Math.Abs(cb4 - cb2) < 2;
      }

      if (Flow3Enabled.Enabled)
      {
        g2OK &= Math.Abs(cb2 - cb3) < 2;
        g4Ok &= Math.Abs(cb4 - cb3) < 2;
      }

      if (Flow4Enabled.Enabled)
      {
        g2OK &= Math.Abs(cb2 - cb4) < 2;
        g3Ok &= Math.Abs(cb3 - cb4) < 2;
      }

      this.Flow2Enabled.Compatible = g2OK;
      this.Flow3Enabled.Compatible = g3Ok;
      this.Flow4Enabled.Compatible = g4Ok;

    }

    /// <summary>
    /// Replacing the table reruns both derivations so that limits and compatibility match the new
    /// gases; IsModified is left unchanged.
    /// </summary>
    public void UpdateGasConfiguration(Dictionary<int, GartanorGasTypeRecord> gasConfiguration)
    {
      _gasConfiguration = gasConfiguration;

      this.UpdateLimits();
      this.UpdateGasCompatibility();
    }

    /// <summary>
    /// Only a change to Enabled matters here. Toggling a gas recomputes compatibility and limits
    /// and marks the model modified.
    /// </summary>
    private void GasEnableChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Enabled")
      {
        this.UpdateGasCompatibility();
        this.UpdateLimits();
        this.IsModified = true;
      }
    }

    /// <summary>
    /// Only a change named Value counts as an edit; notifications under any other property name are
    /// ignored.
    /// </summary>
    private void ValueChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Value")
      {
        this.IsModified = true;
      }
    }
  }
}
