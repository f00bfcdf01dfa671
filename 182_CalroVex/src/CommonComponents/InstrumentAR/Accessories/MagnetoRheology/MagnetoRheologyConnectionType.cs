/*
 * Loop mode of the connection; NotConnected is -1, below both loop modes.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology
{
    public enum MagnetoRheologyConnectionType
    {
        NotConnected = -1,
        OpenLoop = 0,
        ClosedLoop = 1
    }
}
