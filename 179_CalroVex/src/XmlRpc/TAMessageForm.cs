/*
 * Shows a standard message box from inside a hidden 1x1 form, so that a timer can run while the
 * box is open. Show closes the dialog after a timeout and then returns the given default result.
 * ShowReconnectDialog keeps retrying the instrument connection at a set interval and, on success,
 * checks the serial number before closing. The result, default result, tick counter and
 * ReconnectedState are static fields shared by every instance. The Load handler shows the box and
 * blocks, and all timing and reconnect work happens in timer1_Tick.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using CalroVex.ThermalDMCComponents;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.XmlRpc
{
    public class TAMessageForm : System.Windows.Forms.Form
    {
        private int retryIntervalSeocnds = 0;
        /// <summary>
        /// Static, so the value written during Load or a tick is what the static Show methods
        /// return once ShowDialog ends.
        /// </summary>
        private static DialogResult dlgResult;

        private string text;
        private string caption;
        private MessageBoxButtons buttons;
        private MessageBoxIcon icon;
        private MessageBoxDefaultButton defaultButton;
        private static DialogResult defaultResult;
        private bool asReconnectDialog;
        private readonly InstStartupInfo startup;

        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Callers read this after ShowReconnectDialog to tell a matching instrument from a wrong
        /// one or from no connection.
        /// </summary>
        public static TAMessageForm.connState ReconnectedState = TAMessageForm.connState.NotConnected;
        /// <summary>
        /// Tick countdown shared by both modes: 100 ms ticks for a timeout, one-second ticks
        /// between reconnect attempts.
        /// </summary>
        internal static int tmCount = 0;

        public static TALoginReplyStruct LoginReplay = null;

        public enum connState
        {
            NotConnected = 0,
            Connected,
            ConnecteToWrongInstrument,
        }

        public TAMessageForm()
        {
            InitializeComponent();
        }

        public TAMessageForm(InstStartupInfo startup)
        {
            InitializeComponent();
            asReconnectDialog = true;
            this.startup = startup;
        }

        public static DialogResult ShowReconnectDialog(InstStartupInfo startup, string text, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton,
            DialogResult defaultResultIn, int retryIntervalSeocnds)
        {
            TAMessageForm dlg = new TAMessageForm(startup);
            dlg.retryIntervalSeocnds = retryIntervalSeocnds;
            dlg.text = text;
            dlg.caption = caption;
            dlg.buttons = buttons;
            dlg.icon = icon;
            dlg.defaultButton = defaultButton;
            defaultResult = defaultResultIn;
            dlg.ShowDialog();
            return dlgResult;
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton, DialogResult defaultResultIn, int timeoutMs)
        {
            TAMessageForm dlg = new TAMessageForm();
            // The timeout is converted to 100 ms ticks. For example, 3000 ms gives 30, and the
            // form closes on about the 32nd tick, because the count must first drop below zero.
            tmCount = timeoutMs / 100;
            dlg.text = text;
            dlg.caption = caption;
            dlg.buttons = buttons;
            dlg.icon = icon;
            dlg.defaultButton = defaultButton;
            defaultResult = defaultResultIn;
            dlg.ShowDialog();
            return dlgResult;
        }

        private void TAMessageBox_Load(object sender, EventArgs e)
        {
            BringToFront();
            // A shorter web request timeout while reconnecting, since each attempt runs on the UI
            // thread; the default is restored after a successful reconnect.
            if (asReconnectDialog)
                TAXmlRpcProxyBase.WebRequestTimeoutSeconds = 3;


            // The timer starts in reconnect mode or for any non-negative count. Reconnect mode
            // ticks once a second and makes its first attempt on the second tick.
            if ((tmCount == 0 && !asReconnectDialog) || asReconnectDialog)
            {
                if (asReconnectDialog)
                {
                    timer1.Interval = 1000;
                    tmCount = 1;
                }
                timer1.Enabled = true;
            }
            else if (tmCount > 0)
                timer1.Enabled = true;

            // Show dialog here
            ReconnectedState = TAMessageForm.connState.NotConnected;
            // MessageBox.Show is modal and returns only when the box is dismissed; the timer keeps
            // ticking because the modal loop still pumps messages.
            dlgResult = System.Windows.Forms.MessageBox.Show(this, this.text, this.caption, this.buttons, this.icon, this.defaultButton);
            // In reconnect mode the caller gets defaultResult only after a verified reconnect, and
            // OK otherwise. In timeout mode, a negative count means the timeout was reached, so
            // defaultResult replaces the button result.
            if (startup != null)
                dlgResult = ReconnectedState == TAMessageForm.connState.Connected ?
                    defaultResult : DialogResult.OK;
            else if (tmCount < 0)
                dlgResult = defaultResult;
            Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (asReconnectDialog)
            {
                ChangeOKButtonText("Close");
            }
            // Make sure that this dialog is at or near the top of the form stack.
            if ((tmCount % (asReconnectDialog ? 3 : 30)) == 0)
            {
                Form f = Application.OpenForms["EuphylliaMainForm"];
                if (f != null && f.TopMost)
                {
                    TopMost = true;
                    BringToFront();
                    TopMost = false;
                }
            }

            if (asReconnectDialog)
            {
                if (tmCount == 0)
                {
                    // Resubscribes the currently subscribed callback events; a null result means
                    // this attempt failed.
                    TALoginReplyStruct result = TAXmlRpcProxyBase.ReconnectToInstrument(startup,
                        typeof(TAXmlRpcProxyBase), new string[] { }, XmlRpcCallbackEvents.subscribedEventNameList.ToArray());
                    if (result != null)
                    {
                        string serialNo = result.serialNo;
                        // An empty serial number is treated as a quick connection, and the
                        // instrument is marked online locally and on its proxy.
                        if (string.IsNullOrEmpty(serialNo))
                        {
                            // for Quick connection update local offline status
                            startup.InstOffline = false;
                            ConnectionInfo connectionInfo = TAXmlRpcProxyBase.GetConnectionInfo(startup.GetUrl());
                            if (connectionInfo != null && connectionInfo.Proxy != null)
                            {
                                connectionInfo.Proxy.InstOffline = false;
                            }
                        }

                        TAXmlRpcProxyBase.WebRequestTimeoutSeconds = TAXmlRpcProxyBase.WebRequestTimeOutDefaultSeconds;
                        while (string.IsNullOrEmpty(serialNo))
                	    {
                            Thread.Sleep(2000);
                            TAStringSet getSerialNo = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Configuration.InstrumentSerialNumber",
                                typeof(TAStringSet),
                                startup,
                                TACommandType.TAGET_VALUE, null) as TAStringSet;
                            if (getSerialNo != null)
                            {
                                serialNo = getSerialNo.value;
                                break;
                            }
                        }

                        // A non-empty serial that differs from the expected one means the wrong
                        // instrument answered: it is marked offline, listening stops and the
                        // session is logged out.
                        if (serialNo != startup.InstSerial && !string.IsNullOrEmpty(serialNo))
                        {
                            startup.InstOffline = true;
                            TAXmlRpcProxyBase.StopListeningThread();
                            TAXmlRpcProxyBase.LogoutFromInstrument(startup.GetUrl());
                            dlgResult = DialogResult.OK;
                            ReconnectedState = TAMessageForm.connState.ConnecteToWrongInstrument;
                            tmCount = 10;
                        }
                        else
                        {
                            dlgResult = defaultResult;
                            ReconnectedState = TAMessageForm.connState.Connected;
                            tmCount = 10;
                        }
                        // From here on the form runs as a timeout dialog, closing after about a
                        // dozen 100 ms ticks.
                        asReconnectDialog = false;
                        timer1.Interval = 100;
                        return;
                    }
                    else
                    {
                        // After a failed attempt, the wait is retryIntervalSeocnds ticks; a value
                        // of 5 brings the next attempt five seconds later, because this tick
                        // already counts down once.
                        tmCount = retryIntervalSeocnds;
                    }
                }
                tmCount--;
            }
            else
            {
                // Post-decrement: the form closes on the first tick that finds the count already
                // negative.
                if (tmCount-- < 0)
                {
                    timer1.Enabled = false;
                    this.Parent = null;
                    this.TopLevel = true;
                    Dispose();
                    Close();
                }
            }
        }

        private bool okButtonTextChanged = false;
        private void ChangeOKButtonText(string OKButonText)
        { 
            if (okButtonTextChanged) return;
            // Takes the window just above this form in z-order and its first child, treating them
            // as the box and its button, and renames the button.
            IntPtr pButton = CalroVex.ThermalDMCComponents.BrivoTo.GetWindow(Handle, (int)BrivoTo.GetWindow_Cmd.GW_HWNDPREV);
            IntPtr pText= BrivoTo.GetWindow(pButton, (int)BrivoTo.GetWindow_Cmd.GW_CHILD);
            BrivoTo.SetWindowText(pText, OKButonText);
            okButtonTextChanged = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Borderless, 1x1 and hidden from the taskbar, so only the message box is seen; timer1
        /// keeps its default 100 ms interval unless Load changes it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // TAMessageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1, 1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TAMessageForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.TAMessageBox_Load);
            this.ResumeLayout(false);
        }
    }
}
