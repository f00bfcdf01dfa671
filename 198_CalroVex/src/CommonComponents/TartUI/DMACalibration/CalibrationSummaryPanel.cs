/*
 * Shows a floating calibration report that lists tool mass, compliance and film compliance results
 * for the selected DMA clamp. The constructor builds the designer controls and then calls init,
 * which fills the summary and subscribes to geometry selection changes. Each later change rebuilds
 * the summary for the newly selected geometry. Dispose removes that subscription, and PrintString
 * passes through the summary control's text.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;

using CalroVex.AresLink.TartDBWrapper;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Panels;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.TartUI.DMACalibration
{
    public class CalibrationSummaryPanel : TartPanelBase, ITartPanelPrint
    {
        public const string KeyStr = "CalibrationSummaryPanel";
        private readonly ITartInstrument instrument;
        private readonly IVariablePreferences varPrefs;
        private CalSummarySet calSummarySet1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Property to return the string to print for this panel - implements ITartPrintPanel
        /// </summary>
        public string PrintString
        {
            get
            {
                return calSummarySet1.PrintString;
            }
        }

        public CalibrationSummaryPanel()
        {
            InitializeComponent();
        }

        public CalibrationSummaryPanel(ITartInstrument instr, IVariablePreferences varPrefs)
            : base(KeyStr, instr.SuperTart)
        {
            instrument = instr;
            this.varPrefs = varPrefs;
            DockPref = DockOperationType.FloatingWindow;

            // Must run before init, because init fills calSummarySet1, and that control is only
            // created here.
            InitializeComponent();
            init();
        }

        protected override void init()
        {
            Title = "Calibration Report";
            ImageName = "TAGears";

            base.init();
            // Returns the geometry manager it used, so the subscription is made on that same
            // manager.
            IGeometryManager geomManager = InitializeSummary();
            geomManager.SelectedGeometryChanged += geomMgr_SelectedGeometryChanged;
        }

        /// <summary>
        /// Initialize the summary display panels
        /// </summary>
        /// <returns></returns>
        protected IGeometryManager InitializeSummary()
        {
            // The instrument handed to the summary comes from the application object, while the
            // geometry manager comes from the instrument field.
            IHasInstrument mainApp = Utils.MainApp.App as IHasInstrument;
            IGeometryManager geomMgr = GetGeometryManager();
            // Null when the selected geometry is not a DMA clamp geometry; that null is passed to
            // SetCalSections as is.
            DMAClampGeometry clamp = geomMgr.SelectedGeometry as DMAClampGeometry;

            // Fixes which calibration modes the summary covers, in this list order.
            List<DMACalMode> modes = new List<DMACalMode>() { DMACalMode.ToolMass, DMACalMode.Compliance, DMACalMode.FilmCompliance };
            AresG2Instrument ares = mainApp.Instrument as AresG2Instrument;
            calSummarySet1.SetCalSections(ares, clamp, modes);

            return geomMgr;
        }

        private void geomMgr_SelectedGeometryChanged(object sender, Utils.AppDocEventArgs e)
        {
            // Rebuilds the whole summary on every selection change, using whichever geometry is
            // selected at that time.
            InitializeSummary();
        }

        private void DisposeMain()
        {
            // The parameterless designer constructor leaves instrument null; returning here avoids
            // asking for a geometry manager that was never subscribed.
            if (instrument == null)
            {
                return;
            }
            IGeometryManager geomMgr = GetGeometryManager();
            geomMgr.SelectedGeometryChanged -= geomMgr_SelectedGeometryChanged;
        }

        private IGeometryManager GetGeometryManager()
        {
            return (instrument as IInstrumentGeometry).GeometryManager;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Runs whether or not disposing is true, so the handler is removed on either path.
            DisposeMain();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.calSummarySet1 = new CalSummarySet();
            this.SuspendLayout();
            // 
            // calSummarySet1
            // 
            this.calSummarySet1.AutoSize = true;
            this.calSummarySet1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.calSummarySet1.BackColor = System.Drawing.SystemColors.Window;
            this.calSummarySet1.Location = new System.Drawing.Point(3, 3);
            this.calSummarySet1.Name = "calSummarySet1";
            this.calSummarySet1.Size = new System.Drawing.Size(404, 438);
            this.calSummarySet1.TabIndex = 0;
            // 
            // CalibrationSummaryPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.calSummarySet1);
            this.Name = KeyStr;
            this.Size = new System.Drawing.Size(410, 444);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
