/*
 * Last error state; None is zero, and Unknown and Abort are implicitly 1 and 2.
 */
namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    public enum LastErrorState
    {
        None = 0,
        Unknown,
        Abort
    }
}
