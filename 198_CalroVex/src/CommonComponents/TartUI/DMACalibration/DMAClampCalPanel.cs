/*
 * Hosts the mass, compliance and film-compliance clamp calibration sections in a top-down flow
 * layout and shows or hides them according to the clamp currently selected on the instrument. The
 * instrument constructor builds the controls, then init registers each section in calSections,
 * makes this panel their CalMgr and runs UpdateFromClamp. When the geometry manager reports a new
 * selected geometry, the panel refreshes the sections, resets the mass section and retitles the
 * enclosing CalDocTab with the clamp's name and image. handleInstrEvents attaches or detaches that
 * handler depending on its flag.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using CalroVex.CommonComponents.TartUI.DocTabs;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;

#endregion Using Directives

namespace CalroVex.CommonComponents.TartUI.DMACalibration
{
    /// <summary>
    /// User control presenting the descriptions and controls for all of the DMA clamp calibrations.
    /// </summary>
    public partial class DMAClampCalPanel : CalPanelBase
    {
        /// <summary>
        /// Passed to the base constructor and also used as the control's Name in
        /// InitializeComponent.
        /// </summary>
        public const string KeyStr = "DMAClampCalPanel";

        #region Constructor

        /// <summary>
        /// Only builds the controls; without init the sections get no CalMgr and are not added to
        /// calSections.
        /// </summary>
        public DMAClampCalPanel()
        {
            InitializeComponent();
        }

        public DMAClampCalPanel(ITartInstrument instr, IVariablePreferences varPrefs)
            : base(KeyStr, instr, varPrefs)
        {
            DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.AddTabbedMdiHorizontal;

            InitializeComponent();

            // Must run after InitializeComponent, because init reads the section fields created
            // there.
            init();
        }

        protected override void init()
        {
            base.init();

            calSections.Add(massClampCalSection1);
            calSections.Add(complianceClampCalSection1);
            calSections.Add(complianceFilmCalSection1);

            massClampCalSection1.CalMgr = this;
            complianceClampCalSection1.CalMgr = this;
            complianceFilmCalSection1.CalMgr = this;

            // Only the mass section is switched on here; the other two keep the designer's false.
            massClampCalSection1.ShowCalibration = true;

            UpdateFromClamp();
        }

        private void UpdateFromClamp()
        {
            AresG2Instrument instr = instrument as AresG2Instrument;
            DMAClampGeometry clamp = SelectedClamp;

            // With no clamp selected, all sections hide and only the prompt label shows.
            massClampCalSection1.Visible = clamp != null;
            complianceClampCalSection1.Visible = clamp != null;
            complianceFilmCalSection1.Visible = clamp != null;
            labelSelectClamp.Visible = (clamp == null);
            if (clamp != null)
            {
                // The visibility assignments after these calls decide what is finally shown.
                massClampCalSection1.UpdateFromClamp(instr, clamp);
                complianceClampCalSection1.UpdateFromClamp(instr, clamp);
                complianceFilmCalSection1.UpdateFromClamp(instr, clamp);
                complianceFilmCalSection1.Visible = clamp.ShowFilmCompliance;

                //special case - show zero-offset interia
                // stack - V0652
                if (clamp.GeomType == SimpleStep.SimpleStepGeometry.SimpleStepGeomType.InterStackZeroInert)
                {
                    // This geometry type shows the compliance section whatever its ShowCompliance
                    // and ShowZeroOffset flags say.
                    complianceClampCalSection1.Visible = true;
                }
                else if (clamp.GeomSet == SimpleStep.SimpleStepGeometry.SimpleStepGeomSet.DMA
                    && clamp.GeomType == SimpleStep.SimpleStepGeometry.SimpleStepGeomType.ScrewDMA
                    )
                {
                    complianceClampCalSection1.Visible = false;
                }
                else
                {
                    // Either flag is enough, e.g. ShowCompliance false with ShowZeroOffset true
                    // still shows the section.
                    complianceClampCalSection1.Visible = clamp.ShowCompliance || clamp.ShowZeroOffset;
                }
            }
        }
        #endregion


        protected override bool handleInstrEvents(bool bHandle)
        {
            AresG2Instrument instr = instrument as AresG2Instrument;
            // The cast result is used without a null check, so this path needs an
            // AresG2Instrument.
            var geomMgr = instr.GeometryManager;

            if (bHandle) geomMgr.SelectedGeometryChanged += new EventHandler<AppDocEventArgs>(geomMgr_SelectedGeometryChanged);
            else geomMgr.SelectedGeometryChanged -= new EventHandler<AppDocEventArgs>(geomMgr_SelectedGeometryChanged);

            return base.handleInstrEvents(bHandle);
        }

        void geomMgr_SelectedGeometryChanged(object sender, AppDocEventArgs e)
        {
            DMAClampGeometry clamp = SelectedClamp;

            System.Diagnostics.Trace.WriteLine("geomMgr_SelectedGeometryChanged: " + (clamp != null ? clamp.Name : String.Empty));
            UpdateFromClamp();

            // Runs after UpdateFromClamp, so the reset applies with the new clamp already loaded.
            forceSectionReset();

            //change the tab title to match the new clamp
            var ddh = Parent;
            if (ddh != null && clamp != null)
            {
                // The tab sits two levels up: this panel's parent, then that parent's parent.
                CalDocTab tab = ddh.Parent as CalDocTab;
                if (tab != null)
                {
                    tab.Title = clamp.Name;
                    tab.Image = clamp.TypeImage.ToBitmap();
                    // Called after Title and Image are set so the header shows both.
                    tab.RefreshHeader();
                }
            }
        }

        /// <summary>
        /// The clamp geometry has changed (e.g.because the furnace type changed). Force all sections to reset.
        /// </summary>
        private void forceSectionReset()
        {
            // Only the mass section is reset; the compliance sections are left as they are.
            massClampCalSection1.ForceReset();
        }
    }
   
}
