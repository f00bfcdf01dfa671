/*
 * Code-behind for the debug status view; its constructor only builds the layout defined in XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views.DebugViews
{
    public partial class DebugStatusView 
    {
        public DebugStatusView()
        {
            InitializeComponent();
        }
    }
}
