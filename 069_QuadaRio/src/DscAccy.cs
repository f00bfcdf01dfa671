namespace QuadaRio
{
    /// <summary>
    /// Accessory bit of a DSC Q200/Q100 that tells a Q2000 apart.
    /// </summary>
    public enum DscAccy : long
    {
        Dsc2000 = 0x0001
    }
}
