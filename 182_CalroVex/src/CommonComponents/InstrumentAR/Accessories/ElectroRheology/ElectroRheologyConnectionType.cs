/*
 * Connection kinds; NotConnected is -1, which leaves 0 for StandardAmplifier.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.ElectroRheology
{
    public enum ElectroRheologyConnectionType
    {
        NotConnected = -1,
        StandardAmplifier = 0
    }
}
