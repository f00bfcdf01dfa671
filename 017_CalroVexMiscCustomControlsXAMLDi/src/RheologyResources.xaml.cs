/*
 * Resource dictionary whose constructor loads the resources defined in its markup through
 * InitializeComponent.
 */
using System.Windows;

#pragma warning disable 1634, 1691

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public partial class RheologyResources : ResourceDictionary
    {
        public RheologyResources()
        {
            InitializeComponent();
        }
    }
}
