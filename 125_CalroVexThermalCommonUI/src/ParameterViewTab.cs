using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.LightListView;
using CalroVex.Common.RenmeDor;
using CalroVex.Utils;
using CalroVex.ThermalCommonUI.Properties;

namespace CalroVex.ThermalCommonUI
{
    /// <summary>
    /// ParameterView Tab
    /// </summary>
    public class ParameterViewTab : DocTabBase, ISimpleRunTabParameters
    {
        private SearchableTreeLightListForm searchableTreeView;

        #region Public Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterViewTab"/> class.
        /// </summary>
        /// <param name="doc">IAppDoc which the tab it belongs to.</param>
        /// <param name="settings">IAppViewSettings used by the tab.</param>
        public ParameterViewTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            InitializeComponent();
            // Assign Images and Text
            this.Image = Resources.scalars16;
            this.Title = Resources.ParameterViewTab_ParameterViewTab_Parameters;
            // add the columns
            searchableTreeView.AddColumn(Resources.ParameterViewTab_ParameterViewTab_Description, 250, true, (int)ParameterInformation.Column.Description, LightListViewControl.StringComparer, LightListViewControl.StringFormat);
            // Column indexes come from ParameterInformation.Column so they line up with the
            // SetData slots filled when rows are added.
            searchableTreeView.AddColumn(Resources.ParameterViewTab_ParameterViewTab_Value, 150, true, (int)ParameterInformation.Column.Value, LightListViewControl.StringComparer, LightListViewControl.StringFormat);
            // Rows are filled lazily on the first time the tab becomes visible, not in the
            // constructor.
            this.VisibleChanged += new EventHandler(VerificationTab_VisibleChanged);

        }

        /// <summary>
        /// Handles the VisibleChanged event of the VerificationTab control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void VerificationTab_VisibleChanged(object? sender, EventArgs e)
        {
            // The HasRows check makes the fill run only once; later visibility changes leave the
            // list alone even if the results change.
            if (Visible && !searchableTreeView.HasRows)
            {
                IResults? results = Doc as IResults;
                if (results is not null && results.Results is not null)
                {
                    // get all of the parameters to put into the list
                    IParameterInformationList? parameterInformationList = ((IResultsFileEx)results.Results).GetListOfParameters(Doc, ParameterInformationExportMode.NormalExport, null);
                    if (parameterInformationList is not null)
                    {
                        foreach (ParameterInformation info in parameterInformationList)
                        {
                            // Each row item is sized to MaxColumnCount so every Column index used
                            // by SetData is in range.
                            LightListObjectArrayItem item = new LightListObjectArrayItem((int)ParameterInformation.Column.MaxColumnCount);
                            item.SetData((int)ParameterInformation.Column.Description, info.Name.Trim());
                            item.SetData((int)ParameterInformation.Column.Value, info.Value.Trim());
                            // Section headers are passed as tree parents so the list can group the
                            // parameters beneath them.
                            searchableTreeView.AddRowItem(item, info.IsSectionHeader);
                        }
                        if (searchableTreeView.HasRows)
                        {
                            // Skipped for an empty list, so a tab with no parameters is not asked
                            // to collapse rows it lacks.
                            searchableTreeView.MakeOnlyIconRowsVisible();
                        }
                    }
                }
            }

        }

        #endregion

        #region IDocTabBase Members

        public override bool CanPrint
        {
            get { return true; }
        }

        public override bool CanPageSetup
        {
            // Page setup is turned off even though printing is on; Print and PrintPreview go
            // straight to the list control.
            get { return false; }
        }

        /// <summary>
        /// Create the view settings.
        /// </summary>
        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new ParameterViewSettings();
        }

        /// <summary>
        /// Refresh the tab using the settings given; i.e. apply them to tab.
        /// </summary>
        public override void RefreshFromSettings()
        {
        }

        /// <summary>
        /// Prints the tab.
        /// </summary>
        public override void Print(bool showPrintDialog)
        {
            this.searchableTreeView.Print(showPrintDialog);
        }

        /// <summary>The previewprint.</summary>
        public override void PrintPreview()
        {
            this.searchableTreeView.PrintPreview();
        }

        #endregion

        #region ISimpleRunTabParameters Members

        /// <summary>
        /// Gets the visible parameters from the tab (i.e. whats on screen).
        /// </summary>
        /// <param name="exportModes">What to include in the primary report.</param>
        /// <returns>A <see cref="ParameterInformationList">List</see> of <see cref="ParameterInformation"/></returns>
        public IParameterInformationList GetVisibleParameters(ParameterInformationExportMode exportModes)
        {
            // Visible and all parameters return the same list, since the tab shows every parameter
            // and does no filtering of its own.
            return GetParameters(exportModes);
        }

        /// <summary>
        /// Gets all parameters from tab.
        /// </summary>
        /// <param name="exportModes">What to include in the primary report</param>
        /// <returns>A <see cref="ParameterInformationList">List</see> of  <see cref="ParameterInformation"/> </returns>
        public IParameterInformationList GetAllParameters(ParameterInformationExportMode exportModes)
        {
            return GetParameters(exportModes);
        }

        /// <summary>
        /// Get the parameter monitor.
        /// </summary>
        /// <returns>A parameter monitor.</returns>
        public IParametersChange? GetParameterMonitor()
        {
            if (Doc is IResults results && results.Results is not null)
            {
                // A new monitor is built on each call, wrapping the current scalar pool; null when
                // no results are loaded.
                return new ScalarPoolMonitor(((IHasScalars)results.Results).ScalarPool);
            }
            return null;
        }

        #endregion

        #endregion

        #region Private Members

        /// <summary>
        /// Gets the parameters for this instrument core.
        /// </summary>
        /// <param name="exportModes">The export modes.</param>
        /// <returns></returns>
        private IParameterInformationList GetParameters(ParameterInformationExportMode exportModes)
        {
            IResults? results = Doc as IResults;
            if (results is not null && results.Results is not null)
            {
                IResultsFileMain resultsFile = (IResultsFileMain)results.Results;
                return resultsFile.GetListOfParametersWithId(Doc, exportModes, null);
            }
            else
            {
                // With no results an empty list is still returned, carrying the requested modes,
                // so callers never get null.
                return new ParameterInformationList(exportModes);
            }
        }

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ParameterViewTab));
            this.searchableTreeView = new SearchableTreeLightListForm();
            this.SuspendLayout();
            resources.ApplyResources(this.searchableTreeView, "searchableTreeView");
            ((Control)this.searchableTreeView).Name = "searchableTreeView";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add((Control)this.searchableTreeView);
            this.Name = "ParameterViewTab";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
