/*
 * Code-behind for the detail view; its constructor only calls InitializeComponent to build the
 * view from its XAML.
 */
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Interaction logic for DetailView.xaml
    /// </summary>
    internal partial class DetailView
    {
        public DetailView()
        {
            this.InitializeComponent();
        }
    }
}
