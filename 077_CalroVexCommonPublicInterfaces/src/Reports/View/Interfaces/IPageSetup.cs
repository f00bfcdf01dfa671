using CalroVex.Common.PublicInterfaces.Core.Enums;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Enums;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces {
    /// <summary>
    /// Sizes and margins use double, unlike the float and int sizes used for graphs.
    /// </summary>
    public interface IPageSetup {
        /// <summary>
        /// force a print dialog to display
        /// </summary>
        /// <returns>false if the dialog is canceled</returns>
        bool ShowSetupDialog();

        /// <summary>
        /// change and query the orientation
        /// </summary>
        Orientation Orientation { get; set; }

        /// <summary>
        /// query or set the number of columns.
        /// </summary>
        int ColumnCount { get; set; }

        /// <summary>
        /// insert the requested break type.
        /// </summary>
        void InsertBreak(BreakType breakType);

        /// <summary>
        /// update or fetch the page size
        /// </summary>
        ISize<double> PageSize { get; set; }

        /// <summary>
        /// Update or fetch the page margins
        /// </summary>
        IRect<double> PageMargins { get; set; }
    }
}
