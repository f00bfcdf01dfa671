/*
 * WinForms document tab that hosts the WPF results view inside an element host. It routes the
 * tab's print, preview and page-setup commands to a TMA print helper built for the same document.
 * Disposal releases the hosted view first, then the designer components, then the base tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Mercury.General;
using CalroVex.ThermalResources.Properties;
using CalroVex.TmaViews;
using CalroVex.Utils;
using CalroVex.InstrumentTriosTma;

namespace CalroVex.Mercury.TmaUI.ResultsFile
{
	public partial class TmaResultsExperimentViewDocTab : DocTabBase
	{
		private readonly MercuryPrintHelper _printHelper;
		public TmaResultsExperimentViewDocTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Title = Resources.Run;
			Image = Resources.RunView16;
			InitializeComponent();

			// Created after InitializeComponent, because elementHost1 exists only once the
			// designer code has run.
			var view = new TmaResultsExperimentView(doc);
			elementHost1.Child = view;
			_printHelper = new TmaPrintHelper(doc);
		}

		public override void Print(bool showPrintDialog)
		{
			this._printHelper.PrintTest(showPrintDialog);
		}

		public override void PrintPreview()
		{
			this._printHelper.PreviewTest();
		}

		public override bool CanPrint
		{
			// Printing is offered only when the helper's GetCurrentTest reports true.
			get { return this._printHelper.GetCurrentTest();}
		}

		public override void PageSetup()
		{
			this._printHelper.TestPageSetup();
		}


		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			// The cast assumes the host's child is the view set in the constructor. It is disposed
			// whether or not disposing is true, and before the components and the base tab.
			if (elementHost1 != null && elementHost1.Child != null)
				((TmaResultsExperimentView)elementHost1.Child).Dispose();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion //IDisposable Members
	}
}
