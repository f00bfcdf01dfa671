namespace CalroVex.InstrumentRuboTga.Nodes
{
    /// <summary>
    /// Identifies the Curie board node; callers need no members beyond the MercuryNode base.
    /// </summary>
    public interface ICurieNode
    {
    }
}
