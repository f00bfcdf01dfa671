namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// HA - an accessory node (heating agent).
    /// </summary>
    public interface IMercuryAccessory : IMercuryNode
    {
    }
}
