using System.Windows.Controls;

namespace CalroVex.MercurySdtViews.Controls;

/// <summary>
/// Data grid that lists the temperature calibration and verification tests of the auto
/// calibration views; the views that host it handle its cell editing.
/// </summary>
public class TempCalDataGrid : DataGrid
{
}
