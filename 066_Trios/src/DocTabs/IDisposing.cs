
/*
 * Exposes a settable flag saying whether the implementer will dispose.
 */
namespace Trios.DocTabs
{
    public interface IDisposing
    {
        bool WillDispose { get; set; }
    }
}
