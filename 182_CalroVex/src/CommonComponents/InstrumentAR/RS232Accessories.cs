/*
 * RS-232 accessory identifiers, with None at 0 and the rest numbered 1 to 8 in order.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum RS232Accessories
    {
        None,
        GCA,
        Jualbo,
        Omnicure,
        HumidityChamber,
        TCubeEdge,
        PolyScienceLS,
        IPUMP,
        LAULA
    }
}
