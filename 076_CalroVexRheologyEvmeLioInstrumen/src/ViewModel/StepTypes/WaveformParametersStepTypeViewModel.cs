/*
 * Represents a waveform parameters step. The constructor takes the control channel and wave type
 * from the waveform data and turns the wave type into display text through a fixed table. The
 * levels, frequency and cycles do not come from that data. They stay at zero until a waveform
 * setup arrives from the hub or is passed to SetWaveformSetupData. Refresh re-raises only those
 * four setup values after the base step properties.
 */
using System.Collections.Generic;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.StepTypes
{
  public class WaveformParametersStepTypeViewModel : StepTypeViewModel
  {
    #region Declarations
    private ControlChannelType _controlChannel;

    private string _waveformType;

    private double _level1;

    private double _level2;

    private double _frequency;

    private double _cycles;

    #endregion //Declarations
    public ControlChannelType ControlChannel
    {

      get
      {
        return _controlChannel;
      }
      set
      {
        SetProperty(ref _controlChannel, value);
      }
    }

    public string WaveformType
    {

      get
      {
        return _waveformType;
      }
      set
      {
        SetProperty(ref _waveformType, value);
      }
    }

    public double Level1
    {

      get
      {
        return _level1;
      }
      set
      {
        SetProperty(ref _level1, value);
      }
    }

    public double Level2
    {

      get
      {
        return _level2;
      }
      set
      {
        SetProperty(ref _level2, value);
      }
    }

    public double Frequency
    {

      get
      {
        return _frequency;
      }
      set
      {
        SetProperty(ref _frequency, value);
      }
    }

    public double Cycles
    {

      get
      {
        return _cycles;
      }
      set
      {
        SetProperty(ref _cycles, value);
      }
    }
    /// <summary>
    /// Maps each wave type to its display text, where CyclicalDirect shares the Sine text. Any wave
    /// type not listed here falls back to the unknown text in the constructor.
    /// </summary>
    private readonly Dictionary<WaveType, string> _waveTypeToStringMapping =
    new Dictionary<WaveType, string>()
    {
      { WaveType.Sine, Resources.Sine},
      { WaveType.CyclicalDirect, Resources.Sine},
      { WaveType.Ramp, Resources.Ramp},
      { WaveType.CycleIndirect, Resources.CyclicalIndirect},
      { WaveType.Triangle, Resources.Triangle},
      { WaveType.Square, Resources.Square}
    };
    public WaveformParametersStepTypeViewModel(int stepNumber, ILs1EventHub ls1EventHub, WaveformData e) :
      base(stepNumber, ls1EventHub)
    {
      _objectId = new System.Guid("{52562D7E-4DCE-44C2-ACCE-94D70B116378}");//registered identifier for a waveform parameters step
      ExperimentStepId = _objectId;
      ExperimentStepName = Resources.WaveformParameters;
      ((StepTypeHeaderViewModel)Header).HeaderText = Resources.WaveformParameters;
      ControlChannel = e.ControlChannelType;
      string waveformType = null;
      // On a miss, TryGetValue leaves null, so the check below covers both an unlisted wave type
      // and a resource that resolves to an empty string. For example, an unlisted WaveType yields
      // Resources.UnknownWaveType.
      _waveTypeToStringMapping.TryGetValue(e.WaveType, out waveformType);
      WaveformType = string.IsNullOrEmpty(waveformType) ? Resources.UnknownWaveType : waveformType;
      Subscribe();
    }
    public override void Subscribe()
    {
      _ls1EventHub.WaveformSetupDataReceived += _ls1EventHub_WaveformSetupDataReceived;
    }

    private void _ls1EventHub_WaveformSetupDataReceived(object sender, WaveformSetup e)
    {
      SetWaveformSetupData(e);
    }

    public override void Unsubscribe()
    {
      _ls1EventHub.WaveformSetupDataReceived -= _ls1EventHub_WaveformSetupDataReceived;
    }

    /// <summary>
    /// Public so that a setup can be applied without the hub. A null setup leaves all four values
    /// unchanged.
    /// </summary>
    public void SetWaveformSetupData(WaveformSetup ws)
    {
      if (ws != null)
      {
        Level1 = ws.Level1;
        Level2 = ws.Level2;
        Frequency = ws.Frequency;
        Cycles = ws.Cycles;
      }
    }
    /// <summary>
    /// ControlChannel and WaveformType are not re-raised here.
    /// </summary>
    public override void Refresh()
    {
      base.Refresh();
      this.NotifyPropertyChanged(nameof(Level1));
      this.NotifyPropertyChanged(nameof(Level2));
      this.NotifyPropertyChanged(nameof(Frequency));
      this.NotifyPropertyChanged(nameof(Cycles));
    }
  }
}
