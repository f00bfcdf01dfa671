/*
 * Settable dirty flag, inherited by IAppDocEx and IAppViewSettings.
 */
namespace CalroVex.Utils
{
    public interface IDirty
    {
        bool Dirty { get; set; }
    }
}
