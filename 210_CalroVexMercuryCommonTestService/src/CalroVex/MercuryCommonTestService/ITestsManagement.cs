using System.Collections.ObjectModel;

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// Adds, moves and removes the tests of the test service.
    /// </summary>
    public interface ITestsManagement
    {
        void InsertTest(int index, ITest test);
        void MoveTest(int oldIndex, int newIndex);
        void RemoveTest(ITest test);
        ReadOnlyCollection<ITest> Tests { get; }
        void UnselectAll();
    }
}
