/*
 * Off is 0 and On is 1; ON is another name for On.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum OnOffEnum
    {
        Off = 0,
        On = 1,
        ON = On
    }
}
