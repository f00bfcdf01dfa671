/*
 * Hosts one analysis panel inside a document tab and starts its analysis as soon as the tab is
 * built. The constructor lays out the panel, sets the tab image and title, then asks the
 * application for its instrument. If that instrument is an ITartInstrument and the document holds
 * results, both go to the panel's DoAnalysis. Disposal runs two ordered hooks, then frees designer
 * components.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.Utils;
using CalroVex.Rheology.Common;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.TartUI.Panels;
using CalroVex.CommonComponents.InstrumentAresG2;


namespace CalroVex.CommonComponents.TartUI.DocTabs
{
	public class DMAInertiaMassCalTab : DocTabBase, ISpecialDispose
	{
		#region Private Member variables
		private ITartInstrument instr = null;
		private DMAInertiaMassCalPanel dmaInertiaMassCalPanel1;
		private System.ComponentModel.IContainer components = null;
		#endregion
				
		#region Constructor
		public DMAInertiaMassCalTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings)
		{
			InitializeComponent();
			Image = TartUI.Properties.Resources.scalers16;
			Title = "DMAInertiaPhaseCalTab";

			// Must follow InitializeComponent, which creates the panel that initCalculate calls
			// into.
			initCalculate();
		}
		
		private bool initCalculate()
		{
			if (MainApp.App is IHasInstrument)
			{
				if ((MainApp.App as IHasInstrument).Instrument is ITartInstrument && Doc is IResults)
				{
					instr = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;
					IResultsFile c = (Doc as IResults).Results;

				    dmaInertiaMassCalPanel1.DoAnalysis(instr, c);
				}
			}

			// Returns false on every path, whether or not the analysis ran.
			return false;
		}
		#endregion

		#region ISpecialDispose Implementation
		/// <summary>
		/// Dispose routine for all resources that need a specific sequence to free
		/// This is part of the ISpecialDispose interface call
		/// </summary>
		public void SpecialDispose(bool disposing)
		{
			// When disposing is false nothing is released; otherwise form resources go before
			// event links.
			if (disposing)
			{
				DisposeForm();
				DisconnectEvents();
			}
		}
		#endregion

		private void DisposeForm()
		{
		}
		private void DisconnectEvents()
		{
		}

		/// <summary>
		/// Removes this tab's view, keyed by its Settings, from the document; Doc must implement
		/// IViewableDoc or the cast throws.
		/// </summary>
		private void onExit(object sender, EventArgs e)
		{
		    ((IViewableDoc)Doc).RemoveView(Settings);
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dmaInertiaMassCalPanel1 = new CalroVex.CommonComponents.TartUI.Panels.DMAInertiaMassCalPanel();
            this.SuspendLayout();
            // 
            // dmaInertiaMassCalPanel1
            // 
            this.dmaInertiaMassCalPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.dmaInertiaMassCalPanel1.Doc = null;
            this.dmaInertiaMassCalPanel1.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.Fill;
            this.dmaInertiaMassCalPanel1.DockSize = new System.Drawing.Size(150, 150);
            this.dmaInertiaMassCalPanel1.Geomdoc = null;
            this.dmaInertiaMassCalPanel1.ImageName = null;
            this.dmaInertiaMassCalPanel1.Location = new System.Drawing.Point(18, 18);
            this.dmaInertiaMassCalPanel1.Name = "dmaInertiaMassCalPanel1";
            this.dmaInertiaMassCalPanel1.Size = new System.Drawing.Size(447, 111);
            this.dmaInertiaMassCalPanel1.TabIndex = 9;
            this.dmaInertiaMassCalPanel1.Title = "DockCntrlBase Title";
            // 
            // DMAInertiaMassCalTab
            //             
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.dmaInertiaMassCalPanel1);
            this.Name = "DMAInertiaMassCalTab";
            this.Size = new System.Drawing.Size(435, 142);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
