/*
 * Runs an analysis across the graph's zones, reports the variables shown on analysed axes, loads
 * saved settings files, relays bitmap-change events and builds the tab's layout. The layout is a
 * graph panel with six drop zones for axes X1, X2 and Y1 to Y4. For an analysis, each zone id in
 * GraphDataSettings is looked up in the host document's results, checked against the models
 * available for it, made the SelectedZoneId, and then analysed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using Trios.Analysis.TTS;
using Trios.Graph;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using GraphPanel = Trios.Graph.GraphPanel;

namespace Trios.DocTabs
{
	/// <summary>
	/// The graph tab is the one which handles any graphs.
	/// </summary>
	public partial class GraphTab : ResultsTabBase, IViewPreferences, IPropertiesView, IHasPointData, IGraphAxisDefaults, IAnalyseableView, IAppView, ICmdConsumer, IEditableView, IPrintableView, ISelectableView, IHasTTSView, IImageExportSupport, IViewSelectionText, ICmdConsumerExtended, IViewInitialized, IAnalyseVariables, IGraphTabHelper, IGraphCommandAllowedHandler
    {
        #region cached data

        /// <summary>
        /// Static, so one menu set is shared by every GraphTab instance.
        /// </summary>
        private static readonly GraphTabMenus ContextMenus = new GraphTabMenus();

        #endregion // cached data
        
        #region private members

        /// <summary>
        /// Static, so one map is shared by every GraphTab instance.
        /// </summary>
        private static readonly Dictionary<int, Guid> DefaultModelId = new Dictionary<int, Guid>();

        /// <summary>
        /// Static, so every GraphTab starts from the same value, 1.0, and a change made by one
        /// instance is seen by all of them.
        /// </summary>
        private static double _sensitivityWindowWidth = 1.0;

        #endregion

        /// <summary>
        /// Executes the analysis specified by modelGuid on the applicable zones in this tab.
        /// </summary>
        public void ExecuteAnalysisOnApplicableZones(Guid modelId)
        {
            // Created once before the loop and reused for the start check on each zone.
            AnalysisModel model = AnalysisManager.Instance.Create(modelId);

            var graphDataSettingsZoneIds = GraphDataSettings.ZoneIds;
            List<string> pythonScriptNames = null;

            foreach (var zoneId in graphDataSettingsZoneIds)
            {
                // Zone ids that the results no longer hold are skipped.
                var zone = _hostDocument.Results.GetZone(zoneId);
                if (zone == null)
                    continue;

                // Available models depend on this zone's instrument range, instrument type,
                // procedure type and ramp type. So the model runs only on zones where it appears
                // in this list.
                var comboboxAnalysisModel = AnalysisManager.Instance.AvailableModels((int)zone.File.InstrumentRange, 
                                                                                           (int)zone.File.InstrumentType, 
                                                                                           (int)zone.ProcedureType, zone.RampType, true, true, true, false, out pythonScriptNames);
                if (comboboxAnalysisModel.Contains(modelId))
                {
                    // this is sort of working around the fact that all code has SelectedZoneId to work, while
                    // this v was not written with this in mind.
                    SelectedZoneId = zoneId;

                    // Specify zone id
                    if (GetCanStartAnalysis(model, false))
                    {
                        // Force UI thread operation since we do a Read/Write operation in this tab
                        UseUIThreadForNextAnalysis = true;
                        // Must come after SelectedZoneId is set above, since the analysis runs on
                        // the selected zone. Each matching zone starts its own run.
                        ExecuteAnalysis(modelId);
                    }
                }
            }
        }

        private static IAnalyseableViewAxis[] CastAxesForAnalysis(IAxis[] axes)
        {
            // Each cast throws InvalidCastException if any axis does not implement
            // IAnalyseableViewAxis.
            return Array.ConvertAll(axes, axis => (IAnalyseableViewAxis)axis);
        }

        /// <summary>
        /// Gets the variables currently displayed by the axes associated with the given <see cref="AnalysisModel"/>.
        /// </summary>
        public List<IVariableDisplay> GetDisplayedVariables(AnalysisModel model)
        {
            // The scale output is not used; only the X and Y axes choose the variables.
            GetAnalysedAxes(model, out var xAxis, out var yAxis, out var scale);
            return GetDisplayedVariables(xAxis, yAxis);
        }

        /// <summary>
        /// Loads into this GraphTab the specified file.
        /// </summary>
        public void LoadGraphVariables(string filename)
        {
            _viewSettingsHandler.LoadDataProcedureSettings(filename, false, Results);
        }

        public void LoadGraphSettings(string filename)
        {
            _viewSettingsHandler.LoadPresentationSettings(filename, false);
        }
        public Bitmap GetBitmapReference()
        {
            return Graph.ControlBitmap;
        }

        private void OnGraphControlBitmapChanged(object sender, EventArgs e)
        {
            // Passes on the graph control's own sender; with no subscribers, nothing happens.
            BitmapChanged?.Invoke(sender, e);
        }

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // Runs the tab's own cleanup before the container's components and the base control
            // are disposed.
            DisposeMain(disposing);
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphTab));
			graphPanel = new GraphPanel(components);
			graphVariableSelectionAxisY2 = new GraphVariableSelectionDropZone();
			graphVariableSelectionAxisY4 = new GraphVariableSelectionDropZone();
			graphVariableSelectionAxisY3 = new GraphVariableSelectionDropZone();
			graphVariableSelectionAxisY1 = new GraphVariableSelectionDropZone();
			graphVariableSelectionAxisX1 = new GraphVariableSelectionDropZone();
			graphVariableSelectionAxisX2 = new GraphVariableSelectionDropZone();
			SuspendLayout();
			// 
			// graphPanel
			// 
			graphPanel.AllowResumeRedraw = false;
			graphPanel.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(graphPanel, "graphPanel");
			graphPanel.GraphTitle = null;
			graphPanel.Name = "graphPanel";
			graphPanel.Results = null;
			graphPanel.ResultsDoc = null;
			graphPanel.SettingActiveView = false;
			graphPanel.ZonesLoaded = false;
			// 
			// graphVariableSelectionAxisY2
			// 
			graphVariableSelectionAxisY2.AllowDrop = true;
			graphVariableSelectionAxisY2.Angle = 270;
			graphVariableSelectionAxisY2.BackColor = System.Drawing.Color.AliceBlue;
			graphVariableSelectionAxisY2.BackgroundFontSize = 20;
			resources.ApplyResources(graphVariableSelectionAxisY2, "graphVariableSelectionAxisY2");
			graphVariableSelectionAxisY2.ForeColor = System.Drawing.SystemColors.GrayText;
			graphVariableSelectionAxisY2.Name = "graphVariableSelectionAxisY2";
			graphVariableSelectionAxisY2.Selected = false;
			graphVariableSelectionAxisY2.SingleVariableMode = false;
			graphVariableSelectionAxisY2.Tag = "Y2";
			// 
			// graphVariableSelectionAxisY4
			// 
			graphVariableSelectionAxisY4.AllowDrop = true;
			graphVariableSelectionAxisY4.Angle = 270;
			graphVariableSelectionAxisY4.BackColor = System.Drawing.Color.AliceBlue;
			graphVariableSelectionAxisY4.BackgroundFontSize = 20;
			resources.ApplyResources(graphVariableSelectionAxisY4, "graphVariableSelectionAxisY4");
			graphVariableSelectionAxisY4.ForeColor = System.Drawing.SystemColors.GrayText;
			graphVariableSelectionAxisY4.Name = "graphVariableSelectionAxisY4";
			graphVariableSelectionAxisY4.Selected = false;
			graphVariableSelectionAxisY4.SingleVariableMode = false;
			graphVariableSelectionAxisY4.Tag = "Y4";
			// 
			// graphVariableSelectionAxisY3
			// 
			graphVariableSelectionAxisY3.AllowDrop = true;
			graphVariableSelectionAxisY3.Angle = 90;
			graphVariableSelectionAxisY3.BackColor = System.Drawing.Color.AliceBlue;
			graphVariableSelectionAxisY3.BackgroundFontSize = 20;
			resources.ApplyResources(graphVariableSelectionAxisY3, "graphVariableSelectionAxisY3");
			graphVariableSelectionAxisY3.ForeColor = System.Drawing.SystemColors.GrayText;
			graphVariableSelectionAxisY3.Name = "graphVariableSelectionAxisY3";
			graphVariableSelectionAxisY3.Selected = false;
			graphVariableSelectionAxisY3.SingleVariableMode = false;
			graphVariableSelectionAxisY3.Tag = "Y3";
			// 
			// graphVariableSelectionAxisY1
			// 
			graphVariableSelectionAxisY1.AllowDrop = true;
			graphVariableSelectionAxisY1.Angle = 90;
			graphVariableSelectionAxisY1.BackColor = System.Drawing.Color.AliceBlue;
			graphVariableSelectionAxisY1.BackgroundFontSize = 20;
			resources.ApplyResources(graphVariableSelectionAxisY1, "graphVariableSelectionAxisY1");
			graphVariableSelectionAxisY1.ForeColor = System.Drawing.SystemColors.GrayText;
			graphVariableSelectionAxisY1.Name = "graphVariableSelectionAxisY1";
			graphVariableSelectionAxisY1.Selected = false;
			graphVariableSelectionAxisY1.SingleVariableMode = false;
			graphVariableSelectionAxisY1.Tag = "Y1";
			// 
			// graphVariableSelectionAxisX1
			// 
			graphVariableSelectionAxisX1.AllowDrop = true;
			graphVariableSelectionAxisX1.Angle = 0;
			graphVariableSelectionAxisX1.BackColor = System.Drawing.Color.AliceBlue;
			graphVariableSelectionAxisX1.BackgroundFontSize = 20;
			resources.ApplyResources(graphVariableSelectionAxisX1, "graphVariableSelectionAxisX1");
			graphVariableSelectionAxisX1.ForeColor = System.Drawing.SystemColors.GrayText;
			graphVariableSelectionAxisX1.Name = "graphVariableSelectionAxisX1";
			graphVariableSelectionAxisX1.Selected = false;
			graphVariableSelectionAxisX1.SingleVariableMode = true;
			graphVariableSelectionAxisX1.Tag = "X1";
			// 
			// graphVariableSelectionAxisX2
			// 
			graphVariableSelectionAxisX2.AllowDrop = true;
			graphVariableSelectionAxisX2.Angle = 0;
			graphVariableSelectionAxisX2.BackColor = System.Drawing.Color.AliceBlue;
			graphVariableSelectionAxisX2.BackgroundFontSize = 25;
			resources.ApplyResources(graphVariableSelectionAxisX2, "graphVariableSelectionAxisX2");
			graphVariableSelectionAxisX2.ForeColor = System.Drawing.SystemColors.GrayText;
			graphVariableSelectionAxisX2.Name = "graphVariableSelectionAxisX2";
			graphVariableSelectionAxisX2.Selected = false;
			graphVariableSelectionAxisX2.SingleVariableMode = false;
			// 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(graphPanel);
			Controls.Add(graphVariableSelectionAxisX1);
			Controls.Add(graphVariableSelectionAxisX2);
			Controls.Add(graphVariableSelectionAxisY1);
			Controls.Add(graphVariableSelectionAxisY3);
			Controls.Add(graphVariableSelectionAxisY2);
			Controls.Add(graphVariableSelectionAxisY4);
			Name = DefaultContextMenuName;
			ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Private delegate types, so only GraphTab can use these signatures.
		/// </summary>
		private delegate void VariablesChangedDelegate(MultipleEventArgs e);
		private delegate void CursorListChangedDelegate(object sender, EventArgs e);
		private delegate void ZoneChangedDelegate(bool flagDocumentDirty, bool forceUpdate);
		private delegate void ChangedDelegate(EventArgs e);
		private delegate void ModelFinishedDelegate(ModelFinishedEventArgs e);
	}
}
