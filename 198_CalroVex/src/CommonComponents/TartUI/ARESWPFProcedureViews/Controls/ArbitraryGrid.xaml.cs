/*
 * Code-behind for a WPF user control whose layout is defined in its XAML; the constructor only
 * calls InitializeComponent, which loads that markup and connects its named elements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
    public partial class ArbitraryGrid : UserControl
    {
        public ArbitraryGrid() {
            InitializeComponent();
        }
    }
}
