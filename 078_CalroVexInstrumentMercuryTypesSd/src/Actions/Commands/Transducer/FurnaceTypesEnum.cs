namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer
{
    /// <summary>
    /// Furnace type code the SDT transducer reports with its furnace life parameters. The code is
    /// kept as sent; no named codes are known here.
    /// </summary>
    public enum FurnaceTypesEnum : uint
    {
    }
}
