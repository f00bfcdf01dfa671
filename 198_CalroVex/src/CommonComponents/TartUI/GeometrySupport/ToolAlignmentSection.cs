/*
 * Hosts the tool alignment (orientation angle) calibration panel under a collapsible expander on
 * the geometry calibration tab. The constructor builds the controls, then hands the base class the
 * mode, the date scalar, the panel and the expander. Unlike the mass and gap sections, the heading
 * shows no geometry value, only the calibration date from GetCalDate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.TartUI.Panels;
using CalroVex.Misc.CustomControls;

namespace CalroVex.CommonComponents.TartUI.GeometrySupport
{
    /// <summary>
    /// Geometry section of the ARES G2 geometry calibration tab for the tool alignment (orientation angle) calibration: shows the date of the last alignment in its heading.
    /// </summary>
    public class ToolAlignmentSection : AresCalibrationSectionBase
    {
        private ControlExpander controlExpander;
        private Panel panelCalibration;
        private TartPanel tartPanel;

        public ToolAlignmentSection()
        {
            InitializeComponent();
            CalMode = GeomCalMode.OrientationAngle;
            CalDateScalarId = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds.GeometryToolAlignmentCalDate;
            calTartPanel = tartPanel;
            Expander = controlExpander;
        }

        protected override void ShowCurrentValueInHeader()
        {
            // The heading carries the date of the last alignment ("None" when never aligned).
            string calDate = Geometry != null ? GetCalDate() : string.Empty;
            // The second placeholder is always blank here, and with no Geometry the date is blank
            // too.
            HeaderText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.GeomOrientationAngleHeader, calDate, string.Empty);
        }

        private void InitializeComponent()
        {
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.Panel();
            this.tartPanel = new CalroVex.CommonComponents.TartUI.TartPanel();
            this.panelCalibration.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlExpander
            // 
            this.controlExpander.AttachedPanel = this.panelCalibration;
            this.controlExpander.BackColor = System.Drawing.Color.Transparent;
            this.controlExpander.ExclusiveOpen = true;
            this.controlExpander.ExpandedState = false;
            this.controlExpander.ForwardFocus = false;
            this.controlExpander.Location = new System.Drawing.Point(3, 37);
            this.controlExpander.Name = "controlExpander";
            this.controlExpander.SimpleExpander = true;
            this.controlExpander.Size = new System.Drawing.Size(665, 20);
            this.controlExpander.ExpanderText = "Tool Alignment";
            // 
            // panelCalibration
            // 
            this.panelCalibration.Controls.Add(this.tartPanel);
            this.panelCalibration.Location = new System.Drawing.Point(3, 60);
            this.panelCalibration.Name = "panelCalibration";
            this.panelCalibration.Size = new System.Drawing.Size(392, 100);
            // 
            // tartPanel
            // 
            this.tartPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tartPanel.Name = "tartPanel";
            // 
            // ToolAlignmentSection
            // 
            this.Controls.Add(this.controlExpander);
            this.Controls.Add(this.panelCalibration);
            this.Name = "ToolAlignmentSection";
            this.panelCalibration.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
