/*
 * Groups report editing commands by area: clipboard, text format, FrameObjects insertion, header
 * and footer, and page setup.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.PublicInterfaces.Reports.View.Enums;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces
{
    public interface IRibbonSupport
    {
        IEditable Clipboard { get; }
        ITextFormat Text { get; }

        IInsert<FrameObjects> Objects { get; }

        IHeaderFooter HeaderFooter { get; }

        IPageSetup PageSetup { get; }
    }
}
