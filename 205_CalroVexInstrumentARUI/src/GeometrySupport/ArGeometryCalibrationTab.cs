/*
 * Builds the calibration tab for the current geometry on an AR instrument. It shows only the
 * calibration sections that the geometry, the instrument and the user level allow. The constructor
 * registers eight sections with the base GeometryCalibrationTab. On Load, each section is either
 * connected to the active instrument and geometry or hidden, and a label appears when none was
 * connected. MenuCommandToSection turns a menu command into a section index for the base class.
 * Leaving the tab resets the axial mapping section's touchscreen page.
 */
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.RheologyGeneralUI.GeometrySupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.NonGeometryCalibrations;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;
using UserLevel = CalroVex.Utils.UserLevels;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    public class ArGeometryCalibrationTab : GeometryCalibrationTab
    {
        /// <summary>
        /// The sections sit in flowLayoutPanel1 in designer order, which differs from AddSection
        /// order: friction adjustment comes before rotational mapping there. Reordering one list
        /// does not change the other.
        /// </summary>
        private FlowLayoutPanel flowLayoutPanel1;
        private GeometryInertiaSection geometryInertiaSection;
        private ComplianceCalibrationSection complianceCalibrationSection;
        private GapTemperatureCompensationSection gapTemperatureCompensationSection;
        private BearingFrictionSection bearingFrictionSection;
        private Label noCalibrationsLabel;
        private RotationalMappingSection geometryRotationalMappingSection;
        private FrictionAdjustmentSection frictionAdjustmentSection;
        private AxialMappingSection axialMappingSection;
        private LinearComplianceCalibrationSection linearComplianceCalibrationSection;

        public ArGeometryCalibrationTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings)
        {
            InitializeComponent();

            //Add our sections
            AddSection(geometryInertiaSection);
            // Moving any call here shifts the position of every section added after it.
            AddSection(bearingFrictionSection);
            AddSection(complianceCalibrationSection);
            AddSection(linearComplianceCalibrationSection);
            AddSection(gapTemperatureCompensationSection);
            AddSection(geometryRotationalMappingSection);
            AddSection(frictionAdjustmentSection);
            AddSection(axialMappingSection);
        }

        /// <summary>
        /// Only ARRotationalMapping maps to a section. Any other command, null included, yields -1
        /// (Unknown).
        /// </summary>
        protected override int MenuCommandToSection(string command)
        {
            var eSection = GeometryCalibrationSection.Unknown;

            switch (command)
            {
                case "ARRotationalMapping":
                    eSection = GeometryCalibrationSection.RotationalMapping;
                    break;
            }
            return (int) eSection;
        }

        private enum GeometryCalibrationSection
        {
            Unknown = -1,
            /// <summary>
            /// Must stay equal to the position of the rotational mapping section in the AddSection
            /// order below (zero-based, sixth added).
            /// </summary>
            RotationalMapping = 5
        }

        /// <summary>
        /// Each early return leaves every section and noCalibrationsLabel as the designer set them.
        /// The cases are design mode, no active instrument, a disposed instrument, or a Doc that is
        /// not IHasGeometry.
        /// </summary>
        private void ArGeometryCalibrationTabLoad(object sender, System.EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            var arInstrument = ArUiApplicationHelper.ActiveInstrument;
            if (arInstrument == null || arInstrument.IsDisposed)
            {
                return;
            }

            var hasGeometry = Doc as IHasGeometry;
            CheckParameter.ForAsFailure(hasGeometry, "Doc as IHasGeometry");

            if (hasGeometry == null)
            {
                return;
            }

            var geometry = hasGeometry.Geometry;
            // If the geometry lacks IArGeometryCalibration, no section is connected or hidden.
            // anySectionIsVisible then stays false, so only the label is switched on.
            var hasCalibration = geometry as IArGeometryCalibration;

            var anySectionIsVisible = false;
            if (hasCalibration != null)
            {
                // The first result is assigned and the rest use |= rather than ||. This keeps
                // every ShowCalibrationSection call running, so each disallowed section is still
                // hidden after an earlier one was shown.
                anySectionIsVisible = ShowCalibrationSection(geometry, arInstrument,
                    hasCalibration.AllowCalibrateInertia, geometryInertiaSection);

                anySectionIsVisible |= ShowCalibrationSection(geometry, arInstrument,
                    hasCalibration.AllowCalibrateBearingFriction, bearingFrictionSection);

                anySectionIsVisible |= ShowCalibrationSection(geometry, arInstrument,
                    hasCalibration.AllowCalibrateFrictionAdjustment, frictionAdjustmentSection);

                anySectionIsVisible |= ShowCalibrationSection(geometry, arInstrument,
                    hasCalibration.AllowCalibrateCompliance, complianceCalibrationSection);

                // A TorsionRectangular geometry replaces the compliance section's information
                // text, whether or not that section was connected.
                if (geometry.Type == GeometryType.TorsionRectangular)
                {
                    complianceCalibrationSection.SetText_labelInformationText(Resources.TorsionGeometryComplianceCalInstruction);
                }

                // Linear compliance also needs the user level to compare at or below
                // UserLevel.Service.
                var allowLinearCompliance = hasCalibration.AllowCalibrateLinearCompliance &&
                    MainApp.App.UserLevel <= UserLevel.Service;
                
                anySectionIsVisible |= ShowCalibrationSection(geometry, arInstrument,
                    allowLinearCompliance, linearComplianceCalibrationSection);

                // Gap temperature compensation is withheld on ARES_RHEOLOGY instruments even when
                // the geometry allows it. The instrument is cast to IInstrument to read its type.
                var allowGapTempCompensation = (((IInstrument)arInstrument).InstrumentType != InstrumentType.ARES_RHEOLOGY) &&
                    hasCalibration.AllowCalibrateGapTemperatureCompensation;

                anySectionIsVisible |= ShowCalibrationSection(geometry, arInstrument,
                    allowGapTempCompensation, gapTemperatureCompensationSection);

                // Rotational mapping needs both the permission and the flag for showing it within
                // the geometry.
                anySectionIsVisible |= ShowCalibrationSection(geometry, arInstrument,
                    hasCalibration.AllowRotationalMapping && hasCalibration.ShowRotationalMappingInGeometry,
                    geometryRotationalMappingSection);

                // Any one of the four cases shows axial mapping. For example, a
                // StandardFixtureNeckerCone geometry shows it whatever the instrument supports,
                // while a StandardFixtureSquareBar also needs InstrumentCapability.AxialMapping.
                var showAxialMapping =
                    (arInstrument.DmaBendingEnabled && GeometryArHelper.GetIsLinearGeometry(geometry as RheologyGeometry)) ||
                    (arInstrument.Supports(InstrumentCapability.AxialMapping) && geometry.Type == GeometryType.StandardFixtureSquareBar) ||
                    geometry.Type == GeometryType.StandardFixtureNeckerCone ||
                    geometry.Type == GeometryType.StandardFixtureAxialMapping;

                anySectionIsVisible |= ShowCalibrationSection(geometry, arInstrument,
                    showAxialMapping, axialMappingSection);
            }

            noCalibrationsLabel.Visible = anySectionIsVisible == false;
        }

        /// <summary>
        /// An allowed section is connected to the instrument and geometry and the method returns
        /// true. Otherwise the section is hidden and the method returns false. Only the disallowed
        /// branch sets Visible.
        /// </summary>
        private static bool ShowCalibrationSection(IGeometry geometry,
            IInstrument instrument, bool calibrationAllowed, CalibrationSectionBase section)
        {
            var anySectionIsVisible = false;
            if (calibrationAllowed)
            {
                section.Connect(instrument, geometry);
                anySectionIsVisible = true;
            }
            else
            {
                section.Visible = false;
            }

            return anySectionIsVisible;
        }

        /// <summary>
        /// When the tab loses focus, a visible axial mapping section is set back to touchscreen
        /// calibration page 0. A hidden one is left as it is.
        /// </summary>
        private void ArGeometryCalibrationTab_Leave(object sender, System.EventArgs e)
        {
            if (axialMappingSection.Visible)
                axialMappingSection.SetTouchscreenCalibrationPage(0);
        }

        /// <summary>
        /// linearComplianceCalibrationSection takes its resources and its Name from the key
        /// linearComplianceCalibrationSection1, not from its field name. Renaming that key means
        /// renaming the matching resource entries too.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArGeometryCalibrationTab));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.geometryInertiaSection = new CalroVex.InstrumentARUI.GeometrySupport.GeometryInertiaSection();
            this.bearingFrictionSection = new CalroVex.InstrumentARUI.GeometrySupport.BearingFrictionSection();
            this.complianceCalibrationSection = new CalroVex.InstrumentARUI.GeometrySupport.ComplianceCalibrationSection();
            this.gapTemperatureCompensationSection = new CalroVex.InstrumentARUI.GeometrySupport.GapTemperatureCompensationSection();
            this.frictionAdjustmentSection = new CalroVex.InstrumentARUI.GeometrySupport.FrictionAdjustmentSection();
            this.geometryRotationalMappingSection = new CalroVex.InstrumentARUI.NonGeometryCalibrations.RotationalMappingSection();
            this.axialMappingSection = new CalroVex.InstrumentARUI.NonGeometryCalibrations.AxialMappingSection();
            this.noCalibrationsLabel = new System.Windows.Forms.Label();
            this.linearComplianceCalibrationSection = new CalroVex.InstrumentARUI.GeometrySupport.LinearComplianceCalibrationSection();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.geometryInertiaSection);
            this.flowLayoutPanel1.Controls.Add(this.bearingFrictionSection);
            this.flowLayoutPanel1.Controls.Add(this.complianceCalibrationSection);
            this.flowLayoutPanel1.Controls.Add(this.linearComplianceCalibrationSection);
            this.flowLayoutPanel1.Controls.Add(this.gapTemperatureCompensationSection);
            this.flowLayoutPanel1.Controls.Add(this.frictionAdjustmentSection);
            this.flowLayoutPanel1.Controls.Add(this.geometryRotationalMappingSection);
            this.flowLayoutPanel1.Controls.Add(this.axialMappingSection);
            this.flowLayoutPanel1.Controls.Add(this.noCalibrationsLabel);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // geometryInertiaSection
            // 
            resources.ApplyResources(this.geometryInertiaSection, "geometryInertiaSection");
            this.geometryInertiaSection.BackColor = System.Drawing.SystemColors.Window;
            this.geometryInertiaSection.Name = "geometryInertiaSection";
            this.geometryInertiaSection.ShowCalibration = false;
            this.geometryInertiaSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.NotRequired;
            // 
            // bearingFrictionSection
            // 
            resources.ApplyResources(this.bearingFrictionSection, "bearingFrictionSection");
            this.bearingFrictionSection.BackColor = System.Drawing.SystemColors.Window;
            this.bearingFrictionSection.Name = "bearingFrictionSection";
            this.bearingFrictionSection.ShowCalibration = false;
            this.bearingFrictionSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.NotRequired;
            // 
            // complianceCalibrationSection
            // 
            resources.ApplyResources(this.complianceCalibrationSection, "complianceCalibrationSection");
            this.complianceCalibrationSection.BackColor = System.Drawing.SystemColors.Window;
            this.complianceCalibrationSection.Name = "complianceCalibrationSection";
            this.complianceCalibrationSection.ShowCalibration = false;
            this.complianceCalibrationSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.NotRequired;
            // 
            // gapTemperatureCompensationSection
            // 
            resources.ApplyResources(this.gapTemperatureCompensationSection, "gapTemperatureCompensationSection");
            this.gapTemperatureCompensationSection.BackColor = System.Drawing.SystemColors.Window;
            this.gapTemperatureCompensationSection.Name = "gapTemperatureCompensationSection";
            this.gapTemperatureCompensationSection.ShowCalibration = false;
            this.gapTemperatureCompensationSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.NotRequired;
            // 
            // frictionAdjustmentSection
            // 
            resources.ApplyResources(this.frictionAdjustmentSection, "frictionAdjustmentSection");
            this.frictionAdjustmentSection.BackColor = System.Drawing.SystemColors.Window;
            this.frictionAdjustmentSection.Name = "frictionAdjustmentSection";
            this.frictionAdjustmentSection.ShowCalibration = false;
            this.frictionAdjustmentSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.NotRequired;
            // 
            // geometryRotationalMappingSection
            // 
            this.geometryRotationalMappingSection.AttachedToGeometry = true;
            resources.ApplyResources(this.geometryRotationalMappingSection, "geometryRotationalMappingSection");
            this.geometryRotationalMappingSection.BackColor = System.Drawing.SystemColors.Window;
            this.geometryRotationalMappingSection.Name = "geometryRotationalMappingSection";
            this.geometryRotationalMappingSection.ShowCalibration = false;
            this.geometryRotationalMappingSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.NotRequired;
            // 
            // axialMappingSection
            // 
            resources.ApplyResources(this.axialMappingSection, "axialMappingSection");
            this.axialMappingSection.BackColor = System.Drawing.SystemColors.Window;
            this.axialMappingSection.Name = "axialMappingSection";
            this.axialMappingSection.ShowCalibration = false;
            this.axialMappingSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.NotRequired;
            // 
            // noCalibrationsLabel
            // 
            resources.ApplyResources(this.noCalibrationsLabel, "noCalibrationsLabel");
            this.noCalibrationsLabel.Name = "noCalibrationsLabel";
            // 
            // linearComplianceCalibrationSection1
            // 
            resources.ApplyResources(this.linearComplianceCalibrationSection, "linearComplianceCalibrationSection1");
            this.linearComplianceCalibrationSection.BackColor = System.Drawing.SystemColors.Window;
            this.linearComplianceCalibrationSection.Name = "linearComplianceCalibrationSection1";
            this.linearComplianceCalibrationSection.ShowCalibration = false;
            this.linearComplianceCalibrationSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.NotRequired;
            // 
            // ArGeometryCalibrationTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "ArGeometryCalibrationTab";
            this.Load += new System.EventHandler(this.ArGeometryCalibrationTabLoad);
            this.Leave += new System.EventHandler(this.ArGeometryCalibrationTab_Leave);
            this.Controls.SetChildIndex(this.flowLayoutPanel1, 0);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
