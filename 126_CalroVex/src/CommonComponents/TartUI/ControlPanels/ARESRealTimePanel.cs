/*
 * Real-time panel for an ARES G3 instrument that supplies pane definitions and decides which pane
 * ids are shown, depending on whether a run is in progress. GetPanes builds the full set of pane
 * controls for the instrument, and GetVisiblePanes picks either the running or the not-running id
 * list. It hands that list to RealTimePanes together with setting names and a preferences key
 * built from the instrument type. SetVisiblePanes and SetActivePane store user choices through the
 * same route, so which set they update depends on the run state at the moment of the call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Utils;
using UserLevel = CalroVex.Utils.UserLevels;

namespace CalroVex.CommonComponents.TartUI.G3.ControlPanels
{
    public class ARESRealTimePanel : DockCntrlBase
    {
        /// <summary>
        /// Key passed to the base docking control to identify this panel.
        /// </summary>
        public const string KeyStr = "RealTimePanel2";
        private System.Windows.Forms.ImageList imageListLarge;
        private System.Windows.Forms.ImageList imageListSmall;
        private ToolStripNoDrag toolStripRunning;
        private System.Windows.Forms.ToolStripButton toolStripButtonOverride;
        private System.Windows.Forms.ToolStripButton toolStripButtonGoToNextStep;
        private System.Windows.Forms.ToolStripButton toolStripButtonStop;
        private ToolStripNoDrag toolStripPoint;
        private System.Windows.Forms.ToolStripButton toolStripButtonAcceptPoint;
        private System.Windows.Forms.ToolStripButton toolStripButtonAbandonPoint;
        private System.Windows.Forms.ToolStripButton toolStripButtonGoToActiveDocument;

        /// <summary>
        /// The instrument must not be null, because the constructor reads its RealTimeParameters
        /// directly and would throw on null.
        /// </summary>
        public ARESRealTimePanel(AresG3Instrument instrument) : base(KeyStr)
        {
            this.ImageName = "atom";
            this.Title = CalroVex.CommonComponents.TartUI.Properties.Resources.ARESRealTimePanel_ARESRealTimePanel_Real_time;
            this.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.Floating;

            this.Instrument = instrument;

            InitializeComponent();

            // For ARES 2 we always want to see the scalars so these are set permanently visible.
            // This setting is in property ProcScalars because the running panels display scalers for
            // ramped steps whereas the control panels only displays scalars for sample/no method steps.
            instrument.RealTimeParameters.ProcScalars(instrument.RealTimeParameters.ProcType).SetAllScalarsVisible(true);

            // Force all scalars to be shown in no-test mode. Depending on the guardian settings, some items
            // might be hidden and stay hidden, but let's show them anyway since they're important.
            instrument.RealTimeParameters.ProcScalars(ProcedureType.NoProcedure).SetAllScalarsVisible(true);
        }

        /// <summary>
        /// Ids here must match the ids given to panes in GetPanes. This list, its two setting names
        /// and PreferencesKey are handed to RealTimePanes together.
        /// </summary>
        private RealTimePanes CreateNotRunningPanesDefinition()
        {
            // NOTE: If changing the contents of the control panel list then update the set of panels
            // allowed in method 'GetMethodTreeDocTabSettings' within ARESControlPanelSettings.cs
            List<String> visiblePanes = new List<String>();

            visiblePanes.Add("ARESG2_Gap");
            visiblePanes.Add("ARESG2_Environmental");
            visiblePanes.Add("ARESG2_Motor");
            visiblePanes.Add("ARESG2_Transducer");
            visiblePanes.Add("ARESG2_AxialForce");

            return new RealTimePanes(visiblePanes, this.PreferencesKey, "NotRunningVisiblePanes", "NotRunningActivePane");
        }

        /// <summary>
        /// The three point pane ids are always present. A fourth pane is added only for users below
        /// the Ta level who also hold the modify-running-method permission.
        /// </summary>
        private RealTimePanes CreateRunningPanesDefinition()
        {
            List<string> li = new List<string>();
            li.Add(RealTimePanelHelper.LastPointPaneId);
            li.Add(RealTimePanelHelper.CurrentPointPaneId);
            li.Add(RealTimePanelHelper.PointGraphPaneId);

            if (((TartInstrumentBase)Instrument).UserLevel < UserLevel.Ta && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSettingGuid))
            {
                // With the motor in manual mode the motor pane is offered; otherwise the tweak
                // test pane takes its place, never both.
                if (Instrument.MotorControl.ManualFlag)
                    li.Add("ARESG2_Motor");
                else
                    li.Add("ARESG2_TweakTest");
            }
            // Running settings use setting names separate from the not-running ones, so each state
            // keeps its own visible and active panes.
            return new RealTimePanes(li, this.PreferencesKey, "RunningVisiblePanes", "RunningActivePane");
        }

        /// <summary>
        /// Set once by the constructor and read by every pane and state query.
        /// </summary>
        private AresG3Instrument Instrument { get; set; }

        protected string PreferencesKey
        {
            get
            {
                // For example, an InstrumentType whose ToString gives X yields the key
                // "XRealTime", so each instrument type keeps its own stored settings.
                return ((TartInstrumentBase)Instrument).InstrumentType.ToString() + "RealTime";
            }
        }

        /// <summary>
        /// Each call creates eight new pane entries bound to the instrument. The six literal ids
        /// are the ones used by the visible-pane lists.
        /// </summary>
        public ReadOnlyCollection<PaneContents> GetPanes()
        {
            List<PaneContents> panes = new List<PaneContents>();
            panes.Add(new PaneContents(new GapPanel(Instrument), "ARESG2_Gap", Resources.GapPaneTitle, Resources.gap_control_small, Resources.gap_control_large));
            panes.Add(new PaneContents(new TemperaturePanel(Instrument), "ARESG2_Environmental", Resources.EnvironmentalPaneTitle, Resources.environmental_small, Resources.environmental_large));
            panes.Add(new PaneContents(new MotorPanel(Instrument), "ARESG2_Motor", Resources.MotorPaneTitle, Resources.gears, Resources.gears_large));
            panes.Add(new PaneContents(new TransducerPanel(Instrument), "ARESG2_Transducer", Resources.TransducerPaneTitle, Resources.instrumentTransducer1, Resources.instrumentTransducer_Large));
            panes.Add(new PaneContents(new AxialForcePanel(Instrument), "ARESG2_AxialForce", Resources.AxialForcePaneTitle, Resources.weight_N_161, Resources.weight_N_large1));
            panes.Add(new PaneContents(new TweakTestPanel(Instrument), "ARESG2_TweakTest", Resources.TweakTestPaneTitle, Resources.experiment_edit16x16, Resources.experiment_edit));
            panes.Add(RealTimePanelHelper.GetLastPointPaneDefinition(Instrument, Instrument.RealTimeParameters.LastPointScalarProvider, null));
            panes.Add(RealTimePanelHelper.GetPointGraphPaneDefinition(Instrument));

            return new ReadOnlyCollection<PaneContents>(panes);
        }

        /// <summary>
        /// Chooses the running or not-running pane set from IsRunning at the time of the call.
        /// </summary>
        public RealTimePanes GetVisiblePanes()
        {
            if (IsRunning)
                return CreateRunningPanesDefinition();
            else
                return CreateNotRunningPanesDefinition();
        }

        /// <summary>
        /// A missing instrument counts as not running, so the not-running pane set is used.
        /// </summary>
        private bool IsRunning
        {
            get
            {
                bool result = false;
                if (Instrument != null)
                {
                    // Stopping counts as running, so the running panes stay in place until the
                    // stop completes.
                    if (((TartInstrumentBase)Instrument).RunState == RunState.Running || ((TartInstrumentBase)Instrument).RunState == RunState.Stopping)
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Replaces the visible list in the set chosen by the current run state and persists it.
        /// </summary>
        public void SetVisiblePanes(List<string> panes)
        {
            RealTimePanes rtp = GetVisiblePanes();
            rtp.VisiblePanes = panes;
            rtp.StoreSettings();
        }

        /// <summary>
        /// Same route as SetVisiblePanes, but only the active pane id is replaced and stored.
        /// </summary>
        public void SetActivePane(string activePaneId)
        {
            RealTimePanes rtp = GetVisiblePanes();
            rtp.ActivePane = activePaneId;
            rtp.StoreSettings();
        }

        /// <summary>
        /// Exposes the running tool strip. Its buttons carry Tag strings, and no click handlers are
        /// attached in this class.
        /// </summary>
        public ToolStrip AdditionalRunningToolStrip
        {
            get { return toolStripRunning; }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposing the container also releases the two image lists created with it.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ARESRealTimePanel));
            this.toolStripRunning = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripButtonOverride = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonGoToNextStep = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonGoToActiveDocument = new System.Windows.Forms.ToolStripButton();
            this.imageListLarge = new System.Windows.Forms.ImageList(this.components);
            this.imageListSmall = new System.Windows.Forms.ImageList(this.components);
            this.toolStripPoint = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripButtonAcceptPoint = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAbandonPoint = new System.Windows.Forms.ToolStripButton();
            this.toolStripRunning.SuspendLayout();
            this.toolStripPoint.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripRunning
            // 
            resources.ApplyResources(this.toolStripRunning, "toolStripRunning");
            this.toolStripRunning.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonOverride,
            this.toolStripButtonStop,
            this.toolStripButtonGoToNextStep,
            this.toolStripButtonGoToActiveDocument});
            this.toolStripRunning.Name = "toolStripRunning";
            // 
            // toolStripButtonOverride
            // 
            resources.ApplyResources(this.toolStripButtonOverride, "toolStripButtonOverride");
            this.toolStripButtonOverride.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonOverride.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.override_16;
            this.toolStripButtonOverride.Name = "toolStripButtonOverride";
            this.toolStripButtonOverride.Tag = "Override";
            // 
            // toolStripButtonStop
            // 
            resources.ApplyResources(this.toolStripButtonStop, "toolStripButtonStop");
            this.toolStripButtonStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStop.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.stop_red16;
            this.toolStripButtonStop.Name = "toolStripButtonStop";
            this.toolStripButtonStop.Tag = "ControlStop";
            // 
            // toolStripButtonGoToNextStep
            // 
            this.toolStripButtonGoToNextStep.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonGoToNextStep.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.media_end1;
            resources.ApplyResources(this.toolStripButtonGoToNextStep, "toolStripButtonGoToNextStep");
            this.toolStripButtonGoToNextStep.Name = "toolStripButtonGoToNextStep";
            this.toolStripButtonGoToNextStep.Tag = "GotoNext";
            // 
            // toolStripButtonGoToActiveDocument
            // 
            this.toolStripButtonGoToActiveDocument.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonGoToActiveDocument.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.GoToActive16;
            resources.ApplyResources(this.toolStripButtonGoToActiveDocument, "toolStripButtonGoToActiveDocument");
            this.toolStripButtonGoToActiveDocument.Name = "toolStripButtonGoToActiveDocument";
            this.toolStripButtonGoToActiveDocument.Tag = "GotoActiveDocument";
            // 
            // imageListLarge
            // 
            this.imageListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLarge.ImageStream")));
            this.imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLarge.Images.SetKeyName(0, "gap_control_large.png");
            this.imageListLarge.Images.SetKeyName(1, "environmental_large.png");
            this.imageListLarge.Images.SetKeyName(2, "gears_large.png");
            this.imageListLarge.Images.SetKeyName(3, "weight_N_large32.png");
            // 
            // imageListSmall
            // 
            this.imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSmall.ImageStream")));
            this.imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSmall.Images.SetKeyName(0, "gap_control_small.png");
            this.imageListSmall.Images.SetKeyName(1, "environmental_small.png");
            this.imageListSmall.Images.SetKeyName(2, "gears.png");
            this.imageListSmall.Images.SetKeyName(3, "weight_N_16.png");
            // 
            // toolStripPoint
            // 
            resources.ApplyResources(this.toolStripPoint, "toolStripPoint");
            this.toolStripPoint.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAcceptPoint,
            this.toolStripButtonAbandonPoint});
            this.toolStripPoint.Name = "toolStripPoint";
            // 
            // toolStripButtonAcceptPoint
            // 
            this.toolStripButtonAcceptPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAcceptPoint.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.bullet_ball_yellow_ok;
            resources.ApplyResources(this.toolStripButtonAcceptPoint, "toolStripButtonAcceptPoint");
            this.toolStripButtonAcceptPoint.Name = "toolStripButtonAcceptPoint";
            this.toolStripButtonAcceptPoint.Tag = "PointAccept";
            // 
            // toolStripButtonAbandonPoint
            // 
            this.toolStripButtonAbandonPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAbandonPoint.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.bullet_ball_yellow_error;
            resources.ApplyResources(this.toolStripButtonAbandonPoint, "toolStripButtonAbandonPoint");
            this.toolStripButtonAbandonPoint.Name = "toolStripButtonAbandonPoint";
            this.toolStripButtonAbandonPoint.Tag = "PointAbandon";
            // 
            // ARESRealTimePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.toolStripPoint);
            this.Controls.Add(this.toolStripRunning);
            this.DockSize = new System.Drawing.Size(224, 200);
            this.Name = "ARESRealTimePanel";
            this.toolStripRunning.ResumeLayout(false);
            this.toolStripRunning.PerformLayout();
            this.toolStripPoint.ResumeLayout(false);
            this.toolStripPoint.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Owns the image lists created in InitializeComponent and is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
