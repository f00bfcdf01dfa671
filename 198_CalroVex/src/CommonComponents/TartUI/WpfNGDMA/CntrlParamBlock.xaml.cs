/*
 * Code-behind for a user control that only loads its XAML layout in the constructor, with no
 * further logic.
 */
using System.Windows;
using System.Windows.Controls;


namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for CntrlParamBlock.xaml
    /// </summary>
    public partial class CntrlParamBlock : UserControl
    {
        public CntrlParamBlock()
        {
            InitializeComponent();
        }
    }
}
