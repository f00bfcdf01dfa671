namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Ident of a flat data row; the value is of our own choosing.
    /// </summary>
    public enum DataVarIdent : byte
    {
        Time = 0,
    }
}
