/*
 * Declares a signal grid contract that, unlike its siblings, does not extend IViewModel. It is
 * built on an observable collection of ISignal, with commands to select, show, clear, toggle and
 * restore selections, and flags for the checkbox and instrument name columns.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalroVex.MercuryCommonViewModels.Shared;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    public interface ISignalViewModel
    {
        ObservableCollection<ISignal> Signals { get; }
        ICommand SelectSignalCommand { get; }
        ICommand ShowAllCommand { get; }
        ICommand ShowSignalsCommand { get; }
        ICommand ClearAllCommand { get; }
        ICommand ToggleSelectionsCommand { get; }
        ICommand RestoreSelectionsCommand { get; }
        string GridLabel { get; }
        bool DisplayCheckBoxColumn { get; }
        bool DisplayInstrumentName { get; }
    }
}
