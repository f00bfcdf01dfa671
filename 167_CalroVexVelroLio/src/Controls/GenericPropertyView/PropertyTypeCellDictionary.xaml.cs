/*
 * Code-behind for a XAML resource dictionary. It only loads its content.
 */
using System.Windows;

namespace CalroVex.VelroLio.Controls.GenericPropertyView
{
    public partial class PropertyTypeCellDictionary : ResourceDictionary
    {
        public PropertyTypeCellDictionary()
        {
            InitializeComponent();

        }
    }
}
