/*
 * Drives a Windows Forms test panel for one guaranteed-delivery channel. It builds text messages
 * of a chosen size, sends them or pings the peer through the injected IGuaranteedDeliveryChannel,
 * and shows the response code and detail along with the latest message the channel reports as
 * received. Sends and pings run on thread-pool tasks, and those tasks update controls through
 * Invoke. The send button switches between starting a send and cancelling it, and the fields
 * _sendTask and _cancellationTokenSource, shared between the UI thread and the send task, record
 * which mode it is in. A checkbox swaps the channel's ping handler between the default one and one
 * that answers late with an error.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models;
using Immutable2;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery
{
    /// <summary>
    /// The channel is passed in and this control only registers handlers on it; Dispose below does
    /// not dispose the channel.
    /// </summary>
    public class GuaranteedDeliveryChannelUserControl : UserControl
    {
        /// <summary>
        /// Set once in the constructor; every send, ping and handler registration goes through this
        /// reference.
        /// </summary>
        private readonly IGuaranteedDeliveryChannel _guaranteedDeliveryChannel;
        /// <summary>
        /// Non-null while a send is in progress from this control's point of view, and
        /// SendButton_Click reads it to choose between starting a send and cancelling. It is
        /// volatile because the send task clears it from a thread-pool thread.
        /// </summary>
        private volatile Task _sendTask;
        /// <summary>
        /// Source of the token for the in-flight send. The send task compares this field with its
        /// own local source in finally, so a send that was cancelled and then replaced does not
        /// reset the newer send's state.
        /// </summary>
        private volatile CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Counts received messages for the label text; it is only incremented inside a UI-thread
        /// Invoke, so increments happen one at a time on that thread.
        /// </summary>
        private int receivedMessageCount = 0;

        /// <summary>
        /// Registers the receive handler before any message is generated, then seeds the send area
        /// with a 1000-character message.
        /// </summary>
        public GuaranteedDeliveryChannelUserControl(IGuaranteedDeliveryChannel guaranteedDeliveryChannel, string channelDirection, IDcrLogger dcrLogger)
        {
            // Must run first, because every control referenced below is created inside it.
            this.InitializeComponent();

            this._guaranteedDeliveryChannel = guaranteedDeliveryChannel;

            // Bind the event handler for when the channel receives data
            var searchString = string.Format("{0} Guaranteed Delivery Channel Integration Test", channelDirection);
            // For example, a channelDirection of "Outbound" gives the title "Outbound Guaranteed
            // Delivery Channel Integration Test".
            this.lblTitle.Text = searchString;
            // The channel calls this with each payload as an immutable byte list; the bytes are
            // decoded as UTF-8 before any Invoke, so only the finished string is passed to the UI
            // thread.
            this._guaranteedDeliveryChannel.RegisterDataReceivedHandler((buffer) =>
            {
                try
                {
                    // Ready the message in the thread,  then update the window on the main thread.
                    string message = Encoding.UTF8.GetString(buffer.ToArray());
                    // Invoke blocks until the UI thread has applied the text, so the label update
                    // below always follows it; each received message replaces the previous text
                    // rather than appending to it.
                    this.receivedMessageTextArea.Invoke((MethodInvoker)(() =>
                    {
                        this.receivedMessageTextArea.Text = message;
                    }));

                    // Update the title to represent the number received.
                    this.lblReceivedMessage.Invoke((MethodInvoker)(() =>
                    {
                        // Example: a third message of 1234 bytes shows "Message 3 Received (1,234
                        // bytes):"; the #,### pattern prints no digits for a count of zero.
                        lblReceivedMessage.Text = string.Format("Message {0} Received ({1:#,###} bytes):", ++receivedMessageCount, buffer.Count);
                    }));
                }
                catch (Exception ex)
                {
                    // Any failure here, including an Invoke made after the control's handle is
                    // gone, is handed to ShowError instead of propagating back into the channel's
                    // callback.
                    DcrTestHelper.ShowError(this, ex);
                }
            });

            // Overrides the designer's default of 100, so the first generated message is 1000
            // characters long.
            this.sendSizeTextField.Text = 1000.ToString();
            // Called directly with a null sender and null args, which the handler never reads.
            this.GenerateMessageButton_Click(null, null);
        }

        /// <summary>
        /// Fills the send area with the first N characters of SOURCE_TEXT repeated end to end,
        /// where N comes from the size field.
        /// </summary>
        private void GenerateMessageButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Cleared first, so if parsing the size fails the area stays empty while the error
                // is shown.
                this.sendMessageTextArea.Text = "";
                // Pumps pending messages so the cleared text and the wait cursor paint before a
                // possibly long build.
                Application.DoEvents();

                // Build the source of the string
                StringBuilder builder = new StringBuilder();

                // int.Parse throws on blank or non-numeric text, and the catch below reports it. A
                // size of zero or less skips the loop and leaves the area empty.
                var remainingSource = int.Parse(this.sendSizeTextField.Text);
                // Example with SOURCE_TEXT of length L and a size of 2L + 5: two full copies are
                // appended, then the first 5 characters, for exactly 2L + 5 characters.
                while (remainingSource > 0)
                {
                    // The comparison is strict, so a remainder equal to L takes the else branch,
                    // which appends the whole text through Substring(0, L) and ends the loop.
                    if (remainingSource > SOURCE_TEXT.Length)
                    {
                        builder.Append(SOURCE_TEXT);
                        remainingSource -= SOURCE_TEXT.Length;
                    }
                    else
                    {
                        builder.Append(SOURCE_TEXT.Substring(0, remainingSource));
                        remainingSource = 0;
                    }
                }

                // Assigned once after the loop, so the text box is updated a single time however
                // many copies were appended.
                this.sendMessageTextArea.Text = builder.ToString();
            }
            catch (Exception ex)
            {
                DcrTestHelper.ShowError(this, ex);
            }
            finally
            {
                // Runs on success and on failure, so the cursor never stays in wait mode.
                Cursor = Cursors.Default;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// One button with two modes: when no send is in progress it starts one, otherwise it
        /// cancels the current one.
        /// </summary>
        private void SendButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._sendTask == null)
                {
                    // Populate data
                    this.GenerateMessageButton_Click(this, null);

                    // The regeneration above replaces any hand edits in the send area with fresh
                    // text of the requested size. The timeout is parsed here on the UI thread, and
                    // a bad value throws before any state changes, to be reported by the outer
                    // catch.
                    var timeoutMS = int.Parse(this.txtSendTimeoutMS.Text);

                    this.UseWaitCursor = true;
                    this.sendButton.Text = "Cancel Send";
                    Application.DoEvents();

                    // The task keeps this local copy, because the field may be replaced or cleared
                    // by a later click.
                    var cancellationTokenSource = new CancellationTokenSource();
                    var cancellationToken = cancellationTokenSource.Token;
                    this._cancellationTokenSource = cancellationTokenSource;

                    // Send the data
                    var bytesToSend = GetBytes(sendMessageTextArea);

                    // Send data on background thread so user can press cancel
                    this._sendTask = Task.Run(async () =>
                    {
                        try
                        {
                            // The bytes and timeout were captured on the UI thread before
                            // Task.Run. ConfigureAwait(false) keeps the continuation on the thread
                            // pool, so every control update after this goes through Invoke.
                            var response = await this._guaranteedDeliveryChannel.SendAsync(bytesToSend, timeoutMS, cancellationToken).ConfigureAwait(false);
                            this.responseStatusCode.Invoke((MethodInvoker)(() =>
                            {
                                this.responseStatusCode.Text = response.Ok ? @"Ok" : response.Error.Code.ToString();
                            }));
                            this.responseStatusMessageTextArea.Invoke((MethodInvoker)(() =>
                            {
                                this.responseStatusMessageTextArea.Text = response.Ok ? "<none>" : response.Error.Detail;
                            }));
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from SendAsync or from the Invoke calls above are
                            // reported here, and the finally below still runs afterwards.
                            DcrTestHelper.ShowError(this, ex);
                        }
                        finally
                        {
                            // Clearing the task in finally puts the button back into send mode
                            // whether the send succeeded or failed. A cancelled send was already
                            // reset by the cancel branch, which may since have started a new send.
                            if (this._cancellationTokenSource == cancellationTokenSource)
                            {
                                this._sendTask = null;
                                this._cancellationTokenSource = null;
                                this.sendButton.Invoke((MethodInvoker)(() =>
                                {
                                    this.sendButton.Text = "Send Message";
                                }));
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    this.UseWaitCursor = false;
                                }));

                                Application.DoEvents();

                                this.Invoke((MethodInvoker)(() =>
                                {
                                    this.Invalidate();
                                }));
                            }
                        }
                    });
                }
                else
                {
                    // If transmit is in progress, cancel in progress
                    try
                    {
                        // Signals the token captured by the running send. The task itself is not
                        // awaited, so the state below resets at once and a new send may start
                        // before the old task has finished.
                        this._cancellationTokenSource.Cancel();
                    }
                    catch (Exception ex)
                    {
                        DcrTestHelper.ShowError(this, ex);
                    }
                    finally
                    {
                        this._sendTask = null;
                        this._cancellationTokenSource?.Dispose();
                        this._cancellationTokenSource = null;
                        // Invoke called on the UI thread runs its delegate directly, so these
                        // updates apply before the DoEvents below.
                        this.sendButton.Invoke((MethodInvoker)(() =>
                        {
                            this.sendButton.Text = "Send Message";
                        }));
                        this.Invoke((MethodInvoker)(() =>
                        {
                            this.UseWaitCursor = false;
                            this.Refresh();
                        }));
                        Application.DoEvents();
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures that happen before the send task starts, such as an invalid
                // timeout value.
                DcrTestHelper.ShowError(this, ex);
            }
        }

        /// <summary>
        /// Reads the TextBox's Text, so it has to run on the UI thread; SendButton_Click calls it
        /// before handing the bytes to its task.
        /// </summary>
        public static IImmutableList<byte> GetBytes(System.Windows.Forms.TextBox textBox)
        {
            return TextToBytes(textBox.Text);
        }

        /// <summary>
        /// Null, empty and whitespace-only text all map to an empty list, so a message made only of
        /// spaces sends zero bytes. Any other text is UTF-8 encoded; for example, "aé" becomes 3
        /// bytes.
        /// </summary>
        public static IImmutableList<byte> TextToBytes(string text)
        {
            if ((text is null) || (string.IsNullOrWhiteSpace(text)))
            {
                return ImmutableList<byte>.Empty;
            }

            var bytes = Encoding.UTF8.GetBytes(text);
            return ImmutableList<byte>.Create(bytes);
        }

        /// <summary>
        /// Declared async void because it is an event handler, so every exception has to be caught
        /// inside it, and the outer catch does that.
        /// </summary>
        private async void btnSendPing_Click(object sender, EventArgs e)
        {
            try
            {
                // Runs the whole ping on the thread pool, so each control change inside it is
                // marshalled with Invoke.
                await Task.Run(async () =>
                {
                    try
                    {
                        this.Invoke((MethodInvoker)(() =>
                        {
                            this.UseWaitCursor = true;
                        }));
                        this.btnSendPing.Invoke((MethodInvoker)(() =>
                        {
                            this.btnSendPing.Enabled = false;
                            this.btnSendPing.Text = "Pinging...";
                        }));

                        // The label is reset and the status fields are cleared before the ping, so
                        // stale values from an earlier send or ping are not shown while waiting.
                        this.responseMessageTypeLabel.Invoke((MethodInvoker)(() =>
                        {
                            this.responseMessageTypeLabel.Text = "Ping in progress...";
                        }));

                        this.responseStatusCode.Invoke((MethodInvoker)(() =>
                        {
                            this.responseStatusCode.Text = "";
                        }));

                        this.responseStatusMessageTextArea.Invoke((MethodInvoker)(() =>
                        {
                            this.responseStatusMessageTextArea.Text = "";
                        }));

                        Application.DoEvents();

                        // Send a ping
                        var timeoutMs = (int)this.Invoke((Func<int>)(() => int.Parse(txtSendTimeoutMS.Text)));
                        // The timeout was read through Invoke because this code runs off the UI
                        // thread, and a parse failure is rethrown by Invoke, so the ping is
                        // skipped. CancellationToken.None means the ping cannot be cancelled from
                        // this control.
                        var response = await this._guaranteedDeliveryChannel.PingAsync(timeoutMs, CancellationToken.None).ConfigureAwait(false);
                        this.responseStatusCode.Invoke((MethodInvoker)(() =>
                        {
                            this.responseStatusCode.Text = response.Ok ? @"Ok" : response.Error.Code.ToString();
                        }));
                        this.responseStatusMessageTextArea.Invoke((MethodInvoker)(() =>
                        {
                            this.responseStatusMessageTextArea.Text = response.Ok ? "<none>" : response.Error.Detail;
                        }));
                    }
                    finally
                    {
                        // Restores the label, the button and the cursor whether the ping succeeded
                        // or threw, before any exception leaves Task.Run.
                        this.responseMessageTypeLabel.Invoke((MethodInvoker)(() =>
                        {
                            this.responseMessageTypeLabel.Text = "Ping";
                        }));

                        this.btnSendPing.Invoke((MethodInvoker)(() =>
                        {
                            this.btnSendPing.Text = "Ping";
                            this.btnSendPing.Enabled = true;
                        }));
                        this.Invoke((MethodInvoker)(() =>
                        {
                            this.UseWaitCursor = false;
                        }));
                        Application.DoEvents();
                    }
                });
            }
            catch (Exception ex)
            {
                // The outer await resumes on the UI thread, so these Invoke calls run directly.
                // The status shows PingHandlerCrash and the formatted exception, with an empty
                // string used when Format returns null.
                this.responseStatusCode.Invoke((MethodInvoker)(() =>
                {
                    this.responseStatusCode.Text = GuaranteedDeliveryStatusCodes.PingHandlerCrash.ToString();
                }));
                this.responseStatusMessageTextArea.Invoke((MethodInvoker)(() =>
                {
                    this.responseStatusMessageTextArea.Text = ExceptionFormatHelper.Format(ex) ?? "";
                }));

                // Flag the error to the user
                DcrTestHelper.ShowError(this, ex);
            }
        }

        /// <summary>
        /// Does not run during construction, because the designer sets Checked before attaching
        /// this handler. The channel keeps whatever ping handler it had until the box is first
        /// toggled.
        /// </summary>
        private void cbRespondToPing_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.cbRespondToPing.Checked)
                {
                    // Standard ping handler (just return ok)
                    this._guaranteedDeliveryChannel.RegisterPingHandler(null);
                }
                else
                {
                    // User-defined ping handler has a delayed response
                    this._guaranteedDeliveryChannel.RegisterPingHandler(() =>
                    {
                        // Blocks the calling thread for 1.5 s, so each reply to a ping is delayed
                        // by that much and carries OperationTimedOut with a fixed detail text.
                        Thread.Sleep(1500);
                        return new GuaranteedDeliveryErrorResponse(GuaranteedDeliveryStatusCodes.OperationTimedOut, "This is a bogus error message!");
                    });
                }
            }
            catch (Exception ex)
            {
                DcrTestHelper.ShowError(this, ex);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases only the designer container and the base control's resources; the injected
            // channel is not disposed here.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.sendReceiveSplitContainer = new System.Windows.Forms.SplitContainer();
            this.txtSendTimeoutMS = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.responseStatusMessageTextArea = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.responseStatusCode = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.responseMessageTypeLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.sendButton = new System.Windows.Forms.Button();
            this.sendMessageTextArea = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.generateMessageButton = new System.Windows.Forms.Button();
            this.sendSizeTextField = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.receivedMessageTextArea = new System.Windows.Forms.TextBox();
            this.lblReceivedMessage = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnSendPing = new System.Windows.Forms.Button();
            this.cbRespondToPing = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.sendReceiveSplitContainer)).BeginInit();
            this.sendReceiveSplitContainer.Panel1.SuspendLayout();
            this.sendReceiveSplitContainer.Panel2.SuspendLayout();
            this.sendReceiveSplitContainer.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // sendReceiveSplitContainer
            // 
            this.sendReceiveSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sendReceiveSplitContainer.Location = new System.Drawing.Point(0, 31);
            this.sendReceiveSplitContainer.Name = "sendReceiveSplitContainer";
            this.sendReceiveSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sendReceiveSplitContainer.Panel1
            // 
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.cbRespondToPing);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.btnSendPing);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.txtSendTimeoutMS);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.label1);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.groupBox1);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.sendButton);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.sendMessageTextArea);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.panel1);
            this.sendReceiveSplitContainer.Panel1.Controls.Add(this.label3);
            // 
            // sendReceiveSplitContainer.Panel2
            // 
            this.sendReceiveSplitContainer.Panel2.Controls.Add(this.receivedMessageTextArea);
            this.sendReceiveSplitContainer.Panel2.Controls.Add(this.lblReceivedMessage);
            this.sendReceiveSplitContainer.Panel2.Controls.Add(this.label12);
            this.sendReceiveSplitContainer.Size = new System.Drawing.Size(1219, 887);
            this.sendReceiveSplitContainer.SplitterDistance = 419;
            this.sendReceiveSplitContainer.TabIndex = 0;
            // 
            // txtSendTimeoutMS
            // 
            this.txtSendTimeoutMS.Location = new System.Drawing.Point(242, 208);
            this.txtSendTimeoutMS.Name = "txtSendTimeoutMS";
            this.txtSendTimeoutMS.Size = new System.Drawing.Size(100, 20);
            this.txtSendTimeoutMS.TabIndex = 6;
            this.txtSendTimeoutMS.Text = "30000";
            this.txtSendTimeoutMS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(166, 211);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Timeout (ms):";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.responseStatusMessageTextArea);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.responseStatusCode);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.responseMessageTypeLabel);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Location = new System.Drawing.Point(4, 236);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(1212, 180);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Instrument Response";
            // 
            // responseStatusMessageTextArea
            // 
            this.responseStatusMessageTextArea.Location = new System.Drawing.Point(7, 94);
            this.responseStatusMessageTextArea.Multiline = true;
            this.responseStatusMessageTextArea.Name = "responseStatusMessageTextArea";
            this.responseStatusMessageTextArea.ReadOnly = true;
            this.responseStatusMessageTextArea.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.responseStatusMessageTextArea.Size = new System.Drawing.Size(1205, 90);
            this.responseStatusMessageTextArea.TabIndex = 5;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 73);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(86, 13);
            this.label9.TabIndex = 4;
            this.label9.Text = "Status Message:";
            // 
            // responseStatusCode
            // 
            this.responseStatusCode.AutoSize = true;
            this.responseStatusCode.Location = new System.Drawing.Point(96, 45);
            this.responseStatusCode.Name = "responseStatusCode";
            this.responseStatusCode.Size = new System.Drawing.Size(51, 13);
            this.responseStatusCode.TabIndex = 3;
            this.responseStatusCode.Text = "<not set>";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(7, 46);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(68, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "Status Code:";
            // 
            // responseMessageTypeLabel
            // 
            this.responseMessageTypeLabel.AutoSize = true;
            this.responseMessageTypeLabel.Location = new System.Drawing.Point(93, 20);
            this.responseMessageTypeLabel.Name = "responseMessageTypeLabel";
            this.responseMessageTypeLabel.Size = new System.Drawing.Size(51, 13);
            this.responseMessageTypeLabel.TabIndex = 1;
            this.responseMessageTypeLabel.Text = "<not set>";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(80, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Message Type:";
            // 
            // sendButton
            // 
            this.sendButton.Location = new System.Drawing.Point(4, 206);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new System.Drawing.Size(130, 23);
            this.sendButton.TabIndex = 3;
            this.sendButton.Text = "Send Message";
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new System.EventHandler(this.SendButton_Click);
            // 
            // sendMessageTextArea
            // 
            this.sendMessageTextArea.Location = new System.Drawing.Point(4, 58);
            this.sendMessageTextArea.Multiline = true;
            this.sendMessageTextArea.Name = "sendMessageTextArea";
            this.sendMessageTextArea.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sendMessageTextArea.Size = new System.Drawing.Size(1212, 124);
            this.sendMessageTextArea.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.generateMessageButton);
            this.panel1.Controls.Add(this.sendSizeTextField);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 22);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1219, 29);
            this.panel1.TabIndex = 1;
            // 
            // generateMessageButton
            // 
            this.generateMessageButton.Location = new System.Drawing.Point(233, 4);
            this.generateMessageButton.Name = "generateMessageButton";
            this.generateMessageButton.Size = new System.Drawing.Size(75, 23);
            this.generateMessageButton.TabIndex = 2;
            this.generateMessageButton.Text = "Generate";
            this.generateMessageButton.UseVisualStyleBackColor = true;
            this.generateMessageButton.Click += new System.EventHandler(this.GenerateMessageButton_Click);
            // 
            // sendSizeTextField
            // 
            this.sendSizeTextField.Location = new System.Drawing.Point(129, 6);
            this.sendSizeTextField.Name = "sendSizeTextField";
            this.sendSizeTextField.Size = new System.Drawing.Size(98, 20);
            this.sendSizeTextField.TabIndex = 1;
            this.sendSizeTextField.Text = "100";
            this.sendSizeTextField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(123, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Message Size (unlimited)";
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Font = new System.Drawing.Font("Verdana", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(1219, 22);
            this.label3.TabIndex = 0;
            this.label3.Text = "Send to RheoGuide";
            // 
            // receivedMessageTextArea
            // 
            this.receivedMessageTextArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.receivedMessageTextArea.Location = new System.Drawing.Point(0, 51);
            this.receivedMessageTextArea.Multiline = true;
            this.receivedMessageTextArea.Name = "receivedMessageTextArea";
            this.receivedMessageTextArea.ReadOnly = true;
            this.receivedMessageTextArea.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.receivedMessageTextArea.Size = new System.Drawing.Size(1219, 413);
            this.receivedMessageTextArea.TabIndex = 15;
            // 
            // lblReceivedMessage
            // 
            this.lblReceivedMessage.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblReceivedMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReceivedMessage.Location = new System.Drawing.Point(0, 28);
            this.lblReceivedMessage.Name = "lblReceivedMessage";
            this.lblReceivedMessage.Size = new System.Drawing.Size(1219, 23);
            this.lblReceivedMessage.TabIndex = 14;
            this.lblReceivedMessage.Text = "Message Received:";
            this.lblReceivedMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Top;
            this.label12.Font = new System.Drawing.Font("Verdana", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(0, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(1219, 28);
            this.label12.TabIndex = 12;
            this.label12.Text = "Received from RheoGuide";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new System.Windows.Forms.Padding(4);
            this.lblTitle.Size = new System.Drawing.Size(1219, 31);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Guaranteed Delivery Integration Test";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.sendReceiveSplitContainer);
            this.panel2.Controls.Add(this.lblTitle);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1219, 918);
            this.panel2.TabIndex = 16;
            // 
            // btnSendPing
            // 
            this.btnSendPing.Location = new System.Drawing.Point(381, 206);
            this.btnSendPing.Name = "btnSendPing";
            this.btnSendPing.Size = new System.Drawing.Size(75, 23);
            this.btnSendPing.TabIndex = 7;
            this.btnSendPing.Text = "Send Ping";
            this.btnSendPing.UseVisualStyleBackColor = true;
            this.btnSendPing.Click += new System.EventHandler(this.btnSendPing_Click);
            // 
            // cbRespondToPing
            // 
            this.cbRespondToPing.AutoSize = true;
            this.cbRespondToPing.Checked = true;
            this.cbRespondToPing.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRespondToPing.Location = new System.Drawing.Point(477, 210);
            this.cbRespondToPing.Name = "cbRespondToPing";
            this.cbRespondToPing.Size = new System.Drawing.Size(109, 17);
            this.cbRespondToPing.TabIndex = 8;
            this.cbRespondToPing.Text = "Respond To Ping";
            this.cbRespondToPing.UseVisualStyleBackColor = true;
            this.cbRespondToPing.CheckedChanged += new System.EventHandler(this.cbRespondToPing_CheckedChanged);
            // 
            // GuaranteedDeliveryChannelUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Name = "GuaranteedDeliveryChannelUserControl";
            this.Size = new System.Drawing.Size(1219, 918);
            this.sendReceiveSplitContainer.Panel1.ResumeLayout(false);
            this.sendReceiveSplitContainer.Panel1.PerformLayout();
            this.sendReceiveSplitContainer.Panel2.ResumeLayout(false);
            this.sendReceiveSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sendReceiveSplitContainer)).EndInit();
            this.sendReceiveSplitContainer.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Designer-created controls: the send, ping and response controls sit in the split
        /// container's top panel, and the received message area sits in the bottom panel.
        /// </summary>
        private System.Windows.Forms.SplitContainer sendReceiveSplitContainer;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox sendMessageTextArea;
        private System.Windows.Forms.Button generateMessageButton;
        private System.Windows.Forms.TextBox sendSizeTextField;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox responseStatusMessageTextArea;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label responseStatusCode;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label responseMessageTypeLabel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button sendButton;
        private System.Windows.Forms.TextBox receivedMessageTextArea;
        private System.Windows.Forms.Label lblReceivedMessage;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox txtSendTimeoutMS;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSendPing;
        private System.Windows.Forms.CheckBox cbRespondToPing;

        /// <summary>
        /// Filler text that GenerateMessageButton_Click repeats and truncates. Its \n line breaks
        /// are kept, so generated messages contain newline characters.
        /// </summary>
        private const string SOURCE_TEXT =
            "Lorem ipsum odor amet, consectetuer adipiscing elit. Quis in habitant dis, lectus malesuada justo facilisis proin. Malesuada molestie maecenas lectus ultricies maximus vestibulum augue. Et montes cursus mus augue taciti turpis tellus vestibulum. Vitae placerat vestibulum posuere aenean ante class. Nisl feugiat fringilla consequat senectus duis senectus. Litora purus mauris netus lacinia fermentum rhoncus. Sit inceptos pulvinar; sapien habitasse nam tortor.\n" +
            "Adipiscing conubia urna, ut magna convallis interdum enim. Vulputate consequat ad natoque morbi, volutpat mus sapien. Dis elementum purus orci platea laoreet nam himenaeos. Diam sem montes sem leo quam ullamcorper. Mus vestibulum varius senectus, sem habitant nunc nec. Class sem id pulvinar sem per finibus, potenti nostra. Eros ornare libero gravida platea volutpat mollis lacinia. Eu maecenas rutrum nullam metus auctor eget tellus tempus.\n" +
            "Vestibulum dis tincidunt posuere porta nisl dapibus. Torquent vestibulum fusce porttitor montes ultrices hac convallis ligula. Blandit aliquam eu sapien fringilla consectetur. Maecenas eros condimentum efficitur venenatis; tellus pharetra malesuada. Eros luctus pulvinar vulputate hac dapibus tempor proin tincidunt. Primis sit ante proin suscipit tellus mauris. Habitasse cursus nisl malesuada vivamus; risus ullamcorper.\n" +
            "Auctor sollicitudin inceptos, cubilia dignissim sit finibus gravida himenaeos. Feugiat habitant fames ligula efficitur feugiat; morbi laoreet. Non eget aliquet praesent libero malesuada mi sagittis vitae. Penatibus curabitur diam etiam orci finibus condimentum inceptos habitasse orci. Posuere auctor nisl convallis mattis pulvinar, mi nunc libero. Volutpat lorem lacus varius nulla, rhoncus rhoncus lorem. Ipsum nunc eget suscipit et eleifend. Adipiscing iaculis magna massa, elementum dignissim a. Nec magnis libero ultricies viverra ligula mattis.\n" +
            "Vitae sem euismod vitae ante inceptos id. Vel neque felis sagittis facilisi imperdiet mi ridiculus. Pretium sociosqu diam facilisis dapibus augue natoque habitasse vivamus. Nulla rutrum vestibulum turpis urna pharetra massa facilisis potenti. Iaculis sapien vivamus tempus viverra nascetur dictum. Orci nibh justo cursus fermentum integer est. Libero est vivamus nec a diam.\n" +
            "Tincidunt aliquet diam orci dis luctus. Ex maximus dictum nunc pellentesque nunc. Felis aliquam senectus tempor fringilla ut sagittis tristique finibus. Dictum egestas nascetur dignissim sapien mattis pellentesque suspendisse. Interdum accumsan congue; eu odio lobortis dis. Gravida maximus suscipit quis hendrerit litora dis quis nunc. Dapibus sagittis magna elit taciti; ante montes egestas dictum.\n" +
            "Nullam gravida dignissim dapibus vehicula ornare eget interdum tortor orci. Facilisi volutpat lectus mollis augue integer mollis semper. Duis dapibus nam sed tortor euismod ligula tristique netus. Porttitor semper odio; habitasse amet lacus eu. Maecenas sociosqu curabitur cursus tempus porttitor orci nisl; pharetra varius. Curabitur ut litora eleifend condimentum sed fermentum integer. Vulputate conubia lorem elementum ac nisi vel venenatis interdum parturient.\n" +
            "Eu rutrum commodo libero torquent dui orci mattis sit consequat. Molestie facilisis laoreet dapibus at lacinia diam orci fermentum. Porta proin morbi cursus feugiat pharetra. Suspendisse varius odio ullamcorper auctor nibh montes fusce cras. Vestibulum eros enim felis interdum est lacus suspendisse hac. Consectetur odio dui tristique facilisi magna odio dictum. Cursus ante vivamus laoreet habitasse conubia tempus class facilisis. Suspendisse montes tellus ligula phasellus sollicitudin, libero dapibus. Neque sed aliquam cubilia magnis laoreet blandit litora nisi etiam.\n" +
            "Sem conubia sagittis odio est purus sem diam aenean tortor. Parturient erat consectetur quam tempus hac nibh mauris pulvinar arcu. Per habitasse elit fusce conubia aliquam est. Sagittis lacus penatibus mattis suspendisse; molestie proin. Ad ex ac et litora commodo. Pellentesque risus malesuada molestie curabitur hendrerit euismod porttitor dapibus facilisis. Malesuada curabitur eleifend purus sagittis maecenas convallis. Dictumst curabitur maecenas auctor congue et cubilia himenaeos.\n" +
            "Ullamcorper magna at mauris dui suspendisse adipiscing vitae id. Curabitur turpis orci, lorem facilisis ullamcorper hendrerit. Cubilia in vivamus viverra etiam eros eleifend purus maecenas. Consequat condimentum aptent netus semper porta ultricies feugiat. Duis orci fames sit lacinia dis nam. Quisque natoque urna venenatis mus; augue nisi consequat ligula auctor. Ullamcorper urna eros congue eget id etiam, porttitor neque. Rhoncus gravida ante posuere aptent duis eget integer at. Dolor velit commodo praesent est nostra nec est mus. Dui nisi aliquam turpis felis lacinia; proin placerat interdum.\n" +
            "Imperdiet litora convallis fames tempor neque. Nunc imperdiet pharetra tempus in proin sit proin fusce vulputate. Sodales orci nibh mattis interdum augue sed. Torquent non montes mollis lacinia neque facilisis. Neque adipiscing nisl leo mus praesent non a. Non nam molestie facilisis dignissim nec orci.\n" +
            "Penatibus arcu ultricies suspendisse id iaculis proin dictumst porttitor. Conubia dignissim iaculis dis ut congue eros. Pellentesque justo elementum pharetra mattis eget tincidunt sagittis molestie sed. Molestie integer semper neque sollicitudin facilisi taciti dolor? Ullamcorper pulvinar aliquam eu gravida; nulla hac dis scelerisque. Adapibus a metus habitasse vehicula et. Curae donec lorem vivamus; gravida dictumst interdum. Dolor dignissim fames cursus ridiculus himenaeos.\n" +
            "Sollicitudin vitae himenaeos porttitor consectetur turpis mauris ac senectus condimentum. Rutrum ultricies montes tempor consequat phasellus; ut blandit mauris. Imperdiet gravida et himenaeos praesent sodales gravida vitae tempus. Dapibus parturient taciti cursus aptent lacinia; turpis porta. Dui sollicitudin ultricies taciti justo augue. Egestas sagittis rutrum netus enim tempor consectetur commodo viverra.\n" +
            "Dolor cursus ac auctor vehicula habitant convallis. Sem diam faucibus pretium mollis quisque volutpat volutpat. Vulputate efficitur id tincidunt fames suscipit velit ultrices. Semper ornare eros fermentum purus dolor sapien, euismod non. Lacinia sociosqu ante orci ante sed sollicitudin. Eget turpis tortor morbi adipiscing leo class posuere eleifend. Sollicitudin lectus lobortis lobortis fringilla nisl conubia orci faucibus. Varius ultrices laoreet egestas integer id. Justo laoreet est sollicitudin hac erat cursus sollicitudin interdum. Sodales amet mi; diam lacinia etiam ad.\n" +
            "Etiam sociosqu himenaeos gravida lobortis fames vulputate dui. Libero tempus gravida bibendum, aliquet enim libero. Suspendisse porta vel sollicitudin eros elit ultrices ornare rhoncus. Auctor magnis morbi rhoncus tellus facilisis sit. Sit malesuada lectus a phasellus mi tellus curae. Tortor ex primis, cras hac inceptos dictum laoreet penatibus. Urna dolor dis accumsan natoque augue hac magna congue?";
    }
}
