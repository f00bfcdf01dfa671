/*
 * Supports a signal list view by building its grid label and changing the check state of the view
 * model's signals. StoreLastUsedList records each signal's enum id and check state;
 * OnRestoreSelections later sets those states again on signals that still have the same id. It
 * must be called after StoreLastUsedList, because before that the saved list is null.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
  public class SignalViewHelper
  {
    class SignalSelection
    {
      public int EnumId { get; set; }
      public bool SelectedCheckBox { get; set; }
    }

    public ISignalViewModel SignalViewModel { get; set; }

    private List<SignalSelection> _lastUsedList;

    public SignalViewHelper(ISignalViewModel signalViewModel)
    {
      SignalViewModel = signalViewModel;
    }

    public string MakeGridLabel(int totalCount)
    {
      // Only the selected count comes from the view model; the total is supplied by the caller.
      var totalSelected = SignalViewModel.Signals.Count(signal => signal.SelectedCheckBox);
      return string.Format(Resources.SignalCounts, totalSelected, totalCount);
    }

    public string MakeGridLabelNoCount()
    {
      return Resources.Signals;
    }

    public void StoreLastUsedList()
    {
      _lastUsedList = new List<SignalSelection>();

      foreach (var signal in SignalViewModel.Signals)
      {
        _lastUsedList.Add(new SignalSelection { EnumId = signal.EnumId, SelectedCheckBox = signal.SelectedCheckBox });
      }
    }

    public void OnClearAll()
    {
      // Iterates over a copy, so writing through the view model's indexer does not change the
      // collection being enumerated.
      var currentSignals = new List<ISignal>(SignalViewModel.Signals);
      foreach (ISignal signal in currentSignals)
      {
        SignalViewModel.Signals[currentSignals.IndexOf(signal)].SelectedCheckBox = false;
      }
    }

    public void OnToggleSelections()
    {
      var currentSignals = new List<ISignal>(SignalViewModel.Signals);
      foreach (ISignal signal in currentSignals)
      {
        SignalViewModel.Signals[currentSignals.IndexOf(signal)].SelectedCheckBox = !SignalViewModel.Signals[currentSignals.IndexOf(signal)].SelectedCheckBox;
      }
    }

    /// <summary>
    /// Saved ids no longer present are skipped, and current signals that were never saved keep
    /// their state.
    /// </summary>
    public void OnRestoreSelections()
    {
      foreach (var signal in _lastUsedList)
      {
        var signalStore = SignalViewModel.Signals.FirstOrDefault(p => p.EnumId == signal.EnumId);
        if (signalStore != null)
        {
          int index = SignalViewModel.Signals.IndexOf(signalStore);
          if (index >= 0)
          {
            SignalViewModel.Signals[index].SelectedCheckBox = signal.SelectedCheckBox;
          }
        }
      }
    }
  }
}
