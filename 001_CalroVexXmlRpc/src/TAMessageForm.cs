using System;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.TAXmlRpcLib;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.XmlRpc
{
	///<summary>
	///<c>TAMessageForm</c>
    /// provides the instruments reconnect dialog.
    ///</summary>
	public class TAMessageForm : Form
	{
		#region Members

		///<summary>
		///Flag to indicate whether the dialog is to be shown as reconnect dialog or not
		///</summary>
		private bool asReconnectDialog;

        /// <summary>Data specifying the instrument to reconnect to</summary>
        private readonly InstStartupInfo startup;

		///<summary>
		///Indicates the current reconnect to instrument state
		///</summary>
		public enum connState {NotConnected, Connected, ConnecteToWrongInstrument};

		///<summary>
		///Indicates the current reconnect to instrument state
		///</summary>
		public static connState ReconnectedState = connState.NotConnected;

		///<summary>
		///Counter for times the dialog appeared
		///</summary>
		internal static int tmCount = 0;
		///<summary>
		///Seconds to wait between two reconnect attempts
		///</summary>
		private int retryIntervalSeocnds;

        /// <summary>
        /// to store the login result in Reconnect mode.
        /// </summary>
        public static TALoginReplyStruct LoginReplay;

		/// <summary>Window relation: previous window in z-order</summary>
		private const int GW_HWNDPREV = 3;
		/// <summary>Window relation: first child window</summary>
		private const int GW_CHILD = 5;

		#endregion

		#region Construction

		///<summary>
		///Emtpy Constructor
		///</summary>
		public TAMessageForm()
		{
			InitializeComponent();
		}

		/// <summary>
		///Constructor
		/// </summary>
		/// <param name="startup">Data specifying instrument to connect to</param>
		public TAMessageForm(InstStartupInfo startup)
		{
			InitializeComponent();
			asReconnectDialog = true;
            this.startup = startup;
		}

		#endregion
		#region Methods

		///<summary>
		///SHOWS THE RECONNECT DIALOG -->
		///</summary>
		public static DialogResult ShowReconnectDialog(
            InstStartupInfo startup, string text, string caption, 
            MessageBoxButtons buttons, MessageBoxIcon icon, 
            MessageBoxDefaultButton defaultButton, DialogResult defaultResultIn,
            int retryIntervalSeocnds)
		{
            using (var wrapper = 
                DialogWrapper.CreateFromForm(
                new TAMessageForm(startup){
                    retryIntervalSeocnds = retryIntervalSeocnds,
					text = text, caption = caption, buttons= buttons, icon = icon,
					defaultButton = defaultButton})){
							// defaultResult is static, so it cannot be set in the object
							// initializer above.
							defaultResult = defaultResultIn;
                            var ret = wrapper.ShowDialog(
                                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_TAXmlRpcLib_ModalDialogDefaultResultProvider>().XmlRpc_TAMessageForm_GetDialogResultShowReconnectDialog(defaultResult));
                            return  dlgResult;
                        }
        }
		#endregion

		#region Variables for Form
		/// <summary>
		/// Message text
		/// </summary>
		private string text;
		//variables needed to show the form as MessageBox:
		private string caption;
		private MessageBoxButtons buttons;
		private MessageBoxIcon icon;
		private MessageBoxDefaultButton defaultButton;
		private static DialogResult defaultResult;
		private static DialogResult dlgResult;

		#endregion

        #region static methods
        /// <summary>
        /// Shows a "MessageBox" which appears as modal to the main application window.
        /// The message box is shown with this form as owner, so no Windows API needs to be pinvoked.
        /// The form closes itself after the given timeout.
        ///</summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons,
            MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, DialogResult defaultResultIn, int timeoutMs)
        {
            using (var wrapper = DialogWrapper.CreateFromForm(new TAMessageForm()))
            {
                // At the default 100 ms timer interval this is a tick count, e.g. 5000 ms gives
                // 50. tmCount is static and shared with reconnect dialogs.
                tmCount = timeoutMs/100;
                var ret = wrapper.ShowDialog(instance =>
                {
                    instance.text = text;
                    instance.caption = caption;
                    instance.buttons = buttons;
                    instance.icon = icon;
                    instance.defaultButton = defaultButton;
                    defaultResult = defaultResultIn;

                }, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_TAXmlRpcLib_ModalDialogDefaultResultProvider>().XmlRpc_TAMessageForm_GetDialogResult(defaultResult));
                return dlgResult;
            }
        } 
        #endregion
        
        private void TAMessageBox_Load(object sender, EventArgs e)
		{
			BringToFront();//important!
            var previousTimeoutSeconds = TAXmlRpcProxyBase.WebRequestTimeoutSeconds;
            TAXmlRpcProxyBase.WebRequestTimeoutSeconds = 3;
            // Reconnect attempts run on the UI thread inside the timer tick, so the request
            // timeout is kept short while the dialog is up. It is raised to 100 seconds once a
            // login reply arrives.
            if ((tmCount == 0 && !asReconnectDialog) || asReconnectDialog)
            {
                if (asReconnectDialog)
                {
                    // With tmCount = 1 the first attempt comes on the second tick, about 2 seconds
                    // after showing.
                    timer1.Interval = 1000;
                    tmCount = 1;
                }
                timer1.Enabled = true;
            }
            else if (tmCount > 0)
                timer1.Enabled = true;

			// The state is static and shared by all dialogs, so it is reset before each box is
			// shown.
			ReconnectedState = connState.NotConnected;
			dlgResult = MessageBox.Show(this, text, caption,buttons, icon, defaultButton);
			if (ReconnectedState == connState.NotConnected)
				TAXmlRpcProxyBase.WebRequestTimeoutSeconds = previousTimeoutSeconds;
			// A successful reconnect gives defaultResult; every other outcome of a reconnect
			// dialog, the user's Close or a wrong instrument, gives OK.
			// A plain box gives the button pressed, or defaultResult once it timed out.
			if (startup != null)
				dlgResult = ReconnectedState == connState.Connected?defaultResult:DialogResult.OK;
			else if (tmCount < 0)
				dlgResult = defaultResult;
			Close();
		}

		#region Timer functionalitie
		private void timer1_Tick(object sender, EventArgs e)
		{
			if (asReconnectDialog)
			{
                // Runs from the first tick, because the message box window only exists once
                // MessageBox.Show has started in Load.
                ChangeOKButtonText(Resources.CloseText);
			}

			// Every 3 ticks (3 s) in reconnect mode, or every 30 ticks (3 s at 100 ms) in timeout
			// mode.
			if (tmCount%(asReconnectDialog?3:30) == 0)
			{
				//check if Euphyllia is the active Window => bring this dialog to front then
				Form f = Application.OpenForms["EuphylliaMainForm"];
				if (f != null && f.TopMost)
				{
					TopMost = true;
					this.BringToFront();
					TopMost = false;
				}
			}

			if (asReconnectDialog)
			{
				if (tmCount == 0)
				{
                    // A null reply means no login yet. The countdown restarts, so attempts are
                    // retryIntervalSeocnds ticks apart, e.g. 5 gives one try every 5 seconds.
                    TALoginReplyStruct loginRet = TAXmlRpcProxyBase.ReconnectToInstrument(startup, typeof(TAXmlRpcProxyBase), new string[]{},XmlRpcCallbackEvents.subscribedEventNameList.ToArray());
                    if (loginRet != null)
                    {
                        string instSerial = loginRet.serialNo;

                        if (string.IsNullOrEmpty(instSerial))
                        {
                            // The offline flags on startup and its proxy are cleared before the
                            // serial number is queried.
                            startup.InstOffline = false;
                            ConnectionInfo ci = TAXmlRpcProxyBase.GetConnectionInfo(startup.GetUrl());
                            if (ci != null && ci.Proxy != null)
                            {
                                ci.Proxy.InstOffline = false;
                            }
                        }
                        TAXmlRpcProxyBase.WebRequestTimeoutSeconds = 100;
                        // Polls every 2 seconds on the UI thread, at most retryIntervalSeocnds times,
                        // and stops at the first non-null reply, even if its value is empty.
                        for (int attempt = 0; attempt < retryIntervalSeocnds && string.IsNullOrEmpty(instSerial); attempt++)
                        {
                            System.Threading.Thread.Sleep(2000);
                            TAStringSet result = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Configuration.InstrumentSerialNumber", typeof(TAStringSet), startup, new object[] { TACommandType.TAGET_VALUE, null }) as TAStringSet;
                            if (result != null)
                            {
                                instSerial = result.value;
                                break;
                            }
                        }

                        // An empty serial number counts as the expected instrument.
                        if (instSerial != startup.InstSerial && !string.IsNullOrEmpty(instSerial))
                        {
                            startup.InstOffline = true;
                            TAXmlRpcProxyBase.StopListeningThread();
                            TAXmlRpcProxyBase.LogoutFromInstrument(startup.GetUrl());
                            dlgResult = DialogResult.OK;
                            ReconnectedState = connState.ConnecteToWrongInstrument;
                            // Leaves reconnect mode and switches to the 100 ms countdown, so the
                            // form closes after about 12 ticks.
                            tmCount = 10;
                        }
                        else
                        {
                            dlgResult = defaultResult;
                            ReconnectedState = connState.Connected;
                            tmCount = 10;
                        }
                        asReconnectDialog = false;
                        timer1.Interval = 100;
                        return;
                    }
					tmCount=retryIntervalSeocnds;
				}
				tmCount--;
			}
			else
			{
				// Closes on the tick after the count passes zero, e.g. a count of 50 closes on
				// tick 52.
				if (tmCount-- < 0)
				{
					timer1.Enabled = false;
					Parent = null;			//<-- Parent.BringToFront work-around
					this.TopLevel = true;	//<-- Parent.BringToFront work-around
					this.Dispose();
					Close();
				}
			}
		}
		
        ///<summary>
        ///Used to replace Cancel in the reconnect dialog by Close
        ///</summary>
        private bool okButtonTextChanged;
        /// <summary>
        /// Guarded so the window text is set only once per form.
        /// </summary>
        private void ChangeOKButtonText(string OKButonText)
        {
            if (okButtonTextChanged)
                return;
            // Assumes the message box sits directly before this form in z-order and that its first
            // child is the button to relabel.
            IntPtr temp = BrivoTo.GetWindow(Handle, GW_HWNDPREV);
            temp = BrivoTo.GetWindow(temp, GW_CHILD);
            BrivoTo.SetWindowText(temp, OKButonText);
            okButtonTextChanged = true;
        }
		#endregion
		#region Component Designer generated code

        private System.Windows.Forms.Timer timer1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TAMessageForm));
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// TAMessageForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "TAMessageForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.TAMessageBox_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
