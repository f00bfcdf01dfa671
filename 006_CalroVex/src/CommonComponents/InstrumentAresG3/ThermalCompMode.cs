namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Values of the geometry thermal compensation mode: passive, or active thermal compensation (RSA).
    /// </summary>
    public enum ThermalCompMode
    {
        Passive,
        RSAG2ActiveThermalComp
    }
}
