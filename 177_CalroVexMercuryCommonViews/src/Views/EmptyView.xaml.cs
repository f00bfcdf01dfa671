/*
 * Code-behind for a view bound to an IEmptyViewModel; it does nothing beyond building its
 * XAML-declared content in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Interaction logic for EmptyView.xaml
    /// </summary>
    public partial class EmptyView : View<IEmptyViewModel>
    {
        public EmptyView()
        {
            InitializeComponent();
        }
    }
}
