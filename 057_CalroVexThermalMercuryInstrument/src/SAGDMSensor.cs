/*
 * Sensors by order from 0; Balance is 4, after the four lines.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum SAGDMSensor
    {
        WetLine1,   //Pre
        WetLine2,   //Post
        DryLine1,   //Drying
        DryLine2,   //Co-Flow
        Balance
    }
}
