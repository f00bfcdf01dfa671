/*
 * Shows the current document's result parameters as name/value rows in a searchable tree list, and
 * serves the same parameters to print and export callers. The list fills the first time the tab
 * becomes visible while it is still empty, so the work is deferred until the tab is actually
 * shown. Printing and print preview go to the list control. The parameter queries and the monitor
 * all read `Results` from the document cast to `IResults`. When there are no results, the queries
 * return an empty list and the monitor returns null.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    public class AresExperimentDetails : DocTabBase, ISimpleRunTabParameters
    {
        // Delegate for thread safe UI invoking
        private delegate void NoParametersDelegate();

        private SearchableTreeLightListForm searchableTreeView;

        /// <summary>
        /// `InitializeComponent` must run before the `AddColumn` calls, because it is what creates
        /// `searchableTreeView`.
        /// </summary>
        public AresExperimentDetails(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings) {
            InitializeComponent();

            Image = Properties.Resources.scalers16;
            Title = Properties.Resources.AresExperimentDetails_AresExperimentDetails_Parameters;

            // Two text columns, 250 and 150 pixels wide. Column 0 holds the parameter name and
            // column 1 its value, matching the `SetData` indices used when rows are added.
            searchableTreeView.AddColumn(Properties.Resources.TdbSave_Description, 250, true, (int)LightListViewControl.ColumnDescription.NameDescription, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near);
            searchableTreeView.AddColumn(Properties.Resources.TdbSave_Value, 150, true, (int)LightListViewControl.ColumnDescription.NameValue, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near);
            VisibleChanged += new EventHandler(VerificationTab_VisibleChanged);
        }

        void VerificationTab_VisibleChanged(object sender, EventArgs e) {
            // The `HasRows` test makes loading happen once. After rows exist, later visibility
            // changes leave them alone. If no rows were added, for example because the document
            // had no results, the next show tries again.
            if (Visible && !searchableTreeView.HasRows) {
                IResults ares = Doc as IResults;
                if (ares != null && ares.Results != null) {
                    // Uses `GetListOfParameters` with the fixed `Export` mode, not the `WithId`
                    // variant and the caller's mode that `GetParameters` uses. The displayed rows
                    // can therefore differ from what export receives.
                    IParameterInformationList resultParameters = ares.Results.GetListOfParameters(Doc, ParameterInformationExportMode.Export, null);
                    if (resultParameters != null) {
                        foreach (ParameterInformation p in resultParameters) {
                            LightListObjectArrayItem li = new LightListObjectArrayItem(2);
                            li.SetData(0, p.Name.Trim());
                            li.SetData(1, p.Value.Trim());
                            // Passing `IsSectionHeader` lets the list treat header entries
                            // differently from ordinary name/value rows.
                            searchableTreeView.AddRowItem(li, p.IsSectionHeader);
                        }
                        if (searchableTreeView.HasRows) {
                            searchableTreeView.MakeOnlyIconRowsVisible();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Return true if you can print, false if not
        /// </summary>
        public override bool CanPrint {
            get {
                return true;
            }
        }
        /// <summary>
        /// Return true if the doctab handles pagesetup, false if not
        /// </summary>
        public override bool CanPageSetup {
            get {
                return false;
            }
        }
        private void RefreshPageValues() {

        }

        public static IAppViewSettings CreateDefaultViewSettings() {
            return new AresExperimentDetailsViewSettings();
        }

        /// <summary>
        /// Refresh from the settings data in the DocView
        /// </summary>
        public override void RefreshFromSettings() {
        }

        void ShowOrHideSections() {
        }

        private void Instrument_RunStateChanged(object sender, RunStateEventArgs e) {
            // Run-state events can arrive off the UI thread. In that case `BeginInvoke` queues
            // `OnRunStateChanged` to run later on the thread that owns this control, without
            // blocking the caller.
            if (InvokeRequired) {
                BeginInvoke(new NoParametersDelegate(OnRunStateChanged));
            }
            else {
                OnRunStateChanged();
            }
        }

        private void OnRunStateChanged() {
        }

        private void VerificationTab_Load(object sender, EventArgs e) {
            if (!DesignMode) {
            }
        }

        /// <summary>
        /// Print
        /// </summary>
        public override void Print(bool showPrintDialog) {
            searchableTreeView.Print(showPrintDialog);
        }

        /// <summary>
        /// Preview Print Call
        /// This tab uses the lightlistview to print and preview itself.
        /// </summary>
        public override void PrintPreview() {
            searchableTreeView.PrintPreview();
        }
        /// <summary>
        /// ISimpleRunTabParameters - used by simple tabs only, and by Simple Temperature Ramp for Print and Export
        /// </summary>
        /// <see cref="ISimpleRunTabParameters" />
        public IParameterInformationList GetVisibleParameters(ParameterInformationExportMode exportModes) {
            // Visible and all parameters are the same set here, because both come from
            // `GetParameters` with the caller's modes.
            return GetParameters(exportModes);
        }

        /// <summary>
        /// Return the DocView's list of all parameters, 
        /// including ones not directly visible in this DocTab 
        /// (for listing in export and print)
        /// </summary>
        public IParameterInformationList GetAllParameters(ParameterInformationExportMode exportModes) {
            return GetParameters(exportModes);
        }

        /// <summary>
        /// Get parameter monitor
        /// </summary>
        public IParametersChange GetParameterMonitor() {
            IResults ares = Doc as IResults;
            if (ares != null && ares.Results != null) {
                // Returns a monitor over the results' scalar pool, or null when the document is
                // not `IResults` or has no results.
                return new ScalarPoolMonitor(ares.Results.ScalarPool);
            }
            else return null;
        }

        private IParameterInformationList GetParameters(ParameterInformationExportMode exportModes) {
            IResults ares = Doc as IResults;
            if (ares != null && ares.Results != null) {
                return ares.Results.GetListOfParametersWithId(Doc, exportModes, null);
            }
            else return new ParameterInformationList(exportModes);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresExperimentDetails));
            this.searchableTreeView = new CalroVex.Common.LightListView.SearchableTreeLightListForm();
            this.SuspendLayout();
            resources.ApplyResources(this.searchableTreeView, "searchableTreeView");
            ((System.Windows.Forms.Control)this.searchableTreeView).Name = "searchableTreeView";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.searchableTreeView);
            this.Name = "AresExperimentDetails";
            this.Load += new System.EventHandler(this.VerificationTab_Load);
            this.ResumeLayout(false);
        }
    }
}
