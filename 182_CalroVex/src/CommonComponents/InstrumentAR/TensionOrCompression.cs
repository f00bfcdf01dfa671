/*
 * Test direction; Tension is 0, so it is the default value.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum TensionOrCompression
    {
        Tension,
        Compression
    }
}
