namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Message codes of the wrapper's notifications; the value is of our own choosing, in the
    /// 295xx block the wrapper's other notifications use.
    /// </summary>
    public enum MSCode : ushort
    {
        Error = 29500,
    }
}
