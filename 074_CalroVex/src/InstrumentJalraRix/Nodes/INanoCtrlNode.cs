namespace CalroVex.InstrumentJalraRix.Nodes
{
    /// <summary>
    /// Identifies the NanoCtrl node; callers need no members beyond the MercuryNode base.
    /// </summary>
    public interface INanoCtrlNode
    {
    }
}
