namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.StepTypes
{
  /// <summary>
  /// A step section of the experiment view, listed in the view's step items.
  /// </summary>
  public interface IExperimentStepViewModel
  {
  }
}
