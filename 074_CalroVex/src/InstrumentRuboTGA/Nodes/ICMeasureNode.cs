namespace CalroVex.InstrumentRuboTga.Nodes
{
    /// <summary>
    /// Identifies the CMeasure board node; callers need no members beyond the MercuryNode base.
    /// </summary>
    public interface ICMeasureNode
    {
    }
}
