using System.Windows;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;

namespace CalroVex.MercurySdtViews.Controls;

/// <summary>
/// Control to show general sample information.
/// </summary>
internal partial class SdtSampleInfo : View<ITestService>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SdtSampleInfo"/> class.
    /// </summary>
    public SdtSampleInfo()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Wired to text and combo boxes so each committed edit notifies the current test; the view
    /// model itself must implement ICurrenTestSupport or the cast throws.
    /// </summary>
    private void OnLostFocus(object sender, RoutedEventArgs e)
    {
        // Attach on a numeric text box or combobox
        if (ViewModel == null)
        {
            return;
        }
        ((ICurrenTestSupport)ViewModel).NotifyCurrent();
    }
}
