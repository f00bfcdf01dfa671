using System.Collections.ObjectModel;

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// Raises the change of the current test.
    /// </summary>
    public interface ICurrenTestSupport
    {
        ITest Current { get; set; }
        ObservableCollection<ISegment> CurrentSegmentCollection { get; }
        void NotifyCurrent();
        bool UpdateCurrent { get; set; }
    }
}
