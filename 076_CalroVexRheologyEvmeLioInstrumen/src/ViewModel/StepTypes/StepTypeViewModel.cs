/*
 * Serves as the base for experiment step view models, holding the step number, identifier, name
 * and progress flags, plus the event hub for subclasses. The constructor stores the hub and
 * installs a StepTypeHeaderViewModel as Header, which subclasses cast to set the header text.
 * Subclasses set _objectId, then assign ExperimentStepId, then subscribe.
 */
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.StepTypes
{
  public abstract class StepTypeViewModel : UISectionViewModel, IExperimentStepViewModel
  {

    #region Declarations
    private bool _isStepComplete;

    private bool _inProgress;

    protected ILs1EventHub _ls1EventHub;

    /// <summary>
    /// Enabled is kept as an integer, not a boolean.
    /// </summary>
    private int _enabled;

    private int _stepNumber;

    private System.Guid _experimentStepId;

    private string _experimentStepName;

    #endregion //Declarations

    #region Public Properties

    public bool IsStepComplete
    {
      get
      {
        return _isStepComplete;
      }
      set
      {
        SetProperty(ref _isStepComplete, value);
      }
    }

    public bool InProgress
    {
      get
      {
        return _inProgress;
      }
      set
      {
        SetProperty(ref _inProgress, value);
      }
    }
    
    public int Enabled
    {
      get
      {
        return _enabled;
      }
      set
      {
        SetProperty(ref _enabled, value);
      }
    }
    
    public int StepNumber
    {
      get
      {
        return _stepNumber;
      }
      set
      {
        SetProperty(ref _stepNumber, value);
      }
    }
    
    public System.Guid ExperimentStepId
    {
      get
      {
        return _experimentStepId;
      }
      set
      {
        // The assigned value is ignored and _objectId is stored instead. An assignment made before
        // _objectId is set stores Guid.Empty.
        SetProperty(ref _experimentStepId, _objectId);
      }
    }
    
    public string ExperimentStepName
    {
      get
      {
        return _experimentStepName;
      }
      set
      {
        SetProperty(ref _experimentStepName, value);
      }
    }
    
    #endregion //Public Properties

    #region Constructor
    /// <summary>
    /// Holds Guid.Empty until a subclass constructor sets its own identifier.
    /// </summary>
    protected System.Guid _objectId = System.Guid.Empty;

    #endregion //Constructor
    public StepTypeViewModel(int stepNumber, ILs1EventHub ls1EventHub)
    {
      // The step number is written to the field directly, so no change notification is raised
      // during construction.
      _stepNumber = stepNumber;
      _ls1EventHub = ls1EventHub;
      Header = new StepTypeHeaderViewModel();
    }
    public abstract void Subscribe();

    public abstract void Unsubscribe();

    public override void Refresh()
    {
      base.Refresh();
      this.NotifyPropertyChanged(nameof(IsStepComplete));
      this.NotifyPropertyChanged(nameof(InProgress));
      this.NotifyPropertyChanged(nameof(Enabled));
      this.NotifyPropertyChanged(nameof(StepNumber));
      this.NotifyPropertyChanged(nameof(ExperimentStepId));
      this.NotifyPropertyChanged(nameof(ExperimentStepName));
    }
  }
}
