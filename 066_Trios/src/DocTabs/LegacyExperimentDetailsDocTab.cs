using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.General;
using CalroVex.Common.LightListView;

namespace Trios.DocTabs
{
    /// <summary>
    /// View for displaying details of legacy experiments
    /// </summary>
    public class LegacyExperimentDetailsDocTab : DocTabBase, ISimpleRunTabParameters
    {
        /// <summary>
        /// Rows are filled lazily on the first time the tab becomes visible; see
        /// Tab_VisibleChanged.
        /// </summary>
        SearchableTreeLightListForm searchableTreeView;

        /// <summary>
        /// Initializes a new instance of the <see cref="LegacyExperimentDetailsDocTab"/> class.
        /// </summary>
        /// <param name="doc">Document.</param>
        /// <param name="settings">The view owns the settings.</param>
        public LegacyExperimentDetailsDocTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings)
        {
            InitializeComponent();

            // Setup the visual basics
            Image = Properties.Resources.experiment16;
            Title = Properties.Resources.ExperimentPanelTitle;
            searchableTreeView.AddColumn(Properties.Resources.Name, 250, true, 0,
                LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near);
            searchableTreeView.AddColumn(Properties.Resources.Value, 150, true, 1,
                LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near);

            // Handle the fact this is a DocTab
            VisibleChanged += new EventHandler(Tab_VisibleChanged);
        }

        /// <summary>
        /// Handles the VisibleChanged event of the Tab control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void Tab_VisibleChanged(object sender, EventArgs e)
        {
            // Fills only while the list has no rows, so showing the tab again does not add
            // duplicate rows. A document with no parameters stays empty and is queried again on
            // each show.
            if (Visible == true && searchableTreeView.HasRows == false)
            {
                IResults results = Doc as IResults;
                if (results != null && results.Results != null)
                {
                    // Get the experiment summary from the results so we can display it on this tab
                    IParameterInformationList list = results.Results.GetListOfParameters(Doc, CalroVex.Common.RenmeDor.ParameterInformationExportMode.Legacy, null);

                    if (list != null)
                    {
                        foreach (ParameterInformation param in list)
                        {
                            CalroVex.Common.LightListView.LightListObjectArrayItem item = new CalroVex.Common.LightListView.LightListObjectArrayItem(2);
                            // Name and Value are dereferenced without a null check, so each
                            // parameter must carry both.
                            item.SetData(0, param.Name.Trim());
                            item.SetData(1, param.Value.Trim());

                            // Section headers are added as header rows of the tree.
                            searchableTreeView.AddRowItem(item, param.IsSectionHeader);
                        }

                        if (searchableTreeView.HasRows == true)
                        {
                            // Runs after all rows are added, and only when there are rows to
                            // collapse.
                            searchableTreeView.MakeOnlyIconRowsVisible();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// <para>Inidcates printing is available for this view.</para>
        /// </summary>
        ///
        public override bool CanPrint
        {
            get { return true; }
        }

        /// <summary>
        /// <para>No page setup support for the Details view</para>
        /// </summary>
        ///
        public override bool CanPageSetup
        {
            get { return false; }
        }

        /// <summary>
        /// Create the default view settings for this view
        /// </summary>
        /// <returns>IAppViewSettings.</returns>
        ///
        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new LegacyExperimentDetailsViewSettings();
        }

        /// <summary>
        /// Print the report view
        /// </summary>
        /// <param name="showPrintDialog">if set to <c>true</c> [show print dialog].</param>
        ///
        public override void Print(bool showPrintDialog)
        {
            searchableTreeView.Print(showPrintDialog);
        }

        /// <summary>
        /// Print preview the tab
        /// </summary>
        ///
        public override void PrintPreview()
        {
            searchableTreeView.PrintPreview();
        }

        /// <summary>
        /// Gets the visible parameters that are displayed in this view
        /// </summary>
        /// <param name="exportModes">Parameter export modes for the parameters to return</param>
        /// <returns>IParameterInformationCollection.</returns>
        public IParameterInformationList GetVisibleParameters(ParameterInformationExportMode exportModes)
        {
            return GetParameters(exportModes);
        }

        /// <summary>
        /// Returns a collection of all visible and hidden parameters provided by this tab
        /// </summary>
        /// <param name="exportModes">Parameter export modes for the parameters to return</param>
        /// <returns>IParameterInformationCollection.</returns>
        public IParameterInformationList GetAllParameters(ParameterInformationExportMode exportModes)
        {
            return GetParameters(exportModes);
        }

        /// <summary>
        /// General parameter mechanism.  Allows implementers to create a mechanism to monitor when parameters change.
        /// </summary>
        /// <returns>Something that can watch for changes to the parameters.</returns>
        public IParametersChange GetParameterMonitor()
        {
            IResults resultsDoc = Doc as IResults;
            if (resultsDoc != null && (resultsDoc.Results != null))
            {
                return new ScalarPoolMonitor(resultsDoc.Results.ScalarPool);
            }
            else return null;
        }


        #region Other Code

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <param name="exportModes">The parameter export modes for the parameters to return</param>
        /// <returns>IParameterInformationCollection.</returns>
        private IParameterInformationList GetParameters(ParameterInformationExportMode exportModes)
        {
            IResults resultsDoc = Doc as IResults;
            if (resultsDoc != null && resultsDoc.Results != null)
            {
                // This list carries ids, unlike the legacy-mode list used for display.
                return resultsDoc.Results.GetListOfParametersWithId(Doc, exportModes, null);
            }
            else return new ParameterInformationList(exportModes);
        }

        /// <summary>
        /// Disposes the main.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        void DisposeMain(bool disposing)
        {
            if (disposing == true)
            {
                // Clear the handler
                VisibleChanged -= new EventHandler(Tab_VisibleChanged);
            }
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">The disposing.</param>
        protected override void Dispose(bool disposing)
        {
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LegacyExperimentDetailsDocTab));
            this.searchableTreeView = new SearchableTreeLightListForm();
            this.SuspendLayout();
            //
            // searchableTreeView
            //
            resources.ApplyResources(this.searchableTreeView, "searchableTreeView");
            ((Control)this.searchableTreeView).Name = "searchableTreeView";
            //
            // LegacyExperimentDetailsDocTab
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.searchableTreeView);
            this.Name = "AresExperimentDetails";
            this.ResumeLayout(false);
        }


        #endregion End Other Region

    }//class LegacyExperimentDetailsDocTab
}//namespace Trios.DocTabs
