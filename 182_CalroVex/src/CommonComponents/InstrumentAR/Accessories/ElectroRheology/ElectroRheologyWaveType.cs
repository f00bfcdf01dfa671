/*
 * Wave shapes take 0 to 6; RequestStatus is -1, outside that range, so a status request never
 * matches any wave shape.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.ElectroRheology
{
    public enum ElectroRheologyWaveType
    {
        RequestStatus = -1,
        Sine = 0,
        HalfSine = 1,
        Triangle = 2,
        HalfTriangle = 3,
        Ramp = 4,
        Square = 5,
        Pulse = 6
    }
}
