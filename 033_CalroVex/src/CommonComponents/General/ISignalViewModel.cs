/*
 * View model that exposes an observable signal collection and commands for selecting, showing,
 * clearing, toggling and restoring selections. It also has three get-only display settings.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace CalroVex.CommonComponents.General;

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
