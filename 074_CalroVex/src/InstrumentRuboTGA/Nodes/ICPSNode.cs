namespace CalroVex.InstrumentRuboTga.Nodes
{
    /// <summary>
    /// Identifies the CPS board node; callers need no members beyond the MercuryNode base.
    /// </summary>
    public interface ICPSNode
    {
    }
}
