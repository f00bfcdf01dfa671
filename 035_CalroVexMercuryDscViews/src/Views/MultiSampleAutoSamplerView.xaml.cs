/*
 * Code-behind for a multi-sample navigation view on an IAutoSamplerViewModel; the constructor only
 * builds the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    /// Interaction logic for MultiSampleAutoSamplerView.xaml
    /// </summary>
    internal partial class MultiSampleAutoSamplerView : NavigationView<IAutoSamplerViewModel>
    {
        public MultiSampleAutoSamplerView()
        {
            InitializeComponent();
        }
    }
}
