/*
 * Plots a scalar's string value. The Scalar dependency property holds an IScalarStringProperty,
 * and Plot_TargetUpdated rebuilds Plot's content from its Value through QuickPlotDraw.MakePlot.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
	/// <summary>
	/// Interaction logic for ScalarQuickPlotOnly.xaml
	/// </summary>
	public partial class ScalarQuickPlotOnly : UserControl
	{
		public ScalarQuickPlotOnly()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty ScalarProperty = DependencyProperty.Register("Scalar", typeof(IScalarStringProperty), typeof(ScalarQuickPlotOnly));
		public IScalarStringProperty Scalar
		{
			get
			{
				return (IScalarStringProperty)GetValue(ScalarProperty);
			}
			set
			{
				SetValue(ScalarProperty, value);
			}
		}

		private void Plot_TargetUpdated(object sender, DataTransferEventArgs e)
		{
			// Clearing first keeps a single plot in Plot. With a null Scalar the panel stays
			// empty, whereas MakePlot given empty data still draws the grid and dashed guide
			// lines.
			Plot.Children.Clear();
			if (Scalar != null)
			{
				Plot.Children.Add(QuickPlotDraw.MakePlot(Scalar.Value));
			}
		}
	}
}
