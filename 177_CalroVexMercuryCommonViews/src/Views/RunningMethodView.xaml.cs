/*
 * A navigation view over the same IRunningMethodCustomViewModel contract as the custom running
 * method view; it only builds its XAML content.
 */
using System.Windows;

using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Simple view for RunningMethodView
    /// </summary>
    internal partial class RunningMethodView : NavigationView<IRunningMethodCustomViewModel>
    {
        public RunningMethodView()
        {
            this.InitializeComponent();
        }

    }
}
