using System.Windows.Controls;

namespace CalroVex.MercurySdtViews.Controls;

/// <summary>
/// Control to show the calibration coefficient for given segment.
/// </summary>
public partial class SdtCpCalData : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SdtCpCalData"/> class.
    /// </summary>
    public SdtCpCalData()
    {
        // The control's layout comes entirely from its XAML.
        InitializeComponent();
    }
}
