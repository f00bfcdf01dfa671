/*
 * Uses the non-generic View base and names no view-model type.
 */
using CalroVex.Common.PrismUtility;

namespace CalroVex.TmaViews.Views
{
    internal partial class TableViewShell : View
    {
        public TableViewShell()
        {
            InitializeComponent();
        }
    }
}
