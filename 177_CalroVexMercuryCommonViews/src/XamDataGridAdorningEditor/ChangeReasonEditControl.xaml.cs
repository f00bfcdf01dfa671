/*
 * Code-behind for a user control that loads its XAML, and optionally stores a DataGrid passed to
 * its second constructor.
 */
using System.Windows.Controls;

namespace XamDataGridAdorningEditor
{
    /// <summary>
    /// Interaction logic for ChangeReasonEditControl.xaml
    /// </summary>
    public partial class ChangeReasonEditControl : UserControl
    {
        private DataGrid _grid;

        public ChangeReasonEditControl()
        {
            this.InitializeComponent();
        }

        public ChangeReasonEditControl(DataGrid grid)
        : this()
        {
            _grid = grid;
        }
    }
}
