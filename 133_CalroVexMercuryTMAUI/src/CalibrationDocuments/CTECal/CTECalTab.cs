/*
 * Hosts the WPF CTE calibration view in a WinForms document tab under a header strip. The
 * constructor builds the designer controls, creates the view for the document, shows its view
 * model's title in the header and puts the view in the element host, where PrintString later finds
 * it.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using CalroVex.InstrumentGeneralUI;
using CalroVex.Utils;

namespace CalroVex.Mercury.TmaUI.CalibrationDocuments.CTECal
{
	#region Experimental TGA Results Tabs
	/// <summary>
	/// Summary description for CteCalTab.
	/// </summary>
	public partial class CteCalTab : PrintableDocTabFromStringBase
	{       
		private System.ComponentModel.IContainer components;
		private CalroVex.InstrumentGeneralUI.TriosHeaderControl triosHeaderControl1;
        private LifetimeProvidingElementHost elementHost1;
		
		#region Constructor
		public CteCalTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Title = CalroVex.ThermalResources.Properties.Resources.CalibrationResultsTabName;

			// Creates triosHeaderControl1 and elementHost1, so it must come before the lines that
			// use them.
			InitializeComponent();

            VisibleChanged += new EventHandler(onVisibleChng);

			CteCalView cteCalView = new CteCalView(doc);
            triosHeaderControl1.HeaderText = cteCalView.ViewModel.Title;
            elementHost1.Child = cteCalView;
		}
		#endregion //Constructor
		#region Overrides
		
		protected override string PrintString
		{
            get
            {
                // If the host holds no CteCalView, the as cast gives null and printing gets an
                // empty string instead of an exception.
                CteCalView cteCalView = elementHost1.Child as CteCalView;
                if (cteCalView != null)
                    return cteCalView.ViewModel.PrintString;
                else
                    return String.Empty;                    
            }
		}

		#endregion //Overrides
		private void onVisibleChng(object sender, EventArgs e)
		{
		}

		#region Public Methods

		public static IAppViewSettings CreateDefaultViewSettings()
		{
			return new TmaCteCalSettings();
		}

		#endregion Public Methods
	}	
	#endregion //Experimental TGA Results Tabs
}
