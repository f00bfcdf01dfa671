/*
 * Dialog that shows the application's communication, tree and session options as checkboxes and a
 * port box. Each control's state is exposed through a property marked with TAData, so the
 * AppSettings helpers can process it. The constructor builds the controls, keeps the owner form
 * and a URL, then calls AppSettings.CreateEncryptNameList and UpdateData with false; OK calls
 * UpdateData with true before closing, and Cancel closes without it. Handlers keep dependent
 * options in step: save-to-file needs logging, going to the last tree node needs auto-login, and
 * the port box follows the callback checkbox. Turning logging on or off also updates the proxy
 * stored in TAXmlRpcProxyBase.ConnInfo under the URL.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

using CalroVex.XmlRpc;

namespace CalroVex.ThermalDMCComponents
{
    public class DMCSettings : AppSettings
    {
        private Button btOK;
        private Button btCancel;
        private CheckBox enableSaveToStorage;
        private CheckBox enableEncrypt;
        private TextBox callBackPort;
        private CheckBox enableLogging;
        private CheckBox enableCallBack;
        private CheckBox enableAutoGetData;
        private CheckBox enableAutoCollapse;
        private CheckBox enableMaster;
        private CheckBox enableAutoSetData;
        private GroupBox groupBox1;
        private CheckBox enableAutoLogin;
        private CheckBox enableGotoLastTreeNode;
        private IContainer components = null;
        private CheckBox enableRestoreWindowPosition;
        /// <summary>
        /// Key into TAXmlRpcProxyBase.ConnInfo for the connection whose proxy
        /// OnEnableLoggingChanged updates; set by the constructor and by LastURL.
        /// </summary>
        private Uri lastURL = null;
        private CheckBox enableTransparency;
        /// <summary>
        /// Owner form, cast to VELLALORMainForm only when logging is switched off while a matching
        /// connection with a proxy exists.
        /// </summary>
        private Form mainForm = null;

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Settings Property
        [TAData(AsApplicationSetting = true)]
        public bool EnableSaveToStorage
        {
            get { return enableSaveToStorage.Checked; }
            set { enableSaveToStorage.Checked = value; }
        }
        [TAData(AsApplicationSetting = true)]
        public bool EnableEncrypt
        {
            get { return enableEncrypt.Checked; }
            set { enableEncrypt.Checked = value; }
        }
        [TAData(AsApplicationSetting = true)]
        public bool EnableTransparency
        {
            get { return enableTransparency.Checked; }
            set { enableTransparency.Checked = value; }
        }

        /// <summary>
        /// Reading parses the text box, so its text must be a valid 32-bit integer; after callback
        /// is unchecked by a click the box holds "0" and this reads 0, and the designer default is
        /// 8765.
        /// </summary>
        [TAData(AsApplicationSetting = true, Encrypt = true)]
        public int CallBackPort
        {
            get { return Convert.ToInt32(callBackPort.Text); }
            set { callBackPort.Text = value.ToString(); }
        }
        [TAData(AsApplicationSetting = true)]
        public bool EnableLogging
        {
            get { return enableLogging.Checked; }
            set { enableLogging.Checked = value; }
        }
        [TAData(AsApplicationSetting = true)]
        public bool EnableCallBack
        {
            get { return enableCallBack.Checked; }
            set { enableCallBack.Checked = value; }
        }
        [TAData(AsApplicationSetting = true)]
        public bool EnableAutoGetData
        {
            get { return enableAutoGetData.Checked; }
            set { enableAutoGetData.Checked = value; }
        }
        [TAData(AsApplicationSetting = true)]
        public bool EnableAutoCollapse
        {
            get { return enableAutoCollapse.Checked; }
            set { enableAutoCollapse.Checked = value; }
        }
        [TAData(AsApplicationSetting = true)]
        public bool EnableMaster
        {
            get { return enableMaster.Checked; }
            set { enableMaster.Checked = value; }
        }
        [TAData(AsApplicationSetting = true)]
        public bool EnableAutoSetData
        {
            get { return enableAutoSetData.Checked; }
            set { enableAutoSetData.Checked = value; }
        }
        [TAData(AsApplicationSetting = true)]
        public bool EnableAutoLogin
        {
            get { return enableAutoLogin.Checked; }
            set { enableAutoLogin.Checked = value; }
        }

        [TAData(AsApplicationSetting = true)]
        public bool EnableGotoLastTreeNode
        {
            get { return enableGotoLastTreeNode.Checked; }
            set { enableGotoLastTreeNode.Checked = value; }
        }
        [TAData(AsApplicationSetting = true)]
        public bool EnableRestoreWindowPosition
        {
            get { return enableRestoreWindowPosition.Checked; }
            set { enableRestoreWindowPosition.Checked = value; }
        }
        /// <summary>
        /// Write-only, so the owner can change which ConnInfo entry the logging checkbox affects
        /// after the dialog is built.
        /// </summary>
        internal Uri LastURL
        {
            set { lastURL = value; }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.GroupBox gbCommunication;
            System.Windows.Forms.GroupBox gpTreeBehavior;
            this.enableTransparency = new System.Windows.Forms.CheckBox();
            this.enableSaveToStorage = new System.Windows.Forms.CheckBox();
            this.enableEncrypt = new System.Windows.Forms.CheckBox();
            this.callBackPort = new System.Windows.Forms.TextBox();
            this.enableLogging = new System.Windows.Forms.CheckBox();
            this.enableCallBack = new System.Windows.Forms.CheckBox();
            this.enableAutoSetData = new System.Windows.Forms.CheckBox();
            this.enableAutoGetData = new System.Windows.Forms.CheckBox();
            this.enableAutoCollapse = new System.Windows.Forms.CheckBox();
            this.enableMaster = new System.Windows.Forms.CheckBox();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.enableRestoreWindowPosition = new System.Windows.Forms.CheckBox();
            this.enableGotoLastTreeNode = new System.Windows.Forms.CheckBox();
            this.enableAutoLogin = new System.Windows.Forms.CheckBox();
            gbCommunication = new System.Windows.Forms.GroupBox();
            gpTreeBehavior = new System.Windows.Forms.GroupBox();
            gbCommunication.SuspendLayout();
            gpTreeBehavior.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbCommunication
            // 
            gbCommunication.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            gbCommunication.Controls.Add(this.enableTransparency);
            gbCommunication.Controls.Add(this.enableSaveToStorage);
            gbCommunication.Controls.Add(this.enableEncrypt);
            gbCommunication.Controls.Add(this.callBackPort);
            gbCommunication.Controls.Add(this.enableLogging);
            gbCommunication.Controls.Add(this.enableCallBack);
            gbCommunication.Location = new System.Drawing.Point(12, 12);
            gbCommunication.Name = "gbCommunication";
            gbCommunication.Size = new System.Drawing.Size(227, 231);
            gbCommunication.TabIndex = 2;
            gbCommunication.TabStop = false;
            gbCommunication.Text = " Communication ";
            // 
            // enableTransparency
            // 
            this.enableTransparency.AutoSize = true;
            this.enableTransparency.Checked = true;
            this.enableTransparency.CheckState = System.Windows.Forms.CheckState.Checked;
            this.enableTransparency.Location = new System.Drawing.Point(17, 113);
            this.enableTransparency.Name = "enableTransparency";
            this.enableTransparency.Size = new System.Drawing.Size(127, 17);
            this.enableTransparency.TabIndex = 11;
            this.enableTransparency.Text = "Enable Transparency";
            this.enableTransparency.UseVisualStyleBackColor = true;
            // 
            // enableSaveToStorage
            // 
            this.enableSaveToStorage.AutoSize = true;
            this.enableSaveToStorage.Location = new System.Drawing.Point(37, 44);
            this.enableSaveToStorage.Name = "enableSaveToStorage";
            this.enableSaveToStorage.Size = new System.Drawing.Size(103, 17);
            this.enableSaveToStorage.TabIndex = 7;
            this.enableSaveToStorage.Text = "Save Log to File";
            this.enableSaveToStorage.UseVisualStyleBackColor = true;
            // 
            // enableEncrypt
            // 
            this.enableEncrypt.AutoSize = true;
            this.enableEncrypt.Location = new System.Drawing.Point(17, 67);
            this.enableEncrypt.Name = "enableEncrypt";
            this.enableEncrypt.Size = new System.Drawing.Size(137, 17);
            this.enableEncrypt.TabIndex = 8;
            this.enableEncrypt.Text = "Enable XML Encryption";
            this.enableEncrypt.UseVisualStyleBackColor = true;
            // 
            // callBackPort
            // 
            this.callBackPort.Location = new System.Drawing.Point(163, 88);
            this.callBackPort.Name = "callBackPort";
            this.callBackPort.Size = new System.Drawing.Size(33, 20);
            this.callBackPort.TabIndex = 10;
            this.callBackPort.Text = "8765";
            // 
            // enableLogging
            // 
            this.enableLogging.AutoSize = true;
            this.enableLogging.Location = new System.Drawing.Point(17, 21);
            this.enableLogging.Name = "enableLogging";
            this.enableLogging.Size = new System.Drawing.Size(150, 17);
            this.enableLogging.TabIndex = 6;
            this.enableLogging.Text = "Enable XML-RPC Logging";
            this.enableLogging.UseVisualStyleBackColor = true;
            // 
            // enableCallBack
            // 
            this.enableCallBack.Checked = true;
            this.enableCallBack.CheckState = System.Windows.Forms.CheckState.Checked;
            this.enableCallBack.Location = new System.Drawing.Point(17, 90);
            this.enableCallBack.Name = "enableCallBack";
            this.enableCallBack.Size = new System.Drawing.Size(144, 17);
            this.enableCallBack.TabIndex = 9;
            this.enableCallBack.Text = "Enable Callback on Port ";
            this.enableCallBack.UseVisualStyleBackColor = true;
            this.enableCallBack.Click += new System.EventHandler(this.OnEnableCallBack);
            // 
            // gpTreeBehavior
            // 
            gpTreeBehavior.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            gpTreeBehavior.Controls.Add(this.enableAutoSetData);
            gpTreeBehavior.Controls.Add(this.enableAutoGetData);
            gpTreeBehavior.Controls.Add(this.enableAutoCollapse);
            gpTreeBehavior.Location = new System.Drawing.Point(252, 12);
            gpTreeBehavior.Name = "gpTreeBehavior";
            gpTreeBehavior.Size = new System.Drawing.Size(372, 107);
            gpTreeBehavior.TabIndex = 3;
            gpTreeBehavior.TabStop = false;
            gpTreeBehavior.Text = " Tree Behavior ";
            // 
            // enableAutoSetData
            // 
            this.enableAutoSetData.AutoSize = true;
            this.enableAutoSetData.Checked = true;
            this.enableAutoSetData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.enableAutoSetData.Location = new System.Drawing.Point(18, 67);
            this.enableAutoSetData.Name = "enableAutoSetData";
            this.enableAutoSetData.Size = new System.Drawing.Size(295, 17);
            this.enableAutoSetData.TabIndex = 22;
            this.enableAutoSetData.Text = "Set Data Automatically When Its Value Has Been Edited ";
            this.enableAutoSetData.UseVisualStyleBackColor = true;
            // 
            // enableAutoGetData
            // 
            this.enableAutoGetData.AutoSize = true;
            this.enableAutoGetData.Checked = true;
            this.enableAutoGetData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.enableAutoGetData.Location = new System.Drawing.Point(18, 44);
            this.enableAutoGetData.Name = "enableAutoGetData";
            this.enableAutoGetData.Size = new System.Drawing.Size(298, 17);
            this.enableAutoGetData.TabIndex = 22;
            this.enableAutoGetData.Text = "Get Data Automatically When Clicking on a Method Node";
            this.enableAutoGetData.UseVisualStyleBackColor = true;
            // 
            // enableAutoCollapse
            // 
            this.enableAutoCollapse.AutoSize = true;
            this.enableAutoCollapse.Checked = true;
            this.enableAutoCollapse.CheckState = System.Windows.Forms.CheckState.Checked;
            this.enableAutoCollapse.Location = new System.Drawing.Point(18, 21);
            this.enableAutoCollapse.Name = "enableAutoCollapse";
            this.enableAutoCollapse.Size = new System.Drawing.Size(238, 17);
            this.enableAutoCollapse.TabIndex = 20;
            this.enableAutoCollapse.Text = "Show One Branch a Time and Close Otheres";
            this.enableAutoCollapse.UseVisualStyleBackColor = true;
            // 
            // enableMaster
            // 
            this.enableMaster.AutoSize = true;
            this.enableMaster.Checked = true;
            this.enableMaster.CheckState = System.Windows.Forms.CheckState.Checked;
            this.enableMaster.Location = new System.Drawing.Point(18, 19);
            this.enableMaster.Name = "enableMaster";
            this.enableMaster.Size = new System.Drawing.Size(119, 17);
            this.enableMaster.TabIndex = 11;
            this.enableMaster.Text = "Login as the Master";
            this.enableMaster.UseVisualStyleBackColor = true;
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.Location = new System.Drawing.Point(468, 260);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 40;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.OnOK);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.Location = new System.Drawing.Point(549, 260);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 41;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.OnCancle);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.enableRestoreWindowPosition);
            this.groupBox1.Controls.Add(this.enableGotoLastTreeNode);
            this.groupBox1.Controls.Add(this.enableAutoLogin);
            this.groupBox1.Controls.Add(this.enableMaster);
            this.groupBox1.Location = new System.Drawing.Point(252, 125);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(372, 118);
            this.groupBox1.TabIndex = 42;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = " Sessions ";
            // 
            // enableRestoreWindowPosition
            // 
            this.enableRestoreWindowPosition.AutoSize = true;
            this.enableRestoreWindowPosition.Checked = true;
            this.enableRestoreWindowPosition.CheckState = System.Windows.Forms.CheckState.Checked;
            this.enableRestoreWindowPosition.Location = new System.Drawing.Point(18, 88);
            this.enableRestoreWindowPosition.Name = "enableRestoreWindowPosition";
            this.enableRestoreWindowPosition.Size = new System.Drawing.Size(168, 17);
            this.enableRestoreWindowPosition.TabIndex = 14;
            this.enableRestoreWindowPosition.Text = "Restore Last Window Position";
            this.enableRestoreWindowPosition.UseVisualStyleBackColor = true;
            // 
            // enableGotoLastTreeNode
            // 
            this.enableGotoLastTreeNode.AutoSize = true;
            this.enableGotoLastTreeNode.Location = new System.Drawing.Point(37, 65);
            this.enableGotoLastTreeNode.Name = "enableGotoLastTreeNode";
            this.enableGotoLastTreeNode.Size = new System.Drawing.Size(176, 17);
            this.enableGotoLastTreeNode.TabIndex = 13;
            this.enableGotoLastTreeNode.Text = "Goto Last Accessed Tree Node";
            this.enableGotoLastTreeNode.UseVisualStyleBackColor = true;
            // 
            // enableAutoLogin
            // 
            this.enableAutoLogin.AutoSize = true;
            this.enableAutoLogin.Location = new System.Drawing.Point(18, 42);
            this.enableAutoLogin.Name = "enableAutoLogin";
            this.enableAutoLogin.Size = new System.Drawing.Size(248, 17);
            this.enableAutoLogin.TabIndex = 12;
            this.enableAutoLogin.Text = "Login to the Last Acessed Server Automatically";
            this.enableAutoLogin.UseVisualStyleBackColor = true;
            this.enableAutoLogin.CheckedChanged += new System.EventHandler(this.OnEnableAutoLoginChanged);
            // 
            // DMCSettings
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(636, 295);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(gpTreeBehavior);
            this.Controls.Add(gbCommunication);
            this.Name = "DMCSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DMC Settings";
            this.Load += new System.EventHandler(this.OnLoad);
            gbCommunication.ResumeLayout(false);
            gbCommunication.PerformLayout();
            gpTreeBehavior.ResumeLayout(false);
            gpTreeBehavior.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #region public Functions
        public DMCSettings(Form form, Uri URL)
        {
            // Controls must exist before anything reads or writes the settings properties, since
            // each property goes straight to a control.
            InitializeComponent();
            lastURL = URL;
            mainForm = form;

            // Called before UpdateData, the same order SessionSettings uses; CallBackPort is the
            // only property in this class whose TAData sets Encrypt.
            AppSettings.CreateEncryptNameList(this);
            AppSettings.UpdateData(this, false);
        }
        #endregion

        #region private functions

        private void OnOK(object sender, EventArgs e)
        {
            // The caller gets OK only through this path, which is also the only place in this
            // class that passes true to UpdateData; Cancel skips that call.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            AppSettings.UpdateData(this, true);
            Close();
        }
        private void OnLoad(object sender, EventArgs e)
        {
            // Subscribed here rather than in the designer, so any Checked change made in the
            // constructor, such as by UpdateData, does not run this handler, which touches
            // ConnInfo and the main form.
            enableLogging.CheckedChanged += new EventHandler(OnEnableLoggingChanged);
            // Applies the logging rule once to the values present at load: with logging off,
            // save-to-file is cleared and greyed out.
            if (!enableLogging.Checked)
                enableSaveToStorage.Checked = false;
            enableSaveToStorage.Enabled = enableLogging.Checked;
            // Auto-login's handler is wired in the designer, but it is run again here so the
            // go-to-last-node box matches the state at load.
            OnEnableAutoLoginChanged(this, EventArgs.Empty);
        }
        private void OnCancle(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel; 
            Close();
        }
        /// <summary>
        /// Wired to Click rather than CheckedChanged, so it runs only on user clicks, not when
        /// Checked is set in code.
        /// </summary>
        private void OnEnableCallBack(object sender, EventArgs e)
        {
            if( !enableCallBack.Checked ) callBackPort.Text = "0";
            callBackPort.Enabled = enableCallBack.Checked;
        }
        private void OnEnableLoggingChanged(object sender, EventArgs e)
        {
            if( !enableLogging.Checked ) 
                enableSaveToStorage.Checked = false;
            enableSaveToStorage.Enabled = enableLogging.Checked;

            //check if there is connection been established
            if (TAXmlRpcProxyBase.ConnInfo.Count > 0)
            {
                // Both the entry for lastURL and its proxy must exist; otherwise only the
                // checkboxes change.
                if ((TAXmlRpcProxyBase.ConnInfo.ContainsKey(lastURL)) &&
                    (TAXmlRpcProxyBase.ConnInfo[lastURL].Proxy != null))
                {
                    //reset the save to file flag 
                    TAXmlRpcProxyBase.ConnInfo[lastURL].Proxy.SaveLogToFile = enableSaveToStorage.Checked;
                    //update the data stored in proxy
                    TAXmlRpcProxyBase.ConnInfo[lastURL].Proxy.LogContent = enableLogging.Checked;
                    // When logging is turned off, the buffered log is cleared and the main form's
                    // log page is redrawn. The cast assumes the owner form is VELLALORMainForm.
                    if (!enableLogging.Checked)
                    {
                        //convert the form into Main Form
                        VELLALORMainForm theForm = (VELLALORMainForm)mainForm;
                        //we have to clear out the log if we uncheck the "Enable XML-RPC logging".
                        TAXmlRpcProxyBase.ConnInfo[lastURL].Proxy.InitialContentStrings();
                        theForm.updateLogPage(TAXmlRpcProxyBase.ConnInfo[lastURL].Proxy);
                    }
                }
            }
        }
        private void OnEnableAutoLoginChanged(object sender, EventArgs e)
        {
            // Going to the last tree node depends on auto-login: unchecking auto-login clears and
            // disables it, while checking auto-login re-enables it without re-checking it.
            if (!enableAutoLogin.Checked) enableGotoLastTreeNode.Checked = false;
            enableGotoLastTreeNode.Enabled = enableAutoLogin.Checked;
        }
        #endregion
    }
}
