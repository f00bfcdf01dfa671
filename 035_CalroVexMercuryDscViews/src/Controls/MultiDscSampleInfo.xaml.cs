/*
 * A view over an ITest view model that, on losing focus, calls NotifyCurrent on the view model's
 * test service.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.VelroLio.Controls;

namespace CalroVex.MercuryDscViews.Controls
{
	/// <summary>
	/// Interaction logic for MultiDscSampleInfo.xaml
	/// </summary>
	internal partial class MultiDscSampleInfo : View<ITest>
	{
		public MultiDscSampleInfo()
		{
			InitializeComponent();
		}

		private void OnLostFocus(object sender, RoutedEventArgs e)
		{
			// If there is no view model yet, or it has no test service, the lost-focus event is
			// ignored.
			if (ViewModel == null)
				return;

			if(ViewModel.TestService == null)
				return;

			ViewModel.TestService.NotifyCurrent();
		}
	}
}
