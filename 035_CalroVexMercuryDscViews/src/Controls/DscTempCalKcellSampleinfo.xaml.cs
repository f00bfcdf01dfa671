/*
 * A view over an ITest view model whose constructor only loads its XAML layout; it adds no
 * behaviour of its own.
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
	/// Interaction logic for DscTempCalKcellSampleinfo.xaml
	/// </summary>
	internal partial class DscTempCalKcellSampleinfo : View<ITest>
	{
		public DscTempCalKcellSampleinfo()
		{
			InitializeComponent();
		}
	}
}
