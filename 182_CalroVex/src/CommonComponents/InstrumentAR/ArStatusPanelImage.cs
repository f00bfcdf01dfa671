/*
 * Numbers panel images from -1 to 2, with Clock 0 and Instrument 1.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum ArStatusPanelImage
    {
        Invalid = -1,
        Clock = 0,
        Instrument = 1,
        End = 2,
    }
}
