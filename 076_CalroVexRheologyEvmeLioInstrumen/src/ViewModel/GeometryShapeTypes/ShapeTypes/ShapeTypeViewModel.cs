/*
 * Serves as the base for specimen shape view models, holding the event hub, a parameters view
 * model chosen by each subclass and a stress/strain constants view model created up front.
 * Subscribe sets up three links. Test completion marks the parameters complete, edits raised by
 * the parameters go back to the hub as specimen parameter changes, and stress/strain constants
 * from the hub are copied into the constants view model. Subclasses must set ParametersViewModel
 * before Subscribe runs, and Dispose only unsubscribes.
 */
using System;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeTypes
{
  public abstract class ShapeTypeViewModel : Mvvm.ViewModelBase, ILs1EventHubSubscriber, IDisposable
  {
    #region Declarations
    protected ILs1EventHub _ls1EventHub;
    string _shapeTypeText;

    private ParametersViewModelBase _parametersViewModel;

    private StressStrainConstantsViewModel _stressStrainConstantsViewModel;
    #endregion //Declarations
    #region Properties
    public abstract ShapeTypeEnum ShapeType { get; }
    
    public string ShapeTypeText
    {

      get
      {
        return _shapeTypeText;
      }
      set
      {
        SetProperty(ref _shapeTypeText, value);
      }
    }
    public ParametersViewModelBase ParametersViewModel
    {
      get { return _parametersViewModel; }
      set
      {
        SetProperty(ref _parametersViewModel, value);
      }
    }

    public StressStrainConstantsViewModel StressStrainConstantsViewModel
    {
      get { return _stressStrainConstantsViewModel; }
      set
      {
        SetProperty(ref _stressStrainConstantsViewModel, value);
      }
    }


    public ShapeTypeViewModel(ILs1EventHub ls1EventHub)
    {
      _ls1EventHub = ls1EventHub;
      // Created here so it exists before any subclass code or hub event reaches it.
      this.StressStrainConstantsViewModel = new StressStrainConstantsViewModel();
    }
    public override void Refresh()
    {
      base.Refresh();
      // Each child view model is reassigned to its own field through SetProperty, and then the
      // child refreshes its own bindings.
      this.ParametersViewModel = _parametersViewModel;
      this.ParametersViewModel?.Refresh();
      this.StressStrainConstantsViewModel = _stressStrainConstantsViewModel;
      this._stressStrainConstantsViewModel.Refresh();
    }

    #endregion //Properties
    public virtual void Subscribe()
    {
      _ls1EventHub.TestCompleted += OnTestCompleted;
      // ParametersViewModel is used without a null check, so it must already be assigned.
      ParametersViewModel.SpecimenDataChanged += OnSpecimenDataChanged;
      _ls1EventHub.StressStrainConstantsChanged += OnStressStrainConstantsChanged;

    }
    public virtual void Unsubscribe()
    {
      _ls1EventHub.TestCompleted -= OnTestCompleted;
      // Unsubscribe detaches from whichever ParametersViewModel is current, so replacing it while
      // subscribed leaves the handler attached to the old instance.
      ParametersViewModel.SpecimenDataChanged -= OnSpecimenDataChanged;
      _ls1EventHub.StressStrainConstantsChanged -= OnStressStrainConstantsChanged;
    }
    public void Dispose()
    {
      Unsubscribe();
    }

    private void OnSpecimenDataChanged(object sender, ElectroForceData.Ls1EventArgs.SpecimenParameterEventArgs e)
    {
      // Parameter edits made in the view flow out to the hub from here, and a null hub is skipped.
      _ls1EventHub?.RaiseSpecimenParametersChangedEvent(e);
    }
    private void OnTestCompleted(object sender, EventArgs e)
    {
      this.ParametersViewModel.IsTestComplete = true;
    }
    private void OnStressStrainConstantsChanged(object sender, ElectroForceData.Ls1EventArgs.StressStrainConstantEventArgs e)
    {
      this.StressStrainConstantsViewModel.StrainConstant = e.Strain;
      this.StressStrainConstantsViewModel.StressConstant = e.Stress;
    }
  }
}
