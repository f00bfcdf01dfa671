/*
 * Hosts a dockable real-time panel for one instrument, either an ARES G2 or a DMA. The constructor
 * keeps the instrument and makes every scalar visible for its current procedure type and for
 * DmaTest. GetPanes builds the catalog of every pane the user may open. GetVisiblePanes picks
 * which pane ids to show: it uses the running set when RunState is Run or Soak, and the
 * not-running set otherwise. Each set is saved under its own preference names, within a key built
 * from the instrument type. SetVisiblePanes and SetActivePane fetch that definition again, change
 * it and store it, so each write goes to whichever state applies when it is called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.ControlPanels
{
    /// <summary>
    /// Summary description for ARESRealTimePanel.
    /// </summary>
    public partial class ARESRealTimePanel : DockCntrlBase
    {
        /// <summary>
        /// Identifier for this panel. Should be used for the "Key" when calling
        /// ShowPanel().
        /// </summary>
        public const string KeyStr = "RealTimePanel2";

        /// <summary>
        /// The instrument must not be null, because its RealTimeParameters are read straight away.
        /// If ProcType is already DmaTest, the second lookup fetches the same procedure's scalars
        /// again.
        /// </summary>
        public ARESRealTimePanel(AresG2Instrument instrument) : base(KeyStr)
        {
            this.ImageName = "atom";
            this.Title = Resources.ARESRealTimePanel_ARESRealTimePanel_Real_time;
            base.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.FloatingWindow;
            
            this.Instrument = instrument;
            InitializeComponent();
            this.Disposed += new EventHandler(RealTimePanel2_Disposed);
            var dict = instrument.RealTimeParameters.ProcScalars(instrument.RealTimeParameters.ProcType);
            dict.SetAllScalarsVisible(true);

            dict = instrument.RealTimeParameters.ProcScalars(ProcedureType.DmaTest);
            dict.SetAllScalarsVisible(true);

        }
        /// <summary>
        /// Mirrors Instrument.IsSimpleStep, so it throws a NullReferenceException on a panel built
        /// with the designer-only constructor.
        /// </summary>
        private bool isSimpleMode
        {
            get
            {
                return Instrument.IsSimpleStep;
            }
        }
        /// <summary>
        /// A DMA shows only its main control pane when idle, while an ARES G2 shows five panes.
        /// These ids must match the ids given in GetPanes. The choice is saved under the NotRunning
        /// names, so the idle layout does not overwrite the running one.
        /// </summary>
        private RealTimePanes CreateNotRunningPanesDefinition()
        {
            List<string> paneIds = new List<string>();
          if (this.Instrument.InstrumentType == InstrumentType.DMA)
          {
            paneIds.Add("DMA_DMAPPanelMain");
          }
          else
          {
            paneIds.Add("ARESG2_Gap");
            paneIds.Add("ARESG2_Environmental");
            paneIds.Add("ARESG2_Motor");
            paneIds.Add("ARESG2_Transducer");
            paneIds.Add("ARESG2_AxialForce");
          }
          return new RealTimePanes(paneIds, PreferencesKey, "NotRunningVisiblePanes", "NotRunningActivePane");
        }

        /// <summary>
        /// The last-point, current-point and point-graph panes always come first. After them, at
        /// most one more pane is added.
        /// </summary>
        private RealTimePanes CreateRunningPanesDefinition()
        {
            List<string> paneIds = new List<string>();
            paneIds.Add(RealTimePanelHelper.LastPointPaneId);
            paneIds.Add(RealTimePanelHelper.CurrentPointPaneId);
            paneIds.Add(RealTimePanelHelper.PointGraphPaneId);

          if (this.Instrument.InstrumentType == InstrumentType.DMA)
          {
            // The tweak pane is offered only when the user level is Supervisor or earlier in the
            // UserLevels ordering, and only when the current user also has the
            // modify-running-method permission. Both checks must pass.
            if (Instrument.UserLevel <= UserLevels.Supervisor)
            {
                if (MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.ModifyRunningMethodSettingGuid))
                    paneIds.Add("DMA_TweakTest");
            }
          }
          else
          {
            // Manual motor control takes priority: the motor pane is shown in place of the tweak
            // pane, whatever the user level.
            if (Instrument.MotorControl.ManualFlag)
                paneIds.Add("ARESG2_Motor");
            else if (Instrument.UserLevel <= UserLevels.Supervisor)
            {
                if (MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.ModifyRunningMethodSettingGuid))
                    paneIds.Add("ARESG2_TweakTest");
            }
          }
	   
          return new RealTimePanes(paneIds, PreferencesKey, "RunningVisiblePanes", "RunningActivePane");
        }

        void RealTimePanel2_Disposed(object sender, EventArgs e)
        {
            if (this.Instrument != null)
            {
            }
        }

        /// <summary>
        /// This constructor is only for use by the visual designer.
        /// </summary>
        public ARESRealTimePanel()
        {
            // This leaves Instrument null. IsRunning copes with that and reports false, but
            // PreferencesKey and GetPanes dereference the instrument and would throw.
            InitializeComponent();
        }

        private AresG2Instrument Instrument { get; set; }
        /// <summary>
        /// This value is used for the key when storing the panel arrangement and when
        /// reading it in.
        /// </summary>
        protected string PreferencesKey
        {
            get
            {
                // For example, InstrumentType.DMA gives the key "DMARealTime", so each instrument
                // type keeps its own saved layout.
                return this.Instrument.InstrumentType.ToString() + "RealTime";
            }
        }

        /// <summary>
        /// Get the pane descriptions that this panel will let the user create.
        /// </summary>
        /// <returns>Array of descriptions where each element describes one of
        /// the panes available in the panel.</returns>
        public ReadOnlyCollection<PaneContents> GetPanes()
        {
            // Each call creates new panel controls. The five ARES G2 panes are added for every
            // instrument type, including DMA. A DMA then adds its main pane and DMA tweak pane,
            // and any other type adds the ARES G2 tweak pane. The ids passed here are the ones the
            // pane-definition methods refer to.
            List<PaneContents> panes = new List<PaneContents>();
            panes.Add(new PaneContents(new GapPanel(Instrument),
                "ARESG2_Gap",
                Resources.GapPaneTitle,
                Resources.gap_control_small,
                Resources.gap_control_large));

            panes.Add(new PaneContents(new TemperaturePanel(Instrument),
                "ARESG2_Environmental",
                Resources.EnvironmentalPaneTitle,
                Resources.environmental_small,
                Resources.environmental_large));

            panes.Add(new PaneContents(new MotorPanel(Instrument),
                "ARESG2_Motor",
                Resources.MotorPaneTitle,
                Resources.gears,
                Resources.gears_large));

            panes.Add(new PaneContents(new TransducerPanel(Instrument),
                "ARESG2_Transducer",
                Resources.TransducerPaneTitle,
                Resources.instrumentTransducer1,
                Resources.instrumentTransducer_Large));

            panes.Add(new PaneContents(new AxialForcePanel(Instrument),
                "ARESG2_AxialForce",
                Resources.AxialForcePaneTitle,
                Resources.weight_N_161,
                Resources.weight_N_large1));

            if (Instrument.InstrumentType == InstrumentType.DMA)
            {
                panes.Add(new PaneContents(new DMAControlPanel(Instrument),
                 "DMA_DMAPPanelMain",
                 Resources.DMAControlPanelTitle,
                 Resources.gears,
                 Resources.gears_large));
                panes.Add(new PaneContents(new DMATweakTestPanel(Instrument),
                 "DMA_TweakTest",
                 Resources.TweakTestPaneTitle,
                 Resources.gears,
                 Resources.gears_large));
            }
            else
                panes.Add(new PaneContents(new TweakTestPanel(Instrument),
                "ARESG2_TweakTest",
                Resources.TweakTestPaneTitle,
                Resources.experiment_edit16x16,
                Resources.experiment_edit));
  

            // The last-point pane is built from the instrument's LastPointScalarProvider, with
            // null passed as the third argument.
            panes.Add(RealTimePanelHelper.GetLastPointPaneDefinition(this.Instrument, this.Instrument.RealTimeParameters.LastPointScalarProvider, null));
            panes.Add(RealTimePanelHelper.GetPointGraphPaneDefinition(this.Instrument));
            return new ReadOnlyCollection<PaneContents>(panes);
        }

        public RealTimePanes GetVisiblePanes()
        {
        
            // The state is read at call time, so a call made during a run returns the running
            // layout and its saved settings.
            if (IsRunning)
                return CreateRunningPanesDefinition();
            else
                return CreateNotRunningPanesDefinition();
        }
        bool IsRunning
        {
            get
            {
                bool isRunning = false;
                if (this.Instrument != null)
                {
                    // Only Run and Soak count as running. Every other state, or a missing
                    // instrument, selects the not-running layout.
                    if (this.Instrument.RunState == RunState.Run || this.Instrument.RunState == RunState.Soak)
                    {
                        isRunning = true;
                    }
                }
                return isRunning;
            }
        }

        /// <summary>
        /// This function is called to change which panes are visible.
        /// </summary>
        /// <param name="panes">Contains the list of which panes should be visible.</param>
        public void SetVisiblePanes(List<string> panes)
        {
            // The list replaces the visible panes as a whole and is stored at once. If the run
            // state changes later, GetVisiblePanes reads the other saved set, which this call did
            // not touch.
            RealTimePanes settings = GetVisiblePanes();
            settings.VisiblePanes = panes;
            settings.StoreSettings();
        }
        /// <summary>
        /// This function is called to set which pane is active if it is running.
        /// </summary>
        /// <param name="activePaneId"></param>
        public void SetActivePane(string activePaneId)
        {
            // The pane id is stored in the same state-dependent set, so an id saved while idle is
            // not used as the active pane during a run.
            var settings = GetVisiblePanes();
            settings.ActivePane = activePaneId;
            settings.StoreSettings();
        }

        /// <summary>
        /// Gets the ToolStrip that is visible only while running.
        /// </summary>
        public ToolStrip AdditionalRunningToolStrip
        {
            get
            {
                // Returns the designer-built strip holding the override, stop, next-step and
                // go-to-active-document buttons.
                return this.toolStripRunning;
            }
        }

        protected virtual void init()
        {
            // Copies the panel's current Size into DockSize, replacing the 224 by 200 size set in
            // InitializeComponent.
            this.DockSize = this.Size;
        }

        public void UpdatePointPanels(IRealTimeHost host)
        {
            // A null host is ignored. Otherwise the last-point pane is refreshed before the
            // current-point pane, both from the same host.
            if (host != null)
            {
                RealTimePanelHelper.UpdateLastPointPane(host);
                RealTimePanelHelper.UpdateCurrentPointPane(host);
            }
        }
    }
}
