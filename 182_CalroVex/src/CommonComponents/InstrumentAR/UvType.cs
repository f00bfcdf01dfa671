/*
 * UV source type; None is -1, so the next two members take 0 and 1.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum UvType
    {
        None = -1,
        Exfo,
        UvLed
    }
}
