/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public partial class CDMAEnvironBlock
        : UserControl
    {
        public CDMAEnvironBlock() => InitializeComponent();
    }
}
