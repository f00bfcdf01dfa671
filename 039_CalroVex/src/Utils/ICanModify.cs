/*
 * Exposes a settable flag for whether an object may be changed.
 */
namespace CalroVex.Utils
{
    public interface ICanModify
    {
        bool CanModify { get; set; }
    }
}
