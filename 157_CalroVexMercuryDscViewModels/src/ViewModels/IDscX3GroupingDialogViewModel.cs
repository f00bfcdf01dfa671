using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    /// <summary>
    /// View model contract for the DSC X3 pan grouping dialog.
    /// </summary>
    public interface IDscX3GroupingDialogViewModel : IViewModel<ITestService>
    {
    }
}
