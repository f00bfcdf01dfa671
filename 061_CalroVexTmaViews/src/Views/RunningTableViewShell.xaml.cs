/*
 * Derives from the non-generic View base; its content is declared in XAML.
 */
using CalroVex.Common.PrismUtility;

namespace CalroVex.TmaViews.Views
{
    internal partial class RunningTableViewShell : View
    {
        public RunningTableViewShell()
        {
            InitializeComponent();
        }
    }
}
