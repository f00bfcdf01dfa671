/*
 * Shows the geometry calibration sections that apply to the current document's geometry, under a
 * header with the geometry's name and type icon. The constructor first builds a
 * TartGeometryCalWrapper from the application's instrument, when the application exposes one. It
 * then creates the designer controls and offers each of the three sections the geometry. A section
 * that accepts is given the wrapper and document and recorded in calSections; a section that
 * declines is taken out of the flow panel. The "no calibrations" label is shown only when no
 * section accepted, and Dispose unhooks the wrapper's state event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.TartUI.GeometrySupport;
using CalroVex.CommonComponents.TartUI.Panels;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.InstrumentGeneralUI;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.GeometrySupport
{
    public class AresGeomCalTab : CalroVex.Utils.DocTabBase
    {
        protected TartGeometryCalWrapper calWrapper;

        public AresGeomCalTab(CalroVex.Utils.IAppDoc doc, CalroVex.Utils.IAppViewSettings settings)
            : base(doc, settings)
        {
            this.Title = CalroVex.CommonComponents.TartUI.Properties.Resources.AresGeomCalTabTitle;
            this.ToolTipText = CalroVex.CommonComponents.TartUI.Properties.Resources.AresGeomCalTabTooltip;

            // geomDoc is null when the document does not implement IHasGeometry or its Geometry is
            // not an IGeometry; the header is then left at its designer defaults.
            IGeometry geomDoc = doc as IHasGeometry != null ? (doc as IHasGeometry).Geometry as IGeometry : null;

            IHasInstrument appHasInstr = CalroVex.Utils.MainApp.App as IHasInstrument;
            if (appHasInstr != null)
            {
                // calWrapper stays null when the application does not implement IHasInstrument,
                // and the instrument goes in through "as", so any instrument other than
                // AresG2Instrument arrives as null. The wrapper must exist before SetSectionDoc
                // runs, because each accepted section receives it.
                this.calWrapper = new TartGeometryCalWrapper(appHasInstr.Instrument as AresG2Instrument);
                this.calWrapper.InstrGeom = geomDoc as RheologyGeometry;
                this.calWrapper.OnCalStateChanged += calWrapper_OnCalStateChanged;
            }

            // Must run before the SetSectionDoc calls, since the section fields are created here.
            InitializeComponent();

            this.SetSectionDoc(this.geomMassCalSection, doc);
            this.SetSectionDoc(this.geomToolAlignmentSection, doc);
            this.SetSectionDoc(this.geomGapTempCompSection, doc);

            if (geomDoc != null)
            {
                this.headerControl.HeaderText = geomDoc.Name;

                if (geomDoc.TypeImage != null)
                {
                    // The icon is only needed to produce a 32x32 bitmap, so it is disposed once
                    // ToBitmap has made its copy.
                    using (var icon = new Icon(geomDoc.TypeImage, new Size(32, 32)))
                    {
                        this.headerControl.HeaderImage = icon.ToBitmap();
                    }
                }
            }

            // Depends on the three SetSectionDoc calls above having filled calSections.
            this.noCalibrationsLabel.Visible = this.calSections.Count == 0;
        }

        private void calWrapper_OnCalStateChanged(GeomCalState cs)
        {
        }

        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new GeometryCalibrationViewSettings();
        }

        /// <summary>
        /// Holds only the sections whose ShowSection accepted the geometry; its count drives the
        /// "no calibrations" label.
        /// </summary>
        private List<AresCalibrationSectionBase> calSections = new List<AresCalibrationSectionBase>();
        private FlowLayoutPanel flowLayoutPanel1;
        private Label noCalibrationsLabel;
        private GeomMassCalSection geomMassCalSection;
        private ToolAlignmentSection geomToolAlignmentSection;
        private GeomGapTempCalSection geomGapTempCompSection;
        private TriosHeaderControl headerControl;

        private void SetSectionDoc(AresCalibrationSectionBase calSection, IAppDoc doc)
        {
            // At design time no section is set up or removed, and calSections stays empty.
            if (!this.DesignMode)
            {
                IGeometry geomDoc = doc as IHasGeometry != null ? (doc as IHasGeometry).Geometry as IGeometry : null;

                // The section decides for itself from the geometry, which may be null.
                if (calSection.ShowSection(geomDoc))
                {
                    calSection.SetGeomDoc(this.calWrapper, doc, geomDoc);
                    this.calSections.Add(calSection);
                }
                // this removes the section, but leaves an empty area if section is removed
                else this.flowLayoutPanel1.Controls.Remove(calSection);
            }
        }

        private void AresGeomCalTabLoad(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing keeps the wrapper from holding a reference to a disposed tab; the null
            // check covers the case where no wrapper was built.
            if (this.calWrapper != null)
                this.calWrapper.OnCalStateChanged -= calWrapper_OnCalStateChanged;

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresGeomCalTab));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.geomMassCalSection = new CalroVex.CommonComponents.TartUI.GeometrySupport.GeomMassCalSection();
            this.geomToolAlignmentSection = new CalroVex.CommonComponents.TartUI.GeometrySupport.ToolAlignmentSection();
            this.geomGapTempCompSection = new CalroVex.CommonComponents.TartUI.GeometrySupport.GeomGapTempCalSection();
            this.noCalibrationsLabel = new System.Windows.Forms.Label();
            this.headerControl = new CalroVex.InstrumentGeneralUI.TriosHeaderControl();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.geomMassCalSection);
            this.flowLayoutPanel1.Controls.Add(this.geomToolAlignmentSection);
            this.flowLayoutPanel1.Controls.Add(this.geomGapTempCompSection);
            this.flowLayoutPanel1.Controls.Add(this.noCalibrationsLabel);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // geomMassCalSection
            // 
            resources.ApplyResources(this.geomMassCalSection, "geomMassCalSection");
            this.geomMassCalSection.BackColor = System.Drawing.SystemColors.Window;
            this.geomMassCalSection.Name = "geomMassCalSection";
            this.geomMassCalSection.ShowCalibration = false;
            this.geomMassCalSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.Unknown;
            // 
            // geomToolAlignmentSection
            // 
            resources.ApplyResources(this.geomToolAlignmentSection, "geomToolAlignmentSection");
            this.geomToolAlignmentSection.BackColor = System.Drawing.SystemColors.Window;
            this.geomToolAlignmentSection.Name = "geomToolAlignmentSection";
            this.geomToolAlignmentSection.ShowCalibration = false;
            this.geomToolAlignmentSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.Unknown;
            // 
            // geomGapTempCompSection
            // 
            resources.ApplyResources(this.geomGapTempCompSection, "geomGapTempCompSection");
            this.geomGapTempCompSection.BackColor = System.Drawing.SystemColors.Window;
            this.geomGapTempCompSection.Name = "geomGapTempCompSection";
            this.geomGapTempCompSection.ShowCalibration = false;
            this.geomGapTempCompSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.Unknown;
            // 
            // noCalibrationsLabel
            // 
            resources.ApplyResources(this.noCalibrationsLabel, "noCalibrationsLabel");
            this.noCalibrationsLabel.Name = "noCalibrationsLabel";
            // 
            // headerControl
            // 
            resources.ApplyResources(this.headerControl, "headerControl");
            this.headerControl.HeaderImage = null;
            this.headerControl.Name = "headerControl";
            // 
            // AresGeomCalTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.headerControl);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "AresGeomCalTab";
            this.Load += new System.EventHandler(this.AresGeomCalTabLoad);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
