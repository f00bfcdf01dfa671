/*
 * Dockable Windows Forms panel that hosts the WPF Ls1Graph in an ElementHost filling the panel.
 * The constructor sets the dock options, builds the host, subscribes to the hub's active-document
 * changes, and then creates the graph with the data provider and the real-time flag before giving
 * it to the host. After that, each active-document change retitles the graph. Callers can swap the
 * data provider or tell the graph to resync once a load finishes, and disposing the panel detaches
 * it from the hub.
 */
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.Common.CachedDataGraph;
using CalroVex.Common.CachedDataGraph.GraphDataProvider;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Ls1GraphPanel
{
    public class Ls1GraphPanel : Utils.DockCntrlBase
    {
        #region Data

        private ILs1GraphDataProvider _graphDataProvider;

        private System.Windows.Forms.Integration.ElementHost graphHost; 

        public Ls1Graph Ls1Graph { get; private set; }


        /// <summary>
        /// Kept so that Dispose can remove the handler that Subscribe attaches.
        /// </summary>
        private ILs1EventHub _eventHub;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion


        #region Constructors and Overrides

        public Ls1GraphPanel(ILs1GraphDataProvider graphDataProvider, ILs1EventHub eventHub, string title, bool isOnline) : base("ApexGraph")
		{
            _graphDataProvider = graphDataProvider;
            _eventHub = eventHub;
            
			this.ImageName = "atom";
			this.Title = "APEX Graph";
			this.DisposeOnToolWindowClosed = true;
			this.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.Document;
			
			// Must run before the graph is assigned below, because it creates graphHost and clears
			// its Child.
			InitializeComponent();

            Subscribe();

            Ls1Graph = new Ls1Graph(graphDataProvider, 0.0, 85.0);
            Ls1Graph.InRealTimeMode = isOnline;
            // The graph's own title comes from the caller, while the panel Title set above is
            // fixed.
            Ls1Graph.SetTitle(title);

            graphHost.Child = Ls1Graph;
		}

        public void SetGraphDataProvider(ILs1GraphDataProvider graphDataProvider)
        {
            _graphDataProvider = graphDataProvider;
            // Updates the field and the graph together so that both refer to the same provider.
            Ls1Graph.SetGraphDataProvider(graphDataProvider);
        }

        public void NotifyLs1DataLoadCompleted()
        {
            Ls1Graph.SyncToDataProvider();
        }

        private void Subscribe()
        {
            _eventHub.ActiveDocumentChanged += OnActiveDocumentChanged;
        }

        /// <summary>
        /// Only the Title element of the tuple is used; the Guid is ignored.
        /// </summary>
        void OnActiveDocumentChanged(object sender, (string Title, Guid) e)
        {
            Ls1Graph.SetTitle(e.Title);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the handler drops the hub's delegate reference to this panel, so later
                // document changes no longer reach a disposed graph.
                _eventHub.ActiveDocumentChanged -= OnActiveDocumentChanged;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            graphHost = new System.Windows.Forms.Integration.ElementHost();
			this.SuspendLayout();
			
            graphHost.Dock = System.Windows.Forms.DockStyle.Fill;
            graphHost.Location = new System.Drawing.Point(0, 0);
            graphHost.Name = "graphHost";
            graphHost.Size = new System.Drawing.Size(429, 387);
            graphHost.TabIndex = 0;
            graphHost.Text = "elementHost1";
            graphHost.Child = null;

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.graphHost);
            this.Name = "Ls1GraphPanel";
            this.Size = new System.Drawing.Size(429, 387);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
