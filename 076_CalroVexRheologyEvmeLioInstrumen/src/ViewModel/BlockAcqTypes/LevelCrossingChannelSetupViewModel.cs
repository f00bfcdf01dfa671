/*
 * Wraps a level-crossing channel setup for display by copying its channel numbers and crossing
 * bands into observable collections under a localized section header.
 */
using System.Collections.ObjectModel;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.BlockAcqTypes
{
  public class LevelCrossingChannelSetupViewModel : UISectionViewModel
  {
    #region Properties
    public ObservableCollection<int> Channels { get; set; } = new ObservableCollection<int>();

    public ObservableCollection<double> CrossingBands { get; set; } = new ObservableCollection<double>();
    #endregion //Properties

    public LevelCrossingChannelSetupViewModel(LevelCrossingChannelSetup levelCrossingChannekSetup)
    {
      Header.HeaderText = Resources.LevelCrossingBlock;

      // Both lists are copied into new collections, so later edits to the setup's own lists don't
      // show here. A null list from the setup throws ArgumentNullException.
      Channels = new ObservableCollection<int>(levelCrossingChannekSetup.Channels);
      CrossingBands = new ObservableCollection<double>(levelCrossingChannekSetup.CrossingBands);

      // The properties are auto-implemented and raise nothing when replaced, so the change is
      // announced by hand.
      NotifyPropertyChanged(nameof(Channels));
      NotifyPropertyChanged(nameof(CrossingBands));
    }
  }
}
