/*
 * Code-behind for a XAML-defined partial class; the constructor just loads the markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using System.Printing;
using CalroVex.VelroLio.Controls;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
    public partial class AresDictionary
    {
        public AresDictionary()
        {
            InitializeComponent();
        }
    }
}
