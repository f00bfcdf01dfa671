/*
 * A Windows Forms login dialog and a static non-UI login share one sequence for signing in to a
 * server over XML-RPC, and CheckArgument adds null-argument checks. Constructors copy the server
 * name, credentials, proxy type and options into fields and controls, then InitializeForm decides
 * whether the URL combo is shown. OnLogin (the OK button) and Login both ensure an entry in the
 * shared TAXmlRpcProxyBase.ConnInfo dictionary keyed by the server Uri and put a new proxy on it.
 * They then build a TALoginStruct that carries a build number read from the registry and call
 * system_login. A nonzero reply ID counts as success, and both the request and the reply are then
 * stored on that entry.
 */
namespace CalroVex.XmlRpc
{
    using System;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Reflection;
    using Microsoft.Win32;
    using CalroVex.XmlRpc.Properties;

    /// <summary>
    /// User Login Form
    /// </summary>
    internal sealed class UserLoginForm : Form
    {
        #region Variables
        /// <summary>
        /// An empty server name means the user picks the address from the combo box, and a
        /// non-empty one hides the combo in InitializeForm. Being readonly, it is set only by
        /// constructors.
        /// </summary>
        private readonly string serverName = "";
        /// <summary>
        /// The parameterless constructor leaves the base proxy type as the type passed to GetProxy.
        /// </summary>
        private readonly Type proxyType = typeof( TAXmlRpcProxyBase );
        /// <summary>
        /// Defaults to a one-element array holding an empty string, and is replaced only when a
        /// non-null array reaches the four-argument-list constructor.
        /// </summary>
        private readonly string[] notificationList = new string[] { "" };
        private bool encryptContent = true;
        /// <summary>
        /// Counts failed logins in OnLogin, which decides when the dialog gives up.
        /// </summary>
        private int logCnt = 0;
        /// <summary>
        /// Stays null unless the last constructor supplies a list, in which case InitializeForm
        /// swaps it in for the designer's default combo items.
        /// </summary>
        private readonly string[] urlList;

        private bool logContent;
        private bool logToFile;
        /// <summary>
        /// Callback port and IP start at 0 and empty, and can be changed through their setters
        /// before the login builds its request.
        /// </summary>
        private int callbackPort;
        private string callbackIP = "";

        #endregion

        #region Constructors
        public UserLoginForm()
        {
            this.InitializeComponent();
            this.InitializeForm();
        }

        public UserLoginForm( string svrName, string userID, string password, Type prxyType, bool beMaster )
        {
            // InitializeComponent must run first because it creates tbUserName, tbPassword and
            // ckMaster. InitializeForm runs last because it reads serverName and urlList.
            this.InitializeComponent();
            this.serverName = svrName;
            this.tbUserName.Text = userID;
            this.tbPassword.Text = password;
            this.proxyType = prxyType;
            this.ckMaster.Checked = beMaster;
            this.InitializeForm();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "For dealing with windows form objects." )]
        public UserLoginForm( string svrName, string userID, string password, Type prxyType, bool beMaster,
                              bool logRpcContent, bool logContentToFile, bool encryptRpcContent )
        {
            this.InitializeComponent();
            this.serverName = svrName;
            this.tbUserName.Text = userID;
            this.tbPassword.Text = password;
            this.proxyType = prxyType;
            this.ckMaster.Checked = beMaster;
            this.logContent = logRpcContent;
            this.logToFile = logContentToFile;
            this.encryptContent = encryptRpcContent;
            this.InitializeForm();
        }

        public UserLoginForm( string svrName, string userID, string password, Type prxyType, bool beMaster,
                              bool logRpcContent, bool logContentToFile, bool encryptRpcContent,
                                string[] serverList, string[] notifications )
        {
            this.InitializeComponent();
            this.serverName = svrName;
            this.tbUserName.Text = userID;
            this.tbPassword.Text = password;
            this.proxyType = prxyType;
            this.ckMaster.Checked = beMaster;
            this.logContent = logRpcContent;
            this.logToFile = logContentToFile;
            this.encryptContent = encryptRpcContent;
            // Null lists leave the field defaults in place rather than clearing them.
            if( serverList != null )
                urlList = serverList;
            if( notifications != null )
                this.notificationList = notifications;
            this.InitializeForm();
        }

        /// <summary>
        /// These write-only setters change options after construction, and OnLogin reads them when
        /// the next attempt is made.
        /// </summary>
        public bool LogContent
        {
            set
            {
                this.logContent = value;
            }
        }

        public bool LogToFile
        {
            set
            {
                this.logToFile = value;
            }
        }

        public bool EncryptContent
        {
            set
            {
                this.encryptContent = value;
            }
        }

        public int CallbackPort
        {
            set
            {
                this.callbackPort = value;
            }
        }

        public string CallbackIP
        {
            set
            {
                this.callbackIP = value;
            }
        }

        /// <summary>
        /// Exposes the URL combo box so a caller can read or adjust its items and text.
        /// </summary>
        public System.Windows.Forms.ComboBox CmbURL
        {
            get { return this.cmbURL; }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Wired to TextChanged of the URL combo and both text boxes, so OK is enabled only while
        /// all three hold at least one character.
        /// </summary>
        private void OnTextChanged( object sender, EventArgs e )
        {
            (this.btOK).Enabled = this.cmbURL.Text.Length > 0 &&
                                  this.tbUserName.Text.Length > 0 &&
                                  this.tbPassword.Text.Length > 0;
        }

        /// <summary>
        /// Login TRIOS server
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnLogin( object sender, EventArgs e )
        {
            Uri triosSvrUrl;
            // A relative or malformed address is rejected with a message before any shared
            // connection state is touched.
            if( !Uri.TryCreate( this.cmbURL.Text, UriKind.Absolute, out triosSvrUrl ) )
            {
                MessageBox.Show( "The server address is not a valid URL." );
                return;
            }
            this.Cursor = Cursors.WaitCursor;
            try
            {
                #region Log in
                // ConnInfo is keyed by server Uri. An entry is created once and reused, but its
                // Proxy is replaced on every attempt.
                if( !TAXmlRpcProxyBase.ConnInfo.ContainsKey( triosSvrUrl ) )
                    TAXmlRpcProxyBase.ConnInfo.Add( triosSvrUrl, new BaseInterface.ConnectionInfo( true ) );

                TAXmlRpcProxyBase.ConnInfo[ triosSvrUrl ].Proxy = TAXmlRpcProxyBase.GetProxy( triosSvrUrl, this.proxyType,
                                         this.logContent, this.logToFile, this.encryptContent );
                // Tries the native registry path first, then the WOW6432Node path. If neither key
                // exists, build stays "Private Build".
                var subKey = Registry.LocalMachine.OpenSubKey( @"SOFTWARE\CalroVex\TRIOS" ) ??
                                         Registry.LocalMachine.OpenSubKey( @"SOFTWARE\WOW6432Node\CalroVex\TRIOS" );
                var build = "Private Build";
                // The using block disposes the key after reading. If the value is absent the cast
                // yields null, and the concatenation below then inserts nothing after "Build No.
                // ".
                if( null != subKey ) using( subKey ) build = (string) subKey.GetValue( "BuildNumber" );
                // appName joins the product name, version and build, for example "<product>
                // Version: <version> Build No. Private Build". datetime is sent in UTC.
                var loginProperty = new BaseInterface.TALoginStruct( 0 )
                                    {
                                        computerName = Environment.MachineName,
                                        appName = Application.ProductName + @" Version: " + Application.ProductVersion + @" Build No. " + build,
                                        callbackPort = this.callbackPort,
                                        callbackIP = this.callbackIP,
                                        master = this.ckMaster.Checked,
                                        userName = this.tbUserName.Text,
                                        password = this.tbPassword.Text,
                                        notifications = this.notificationList,
                                        datetime = DateTime.Now.ToUniversalTime()
                                    };
                // A reply ID of 0 is treated as a failed login.
                var ret = TAXmlRpcProxyBase.ConnInfo[ triosSvrUrl ].Proxy.system_login( loginProperty );
                this.Cursor = Cursors.Default;
                if( ret.ID == 0 )
                {  
                
                    #region Login fail
                    // Post-increment compares the old count. The first three failures (counts 0,
                    // 1, 2) only show the retry message, and only when the dialog is visible. The
                    // fourth failure (count 3) shows the cancel message and closes the form
                    // without setting DialogResult.
                    if ( this.logCnt++ > 2 )
                    {
                        this.Cursor = Cursors.Default;
                        MessageBox.Show( Resources.LoginFailedAndCanceled );
                        this.Close();
                    }
                    else if ( this.Visible == true )
                        MessageBox.Show( Resources.LoginFailedCheckUserNamePassword );
                                          
                }
                else
                {
                    #endregion

                    // The request and the reply are kept on the connection entry only after a
                    // successful login.
                    TAXmlRpcProxyBase.ConnInfo[ triosSvrUrl ].LoggingInput = loginProperty;
                    TAXmlRpcProxyBase.ConnInfo[ triosSvrUrl ].LoggingOuput = ret;
                    // Setting DialogResult to OK reports success to the code that showed the
                    // dialog.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                #endregion
            }
            catch( TAXmlRpcException ex )
            {
                this.Cursor = Cursors.Default;
                // Only TAXmlRpcException is wrapped, in a general Exception whose message includes
                // the original text. Other exceptions propagate unchanged.
                throw new Exception( "Login has failed. " + ex, ex );
            }
            finally
            {
                // The finally block restores the cursor on every exit path, including the rethrow.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// login without user interface.
        /// </summary>
        public static DialogResult Login( string serverName, string userID, string password, Type proxyType, bool beMaster,
            bool logRpcContent, bool logContentToFile, bool encryptRpcContent,
            string[] notifications, int callbackPort, string callbackIP )
        {
            // The result stays Cancel unless the server accepts the login.
            var result = DialogResult.Cancel;
            // Unlike OnLogin, an invalid or relative address throws from the Uri constructor to
            // the caller instead of showing a message.
            Uri triosSvrUrl = new Uri( serverName );
            try
            {
                #region Log in
                if ( !TAXmlRpcProxyBase.ConnInfo.ContainsKey( triosSvrUrl ) )
                {
                    TAXmlRpcProxyBase.ConnInfo.Add( triosSvrUrl, new BaseInterface.ConnectionInfo( true ) );                    
                }

                // Follows the same steps as OnLogin, taking values from parameters instead of
                // controls, with no retry count and no message boxes.
                TAXmlRpcProxyBase.ConnInfo[ triosSvrUrl ].Proxy = TAXmlRpcProxyBase.GetProxy( triosSvrUrl, proxyType, logRpcContent, logContentToFile, encryptRpcContent );
                var subKey = Registry.LocalMachine.OpenSubKey( @"SOFTWARE\CalroVex\TRIOS" ) ??
                                         Registry.LocalMachine.OpenSubKey( @"SOFTWARE\WOW6432Node\CalroVex\TRIOS" );
                var build = "Private Build";
                if( null != subKey ) using( subKey ) build = (string) subKey.GetValue( "BuildNumber" );
                // Unlike OnLogin, the datetime field is not assigned here.
                var loginProperty = new BaseInterface.TALoginStruct( 0 )
                                    {
                                        computerName = Environment.MachineName,
                                        appName = Application.ProductName + @" Version: " + Application.ProductVersion + @" Build No. " + build,
                                        callbackPort = callbackPort,
                                        callbackIP = callbackIP,
                                        master = beMaster,
                                        userName = userID,
                                        password = password,
                                        notifications = notifications
                                    };
                var ret = TAXmlRpcProxyBase.ConnInfo[ triosSvrUrl ].Proxy.system_login( loginProperty );
                if( ret.ID == 0 )
                {
                    #region Login fail
                    // A rejected login returns Cancel at once, and nothing is stored on the
                    // connection entry.
                    return result;
                    #endregion
                }
                else
                {
                    TAXmlRpcProxyBase.ConnInfo[ triosSvrUrl ].LoggingInput = loginProperty;
                    TAXmlRpcProxyBase.ConnInfo[ triosSvrUrl ].LoggingOuput = ret;
                    result = DialogResult.OK;
                }
                #endregion
            }
            catch( TAXmlRpcException ex )
            {
                // Wraps the exception the same way as OnLogin.
                throw new Exception( "Login has failed. " + ex, ex );
            }
            return result;
        }
        /// <summary>
        /// Button activity handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnButtonCancel( object sender, EventArgs e )
        {
            // Marks the dialog as cancelled before closing it.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion

        /// <summary>
        /// With a fixed server name, the combo gets that text and is hidden, and the label shows
        /// the address. Otherwise the combo is shown and its items are replaced by urlList when
        /// that is non-empty, so an empty or null list keeps the designer defaults.
        /// </summary>
        private void InitializeForm()
        {
            var hdrConnect = "Connecting to: ";
            if( this.serverName.Length > 0 )
            {
                // Setting the Text fires OnTextChanged. Because the constructors fill the user
                // name and password before calling InitializeForm, OK becomes enabled at once when
                // both are non-empty.
                this.cmbURL.Text = this.serverName;
                this.cmbURL.Visible = false;
                this.lbConnectTo.Text =  hdrConnect + this.serverName;
            }
            else
            {
                this.lbConnectTo.Text = hdrConnect;
                this.cmbURL.Visible = true;
                if( (null != this.urlList) && (this.urlList.Length > 0) )
                {
                    // Clear removes the designer's default items so that only the supplied list
                    // remains.
                    this.cmbURL.Items.Clear();
                    foreach( string s in this.urlList )
                        this.cmbURL.Items.Add( s );
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The designer container is disposed only on explicit disposal, not during finalization.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Code for UI
        /// <summary>
        /// Each control field is assigned in InitializeComponent and stays null until that method
        /// runs.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbURL;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbConnectTo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbUserName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.CheckBox ckMaster;
        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// Builds the controls with the combo hidden and OK disabled until OnTextChanged enables
        /// it. OK is the AcceptButton, so pressing Enter runs OnLogin.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager( typeof( UserLoginForm ) );
            this.cmbURL = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbConnectTo = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.ckMaster = new System.Windows.Forms.CheckBox();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();

            ( (System.ComponentModel.ISupportInitialize) ( this.pictureBox1 ) ).BeginInit();
            this.SuspendLayout();
            // 
            // cmbURL
            // 
            this.cmbURL.Anchor = ( (AnchorStyles) ( ( ( AnchorStyles.Top | AnchorStyles.Left )
                        | AnchorStyles.Right ) ) );
            this.cmbURL.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmbURL.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbURL.FormattingEnabled = true;
            this.cmbURL.Items.AddRange( new object[]
			{
            #region defaults items
                "http://203.0.113.103:8080/system.fileXfer",
                "http://203.0.113.104:8080/system.fileXfer",
                "http://203.0.113.174:8080/system.fileXfer",
                "http://buildhost.example:5670/ThermalInst.rmt",
				@"http://devhost1.example:5670/ThermalInst.rmt",
                "http://devhost2.example:5670/ThermalInst.rmt", 
                #endregion
            } );
            this.cmbURL.Location = new System.Drawing.Point( 277, 21 );
            this.cmbURL.Name = "cmbURL";
            this.cmbURL.Size = new System.Drawing.Size( 167, 21 );
            this.cmbURL.TabIndex = 3;
            this.cmbURL.Visible = false;
            this.cmbURL.TextChanged += new System.EventHandler( this.OnTextChanged );
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ( (System.Drawing.Image) ( resources.GetObject( "pictureBox1.Image" ) ) );
            this.pictureBox1.Location = new System.Drawing.Point( 0, 0 );
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size( 138, 241 );
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // lbConnectTo
            // 
            this.lbConnectTo.AutoSize = true;
            this.lbConnectTo.Location = new System.Drawing.Point( 153, 24 );
            this.lbConnectTo.Name = "lbConnectTo";
            this.lbConnectTo.Size = new System.Drawing.Size( 76, 13 );
            this.lbConnectTo.TabIndex = 5;
            this.lbConnectTo.Text = @"Connecting to:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 153, 61 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 63, 13 );
            this.label2.TabIndex = 6;
            this.label2.Text = @"User Name:";
            // 
            // tbUserName
            // 
            this.tbUserName.Location = new System.Drawing.Point( 277, 58 );
            this.tbUserName.Name = "tbUserName";
            this.tbUserName.Size = new System.Drawing.Size( 167, 20 );
            this.tbUserName.TabIndex = 7;
            this.tbUserName.TextChanged += new System.EventHandler( this.OnTextChanged );
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point( 153, 98 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 56, 13 );
            this.label3.TabIndex = 8;
            this.label3.Text = @"Password:";
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point( 277, 95 );
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Size = new System.Drawing.Size( 167, 20 );
            this.tbPassword.TabIndex = 9;
            this.tbPassword.TextChanged += new System.EventHandler( this.OnTextChanged );
            // 
            // ckMaster
            // 
            this.ckMaster.AutoSize = true;
            this.ckMaster.Location = new System.Drawing.Point( 156, 141 );
            this.ckMaster.Name = "ckMaster";
            this.ckMaster.Size = new System.Drawing.Size( 109, 17 );
            this.ckMaster.TabIndex = 10;
            this.ckMaster.Text = @"Login as a master";
            this.ckMaster.UseVisualStyleBackColor = true;
            // 
            // btOK
            // 
            this.btOK.Enabled = false;
            this.btOK.Location = new System.Drawing.Point( 277, 181 );
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size( 75, 23 );
            this.btOK.TabIndex = 11;
            this.btOK.Text = @"OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler( this.OnLogin );
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point( 369, 181 );
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size( 75, 23 );
            this.btCancel.TabIndex = 12;
            this.btCancel.Text = @"Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler( this.OnButtonCancel );
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 456, 216 );
            this.Controls.Add( this.btCancel );
            this.Controls.Add( this.btOK );
            this.Controls.Add( this.ckMaster );
            this.Controls.Add( this.tbPassword );
            this.Controls.Add( this.label3 );
            this.Controls.Add( this.tbUserName );
            this.Controls.Add( this.label2 );
            this.Controls.Add( this.lbConnectTo );
            this.Controls.Add( this.pictureBox1 );
            this.Controls.Add( this.cmbURL );
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = @"UserLoginForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = @"Connecting to the Instrument";
            ( (System.ComponentModel.ISupportInitialize) ( this.pictureBox1 ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();
        }
        #endregion
    }

    /// <summary>
    /// CheckArgument
    /// </summary>
    public sealed class CheckArgument
    {
        /// <summary>
        /// Callers pass their own arguments in parameter order, so the index of the first null maps
        /// to the caller's parameter at that index through StackFrame(1). For example, Foo(a, b)
        /// calling EnsureNotNull(a, b) with b null finds i = 1 and throws
        /// ArgumentNullException("b").
        /// </summary>
        public static void EnsureNotNull( params object[] args )
        {
            if( args == null )
            {
                // Debug.Assert acts only in debug builds. Elsewhere a null array simply returns
                // without checking anything.
                Debug.Assert( false, "The args cannot be null!" );
                return;
            }
            for( var i = 0; i < args.Length; ++i )
            {
                if( args[ i ] == null )
                {
                    var frame = new StackFrame( 1 );
                    var methodBase = frame.GetMethod();
                    var parameterInfo = methodBase.GetParameters()[ i ];
                    var message = string.Format(Resources.NullArgumentDetectedFormat, parameterInfo.Name, methodBase.ReflectedType, methodBase.Name);
                    Debug.Assert( false, message );
                    throw new ArgumentNullException( parameterInfo.Name );
                }
            }
        }

        /// <summary>
        /// Walks the calling method's parameters found through StackFrame(1). For a parameter that
        /// fails the test below, it builds the same message as EnsureNotNull and throws
        /// ArgumentNullException with that parameter's name.
        /// </summary>
        public static void EnsureAllNotNull()
        {
            var frame = new StackFrame( 1 );
            var methodBase = frame.GetMethod();
            var parameterInfos = methodBase.GetParameters();
            for( var i = 0; i < parameterInfos.Length; ++i )
            {
                if( ( parameterInfos[ i ].Attributes == ParameterAttributes.Out ) || ( parameterInfos[ i ] != null ) )
                    continue;
                var parameterInfo = methodBase.GetParameters()[ i ];
                var message = string.Format(Resources.NullArgumentDetectedFormat, parameterInfo.Name, methodBase.ReflectedType, methodBase.Name);
                Debug.Assert( false, message );
                throw new ArgumentNullException( parameterInfo.Name );
            }
        }

    }
}
