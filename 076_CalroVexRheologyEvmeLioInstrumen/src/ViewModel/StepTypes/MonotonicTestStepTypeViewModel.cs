/*
 * Represents a monotonic test step in the experiment step list. The constructor tags the step with
 * its fixed identifier and sets its name and header text. It loads the control channel, rate and
 * two end values from the given step by calling the same handler the hub uses. It then subscribes,
 * so later monotonic test step events overwrite those values. Refresh re-announces every step
 * property after the base properties.
 */
using System;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.StepTypes
{
  public class MonotonicTestStepTypeViewModel : StepTypeViewModel
  {
    #region Declarations
    private ControlChannelType _controlChanell;

    private double _rate;

    private bool _isMonitorForFailure;

    private double _failureValue1;

    private double _failureValue2;
    #endregion //Declarations

    #region Public Properties
    public ControlChannelType ControlChannel
    {
      get
      {
        return _controlChanell;
      }
      set
      {
        SetProperty(ref _controlChanell, value);
      }
    }

    public double Rate
    {

      get
      {
        return _rate;
      }
      set
      {
        SetProperty(ref _rate, value);
      }
    }

    public bool IsMonitorForFailure
    {
      get
      {
        return _isMonitorForFailure;
      }
      set
      {
        SetProperty(ref _isMonitorForFailure, value);
      }
    }

    public double FailureValue1
    {
      get
      {
        return _failureValue1;
      }
      set
      {
        SetProperty(ref _failureValue1, value);
      }
    }

    public double FailureValue2
    {
      get
      {
        return _failureValue2;
      }
      set
      {
        SetProperty(ref _failureValue2, value);
      }
    }

    #endregion //Public Properties

    #region Constructor

    public MonotonicTestStepTypeViewModel(int stepNumber, ILs1EventHub ls1EventHub, MonotonicTestStep e) :
      base(stepNumber, ls1EventHub)
    {
      // _objectId must be set before ExperimentStepId is assigned, because the base setter stores
      // _objectId and ignores the value passed in.
      _objectId = new Guid("{C9E9E96A-E1DA-4857-80DA-E3D0EF1F1074}");//registered identifier for a monotonic test step
      ExperimentStepId = _objectId;
      ExperimentStepName = Resources.Test;
      ((StepTypeHeaderViewModel)Header).HeaderText = Resources.Test;
      OnMonotonicTestStepRecevied(this, e);
      Subscribe();
    }

    #endregion //Constructor

    #region Event Handlers

    private void OnMonotonicTestStepRecevied(object sender, MonotonicTestStep e)
    {
      // IsMonitorForFailure is not touched here and keeps whatever value it already has.
      ControlChannel = e.ControlChannelType;
      Rate = e.Rate;
      // FailureValue1 takes the displacement end value and FailureValue2 takes the load end value.
      FailureValue1 = e.DispEndValue;
      FailureValue2 = e.LoadEndValue;
    }

    #endregion //Event Handlers

    #region Public Methods
    /// <summary>
    /// The base method is abstract, so nothing is chained; only the monotonic test step event is
    /// hooked.
    /// </summary>
    public override void Subscribe()
    {
      _ls1EventHub.MonotonicTestStepReceived += OnMonotonicTestStepRecevied;
    }

    public override void Unsubscribe()
    {
      _ls1EventHub.MonotonicTestStepReceived -= OnMonotonicTestStepRecevied;
    }

    public override void Refresh()
    {
      base.Refresh();
      this.NotifyPropertyChanged(nameof(ControlChannel));
      this.NotifyPropertyChanged(nameof(Rate));
      this.NotifyPropertyChanged(nameof(IsMonitorForFailure));
      this.NotifyPropertyChanged(nameof(FailureValue1));
      this.NotifyPropertyChanged(nameof(FailureValue2));
    }

    #endregion //Public Methods
  }
}
