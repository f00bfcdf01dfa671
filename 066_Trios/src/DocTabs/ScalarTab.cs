/*
 * Shows one scalar pool of a results document, either its file scalars or its options, in a scalar
 * list view inside a document tab. Printing and menu commands are routed to that view. The
 * constructor picks the pool from the ScalarsDataSettings in the view settings and subscribes to
 * the document's change events, and Dispose removes that subscription. Menu tweaks and commands go
 * to the list view first and fall back to the base tab only when the view reports them unhandled.
 * The exception is the spreadsheet chunk items, which this tab hides itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.Common.LightListView;
using CalroVex.Common.PdfPrinting;
using CalroVex.CommonComponents.FormHelper.ScalarView;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using Trios.ScalarView;

namespace Trios.DocTabs
{
    /// <summary>
    /// DocTab that handles the display of the file scalars or the options of a results doc
    /// </summary>
    public class ScalarTab : DocTabBase
    {
        #region Static functions for creating view settings
        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new ScalarsViewSettings();
        }

        public static IAppViewSettings CreateViewSettings(ResultsScalarPoolType scalarPoolType)
        {
            return new ScalarsViewSettings(scalarPoolType);
        }
        #endregion

        #region Data members
        /// <summary>
        /// Null when the tab's document is not a ResultsDoc. In that case no event is hooked and no
        /// pool is assigned.
        /// </summary>
        private readonly ResultsDoc _resultsDoc = null;
        private IContainer components = null;

        private ResultsScalarListView _scalarListView1;

        #endregion

        #region ctor (shouldn't be publicly calling this one
        /// <summary>
        /// Gets called by madclass when it finds the method it needs.  Compiled with information found
        /// in DocTabBase
        /// </summary>
        /// <param name="document">Document backing this view</param>
        /// <param name="settings">Settings used to determine what to display on this view</param>
        public ScalarTab(IAppDoc document, IAppViewSettings settings)
            : base(document, settings)
        {
            // Must run first, because it creates the list view that the rest of the constructor
            // configures.
            InitializeComponent();

            Image = Trios.Properties.Resources.scalar16;

            // Need to hook this event to know about changes in results doc property or test state.
            _resultsDoc = document as ResultsDoc;
            if (_resultsDoc != null)
            {
                // The subscription keeps this tab reachable from the document until Dispose
                // removes it.
                _resultsDoc.Events.OnChanged += resultsDoc_Changed;
                _scalarListView1.Preferences = _resultsDoc.VariablePreferences;
            }

            // Preferences are assigned before InitializeControl, so the control starts with the
            // document's variable preferences.
            _scalarListView1.InitializeControl();                
            
            ScalarsDataSettings scalarSettings = settings.DataSettings as ScalarsDataSettings;
            // The view gets no Scalars in three cases: there is no ScalarsDataSettings, there is
            // no results doc, or the pool type is anything other than FileScalars or Options.
            // Title and tooltip then keep whatever the base set.
            if (scalarSettings != null && _resultsDoc != null)
            {
                switch (scalarSettings.ScalarPoolType)
                {
                    case ResultsScalarPoolType.FileScalars:
                        // Only the file-scalar case sets DisplayCategories here; the options case
                        // keeps the designer value.
                        _scalarListView1.DisplayCategories = true;
                        _scalarListView1.Scalars = _resultsDoc.Results.ScalarPool;
                        Title = Trios.Properties.Resources.FileScalarsTitle;
                        ToolTipText = Trios.Properties.Resources.FileScalarsToolTip;
                        break;

                    case ResultsScalarPoolType.Options:
                        _scalarListView1.Scalars = _resultsDoc.Options.ScalarPool;
                        Title = Trios.Properties.Resources.FileOptionsTitle;
                        ToolTipText = Trios.Properties.Resources.FileOptionsToolTip;
                        break;
                }
            }

            // These settings override designer values (StretchLast and SupportUndoAndLog both
            // start false there). They are applied after the pool is chosen, and Update refreshes
            // the view with them.
            _scalarListView1.UpdateRowColoring(true);
            _scalarListView1.StretchLast = true;
            _scalarListView1.Update();                       
            _scalarListView1.SupportUndoAndLog = true;
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// The Results Doc has sent a change to us
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void resultsDoc_Changed(object sender, MultipleEventArgs e)
        {
            // MultipleEventArgs carries a batch of events indexed 0 to Count - 1. Each one is
            // tested for ScalarChangedEventArgs, and a match leads to no action.
            for (int i = 0; i < e.Count; i++)
            {
                ScalarChangedEventArgs sa = e[i] as ScalarChangedEventArgs;
                if (sa != null)
                {
                    // At this point, we really only care about changes to the scalar pool; however, there will be none here
                }
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_resultsDoc != null)
                {
                    // Unsubscribing drops the document's reference to this tab through the
                    // handler.
                    _resultsDoc.Events.OnChanged -= resultsDoc_Changed;
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region IPrint Members

        public override bool IsModalFormShown
        {
            get
            {
                return _scalarListView1.IsModalFormShown;
            }
        }

        public override void Print(bool showPrintDialog)
        {
            _scalarListView1.Print(showPrintDialog);
        }

        public override void PrintPreview()
        {
            _scalarListView1.PrintPreview();
        }

        public override void PageSetup()
        {
            _scalarListView1.PrintPageSetup();
        }

        public override bool CanPrint
        {
            get
            {
                // Printing is always offered, since Print, PrintPreview and PageSetup all pass
                // straight to the list view.
                return true;
            }
        }
        #endregion

        #region ITweakMenu and ICmdMenu Members
        public override Boolean TweakMenuItem(MenuItemWrapper mi)
        {
            bool functionProcessed = true;
            switch (mi.MenuCmd)
            {
                // These spreadsheet menu chunks are hidden and counted as handled, so neither the
                // list view nor the base tab sees them.
                case "SpreadsheetVariablesChunk":
                case "SpreadsheetViewsChunk":
                case "SpreadsheetMarkersChunk":
                case "SpreadsheetHideChunk":
                case "SpreadsheetColumnPropertiesChunk":
                case "SpreadsheetPresentationChunk":
                    mi.Visible = false;
                    break;

                default:
                    // Any other item goes to the list view first. A false result sends the item on
                    // to the base tab below.
                    functionProcessed = _scalarListView1.TweakMenuItem(mi);
                    break;
            }
            
            if (functionProcessed == false)
            {
                functionProcessed = base.TweakMenuItem(mi);   
            }

            return functionProcessed;
        }

        public override bool HandleCmd(MenuItemWrapper mi)
        {
            // Commands follow the same order: the list view first, then the base tab if the view
            // does not handle them.
            bool functionProcessed = _scalarListView1.HandleCmd(mi);
            if (functionProcessed == false)
            {
                functionProcessed = base.HandleCmd(mi);
            }
            return functionProcessed;
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer setup. The constructor later replaces Preferences, StretchLast and
        /// SupportUndoAndLog, and the scalar pool is assigned only there.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScalarTab));
            this._scalarListView1 = new CalroVex.CommonComponents.FormHelper.ScalarView.ResultsScalarListView();
            this.SuspendLayout();
            // 
            // _scalarListView1
            // 
            this._scalarListView1.AllowEditingValueColumn = true;
            this._scalarListView1.AllowUserScalars = false;
            resources.ApplyResources(this._scalarListView1, "_scalarListView1");
            this._scalarListView1.AlternateDataColor = true;
            this._scalarListView1.CellSelected = new System.Drawing.Point(-1, -1);
            this._scalarListView1.ColumnsRearrangable = false;
            this._scalarListView1.ColumnsSizable = true;
            this._scalarListView1.ColumnSorted = 0;
            this._scalarListView1.ColumnsSortable = true;
            this._scalarListView1.ColumnWidths = null;
            this._scalarListView1.CustomDrawFilter = null;
            this._scalarListView1.DisableMouseSelection = false;
            this._scalarListView1.DisableSort = true;
            this._scalarListView1.DisplayCategories = true;
            this._scalarListView1.DisplayVariableGuidAndName = false;
            this._scalarListView1.FrozenView = null;
            this._scalarListView1.HexOverride = false;
            this._scalarListView1.HideSelection = false;
            this._scalarListView1.HotTracking = false;
            this._scalarListView1.LightData = ((System.Collections.ArrayList)(resources.GetObject("_scalarListView1.LightData")));
            this._scalarListView1.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("_scalarListView1.LightHeaders")));
            this._scalarListView1.Limits = null;
            this._scalarListView1.LockPaintingToImage = false;
            this._scalarListView1.MasterTitle = false;
            this._scalarListView1.Name = "_scalarListView1";
            this._scalarListView1.Preferences = null;
            this._scalarListView1.RefillWhenVisibilityChanges = true;
            this._scalarListView1.ShowIcons = true;
            this._scalarListView1.StretchLast = false;
            this._scalarListView1.SupportUndoAndLog = false;
            this._scalarListView1.Title = "";
            this._scalarListView1.UseTreeExpanders = true;
            this._scalarListView1.VariablesHandler = null;
            // 
            // ScalarTab
            // 
            this.Controls.Add(this._scalarListView1);
            this.Name = "ScalarTab";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
