/*
 * Provides the header for step sections by adding an in-progress flag to the string header.
 * Refresh re-raises the flag after the base header refresh.
 */
namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.StepTypes
{
  class StepTypeHeaderViewModel : StringHeaderViewModel
  {

    #region Declarations

    bool _inProgress;
    #endregion //Declarations

    #region Public Properties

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

    #endregion //Public Properties

    public override void Refresh()
    {
      base.Refresh();
      this.NotifyPropertyChanged(nameof(InProgress));
    }
  }
}
