/*
 * Builds an options-dialog panel that turns the REST API listener on or off, sets its port, limits
 * it to localhost or to remote clients from a semicolon-separated list of IP or CIDR entries, and
 * launches bundled Python demos against it. InitializeControls checks two licenses first. Without
 * the keyed option, only a message and a license-request link are shown. With the keyed option but
 * no listener permission, a banner and link are placed above the settings, which are pushed down.
 * Ticking the checkbox or switching connection type restarts the live service at once through
 * TryStartRestApiService. SaveDataChanges writes the controls into _settings, saves them to the
 * app preferences, and calls ApplyRestApiSettings only when a field differs from the
 * _originalSettings snapshot; UpdateHelpLink and UpdateListeningPortStatus then re-read the
 * running service so the port shown is the one actually bound.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.TriosRestApi;
using CalroVex.Common.TriosRestApi.Infrastructure;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi;
using CalroVex.Utils;

namespace Trios.OptionsDialog
{
    /// <summary>
    /// Panel for REST API settings in Options dialog
    /// </summary>
    public class RestApiSettingsPanel : System.Windows.Forms.Panel, IOptionsPanel
    {
        /// <summary>
        /// Fixed identifier returned by PanelName, marked non-localizable so it is not treated as
        /// translatable text.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public static string panelName = "RestApiSettings";
        /// <summary>
        /// Working copy loaded from the app preferences in InitializeControls. It stays null when
        /// the keyed option is missing, and SaveDataChanges then returns true without saving
        /// anything.
        /// </summary>
        private RestApiSettings _settings;
        /// <summary>
        /// Snapshot cloned after loading and again after each save. SaveDataChanges compares
        /// against it to decide whether the running service must be rebuilt.
        /// </summary>
        private RestApiSettings _originalSettings = null;
        /// <summary>
        /// Created only on the two unlicensed paths of InitializeControls; otherwise it stays null.
        /// </summary>
        private LinkLabel _linkLabelRequestLicense;
        /// <summary>
        /// Recipient address placed after "mailto:" by BuildLicenseRequestMailtoUri.
        /// </summary>
        private const string LicenseServiceEmailAddress = "license_service@licensing.example";

        private System.Windows.Forms.CheckBox checkBoxRestApiEnabled;
        private System.Windows.Forms.NumericUpDown numericUpDownPort;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.Label labelListeningPortStatus;
        private System.Windows.Forms.RadioButton radioButtonLocalhostOnly;
        private System.Windows.Forms.RadioButton radioButtonAllowRemote;
        private System.Windows.Forms.TextBox textBoxAllowedIps;
        private System.Windows.Forms.Label labelAllowedIps;
        private System.Windows.Forms.Label labelAllowedIpsHelp;
        private System.Windows.Forms.GroupBox groupBoxConnectionType;
        private System.Windows.Forms.LinkLabel linkLabelHelp;
        private System.Windows.Forms.GroupBox groupBoxPythonExamples;
        private System.Windows.Forms.Button buttonLaunchDemo;
        private System.Windows.Forms.Button buttonOpenExampleFolder;
        private System.Windows.Forms.Label labelRestApiListenerDeniedBanner;
        /// <summary>
        /// Designer component container, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public RestApiSettingsPanel()
        {
            // InitializeComponent must run first because InitializeControls reads, hides and moves
            // the controls it creates.
            InitializeComponent();
            InitializeControls();
        }

        /// <summary>
        /// Not cached: every caller asks again, so an integration created after a license change is
        /// picked up. Returns null when the app is not an EuphylliaAppWrap, and may still return
        /// null if the app creates no integration.
        /// </summary>
        private static RestApiIntegration GetRestApiIntegration()
        {
            var app = MainApp.App as EuphylliaAppWrap;
            if (app == null)
            {
                return null;
            }

            // Gives the app a chance to build the integration lazily before its property is read.
            app.TryCreateRestApiIntegrationWhenLicensed();
            return app.RestApiIntegration;
        }

        /// <summary>
        /// False when the app does not implement IKeyedOptionsApp, as well as when the flag is not
        /// enabled.
        /// </summary>
        private static bool IsRestApiKeyedOptionPresent()
        {
            return MainApp.App is IKeyedOptionsApp keyedApp
                && keyedApp.IsOptionKeysEnabled(8589934592L);
        }

        /// <summary>
        /// A separate check from the keyed option: the panel can have the option present but the
        /// HTTP listener not permitted, which produces the banner layout.
        /// </summary>
        private static bool IsRestApiListenerPermitted()
        {
            return RestApiLicense.IsHttpListenerPermitted(MainApp.App);
        }

        /// <summary>
        /// Succeeds only when an instrument exists, is online and has a non-blank serial. The
        /// serial comes back trimmed, so " A12 " yields "A12".
        /// </summary>
        private static bool TryGetConnectedInstrumentSerial(out string serialNumber)
        {
            serialNumber = null;
            var app = MainApp.App as EuphylliaAppWrap;
            if (app?.Instrument != null
                && app.Instrument.IsOnline
                && !string.IsNullOrWhiteSpace(app.Instrument.SerialNumber))
            {
                serialNumber = app.Instrument.SerialNumber.Trim();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Chooses the banner wording that embeds the serial when a connected instrument supplies
        /// one.
        /// </summary>
        private static string BuildRestApiListenerDeniedBannerText()
        {
            if (TryGetConnectedInstrumentSerial(out string serial))
            {
                return string.Format(Properties.Resources.RestApiSettings_ListenerDeniedBannerWithSerial, serial);
            }

            return Properties.Resources.RestApiSettings_ListenerDeniedBannerNoSerial;
        }

        /// <summary>
        /// Subject and body are percent-encoded with Uri.EscapeDataString, so spaces become %20 and
        /// line breaks %0A. This also keeps an '&amp;' or '?' in the localized text from splitting
        /// the query.
        /// </summary>
        private static string BuildLicenseRequestMailtoUri()
        {
            string subject = Properties.Resources.RestApiSettings_RequestLicenseEmailSubject;
            string body;
            if (TryGetConnectedInstrumentSerial(out string serial))
            {
                body = string.Format(Properties.Resources.RestApiSettings_RequestLicenseEmailBodyWithSerial, serial);
            }
            else
            {
                body = Properties.Resources.RestApiSettings_RequestLicenseEmailBodyNoSerial;
            }

            return "mailto:" + LicenseServiceEmailAddress
                + "?subject=" + Uri.EscapeDataString(subject)
                + "&body=" + Uri.EscapeDataString(body);
        }

        /// <summary>
        /// UseShellExecute hands the mailto URI to the system's registered mail handler. Any
        /// failure is reported in an error box instead of being thrown back to the link click.
        /// </summary>
        private void OpenLicenseRequestEmail()
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = BuildLicenseRequestMailtoUri(),
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.RestApiSettings_ErrorOpeningEmail, ex.Message),
                    Properties.Resources.RestApiSettings_ErrorTitle_Generic,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Creates the clickable "Request license" link.
        /// </summary>
        private LinkLabel CreateRequestLicenseLinkLabel(Point location)
        {
            // A width of 510 with a height of 0 lets the AutoSize label wrap at 510 px and grow
            // downward.
            var link = new LinkLabel
            {
                Text = Properties.Resources.RestApiSettings_RequestLicenseLink,
                Location = location,
                AutoSize = true,
                MaximumSize = new Size(510, 0),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Regular)
            };
            // Makes the whole text clickable rather than only part of it.
            link.LinkArea = new LinkArea(0, link.Text.Length);
            link.LinkClicked += (sender, e) => OpenLicenseRequestEmail();
            return link;
        }

        private List<string> ParseAllowedIpsFromUi()
        {
            if (!radioButtonAllowRemote.Checked || string.IsNullOrWhiteSpace(textBoxAllowedIps.Text))
            {
                return null;
            }

            var list = textBoxAllowedIps.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(ip => ip.Trim())
                .Where(ip => !string.IsNullOrEmpty(ip))
                .ToList();
            return list.Count > 0 ? list : null;
        }

        /// <summary>
        /// An access-denied listener error gets the administrator message only when remote binding
        /// was attempted. Every other failure shows the generic start error with the exception
        /// text.
        /// </summary>
        private void ShowRestApiStartFailure(Exception ex, bool attemptedRemote)
        {
            if (attemptedRemote && RestApiListenerErrors.IsListenerAccessDenied(ex))
            {
                MessageBox.Show(
                    Properties.Resources.RestApiSettings_RemoteAccessRequiresAdmin,
                    Properties.Resources.RestApiSettings_RemoteAccessRequiresAdminTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.RestApiSettings_ErrorStarting, ex.Message),
                    Properties.Resources.RestApiSettings_ErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Stop and Shutdown run before Initialize so the listener is rebuilt with the current
        /// port, connection type and IP list instead of keeping its old binding. JWT is always
        /// passed as disabled.
        /// </summary>
        private bool TryStartRestApiService(bool allowRemote)
        {
            var integration = GetRestApiIntegration();
            if (integration == null)
            {
                MessageBox.Show(
                    "REST API integration is not available. Please restart TRIOS.",
                    Properties.Resources.RestApiSettings_ErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            integration.Stop();
            integration.Shutdown();

            try
            {
                integration.Initialize(
                    (int)numericUpDownPort.Value,
                    autoStart: true,
                    allowRemoteConnections: allowRemote,
                    allowedIpAddresses: ParseAllowedIpsFromUi(),
                    jwtEnabled: false,
                    jwtSecretKey: null,
                    jwtExpirationMinutes: 60);

                // Refreshes the link text so it carries the port the new service actually bound.
                UpdateHelpLink();
                return true;
            }
            catch (Exception ex)
            {
                ShowRestApiStartFailure(ex, attemptedRemote: allowRemote);

                if (allowRemote)
                {
                    // Setting this radio fires RadioButtonConnectionType_CheckedChanged. While the
                    // checkbox is ticked, that handler calls this method again with allowRemote
                    // false, which retries on localhost.
                    radioButtonLocalhostOnly.Checked = true;
                }

                // Clears any stale fallback-port notice left by the service that was just torn
                // down.
                UpdateListeningPortStatus();
                return false;
            }
        }

        /// <summary>
        /// When hiding, the port-status label and the denied banner are also forced hidden. When
        /// showing, those two are left to UpdateListeningPortStatus and the banner logic in
        /// InitializeControls.
        /// </summary>
        private void SetRestApiConfigurationControlsVisible(bool visible)
        {
            checkBoxRestApiEnabled.Visible = visible;
            labelPort.Visible = visible;
            numericUpDownPort.Visible = visible;
            if (!visible)
                labelListeningPortStatus.Visible = false;
            groupBoxConnectionType.Visible = visible;
            labelAllowedIps.Visible = visible;
            textBoxAllowedIps.Visible = visible;
            labelAllowedIpsHelp.Visible = visible;
            linkLabelHelp.Visible = visible;
            groupBoxPythonExamples.Visible = visible;
            if (!visible)
                labelRestApiListenerDeniedBanner.Visible = false;
        }

        /// <summary>
        /// Moves the settings block as a unit; the banner and the request-license link are not
        /// moved. A delta of zero returns early.
        /// </summary>
        private void ShiftRestApiMainControlsVertically(int deltaY)
        {
            if (deltaY == 0)
                return;

            checkBoxRestApiEnabled.Top += deltaY;
            labelPort.Top += deltaY;
            numericUpDownPort.Top += deltaY;
            labelListeningPortStatus.Top += deltaY;
            groupBoxConnectionType.Top += deltaY;
            labelAllowedIps.Top += deltaY;
            textBoxAllowedIps.Top += deltaY;
            labelAllowedIpsHelp.Top += deltaY;
            linkLabelHelp.Top += deltaY;
            groupBoxPythonExamples.Top += deltaY;
        }

        /// <summary>
        /// Initialize controls and trigger options (called by Options Dialog framework)
        /// </summary>
        public void InitializeControls()
        {
            // Shifting the controls down can push them past the panel's 315 px designed height, so
            // scrolling is enabled.
            this.AutoScroll = true;

            // Without the keyed option, the method returns early. _settings stays null and no
            // event handlers are attached, so the hidden controls never touch the service.
            if (!IsRestApiKeyedOptionPresent())
            {
                SetRestApiConfigurationControlsVisible(false);

                var keyedRequiredLabel = new System.Windows.Forms.Label
                {
                    Text = Properties.Resources.RestApiSettings_KeyedOptionRequired,
                    Location = new Point(20, 20),
                    AutoSize = true,
                    MaximumSize = new Size(510, 0),
                    ForeColor = Color.DarkRed,
                    Font = new Font("Segoe UI", 10.5f, FontStyle.Bold)
                };
                this.Controls.Add(keyedRequiredLabel);
                // The size is set after the label is added, using a preferred size wrapped at 510
                // px, so Bottom reflects the wrapped height. The link is then placed 12 px below
                // it.
                keyedRequiredLabel.Size = keyedRequiredLabel.GetPreferredSize(new Size(510, 0));
                _linkLabelRequestLicense = CreateRequestLicenseLinkLabel(
                    new Point(20, keyedRequiredLabel.Bottom + 12));
                this.Controls.Add(_linkLabelRequestLicense);
                return;
            }

            // Read once here. Later handlers re-query the license before starting anything.
            bool listenerPermitted = IsRestApiListenerPermitted();

            _settings = new RestApiSettings();
            _settings.Load(MainApp.App.Prefs);
            // The clone is the baseline for change detection in SaveDataChanges.
            _originalSettings = (RestApiSettings)_settings.Clone();

            // Listener not licensed: show banner and license request link, move settings below them.
            if (!listenerPermitted)
            {
                // The banner is sized before the link is created so the link's y position uses the
                // banner's wrapped height.
                labelRestApiListenerDeniedBanner.Text = BuildRestApiListenerDeniedBannerText();
                labelRestApiListenerDeniedBanner.Visible = true;
                labelRestApiListenerDeniedBanner.Size = labelRestApiListenerDeniedBanner.GetPreferredSize(new Size(510, 0));
                _linkLabelRequestLicense = CreateRequestLicenseLinkLabel(
                    new Point(20, labelRestApiListenerDeniedBanner.Bottom + 8));
                this.Controls.Add(_linkLabelRequestLicense);
                // Moves the checkbox to 8 px below the link. If the link's Bottom is 60, the delta
                // is 68 − 20 = 48, so the checkbox moves to 68 and the connection group from 105
                // to 153.
                int deltaY = (_linkLabelRequestLicense.Bottom + 8) - checkBoxRestApiEnabled.Top;
                ShiftRestApiMainControlsVertically(deltaY);
            }

            // Without listener permission, the checkbox is disabled and shown unchecked whatever
            // Enabled was saved.
            checkBoxRestApiEnabled.Enabled = listenerPermitted;
            if (!listenerPermitted)
            {
                checkBoxRestApiEnabled.Checked = false;
            }
            else
            {
                checkBoxRestApiEnabled.Checked = _settings.Enabled;
            }

            // A NumericUpDown throws ArgumentOutOfRangeException if the stored port is outside its
            // 1–65535 range.
            numericUpDownPort.Value = _settings.Port;
            radioButtonLocalhostOnly.Checked = !_settings.AllowRemoteConnections;
            radioButtonAllowRemote.Checked = _settings.AllowRemoteConnections;
            // Joined with "; " so the text splits back into the same entries through the ';' split
            // and trim used elsewhere.
            textBoxAllowedIps.Text = string.Join("; ", _settings.AllowedIpAddresses);
            textBoxAllowedIps.Enabled = radioButtonAllowRemote.Checked;
            labelAllowedIps.Enabled = radioButtonAllowRemote.Checked;
            labelAllowedIpsHelp.Enabled = radioButtonAllowRemote.Checked;

            // Both refreshes run before the handlers are attached below, so populating the
            // controls above does not start or stop the service.
            UpdateControlsState();
            UpdateHelpLink();

            // The handlers are wired only now, after every control holds its loaded value.
            checkBoxRestApiEnabled.CheckedChanged += CheckBoxRestApiEnabled_CheckedChanged;
            radioButtonLocalhostOnly.CheckedChanged += RadioButtonConnectionType_CheckedChanged;
            radioButtonAllowRemote.CheckedChanged += RadioButtonConnectionType_CheckedChanged;
            numericUpDownPort.ValueChanged += NumericUpDownPort_ValueChanged;
            linkLabelHelp.LinkClicked += LinkLabelHelp_LinkClicked;
            buttonLaunchDemo.Click += ButtonLaunchDemo_Click;
            buttonOpenExampleFolder.Click += ButtonOpenExampleFolder_Click;

            // Disable Python demo buttons if the connected instrument has no supported demo
            string pythonExampleInstrumentKey = RestApiPythonDemoHelper.GetPythonExampleInstrumentKey();
            bool canOfferPythonRestApiExamples = !string.IsNullOrEmpty(pythonExampleInstrumentKey);
            // The demo group is usable only when the helper reports a supported instrument key and
            // the listener is licensed.
            bool pythonExampleControlsEnabled = canOfferPythonRestApiExamples && listenerPermitted;
            buttonLaunchDemo.Enabled = pythonExampleControlsEnabled;
            buttonOpenExampleFolder.Enabled = pythonExampleControlsEnabled;
            groupBoxPythonExamples.Enabled = pythonExampleControlsEnabled;
        }

        /// <summary>
        /// A port change only refreshes the link text. The running service keeps its port until it
        /// is restarted by a toggle, a connection-type change or Apply.
        /// </summary>
        private void NumericUpDownPort_ValueChanged(object sender, EventArgs e)
        {
            UpdateHelpLink();
        }

        /// <summary>
        /// Ticking re-checks both licenses. Setting Checked back to false re-enters this handler,
        /// which runs the stop path before the warning appears. Unticking stops the service without
        /// shutting down its listener.
        /// </summary>
        private void CheckBoxRestApiEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxRestApiEnabled.Checked)
            {
                if (!IsRestApiKeyedOptionPresent())
                {
                    checkBoxRestApiEnabled.Checked = false;
                    MessageBox.Show(
                        Properties.Resources.RestApiSettings_KeyedOptionRequired,
                        Properties.Resources.RestApiSettings_KeyedOptionRequiredTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                if (!IsRestApiListenerPermitted())
                {
                    checkBoxRestApiEnabled.Checked = false;
                    MessageBox.Show(
                        Properties.Resources.RestApiSettings_LicenseListenerDenied,
                        Properties.Resources.RestApiSettings_LicenseListenerDeniedTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
            }

            // Enables or disables the port, connection and IP controls to match the new checkbox
            // state before the service is touched.
            UpdateControlsState();
            linkLabelHelp.Enabled = checkBoxRestApiEnabled.Checked;
            
            // Start or stop the service
            var integration = GetRestApiIntegration();
            if (integration == null)
            {
                MessageBox.Show(
                    "REST API integration is not available. Please restart TRIOS.",
                    Properties.Resources.RestApiSettings_ErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            else if (checkBoxRestApiEnabled.Checked)
            {
                // The result is ignored because TryStartRestApiService already reports failures,
                // and it may switch the radio to localhost.
                TryStartRestApiService(radioButtonAllowRemote.Checked);
            }
            else
            {
                // Stop the service
                try
                {
                    // Only Stop is called here. Rebinding happens through Shutdown and Initialize
                    // on the next start or Apply.
                    integration.Stop();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        string.Format(Properties.Resources.RestApiSettings_ErrorStopping, ex.Message),
                        Properties.Resources.RestApiSettings_ErrorTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }

                // Returns the link to its plain, non-clickable documentation text.
                UpdateHelpLink();
            }
        }

        /// <summary>
        /// When enabled, the link shows the port of the running service if it has one, and
        /// otherwise the spinner value. Any exception from reading the service falls back to the
        /// spinner value. When disabled, LinkArea(0, 0) leaves the text unclickable. It always
        /// finishes by refreshing the port-status label.
        /// </summary>
        private void UpdateHelpLink()
        {
            if (checkBoxRestApiEnabled.Checked)
            {
                // Use actual port if service is running
                int portToUse = (int)numericUpDownPort.Value;
                try
                {
                    var actualPort = GetRestApiIntegration()?.Service;
                    if (actualPort != null && actualPort.IsRunning)
                    {
                        portToUse = actualPort.ActualPort;
                    }
                }
                catch { }
                
                linkLabelHelp.Text = string.Format(Properties.Resources.RestApiSettings_ApiDocumentationOpen, portToUse);
                // Make the whole text clickable
                linkLabelHelp.LinkArea = new LinkArea(0, linkLabelHelp.Text.Length);
            }
            else
            {
                linkLabelHelp.Text = Properties.Resources.RestApiSettings_ApiDocumentation;
                linkLabelHelp.LinkArea = new LinkArea(0, 0);
            }
            
            // Update listening port status
            UpdateListeningPortStatus();
        }
        
        /// <summary>
        /// Shows a notice only when the service is running and bound to a different port from the
        /// one configured. For example, configured 8080 and bound 8081 format the message with 8081
        /// then 8080. Any exception hides it.
        /// </summary>
        private void UpdateListeningPortStatus()
        {
            // Returns when the designer label does not exist.
            if (labelListeningPortStatus == null)
                return;
            
            bool showStatus = false;
            int actualPort = 0;
            int configuredPort = 0;
            
            try
            {
                var integration = GetRestApiIntegration();
                if (integration?.Service != null && integration.Service.IsRunning)
                {
                    configuredPort = integration.Service.ConfiguredPort;
                    actualPort = integration.Service.ActualPort;
                    if (actualPort != configuredPort)
                    {
                        showStatus = true;
                    }
                }
            }
            catch
            {
                showStatus = false;
            }
            
            if (showStatus)
            {
                labelListeningPortStatus.Text = string.Format(
                    Properties.Resources.RestApiSettings_ListeningPortFallback,
                    actualPort, configuredPort);
                // Follows the checkbox's visibility so the notice stays hidden in the layout
                // without the keyed option.
                labelListeningPortStatus.Visible = checkBoxRestApiEnabled.Visible;
            }
            else
            {
                labelListeningPortStatus.Text = string.Empty;
                labelListeningPortStatus.Visible = false;
            }
        }

        /// <summary>
        /// Does nothing when the checkbox is unticked. When the service is not running, it explains
        /// that instead of opening a browser.
        /// </summary>
        private void LinkLabelHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!checkBoxRestApiEnabled.Checked)
                return;
            
            var service = GetRestApiIntegration()?.Service;
            if (service == null || !service.IsRunning)
            {
                MessageBox.Show(
                    Properties.Resources.RestApiSettings_ApiDocBrowserNotRunning,
                    Properties.Resources.RestApiSettings_ErrorTitle_Generic,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }
            
            try
            {
                // Use localhost for browser access (since 0.0.0.0 is not a valid browser address)
                int actualPort = service.ActualPort;
                // The browser always targets the loopback address with the bound port, even when
                // the listener accepts remote connections.
                string url = $"http://127.0.0.1:{actualPort}/";
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.RestApiSettings_ErrorOpeningBrowser, ex.Message),
                    Properties.Resources.RestApiSettings_ErrorTitle_Generic,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Each selection change fires this for both radios, once for the one unchecked and once
        /// for the one checked. The rb.Checked filter makes the work run once per change.
        /// </summary>
        private void RadioButtonConnectionType_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is RadioButton rb && rb.Checked)
            {
                UpdateControlsState();
                
                if (!checkBoxRestApiEnabled.Checked)
                {
                    return;
                }

                // Restarts the live service only while the checkbox is ticked, so the new
                // connection mode takes effect immediately.
                TryStartRestApiService(radioButtonAllowRemote.Checked);
            }
        }

        /// <summary>
        /// The IP box and its labels are enabled only when the REST API is on and remote mode is
        /// selected. Every other control here simply follows the checkbox.
        /// </summary>
        private void UpdateControlsState()
        {
            bool restApiEnabled = checkBoxRestApiEnabled.Checked;

            // Enable/disable port and connection type controls
            numericUpDownPort.Enabled = restApiEnabled;
            radioButtonLocalhostOnly.Enabled = restApiEnabled;
            radioButtonAllowRemote.Enabled = restApiEnabled;
            linkLabelHelp.Enabled = restApiEnabled;

            // Enable/disable IP address text box based on connection type and REST API state
            bool isRemoteMode = restApiEnabled && radioButtonAllowRemote.Checked;
            textBoxAllowedIps.Enabled = isRemoteMode;
            labelAllowedIps.Enabled = isRemoteMode;
            labelAllowedIpsHelp.Enabled = isRemoteMode;
        }

        /// <summary>
        /// Attempts to find the PythonClient folder relative to the TRIOS executable.
        /// </summary>
        private static string GetPythonClientPath()
        {
            // Only builds the path under the executable's folder; callers check that the folder
            // exists.
            return System.IO.Path.Combine(Application.StartupPath, "PythonClient");
        }

        /// <summary>
        /// Gets the .bat filename for the given instrument key.
        /// </summary>
        private static string GetDemoBatFileName(string instrumentKey)
        {
            // The key also names the subfolder under Examples. Any key not listed returns null,
            // which ButtonLaunchDemo_Click reports as not found.
            switch (instrumentKey)
            {
                case "DSC":
                    return "run_dsc_example.bat";
                case "X3DSC":
                    return "run_x3dsc_example.bat";
                case "TMA":
                    return "run_demo_TMA.bat";
                case "TGA":
                    return "run_demo_TGA.bat";
                case "SDT":
                    return "run_demo_SDT.bat";
                case "HR":
                    return "run_demo_HR.bat";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Re-checks the license and instrument key at click time, then requires both the
        /// Examples\&lt;key&gt; folder and its .bat file before starting anything.
        /// </summary>
        private void ButtonLaunchDemo_Click(object sender, EventArgs e)
        {
            if (!IsRestApiListenerPermitted())
            {
                MessageBox.Show(
                    Properties.Resources.RestApiSettings_LicenseListenerDenied,
                    Properties.Resources.RestApiSettings_LicenseListenerDeniedTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            var instrumentKey = RestApiPythonDemoHelper.GetPythonExampleInstrumentKey();
            if (string.IsNullOrEmpty(instrumentKey))
            {
                MessageBox.Show(
                    Properties.Resources.RestApiSettings_NoDemoForInstrument,
                    Properties.Resources.RestApiSettings_ErrorTitle_Generic,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            var pythonClientPath = GetPythonClientPath();
            // For key "TGA" this is <startup>\PythonClient\Examples\TGA, and the script is
            // run_demo_TGA.bat inside it.
            var examplesPath = System.IO.Path.Combine(pythonClientPath, "Examples", instrumentKey);
            var batFileName = GetDemoBatFileName(instrumentKey);

            if (string.IsNullOrEmpty(batFileName) || !System.IO.Directory.Exists(examplesPath))
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.RestApiSettings_PythonClientNotFound, examplesPath),
                    Properties.Resources.RestApiSettings_ErrorTitle_Generic,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            var batFilePath = System.IO.Path.Combine(examplesPath, batFileName);
            if (!System.IO.File.Exists(batFilePath))
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.RestApiSettings_PythonClientNotFound, batFilePath),
                    Properties.Resources.RestApiSettings_ErrorTitle_Generic,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // Starts from the spinner value but prefers the running service's bound port.
                // Errors while reading the service are ignored so the demo still launches.
                int port = (int)numericUpDownPort.Value;
                // When the bundled Python 3.12 directory is found, it is placed ahead of PATH so
                // the demo uses that interpreter first.
                var addPathResolved = TriosBundledPython312Resolver.TryGetPython312InstallDirectory(out string bundledPython312Dir);
                try
                {
                    var integration = GetRestApiIntegration();
                    if (integration?.Service != null && integration.Service.IsRunning)
                    {
                        port = integration.Service.ActualPort;
                    }
                }
                catch { }

                // Uses ComSpec, or cmd.exe if it is unset. UseShellExecute must be false for
                // EnvironmentVariables to reach the child. The working directory is the
                // PythonClient root, not the examples folder.
                var psi = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = System.Environment.GetEnvironmentVariable("ComSpec") ?? "cmd.exe",
                    // Quote the path so paths with spaces are recognized by cmd.exe
                    Arguments = "/c \"" + batFilePath.Replace("\"", "\\\"") + "\"",
                    WorkingDirectory = pythonClientPath,
                    UseShellExecute = false
                };
                psi.EnvironmentVariables["TRIOS_REST_API_PORT"] = port.ToString();
                psi.EnvironmentVariables["TRIOS_API_BASE"] = string.Format("http://127.0.0.1:{0}/api", port);
                var systemPath = System.Environment.GetEnvironmentVariable("PATH") ?? "";
                if (addPathResolved)
                    psi.EnvironmentVariables["PATH"] = bundledPython312Dir + ";" + systemPath;

                System.Diagnostics.Process.Start(psi);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.RestApiSettings_ErrorOpeningBrowser, ex.Message),
                    Properties.Resources.RestApiSettings_ErrorTitle_Generic,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Applies the same license and instrument checks as the demo button, but needs only the
        /// examples folder, not a script.
        /// </summary>
        private void ButtonOpenExampleFolder_Click(object sender, EventArgs e)
        {
            if (!IsRestApiListenerPermitted())
            {
                MessageBox.Show(
                    Properties.Resources.RestApiSettings_LicenseListenerDenied,
                    Properties.Resources.RestApiSettings_LicenseListenerDeniedTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            var instrumentKey = RestApiPythonDemoHelper.GetPythonExampleInstrumentKey();
            if (string.IsNullOrEmpty(instrumentKey))
            {
                MessageBox.Show(
                    Properties.Resources.RestApiSettings_NoDemoForInstrument,
                    Properties.Resources.RestApiSettings_ErrorTitle_Generic,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            var pythonClientPath = GetPythonClientPath();
            var examplesPath = System.IO.Path.Combine(pythonClientPath, "Examples", instrumentKey);
            if (!System.IO.Directory.Exists(examplesPath))
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.RestApiSettings_PythonClientNotFound, examplesPath),
                    Properties.Resources.RestApiSettings_ErrorTitle_Generic,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // Open folder only (show contents); do not apply .bat opener to folders
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = examplesPath,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.RestApiSettings_ErrorOpeningBrowser, ex.Message),
                    Properties.Resources.RestApiSettings_ErrorTitle_Generic,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Identifier the options dialog uses for this panel, taken from the static field.
        /// </summary>
        public string PanelName => panelName;

        /// <summary>
        /// Checks the port range first. Then, only in remote mode with a non-blank box, tests every
        /// ';'-separated trimmed entry, reports the first invalid one and focuses the box. Blank
        /// entries are skipped.
        /// </summary>
        public bool Validate()
        {
            if (numericUpDownPort.Value < 1 || numericUpDownPort.Value > 65535)
            {
                MessageBox.Show(Properties.Resources.RestApiSettings_InvalidPort, Properties.Resources.RestApiSettings_InvalidPortTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                numericUpDownPort.Focus();
                return false;
            }

            // Validate IP addresses if remote access is enabled
            if (radioButtonAllowRemote.Checked && !string.IsNullOrWhiteSpace(textBoxAllowedIps.Text))
            {
                string[] ipAddresses = textBoxAllowedIps.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string ip in ipAddresses)
                {
                    string trimmedIp = ip.Trim();
                    if (string.IsNullOrEmpty(trimmedIp))
                        continue;
                    if (!IsValidIpOrCidr(trimmedIp))
                    {
                        MessageBox.Show(string.Format(Properties.Resources.RestApiSettings_InvalidIpAddress, trimmedIp), Properties.Resources.RestApiSettings_InvalidIpAddressTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        textBoxAllowedIps.Focus();
                        return false;
                    }
                }
            }

            return true;
        }

        private bool IsValidIpOrCidr(string ipString)
        {
            try
            {
                // Check for CIDR notation (contains '/')
                if (ipString.Contains("/"))
                {
                    var parts = ipString.Split('/');
                    if (parts.Length != 2)
                        return false;

                    // Validate IP address part
                    if (!System.Net.IPAddress.TryParse(parts[0], out _))
                        return false;

                    // Validate prefix length
                    if (!int.TryParse(parts[1], out int prefixLength))
                        return false;

                    return prefixLength >= 0 && prefixLength <= 32;
                }
                else
                {
                    // Regular IP address
                    return System.Net.IPAddress.TryParse(ipString, out _);
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true untouched when _settings is null. Licenses are re-checked only when the API
        /// is being enabled, so saving a disabled state always works. Preferences are written
        /// before the comparison, and the live service is rebuilt only when a field differs from
        /// the snapshot.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            if (_settings == null)
                return true;

            if (checkBoxRestApiEnabled.Checked)
            {
                if (!IsRestApiKeyedOptionPresent())
                {
                    MessageBox.Show(
                        Properties.Resources.RestApiSettings_KeyedOptionRequired,
                        Properties.Resources.RestApiSettings_KeyedOptionRequiredTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return false;
                }

                if (!IsRestApiListenerPermitted())
                {
                    MessageBox.Show(
                        Properties.Resources.RestApiSettings_LicenseListenerDenied,
                        Properties.Resources.RestApiSettings_LicenseListenerDeniedTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return false;
                }
            }

            if (!Validate())
                return false;

            _settings.Enabled = checkBoxRestApiEnabled.Checked;
            _settings.Port = (int)numericUpDownPort.Value;
            _settings.AllowRemoteConnections = radioButtonAllowRemote.Checked;
            
            if (radioButtonAllowRemote.Checked && !string.IsNullOrWhiteSpace(textBoxAllowedIps.Text))
            {
                _settings.AllowedIpAddresses = textBoxAllowedIps.Text
                    .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(ip => ip.Trim())
                    .Where(ip => !string.IsNullOrEmpty(ip))
                    .ToList();
            }
            else
            {
                // An empty list rather than null keeps the SequenceEqual comparison and the Count
                // check in ApplyRestApiSettings safe to call.
                _settings.AllowedIpAddresses = new List<string>();
            }

            // The panel offers no JWT control, so it always saves JWT as off.
            _settings.JwtEnabled = false;

            _settings.Save(MainApp.App.Prefs);

            // Apply settings immediately only if they actually changed
            bool daemonSettingsChanged = _originalSettings != null &&
                (_settings.Enabled != _originalSettings.Enabled ||
                 _settings.Port != _originalSettings.Port ||
                 _settings.AllowRemoteConnections != _originalSettings.AllowRemoteConnections ||
                 !_settings.AllowedIpAddresses.SequenceEqual(_originalSettings.AllowedIpAddresses) ||
                 _settings.JwtEnabled != _originalSettings.JwtEnabled ||
                 _settings.RateLimitEnabled != _originalSettings.RateLimitEnabled ||
                 _settings.RateLimitPerMinute != _originalSettings.RateLimitPerMinute ||
                 _settings.RateLimitPerHour != _originalSettings.RateLimitPerHour ||
                 _settings.RateLimitByUser != _originalSettings.RateLimitByUser ||
                 _settings.RateLimitByIp != _originalSettings.RateLimitByIp);

            if (daemonSettingsChanged)
            {
                ApplyRestApiSettings();
            }

            // Re-snapshotting means a second Apply with no edits does not restart the service.
            _originalSettings = (RestApiSettings)_settings.Clone();

            return true;
        }

        /// <summary>
        /// Applies REST API settings immediately without restarting TRIOS
        /// </summary>
        private void ApplyRestApiSettings()
        {
            // The service is always stopped and shut down first. It is re-initialized only when
            // Enabled is set and the listener is permitted, so a denied license leaves it down.
            try
            {
                var integration = GetRestApiIntegration();
                if (integration == null)
                {
                    MessageBox.Show(
                        "REST API integration is not available. Please restart TRIOS.",
                        Properties.Resources.RestApiSettings_ErrorTitle_Generic,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // Losing the keyed option tears the service down silently and skips the success
                // notification.
                if (!IsRestApiKeyedOptionPresent())
                {
                    integration.Stop();
                    integration.Shutdown();
                    return;
                }

                // Stop daemon if running
                integration.Stop();

                // Always shutdown HTTP listener when settings change (port, allowed IPs, etc.)
                // This allows re-initialization with new settings when user clicks Apply
                integration.Shutdown();

                // Restart daemon if enabled (Initialize will start it since we pass startImmediately: true)
                if (_settings.Enabled)
                {
                    if (!IsRestApiListenerPermitted())
                    {
                        MessageBox.Show(
                            Properties.Resources.RestApiSettings_LicenseListenerDenied,
                            Properties.Resources.RestApiSettings_LicenseListenerDeniedTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        return;
                    }

                    // An empty IP list is passed as null, the same convention as
                    // ParseAllowedIpsFromUi.
                    integration.Initialize(
                        _settings.Port,
                        autoStart: true,
                        allowRemoteConnections: _settings.AllowRemoteConnections,
                        allowedIpAddresses: _settings.AllowedIpAddresses.Count > 0 ? _settings.AllowedIpAddresses : null,
                        jwtEnabled: false,
                        jwtSecretKey: null,
                        jwtExpirationMinutes: 60);
                }

                // Update help link if needed
                UpdateHelpLink();

                // The success notification appears whether the service was restarted or only
                // stopped.
                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Success,
                    (ushort)12902,
                    Properties.Resources.RestApiSettings_SettingsApplied);
            }
            catch (Exception ex)
            {
                // On an access-denied error with remote enabled, the setting is reverted to
                // localhost and saved. Checking the localhost radio may also restart the service
                // on localhost through its handler while the checkbox is ticked.
                bool listenerDenied = _settings.AllowRemoteConnections
                    && RestApiListenerErrors.IsListenerAccessDenied(ex);
                if (listenerDenied)
                {
                    MessageBox.Show(
                        Properties.Resources.RestApiSettings_RemoteAccessRequiresAdmin,
                        Properties.Resources.RestApiSettings_RemoteAccessRequiresAdminTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    radioButtonLocalhostOnly.Checked = true;
                    _settings.AllowRemoteConnections = false;
                    _settings.Save(MainApp.App.Prefs);
                    return;
                }

                MessageBox.Show(
                    string.Format(Properties.Resources.RestApiSettings_ErrorApplyingSettings, ex.Message),
                    Properties.Resources.RestApiSettings_ErrorTitle_Generic,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Releases the designer component container, then the base panel.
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
        /// Designer layout: port 1–65535 defaulting to 8080, localhost selected, the IP controls
        /// disabled, and the status label and banner hidden. The help link sits beside the checkbox
        /// at (180, 21). Layout is suspended while the controls are added and resumed once at the
        /// end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestApiSettingsPanel));
            this.checkBoxRestApiEnabled = new System.Windows.Forms.CheckBox();
            this.numericUpDownPort = new System.Windows.Forms.NumericUpDown();
            this.labelPort = new System.Windows.Forms.Label();
            this.labelListeningPortStatus = new System.Windows.Forms.Label();
            this.radioButtonLocalhostOnly = new System.Windows.Forms.RadioButton();
            this.radioButtonAllowRemote = new System.Windows.Forms.RadioButton();
            this.textBoxAllowedIps = new System.Windows.Forms.TextBox();
            this.labelAllowedIps = new System.Windows.Forms.Label();
            this.labelAllowedIpsHelp = new System.Windows.Forms.Label();
            this.groupBoxConnectionType = new System.Windows.Forms.GroupBox();
            this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
            this.groupBoxPythonExamples = new System.Windows.Forms.GroupBox();
            this.buttonLaunchDemo = new System.Windows.Forms.Button();
            this.buttonOpenExampleFolder = new System.Windows.Forms.Button();
            this.labelRestApiListenerDeniedBanner = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).BeginInit();
            this.groupBoxConnectionType.SuspendLayout();
            this.groupBoxPythonExamples.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxRestApiEnabled
            // 
            this.checkBoxRestApiEnabled.AutoSize = true;
            this.checkBoxRestApiEnabled.Location = new System.Drawing.Point(20, 20);
            this.checkBoxRestApiEnabled.Name = "checkBoxRestApiEnabled";
            this.checkBoxRestApiEnabled.Size = new System.Drawing.Size(150, 17);
            this.checkBoxRestApiEnabled.TabIndex = 0;
            this.checkBoxRestApiEnabled.Text = Properties.Resources.RestApiSettings_EnableRestApi;
            this.checkBoxRestApiEnabled.UseVisualStyleBackColor = true;
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(20, 50);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(85, 13);
            this.labelPort.TabIndex = 2;
            this.labelPort.Text = Properties.Resources.RestApiSettings_PortNumber;
            // 
            // numericUpDownPort
            // 
            this.numericUpDownPort.Location = new System.Drawing.Point(115, 47);
            this.numericUpDownPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownPort.Name = "numericUpDownPort";
            this.numericUpDownPort.Size = new System.Drawing.Size(100, 20);
            this.numericUpDownPort.TabIndex = 3;
            this.numericUpDownPort.Value = new decimal(new int[] {
            8080,
            0,
            0,
            0});
            // 
            // labelListeningPortStatus
            // 
            this.labelListeningPortStatus.AutoSize = true;
            this.labelListeningPortStatus.ForeColor = System.Drawing.Color.DarkOrange;
            this.labelListeningPortStatus.Location = new System.Drawing.Point(20, 72);
            this.labelListeningPortStatus.MaximumSize = new System.Drawing.Size(510, 0);
            this.labelListeningPortStatus.Name = "labelListeningPortStatus";
            this.labelListeningPortStatus.Size = new System.Drawing.Size(0, 13);
            this.labelListeningPortStatus.TabIndex = 10;
            this.labelListeningPortStatus.Visible = false;
            // 
            // groupBoxConnectionType
            // 
            this.groupBoxConnectionType.Controls.Add(this.radioButtonLocalhostOnly);
            this.groupBoxConnectionType.Controls.Add(this.radioButtonAllowRemote);
            this.groupBoxConnectionType.Location = new System.Drawing.Point(20, 105);
            this.groupBoxConnectionType.Name = "groupBoxConnectionType";
            this.groupBoxConnectionType.Size = new System.Drawing.Size(500, 70);
            this.groupBoxConnectionType.TabIndex = 4;
            this.groupBoxConnectionType.TabStop = false;
            this.groupBoxConnectionType.Text = Properties.Resources.RestApiSettings_ConnectionType;
            // 
            // radioButtonLocalhostOnly
            // 
            this.radioButtonLocalhostOnly.AutoSize = true;
            this.radioButtonLocalhostOnly.Checked = true;
            this.radioButtonLocalhostOnly.Location = new System.Drawing.Point(15, 20);
            this.radioButtonLocalhostOnly.Name = "radioButtonLocalhostOnly";
            this.radioButtonLocalhostOnly.Size = new System.Drawing.Size(180, 17);
            this.radioButtonLocalhostOnly.TabIndex = 0;
            this.radioButtonLocalhostOnly.TabStop = true;
            this.radioButtonLocalhostOnly.Text = Properties.Resources.RestApiSettings_LocalhostOnly;
            this.radioButtonLocalhostOnly.UseVisualStyleBackColor = true;
            // 
            // radioButtonAllowRemote
            // 
            this.radioButtonAllowRemote.AutoSize = true;
            this.radioButtonAllowRemote.Location = new System.Drawing.Point(15, 45);
            this.radioButtonAllowRemote.Name = "radioButtonAllowRemote";
            this.radioButtonAllowRemote.Size = new System.Drawing.Size(200, 17);
            this.radioButtonAllowRemote.TabIndex = 1;
            this.radioButtonAllowRemote.Text = Properties.Resources.RestApiSettings_AllowRemoteConnections;
            this.radioButtonAllowRemote.UseVisualStyleBackColor = true;
            // 
            // labelAllowedIps
            // 
            this.labelAllowedIps.AutoSize = true;
            this.labelAllowedIps.Enabled = false;
            this.labelAllowedIps.Location = new System.Drawing.Point(20, 190);
            this.labelAllowedIps.Name = "labelAllowedIps";
            this.labelAllowedIps.Size = new System.Drawing.Size(170, 13);
            this.labelAllowedIps.TabIndex = 5;
            this.labelAllowedIps.Text = Properties.Resources.RestApiSettings_AllowedIpAddresses;
            // 
            // textBoxAllowedIps
            // 
            this.textBoxAllowedIps.Enabled = false;
            this.textBoxAllowedIps.Location = new System.Drawing.Point(200, 187);
            this.textBoxAllowedIps.Name = "textBoxAllowedIps";
            this.textBoxAllowedIps.Size = new System.Drawing.Size(320, 20);
            this.textBoxAllowedIps.TabIndex = 6;
            // 
            // labelAllowedIpsHelp
            // 
            this.labelAllowedIpsHelp.AutoSize = true;
            this.labelAllowedIpsHelp.Enabled = false;
            this.labelAllowedIpsHelp.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelAllowedIpsHelp.Location = new System.Drawing.Point(20, 215);
            this.labelAllowedIpsHelp.Name = "labelAllowedIpsHelp";
            this.labelAllowedIpsHelp.Size = new System.Drawing.Size(450, 13);
            this.labelAllowedIpsHelp.TabIndex = 7;
            this.labelAllowedIpsHelp.Text = Properties.Resources.RestApiSettings_AllowedIpAddressesHelp;
            // 
            // linkLabelHelp
            // 
            this.linkLabelHelp.AutoSize = true;
            this.linkLabelHelp.Location = new System.Drawing.Point(180, 21);
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.Size = new System.Drawing.Size(300, 13);
            this.linkLabelHelp.TabIndex = 1;
            this.linkLabelHelp.TabStop = true;
            this.linkLabelHelp.Text = Properties.Resources.RestApiSettings_ApiDocumentation;
            this.linkLabelHelp.LinkColor = System.Drawing.Color.Blue;
            this.linkLabelHelp.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // groupBoxPythonExamples
            // 
            this.groupBoxPythonExamples.Controls.Add(this.buttonLaunchDemo);
            this.groupBoxPythonExamples.Controls.Add(this.buttonOpenExampleFolder);
            this.groupBoxPythonExamples.Location = new System.Drawing.Point(20, 245);
            this.groupBoxPythonExamples.Name = "groupBoxPythonExamples";
            this.groupBoxPythonExamples.Size = new System.Drawing.Size(500, 55);
            this.groupBoxPythonExamples.TabIndex = 8;
            this.groupBoxPythonExamples.TabStop = false;
            this.groupBoxPythonExamples.Text = "Python examples";
            // 
            // buttonLaunchDemo
            // 
            this.buttonLaunchDemo.Location = new System.Drawing.Point(15, 20);
            this.buttonLaunchDemo.Name = "buttonLaunchDemo";
            this.buttonLaunchDemo.Size = new System.Drawing.Size(120, 25);
            this.buttonLaunchDemo.TabIndex = 0;
            this.buttonLaunchDemo.Text = Properties.Resources.RestApiSettings_LaunchDemo;
            this.buttonLaunchDemo.UseVisualStyleBackColor = true;
            // 
            // buttonOpenExampleFolder
            // 
            this.buttonOpenExampleFolder.Location = new System.Drawing.Point(145, 20);
            this.buttonOpenExampleFolder.Name = "buttonOpenExampleFolder";
            this.buttonOpenExampleFolder.Size = new System.Drawing.Size(140, 25);
            this.buttonOpenExampleFolder.TabIndex = 1;
            this.buttonOpenExampleFolder.Text = Properties.Resources.RestApiSettings_OpenExampleFolder;
            this.buttonOpenExampleFolder.UseVisualStyleBackColor = true;
            // 
            // labelRestApiListenerDeniedBanner
            // 
            this.labelRestApiListenerDeniedBanner.AutoSize = true;
            this.labelRestApiListenerDeniedBanner.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold);
            this.labelRestApiListenerDeniedBanner.ForeColor = System.Drawing.Color.DarkRed;
            this.labelRestApiListenerDeniedBanner.Location = new System.Drawing.Point(20, 12);
            this.labelRestApiListenerDeniedBanner.MaximumSize = new System.Drawing.Size(510, 0);
            this.labelRestApiListenerDeniedBanner.Name = "labelRestApiListenerDeniedBanner";
            this.labelRestApiListenerDeniedBanner.Size = new System.Drawing.Size(0, 0);
            this.labelRestApiListenerDeniedBanner.TabIndex = 9;
            this.labelRestApiListenerDeniedBanner.Visible = false;
            // 
            // RestApiSettingsPanel
            // 
            this.Controls.Add(this.labelRestApiListenerDeniedBanner);
            this.Controls.Add(this.groupBoxPythonExamples);
            this.Controls.Add(this.linkLabelHelp);
            this.Controls.Add(this.labelAllowedIpsHelp);
            this.Controls.Add(this.textBoxAllowedIps);
            this.Controls.Add(this.labelAllowedIps);
            this.Controls.Add(this.groupBoxConnectionType);
            this.Controls.Add(this.labelListeningPortStatus);
            this.Controls.Add(this.numericUpDownPort);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.checkBoxRestApiEnabled);
            this.Name = "RestApiSettingsPanel";
            this.Size = new System.Drawing.Size(550, 315);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).EndInit();
            this.groupBoxConnectionType.ResumeLayout(false);
            this.groupBoxConnectionType.PerformLayout();
            this.groupBoxPythonExamples.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
