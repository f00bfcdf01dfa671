using System;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    /// <summary>
    /// Tab holding the calibrations that do not depend on the geometry: inertia, rotational mapping
    /// and oscillatory mapping.
    /// </summary>
    public class InstrumentCalibrationTab : CalibrationTabBase
    {
        #region Public Interface

        /// <summary>
        /// Primary Constructor.
        /// </summary>
        /// <param name="doc">
        /// The AppDoc used to access uembedded files.
        /// </param>
        /// <param name="settings">
        /// The settings for this calibration page.
        /// </param>
        public InstrumentCalibrationTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            // The sections must exist before they are registered, so InitializeComponent comes
            // first.
            this.InitializeComponent();

            // The sections are registered in display order.
            this.AddSection(this.inertiaSection);
            this.AddSection(this.rotationalMappingSection);
            this.AddSection(this.oscillatoryMappingSection);

            // This hides oscillatory mapping straight away when the active instrument does not
            // support it.
            this.UpdateControls();

            // DHR instruments get their own header image, and DHR X models a separate one; any
            // other instrument keeps the AR image.
            this.HeaderImage = ArUiApplicationHelper.ActiveInstrument.IsDhrInstrument 
                ?
                    ArUiApplicationHelper.ActiveInstrument.IsDhrXInstrument ? Resources.HRXLarge : Resources.dhrinstrument_large 
                :  
                    Resources.arinstrument_large;

            // get the geometry manager so we can update the page when a geometry type change
            IGeometryManager geometryManager = this.InstrumentGeometry.GeometryManager;

            // With no geometry manager, visibility is only refreshed at construction.
            if (geometryManager != null)
            {
                // Set up an event to be notified when the user makes a selection.
                geometryManager.SelectedGeometryChanged += this.GeometryManagerSelectedGeometryChanged;
                this.subscribedGeometryManager = geometryManager;
            }
        }// InstrumentCalibrationTab

        /// <summary>
        /// Constructor for the designer.
        /// </summary>
        public InstrumentCalibrationTab()
        {
            // Do nothing here.
            // Doing anything here causes the designer to fail.
        }// InstrumentCalibrationTab

        /// <summary>
        /// The current instrument
        /// </summary>
        public static IInstrument Instrument
        {
            // Every call resolves the instrument again from the application, so the result follows
            // the currently active instrument.
            get
            {
                IHasInstrument view = ApplicationHelper.AppInstrumentSupport;
                IInstrument instrument = view.Instrument;
                CheckParameter.ForAsFailure(instrument, "instrument is IInstrument");
                return instrument;
            }
        }

        /// <summary>
        /// Get the instrument geometry from the geometry manager
        /// </summary>
        protected IArInstrumentGeometry InstrumentGeometry
        {
            get
            {
                // The instrument is resolved again on every access.
                return ArInstrumentHelper.GetInstrumentGeometry(InstrumentCalibrationTab.Instrument);
            }
        }//InstrumentGeometry

        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new InstrumentCalibrationViewSettings();
        }// CreateDefaultViewSettings

        #endregion

        #region Protected Members

        /// <summary>
        /// Each command maps to a specific interface that calibrates manual, and test registration
        /// geometry mapping.
        /// </summary>
        /// <param name="command">
        /// Standard input from the command.
        /// </param>
        /// <returns>
        /// Useful for child classes only.
        /// </returns>
        protected override int MenuCommandToSection(string command)
        {
            // Any unrecognised command, including the inertia section, maps to -1.
            InstrumentCalibrationSection section = InstrumentCalibrationSection.Unknown;

            switch (command)
            {
            case "ARRotationalMapping":
                section = InstrumentCalibrationSection.RotationalMapping;
                break;

            case "AROscillatoryMapping":
                section = InstrumentCalibrationSection.OscillatoryMapping;
                break;
            }

            // The int values match the enum below; the inertia section has no command mapping.
            return (int)section;

        }// MenuCommandToSection

        #endregion

        #region Internal Implementation

        /// <summary>
        /// The geometry manager whose SelectedGeometryChanged event was hooked in the constructor.
        /// </summary>
        private IGeometryManager subscribedGeometryManager;

        /// <summary>
        /// The numbers are section indices passed back through MenuCommandToSection.
        /// </summary>
        enum InstrumentCalibrationSection
        {
            Unknown = -1,
            RotationalMapping = 1,
            OscillatoryMapping = 2
        }

        /// <summary>
        /// Close all the other sections when another section has opened, or some other action that
        /// requires collapsing all the other sections, such as when a dialog is opened.
        /// </summary>
        /// <param name="sender">
        /// standard sender control, cast into the control section base
        /// </param>
        /// <param name="e">
        /// standard event argument
        /// </param>
        private void SectionExpanderOpened(object sender, EventArgs e)
        {
            // This keeps only one section open at a time. A sender that is not a
            // CalibrationSectionBase arrives here as null.
            this.CloseOtherSections(sender as CalibrationSectionBase);
        }

        /// <summary>
        /// When the geometry exchange gets used, this is the event
        /// that will get called
        /// </summary>
        /// <param name="sender">
        /// the geometry manager.
        /// </param>
        /// <param name="e">
        /// standard app doc event args
        /// </param>
        private void GeometryManagerSelectedGeometryChanged(object sender, AppDocEventArgs e)
        {
            // A change of geometry can change whether oscillatory mapping is supported.
            this.UpdateControls();
        }// GeometryManagerSelectedGeometryChanged

        /// <summary>
        /// Show OscillatoryMappingSection if the intrument supports it.
        /// </summary>
        private void UpdateControls()
        {
            IInstrumentAr armsInstrument = ArUiApplicationHelper.ActiveInstrument;
            // This throws if there is no active instrument.
            this.oscillatoryMappingSection.Visible = armsInstrument.SupportsOscillatoryMapping;
        }// UpdateControls

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // These handlers are the ones attached in the constructor and the designer; unhooking
            // them stops the geometry manager from keeping this tab alive.
            if (disposing)
            {
                // the geometry manager that was hooked in the constructor
                IGeometryManager geometryManager = this.subscribedGeometryManager;

                if (geometryManager != null)
                {
                   geometryManager.SelectedGeometryChanged -= this.GeometryManagerSelectedGeometryChanged;
                }

                this.inertiaSection.ExpanderOpened -= this.SectionExpanderOpened;
                this.rotationalMappingSection.ExpanderOpened -= this.SectionExpanderOpened;
                this.oscillatoryMappingSection.ExpanderOpened -= this.SectionExpanderOpened;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentCalibrationTab));
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            inertiaSection = new InstrumentInertiaSection();
            rotationalMappingSection = new RotationalMappingSection();
            oscillatoryMappingSection = new OscillatoryMappingSection();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(inertiaSection);
            flowLayoutPanel1.Controls.Add(rotationalMappingSection);
            flowLayoutPanel1.Controls.Add(oscillatoryMappingSection);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // inertiaSection
            // 
            resources.ApplyResources(inertiaSection, "inertiaSection");
            inertiaSection.BackColor = System.Drawing.SystemColors.Window;
            inertiaSection.Name = "inertiaSection";
            inertiaSection.ShowCalibration = false;
            inertiaSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.Unknown;
            inertiaSection.ExpanderOpened += SectionExpanderOpened;
            // 
            // rotationalMappingSection
            // 
            rotationalMappingSection.AttachedToGeometry = false;
            resources.ApplyResources(rotationalMappingSection, "rotationalMappingSection");
            rotationalMappingSection.BackColor = System.Drawing.SystemColors.Window;
            rotationalMappingSection.Name = "rotationalMappingSection";
            rotationalMappingSection.ShowCalibration = false;
            rotationalMappingSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.Unknown;
            rotationalMappingSection.ExpanderOpened += SectionExpanderOpened;
            // 
            // oscillatoryMappingSection
            // 

            resources.ApplyResources(oscillatoryMappingSection, "oscillatoryMappingSection");
            oscillatoryMappingSection.BackColor = System.Drawing.SystemColors.Window;
            oscillatoryMappingSection.Name = "oscillatoryMappingSection";
            oscillatoryMappingSection.ShowCalibration = false;
            oscillatoryMappingSection.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.Unknown;
            oscillatoryMappingSection.ExpanderOpened += SectionExpanderOpened;
            // 
            // InstrumentCalibrationTab
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(flowLayoutPanel1);
            HeaderImage = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.arinstrument_large;
            Name = "InstrumentCalibrationTab";
            Controls.SetChildIndex(flowLayoutPanel1, 0);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        private FlowLayoutPanel flowLayoutPanel1;
        private InstrumentInertiaSection inertiaSection;
        private RotationalMappingSection rotationalMappingSection;
        private OscillatoryMappingSection oscillatoryMappingSection;

        #endregion
    }// InstrumentCalibrationTab
}
