using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Enums;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces {

    /// <summary>
    /// collection of report UI support elements for ribbon. 
    /// </summary>
    public interface IRibbonSupport {

        /// <summary>
        /// Editable contract for editing methods: undo, redo, cut, copy, paste and clear
        /// </summary>
        IEditable Clipboard { get; }

        /// <summary>
        /// contract for all the text format operations: clear formatting, paragraph formatting dialog, etc
        /// </summary>
        ITextFormat Text { get; }

        /// <summary>
        /// tables, graphs, etc.
        /// </summary>
        IInsert<FrameObjects> Objects { get; }

        /// <summary>
        /// support for headers and footers
        /// </summary>
        IHeaderFooter HeaderFooter { get; }

        /// <summary>
        /// support for margins, breaks, paper size.
        /// </summary>
        IPageSetup PageSetup { get; }
    }
}
