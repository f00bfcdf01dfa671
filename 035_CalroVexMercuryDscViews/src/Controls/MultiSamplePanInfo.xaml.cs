/*
 * A Grid whose code only loads its XAML layout; unlike the sibling views, it is public and has no
 * view model type.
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
	/// Interaction logic for MultiSamplePanInfo.xaml
	/// </summary>
	public partial class MultiSamplePanInfo : Grid
	{
		public MultiSamplePanInfo()
		{
			InitializeComponent();
		}
	}
}
