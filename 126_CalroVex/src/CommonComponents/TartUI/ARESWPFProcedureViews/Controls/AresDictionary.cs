/*
 * Code-behind that lets a XAML resource dictionary be created from code as an ordinary object.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio.Controls;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
    /////////////////////////////////////////////////////////////////////////////////
    // AresDictionary
    /////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Interaction logic for AresDictionary.xaml
    /// </summary>
    public partial class AresDictionary : ResourceDictionary
    {    
        public AresDictionary()
        {
            // Fills the dictionary from its XAML, so its resources exist only once the constructor
            // returns.
            InitializeComponent();
        }  
    }

    
}
