/*
 * View model bound to the test service model that adds no state or commands of its own.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    public class EmptyViewModel : ViewModel<ITestService>, IEmptyViewModel
    {
        public EmptyViewModel() { }

    }
}
