/*
 * Builds a dockable real-time document panel for an instrument and decides which sub-panes it
 * shows and stores. The instrument constructor marks every scalar in the last-point and
 * current-point buckets visible. It then reports the panel as displayed to the real-time
 * parameters, and its Disposed handler reports the panel as closed. GetPanes builds every pane the
 * instrument can offer, with some added only for supported capabilities. GetVisiblePanes picks one
 * of three persisted pane layouts from the instrument activity and run state, and SetVisiblePanes
 * and SetActivePane edit and store whichever layout is current at the moment of the call.
 */
namespace CalroVex.InstrumentARUI.ControlPanels
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.RheologyGeneralUI;
    using CalroVex.Rheology.AR.InstrumentARUI.Properties;
    using CalroVex.Utils;

    /// <summary>
    /// Real time panel for the instrument.
    /// </summary>
	public class ArRealTimePanel : DockCntrlBase
	{
        /// <summary>
        /// The keystring for the panel.
        /// </summary>
        public const string KeyStr = "RealTimePanel2";

        /// <summary>
        /// Description of field 'toolStripRunning'.
        /// </summary>
        private ToolStripNoDrag toolStripRunning;
        /// <summary>
        /// Description of field 'toolStripButtonOverride'.
        /// </summary>
        private ToolStripButton toolStripButtonOverride;
        /// <summary>
        /// Description of field 'toolStripButtonGoToNextStep'.
        /// </summary>
        private ToolStripButton toolStripButtonGoToNextStep;
        /// <summary>
        /// Description of field 'toolStripButtonStop'.
        /// </summary>
        private ToolStripButton toolStripButtonStop;
        /// <summary>
        /// Description of field 'toolStripPoint'.
        /// </summary>
        private ToolStripNoDrag toolStripPoint;
        /// <summary>
        /// Description of field 'toolStripButtonAcceptPoint'.
        /// </summary>
        private ToolStripButton toolStripButtonAcceptPoint;
        /// <summary>
        /// Description of field 'toolStripButtonAbandonPoint'.
        /// </summary>
        private ToolStripButton toolStripButtonAbandonPoint;
        /// <summary>
        /// Description of field 'toolStripButtonGoToActiveDocument'.
        /// </summary>
        private ToolStripButton toolStripButtonGoToActiveDocument;

        /// <summary>
        /// The components.
        /// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// ArRealTimePanel constructor.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        public ArRealTimePanel(IInstrumentAr instrument) : base(KeyStr)
		{
            // The image name, title and dock preference are set before InitializeComponent;
            // Instrument must also be assigned before any pane or preference member is used, since
            // all of them dereference it.
            this.ImageName = "atom";
            this.Title = Resources.ArRealTimePanel_ArRealTimePanel_Real_time;
			this.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.Document;
            this.Instrument = instrument;
			this.InitializeComponent();
            // Subscribing here pairs the OnPanelDisplayed call below with an OnPanelClosed call
            // when the panel is disposed.
            this.Disposed += this.RealTimePanel2Disposed;
            
            // Both buckets are made fully visible before any pane is built, so the last-point and
            // current-point panes start with every scalar shown.
            instrument.RealTimeParameters.LastPointBucket.SetAllScalarsVisible(true);
            instrument.RealTimeParameters.CurrentPointBucket.SetAllScalarsVisible(true);

            // Going through the ArRealTimeParameters accessor means this call first checks the
            // instrument's RealTimeParameters with CheckParameter.ForAsFailure.
            ArRealTimeParameters.OnPanelDisplayed();
        }

        /// <summary>
        /// Panes for Non-Running
        /// </summary>
        /// <returns>Panes</returns>
        private RealTimePanes CreateNotRunningPanesDefinition()
        {
            // The idle layout lists four fixed pane ids and is stored under the "NotRunning"
            // setting names.
            var visiblePanes = new System.Collections.Generic.List<string>
            {
                "ARGap", 
                "AREnvironmental", 
                "ARMotor", 
                "AROther"
            };
            
            // Axial force is added under the same capability test that GetPanes uses to create the
            // "ARAxialForce" pane.
            if (this.Instrument.Supports(InstrumentCapability.AxialForce))
            {
                visiblePanes.Add("ARAxialForce");
            }

            return new RealTimePanes(visiblePanes, this.PreferencesKey, "NotRunningVisiblePanes", "NotRunningActivePane");
        }

        /// <summary>
        /// Panes for Running
        /// </summary>
        /// <returns>Panes</returns>
        private RealTimePanes CreateRunningPanesDefinition()
        {
            // The instrument's running pane ids are copied into a new list, so the RealTimePanes
            // object gets a list separate from the instrument's sequence.
            var visiblePanes = new System.Collections.Generic.List<string>(this.Instrument.GetRunningVisiblePanels());
            return new RealTimePanes(visiblePanes, this.PreferencesKey, "RunningVisiblePanes", "RunningActivePane");
        }

        /// <summary>
        /// Panes for manual oscillation
        /// </summary>
        /// <returns>Panes</returns>
        private RealTimePanes CreateManualOscillationPanesDefinition()
        {
            var visiblePanes = new System.Collections.Generic.List<string>
            {
                // the manual oscillation pane, the last point and the point graph are visible
                "ARManualOscillation", RealTimePanelHelper.LastPointPaneId, RealTimePanelHelper.PointGraphPaneId,
            };

            // Only three panes are listed here, and string.Empty is passed where the other layouts
            // name their active-pane setting.
            return new RealTimePanes(visiblePanes, this.PreferencesKey, "ManualOscillationVisiblePanes", string.Empty);
        }

        /// <summary>
        /// Notifies the real time parameters that the panel has been closed.
        /// </summary>
        private void RealTimePanel2Disposed(object sender, EventArgs e)
        {
            // The accessor used below dereferences Instrument, so a null instrument skips the
            // close notification.
            if (this.Instrument != null)
            {
                ArRealTimeParameters.OnPanelClosed();
            }
        }


        /// <summary>
        /// Constructor for designer view only.
        /// </summary>
        public ArRealTimePanel()
        {
            // The designer constructor leaves Instrument null and subscribes no Disposed handler;
            // only IsRunning tolerates a null instrument.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the instrument property.
        /// </summary>
        private IInstrumentAr Instrument
        {
            get;
            set;
        }

        /// <summary>
        /// Get the instrument activity.
        /// </summary>
        public RheologyInstrumentActivity Activity
        {
            get
            {
                // Evaluated on every read, so callers always get the instrument's current
                // activity.
                return ArInstrumentHelper.GetActivity(this.Instrument);
            }
        }

        /// <summary>
        /// Description of property 'PreferencesKey'.
        /// </summary>
        [Localizable(false)]
        protected string PreferencesKey
        {
            get
            {
                // The instrument type name plus "RealTime" gives each instrument type its own
                // preference group. The per-mode setting names from the Create methods are stored
                // under it.
                return this.Instrument.InstrumentType.ToString() + "RealTime";
            }
        }

        /// <summary>
        /// The real time parameters.
        /// </summary>
        private IArRealTimeParameters ArRealTimeParameters
        {
            get
            {
                // The "as" cast yields null when RealTimeParameters does not implement
                // IArRealTimeParameters, and that result is passed to CheckParameter.ForAsFailure
                // before it is returned.
                var realTimeParameters = this.Instrument.RealTimeParameters as IArRealTimeParameters;
                CheckParameter.ForAsFailure(realTimeParameters, "realTimeParameters");
                return realTimeParameters;
            }
        }

        /// <summary>
        /// Gets the all of the panes for this control.
        /// </summary>
        public ReadOnlyCollection<PaneContents> GetPanes()
        {
            // Gap, environmental and motor panes are always created, in that order, each with an
            // id, a title and small and large icons.
            var paneList = new System.Collections.Generic.List<PaneContents>
                               {
                                   new PaneContents(new GapPanel(this.Instrument), "ARGap", Resources.GapPaneTitle,
                                       Resources.gap_control_small, Resources.gap_control_large),
                                   new PaneContents(new TemperaturePanel(this.Instrument), "AREnvironmental", Resources.EnvironmentalPaneTitle,
                                       Resources.environmental_small, Resources.environmental_large),
                                   new PaneContents(new MotorPanel(this.Instrument), "ARMotor", Resources.MotorPaneTitle,
                                       Resources.gears, Resources.gears_large)
                               };

            // The "AROther" pane exists only if pressure or a vapour trap is supported, even
            // though the idle layout always lists its id.
            if (this.Instrument.Supports(InstrumentCapability.Pressure) || this.Instrument.Supports(InstrumentCapability.VaporTrap))
            {
                paneList.Add(new PaneContents(new OtherPanel(this.Instrument), "AROther", Resources.OtherPaneTitle,
                    Resources.screwdriver_small, Resources.screwdriver_large));
            }

            if (this.Instrument.Supports(InstrumentCapability.AxialForce))
            {
                paneList.Add(new PaneContents(new NormalForcePanel(this.Instrument), "ARAxialForce", Resources.AxialForcePaneTitle,
                     Resources.weight_N_16, Resources.weight_N_large));
            }

            // The manual oscillation pane is created whatever the activity, so the
            // manual-oscillation layout can refer to it.
            paneList.Add(new PaneContents(new ManualOscillationPanel(this.Instrument), "ARManualOscillation", Resources.ManualOscillationPaneTitle, Resources.ManualOscillationInputSmall, Resources.ManualOscillationInputLarge));

            // The last-point pane gets no tool strip, while the current-point pane below gets
            // toolStripPoint, placing the Accept and Abandon buttons with the current point.
            paneList.Add(RealTimePanelHelper.GetLastPointPaneDefinition(this.Instrument, this.Instrument.RealTimeParameters.LastPointScalarProvider, null));
            paneList.Add(RealTimePanelHelper.GetCurrentPointPaneDefinition(this.Instrument, this.Instrument.RealTimeParameters.CurrentPointScalarProvider, this.toolStripPoint)); 
            paneList.Add(RealTimePanelHelper.GetPointGraphPaneDefinition(ArInstrumentHelper.GetInstrumentPointData(this.Instrument)));

            // A read-only view over a freshly built list; each call constructs new pane controls.
            return new ReadOnlyCollection<PaneContents>(paneList);
        }

        /// <summary>
        /// Gets the visible panes for this control.
        /// </summary>
        /// <returns>The panels.</returns>
        public RealTimePanes GetVisiblePanes()
        {
            // Activity is read once so both tests below see the same value.
            var activity = this.Activity;

            // Manual oscillation wins over the run state: a running instrument in manual
            // oscillation still gets the three-pane layout.
            if (activity == RheologyInstrumentActivity.ManualOscillation)
            {
                return this.CreateManualOscillationPanesDefinition();
            }

            // The running layout needs both RunState.Running and no activity. For example, Running
            // with any activity other than None or ManualOscillation falls through to the idle
            // layout.
            if (this.IsRunning && activity == RheologyInstrumentActivity.None)
            {
                return this.CreateRunningPanesDefinition();
            }

            return this.CreateNotRunningPanesDefinition();
        }

        /// <summary>
        /// Returns if the instrument is running.
        /// </summary>
        /// <returns>True if instrument is running, false otherwise.</returns>
        private bool IsRunning
        {
            get
            {
                // Defaults to false, which is also the result when Instrument is null.
                var isRunning = false;

                if (this.Instrument != null)
                {
                    // Check this because the child can refer to this property before it is set
                    if (Instrument.RunState == RunState.Running)
                    {
                        isRunning = true;
                    }
                }

                return isRunning;
            }
        }

        /// <summary>
        /// Sets the visible panes for the control.
        /// </summary>
        /// <param name="panes">The panes.</param>
        public void SetVisiblePanes(System.Collections.Generic.List<string> panes)
        {
            // The layout is chosen again at call time, so if the mode changed after the panes were
            // shown, the list is stored under the new mode's setting names.
            var paneDef = this.GetVisiblePanes();
            paneDef.VisiblePanes = panes;
            paneDef.StoreSettings();
        }

        /// <summary>
        /// Sets the active pane for the control.
        /// </summary>
        /// <param name="activePaneId">The pane.</param>
        public void SetActivePane(string activePaneId)
        {
            // Same selection as SetVisiblePanes; only the active pane id is replaced before
            // storing.
            var paneDef = this.GetVisiblePanes();
            paneDef.ActivePane = activePaneId;
            paneDef.StoreSettings();
        }

        /// <summary>
        /// Gets any user defined actions to perform on this control.
        /// </summary>
        public ToolStrip AdditionalRunningToolStrip
        {
            // Exposes the designer-built strip whose buttons carry the Tag strings "Override",
            // "ControlStop", "GotoNext" and "GotoActiveDocument".
            get { return this.toolStripRunning; }
        }

        /// <summary>
        /// Configures the control after it has been initialized
        /// </summary>
        protected void Initialize()
        {
            // Copies the current control size into DockSize, replacing the 224 by 200 value set in
            // InitializeComponent.
            this.DockSize = this.Size;
        }

        /// <summary>
        /// Updates point data on the last and current points panel in realtime.
        /// </summary>
        /// <param name="host">The host from which to retrieve the real time data.</param>
        public static void UpdatePointPanels(IRealTimeHost host)
        {
            // A null host is ignored instead of being passed to the helper.
            if (host == null)
            {
                return;
            }

            // The last-point pane is updated before the current-point pane.
            RealTimePanelHelper.UpdateLastPointPane(host);
            RealTimePanelHelper.UpdateCurrentPointPane(host);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only during an explicit dispose (disposing true)
            // and only if the container was created.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // The base dispose runs in every case, and it raises the Disposed event that triggers
            // the close notification.
            base.Dispose(disposing);
        }

    #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ArRealTimePanel));
            this.toolStripRunning = new ToolStripNoDrag();
            this.toolStripButtonOverride = new ToolStripButton();
            this.toolStripButtonStop = new ToolStripButton();
            this.toolStripButtonGoToNextStep = new ToolStripButton();
            this.toolStripButtonGoToActiveDocument = new ToolStripButton();
            this.toolStripPoint = new ToolStripNoDrag();
            this.toolStripButtonAcceptPoint = new ToolStripButton();
            this.toolStripButtonAbandonPoint = new ToolStripButton();
            this.toolStripRunning.SuspendLayout();
            this.toolStripPoint.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripRunning
            // 
            resources.ApplyResources(this.toolStripRunning, "toolStripRunning");
            this.toolStripRunning.Items.AddRange(new ToolStripItem[] {
            this.toolStripButtonOverride,
            this.toolStripButtonStop,
            this.toolStripButtonGoToNextStep,
            this.toolStripButtonGoToActiveDocument});
            this.toolStripRunning.Name = "toolStripRunning";
            // 
            // toolStripButtonOverride
            // 
            this.toolStripButtonOverride.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonOverride.Image = Resources.override_16;
            resources.ApplyResources(this.toolStripButtonOverride, "toolStripButtonOverride");
            this.toolStripButtonOverride.Name = "toolStripButtonOverride";
            this.toolStripButtonOverride.Tag = "Override";
            // 
            // toolStripButtonStop
            // 
            this.toolStripButtonStop.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStop.Image = Resources.stop_red_16;
            resources.ApplyResources(this.toolStripButtonStop, "toolStripButtonStop");
            this.toolStripButtonStop.Name = "toolStripButtonStop";
            this.toolStripButtonStop.Tag = "ControlStop";
            // 
            // toolStripButtonGoToNextStep
            // 
            this.toolStripButtonGoToNextStep.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonGoToNextStep.Image = Resources.media_end1;
            resources.ApplyResources(this.toolStripButtonGoToNextStep, "toolStripButtonGoToNextStep");
            this.toolStripButtonGoToNextStep.Name = "toolStripButtonGoToNextStep";
            this.toolStripButtonGoToNextStep.Tag = "GotoNext";
            // 
            // toolStripButtonGoToActiveDocument
            // 
            this.toolStripButtonGoToActiveDocument.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonGoToActiveDocument.Image = Resources.GoToActive16;
            resources.ApplyResources(this.toolStripButtonGoToActiveDocument, "toolStripButtonGoToActiveDocument");
            this.toolStripButtonGoToActiveDocument.Name = "toolStripButtonGoToActiveDocument";
            this.toolStripButtonGoToActiveDocument.Tag = "GotoActiveDocument";
            // 
            // toolStripPoint
            // 
            resources.ApplyResources(this.toolStripPoint, "toolStripPoint");
            this.toolStripPoint.Items.AddRange(new ToolStripItem[] {
            this.toolStripButtonAcceptPoint,
            this.toolStripButtonAbandonPoint});
            this.toolStripPoint.Name = "toolStripPoint";
            // 
            // toolStripButtonAcceptPoint
            // 
            this.toolStripButtonAcceptPoint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAcceptPoint.Image = Resources.bullet_ball_yellow_ok;
            resources.ApplyResources(this.toolStripButtonAcceptPoint, "toolStripButtonAcceptPoint");
            this.toolStripButtonAcceptPoint.Name = "toolStripButtonAcceptPoint";
            this.toolStripButtonAcceptPoint.Tag = "PointAccept";
            // 
            // toolStripButtonAbandonPoint
            // 
            this.toolStripButtonAbandonPoint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAbandonPoint.Image = Resources.bullet_ball_yellow_error;
            resources.ApplyResources(this.toolStripButtonAbandonPoint, "toolStripButtonAbandonPoint");
            this.toolStripButtonAbandonPoint.Name = "toolStripButtonAbandonPoint";
            this.toolStripButtonAbandonPoint.Tag = "PointAbandon";
            // 
            // ArRealTimePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.toolStripPoint);
            this.Controls.Add(this.toolStripRunning);
            this.DockSize = new Size(224, 200);
            this.Name = "ArRealTimePanel";
            this.toolStripRunning.ResumeLayout(false);
            this.toolStripRunning.PerformLayout();
            this.toolStripPoint.ResumeLayout(false);
            this.toolStripPoint.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    #endregion
	}
}
