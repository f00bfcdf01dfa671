/*
 * Represents the pre-test step, holding three on/off choices for preload, temperature soak and
 * pre-cycle. Unlike the other step types, it takes no step data and listens to no hub events. Its
 * Subscribe and Unsubscribe are empty, so the flags change only when assigned through their
 * properties. The constructor sets the step identifier before assigning ExperimentStepId, as the
 * base setter requires.
 */
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.StepTypes
{
  public class PreTestStepTypeViewModel : StepTypeViewModel
  {
    #region Declarations
    bool _isPreLoad;
    bool _isTemperatureSoak;
    bool _isPreCycle;
    #endregion //Declarations

    #region Public Properties

    public bool IsPreLoad
    {

      get
      {
        return _isPreLoad;
      }
      set
      {
        SetProperty(ref _isPreLoad, value);
      }
    }

    public bool IsTemperatureSoak
    {
      get
      {
        return _isTemperatureSoak;
      }
      set
      {
        SetProperty(ref _isTemperatureSoak, value);
      }
    }

    public bool IsPreCycle
    {
      get
      {
        return _isPreCycle;
      }
      set
      {
        SetProperty(ref _isPreCycle, value);
      }
    }

    #endregion //Public Properties

    #region Constructor
    public PreTestStepTypeViewModel(int stepNumber, ElectroForceData.Ls1Events.ILs1EventHub ls1EventHub) :
      base(stepNumber, ls1EventHub)
    {
      _objectId = new System.Guid("{8C0BA891-511B-4580-9B1A-2308954A54F4}"); //registered identifier for pre-test section
      ExperimentStepId = _objectId;
      ExperimentStepName = Resources.PreTest;
      ((StepTypeHeaderViewModel)Header).HeaderText = Resources.PreTest;
      Subscribe();
    }
    #endregion //Constructor

    #region Abstract Implementations
    /// <summary>
    /// Left empty to satisfy the abstract base. The constructor still calls it, so any hub
    /// subscription added here takes effect at construction.
    /// </summary>
    public override void Subscribe()
    {
    }

    public override void Unsubscribe()
    {
    }
    #endregion //Abstract Implementations

    #region Public Methods

    /// <summary>
    /// Base notifications are raised first, then the three flags.
    /// </summary>
    public override void Refresh()
    {
      base.Refresh();
      this.NotifyPropertyChanged(nameof(IsPreLoad));
      this.NotifyPropertyChanged(nameof(IsTemperatureSoak));
      this.NotifyPropertyChanged(nameof(IsPreCycle));
    }

    #endregion //Public Methods
  }
}
