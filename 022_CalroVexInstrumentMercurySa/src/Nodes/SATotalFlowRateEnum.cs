namespace CalroVex.InstrumentMercurySa.Nodes
{
    /// <summary>
    /// 1-based positions, in the SA real-time signal list, of the flow rates the cortex node
    /// reads. NodeRateFM8InSLM is 8 (the example the node's comment gives); the balance rate's
    /// position is of our own choosing.
    /// </summary>
    public enum SATotalFlowRateEnum
    {
        NodeRateFM8InSLM = 8,
        BalanceRateMFC2InSLM = 9,
    }
}
