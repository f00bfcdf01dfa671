/*
 * Hosts the WPF calibration view inside a Windows Forms document tab. It builds the view from the
 * document and prints whatever text the view model supplies.
 */
using System;
using System.Windows.Forms;

using CalroVex.Utils;
using CalroVex;

namespace CalroVex.Mercury.MultiDSCUI.CalibrationDocuments.Temperature_KCell
{
	public partial class MultiTempKcellCalTab : PrintableDocTabFromStringBase {
		public MultiTempKcellCalTab( IAppDoc doc, IAppViewSettings settings) : base(doc, settings) {
			Title = CalroVex.ThermalResources.Properties.Resources.CalibrationResultsTabName;

			// InitializeComponent must run before the Child assignment below, because it creates
			// elementHost1.
			InitializeComponent();

			this.VisibleChanged += new EventHandler(onVisibleChng);

			MultiTempKcellCalView view = new MultiTempKcellCalView(doc);

			elementHost1.Child = view;
		}

		#region Printing Support
		protected override string PrintString {
			get { 
				MultiTempKcellCalView view = elementHost1.Child as MultiTempKcellCalView;
				// Falls back to an empty string when the host does not hold a
				// MultiTempKcellCalView.
				return view != null ? view.ViewModel.PrintString : "";
			}
		}
		#endregion

		#region IDocTab Members

		private void onVisibleChng(object sender, EventArgs e) {
		}

		public static IAppViewSettings CreateDefaultViewSettings() {
			// The view type Doc_CalVsTemp is the one that MercuryDSCMultiSampleAppViewFactory maps
			// back to this tab.
			return new MultiTempKcellCalSettings();
		}
		#endregion

		/// <summary>
		/// Dispose calls this after the components container is released and before the base
		/// Dispose runs.
		/// </summary>
		public void SpecialDispose(bool disposing) {
		}
	}
}
