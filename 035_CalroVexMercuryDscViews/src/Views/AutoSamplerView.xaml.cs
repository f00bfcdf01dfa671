/*
 * Code-behind for a navigation view on an IAutoSamplerViewModel; the constructor only builds the
 * XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    /// Interaction logic for AutoSamplerView.xaml
    /// </summary>
    internal partial class AutoSamplerView : NavigationView<IAutoSamplerViewModel>
    {
        public AutoSamplerView()
        {
            InitializeComponent();
        }
    }
}
