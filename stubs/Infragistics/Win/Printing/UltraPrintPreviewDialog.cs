// Stand-in for the Infragistics WinForms print preview dialog (Infragistics.Win.Printing): the
// WinForms print preview dialog.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.Printing
{
    public class UltraPrintPreviewDialog : PrintPreviewDialog
    {
        public UltraPrintPreviewDialog()
        {
        }

        public UltraPrintPreviewDialog(IContainer container) : this()
        {
            container?.Add(this);
        }
    }
}
