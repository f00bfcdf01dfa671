using System.Windows;
using System.Windows.Controls;
using CalroVex;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace CalroVex.RheologyWpfControls
{
    /// <summary>
    /// Interaction logic for ConePlateDimensions.xaml
    /// </summary>
    public partial class ConePlateDimensions : UserControl
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ConePlateDimensions()
        {
            // Creates MasterPanel and its children; renaming an x:Name in the XAML renames the
            // generated field that code here would use.
            InitializeComponent();
        }
    }
}
