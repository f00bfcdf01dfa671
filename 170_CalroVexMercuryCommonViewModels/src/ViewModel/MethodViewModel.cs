using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    internal class MethodViewModel : ViewModel<ITestService>, IMethodViewModel
    {
        public MethodViewModel()
        {
            // New segments default to the current method's collection.
            DefaultCollection = SegmentCollection.Current;
        }

        public SegmentCollection DefaultCollection { get; set; }

        public void AddSegment(Segment segment)
        {
            // While the running segments are being edited, added segments go to the running
            // collection instead of the default one.
            Model.AddSegment(segment, Model.IsEditingRunningSegments ? SegmentCollection.Running : DefaultCollection);
            
        }
    }
}
