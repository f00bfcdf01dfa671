using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.LightListView;
using CalroVex.Utils;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using Resources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.GeneralUI;
using IResultsDoc = CalroVex.CommonComponents.ResultsHandler.IResultsDoc;

namespace CalroVex.InstrumentARUI.Tabs
{
    /// <summary>
    /// Displays a View of the instrument parameters.
    /// </summary>
    public class ArExperimentDetailsTab : DocTabBase, ISimpleRunTabParameters
    {
        /// <summary>
        /// Column ids of the parameter list, in display order.
        /// </summary>
        private enum ColumnName
        {
            Description,
            Value
        }

        /// <summary>
        /// Constructs and initializes the dialog box.
        /// </summary>
        /// <param name="doc">The main document object for this results document.</param>
        /// <param name="settings">The settings that tell us how to draw the Tab.</param>
        public ArExperimentDetailsTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            // Must run first: the tree view used by the following lines is created here.
            InitializeComponent();

            Image = Resources.scalers16;
            Title = Resources.ParametersTabName;
            // The column ids passed here are the slots that OnVisibleChanged fills, so the two
            // must stay in step.
            searchableTreeView.AddColumn(Resources.DescriptionColumn, 250, true, (int)ColumnName.Description, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near);
            searchableTreeView.AddColumn(Resources.ValueColumn, 150, true, (int)ColumnName.Value, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near);

            // Filling is deferred to the first time the tab is shown rather than done at
            // construction.
            VisibleChanged += OnVisibleChanged;
        }

        
        /// <summary>
        /// This tab can print.
        /// </summary>
        public override bool CanPrint
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// This tab does not use page setup.
        /// </summary>
        public override bool CanPageSetup
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// static method to create a new AppViewSettings object containing the default settings for this viewer type.
        /// </summary>
        /// <returns>a new view settings object.</returns>
        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new ArExperimentDetailsViewSettings();
        }

        /// <summary>
        /// This tab does not use the settings, so do nothing.
        /// </summary>
        public override void RefreshFromSettings()
        {
        }

        /// <summary>
        /// Prints this control as it is sized on the screen.
        /// </summary>
        /// <param name="showPrintDialog">If true, will precede print with a print dialog.</param>
        public override void Print(bool showPrintDialog)
        {
            searchableTreeView.Print(showPrintDialog);
        }

        /// <summary>
        /// Shows a print preview using the printer settings.
        /// </summary>
        public override void PrintPreview()
        {
            searchableTreeView.PrintPreview();
        }

        /// <summary>
        /// Fills the parameter list the first time the tab becomes visible.
        /// </summary>
        /// <param name="sender">sender of the event, ignored.</param>
        /// <param name="e">event arguments, ignored.</param>
        private void OnVisibleChanged(object sender, EventArgs e)
        {
            // HasRows makes this a one-time fill; a tab that found no parameters tries again on
            // each later show.
            if (Visible && !searchableTreeView.HasRows)
            {
                IResults theResults = Doc as IResults;
                // A document that is not IResults, or has no results yet, leaves the list empty.
                if (theResults != null && theResults.Results != null)
                {
                    IParameterInformationList parameterInformation =
                        theResults.Results.GetListOfParameters( Doc, ParameterInformationExportMode.VisibleInTabOnly, null);
                    if (parameterInformation != null)
                    {
                        foreach(ParameterInformation info in parameterInformation)
                        {
                            // Two slots, one per column added in the constructor.
                            LightListObjectArrayItem newItem = new LightListObjectArrayItem(2);
                            newItem.SetData((int)ColumnName.Description, info.Name);
                            newItem.SetData((int)ColumnName.Value, info.Value);
                            // Section headers are added as header rows so the tree can group the
                            // parameters under them.
                            searchableTreeView.AddRowItem(newItem, info.IsSectionHeader);
                        }
                        if (searchableTreeView.HasRows)
                        {
                            // Only called when something was added.
                            searchableTreeView.MakeOnlyIconRowsVisible();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Gets a list of the visible parameters.
        /// </summary>
        /// <returns>
        /// A list of parameters.
        /// </returns>
        public IParameterInformationList GetVisibleParameters(ParameterInformationExportMode exportModes)
        {
            // Visible and all parameters share one query; which parameters come back depends only
            // on exportModes.
            return GetParameters(exportModes);
        }

        /// <summary>
        /// Gets a list of all the parameters in the document.
        /// </summary>
        /// <returns>
        /// A list of parameters.
        /// </returns>
        public IParameterInformationList GetAllParameters(ParameterInformationExportMode exportModes)
        {
            return GetParameters(exportModes);
        }

        /// <summary>
        /// Used for getting a monitor, that can do monitoring of all the interesting parameters.
        /// </summary>
        /// <returns>a monitor.</returns>
        public IParametersChange GetParameterMonitor()
        {
            // Returns null when the document has no results, so callers must check before
            // monitoring.
            IResults theResults = Doc as IResults;
            if (theResults != null && theResults.Results != null)
            {
                return new ScalarPoolMonitor(theResults.Results.ScalarPool);
            }
            return null;
        }

        /// <summary>
        /// Gets a list of all the parameters in the document.
        /// </summary>
        /// <returns>
        /// A list of parameters.
        /// </returns>
        private IParameterInformationList GetParameters(ParameterInformationExportMode exportModes)
        {
            IResults theResults = Doc as IResults;
            if (theResults != null && theResults.Results != null)
            {
                // Unlike the tab fill, this variant carries parameter ids and uses the caller's
                // export mode.
                return theResults.Results.GetListOfParametersWithId(Doc, exportModes, null);
            }
            // An empty list in the requested mode is returned instead of null when there are no
            // results.
            return new ParameterInformationList(exportModes);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        /// 
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ArExperimentDetailsTab));
            this.searchableTreeView = new CalroVex.Common.LightListView.SearchableTreeLightListForm();
            this.SuspendLayout();

            resources.ApplyResources(this.searchableTreeView, "searchableTreeView");
            this.searchableTreeView.Name = "searchableTreeView";
            this.searchableTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchableTreeView.Location = new System.Drawing.Point(0, 0);
            this.searchableTreeView.Size = new System.Drawing.Size(400, 400);

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.searchableTreeView);
            this.Name = "ArExperimentDetailsTab";
            
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Created in InitializeComponent; all printing and row handling goes through this control.
        /// </summary>
        private SearchableTreeLightListForm searchableTreeView;
    }
}
