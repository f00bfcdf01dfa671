/*
 * Registers the history view model and the column-selection view model against their interfaces
 * when the module initializes.
 */
using CalroVex.AppCommonViewModels.ViewModel;

namespace CalroVex.AppCommonViewModels;

internal class Module : Common.PrismUtility.Module
{
    public override void Initialize()
    {
        Register<IHistoryViewModel, HistoryViewModel>(true);
        Register<IHistoryColumnSelectViewModel, HistoryColumnSelectViewModel>(true);
    }
}
