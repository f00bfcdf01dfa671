/*
 * Ready is 0, so default(MagnetoRheologyStatus) is Ready.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology
{
    public enum MagnetoRheologyStatus
    {
        Ready = 0,
        NotReady = 1
    }
}
