/*
 * Lock handle with a count; Unlock is called to release it.
 */
namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface IGraphLock
    {
        void Unlock();
        int Count { get; }
    }
}
