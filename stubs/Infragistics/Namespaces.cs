// Stand-in for Infragistics namespaces that project files import but take nothing from
// (Infragistics.Shared, Infragistics.Win.Print, .UltraWinEditors, .UltraWinMaskedEdit,
// .UltraWinPrintPreviewDialog, .UltraWinToolTip). A namespace exists only with a type in it, so
// each holds this internal marker.
namespace Infragistics.Shared
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Win.Print
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Win.UltraWinMaskedEdit
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Win.UltraWinPrintPreviewDialog
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Win.UltraWinToolTip
{
    internal static class NamespaceMarker
    {
    }
}
