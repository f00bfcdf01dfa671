/*
 * Ready is 0, so an unset field of this type defaults to Ready.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.ElectroRheology
{
    public enum ElectroRheologyStatus
    {
        Ready = 0,
        NotReady = 1
    }
}
