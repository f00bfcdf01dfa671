/*
 * Data remap modes, numbered explicitly from 0 to 4, with None as the zero default.
 */
namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal enum RemapMode
    {
        None = 0,               // RE_MAP_NONE
        OSP=1,                  // RE_MAP_OSP
        AresDMAOsc=2,           // RE_MAP_ARES_DMA_OSC
        AresDMATrans=3,         // RE_MAP_ARES_DMA_TRANS
        MultiWave=4,            // RE_MAP_MULTIWAVE
    }
}
