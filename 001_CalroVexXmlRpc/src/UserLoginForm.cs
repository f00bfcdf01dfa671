/*
 * A Windows Forms dialog that logs a user in to an XML-RPC server and records the session in the
 * shared TAXmlRpcProxyBase.ConnInfo dictionary, keyed by server URI. The constructors fill fields
 * and controls, then InitializeForm either fixes the server name or shows the URL combo box.
 * OnLogin (the OK button) and the static Login follow the same steps: ensure a ConnectionInfo
 * exists for the URI, create a fresh proxy, build a TALoginStruct that includes a build number
 * read from the registry, and call system_login. A nonzero reply ID counts as success, and both
 * the request and the reply are then stored on that ConnectionInfo.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;


namespace CalroVex.XmlRpc
{
    internal sealed class UserLoginForm : Form
    {
        /// <summary>
        /// Failed attempts so far; OnLogin closes the form on the fourth failure.
        /// </summary>
        private int logCnt;

        /// <summary>
        /// Empty means the user chooses the URL in cmbURL; a non-empty name hides the combo box
        /// (see InitializeForm).
        /// </summary>
        private readonly string serverName = "";
        /// <summary>
        /// Passed to GetProxy; the parameterless constructor keeps the base proxy type.
        /// </summary>
        private readonly Type proxyType = typeof(TAXmlRpcProxyBase);
        /// <summary>
        /// Stays null unless the longest constructor receives a non-null list.
        /// </summary>
        private readonly string[] urlList;
        private bool logContent;
        private bool logToFile;
        /// <summary>
        /// Encryption is on unless a constructor or the EncryptContent setter turns it off.
        /// </summary>
        private bool encryptContent = true;

        /// <summary>
        /// Sent as the login request's notifications; the default holds a single empty string and
        /// is replaced only by a non-null array.
        /// </summary>
        private readonly string[] notificationList = new string[] { "" };
        /// <summary>
        /// Set only through CallbackPort and CallbackIP and copied into the login request; the port
        /// defaults to 0.
        /// </summary>
        private int callbackPort;
        private string callbackIP = "";

        // Server Controls
        private ComboBox cmbURL;

        /// <summary>
        /// These write-only properties change fields that OnLogin reads when OK is clicked, so they
        /// must be set before that click.
        /// </summary>
        public bool LogContent
        {
            set => logContent = value;
        }

        public bool LogToFile
        {
            set => logToFile = value;
        }

        public bool EncryptContent
        {
            set => encryptContent = value;
        }

        public int CallbackPort
        {
            set => callbackPort = value;
        }

        public string CallbackIP
        {
            set => callbackIP = value;
        }

        /// <summary>
        /// Lets callers read or change the URL list after construction.
        /// </summary>
        public System.Windows.Forms.ComboBox CmbURL => cmbURL; // public combobox with URL list

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private PictureBox pictureBox1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Label lbConnectTo;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Label label2;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private TextBox tbUserName;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Label label3;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private TextBox tbPassword;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Button btOK;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Button btCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private CheckBox ckMaster;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #endregion

        /// <summary>
        /// Leaves serverName empty, so the URL combo box is shown.
        /// </summary>
        public UserLoginForm()
        {
            InitializeComponent();
            InitializeForm();
        }

        /// <summary>
        /// In every constructor InitializeComponent must come first because the following lines
        /// write into controls it creates. InitializeForm must come last because it reads
        /// serverName and urlList.
        /// </summary>
        public UserLoginForm(string svrName, string userID, string password,
            Type prxyType, bool beMaster)
        {
            InitializeComponent();
            serverName = svrName;
            tbUserName.Text = userID;
            tbPassword.Text = password;
            proxyType = prxyType;
            ckMaster.Checked = beMaster;
            InitializeForm();
        }

        public UserLoginForm(string svrName, string userID, string password,
            Type prxyType, bool beMaster, bool logRpcContent, bool logContentToFile,
            bool encryptRpcContent)
        {
            InitializeComponent();
            serverName = svrName;
            tbUserName.Text = userID;
            tbPassword.Text = password;
            proxyType = prxyType;
            ckMaster.Checked = beMaster;
            logContent = logRpcContent;
            logToFile = logContentToFile;
            encryptContent = encryptRpcContent;
            InitializeForm();
        }

        /// <summary>
        /// A null serverList or notifications array keeps the default value.
        /// </summary>
        public UserLoginForm(string svrName, string userID, string password,
            Type prxyType, bool beMaster, bool logRpcContent, bool logContentToFile,
            bool encryptRpcContent, string[] serverList, string[] notifications)
        {
            InitializeComponent();
            serverName = svrName;
            tbUserName.Text = userID;
            tbPassword.Text = password;
            proxyType = prxyType;
            ckMaster.Checked = beMaster;
            logContent = logRpcContent;
            logToFile = logContentToFile;
            encryptContent = encryptRpcContent;
            if (serverList != null)
                urlList = serverList;
            if (notifications != null)
                notificationList = notifications;
            InitializeForm();
        }

        /// <summary>
        /// Wired to TextChanged of the URL box, the user name and the password, so OK is enabled
        /// only while all three are non-empty.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            btOK.Enabled = ((cmbURL.Text.Length > 0)
                            && (tbUserName.Text.Length > 0) && (tbPassword.Text.Length > 0));
        }

        public void OnLogin(object sender, EventArgs e)
        {
            // Text that is not an absolute URI is refused with a message, before the wait cursor is set.
            Uri rpcUri;
            if (!Uri.TryCreate(cmbURL.Text, UriKind.Absolute, out rpcUri))
            {
                TAMessageBox.Show(Properties.Resources.IncorrectDataFormat, "CalroVex TRIOS", MessageBoxIcon.Information, "");
                return;
            }

            Cursor = Cursors.WaitCursor;
            try
            {
                #region login
                // A ConnectionInfo is added only the first time a URI is seen, but its proxy is
                // replaced on every attempt so the current logging and encryption settings apply.
                if (!TAXmlRpcProxyBase.ConnInfo.ContainsKey(rpcUri))
                    TAXmlRpcProxyBase.ConnInfo.Add(rpcUri, new ConnectionInfo(true));
                TAXmlRpcProxyBase.ConnInfo[rpcUri].Proxy = TAXmlRpcProxyBase.GetProxy(rpcUri,
                    proxyType, logContent, logToFile, encryptContent);

                // Looks for the native registry key first and then the WOW6432Node view. If
                // neither exists, the resource text is used. If the key exists without a
                // BuildNumber value, the cast gives null, and the concatenation below treats that
                // as empty.
                RegistryKey myKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\CalroVex\\TRIOS");
                if (myKey == null)
                    myKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\CalroVex\\TRIOS");
                string buildNumber = Properties.Resources.PrivateText;
                if (myKey != null)
                    buildNumber = (string)myKey.GetValue("BuildNumber");
                myKey?.Close();

                // The time stamp is sent in UTC.
                TALoginStruct loginStruct = new TALoginStruct(0)
                {
                    computerName = Environment.MachineName,
                    appName = Application.ProductName + " Version: " + Application.ProductVersion +
                              " Build No. " + buildNumber,
                    callbackPort = callbackPort,
                    callbackIP = callbackIP,
                    master = ckMaster.Checked,
                    userName = tbUserName.Text,
                    password = tbPassword.Text,
                    notifications = notificationList,
                    datetime = DateTime.Now.ToUniversalTime()
                };

                if (TAXmlRpcProxyBase.ConnInfo.ContainsKey(rpcUri))
                {
                    TAXmlRpcProxyBase proxy = TAXmlRpcProxyBase.ConnInfo[rpcUri].Proxy;
                    // If GetProxy gave no proxy, nothing further happens: no message is shown and
                    // the form stays open.
                    if (proxy != null)
                    {
                        TALoginReplyStruct loginReply = proxy.system_login(loginStruct);

                        // A reply ID of 0 means the server refused the login.
                        if (loginReply.ID == 0)
                        {
                            // Post-increment compares the old count: failures one to three see 0,
                            // 1 and 2 and only show a message; the fourth sees 3, shows the cancel
                            // message and closes the form without setting DialogResult.
                            if (logCnt++ > 2)
                            {
                                TAMessageBox.Show(Properties.Resources.LoginFailedAndCanceled,
                                    "CalroVex TRIOS", MessageBoxIcon.Information, "");
                                Close();
                                return;
                            }

                            // When the form is not visible, a failed attempt shows no message.
                            if (Visible)
                                TAMessageBox.Show(Properties.Resources.LoginFailedCheckUserNamePassword,
                                    "CalroVex TRIOS", MessageBoxIcon.Information, "");
                        }
                        else
                        {
                            // The stored request and reply stay with the URI in ConnInfo. Setting
                            // DialogResult to OK tells the caller of ShowDialog that the login
                            // succeeded.
                            TAXmlRpcProxyBase.ConnInfo[rpcUri].LoggingInput = loginStruct;
                            TAXmlRpcProxyBase.ConnInfo[rpcUri].LoggingOuput = loginReply;
                            DialogResult = DialogResult.OK;
                            Close();
                        }
                    }
                }

                #endregion login
            }
            catch (TAXmlRpcException exc)
            {
                // Only TAXmlRpcException is wrapped, into a plain Exception whose message appends
                // the original; other exceptions pass unchanged, and finally still restores the
                // cursor.
                throw new Exception(Properties.Resources.UserLoginForm_OnLogin_Login_has_failed__ + exc, exc);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// A login without any UI. It does not count retries, does not set datetime in the request
        /// and does not check the proxy for null. It returns Cancel when the reply ID is 0 and OK
        /// otherwise.
        /// </summary>
        public static DialogResult Login(string serverName, string userID, string password,
            Type proxyType, bool beMaster, bool logRpcContent, bool logContentToFile,
            bool encryptRpcContent, string[] notifications, int callbackPort, string callbackIP)
        {
            DialogResult retVal = DialogResult.Cancel;
            // The Uri constructor throws on a malformed or relative server name before anything is
            // added to ConnInfo.
            Uri rpcUri = new Uri(serverName);

            try
            {
                #region login
                if (!TAXmlRpcProxyBase.ConnInfo.ContainsKey(rpcUri))
                    TAXmlRpcProxyBase.ConnInfo.Add(rpcUri, new ConnectionInfo(true));
                TAXmlRpcProxyBase.ConnInfo[rpcUri].Proxy = TAXmlRpcProxyBase.GetProxy(rpcUri,
                    proxyType, logRpcContent, logContentToFile, encryptRpcContent);

                RegistryKey myKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\CalroVex\\TRIOS");
                if (myKey == null)
                    myKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\CalroVex\\TRIOS");
                string buildNumber = Properties.Resources.PrivateText;
                if (myKey != null)
                    buildNumber = (string)myKey.GetValue("BuildNumber");
                myKey?.Close();

                TALoginStruct loginStruct = new TALoginStruct(0)
                {
                    computerName = Environment.MachineName,
                    appName = Application.ProductName + " Version: " + Application.ProductVersion +
                              " Build No. " + buildNumber,
                    callbackPort = callbackPort,
                    callbackIP = callbackIP,
                    master = beMaster,
                    userName = userID,
                    password = password,
                    notifications = notifications
                };
                // A null proxy here raises an exception that is not caught below.
                TALoginReplyStruct loginReply =
                    TAXmlRpcProxyBase.ConnInfo[rpcUri].Proxy.system_login(loginStruct);

                // A refused login leaves retVal as Cancel and stores nothing.
                if (loginReply.ID == 0)
                {
                }
                else
                {
                    retVal = DialogResult.OK;
                    TAXmlRpcProxyBase.ConnInfo[rpcUri].LoggingInput = loginStruct;
                    TAXmlRpcProxyBase.ConnInfo[rpcUri].LoggingOuput = loginReply;
                }
                #endregion login
            }
            catch (TAXmlRpcException exc)
            {
                throw new Exception(Properties.Resources.UserLoginForm_OnLogin_Login_has_failed__ + exc, exc);
            }

            return retVal;
        }

        private void OnButtonCancel(object sender, EventArgs e)
        {
            // Cancel closes the dialog whatever has been typed.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeForm()
        {
            string s = Properties.Resources.UserLoginForm_InitializeForm_Connecting_to__;

            s = Properties.Resources.UserLoginForm_InitializeForm_Connecting_to__;

            // With a fixed server name the hidden combo box still holds that name, so
            // OnTextChanged and OnLogin read it like a typed URL.
            if (serverName.Length > 0)
            {
                // Setting Text raises TextChanged, which runs OnTextChanged and updates the OK
                // button.
                cmbURL.Text = serverName;
                cmbURL.Visible = false;
                lbConnectTo.Text = s + serverName;
            }
            else
            {
                // Without a server name the label shows only the prefix text.
                lbConnectTo.Text = s;
                cmbURL.Visible = true;
                // Fill the server list from the supplied server names
                if (urlList != null && urlList.Length > 0)
                {
                    // A supplied list replaces the items that InitializeComponent loaded from
                    // resources; when no list is supplied, those items remain.
                    cmbURL.Items.Clear();
                    foreach (string url in urlList) cmbURL.Items.Add(url);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components are disposed only on an explicit Dispose, not during finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserLoginForm));
            cmbURL = new System.Windows.Forms.ComboBox();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            lbConnectTo = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            tbUserName = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            tbPassword = new System.Windows.Forms.TextBox();
            ckMaster = new System.Windows.Forms.CheckBox();
            btOK = new System.Windows.Forms.Button();
            btCancel = new System.Windows.Forms.Button();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // cmbURL
            // 
            cmbURL.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            cmbURL.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            resources.ApplyResources(cmbURL, "cmbURL");
            cmbURL.FormattingEnabled = true;
            cmbURL.Items.AddRange(new object[] { resources.GetString("cmbURL.Items"), resources.GetString("cmbURL.Items1"), resources.GetString("cmbURL.Items2"), resources.GetString("cmbURL.Items3"), resources.GetString("cmbURL.Items4"), resources.GetString("cmbURL.Items5") });
            cmbURL.Name = "cmbURL";
            cmbURL.TextChanged += new System.EventHandler(OnTextChanged);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // lbConnectTo
            // 
            resources.ApplyResources(lbConnectTo, "lbConnectTo");
            lbConnectTo.Name = "lbConnectTo";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // tbUserName
            // 
            resources.ApplyResources(tbUserName, "tbUserName");
            tbUserName.Name = "tbUserName";
            tbUserName.TextChanged += new System.EventHandler(OnTextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // tbPassword
            // 
            resources.ApplyResources(tbPassword, "tbPassword");
            tbPassword.Name = "tbPassword";
            tbPassword.TextChanged += new System.EventHandler(OnTextChanged);
            // 
            // ckMaster
            // 
            resources.ApplyResources(ckMaster, "ckMaster");
            tableLayoutPanel1.SetColumnSpan(ckMaster, 2);
            ckMaster.Name = "ckMaster";
            ckMaster.UseVisualStyleBackColor = true;
            // 
            // btOK
            // 
            resources.ApplyResources(btOK, "btOK");
            btOK.Name = "btOK";
            btOK.UseVisualStyleBackColor = true;
            btOK.Click += new System.EventHandler(OnLogin);
            // 
            // btCancel
            // 
            resources.ApplyResources(btCancel, "btCancel");
            btCancel.Name = "btCancel";
            btCancel.UseVisualStyleBackColor = true;
            btCancel.Click += new System.EventHandler(OnButtonCancel);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(lbConnectTo, 0, 0);
            tableLayoutPanel1.Controls.Add(cmbURL, 1, 0);
            tableLayoutPanel1.Controls.Add(label2, 0, 1);
            tableLayoutPanel1.Controls.Add(ckMaster, 0, 3);
            tableLayoutPanel1.Controls.Add(tbUserName, 1, 1);
            tableLayoutPanel1.Controls.Add(tbPassword, 1, 2);
            tableLayoutPanel1.Controls.Add(label3, 0, 2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(btOK);
            flowLayoutPanel1.Controls.Add(btCancel);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // UserLoginForm
            // 
            AcceptButton = btOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            Controls.Add(flowLayoutPanel1);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(pictureBox1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UserLoginForm";
            ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
