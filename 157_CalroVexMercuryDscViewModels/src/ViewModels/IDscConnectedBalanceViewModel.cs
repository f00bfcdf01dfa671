/*
 * Declares the connected-balance view model over ITestService: a replaceable observable collection
 * of row view models and a settable command for sending to design view.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public interface IDscConnectedBalanceViewModel : IViewModel<ITestService>
    {
        ObservableCollection<DscConnectedBalanceRowViewModel> ConnectedBalanceRows { get; set; }
        ICommand SendToDesignViewCommand { get; set; }
    }
}
