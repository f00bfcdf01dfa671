/*
 * Edits the temperature-calibration settings of an asphalt instrument as a WinForms panel. On
 * Load, it hands the main panel, the error provider and the scalar id list to a
 * ConfigurationScalarsFormHelper, then sets which groups are visible. Saving writes any changed
 * settings through that helper, then reinitializes the temperature system. The two checkboxes
 * control the thermistor-constants group, and the instrument's current temperature system controls
 * the UHP and UPP groups. _canUpdateUppControl stays false until loading ends, so the UPP handlers
 * ignore changes made while values are being filled in.
 */
#region -- Using --

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

#endregion

#region -- Namespace Blocks --

namespace CalroVex.Asphalt.Panels {
	#region -- Class Definitions --

	public class ConfigureTemperatureCalibrationPanel : UserControl, IConfigurationPanelSave {

		// Local scalars identifiers for direct handling

		/// <summary>
		/// Set of scalar ids ordered by priority.
		/// </summary>
		private readonly Guid[] _scalarIds = new[]
		{
			AsphaltScalarIds.AsphaltUseAutoCalibrationKit,
			AsphaltScalarIds.AsphaltUseCannonThermistor,

			ARScalarIds.ARAutoAsphaltThermistorA0,
			ARScalarIds.ARAutoAsphaltThermistorA1,
			ARScalarIds.ARAutoAsphaltThermistorA2,
			ARScalarIds.CoolingWaterOrUHPRange,
			ARScalarIds.CoolingWaterOrUHPTemperature,
			ARScalarIds.UHPThermalMass,
			ARScalarIds.UPPFluidCirculatorOperatingMode,
			ARScalarIds.UPPCirculatorSetTemperature,
			ARScalarIds.UPPCoolingFluid
		};
		/// <summary>
		/// Set on the first disposing call, so the helper is disposed at most once even if Dispose
		/// runs again.
		/// </summary>
		private bool _alreadyDisposed;
		/// <summary>
		/// False by default and during the helper's initialization; UPP event handlers do nothing
		/// while it is false.
		/// </summary>
		private bool _canUpdateUppControl;

		/// <summary>
		/// The helper must exist before Handler is read or set, because both property accessors
		/// forward to it.
		/// </summary>
		public ConfigureTemperatureCalibrationPanel() {
			ConfigurationScalarsHelper = new ConfigurationScalarsFormHelper();
			InitializeComponent();
			AsphaltUtilities.SetGroupBoxForeColor(this, MainAsphaltForm.PrimaryButtonColor);
		}

		/// <summary>
		/// Null when the app does not implement IHasInstrument.
		/// </summary>
		private IInstrument Instrument {
			get { return (MainApp.App as IHasInstrument)?.Instrument; }
		}

		/// <summary>
		/// Non-null only when Instrument is non-null, so UpdateControls can read
		/// Instrument.IsOnline once this check passes.
		/// </summary>
		private IArInstrumentControllers InstrumentArControllers {
			get { return Instrument as IArInstrumentControllers; }
		}

		#region IConfigurationPanelSave Members

		public AsphaltConfigure Handler {
			get {
				return ConfigurationScalarsHelper.Handler;
			}
			set {
				ConfigurationScalarsHelper.Handler = value;
			}
		}

		private ConfigurationScalarsFormHelper ConfigurationScalarsHelper { get; set; }

		/// <summary>
		/// Settings are saved before InitializeTemperatureSystem runs, so the temperature system
		/// starts from the new values; any result that is not IsNoError is shown as an error dialog
		/// with its display text.
		/// </summary>
		public void SaveConfigurationSettingsIfChanged() {
			ConfigurationScalarsHelper.SaveSettingsIfChanged();
			var settingsResult = AsphaltUtilities.InitializeTemperatureSystem();
			if (!settingsResult.IsNoError) {
				MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34037,
										   settingsResult.DisplayText, null, false, false);
			}
		}

		#endregion

		#region -- Event Handlers --
		/// <summary>
		/// Without a Handler the panel is never bound to the scalar pool and UpdateControls is not
		/// run.
		/// </summary>
		private void ConfigureTemperatureCalibrationPanelLoad(object sender, System.EventArgs e) {
			if (Handler != null) {
				// Prevent unwanted event handling
				_canUpdateUppControl = false;
				ConfigurationScalarsHelper.InitializePanelHelper(mainPanel,
																 Handler.ConfigurationScalars.ScalarPool,
																 this,
																 errorProvider,
																 _scalarIds,
																 false);
				// Runs after the helper has filled the controls, so visibility follows the loaded
				// checkbox values rather than the designer defaults.
				UpdateControls();
				_canUpdateUppControl = true;
			}
		}

		#endregion

		#region -- Main Methods --
		private void DisposeMain(bool disposing) {
			if (disposing && !_alreadyDisposed) {
				_alreadyDisposed = true;
				// Dispose managed resources as needed
				if (ConfigurationScalarsHelper != null) {
					ConfigurationScalarsHelper.Dispose();
				}
			}
		}

		private void OnParameterEditKeyPress(object sender, KeyPressEventArgs e) {
			AsphaltUtilities.FilterNumericTextBoxInput(sender, e);
		}

		private void SetMarquee(string marqueeText) {
			(MainApp.App.MainForm as MainAsphaltForm).Message = marqueeText;
		}

		private void UseAutoCalibrationKitCheckedChanged(object sender, System.EventArgs e) {
			UpdateControls();
		}

		private void UseCannonThermistorCheckedChanged(object sender, System.EventArgs e) {
			UpdateControls();
		}

		/// <summary>
		/// The thermistor group shows when either box is checked, and the auto calibration kit
		/// forces the cannon thermistor on and locks it. The UHP and UPP groups depend on the
		/// instrument and are computed afresh on each call.
		/// </summary>
		private void UpdateControls() {
			// Group box is visible if either of the checkboxes are checked
			groupBoxConstants.Visible = Link_AsphaltUseAutoCalibrationKit_e.Checked || Link_AsphaltUseCannonThermistor_E.Checked;

			if (Link_AsphaltUseAutoCalibrationKit_e.Checked) {
				// if one is true; say the two are related; auto calibration kit requires the cannon thermistor.
				if (!Link_AsphaltUseCannonThermistor_E.Checked) {
					// Setting Checked raises CheckedChanged, which calls UpdateControls again;
					// that nested pass finds both boxes checked and makes no further change, so it
					// does not recurse further.
					Link_AsphaltUseCannonThermistor_E.Checked = true;
				}
				Link_AsphaltUseCannonThermistor_E.Enabled = false;
			}
			else {
				Link_AsphaltUseCannonThermistor_E.Enabled = true;
			}

			// Visible if UHP, UPP not fitted
			var visible = true;
			// Visible if UPP fitted
			var supportsUpp = false;
			// When offline or not an AR instrument, the defaults apply: the UHP group is shown and
			// the UPP group is hidden.
			if (InstrumentArControllers != null && Instrument.IsOnline) {
				var controller = InstrumentArControllers.TemperatureControl;
				var temperatureSystem = controller.CurrentTemperatureSystem;
				// Example: Fixture with no upper system fitted shows UHP; Cap with an upper system
				// fitted hides it; Upp hides UHP and shows UPP.
				visible = (temperatureSystem == TemperatureSystem.Fixture) || (temperatureSystem == TemperatureSystem.Cap);
				visible = visible && !controller.IsUpperTemperatureSystemFitted;
				supportsUpp = temperatureSystem == TemperatureSystem.Upp;
			}

			groupBoxUhp.Visible = visible;
			// Keeping the UPP group hidden during resizing and UpdateUppControls makes the UPP
			// handlers skip the index changes made by CopyFromUppCoolingFluid, so loading does not
			// mark settings as changed.
			groupboxUpp.Visible = false;

			if (supportsUpp) {
				// First calculate the required size of the PPModeList frame
				var width = DropDownWidth(Link_UPPFluidCirculatorOperatingMode_E);

				// Apply that computed width to the PPModeList and the nested PPCoolingFluidList
				Link_UPPFluidCirculatorOperatingMode_E.Width = Link_UPPCoolingFluid_E.Width = Link_UPPCoolingFluidAirCooled_E.Width = width;
				UpdateUppControls();
				groupboxUpp.Visible = supportsUpp;
			}
		}

		/// <summary>
		/// The mode is the combo's SelectedIndex cast to the enum, so item order must match the
		/// enum order. AirCooled shows only the air-cooled fluid list, Controller adds the
		/// set-temperature row, and any other value shows only the cooling-fluid list.
		/// </summary>
		private void UpdateUppControls() {
			var mode = (UppCirculatorOperatingMode)Link_UPPFluidCirculatorOperatingMode_E.SelectedIndex;
			Link_UPPCoolingFluidAirCooled_D.Visible = Link_UPPCoolingFluidAirCooled_E.Visible = mode == UppCirculatorOperatingMode.AirCooled;

			Link_UPPCoolingFluid_D.Visible = Link_UPPCoolingFluid_E.Visible = mode != UppCirculatorOperatingMode.AirCooled;
			Link_UPPCirculatorSetTemperature_D.Visible = Link_UPPCirculatorSetTemperature_E.Visible = Link_UPPCirculatorSetTemperature_U.Visible = mode == UppCirculatorOperatingMode.Controller;

			CopyFromUppCoolingFluid();
			// The limit is computed only when the set temperature has no validation error. Text
			// that fails to parse gives setTemp 0, and "0.##" formats 40 as "40" and 12.5 as
			// "12.5".
			if (errorProvider.GetError(Link_UPPCirculatorSetTemperature_E) == string.Empty) {
				double setTemp;
				Double.TryParse(Link_UPPCirculatorSetTemperature_E.Text, out setTemp);
				var arOptions = ((IArOptions)Instrument).InstrumentOptions;
				ContTempOpRangeValue.Text = arOptions.GetUppContTempUpperLimit(mode, setTemp).ToString("0.##");
			}
			else {
				ContTempOpRangeValue.Text = string.Empty;
			}
		}

		/// <summary>
		/// Returns the widest item text in pixels plus 20; an empty list gives 20. Example: items
		/// measuring 85 and 120 pixels give 140.
		/// </summary>
		private int DropDownWidth(ComboBox myCombo) {
			var maxWidth = 0;
			foreach (var o in myCombo.Items) {
				var oWidth = TextRenderer.MeasureText(o.ToString(), myCombo.Font).Width;
				if (oWidth > maxWidth) {
					maxWidth = oWidth;
				}
			}
			return maxWidth + 20;
		}

		/// <summary>
		/// Runs only when the mode index is 0: air-cooled index 0 maps to fluid index 0, and any
		/// other air-cooled index maps to fluid index 2.
		/// </summary>
		private void CopyToUppCoolingFluid() {
			if (Link_UPPFluidCirculatorOperatingMode_E.SelectedIndex == 0) {
				// In this case we must copy from UPPCoolingFluidAirCooled to UPPCoolingFluid
				if (Link_UPPCoolingFluidAirCooled_E.SelectedIndex == 0) {
					Link_UPPCoolingFluid_E.SelectedIndex = 0;
				}
				else {
					Link_UPPCoolingFluid_E.SelectedIndex = 2;
				}
			}
		}

		/// <summary>
		/// The reverse mapping: fluid index 0 gives air-cooled index 0, and any other value,
		/// including -1, gives 1. So fluid 1 comes back as fluid 2 after a round trip.
		/// </summary>
		private void CopyFromUppCoolingFluid() {
			if (Link_UPPFluidCirculatorOperatingMode_E.SelectedIndex == 0) {
				// In this case we must copy from UPPCoolingFluid to UPPCoolingFluidAirCooled
				if (Link_UPPCoolingFluid_E.SelectedIndex == 0) {
					Link_UPPCoolingFluidAirCooled_E.SelectedIndex = 0;
				}
				else {
					Link_UPPCoolingFluidAirCooled_E.SelectedIndex = 1;
				}
			}
		}

		private void Link_UPPCirculatorSetTemperature_E_TextChanged(object sender, EventArgs e) {
			if (_canUpdateUppControl && groupboxUpp.Visible) {
				UpdateUppControls();
			}
		}
		/// <summary>
		/// Mirrors the air-cooled choice into the cooling-fluid combo and sets SettingsChanged on
		/// the handler.
		/// </summary>
		private void Link_UPPCoolingFluidAirCooled_E_SelectedIndexChanged(object sender, EventArgs e) {
			if (_canUpdateUppControl && groupboxUpp.Visible) {
				CopyToUppCoolingFluid();
				ConfigurationScalarsHelper.Handler.SettingsChanged = true;
			}
		}

		private void Link_UPPFluidCirculatorOperatingMode_E_SelectedIndexChanged(object sender, EventArgs e) {
			if (_canUpdateUppControl && groupboxUpp.Visible) {
				UpdateUppControls();
			}
		}
		#endregion

		#region -- Other Event Handlers --

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			// Designer components are disposed first, then the helper through DisposeMain, then
			// the base control.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			DisposeMain(disposing);
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout from resources. The operating-mode combo gets the Name
		/// "Link_UPPFluidCirculatorOperatingMode__E", which differs from its field name. Only the
		/// three thermistor text boxes use the numeric key filter.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			var resources = new ComponentResourceManager(typeof(ConfigureTemperatureCalibrationPanel));

			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
			this.mainPanel = new System.Windows.Forms.Panel();
			this.Link_UPPFluidCirculatorOperatingMode_E = new System.Windows.Forms.ComboBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.groupboxUpp = new System.Windows.Forms.GroupBox();
			this.uppTablePanel = new AsphaltAdd.TableLayoutPanelNoFlicker();
			this.Link_UPPCirculatorSetTemperature_E = new System.Windows.Forms.TextBox();
			this.Link_UPPFluidCirculatorOperatingMode_D = new System.Windows.Forms.Label();
			this.Link_UPPCoolingFluid_D = new System.Windows.Forms.Label();
			this.Link_UPPCoolingFluid_E = new System.Windows.Forms.ComboBox();
			this.Link_UPPCoolingFluidAirCooled_D = new System.Windows.Forms.Label();
			this.Link_UPPCoolingFluidAirCooled_E = new System.Windows.Forms.ComboBox();
			this.Link_UPPCirculatorSetTemperature_D = new System.Windows.Forms.Label();
			this.Link_UPPCirculatorSetTemperature_U = new System.Windows.Forms.Label();
			this.ContTempOpRangeValue = new System.Windows.Forms.Label();
			this.ContTempOpRangeLabel = new System.Windows.Forms.Label();
			this.Link_UPPCirculatorSetTemperature__U = new System.Windows.Forms.Label();
			this.groupBoxConstants = new System.Windows.Forms.GroupBox();
			this.thermistorTablePanel = new AsphaltAdd.TableLayoutPanelNoFlicker();
			this.Link_AsphaltCannonThermistorA0_d = new System.Windows.Forms.Label();
			this.Link_ARAutoAsphaltThermistorA0_E = new System.Windows.Forms.TextBox();
			this.Link_ARAutoAsphaltThermistorA0_U = new System.Windows.Forms.Label();
			this.Link_AsphaltCannonThermistorA1_D = new System.Windows.Forms.Label();
			this.Link_ARAutoAsphaltThermistorA1_E = new System.Windows.Forms.TextBox();
			this.Link_ARAutoAsphaltThermistorA1_U = new System.Windows.Forms.Label();
			this.Link_AsphaltCannonThermistorA2_D = new System.Windows.Forms.Label();
			this.Link_ARAutoAsphaltThermistorA2_E = new System.Windows.Forms.TextBox();
			this.Link_ARAutoAsphaltThermistorA2_U = new System.Windows.Forms.Label();
			this.groupBoxUhp = new System.Windows.Forms.GroupBox();
			this.uhpTablePanel = new AsphaltAdd.TableLayoutPanelNoFlicker();
			this.Link_CoolingWaterOrUHPRange_D = new System.Windows.Forms.Label();
			this.Link_CoolingWaterOrUHPRange_E = new System.Windows.Forms.TextBox();
			this.Link_CoolingWaterOrUHPRange_U = new System.Windows.Forms.Label();
			this.Link_CoolingWaterOrUHPTemperature_D = new System.Windows.Forms.Label();
			this.Link_CoolingWaterOrUHPTemperature_E = new System.Windows.Forms.TextBox();
			this.Link_CoolingWaterOrUHPTemperature_U = new System.Windows.Forms.Label();
			this.Link_UHPThermalMass_D = new System.Windows.Forms.Label();
			this.Link_UHPThermalMass_E = new System.Windows.Forms.TextBox();
			this.Link_UHPThermalMass_U = new System.Windows.Forms.Label();
			this.Link_AsphaltUseAutoCalibrationKit_e = new System.Windows.Forms.CheckBox();
			this.Link_AsphaltUseCannonThermistor_E = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.mainPanel.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.groupboxUpp.SuspendLayout();
			this.uppTablePanel.SuspendLayout();
			this.groupBoxConstants.SuspendLayout();
			this.thermistorTablePanel.SuspendLayout();
			this.groupBoxUhp.SuspendLayout();
			this.uhpTablePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.mainPanel, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// mainPanel
			// 
			resources.ApplyResources(this.mainPanel, "mainPanel");
			this.mainPanel.BackColor = System.Drawing.Color.Transparent;
			this.mainPanel.Controls.Add(this.tableLayoutPanel2);
			this.mainPanel.Controls.Add(this.Link_AsphaltUseAutoCalibrationKit_e);
			this.mainPanel.Controls.Add(this.Link_AsphaltUseCannonThermistor_E);
			this.mainPanel.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
			this.mainPanel.Name = "mainPanel";
			// 
			// Link_UPPFluidCirculatorOperatingMode_E
			// 
			this.Link_UPPFluidCirculatorOperatingMode_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Link_UPPFluidCirculatorOperatingMode_E.FormattingEnabled = true;
			resources.ApplyResources(this.Link_UPPFluidCirculatorOperatingMode_E, "Link_UPPFluidCirculatorOperatingMode__E");
			this.Link_UPPFluidCirculatorOperatingMode_E.Name = "Link_UPPFluidCirculatorOperatingMode__E";
			this.uppTablePanel.SetColumnSpan(this.Link_UPPFluidCirculatorOperatingMode_E, 2);
			this.Link_UPPFluidCirculatorOperatingMode_E.SelectedIndexChanged += new System.EventHandler(this.Link_UPPFluidCirculatorOperatingMode_E_SelectedIndexChanged);
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.groupboxUpp, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.groupBoxConstants, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.groupBoxUhp, 0, 1);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// groupboxUpp
			// 
			resources.ApplyResources(this.groupboxUpp, "groupboxUpp");
			this.groupboxUpp.Controls.Add(this.uppTablePanel);
			this.groupboxUpp.Name = "groupboxUpp";
			this.groupboxUpp.TabStop = false;
			// 
			// uppTablePanel
			// 
			resources.ApplyResources(this.uppTablePanel, "uppTablePanel");
			this.uppTablePanel.Controls.Add(this.Link_UPPFluidCirculatorOperatingMode_E, 1, 0);
			this.uppTablePanel.Controls.Add(this.Link_UPPCirculatorSetTemperature_E, 1, 3);
			this.uppTablePanel.Controls.Add(this.Link_UPPFluidCirculatorOperatingMode_D, 0, 0);
			this.uppTablePanel.Controls.Add(this.Link_UPPCoolingFluid_D, 0, 1);
			this.uppTablePanel.Controls.Add(this.Link_UPPCoolingFluid_E, 1, 1);
			this.uppTablePanel.Controls.Add(this.Link_UPPCoolingFluidAirCooled_D, 0, 2);
			this.uppTablePanel.Controls.Add(this.Link_UPPCoolingFluidAirCooled_E, 1, 2);
			this.uppTablePanel.Controls.Add(this.Link_UPPCirculatorSetTemperature_D, 0, 3);
			this.uppTablePanel.Controls.Add(this.Link_UPPCirculatorSetTemperature_U, 2, 3);
			this.uppTablePanel.Controls.Add(this.ContTempOpRangeValue, 1, 4);
			this.uppTablePanel.Controls.Add(this.ContTempOpRangeLabel, 0, 4);
			this.uppTablePanel.Controls.Add(this.Link_UPPCirculatorSetTemperature__U, 2, 4);
			this.uppTablePanel.Name = "uppTablePanel";
			// 
			// Link_UPPCirculatorSetTemperature_E
			// 
			resources.ApplyResources(this.Link_UPPCirculatorSetTemperature_E, "Link_UPPCirculatorSetTemperature_E");
			this.Link_UPPCirculatorSetTemperature_E.Name = "Link_UPPCirculatorSetTemperature_E";
			this.Link_UPPCirculatorSetTemperature_E.TextChanged += new System.EventHandler(this.Link_UPPCirculatorSetTemperature_E_TextChanged);
			// 
			// Link_UPPFluidCirculatorOperatingMode_D
			// 
			resources.ApplyResources(this.Link_UPPFluidCirculatorOperatingMode_D, "Link_UPPFluidCirculatorOperatingMode_D");
			this.Link_UPPFluidCirculatorOperatingMode_D.Name = "Link_UPPFluidCirculatorOperatingMode_D";
			// 
			// Link_UPPCoolingFluid_D
			// 
			resources.ApplyResources(this.Link_UPPCoolingFluid_D, "Link_UPPCoolingFluid_D");
			this.Link_UPPCoolingFluid_D.Name = "Link_UPPCoolingFluid_D";
			// 
			// Link_UPPCoolingFluid_E
			// 
			this.Link_UPPCoolingFluid_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Link_UPPCoolingFluid_E.FormattingEnabled = true;
			resources.ApplyResources(this.Link_UPPCoolingFluid_E, "Link_UPPCoolingFluid_E");
			this.Link_UPPCoolingFluid_E.Name = "Link_UPPCoolingFluid_E";
			this.uppTablePanel.SetColumnSpan(this.Link_UPPCoolingFluid_E, 2);
			// 
			// Link_UPPCoolingFluidAirCooled_D
			// 
			resources.ApplyResources(this.Link_UPPCoolingFluidAirCooled_D, "Link_UPPCoolingFluidAirCooled_D");
			this.Link_UPPCoolingFluidAirCooled_D.Name = "Link_UPPCoolingFluidAirCooled_D";
			// 
			// Link_UPPCoolingFluidAirCooled_E
			// 
			this.Link_UPPCoolingFluidAirCooled_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Link_UPPCoolingFluidAirCooled_E.FormattingEnabled = true;
			resources.ApplyResources(this.Link_UPPCoolingFluidAirCooled_E, "Link_UPPCoolingFluidAirCooled_E");
			this.Link_UPPCoolingFluidAirCooled_E.Name = "Link_UPPCoolingFluidAirCooled_E";
			this.uppTablePanel.SetColumnSpan(this.Link_UPPCoolingFluidAirCooled_E, 2);
			this.Link_UPPCoolingFluidAirCooled_E.SelectedIndexChanged += new System.EventHandler(this.Link_UPPCoolingFluidAirCooled_E_SelectedIndexChanged);
			// 
			// Link_UPPCirculatorSetTemperature_D
			// 
			resources.ApplyResources(this.Link_UPPCirculatorSetTemperature_D, "Link_UPPCirculatorSetTemperature_D");
			this.Link_UPPCirculatorSetTemperature_D.Name = "Link_UPPCirculatorSetTemperature_D";
			// 
			// Link_UPPCirculatorSetTemperature_U
			// 
			resources.ApplyResources(this.Link_UPPCirculatorSetTemperature_U, "Link_UPPCirculatorSetTemperature_U");
			this.Link_UPPCirculatorSetTemperature_U.Name = "Link_UPPCirculatorSetTemperature_U";
			// 
			// ContTempOpRangeValue
			// 
			resources.ApplyResources(this.ContTempOpRangeValue, "ContTempOpRangeValue");
			this.ContTempOpRangeValue.Name = "ContTempOpRangeValue";
			// 
			// ContTempOpRangeLabel
			// 
			resources.ApplyResources(this.ContTempOpRangeLabel, "ContTempOpRangeLabel");
			this.ContTempOpRangeLabel.Name = "ContTempOpRangeLabel";
			// 
			// Link_UPPCirculatorSetTemperature__U
			// 
			resources.ApplyResources(this.Link_UPPCirculatorSetTemperature__U, "Link_UPPCirculatorSetTemperature__U");
			this.Link_UPPCirculatorSetTemperature__U.Name = "Link_UPPCirculatorSetTemperature__U";
			// 
			// groupBoxConstants
			// 
			resources.ApplyResources(this.groupBoxConstants, "groupBoxConstants");
			this.groupBoxConstants.Controls.Add(this.thermistorTablePanel);
			this.groupBoxConstants.Name = "groupBoxConstants";
			this.groupBoxConstants.TabStop = false;
			// 
			// thermistorTablePanel
			// 
			resources.ApplyResources(this.thermistorTablePanel, "thermistorTablePanel");
			this.thermistorTablePanel.Controls.Add(this.Link_AsphaltCannonThermistorA0_d, 0, 0);
			this.thermistorTablePanel.Controls.Add(this.Link_ARAutoAsphaltThermistorA0_E, 1, 0);
			this.thermistorTablePanel.Controls.Add(this.Link_ARAutoAsphaltThermistorA0_U, 2, 0);
			this.thermistorTablePanel.Controls.Add(this.Link_AsphaltCannonThermistorA1_D, 0, 1);
			this.thermistorTablePanel.Controls.Add(this.Link_ARAutoAsphaltThermistorA1_E, 1, 1);
			this.thermistorTablePanel.Controls.Add(this.Link_ARAutoAsphaltThermistorA1_U, 2, 1);
			this.thermistorTablePanel.Controls.Add(this.Link_AsphaltCannonThermistorA2_D, 0, 2);
			this.thermistorTablePanel.Controls.Add(this.Link_ARAutoAsphaltThermistorA2_E, 1, 2);
			this.thermistorTablePanel.Controls.Add(this.Link_ARAutoAsphaltThermistorA2_U, 2, 2);
			this.thermistorTablePanel.Name = "thermistorTablePanel";
			// 
			// Link_AsphaltCannonThermistorA0_d
			// 
			resources.ApplyResources(this.Link_AsphaltCannonThermistorA0_d, "Link_AsphaltCannonThermistorA0_d");
			this.Link_AsphaltCannonThermistorA0_d.Name = "Link_AsphaltCannonThermistorA0_d";
			// 
			// Link_ARAutoAsphaltThermistorA0_E
			// 
			resources.ApplyResources(this.Link_ARAutoAsphaltThermistorA0_E, "Link_ARAutoAsphaltThermistorA0_E");
			this.Link_ARAutoAsphaltThermistorA0_E.Name = "Link_ARAutoAsphaltThermistorA0_E";
			this.Link_ARAutoAsphaltThermistorA0_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
			// 
			// Link_ARAutoAsphaltThermistorA0_U
			// 
			resources.ApplyResources(this.Link_ARAutoAsphaltThermistorA0_U, "Link_ARAutoAsphaltThermistorA0_U");
			this.Link_ARAutoAsphaltThermistorA0_U.Name = "Link_ARAutoAsphaltThermistorA0_U";
			// 
			// Link_AsphaltCannonThermistorA1_D
			// 
			resources.ApplyResources(this.Link_AsphaltCannonThermistorA1_D, "Link_AsphaltCannonThermistorA1_D");
			this.Link_AsphaltCannonThermistorA1_D.Name = "Link_AsphaltCannonThermistorA1_D";
			// 
			// Link_ARAutoAsphaltThermistorA1_E
			// 
			resources.ApplyResources(this.Link_ARAutoAsphaltThermistorA1_E, "Link_ARAutoAsphaltThermistorA1_E");
			this.Link_ARAutoAsphaltThermistorA1_E.Name = "Link_ARAutoAsphaltThermistorA1_E";
			this.Link_ARAutoAsphaltThermistorA1_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
			// 
			// Link_ARAutoAsphaltThermistorA1_U
			// 
			resources.ApplyResources(this.Link_ARAutoAsphaltThermistorA1_U, "Link_ARAutoAsphaltThermistorA1_U");
			this.Link_ARAutoAsphaltThermistorA1_U.Name = "Link_ARAutoAsphaltThermistorA1_U";
			// 
			// Link_AsphaltCannonThermistorA2_D
			// 
			resources.ApplyResources(this.Link_AsphaltCannonThermistorA2_D, "Link_AsphaltCannonThermistorA2_D");
			this.Link_AsphaltCannonThermistorA2_D.Name = "Link_AsphaltCannonThermistorA2_D";
			// 
			// Link_ARAutoAsphaltThermistorA2_E
			// 
			resources.ApplyResources(this.Link_ARAutoAsphaltThermistorA2_E, "Link_ARAutoAsphaltThermistorA2_E");
			this.Link_ARAutoAsphaltThermistorA2_E.Name = "Link_ARAutoAsphaltThermistorA2_E";
			this.Link_ARAutoAsphaltThermistorA2_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
			// 
			// Link_ARAutoAsphaltThermistorA2_U
			// 
			resources.ApplyResources(this.Link_ARAutoAsphaltThermistorA2_U, "Link_ARAutoAsphaltThermistorA2_U");
			this.Link_ARAutoAsphaltThermistorA2_U.Name = "Link_ARAutoAsphaltThermistorA2_U";
			// 
			// groupBoxUhp
			// 
			this.groupBoxUhp.Controls.Add(this.uhpTablePanel);
			resources.ApplyResources(this.groupBoxUhp, "groupBoxUhp");
			this.groupBoxUhp.Name = "groupBoxUhp";
			this.groupBoxUhp.TabStop = false;
			// 
			// uhpTablePanel
			// 
			resources.ApplyResources(this.uhpTablePanel, "uhpTablePanel");
			this.uhpTablePanel.Controls.Add(this.Link_CoolingWaterOrUHPRange_D, 0, 0);
			this.uhpTablePanel.Controls.Add(this.Link_CoolingWaterOrUHPRange_E, 1, 0);
			this.uhpTablePanel.Controls.Add(this.Link_CoolingWaterOrUHPRange_U, 2, 0);
			this.uhpTablePanel.Controls.Add(this.Link_CoolingWaterOrUHPTemperature_D, 0, 1);
			this.uhpTablePanel.Controls.Add(this.Link_CoolingWaterOrUHPTemperature_E, 1, 1);
			this.uhpTablePanel.Controls.Add(this.Link_CoolingWaterOrUHPTemperature_U, 2, 1);
			this.uhpTablePanel.Controls.Add(this.Link_UHPThermalMass_D, 0, 2);
			this.uhpTablePanel.Controls.Add(this.Link_UHPThermalMass_E, 1, 2);
			this.uhpTablePanel.Controls.Add(this.Link_UHPThermalMass_U, 2, 2);
			this.uhpTablePanel.Name = "uhpTablePanel";
			// 
			// Link_CoolingWaterOrUHPRange_D
			// 
			resources.ApplyResources(this.Link_CoolingWaterOrUHPRange_D, "Link_CoolingWaterOrUHPRange_D");
			this.Link_CoolingWaterOrUHPRange_D.Name = "Link_CoolingWaterOrUHPRange_D";
			// 
			// Link_CoolingWaterOrUHPRange_E
			// 
			resources.ApplyResources(this.Link_CoolingWaterOrUHPRange_E, "Link_CoolingWaterOrUHPRange_E");
			this.Link_CoolingWaterOrUHPRange_E.Name = "Link_CoolingWaterOrUHPRange_E";
			// 
			// Link_CoolingWaterOrUHPRange_U
			// 
			resources.ApplyResources(this.Link_CoolingWaterOrUHPRange_U, "Link_CoolingWaterOrUHPRange_U");
			this.Link_CoolingWaterOrUHPRange_U.Name = "Link_CoolingWaterOrUHPRange_U";
			// 
			// Link_CoolingWaterOrUHPTemperature_D
			// 
			resources.ApplyResources(this.Link_CoolingWaterOrUHPTemperature_D, "Link_CoolingWaterOrUHPTemperature_D");
			this.Link_CoolingWaterOrUHPTemperature_D.Name = "Link_CoolingWaterOrUHPTemperature_D";
			// 
			// Link_CoolingWaterOrUHPTemperature_E
			// 
			resources.ApplyResources(this.Link_CoolingWaterOrUHPTemperature_E, "Link_CoolingWaterOrUHPTemperature_E");
			this.Link_CoolingWaterOrUHPTemperature_E.Name = "Link_CoolingWaterOrUHPTemperature_E";
			// 
			// Link_CoolingWaterOrUHPTemperature_U
			// 
			resources.ApplyResources(this.Link_CoolingWaterOrUHPTemperature_U, "Link_CoolingWaterOrUHPTemperature_U");
			this.Link_CoolingWaterOrUHPTemperature_U.Name = "Link_CoolingWaterOrUHPTemperature_U";
			// 
			// Link_UHPThermalMass_D
			// 
			resources.ApplyResources(this.Link_UHPThermalMass_D, "Link_UHPThermalMass_D");
			this.Link_UHPThermalMass_D.Name = "Link_UHPThermalMass_D";
			// 
			// Link_UHPThermalMass_E
			// 
			resources.ApplyResources(this.Link_UHPThermalMass_E, "Link_UHPThermalMass_E");
			this.Link_UHPThermalMass_E.Name = "Link_UHPThermalMass_E";
			// 
			// Link_UHPThermalMass_U
			// 
			resources.ApplyResources(this.Link_UHPThermalMass_U, "Link_UHPThermalMass_U");
			this.Link_UHPThermalMass_U.Name = "Link_UHPThermalMass_U";
			// 
			// Link_AsphaltUseAutoCalibrationKit_e
			// 
			resources.ApplyResources(this.Link_AsphaltUseAutoCalibrationKit_e, "Link_AsphaltUseAutoCalibrationKit_e");
			this.Link_AsphaltUseAutoCalibrationKit_e.Name = "Link_AsphaltUseAutoCalibrationKit_e";
			this.Link_AsphaltUseAutoCalibrationKit_e.UseVisualStyleBackColor = true;
			this.Link_AsphaltUseAutoCalibrationKit_e.CheckedChanged += new System.EventHandler(this.UseAutoCalibrationKitCheckedChanged);
			// 
			// Link_AsphaltUseCannonThermistor_E
			// 
			resources.ApplyResources(this.Link_AsphaltUseCannonThermistor_E, "Link_AsphaltUseCannonThermistor_E");
			this.Link_AsphaltUseCannonThermistor_E.Name = "Link_AsphaltUseCannonThermistor_E";
			this.Link_AsphaltUseCannonThermistor_E.UseVisualStyleBackColor = true;
			this.Link_AsphaltUseCannonThermistor_E.CheckedChanged += new System.EventHandler(this.UseCannonThermistorCheckedChanged);
			// 
			// ConfigureTemperatureCalibrationPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.DoubleBuffered = true;
			this.Name = "ConfigureTemperatureCalibrationPanel";
			this.Load += new System.EventHandler(this.ConfigureTemperatureCalibrationPanelLoad);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.mainPanel.ResumeLayout(false);
			this.mainPanel.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.groupboxUpp.ResumeLayout(false);
			this.groupboxUpp.PerformLayout();
			this.uppTablePanel.ResumeLayout(false);
			this.uppTablePanel.PerformLayout();
			this.groupBoxConstants.ResumeLayout(false);
			this.groupBoxConstants.PerformLayout();
			this.thermistorTablePanel.ResumeLayout(false);
			this.thermistorTablePanel.PerformLayout();
			this.groupBoxUhp.ResumeLayout(false);
			this.groupBoxUhp.PerformLayout();
			this.uhpTablePanel.ResumeLayout(false);
			this.uhpTablePanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region -- Main Data --
		#endregion

		#region -- Main Data Functions --
		#endregion

		#region -- Designer Code Region --

		private ErrorProvider errorProvider;
		private System.Windows.Forms.Panel mainPanel;
		private System.Windows.Forms.CheckBox Link_AsphaltUseAutoCalibrationKit_e;
		private System.Windows.Forms.CheckBox Link_AsphaltUseCannonThermistor_E;
		private System.Windows.Forms.GroupBox groupBoxConstants;
		private AsphaltAdd.TableLayoutPanelNoFlicker thermistorTablePanel;
		private System.Windows.Forms.Label Link_AsphaltCannonThermistorA0_d;
		private System.Windows.Forms.TextBox Link_ARAutoAsphaltThermistorA0_E;
		private System.Windows.Forms.Label Link_ARAutoAsphaltThermistorA0_U;
		private System.Windows.Forms.Label Link_AsphaltCannonThermistorA1_D;
		private System.Windows.Forms.TextBox Link_ARAutoAsphaltThermistorA1_E;
		private System.Windows.Forms.Label Link_ARAutoAsphaltThermistorA1_U;
		private System.Windows.Forms.Label Link_AsphaltCannonThermistorA2_D;
		private System.Windows.Forms.TextBox Link_ARAutoAsphaltThermistorA2_E;
		private System.Windows.Forms.Label Link_ARAutoAsphaltThermistorA2_U;
		private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
		private IContainer components;
		private TableLayoutPanel tableLayoutPanel2;
		private GroupBox groupboxUpp;
		private AsphaltAdd.TableLayoutPanelNoFlicker uppTablePanel;
		private System.Windows.Forms.Label Link_UPPFluidCirculatorOperatingMode_D;
		private System.Windows.Forms.Label Link_UPPCoolingFluid_D;
		private System.Windows.Forms.Label Link_UPPCoolingFluidAirCooled_D;
		private GroupBox groupBoxUhp;
		private AsphaltAdd.TableLayoutPanelNoFlicker uhpTablePanel;
		private System.Windows.Forms.Label Link_CoolingWaterOrUHPRange_D;
		private System.Windows.Forms.TextBox Link_CoolingWaterOrUHPRange_E;
		private System.Windows.Forms.Label Link_CoolingWaterOrUHPRange_U;
		private System.Windows.Forms.Label Link_CoolingWaterOrUHPTemperature_D;
		private System.Windows.Forms.TextBox Link_CoolingWaterOrUHPTemperature_E;
		private System.Windows.Forms.Label Link_CoolingWaterOrUHPTemperature_U;
		private System.Windows.Forms.Label Link_UHPThermalMass_D;
		private System.Windows.Forms.TextBox Link_UHPThermalMass_E;
		private System.Windows.Forms.Label Link_UHPThermalMass_U;
		private ComboBox Link_UPPCoolingFluid_E;
		private ComboBox Link_UPPCoolingFluidAirCooled_E;
		private System.Windows.Forms.Label Link_UPPCirculatorSetTemperature_U;
		private System.Windows.Forms.Label Link_UPPCirculatorSetTemperature__U;
		/// <summary>
		/// Written by UpdateUppControls, and cleared whenever the set-temperature box shows an
		/// error.
		/// </summary>
		private System.Windows.Forms.Label ContTempOpRangeValue;
		private System.Windows.Forms.Label Link_UPPCirculatorSetTemperature_D;
		private System.Windows.Forms.Label ContTempOpRangeLabel;
		private System.Windows.Forms.TextBox Link_UPPCirculatorSetTemperature_E;
		/// <summary>
		/// Its SelectedIndex sets the operating mode, and both copy methods test it for index 0.
		/// </summary>
		private System.Windows.Forms.ComboBox Link_UPPFluidCirculatorOperatingMode_E;
		#endregion
	}
	#endregion
}
#endregion
