namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// FCM - the thermal control module node.
    /// </summary>
    public interface IMercuryFCM : IMercuryNode
    {
    }
}
