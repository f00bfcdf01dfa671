namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// Circulation fluid of the UHP temperature system, by index of the fluid combo box on the
    /// temperature options page. Water is index 1 (the page ties rapid cooling to it).
    /// </summary>
    public enum UHPCirculationFluid
    {
        Koolance = 0,
        Water = 1,
        Other = 2,
        AirCooled = 3
    }
}
