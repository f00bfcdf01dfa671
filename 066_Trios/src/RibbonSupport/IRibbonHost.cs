namespace CalroVex.RibbonSupport
{
    /// <summary>
    /// An application that shows a ribbon; Ribbon is the ribbon control.
    /// </summary>
    public interface IRibbonHost
    {
        object Ribbon { get; }
    }
}
