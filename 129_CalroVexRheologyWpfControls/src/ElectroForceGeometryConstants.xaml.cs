/*
 * Defines a WPF user control whose content and layout come entirely from its XAML markup, with no
 * added behaviour in code.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace CalroVex.RheologyWpfControls
{
    /// <summary>
    /// Interaction logic for ElectroForceGeometryConstants.xaml
    /// </summary>
    public partial class ElectroForceGeometryConstants : UserControl
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ElectroForceGeometryConstants()
        {
            // Builds the control's element tree from the compiled XAML; without this call the
            // control shows nothing.
            InitializeComponent();
        }
    }
}
