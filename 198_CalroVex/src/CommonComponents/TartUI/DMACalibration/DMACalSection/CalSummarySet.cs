/*
 * Builds a panel that summarises a DMA instrument's calibration state and the state of its mounted
 * clamp, and offers buttons to start calibrations or print a report. SetCalSections must be called
 * first: it reads each instrument calibration date from the instrument's control scalars, takes
 * the clamp dates and values from the clamp geometry, turns each date into a calibrated or
 * needs-calibration state, and then starts a timer. On each tick the timer enables or disables the
 * buttons from the instrument run state. PrintString formats the visible summaries as text. Button
 * clicks are passed to the main application as named menu commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2;
using TartScalarIds = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.Utils;

using CalroVex.CommonComponents.TartUI.Panels;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection
{
    /// <summary>
    /// Calibration Summary Set of the calibration panel
    /// </summary>
    public class CalSummarySet : System.Windows.Forms.UserControl, ITartPanelPrint
    {
        /// <summary>
        /// Null until SetCalSections runs; PrintString and the timer handler both read it.
        /// </summary>
        AresG2Instrument _instr;
        DMAClampGeometry _dmaClamp;

        // Dictionary of cal sections
        Dictionary<DMACalMode, IDMACalSection> calDict = new Dictionary<DMACalMode, IDMACalSection>();

        /// <summary>
        /// Builds the child summaries with placeholder headers and zero dates; they stay that way
        /// until SetCalSections fills them.
        /// </summary>
        public CalSummarySet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Leveling must be filled before phase, because the phase state is judged against the
        /// leveling date. The clamp summaries use dates held on the geometry, not instrument
        /// scalars.
        /// </summary>
        internal void SetCalSections(AresG2Instrument instr, DMAClampGeometry dmaClamp, List<DMACalMode> calModes)
        {
            _instr = instr;

            _dmaClamp = dmaClamp;

            // Force cal
            forceCalSummary.HeaderText = TartUI.Properties.Resources.DMAForceCalibrationSummary;
            forceCalSummary.CalDate = fromInfoDate(instr, TocDef.CMINFO_FORCE_CAL_DATE);
            forceCalSummary.CalState = setCalState(forceCalSummary.CalDate);

            // Leveling Cal
            levelingCalSummary.HeaderText = TartUI.Properties.Resources.DMALevelingCalibrationSummary;
            levelingCalSummary.CalDate = fromInfoDate(instr, TocDef.CMINFO_LEVELING_CAL_DATE);
            levelingCalSummary.CalState = setCalState(levelingCalSummary.CalDate);

            // Phase Cal
            phaseCalSummary.HeaderText = TartUI.Properties.Resources.DMAPhaseCalibrationSummary;
            phaseCalSummary.CalDate = fromInfoDate(instr, TocDef.CMINFO_PHASE_CAL_DATE);
            // Phase is rated against leveling, so a phase calibration older than the latest
            // leveling calibration is flagged.
            phaseCalSummary.CalState = setCalStateDependent(phaseCalSummary.CalDate, levelingCalSummary.CalDate);

            // Temp Calibration
            tempOffsetCalSummary.HeaderText = TartUI.Properties.Resources.DMATempOffsetCalibrationSummary;
            tempOffsetCalSummary.CalDate = fromInfoDate(instr, TocDef.CMINFO_DCAL_DATE_TEMP_OFFSET); 
            tempOffsetCalSummary.CalState = setCalState(tempOffsetCalSummary.CalDate);
 
            // Header of the clamp
            setClamp(dmaClamp);

            // Mass
            string headerStr = DMACalResources.ClampMassHeaderStr;
            clampMassCalSummary.ShowCurrentValueInHeader(_dmaClamp.Mass, RheologyVariableConstants.GeometryMass, headerStr, 1.0);
            clampMassCalSummary.CalDate = _dmaClamp.GeometryToolMassCalDate;
            clampMassCalSummary.CalState = setCalState(dmaClamp.GeometryToolMassCalDate);
            clampMassCalSummary.Visible = _dmaClamp.ShowMass;


            // Zero Offset
            if (_dmaClamp.ShowZeroOffset)
            {
                // For the two dual cantilever types the displayed value is 0.025 lower, e.g. a
                // stored 0.030 shows as 0.005; the stored clamp value is not changed.
                double refDisplacement = _dmaClamp.ClampRefDisplacement;

                if ((_dmaClamp.GeomType == SimpleStepGeomType.DUAL_CANTILEVER_1) || (_dmaClamp.GeomType == SimpleStepGeomType.DUAL_CANTILEVER_1_MAPPING))
                    refDisplacement -= 25e-3; // matching dialog, and silly

                headerStr = DMACalResources.ComplianceClampFilmHeaderStr;
                refDisplCalSummary.ShowCurrentValueInHeader(refDisplacement, RheologyVariableConstants.ClampRefDisplacement, headerStr, 1.0);
                refDisplCalSummary.CalDate = _dmaClamp.GeometryDMAComplianceCalDate;
                refDisplCalSummary.CalState = setCalState(dmaClamp.GeometryDMAComplianceCalDate);
            }
            // Set outside the if so the summary is hidden whenever zero offset is not shown, not
            // just left with stale values.
            refDisplCalSummary.Visible = _dmaClamp.ShowZeroOffset;

            // Compliance
            if (_dmaClamp.ShowFilmCompliance)
            {
                // Film compliance takes priority: when the clamp shows it, the summary shows film
                // compliance and its date; otherwise it shows clamp compliance.
                headerStr = DMACalResources.ComplianceClampHeaderStr;
                complianceCalSummary.ShowCurrentValueInHeader(_dmaClamp.FilmCompliance, TartScalarIds.FilmCompliance, headerStr, 1.0);
                complianceCalSummary.CalDate = _dmaClamp.GeometryDMAFilmComplianceCalDate;
                complianceCalSummary.CalState = setCalState(dmaClamp.GeometryDMAFilmComplianceCalDate);
            }
            else
            {
                headerStr = DMACalResources.ComplianceClampHeaderStr;
                complianceCalSummary.ShowCurrentValueInHeader(_dmaClamp.ClampCompliance, TartScalarIds.ClampCompliance, headerStr, 1.0);
                complianceCalSummary.CalDate = _dmaClamp.GeometryDMAComplianceCalDate;
                complianceCalSummary.CalState = setCalState(dmaClamp.GeometryDMAComplianceCalDate);
            }
            // Visible if either compliance kind is shown, matching the two branches above.
            complianceCalSummary.Visible = _dmaClamp.ShowCompliance || _dmaClamp.ShowFilmCompliance;

            // Enabled last, because onTick reads _instr and would fail if it ticked before the
            // instrument was set.
            timer1.Enabled = true;
        }

        private void onLoad(object sender, EventArgs e)
        {
            // Any section controls held in calDict are appended after the controls the designer
            // placed in the flow panel.
            foreach (var mode in calDict.Keys)
            {
                Control c = calDict[mode]as Control;
                flowLayoutPanel1.Controls.Add(c);

            }
        }

        /// <summary>
        /// Setter
        /// </summary>
        /// <param name="geom"></param>
        void setClamp(DMAClampGeometry geom)
        {
            // The clamp header shows the geometry name and its type icon converted to a bitmap.
            clampSummaryHeader.SetText(geom.Name);
            clampSummaryHeader.SetImage(geom.TypeImage.ToBitmap());
        }


        CalibrationRequiredState setCalState(DateTime dt)
        {
            // Any date in year 2000 or earlier counts as never calibrated; DateTime.MinValue (year
            // 1), returned for unreadable dates, gives CALIBRATION_NEEDED.
            if (dt.Year > 2000)
                return CalibrationRequiredState.INSTRUMENT_CALIBRATED;
            else
                return CalibrationRequiredState.CALIBRATION_NEEDED;
        }

        CalibrationRequiredState setCalStateDependent(DateTime dtPrimary, DateTime dtSecondary)
        {
            // Returns CALIBRATION_NEEDED_CLOCKED only when both dates are valid and the primary is
            // older. Example: phase in 2021 and leveling in 2022 gives clocked. If leveling is
            // unset, phase alone decides.
            if (dtPrimary.Year < 2001)
                return CalibrationRequiredState.CALIBRATION_NEEDED;
            else if (dtSecondary.Year > 2000)
            {
                if (dtPrimary < dtSecondary)
                    return CalibrationRequiredState.CALIBRATION_NEEDED_CLOCKED;
                else
                    return CalibrationRequiredState.INSTRUMENT_CALIBRATED;
            }
            else
                return CalibrationRequiredState.INSTRUMENT_CALIBRATED;

           
        }

        DateTime fromInfoDate(AresG2Instrument dma, TocDef td)
        {
            // The scalar holds a Windows file time, which FromFileTime turns into local time.
            DateTime dt = DateTime.MinValue;

            Guid g = TartScalar.toGuid(td);

            // Only ArgumentOutOfRangeException, raised by FromFileTime for negative or too-large
            // values, is turned into MinValue; any other exception from the scalar lookup reaches
            // the caller.
            try
            {
                long ltime = dma.ControlScalars[g].GetLong();
                dt = DateTime.FromFileTime(ltime);
                return dt;
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Handles click on clamp calibration button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void onDoClampCalibration(object sender, EventArgs e)
        {
            handleMenuCmd("ClampChange");
        }

        /// <summary>
        /// Handles click on instrument calibration button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void onDoInstrumentCalibration(object sender, EventArgs e)
        {
            // Rechecked on click because the run state can change between timer ticks.
            if (canCalibrate)
                handleMenuCmd("DMAInstrCalPanel");
        }

        /// <summary>
        /// Handles click on print calibration report button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void onPrintInstrumentCalibration(object sender,EventArgs e)
        {
            handleMenuCmd("FilePrint");
        }

        // Handle command directly
        private bool handleMenuCmd(string cmdStr)
        {
            // Commands are routed through the main application as if chosen from its menu; callers
            // ignore the returned handled flag.
            MenuItemWrapper menuItemWrapper = new MenuItemWrapper(cmdStr);
            return (MainApp.App as ICmdConsumer).HandleCmd(menuItemWrapper);
        }

        #region Printing

        /// <summary>
        /// Needs SetCalSections first, since it reads the instrument and clamp names. Instrument
        /// sections print in force, leveling, phase, temperature offset order, then the clamp name
        /// and its sections.
        /// </summary>
        public string PrintString
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendLine("_____________________________________________________________________");
                sb.AppendLine();
                sb.AppendLine(TartUI.Properties.Resources.DMACalibrationSummaryTitle);
                sb.AppendLine("_____________________________________________________________________");
                sb.AppendLine();
                sb.AppendLine(string.Format(TartUI.Properties.Resources.DMAInstrumentName, _instr.Name));
                sb.AppendLine();


                AppendPrintText(forceCalSummary, sb);
                AppendPrintText(levelingCalSummary, sb);
                AppendPrintText(phaseCalSummary, sb);
                AppendPrintText(tempOffsetCalSummary, sb);

                sb.AppendLine(string.Format(TartUI.Properties.Resources.DMAClampName, _dmaClamp.Name));
                sb.AppendLine();

                AppendPrintText(clampMassCalSummary, sb);
                AppendPrintText(refDisplCalSummary, sb);
                AppendPrintText(complianceCalSummary, sb);

                return sb.ToString();
            }
        }

        private void AppendPrintText(CalibrationSummary calibrationSummary, StringBuilder builder)
        {
            // Hidden summaries and summaries with no current-value text are skipped, so a clamp
            // without zero offset adds no line.
            if (calibrationSummary.Visible)
            {
                string calDateMsg;
                string currValMsg = calibrationSummary.GetPrintText(out calDateMsg);
                if (!string.IsNullOrEmpty(currValMsg))
                {
                    // The value and date are joined by the current culture's list separator and
                    // four spaces, e.g. a comma in en-US.
                    builder.AppendLine(currValMsg + System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator + "    " + calDateMsg);
                    builder.AppendLine();
                }
            }
        }

        #endregion Printing

        #region Runstate monitoring

        void onTick(object sender, EventArgs e)
        {
            // Both button states follow the run state; only instrument calibration also needs the
            // application's permission flag.
            bool calibrateOK = canCalibrate;

            doInstrCalBtn.Enabled = calibrateOK;
            doClampCalibrationBtn.Enabled = (_instr.RunState == RunState.IDLE);
        }

        bool canCalibrate
        {
            get
            {
                // Calibration is allowed only when an instrument is set, it is idle and the
                // application reports it may calibrate.
                if (_instr != null && _instr.RunState == RunState.IDLE && MainApp.App.GuardianCanCalibrate)
                    return true;

                return false;
            }
        }
        #endregion



        #region Designer
        /// <summary>
        /// timer1 was created with the components container, so disposing the container also stops
        /// and disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The flow panel order is the on-screen order, so leveling appears above force here even
        /// though the print order puts force first. The button panels sit after each group.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalSummarySet));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.forceCalSummary = new CalroVex.CommonComponents.RheologyGeneralUI.CalibrationSummary();
            this.levelingCalSummary = new CalroVex.CommonComponents.RheologyGeneralUI.CalibrationSummary();
            this.phaseCalSummary = new CalroVex.CommonComponents.RheologyGeneralUI.CalibrationSummary();
            this.tempOffsetCalSummary = new CalroVex.CommonComponents.RheologyGeneralUI.CalibrationSummary();
            this.instrButtonPanel = new System.Windows.Forms.Panel();
            this.doInstrCalBtn = new System.Windows.Forms.Button();
            this.clampSummaryHeader = new CalroVex.CommonComponents.RheologyGeneralUI.CalibrationSummaryHeader();
            this.clampMassCalSummary = new CalroVex.CommonComponents.RheologyGeneralUI.CalibrationSummary();
            this.refDisplCalSummary = new CalroVex.CommonComponents.RheologyGeneralUI.CalibrationSummary();
            this.complianceCalSummary = new CalroVex.CommonComponents.RheologyGeneralUI.CalibrationSummary();
            this.clampButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.doClampCalibrationBtn = new System.Windows.Forms.Button();
            this.printCalReportBtn = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.flowLayoutPanel1.SuspendLayout();
            this.instrButtonPanel.SuspendLayout();
            this.clampButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.flowLayoutPanel1.Controls.Add(this.levelingCalSummary);
            this.flowLayoutPanel1.Controls.Add(this.forceCalSummary);
            this.flowLayoutPanel1.Controls.Add(this.phaseCalSummary);
            this.flowLayoutPanel1.Controls.Add(this.tempOffsetCalSummary);
            this.flowLayoutPanel1.Controls.Add(this.instrButtonPanel);
            this.flowLayoutPanel1.Controls.Add(this.clampSummaryHeader);
            this.flowLayoutPanel1.Controls.Add(this.clampMassCalSummary);
            this.flowLayoutPanel1.Controls.Add(this.refDisplCalSummary);
            this.flowLayoutPanel1.Controls.Add(this.complianceCalSummary);
            this.flowLayoutPanel1.Controls.Add(this.clampButtonPanel);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // forceCalSummary
            // 
            resources.ApplyResources(this.forceCalSummary, "forceCalSummary");
            this.forceCalSummary.BackColor = System.Drawing.SystemColors.Window;
            this.forceCalSummary.CalDate = new System.DateTime(((long)(0)));
            this.forceCalSummary.HeaderText = "<<heading>>";
            this.forceCalSummary.Name = "forceCalSummary";
            this.forceCalSummary.SizeToParent = false;
            // 
            // levelingCalSummary
            // 
            resources.ApplyResources(this.levelingCalSummary, "levelingCalSummary");
            this.levelingCalSummary.BackColor = System.Drawing.SystemColors.Window;
            this.levelingCalSummary.CalDate = new System.DateTime(((long)(0)));
            this.levelingCalSummary.HeaderText = "<<heading>>";
            this.levelingCalSummary.Name = "levelingCalSummary";
            this.levelingCalSummary.SizeToParent = false;
            // 
            // phaseCalSummary
            // 
            resources.ApplyResources(this.phaseCalSummary, "phaseCalSummary");
            this.phaseCalSummary.BackColor = System.Drawing.SystemColors.Window;
            this.phaseCalSummary.CalDate = new System.DateTime(((long)(0)));
            this.phaseCalSummary.HeaderText = "<<heading>>";
            this.phaseCalSummary.Name = "phaseCalSummary";
            this.phaseCalSummary.SizeToParent = false;
            // 
            // tempOffsetCalSummary
            // 
            resources.ApplyResources(this.tempOffsetCalSummary, "tempOffsetCalSummary");
            this.tempOffsetCalSummary.BackColor = System.Drawing.SystemColors.Window;
            this.tempOffsetCalSummary.CalDate = new System.DateTime(((long)(0)));
            this.tempOffsetCalSummary.HeaderText = "<<heading>>";
            this.tempOffsetCalSummary.Name = "tempOffsetCalSummary";
            this.tempOffsetCalSummary.SizeToParent = false;
            // 
            // instrButtonPanel
            // 
            resources.ApplyResources(this.instrButtonPanel, "instrButtonPanel");
            this.instrButtonPanel.Controls.Add(this.doInstrCalBtn);
            this.instrButtonPanel.Name = "instrButtonPanel";
            // 
            // doInstrCalBtn
            // 
            resources.ApplyResources(this.doInstrCalBtn, "doInstrCalBtn");
            this.doInstrCalBtn.Name = "doInstrCalBtn";
            this.doInstrCalBtn.UseVisualStyleBackColor = true;
            this.doInstrCalBtn.Click += new System.EventHandler(this.onDoInstrumentCalibration);
            // 
            // clampSummaryHeader
            // 
            resources.ApplyResources(this.clampSummaryHeader, "clampSummaryHeader");
            this.clampSummaryHeader.Name = "clampSummaryHeader";
            // 
            // clampMassCalSummary
            // 
            resources.ApplyResources(this.clampMassCalSummary, "clampMassCalSummary");
            this.clampMassCalSummary.BackColor = System.Drawing.SystemColors.Window;
            this.clampMassCalSummary.CalDate = new System.DateTime(((long)(0)));
            this.clampMassCalSummary.HeaderText = "<<heading>>";
            this.clampMassCalSummary.Name = "clampMassCalSummary";
            this.clampMassCalSummary.SizeToParent = false;
            // 
            // refDisplCalSummary
            // 
            resources.ApplyResources(this.refDisplCalSummary, "refDisplCalSummary");
            this.refDisplCalSummary.BackColor = System.Drawing.SystemColors.Window;
            this.refDisplCalSummary.CalDate = new System.DateTime(((long)(0)));
            this.refDisplCalSummary.HeaderText = "<<heading>>";
            this.refDisplCalSummary.Name = "refDisplCalSummary";
            this.refDisplCalSummary.SizeToParent = false;
            // 
            // complianceCalSummary
            // 
            resources.ApplyResources(this.complianceCalSummary, "complianceCalSummary");
            this.complianceCalSummary.BackColor = System.Drawing.SystemColors.Window;
            this.complianceCalSummary.CalDate = new System.DateTime(((long)(0)));
            this.complianceCalSummary.HeaderText = "<<heading>>";
            this.complianceCalSummary.Name = "complianceCalSummary";
            this.complianceCalSummary.SizeToParent = false;
            // 
            // clampButtonPanel
            // 
            resources.ApplyResources(this.clampButtonPanel, "clampButtonPanel");
            this.clampButtonPanel.Controls.Add(this.doClampCalibrationBtn);
            this.clampButtonPanel.Controls.Add(this.printCalReportBtn);
            this.clampButtonPanel.Name = "clampButtonPanel";
            // 
            // doClampCalibrationBtn
            // 
            resources.ApplyResources(this.doClampCalibrationBtn, "doClampCalibrationBtn");
            this.doClampCalibrationBtn.Name = "doClampCalibrationBtn";
            this.doClampCalibrationBtn.UseVisualStyleBackColor = true;
            this.doClampCalibrationBtn.Click += new System.EventHandler(this.onDoClampCalibration);
            // 
            // printCalReportBtn
            // 
            resources.ApplyResources(this.printCalReportBtn, "printCalReportBtn");
            this.printCalReportBtn.Name = "printCalReportBtn";
            this.printCalReportBtn.UseVisualStyleBackColor = true;
            this.printCalReportBtn.Click += new System.EventHandler(this.onPrintInstrumentCalibration);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.onTick);
            // 
            // CalSummarySet
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "CalSummarySet";
            this.Load += new System.EventHandler(this.onLoad);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.instrButtonPanel.ResumeLayout(false);
            this.instrButtonPanel.PerformLayout();
            this.clampButtonPanel.ResumeLayout(false);
            this.clampButtonPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region Fields
        private IContainer components = null;
        private FlowLayoutPanel flowLayoutPanel1;
        private CalibrationSummaryHeader clampSummaryHeader;
        private CalibrationSummary forceCalSummary;
        private CalibrationSummary levelingCalSummary;
        private CalibrationSummary clampMassCalSummary;
        private CalibrationSummary refDisplCalSummary;
        private CalibrationSummary complianceCalSummary;
        private CalibrationSummary phaseCalSummary;
        private Panel instrButtonPanel;
        private Button doInstrCalBtn;
        private FlowLayoutPanel clampButtonPanel;
        private Button doClampCalibrationBtn;
        private Button printCalReportBtn;
        private CalibrationSummary tempOffsetCalSummary;
        /// <summary>
        /// Runs onTick at the timer's default interval once SetCalSections enables it; no interval
        /// is set here.
        /// </summary>
        private Timer timer1;
        #endregion
    }
}
