/*
 * Requests, by an id of type T, either a context menu, which returns a bool, or a removal.
 */
namespace CalroVex.PublicInterfaces.Tokens.Interfaces
{
    public interface IRequestContext<T>
    {
        bool RequestContextMenu(T id);
        void RequestRemove(T id);
    }
}
