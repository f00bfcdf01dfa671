/*
 * Contract for the column-selection dialog view model: its list of column records and its move-up,
 * move-down and show-checked commands.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Prism.Services.Dialogs;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonHistoryService;

namespace CalroVex.AppCommonViewModels.ViewModel
{
    public interface IHistoryColumnSelectViewModel : IViewModel<IHistoryService>
    {
        List<SelectRecord> SelectRecords { get; }
        ICommand MoveUpCommand { get; }
        ICommand MoveDownCommand { get; }
        ICommand ShowCheckedCommand { get; }
    }
}
