/*
 * Exposes a ScalarPool through a get-only property; no setter is declared.
 */
namespace CalroVex.CommonComponents.General
{
    public interface IHasScalars
    {
        ScalarPool ScalarPool { get; }
    }
}
