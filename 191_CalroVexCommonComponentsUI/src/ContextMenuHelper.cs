namespace CalroVex.CommonComponents.UI
{
    using CefSharp;

    /// <summary>
    /// Context menu handler of the Blockly browser: it adds no entries of its own, so the page
    /// gets the browser's plain menu handling.
    /// </summary>
    public class ContextMenuHelper : IContextMenuHandler
    {
    }
}
