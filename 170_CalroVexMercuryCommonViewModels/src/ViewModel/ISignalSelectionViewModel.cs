/*
 * Declares the signal selection contract over ITestService and the IUiSignal items it lists.
 * Default signals sit in an observable collection, and extra signals sit behind a
 * CollectionViewSource with a count. Buttons handle list selection, selected only display and
 * toggling.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface ISignalSelectionViewModel : IViewModel<ITestService>
	{

        CollectionViewSource ExtraSignalList { get;  }
        ObservableCollection<IUiSignal> DefaultSignalList { get; }
        bool BasicVisible { get; }
        string ListSelectButtonText { get; }
        bool ListSelectButtonVisibility { get; }
        int ExtraSignalCount { get; }
        ICommand ListSelectButton { get; }
        ICommand ShowSelectedOnlyButton { get; }
        ICommand ToggleSelections { get; }
        IApplicationService ApplicationService { get; }

    }

    public interface IUiSignal : INotifyPropertyChanged
    {
        string UserString { get; set; }
        bool Selected { get; set; }
        int IddEnum { get; set; }
        string IddString { get; set; }

        /// <summary>
        /// Returns a new IUiSignal, and how deep the copy goes is left to the implementer.
        /// </summary>
        IUiSignal Clone();
    }
}
