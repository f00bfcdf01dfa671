/*
 * A sample-info view over an ITest view model; when it loses focus, it calls NotifyCurrent on the
 * view model's test service.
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
	/// Interaction logic for DscSampleInfo.xaml
	/// </summary>
	internal partial class DscSampleInfo : View<ITest>
	{
		public DscSampleInfo()
		{
			InitializeComponent();
		}

		private void OnLostFocus(object sender, RoutedEventArgs e)
		{
			// The view model or its test service may be absent, and in that case losing focus does
			// nothing.
			if (ViewModel == null)
				return;

			if(ViewModel.TestService == null)
				return;

			ViewModel.TestService.NotifyCurrent();
		}
	}
}
