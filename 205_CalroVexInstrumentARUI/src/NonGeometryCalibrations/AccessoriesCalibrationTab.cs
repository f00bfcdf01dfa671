/*
 * Shows the calibration sections for the UV irradiance, dielectric and magneto accessories, making
 * each visible only when its hardware is usable, and shows a fallback label when none is. The
 * constructor registers the three sections with the base class and sets their visibility once. It
 * then subscribes to accessory device changes, which re-run the visibility check, and to
 * instrument master changes, which call the base OnRunStateChanged. Both handlers hop onto the UI
 * thread with BeginInvoke when raised elsewhere. The overridden DisconnectEvents removes these
 * subscriptions after the base ones.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    public class AccessoriesCalibrationTab : CalibrationTabBase
    {
        private FlowLayoutPanel flowLayoutPanel1;
        private UvIrradianceSection uvIrradianceSection;
        private Label noAccessoriesLabel;
        private DielectricCalibrationSection dielectricCalibrationSection;
        private MagnetoCalibrationSection magnetoCalibrationSection;
        /// <summary>
        /// The accessories instance that was subscribed to, kept so DisconnectLocalEvents detaches
        /// from that same object even if the active instrument has changed since.
        /// </summary>
        private IArAccessories _eventAccessories;

        public AccessoriesCalibrationTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings)
        {
            InitializeComponent();

            AddSection(uvIrradianceSection);
            AddSection(dielectricCalibrationSection);
            AddSection(magnetoCalibrationSection);

            ShowOrHideSections();

            ConnectLocalEvents();
        }

        public AccessoriesCalibrationTab()
        {
        }

        /// <summary>
        /// Re-resolved from the active instrument on every read, so two reads can return different
        /// objects.
        /// </summary>
        private static IArAccessories Accessories
        {
            get
            {
                IInstrumentAr instrument = ArUiApplicationHelper.ActiveInstrument;
                IArInstrumentAccessories instAccessories = ArInstrumentHelper.GetInstrumentAccessories(instrument);
                CommonComponents.General.CheckParameter.ForNull(instAccessories);

                return instAccessories.Accessories;
            }
        }

        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new AccessoriesCalibrationViewSettings();
        }

        /// <summary>
        /// Base subscriptions are removed first, then the ones added by ConnectLocalEvents.
        /// </summary>
        protected override void DisconnectEvents()
        {
            base.DisconnectEvents();
            DisconnectLocalEvents();
        }

        /// <summary>
        /// Connect to events in this class.
        /// </summary>
        private void ConnectLocalEvents()
        {
            IArAccessories accessories = _eventAccessories = Accessories;
            if (accessories != null)
            {
                accessories.DeviceChanged += AccessoriesDeviceChanged;
            }

            // Only an InstrumentBaseDoc gets the master-change subscription; DisconnectLocalEvents
            // repeats the same test so it removes exactly what was added.
            if (Doc is InstrumentBaseDoc instrument)
            {
                instrument.Instrument.MasterChanged += InstrumentMasterChanged;
            }
        }

        /// <summary>
        /// BeginInvoke queues the refresh asynchronously, so off the UI thread this handler returns
        /// before OnRunStateChanged runs.
        /// </summary>
        private void InstrumentMasterChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(OnRunStateChanged));
            }
            else
            {
                OnRunStateChanged();
            }
        }

        /// <summary>
        /// Disconnect from events in this class.
        /// </summary>
        private void DisconnectLocalEvents()
        {
            IArAccessories accessories = _eventAccessories;
            if (accessories != null)
            {
                accessories.DeviceChanged -= AccessoriesDeviceChanged;
            }

            if (Doc is InstrumentBaseDoc instrument)
            {
                instrument.Instrument.MasterChanged -= InstrumentMasterChanged;
            }
        }

        private void AccessoriesDeviceChanged(object sender, AccessoriesChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(ShowOrHideSections));
            }
            else
            {
                ShowOrHideSections();
            }
        }

        /// <summary>
        /// Layout is suspended on both the tab and the flow panel so the visibility changes are
        /// laid out in a single pass when resumed.
        /// </summary>
        private void ShowOrHideSections()
        {
            SuspendLayout();
            flowLayoutPanel1.SuspendLayout();

            IInstrumentAr instrument = ArUiApplicationHelper.ActiveInstrument;
            // True when no Guardian is configured, otherwise only when the current user has the
            // calibrate-instrument setting; only the UV section is gated by it, e.g. UV connected
            // but setting disabled leaves UV hidden.
            bool canAccessSection = MainApp.App.Guardian == null || (MainApp.App.Guardian != null && MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.CalibrateInstrumentSettingGuid));
            uvIrradianceSection.Visible = ArInstrumentHelper.GetInstrumentControllers(instrument).RequiredControl.UvConnected && canAccessSection;

            IArAccessories accessories = Accessories;
            // With no accessories object, both the dielectric and magneto sections are hidden.
            if (accessories != null)
            {
                IArAccessory currentAccessory = accessories.GetSelectedAccessory(ArAccessoryType.Dielectric);
                // Needs both a selected accessory of this type and its device reported available.
                dielectricCalibrationSection.Visible = (currentAccessory != null && currentAccessory.DeviceAvailable);

                currentAccessory = accessories.GetSelectedAccessory(ArAccessoryType.Magneto);
                magnetoCalibrationSection.Visible = (currentAccessory != null && currentAccessory.DeviceAvailable);
            }
            else
            {
                dielectricCalibrationSection.Visible = false;
                magnetoCalibrationSection.Visible = false;
            }

            // The label appears only when all three sections end up hidden.
            noAccessoriesLabel.Visible = !uvIrradianceSection.Visible && !dielectricCalibrationSection.Visible && !magnetoCalibrationSection.Visible;

            flowLayoutPanel1.ResumeLayout();
            ResumeLayout();
        }

        /// <summary>
        /// The sender is cast with as, so a sender that is not a CalibrationSectionBase reaches
        /// CloseOtherSections as null.
        /// </summary>
        private void SectionExpanderOpened(object sender, EventArgs e)
        {
            CloseOtherSections(sender as CalibrationSectionBase);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccessoriesCalibrationTab));
            flowLayoutPanel1 = new FlowLayoutPanel();
            uvIrradianceSection = new UvIrradianceSection();
            noAccessoriesLabel = new Label();
            dielectricCalibrationSection = new DielectricCalibrationSection();
            magnetoCalibrationSection = new MagnetoCalibrationSection();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(uvIrradianceSection);
            flowLayoutPanel1.Controls.Add(noAccessoriesLabel);
            flowLayoutPanel1.Controls.Add(dielectricCalibrationSection);
            flowLayoutPanel1.Controls.Add(magnetoCalibrationSection);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // uvIrradianceSection
            // 
            resources.ApplyResources(uvIrradianceSection, "uvIrradianceSection");
            uvIrradianceSection.BackColor = System.Drawing.SystemColors.Window;
            uvIrradianceSection.Name = "uvIrradianceSection";
            uvIrradianceSection.ShowCalibration = false;
            uvIrradianceSection.State = CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.CalibratedPass;
            uvIrradianceSection.ExpanderOpened += SectionExpanderOpened;
            // 
            // noAccessoriesLabel
            // 
            resources.ApplyResources(noAccessoriesLabel, "noAccessoriesLabel");
            noAccessoriesLabel.Name = "noAccessoriesLabel";
            // 
            // dielectricCalibrationSection
            // 
            resources.ApplyResources(dielectricCalibrationSection, "dielectricCalibrationSection");
            dielectricCalibrationSection.BackColor = System.Drawing.SystemColors.Window;
            dielectricCalibrationSection.Name = "dielectricCalibrationSection";
            dielectricCalibrationSection.ShowCalibration = false;
            dielectricCalibrationSection.State = CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.CalibratedPass;
            dielectricCalibrationSection.ExpanderOpened += SectionExpanderOpened;
            // 
            // magnetoCalibrationSection
            // 
            resources.ApplyResources(magnetoCalibrationSection, "magnetoCalibrationSection");
            magnetoCalibrationSection.BackColor = System.Drawing.SystemColors.Window;
            magnetoCalibrationSection.Name = "magnetoCalibrationSection";
            magnetoCalibrationSection.ShowCalibration = false;
            magnetoCalibrationSection.State = CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.CalibratedPass;
            magnetoCalibrationSection.ExpanderOpened += SectionExpanderOpened;
            // 
            // AccessoriesCalibrationTab
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(flowLayoutPanel1);
            HeaderImage = Resources.accessories_large;
            Name = "AccessoriesCalibrationTab";
            Controls.SetChildIndex(flowLayoutPanel1, 0);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
