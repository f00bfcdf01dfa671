using System.Windows;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;

namespace CalroVex.MercurySdtViews.Controls;

/// <summary>
/// Control to show general sample information.
/// </summary>
internal partial class SdtSampleInfoTestOnly : View<ITest>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SdtSampleInfoTestOnly"/> class.
    /// </summary>
    public SdtSampleInfoTestOnly()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Wired to text boxes on LostFocus and to combo boxes on SelectionChanged or LostFocus, so
    /// each committed edit notifies the current test.
    /// </summary>
    private void OnLostFocus(object sender, RoutedEventArgs e)
    {
        // Attach on a numeric text box or combobox
        if (ViewModel == null)
        {
            return;
        }

        // The cast below requires the test service to implement ICurrenTestSupport, or it throws
        // InvalidCastException.
        if (ViewModel.TestService == null)
        {
            return;
        }

        ((ICurrenTestSupport)ViewModel.TestService).NotifyCurrent();
    }
}
