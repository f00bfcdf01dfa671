/*
 * A view over an ITest view model that calls NotifyCurrent on the view model's test service
 * whenever the view loses focus.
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
	/// Interaction logic for MultiDscCpSampleInfo.xaml
	/// </summary>
	internal partial class MultiDscCpSampleInfo : View<ITest>
	{
		public MultiDscCpSampleInfo()
		{
			InitializeComponent();
		}

		private void OnLostFocus(object sender, RoutedEventArgs e)
		{
			// Both the view model and its service can be null, and either one being null skips the
			// notification.
			if (ViewModel == null)
				return;

			if(ViewModel.TestService == null)
				return;

			ViewModel.TestService.NotifyCurrent();
		}
	}
}
