using System.Drawing;

namespace CalroVex.RibbonSupport
{
    /// <summary>
    /// A ribbon item whose text and text colour can be changed.
    /// </summary>
    public interface IRibbonItem
    {
        string Text { get; set; }
        bool UseForeColor { get; set; }
        Color ForeColor { get; set; }
    }
}
