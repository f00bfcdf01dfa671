namespace QuadaRio
{
    /// <summary>
    /// Accessory bit of a TGA Q5000 that tells the SA model from the IR model.
    /// </summary>
    public enum IrAccy : long
    {
        IrTga = 0x0020
    }
}
