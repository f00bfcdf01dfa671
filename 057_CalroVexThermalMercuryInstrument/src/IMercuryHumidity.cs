namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// HCB - the humidity control board node.
    /// </summary>
    public interface IMercuryHumidity : IMercuryNode
    {
    }
}
