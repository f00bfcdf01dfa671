/*
 * Page layout settings for a report: a setup dialog returning a bool, orientation, column count,
 * break insertion, and page size and margins in double units.
 */
using CalroVex.Common.PublicInterfaces.Core.Enums;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.PublicInterfaces.Reports.View.Enums;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces
{
    public interface IPageSetup
    {
        bool ShowSetupDialog();
        Orientation Orientation { get; set; }
        int ColumnCount { get; set; }
        void InsertBreak(BreakType breakType);

        ISize<double> PageSize { get; set; }
        IRect<double> PageMargins { get; set; }
    }
}
