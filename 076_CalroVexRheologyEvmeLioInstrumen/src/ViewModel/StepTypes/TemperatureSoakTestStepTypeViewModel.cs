/*
 * Represents a temperature soak step with a set point and a dwell. The constructor sets the fixed
 * identifier before ExperimentStepId and names the step. It applies the given soak step through
 * the same handler the hub calls, then subscribes so later soak step events overwrite both values.
 * Unsubscribe detaches that one handler.
 */
using System;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.StepTypes
{
  public class TemperatureSoakTestStepTypeViewModel : StepTypeViewModel
  {
    #region Declarations

    private double _setPoint;

    private double _dwell;

    #endregion //Declarations

    public double SetPoint
    {
      get
      {
        return _setPoint;
      }

      set
      {
        SetProperty(ref _setPoint, value);
      }
    }

    public double Dwell
    {
      get
      {
        return _dwell;
      }

      set
      {
        SetProperty(ref _dwell, value);
      }
    }

    public TemperatureSoakTestStepTypeViewModel(int stepNumber, ILs1EventHub ls1EventHub, MonotonicTemperatureSoakStep e) :
      base(stepNumber, ls1EventHub)
    {
      _objectId = new System.Guid("{3AEF6CDD-A0E1-46EF-9A4F-7E8FFD280E2F}");//registered identifier for a MonotonicTemperatureSoakStep
      ExperimentStepId = _objectId;
      ExperimentStepName = Resources.TemperatureSoak;
      ((StepTypeHeaderViewModel)Header).HeaderText = Resources.TemperatureSoak;
      // Calling the handler before Subscribe fills the values from the given step even if no hub
      // event ever arrives.
      OnMonotonicTemperatureSoakStepRecevied(this, e);
      Subscribe();

    }
    public override void Subscribe()
    {
      _ls1EventHub.MonotonicTemperatureSoakStepReceived += OnMonotonicTemperatureSoakStepRecevied;
    }
    /// <summary>
    /// The two soak values are re-raised after the base step properties.
    /// </summary>
    public override void Refresh()
    {
      base.Refresh();
      this.NotifyPropertyChanged(nameof(SetPoint));
      this.NotifyPropertyChanged(nameof(Dwell));
    }
    private void OnMonotonicTemperatureSoakStepRecevied(object sender, MonotonicTemperatureSoakStep e)
    {
      SetPoint = e.SetPoint;
      Dwell = e.Dwell;
    }

    public override void Unsubscribe()
    {
      _ls1EventHub.MonotonicTemperatureSoakStepReceived -= OnMonotonicTemperatureSoakStepRecevied;
    }
  }
}
