/*
 * Provides a WinForms test panel that drives a command protocol over a loopback
 * guaranteed-delivery link. The constructor fills the combo boxes with wrapped enum values and
 * forces the receiver into its "no failure" state. It then builds the timing and logging helpers
 * and layers the instrumented command protocol on top of the loopback transport. Three
 * radio-button handlers keep one receiver failure mode selected and enable only that mode's detail
 * controls. The Generate Header button turns the argument text into UTF-8 bytes and asks
 * CommandProtocol.CreateHeader for a header. It copies the header's fields into the editable
 * failure-injection boxes, and SafeHandler shows any exception in a message box instead of letting
 * it escape the click event.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.DcrLogger;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Utils;

namespace Trios.Bqr.IntegrationTests
{
    /// <summary>
    /// UserControl whose layout comes from InitializeComponent and whose behaviour comes from the
    /// constructor and the event handlers below; all of it runs on the UI thread.
    /// </summary>
    public class BqrCommandProtocolTestUserControl : UserControl
    {
        /// <summary>
        /// Values are powers of two, and the combo titles repeat them in parentheses. Because the
        /// header's CommandId is cast to int for display, picking Command3 shows 4, not 3. The same
        /// enum is used for both type parameters of the command protocol and of CreateHeader.
        /// </summary>
        public enum Commands : short
        {
            Command1 = 1,
            Command2 = 2,
            Command3 = 4,
            Command4 = 8,
        }

        /// <summary>
        /// Values 1 to 6 are echoed in the titles of both receiver failure combos. Both combos get
        /// the same six items in the same order, so a given index means the same failure in each.
        /// </summary>
        public enum ReceiverFailures : short
        {
            UnsupportedCommandId          = 1,
            UnsupportedProtocolVersion    = 2,
            UnsupportedStatusCode         = 3,
            InvalidTotalByteCount         = 4,
            TooManyBytesReceived          = 5,
            TooFewBytesReceived           = 6
        }

        /// <summary>
        /// Minimal ICommandArguments that carries the raw text typed by the user and hands it to
        /// the protocol as its payload bytes.
        /// </summary>
        private class TestCommandArguments : ICommandArguments
        {
            public TestCommandArguments(string arguments)
            {
                Arguments = arguments;
            }

            public string Arguments { get; private set; }

            public IImmutableList<byte> Serialize()
            {
                // Encodes as UTF-8, so the byte count can exceed the character count: "abc" gives
                // 3 bytes, "é" gives 2, and an empty text box gives an empty list.
                return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(Arguments));
            }
        }

        /// <summary>
        /// Pairs a display title with a typed value so a ComboBox can hold enum values; handlers
        /// read the value back by casting SelectedItem to the same ComboItem&lt;T&gt;, so T must
        /// match the type used when the item was added.
        /// </summary>
        private class ComboItem<T>
        {
            public ComboItem(string title, T itemType)
            {
                Title = title;
                ItemType = itemType;
            }

            public string Title { get; private set; }

            public T ItemType { get; private set; }

            /// <summary>
            /// ComboBox draws items through ToString when no DisplayMember is set, so this is what
            /// the user sees in the list.
            /// </summary>
            public override string ToString()
            {
                return Title;
            }
        }

        /// <summary>
        /// Loopback transport created in the constructor; it is handed to the command protocol,
        /// which sends through it.
        /// </summary>
        private IGuaranteedDeliveryProtocol _guaranteedDeliveryProtocol;
        /// <summary>
        /// Command protocol built on the transport above, with Commands as both generic arguments.
        /// </summary>
        private IInstrumentedCommandProtocol<Commands, Commands> _commandProtocol;

        /// <summary>
        /// Only LoopBack is added to cmbConnectionType in the constructor.
        /// </summary>
        private enum ConnectionTypes
        {
            LoopBack,
            TcpIp
        }

        /// <summary>
        /// InitializeComponent must run first, because every control field is null until it assigns
        /// them.
        /// </summary>
        public BqrCommandProtocolTestUserControl()
        {
            InitializeComponent();

            // Configure supported connections.
            cmbConnectionType.Items.Add(new ComboItem<ConnectionTypes>("Loop back", ConnectionTypes.LoopBack));
            // Selecting index 0 ensures SelectedItem is never null right after construction.
            cmbConnectionType.SelectedIndex = 0;

            // Configure supported commands.
            cmbSenderComposeCommand.Items.Add(new ComboItem<Commands>("Command1 (1)", Commands.Command1));
            cmbSenderComposeCommand.Items.Add(new ComboItem<Commands>("Command2 (2)", Commands.Command2));
            cmbSenderComposeCommand.Items.Add(new ComboItem<Commands>("Command3 (4)", Commands.Command3));
            cmbSenderComposeCommand.Items.Add(new ComboItem<Commands>("Command4 (8)", Commands.Command4));
            // The header handler casts SelectedItem, so this default selection keeps the first
            // click from failing.
            cmbSenderComposeCommand.SelectedIndex = 0;

            // Configure failure injection messages.
            cmbReceiverFailureIncoming.Items.Add(new ComboItem<ReceiverFailures>("Unsupported Command Id (1)", ReceiverFailures.UnsupportedCommandId));
            cmbReceiverFailureIncoming.Items.Add(new ComboItem<ReceiverFailures>("Unsupported Protocol Version (2)", ReceiverFailures.UnsupportedProtocolVersion));
            cmbReceiverFailureIncoming.Items.Add(new ComboItem<ReceiverFailures>("Unsupported Status Code (3)", ReceiverFailures.UnsupportedStatusCode));
            cmbReceiverFailureIncoming.Items.Add(new ComboItem<ReceiverFailures>("Invalid Byte Count (4)", ReceiverFailures.InvalidTotalByteCount));
            cmbReceiverFailureIncoming.Items.Add(new ComboItem<ReceiverFailures>("Too Many Bytes Received (5)", ReceiverFailures.TooManyBytesReceived));
            cmbReceiverFailureIncoming.Items.Add(new ComboItem<ReceiverFailures>("Too few Bytes Received (6)", ReceiverFailures.TooFewBytesReceived));
            cmbReceiverFailureIncoming.SelectedIndex = 0;

            cmbReceiverFailureOutgoing.Items.Add(new ComboItem<ReceiverFailures>("Unsupported Command Id (1)", ReceiverFailures.UnsupportedCommandId));
            cmbReceiverFailureOutgoing.Items.Add(new ComboItem<ReceiverFailures>("Unsupported Protocol Version (2)", ReceiverFailures.UnsupportedProtocolVersion));
            cmbReceiverFailureOutgoing.Items.Add(new ComboItem<ReceiverFailures>("Unsupported Status Code (3)", ReceiverFailures.UnsupportedStatusCode));
            cmbReceiverFailureOutgoing.Items.Add(new ComboItem<ReceiverFailures>("Invalid Byte Count (4)", ReceiverFailures.InvalidTotalByteCount));
            cmbReceiverFailureOutgoing.Items.Add(new ComboItem<ReceiverFailures>("Too Many Bytes Received (5)", ReceiverFailures.TooManyBytesReceived));
            cmbReceiverFailureOutgoing.Items.Add(new ComboItem<ReceiverFailures>("Too few Bytes Received (6)", ReceiverFailures.TooFewBytesReceived));
            cmbReceiverFailureOutgoing.SelectedIndex = 0;

            // By default we will inject no failures.
            rbReceiverFailureNone.Checked = false;
            // The designer already sets Checked to true before it attaches the CheckedChanged
            // handler, so the handler never ran. Setting the same value again raises no event, so
            // the code clears the button first; the switch back to true fires
            // rbReceiverFailureNone_CheckedChanged, which disables every failure detail control.
            rbReceiverFailureNone.Checked = true;

            // Dcr loging and timers.
            var logger = new TimeProvider();
            // A single TimeProvider instance is shared by the timeout helper factory and the
            // console/file logger.
            var timeoutHelperFactory = new TimeoutHelperFactory(logger);
            // Both helpers go into the command protocol's constructor along with the loopback
            // transport, so they and the transport must exist before that constructor runs.
            var dcrLogger = new ConsoleAndFileLogger(logger);

            // Setup the out loop-back protocol.
            _guaranteedDeliveryProtocol = new LoopbackGuaranteedDeliveryProtocol();

            // Setup the command protcol.
            _commandProtocol = new InstrumentedCommandProtcol<Commands, Commands>(_guaranteedDeliveryProtocol, timeoutHelperFactory, dcrLogger);
        }

        /// <summary>
        /// The three radio buttons sit in different containers: a panel and two group boxes.
        /// WinForms therefore does not make them mutually exclusive, and each handler unchecks the
        /// other two itself.
        /// </summary>
        private void rbReceiverFailureNone_CheckedChanged(object sender, EventArgs e)
        {
            if (rbReceiverFailureNone.Checked)
            {
                // Unchecking these raises their own CheckedChanged handlers, which disable their
                // own combos. They do not re-enter the checking branch, so the calls do not loop.
                rbReceiverFailureIncoming.Checked = false;
                rbReceiverFailureOutgoing.Checked = false;

                cmbReceiverFailureIncoming.Enabled = false;
                cmbReceiverFailureOutgoing.Enabled = false;
                cbReceiverFailureOutgoingIncludeMessage.Enabled = false;
                txtReceiverFailureOutgoingMessageLength.Enabled = false;
            }
        }

        /// <summary>
        /// Runs on both check and uncheck, so the combo's Enabled state always follows this button.
        /// </summary>
        private void rbReceiverFailureIncoming_CheckedChanged(object sender, EventArgs e)
        {
            if (rbReceiverFailureIncoming.Checked)
            {
                rbReceiverFailureNone.Checked     = false;
                rbReceiverFailureOutgoing.Checked = false;
            }

            // When the None or Outgoing handler unchecks this button, this line disables the combo
            // again.
            cmbReceiverFailureIncoming.Enabled = rbReceiverFailureIncoming.Checked;
        }

        /// <summary>
        /// Like the incoming handler, this runs on both transitions, so all three outgoing controls
        /// are disabled again when another mode is chosen.
        /// </summary>
        private void rbReceiverFailureOutgoing_CheckedChanged(object sender, EventArgs e)
        {
            if (rbReceiverFailureOutgoing.Checked)
            {
                rbReceiverFailureNone    .Checked = false;
                rbReceiverFailureIncoming.Checked = false;
            }
            
            cmbReceiverFailureOutgoing                     .Enabled = rbReceiverFailureOutgoing.Checked;
            cbReceiverFailureOutgoingIncludeMessage        .Enabled = rbReceiverFailureOutgoing.Checked;
            // The length box needs both conditions. For example, with Outgoing selected and the
            // checkbox clear, the combo and checkbox are enabled but the length box stays
            // disabled.
            txtReceiverFailureOutgoingMessageLength        .Enabled = rbReceiverFailureOutgoing.Checked && cbReceiverFailureOutgoingIncludeMessage.Checked;
        }

        private void cbReceiverFailureOutgoingIncludeMessage_CheckedChanged(object sender, EventArgs e)
        {
            // Uses the same expression as the outgoing radio handler, so toggling either control
            // gives the same result. Both places must change together.
            txtReceiverFailureOutgoingMessageLength.Enabled = rbReceiverFailureOutgoing.Checked && cbReceiverFailureOutgoingIncludeMessage.Checked;
        }

        /// <summary>
        /// The whole body runs inside SafeHandler, so a failed cast, a failed CreateHeader or a
        /// parse problem ends in a message box and leaves the controls as they were.
        /// </summary>
        private void btnSenderComposeCommandGenerateHeader_Click(object sender, EventArgs e)
        {
            SafeHandler
            (
                () =>
                {
                    // Create a protocol header with the user supplied arguments.
                    var arguments = new TestCommandArguments(txtSenderComposeArgumentsArgument.Text);
                    // If nothing is selected, the cast yields null and reading ItemType throws;
                    // SafeHandler then reports it.
                    var commandType = ((ComboItem<Commands>)cmbSenderComposeCommand.SelectedItem).ItemType;
                    // Returns a result object instead of throwing: Ok tells whether Data holds a
                    // header, and Error holds Code and Detail when it does not.
                    var createHeaderResult = CommandProtocol<Commands, Commands>.CreateHeader(commandType, arguments.Serialize());
                    if (createHeaderResult.Ok == false)
                    {
                        // Turns a failed result into an exception so it takes the same SafeHandler
                        // reporting path as any other failure.
                        throw new Exception($"Code: {createHeaderResult.Error.Code}, Message: '{createHeaderResult.Error.Detail}'.");
                    }

                    // Data is read only after Ok has been checked.
                    var header = createHeaderResult.Data;

                    // Populate the send failure injection controls and panel with the newly created command (so the user can
                    // inject errors).
                    txtSenderFailureArguments.Text = txtSenderComposeArgumentsArgument.Text;

                    // Each label keeps the generated value in parentheses while the text box
                    // beside it holds an editable copy. For Command3 the label reads "Command Id
                    // (4):" and the box starts at "4", so an edited value can still be compared
                    // with the original.
                    lblSenderFailureArgumentsCommandId.Text = $"Command Id ({(int)header.CommandId}):";
                    txtSenderFailureArgumentsCommandId.Text = $"{(int)header.CommandId}";

                    // BufferSize is whatever CreateHeader placed in the header for the serialized
                    // arguments.
                    lblSenderFailureArgumentsTotalByteCount.Text = $"Payload Size ({header.BufferSize}):";
                    txtSenderFailureArgumentsTotalByteCount.Text = $"{header.BufferSize}";

                    lblSenderFailureArgumentsStatusCode.Text = $"Status Code ({header.StatusCode}):";
                    txtSenderFailureArgumentsStatusCode.Text = $"{header.StatusCode}";

                    lblSenderFailureArgumentsProtocolVersion.Text = $"Protocol Version ({header.ProtocolVersion}):";
                    txtSenderFailureArgumentsProtocolVersion.Text = $"{header.ProtocolVersion}";
                }
            );
        }

        /// <summary>
        /// Runs the action on the calling thread and catches every exception. It shows
        /// e.ToString(), which includes type, message and stack trace, through TAMessageBox.Show,
        /// so nothing reaches the WinForms message loop.
        /// </summary>
        private void SafeHandler(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                TAMessageBox.Show($"{e}", "An Exception Occurred.", MessageBoxIcon.Error, "");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates components, so it stays null and only base.Dispose
            // runs. That call disposes the child controls held in Controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout code. It suspends layout on each container, sets properties, then
        /// resumes. It attaches CheckedChanged handlers only after setting the initial Checked
        /// values, which is why the constructor toggles the None button. It also preloads the
        /// response log list box with sample lines, two of them read from resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BqrCommandProtocolTestUserControl));
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.splContent = new System.Windows.Forms.SplitContainer();
            this.pnlContentSender = new System.Windows.Forms.Panel();
            this.grpSenderResult = new System.Windows.Forms.GroupBox();
            this.pnlSenderResultRow2 = new System.Windows.Forms.Panel();
            this.lblSenderResultPayload = new System.Windows.Forms.Label();
            this.lblSenderResultPayloadabel = new System.Windows.Forms.Label();
            this.pnlSenderResultRow1 = new System.Windows.Forms.Panel();
            this.lblSenderResultDecodedValues = new System.Windows.Forms.Label();
            this.lblSenderResultGroupBoxStatusLabel = new System.Windows.Forms.Label();
            this.lblSenderResultStatus = new System.Windows.Forms.Label();
            this.lblSenderResultErrorMessageLabel = new System.Windows.Forms.Label();
            this.lblSenderResultErrorMessage = new System.Windows.Forms.Label();
            this.lblSenderResultRawValues = new System.Windows.Forms.Label();
            this.lblSenderResultProtocolVersionLabel = new System.Windows.Forms.Label();
            this.lblSenderResultProtocolVersion = new System.Windows.Forms.Label();
            this.lblSenderResultCommandIdLabel = new System.Windows.Forms.Label();
            this.lblSenderResultCommandId = new System.Windows.Forms.Label();
            this.lblSenderResultTotalByteCountLabel = new System.Windows.Forms.Label();
            this.lblSenderResultTotalByteCount = new System.Windows.Forms.Label();
            this.lblSenderResultStatusCodeLabel = new System.Windows.Forms.Label();
            this.lblSenderResultStatusCode = new System.Windows.Forms.Label();
            this.lblSenderChevron2 = new System.Windows.Forms.Label();
            this.grpSenderFailure = new System.Windows.Forms.GroupBox();
            this.txtSenderFailureArguments = new System.Windows.Forms.TextBox();
            this.lblSenderFailureArguments = new System.Windows.Forms.Label();
            this.pnlSenderFailureArgumentsRow2 = new System.Windows.Forms.Panel();
            this.lblSenderFailureArgumentsStatusCode = new System.Windows.Forms.Label();
            this.txtSenderFailureArgumentsStatusCode = new System.Windows.Forms.TextBox();
            this.lblSenderFailureArgumentsProtocolVersion = new System.Windows.Forms.Label();
            this.txtSenderFailureArgumentsProtocolVersion = new System.Windows.Forms.TextBox();
            this.lblSenderFailureArgumentsCommandId = new System.Windows.Forms.Label();
            this.txtSenderFailureArgumentsCommandId = new System.Windows.Forms.TextBox();
            this.lblSenderFailureArgumentsTotalByteCount = new System.Windows.Forms.Label();
            this.txtSenderFailureArgumentsTotalByteCount = new System.Windows.Forms.TextBox();
            this.pnlSenderFailureSend = new System.Windows.Forms.Panel();
            this.btnSenderFailureSendSend = new System.Windows.Forms.Button();
            this.btnSenderFailureSendCancel = new System.Windows.Forms.Button();
            this.txtSenderFailureSendTimeout = new System.Windows.Forms.TextBox();
            this.lblSenderFailureSendTimeout = new System.Windows.Forms.Label();
            this.lblSenderChevron1 = new System.Windows.Forms.Label();
            this.grpSenderCompose = new System.Windows.Forms.GroupBox();
            this.pnlSenderComposeArguments = new System.Windows.Forms.Panel();
            this.pnlSenderComposeArgumentsArgument = new System.Windows.Forms.Panel();
            this.txtSenderComposeArgumentsArgument = new System.Windows.Forms.TextBox();
            this.pnlSenderComposeArgumentsCount = new System.Windows.Forms.Panel();
            this.lblSenderComposeArgumentsCountLabel = new System.Windows.Forms.Label();
            this.lblSenderComposeArgumentsCount = new System.Windows.Forms.Label();
            this.lblSenderComposeArguments = new System.Windows.Forms.Label();
            this.pnlSenderComposeGenerateHeader = new System.Windows.Forms.Panel();
            this.btnSenderComposeCommandGenerateHeader = new System.Windows.Forms.Button();
            this.pnlSenderComposeCommdand = new System.Windows.Forms.Panel();
            this.cmbSenderComposeCommand = new System.Windows.Forms.ComboBox();
            this.lblSenderComposeCommand = new System.Windows.Forms.Label();
            this.lblSender = new System.Windows.Forms.Label();
            this.pnlContentReceiver = new System.Windows.Forms.Panel();
            this.grpReceiverResponseLog = new System.Windows.Forms.GroupBox();
            this.lbReceiverResponseLog = new System.Windows.Forms.ListBox();
            this.cmdReceiverFailureGroupBox = new System.Windows.Forms.GroupBox();
            this.pnlReceiverFailureOutgoing = new System.Windows.Forms.Panel();
            this.grpReceiverFailureOutgoing = new System.Windows.Forms.GroupBox();
            this.grpReceiverFailureOutgoingMessage = new System.Windows.Forms.GroupBox();
            this.txtReceiverFailureOutgoingMessageLength = new System.Windows.Forms.TextBox();
            this.lblReceiverFailureOutgoingMessage = new System.Windows.Forms.Label();
            this.cbReceiverFailureOutgoingIncludeMessage = new System.Windows.Forms.CheckBox();
            this.cmbReceiverFailureOutgoing = new System.Windows.Forms.ComboBox();
            this.rbReceiverFailureOutgoing = new System.Windows.Forms.RadioButton();
            this.pnlReceiverFailureIncoming = new System.Windows.Forms.Panel();
            this.grpReceiverFailureIncoming = new System.Windows.Forms.GroupBox();
            this.cmbReceiverFailureIncoming = new System.Windows.Forms.ComboBox();
            this.rbReceiverFailureIncoming = new System.Windows.Forms.RadioButton();
            this.pnlReceiverFailureNone = new System.Windows.Forms.Panel();
            this.rbReceiverFailureNone = new System.Windows.Forms.RadioButton();
            this.lblReceiver = new System.Windows.Forms.Label();
            this.pnlConnect = new System.Windows.Forms.Panel();
            this.pnlConnectionParameters = new System.Windows.Forms.Panel();
            this.pnlConnectionType = new System.Windows.Forms.Panel();
            this.lblConnectionType = new System.Windows.Forms.Label();
            this.cmbConnectionType = new System.Windows.Forms.ComboBox();
            this.pnlConnectLabel = new System.Windows.Forms.Panel();
            this.lblConnection = new System.Windows.Forms.Label();
            this.pnlMain.SuspendLayout();
            this.pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splContent)).BeginInit();
            this.splContent.Panel1.SuspendLayout();
            this.splContent.Panel2.SuspendLayout();
            this.splContent.SuspendLayout();
            this.pnlContentSender.SuspendLayout();
            this.grpSenderResult.SuspendLayout();
            this.pnlSenderResultRow2.SuspendLayout();
            this.pnlSenderResultRow1.SuspendLayout();
            this.grpSenderFailure.SuspendLayout();
            this.pnlSenderFailureArgumentsRow2.SuspendLayout();
            this.pnlSenderFailureSend.SuspendLayout();
            this.grpSenderCompose.SuspendLayout();
            this.pnlSenderComposeArguments.SuspendLayout();
            this.pnlSenderComposeArgumentsArgument.SuspendLayout();
            this.pnlSenderComposeArgumentsCount.SuspendLayout();
            this.pnlSenderComposeGenerateHeader.SuspendLayout();
            this.pnlSenderComposeCommdand.SuspendLayout();
            this.pnlContentReceiver.SuspendLayout();
            this.grpReceiverResponseLog.SuspendLayout();
            this.cmdReceiverFailureGroupBox.SuspendLayout();
            this.pnlReceiverFailureOutgoing.SuspendLayout();
            this.grpReceiverFailureOutgoing.SuspendLayout();
            this.grpReceiverFailureOutgoingMessage.SuspendLayout();
            this.pnlReceiverFailureIncoming.SuspendLayout();
            this.grpReceiverFailureIncoming.SuspendLayout();
            this.pnlReceiverFailureNone.SuspendLayout();
            this.pnlConnect.SuspendLayout();
            this.pnlConnectionType.SuspendLayout();
            this.pnlConnectLabel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlContent);
            this.pnlMain.Controls.Add(this.pnlConnect);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1504, 1061);
            this.pnlMain.TabIndex = 1;
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.splContent);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 75);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.pnlContent.Size = new System.Drawing.Size(1504, 986);
            this.pnlContent.TabIndex = 1;
            // 
            // splContent
            // 
            this.splContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splContent.Location = new System.Drawing.Point(0, 3);
            this.splContent.Name = "splContent";
            this.splContent.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splContent.Panel1
            // 
            this.splContent.Panel1.Controls.Add(this.pnlContentSender);
            // 
            // splContent.Panel2
            // 
            this.splContent.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.splContent.Panel2.Controls.Add(this.pnlContentReceiver);
            this.splContent.Size = new System.Drawing.Size(1504, 983);
            this.splContent.SplitterDistance = 447;
            this.splContent.SplitterWidth = 3;
            this.splContent.TabIndex = 1;
            // 
            // pnlContentSender
            // 
            this.pnlContentSender.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlContentSender.Controls.Add(this.grpSenderResult);
            this.pnlContentSender.Controls.Add(this.lblSenderChevron2);
            this.pnlContentSender.Controls.Add(this.grpSenderFailure);
            this.pnlContentSender.Controls.Add(this.lblSenderChevron1);
            this.pnlContentSender.Controls.Add(this.grpSenderCompose);
            this.pnlContentSender.Controls.Add(this.lblSender);
            this.pnlContentSender.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContentSender.Location = new System.Drawing.Point(0, 0);
            this.pnlContentSender.MinimumSize = new System.Drawing.Size(1091, 244);
            this.pnlContentSender.Name = "pnlContentSender";
            this.pnlContentSender.Padding = new System.Windows.Forms.Padding(7);
            this.pnlContentSender.Size = new System.Drawing.Size(1504, 447);
            this.pnlContentSender.TabIndex = 2;
            // 
            // grpSenderResult
            // 
            this.grpSenderResult.Controls.Add(this.pnlSenderResultRow2);
            this.grpSenderResult.Controls.Add(this.pnlSenderResultRow1);
            this.grpSenderResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpSenderResult.Location = new System.Drawing.Point(619, 34);
            this.grpSenderResult.Name = "grpSenderResult";
            this.grpSenderResult.Padding = new System.Windows.Forms.Padding(7, 3, 3, 3);
            this.grpSenderResult.Size = new System.Drawing.Size(876, 404);
            this.grpSenderResult.TabIndex = 5;
            this.grpSenderResult.TabStop = false;
            this.grpSenderResult.Text = "Result";
            // 
            // pnlSenderResultRow2
            // 
            this.pnlSenderResultRow2.Controls.Add(this.lblSenderResultPayload);
            this.pnlSenderResultRow2.Controls.Add(this.lblSenderResultPayloadabel);
            this.pnlSenderResultRow2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSenderResultRow2.Location = new System.Drawing.Point(7, 184);
            this.pnlSenderResultRow2.Name = "pnlSenderResultRow2";
            this.pnlSenderResultRow2.Padding = new System.Windows.Forms.Padding(13, 0, 0, 0);
            this.pnlSenderResultRow2.Size = new System.Drawing.Size(866, 217);
            this.pnlSenderResultRow2.TabIndex = 19;
            // 
            // lblSenderResultPayload
            // 
            this.lblSenderResultPayload.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSenderResultPayload.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSenderResultPayload.Location = new System.Drawing.Point(13, 13);
            this.lblSenderResultPayload.Name = "lblSenderResultPayload";
            this.lblSenderResultPayload.Padding = new System.Windows.Forms.Padding(2);
            this.lblSenderResultPayload.Size = new System.Drawing.Size(853, 204);
            this.lblSenderResultPayload.TabIndex = 6;
            // 
            // lblSenderResultPayloadabel
            // 
            this.lblSenderResultPayloadabel.AutoSize = true;
            this.lblSenderResultPayloadabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSenderResultPayloadabel.Location = new System.Drawing.Point(13, 0);
            this.lblSenderResultPayloadabel.Name = "lblSenderResultPayloadabel";
            this.lblSenderResultPayloadabel.Size = new System.Drawing.Size(48, 13);
            this.lblSenderResultPayloadabel.TabIndex = 5;
            this.lblSenderResultPayloadabel.Text = "Payload:";
            // 
            // pnlSenderResultRow1
            // 
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultDecodedValues);
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultGroupBoxStatusLabel);
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultStatus);
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultErrorMessageLabel);
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultErrorMessage);
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultRawValues);
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultProtocolVersionLabel);
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultProtocolVersion);
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultCommandIdLabel);
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultCommandId);
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultTotalByteCountLabel);
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultTotalByteCount);
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultStatusCodeLabel);
            this.pnlSenderResultRow1.Controls.Add(this.lblSenderResultStatusCode);
            this.pnlSenderResultRow1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSenderResultRow1.Location = new System.Drawing.Point(7, 16);
            this.pnlSenderResultRow1.Name = "pnlSenderResultRow1";
            this.pnlSenderResultRow1.Size = new System.Drawing.Size(866, 168);
            this.pnlSenderResultRow1.TabIndex = 18;
            // 
            // lblSenderResultDecodedValues
            // 
            this.lblSenderResultDecodedValues.AutoSize = true;
            this.lblSenderResultDecodedValues.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.lblSenderResultDecodedValues.Location = new System.Drawing.Point(3, 4);
            this.lblSenderResultDecodedValues.Name = "lblSenderResultDecodedValues";
            this.lblSenderResultDecodedValues.Size = new System.Drawing.Size(95, 15);
            this.lblSenderResultDecodedValues.TabIndex = 17;
            this.lblSenderResultDecodedValues.Text = "Decoded Values";
            // 
            // lblSenderResultGroupBoxStatusLabel
            // 
            this.lblSenderResultGroupBoxStatusLabel.AutoSize = true;
            this.lblSenderResultGroupBoxStatusLabel.Location = new System.Drawing.Point(13, 26);
            this.lblSenderResultGroupBoxStatusLabel.Name = "lblSenderResultGroupBoxStatusLabel";
            this.lblSenderResultGroupBoxStatusLabel.Size = new System.Drawing.Size(40, 13);
            this.lblSenderResultGroupBoxStatusLabel.TabIndex = 0;
            this.lblSenderResultGroupBoxStatusLabel.Text = "Status:";
            // 
            // lblSenderResultStatus
            // 
            this.lblSenderResultStatus.AutoSize = true;
            this.lblSenderResultStatus.Location = new System.Drawing.Point(120, 26);
            this.lblSenderResultStatus.Name = "lblSenderResultStatus";
            this.lblSenderResultStatus.Size = new System.Drawing.Size(0, 13);
            this.lblSenderResultStatus.TabIndex = 11;
            // 
            // lblSenderResultErrorMessageLabel
            // 
            this.lblSenderResultErrorMessageLabel.AutoSize = true;
            this.lblSenderResultErrorMessageLabel.Location = new System.Drawing.Point(13, 45);
            this.lblSenderResultErrorMessageLabel.Name = "lblSenderResultErrorMessageLabel";
            this.lblSenderResultErrorMessageLabel.Size = new System.Drawing.Size(78, 13);
            this.lblSenderResultErrorMessageLabel.TabIndex = 1;
            this.lblSenderResultErrorMessageLabel.Text = "Error Message:";
            // 
            // lblSenderResultErrorMessage
            // 
            this.lblSenderResultErrorMessage.AutoSize = true;
            this.lblSenderResultErrorMessage.Location = new System.Drawing.Point(120, 45);
            this.lblSenderResultErrorMessage.Name = "lblSenderResultErrorMessage";
            this.lblSenderResultErrorMessage.Size = new System.Drawing.Size(0, 13);
            this.lblSenderResultErrorMessage.TabIndex = 10;
            // 
            // lblSenderResultRawValues
            // 
            this.lblSenderResultRawValues.AutoSize = true;
            this.lblSenderResultRawValues.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.lblSenderResultRawValues.Location = new System.Drawing.Point(3, 64);
            this.lblSenderResultRawValues.Name = "lblSenderResultRawValues";
            this.lblSenderResultRawValues.Size = new System.Drawing.Size(69, 15);
            this.lblSenderResultRawValues.TabIndex = 16;
            this.lblSenderResultRawValues.Text = "Raw Values";
            // 
            // lblSenderResultProtocolVersionLabel
            // 
            this.lblSenderResultProtocolVersionLabel.AutoSize = true;
            this.lblSenderResultProtocolVersionLabel.Location = new System.Drawing.Point(13, 84);
            this.lblSenderResultProtocolVersionLabel.Name = "lblSenderResultProtocolVersionLabel";
            this.lblSenderResultProtocolVersionLabel.Size = new System.Drawing.Size(45, 13);
            this.lblSenderResultProtocolVersionLabel.TabIndex = 12;
            this.lblSenderResultProtocolVersionLabel.Text = "Version:";
            // 
            // lblSenderResultProtocolVersion
            // 
            this.lblSenderResultProtocolVersion.AutoSize = true;
            this.lblSenderResultProtocolVersion.Location = new System.Drawing.Point(120, 84);
            this.lblSenderResultProtocolVersion.Name = "lblSenderResultProtocolVersion";
            this.lblSenderResultProtocolVersion.Size = new System.Drawing.Size(0, 13);
            this.lblSenderResultProtocolVersion.TabIndex = 13;
            // 
            // lblSenderResultCommandIdLabel
            // 
            this.lblSenderResultCommandIdLabel.AutoSize = true;
            this.lblSenderResultCommandIdLabel.Location = new System.Drawing.Point(13, 102);
            this.lblSenderResultCommandIdLabel.Name = "lblSenderResultCommandIdLabel";
            this.lblSenderResultCommandIdLabel.Size = new System.Drawing.Size(69, 13);
            this.lblSenderResultCommandIdLabel.TabIndex = 2;
            this.lblSenderResultCommandIdLabel.Text = "Command Id:";
            // 
            // lblSenderResultCommandId
            // 
            this.lblSenderResultCommandId.AutoSize = true;
            this.lblSenderResultCommandId.Location = new System.Drawing.Point(120, 102);
            this.lblSenderResultCommandId.Name = "lblSenderResultCommandId";
            this.lblSenderResultCommandId.Size = new System.Drawing.Size(0, 13);
            this.lblSenderResultCommandId.TabIndex = 9;
            // 
            // lblSenderResultTotalByteCountLabel
            // 
            this.lblSenderResultTotalByteCountLabel.AutoSize = true;
            this.lblSenderResultTotalByteCountLabel.Location = new System.Drawing.Point(13, 122);
            this.lblSenderResultTotalByteCountLabel.Name = "lblSenderResultTotalByteCountLabel";
            this.lblSenderResultTotalByteCountLabel.Size = new System.Drawing.Size(71, 13);
            this.lblSenderResultTotalByteCountLabel.TabIndex = 3;
            this.lblSenderResultTotalByteCountLabel.Text = "Payload Size:";
            // 
            // lblSenderResultTotalByteCount
            // 
            this.lblSenderResultTotalByteCount.AutoSize = true;
            this.lblSenderResultTotalByteCount.Location = new System.Drawing.Point(120, 122);
            this.lblSenderResultTotalByteCount.Name = "lblSenderResultTotalByteCount";
            this.lblSenderResultTotalByteCount.Size = new System.Drawing.Size(0, 13);
            this.lblSenderResultTotalByteCount.TabIndex = 8;
            // 
            // lblSenderResultStatusCodeLabel
            // 
            this.lblSenderResultStatusCodeLabel.AutoSize = true;
            this.lblSenderResultStatusCodeLabel.Location = new System.Drawing.Point(13, 145);
            this.lblSenderResultStatusCodeLabel.Name = "lblSenderResultStatusCodeLabel";
            this.lblSenderResultStatusCodeLabel.Size = new System.Drawing.Size(68, 13);
            this.lblSenderResultStatusCodeLabel.TabIndex = 14;
            this.lblSenderResultStatusCodeLabel.Text = "Status Code:";
            // 
            // lblSenderResultStatusCode
            // 
            this.lblSenderResultStatusCode.AutoSize = true;
            this.lblSenderResultStatusCode.Location = new System.Drawing.Point(120, 145);
            this.lblSenderResultStatusCode.Name = "lblSenderResultStatusCode";
            this.lblSenderResultStatusCode.Size = new System.Drawing.Size(0, 13);
            this.lblSenderResultStatusCode.TabIndex = 15;
            // 
            // lblSenderChevron2
            // 
            this.lblSenderChevron2.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblSenderChevron2.Font = new System.Drawing.Font("Segoe UI", 20F, System.Drawing.FontStyle.Bold);
            this.lblSenderChevron2.Location = new System.Drawing.Point(562, 34);
            this.lblSenderChevron2.Name = "lblSenderChevron2";
            this.lblSenderChevron2.Size = new System.Drawing.Size(57, 404);
            this.lblSenderChevron2.TabIndex = 4;
            this.lblSenderChevron2.Text = ">>";
            this.lblSenderChevron2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // grpSenderFailure
            // 
            this.grpSenderFailure.Controls.Add(this.txtSenderFailureArguments);
            this.grpSenderFailure.Controls.Add(this.lblSenderFailureArguments);
            this.grpSenderFailure.Controls.Add(this.pnlSenderFailureArgumentsRow2);
            this.grpSenderFailure.Controls.Add(this.pnlSenderFailureSend);
            this.grpSenderFailure.Dock = System.Windows.Forms.DockStyle.Left;
            this.grpSenderFailure.Location = new System.Drawing.Point(277, 34);
            this.grpSenderFailure.Margin = new System.Windows.Forms.Padding(3, 3, 14, 3);
            this.grpSenderFailure.Name = "grpSenderFailure";
            this.grpSenderFailure.Size = new System.Drawing.Size(285, 404);
            this.grpSenderFailure.TabIndex = 3;
            this.grpSenderFailure.TabStop = false;
            this.grpSenderFailure.Text = "Inject Failure";
            // 
            // txtSenderFailureArguments
            // 
            this.txtSenderFailureArguments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSenderFailureArguments.Location = new System.Drawing.Point(3, 29);
            this.txtSenderFailureArguments.Multiline = true;
            this.txtSenderFailureArguments.Name = "txtSenderFailureArguments";
            this.txtSenderFailureArguments.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSenderFailureArguments.Size = new System.Drawing.Size(279, 248);
            this.txtSenderFailureArguments.TabIndex = 1;
            // 
            // lblSenderFailureArguments
            // 
            this.lblSenderFailureArguments.AutoSize = true;
            this.lblSenderFailureArguments.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSenderFailureArguments.Location = new System.Drawing.Point(3, 16);
            this.lblSenderFailureArguments.Name = "lblSenderFailureArguments";
            this.lblSenderFailureArguments.Size = new System.Drawing.Size(60, 13);
            this.lblSenderFailureArguments.TabIndex = 0;
            this.lblSenderFailureArguments.Text = "Arguments:";
            // 
            // pnlSenderFailureArgumentsRow2
            // 
            this.pnlSenderFailureArgumentsRow2.Controls.Add(this.lblSenderFailureArgumentsStatusCode);
            this.pnlSenderFailureArgumentsRow2.Controls.Add(this.txtSenderFailureArgumentsStatusCode);
            this.pnlSenderFailureArgumentsRow2.Controls.Add(this.lblSenderFailureArgumentsProtocolVersion);
            this.pnlSenderFailureArgumentsRow2.Controls.Add(this.txtSenderFailureArgumentsProtocolVersion);
            this.pnlSenderFailureArgumentsRow2.Controls.Add(this.lblSenderFailureArgumentsCommandId);
            this.pnlSenderFailureArgumentsRow2.Controls.Add(this.txtSenderFailureArgumentsCommandId);
            this.pnlSenderFailureArgumentsRow2.Controls.Add(this.lblSenderFailureArgumentsTotalByteCount);
            this.pnlSenderFailureArgumentsRow2.Controls.Add(this.txtSenderFailureArgumentsTotalByteCount);
            this.pnlSenderFailureArgumentsRow2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlSenderFailureArgumentsRow2.Location = new System.Drawing.Point(3, 277);
            this.pnlSenderFailureArgumentsRow2.Name = "pnlSenderFailureArgumentsRow2";
            this.pnlSenderFailureArgumentsRow2.Padding = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.pnlSenderFailureArgumentsRow2.Size = new System.Drawing.Size(279, 96);
            this.pnlSenderFailureArgumentsRow2.TabIndex = 6;
            // 
            // lblSenderFailureArgumentsStatusCode
            // 
            this.lblSenderFailureArgumentsStatusCode.AutoSize = true;
            this.lblSenderFailureArgumentsStatusCode.Location = new System.Drawing.Point(0, 51);
            this.lblSenderFailureArgumentsStatusCode.Name = "lblSenderFailureArgumentsStatusCode";
            this.lblSenderFailureArgumentsStatusCode.Size = new System.Drawing.Size(77, 13);
            this.lblSenderFailureArgumentsStatusCode.TabIndex = 3;
            this.lblSenderFailureArgumentsStatusCode.Text = "Status Code ():";
            // 
            // txtSenderFailureArgumentsStatusCode
            // 
            this.txtSenderFailureArgumentsStatusCode.Location = new System.Drawing.Point(3, 68);
            this.txtSenderFailureArgumentsStatusCode.Name = "txtSenderFailureArgumentsStatusCode";
            this.txtSenderFailureArgumentsStatusCode.Size = new System.Drawing.Size(128, 20);
            this.txtSenderFailureArgumentsStatusCode.TabIndex = 4;
            this.txtSenderFailureArgumentsStatusCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblSenderFailureArgumentsProtocolVersion
            // 
            this.lblSenderFailureArgumentsProtocolVersion.AutoSize = true;
            this.lblSenderFailureArgumentsProtocolVersion.Location = new System.Drawing.Point(143, 51);
            this.lblSenderFailureArgumentsProtocolVersion.Name = "lblSenderFailureArgumentsProtocolVersion";
            this.lblSenderFailureArgumentsProtocolVersion.Size = new System.Drawing.Size(96, 13);
            this.lblSenderFailureArgumentsProtocolVersion.TabIndex = 4;
            this.lblSenderFailureArgumentsProtocolVersion.Text = "Protocol Version ():";
            // 
            // txtSenderFailureArgumentsProtocolVersion
            // 
            this.txtSenderFailureArgumentsProtocolVersion.Location = new System.Drawing.Point(143, 68);
            this.txtSenderFailureArgumentsProtocolVersion.Name = "txtSenderFailureArgumentsProtocolVersion";
            this.txtSenderFailureArgumentsProtocolVersion.Size = new System.Drawing.Size(128, 20);
            this.txtSenderFailureArgumentsProtocolVersion.TabIndex = 5;
            this.txtSenderFailureArgumentsProtocolVersion.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblSenderFailureArgumentsCommandId
            // 
            this.lblSenderFailureArgumentsCommandId.AutoSize = true;
            this.lblSenderFailureArgumentsCommandId.Location = new System.Drawing.Point(3, 7);
            this.lblSenderFailureArgumentsCommandId.Name = "lblSenderFailureArgumentsCommandId";
            this.lblSenderFailureArgumentsCommandId.Size = new System.Drawing.Size(78, 13);
            this.lblSenderFailureArgumentsCommandId.TabIndex = 2;
            this.lblSenderFailureArgumentsCommandId.Text = "Command Id ():";
            // 
            // txtSenderFailureArgumentsCommandId
            // 
            this.txtSenderFailureArgumentsCommandId.Location = new System.Drawing.Point(0, 24);
            this.txtSenderFailureArgumentsCommandId.Name = "txtSenderFailureArgumentsCommandId";
            this.txtSenderFailureArgumentsCommandId.Size = new System.Drawing.Size(128, 20);
            this.txtSenderFailureArgumentsCommandId.TabIndex = 5;
            this.txtSenderFailureArgumentsCommandId.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblSenderFailureArgumentsTotalByteCount
            // 
            this.lblSenderFailureArgumentsTotalByteCount.AutoSize = true;
            this.lblSenderFailureArgumentsTotalByteCount.Location = new System.Drawing.Point(143, 7);
            this.lblSenderFailureArgumentsTotalByteCount.Name = "lblSenderFailureArgumentsTotalByteCount";
            this.lblSenderFailureArgumentsTotalByteCount.Size = new System.Drawing.Size(80, 13);
            this.lblSenderFailureArgumentsTotalByteCount.TabIndex = 2;
            this.lblSenderFailureArgumentsTotalByteCount.Text = "Payload Size ():";
            // 
            // txtSenderFailureArgumentsTotalByteCount
            // 
            this.txtSenderFailureArgumentsTotalByteCount.Location = new System.Drawing.Point(143, 24);
            this.txtSenderFailureArgumentsTotalByteCount.Name = "txtSenderFailureArgumentsTotalByteCount";
            this.txtSenderFailureArgumentsTotalByteCount.Size = new System.Drawing.Size(128, 20);
            this.txtSenderFailureArgumentsTotalByteCount.TabIndex = 3;
            this.txtSenderFailureArgumentsTotalByteCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pnlSenderFailureSend
            // 
            this.pnlSenderFailureSend.Controls.Add(this.btnSenderFailureSendSend);
            this.pnlSenderFailureSend.Controls.Add(this.btnSenderFailureSendCancel);
            this.pnlSenderFailureSend.Controls.Add(this.txtSenderFailureSendTimeout);
            this.pnlSenderFailureSend.Controls.Add(this.lblSenderFailureSendTimeout);
            this.pnlSenderFailureSend.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlSenderFailureSend.Location = new System.Drawing.Point(3, 373);
            this.pnlSenderFailureSend.Name = "pnlSenderFailureSend";
            this.pnlSenderFailureSend.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.pnlSenderFailureSend.Size = new System.Drawing.Size(279, 28);
            this.pnlSenderFailureSend.TabIndex = 8;
            // 
            // btnSenderFailureSendSend
            // 
            this.btnSenderFailureSendSend.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSenderFailureSendSend.Location = new System.Drawing.Point(135, 3);
            this.btnSenderFailureSendSend.Name = "btnSenderFailureSendSend";
            this.btnSenderFailureSendSend.Size = new System.Drawing.Size(72, 22);
            this.btnSenderFailureSendSend.TabIndex = 1;
            this.btnSenderFailureSendSend.Text = "Send";
            this.btnSenderFailureSendSend.UseVisualStyleBackColor = true;
            // 
            // btnSenderFailureSendCancel
            // 
            this.btnSenderFailureSendCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSenderFailureSendCancel.Location = new System.Drawing.Point(207, 3);
            this.btnSenderFailureSendCancel.Name = "btnSenderFailureSendCancel";
            this.btnSenderFailureSendCancel.Size = new System.Drawing.Size(72, 22);
            this.btnSenderFailureSendCancel.TabIndex = 0;
            this.btnSenderFailureSendCancel.Text = "Cancel";
            this.btnSenderFailureSendCancel.UseVisualStyleBackColor = true;
            // 
            // txtSenderFailureSendTimeout
            // 
            this.txtSenderFailureSendTimeout.Dock = System.Windows.Forms.DockStyle.Left;
            this.txtSenderFailureSendTimeout.Location = new System.Drawing.Point(48, 3);
            this.txtSenderFailureSendTimeout.Name = "txtSenderFailureSendTimeout";
            this.txtSenderFailureSendTimeout.Size = new System.Drawing.Size(48, 20);
            this.txtSenderFailureSendTimeout.TabIndex = 1;
            this.txtSenderFailureSendTimeout.Text = "1000";
            this.txtSenderFailureSendTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblSenderFailureSendTimeout
            // 
            this.lblSenderFailureSendTimeout.AutoSize = true;
            this.lblSenderFailureSendTimeout.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblSenderFailureSendTimeout.Location = new System.Drawing.Point(0, 3);
            this.lblSenderFailureSendTimeout.Name = "lblSenderFailureSendTimeout";
            this.lblSenderFailureSendTimeout.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.lblSenderFailureSendTimeout.Size = new System.Drawing.Size(48, 16);
            this.lblSenderFailureSendTimeout.TabIndex = 0;
            this.lblSenderFailureSendTimeout.Text = "Timeout:";
            // 
            // lblSenderChevron1
            // 
            this.lblSenderChevron1.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblSenderChevron1.Font = new System.Drawing.Font("Segoe UI", 20F, System.Drawing.FontStyle.Bold);
            this.lblSenderChevron1.Location = new System.Drawing.Point(222, 34);
            this.lblSenderChevron1.Name = "lblSenderChevron1";
            this.lblSenderChevron1.Size = new System.Drawing.Size(55, 404);
            this.lblSenderChevron1.TabIndex = 2;
            this.lblSenderChevron1.Text = ">>";
            this.lblSenderChevron1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // grpSenderCompose
            // 
            this.grpSenderCompose.Controls.Add(this.pnlSenderComposeArguments);
            this.grpSenderCompose.Controls.Add(this.pnlSenderComposeGenerateHeader);
            this.grpSenderCompose.Controls.Add(this.pnlSenderComposeCommdand);
            this.grpSenderCompose.Dock = System.Windows.Forms.DockStyle.Left;
            this.grpSenderCompose.Location = new System.Drawing.Point(7, 34);
            this.grpSenderCompose.Name = "grpSenderCompose";
            this.grpSenderCompose.Size = new System.Drawing.Size(215, 404);
            this.grpSenderCompose.TabIndex = 1;
            this.grpSenderCompose.TabStop = false;
            this.grpSenderCompose.Text = "Compose Command To Send";
            // 
            // pnlSenderComposeArguments
            // 
            this.pnlSenderComposeArguments.Controls.Add(this.pnlSenderComposeArgumentsArgument);
            this.pnlSenderComposeArguments.Controls.Add(this.pnlSenderComposeArgumentsCount);
            this.pnlSenderComposeArguments.Controls.Add(this.lblSenderComposeArguments);
            this.pnlSenderComposeArguments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSenderComposeArguments.Location = new System.Drawing.Point(3, 70);
            this.pnlSenderComposeArguments.Name = "pnlSenderComposeArguments";
            this.pnlSenderComposeArguments.Size = new System.Drawing.Size(209, 301);
            this.pnlSenderComposeArguments.TabIndex = 2;
            // 
            // pnlSenderComposeArgumentsArgument
            // 
            this.pnlSenderComposeArgumentsArgument.Controls.Add(this.txtSenderComposeArgumentsArgument);
            this.pnlSenderComposeArgumentsArgument.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSenderComposeArgumentsArgument.Location = new System.Drawing.Point(0, 13);
            this.pnlSenderComposeArgumentsArgument.Name = "pnlSenderComposeArgumentsArgument";
            this.pnlSenderComposeArgumentsArgument.Size = new System.Drawing.Size(209, 270);
            this.pnlSenderComposeArgumentsArgument.TabIndex = 4;
            // 
            // txtSenderComposeArgumentsArgument
            // 
            this.txtSenderComposeArgumentsArgument.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSenderComposeArgumentsArgument.Location = new System.Drawing.Point(0, 0);
            this.txtSenderComposeArgumentsArgument.Multiline = true;
            this.txtSenderComposeArgumentsArgument.Name = "txtSenderComposeArgumentsArgument";
            this.txtSenderComposeArgumentsArgument.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSenderComposeArgumentsArgument.Size = new System.Drawing.Size(209, 270);
            this.txtSenderComposeArgumentsArgument.TabIndex = 2;
            // 
            // pnlSenderComposeArgumentsCount
            // 
            this.pnlSenderComposeArgumentsCount.Controls.Add(this.lblSenderComposeArgumentsCountLabel);
            this.pnlSenderComposeArgumentsCount.Controls.Add(this.lblSenderComposeArgumentsCount);
            this.pnlSenderComposeArgumentsCount.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlSenderComposeArgumentsCount.Location = new System.Drawing.Point(0, 283);
            this.pnlSenderComposeArgumentsCount.Name = "pnlSenderComposeArgumentsCount";
            this.pnlSenderComposeArgumentsCount.Size = new System.Drawing.Size(209, 18);
            this.pnlSenderComposeArgumentsCount.TabIndex = 3;
            // 
            // lblSenderComposeArgumentsCountLabel
            // 
            this.lblSenderComposeArgumentsCountLabel.AutoSize = true;
            this.lblSenderComposeArgumentsCountLabel.Location = new System.Drawing.Point(0, 3);
            this.lblSenderComposeArgumentsCountLabel.Name = "lblSenderComposeArgumentsCountLabel";
            this.lblSenderComposeArgumentsCountLabel.Size = new System.Drawing.Size(71, 13);
            this.lblSenderComposeArgumentsCountLabel.TabIndex = 0;
            this.lblSenderComposeArgumentsCountLabel.Text = "Payload Size:";
            // 
            // lblSenderComposeArgumentsCount
            // 
            this.lblSenderComposeArgumentsCount.Location = new System.Drawing.Point(65, 4);
            this.lblSenderComposeArgumentsCount.Name = "lblSenderComposeArgumentsCount";
            this.lblSenderComposeArgumentsCount.Size = new System.Drawing.Size(60, 13);
            this.lblSenderComposeArgumentsCount.TabIndex = 1;
            this.lblSenderComposeArgumentsCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSenderComposeArguments
            // 
            this.lblSenderComposeArguments.AutoSize = true;
            this.lblSenderComposeArguments.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSenderComposeArguments.Location = new System.Drawing.Point(0, 0);
            this.lblSenderComposeArguments.Name = "lblSenderComposeArguments";
            this.lblSenderComposeArguments.Size = new System.Drawing.Size(60, 13);
            this.lblSenderComposeArguments.TabIndex = 0;
            this.lblSenderComposeArguments.Text = "Arguments:";
            // 
            // pnlSenderComposeGenerateHeader
            // 
            this.pnlSenderComposeGenerateHeader.Controls.Add(this.btnSenderComposeCommandGenerateHeader);
            this.pnlSenderComposeGenerateHeader.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlSenderComposeGenerateHeader.Location = new System.Drawing.Point(3, 371);
            this.pnlSenderComposeGenerateHeader.Name = "pnlSenderComposeGenerateHeader";
            this.pnlSenderComposeGenerateHeader.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.pnlSenderComposeGenerateHeader.Size = new System.Drawing.Size(209, 30);
            this.pnlSenderComposeGenerateHeader.TabIndex = 1;
            // 
            // btnSenderComposeCommandGenerateHeader
            // 
            this.btnSenderComposeCommandGenerateHeader.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnSenderComposeCommandGenerateHeader.Location = new System.Drawing.Point(0, 9);
            this.btnSenderComposeCommandGenerateHeader.Name = "btnSenderComposeCommandGenerateHeader";
            this.btnSenderComposeCommandGenerateHeader.Size = new System.Drawing.Size(209, 20);
            this.btnSenderComposeCommandGenerateHeader.TabIndex = 2;
            this.btnSenderComposeCommandGenerateHeader.Text = "Generate Header >>";
            this.btnSenderComposeCommandGenerateHeader.UseVisualStyleBackColor = true;
            this.btnSenderComposeCommandGenerateHeader.Click += new System.EventHandler(this.btnSenderComposeCommandGenerateHeader_Click);
            // 
            // pnlSenderComposeCommdand
            // 
            this.pnlSenderComposeCommdand.Controls.Add(this.cmbSenderComposeCommand);
            this.pnlSenderComposeCommdand.Controls.Add(this.lblSenderComposeCommand);
            this.pnlSenderComposeCommdand.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSenderComposeCommdand.Location = new System.Drawing.Point(3, 16);
            this.pnlSenderComposeCommdand.Name = "pnlSenderComposeCommdand";
            this.pnlSenderComposeCommdand.Size = new System.Drawing.Size(209, 54);
            this.pnlSenderComposeCommdand.TabIndex = 3;
            // 
            // cmbSenderComposeCommand
            // 
            this.cmbSenderComposeCommand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSenderComposeCommand.FormattingEnabled = true;
            this.cmbSenderComposeCommand.Location = new System.Drawing.Point(1, 22);
            this.cmbSenderComposeCommand.Name = "cmbSenderComposeCommand";
            this.cmbSenderComposeCommand.Size = new System.Drawing.Size(205, 21);
            this.cmbSenderComposeCommand.TabIndex = 1;
            // 
            // lblSenderComposeCommand
            // 
            this.lblSenderComposeCommand.AutoSize = true;
            this.lblSenderComposeCommand.Location = new System.Drawing.Point(3, 4);
            this.lblSenderComposeCommand.Name = "lblSenderComposeCommand";
            this.lblSenderComposeCommand.Size = new System.Drawing.Size(57, 13);
            this.lblSenderComposeCommand.TabIndex = 0;
            this.lblSenderComposeCommand.Text = "Command:";
            // 
            // lblSender
            // 
            this.lblSender.AutoSize = true;
            this.lblSender.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSender.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            this.lblSender.Location = new System.Drawing.Point(7, 7);
            this.lblSender.Name = "lblSender";
            this.lblSender.Padding = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.lblSender.Size = new System.Drawing.Size(133, 27);
            this.lblSender.TabIndex = 0;
            this.lblSender.Text = "Command Sender";
            // 
            // pnlContentReceiver
            // 
            this.pnlContentReceiver.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlContentReceiver.Controls.Add(this.grpReceiverResponseLog);
            this.pnlContentReceiver.Controls.Add(this.cmdReceiverFailureGroupBox);
            this.pnlContentReceiver.Controls.Add(this.lblReceiver);
            this.pnlContentReceiver.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContentReceiver.Location = new System.Drawing.Point(0, 0);
            this.pnlContentReceiver.MinimumSize = new System.Drawing.Size(1091, 206);
            this.pnlContentReceiver.Name = "pnlContentReceiver";
            this.pnlContentReceiver.Size = new System.Drawing.Size(1504, 533);
            this.pnlContentReceiver.TabIndex = 0;
            // 
            // grpReceiverResponseLog
            // 
            this.grpReceiverResponseLog.Controls.Add(this.lbReceiverResponseLog);
            this.grpReceiverResponseLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpReceiverResponseLog.Location = new System.Drawing.Point(286, 27);
            this.grpReceiverResponseLog.Name = "grpReceiverResponseLog";
            this.grpReceiverResponseLog.Size = new System.Drawing.Size(1216, 504);
            this.grpReceiverResponseLog.TabIndex = 3;
            this.grpReceiverResponseLog.TabStop = false;
            this.grpReceiverResponseLog.Text = "Response Log";
            // 
            // lbReceiverResponseLog
            // 
            this.lbReceiverResponseLog.BackColor = System.Drawing.SystemColors.Info;
            this.lbReceiverResponseLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbReceiverResponseLog.Font = new System.Drawing.Font("Courier New", 9F);
            this.lbReceiverResponseLog.FormattingEnabled = true;
            this.lbReceiverResponseLog.HorizontalScrollbar = true;
            this.lbReceiverResponseLog.ItemHeight = 15;
            this.lbReceiverResponseLog.Items.AddRange(new object[] {
            "10-Jul-23 09:05:04.124 Responded: \"Version: 1, MailboxCount: 1, ErrorDetection: 44567: BufferSize: 0, Status: 0, Payload:{}\"",
            "10-Jul-23 09:05:04.112 Received:  \"Version: 1, MailboxCount: 1, ErrorDetection: 68099: BufferSize: 4, Status: 0, Payload: {0x01 0x02 0x03 0x04}\"",
            "",
            resources.GetString("lbReceiverResponseLog.Items"),
            resources.GetString("lbReceiverResponseLog.Items1")});
            this.lbReceiverResponseLog.Location = new System.Drawing.Point(3, 16);
            this.lbReceiverResponseLog.Name = "lbReceiverResponseLog";
            this.lbReceiverResponseLog.Size = new System.Drawing.Size(1210, 485);
            this.lbReceiverResponseLog.TabIndex = 1;
            // 
            // cmdReceiverFailureGroupBox
            // 
            this.cmdReceiverFailureGroupBox.Controls.Add(this.pnlReceiverFailureOutgoing);
            this.cmdReceiverFailureGroupBox.Controls.Add(this.pnlReceiverFailureIncoming);
            this.cmdReceiverFailureGroupBox.Controls.Add(this.pnlReceiverFailureNone);
            this.cmdReceiverFailureGroupBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmdReceiverFailureGroupBox.Location = new System.Drawing.Point(0, 27);
            this.cmdReceiverFailureGroupBox.Name = "cmdReceiverFailureGroupBox";
            this.cmdReceiverFailureGroupBox.Size = new System.Drawing.Size(286, 504);
            this.cmdReceiverFailureGroupBox.TabIndex = 2;
            this.cmdReceiverFailureGroupBox.TabStop = false;
            this.cmdReceiverFailureGroupBox.Text = "Inject Failure";
            // 
            // pnlReceiverFailureOutgoing
            // 
            this.pnlReceiverFailureOutgoing.Controls.Add(this.grpReceiverFailureOutgoing);
            this.pnlReceiverFailureOutgoing.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlReceiverFailureOutgoing.Location = new System.Drawing.Point(3, 100);
            this.pnlReceiverFailureOutgoing.Name = "pnlReceiverFailureOutgoing";
            this.pnlReceiverFailureOutgoing.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.pnlReceiverFailureOutgoing.Size = new System.Drawing.Size(280, 142);
            this.pnlReceiverFailureOutgoing.TabIndex = 6;
            // 
            // grpReceiverFailureOutgoing
            // 
            this.grpReceiverFailureOutgoing.Controls.Add(this.grpReceiverFailureOutgoingMessage);
            this.grpReceiverFailureOutgoing.Controls.Add(this.cmbReceiverFailureOutgoing);
            this.grpReceiverFailureOutgoing.Controls.Add(this.rbReceiverFailureOutgoing);
            this.grpReceiverFailureOutgoing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpReceiverFailureOutgoing.Location = new System.Drawing.Point(0, 6);
            this.grpReceiverFailureOutgoing.Name = "grpReceiverFailureOutgoing";
            this.grpReceiverFailureOutgoing.Size = new System.Drawing.Size(280, 136);
            this.grpReceiverFailureOutgoing.TabIndex = 0;
            this.grpReceiverFailureOutgoing.TabStop = false;
            // 
            // grpReceiverFailureOutgoingMessage
            // 
            this.grpReceiverFailureOutgoingMessage.Controls.Add(this.txtReceiverFailureOutgoingMessageLength);
            this.grpReceiverFailureOutgoingMessage.Controls.Add(this.lblReceiverFailureOutgoingMessage);
            this.grpReceiverFailureOutgoingMessage.Controls.Add(this.cbReceiverFailureOutgoingIncludeMessage);
            this.grpReceiverFailureOutgoingMessage.Location = new System.Drawing.Point(20, 61);
            this.grpReceiverFailureOutgoingMessage.Name = "grpReceiverFailureOutgoingMessage";
            this.grpReceiverFailureOutgoingMessage.Size = new System.Drawing.Size(246, 62);
            this.grpReceiverFailureOutgoingMessage.TabIndex = 4;
            this.grpReceiverFailureOutgoingMessage.TabStop = false;
            // 
            // txtReceiverFailureOutgoingMessageLength
            // 
            this.txtReceiverFailureOutgoingMessageLength.Location = new System.Drawing.Point(100, 28);
            this.txtReceiverFailureOutgoingMessageLength.Name = "txtReceiverFailureOutgoingMessageLength";
            this.txtReceiverFailureOutgoingMessageLength.Size = new System.Drawing.Size(61, 20);
            this.txtReceiverFailureOutgoingMessageLength.TabIndex = 2;
            // 
            // lblReceiverFailureOutgoingMessage
            // 
            this.lblReceiverFailureOutgoingMessage.AutoSize = true;
            this.lblReceiverFailureOutgoingMessage.Location = new System.Drawing.Point(6, 31);
            this.lblReceiverFailureOutgoingMessage.Name = "lblReceiverFailureOutgoingMessage";
            this.lblReceiverFailureOutgoingMessage.Size = new System.Drawing.Size(89, 13);
            this.lblReceiverFailureOutgoingMessage.TabIndex = 1;
            this.lblReceiverFailureOutgoingMessage.Text = "Message Length:";
            // 
            // cbReceiverFailureOutgoingIncludeMessage
            // 
            this.cbReceiverFailureOutgoingIncludeMessage.AutoSize = true;
            this.cbReceiverFailureOutgoingIncludeMessage.BackColor = System.Drawing.Color.White;
            this.cbReceiverFailureOutgoingIncludeMessage.Location = new System.Drawing.Point(6, 0);
            this.cbReceiverFailureOutgoingIncludeMessage.Name = "cbReceiverFailureOutgoingIncludeMessage";
            this.cbReceiverFailureOutgoingIncludeMessage.Size = new System.Drawing.Size(168, 17);
            this.cbReceiverFailureOutgoingIncludeMessage.TabIndex = 0;
            this.cbReceiverFailureOutgoingIncludeMessage.Text = "Generate Fake Error Message";
            this.cbReceiverFailureOutgoingIncludeMessage.UseVisualStyleBackColor = false;
            this.cbReceiverFailureOutgoingIncludeMessage.CheckedChanged += new System.EventHandler(this.cbReceiverFailureOutgoingIncludeMessage_CheckedChanged);
            // 
            // cmbReceiverFailureOutgoing
            // 
            this.cmbReceiverFailureOutgoing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbReceiverFailureOutgoing.FormattingEnabled = true;
            this.cmbReceiverFailureOutgoing.Location = new System.Drawing.Point(20, 22);
            this.cmbReceiverFailureOutgoing.Name = "cmbReceiverFailureOutgoing";
            this.cmbReceiverFailureOutgoing.Size = new System.Drawing.Size(246, 21);
            this.cmbReceiverFailureOutgoing.TabIndex = 3;
            // 
            // rbReceiverFailureOutgoing
            // 
            this.rbReceiverFailureOutgoing.AutoSize = true;
            this.rbReceiverFailureOutgoing.BackColor = System.Drawing.Color.White;
            this.rbReceiverFailureOutgoing.Location = new System.Drawing.Point(6, -2);
            this.rbReceiverFailureOutgoing.Name = "rbReceiverFailureOutgoing";
            this.rbReceiverFailureOutgoing.Size = new System.Drawing.Size(189, 17);
            this.rbReceiverFailureOutgoing.TabIndex = 2;
            this.rbReceiverFailureOutgoing.Text = "Always Send Malformed Response";
            this.rbReceiverFailureOutgoing.UseVisualStyleBackColor = false;
            this.rbReceiverFailureOutgoing.CheckedChanged += new System.EventHandler(this.rbReceiverFailureOutgoing_CheckedChanged);
            // 
            // pnlReceiverFailureIncoming
            // 
            this.pnlReceiverFailureIncoming.Controls.Add(this.grpReceiverFailureIncoming);
            this.pnlReceiverFailureIncoming.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlReceiverFailureIncoming.Location = new System.Drawing.Point(3, 44);
            this.pnlReceiverFailureIncoming.Name = "pnlReceiverFailureIncoming";
            this.pnlReceiverFailureIncoming.Size = new System.Drawing.Size(280, 56);
            this.pnlReceiverFailureIncoming.TabIndex = 5;
            // 
            // grpReceiverFailureIncoming
            // 
            this.grpReceiverFailureIncoming.Controls.Add(this.cmbReceiverFailureIncoming);
            this.grpReceiverFailureIncoming.Controls.Add(this.rbReceiverFailureIncoming);
            this.grpReceiverFailureIncoming.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpReceiverFailureIncoming.Location = new System.Drawing.Point(0, 0);
            this.grpReceiverFailureIncoming.Name = "grpReceiverFailureIncoming";
            this.grpReceiverFailureIncoming.Size = new System.Drawing.Size(280, 56);
            this.grpReceiverFailureIncoming.TabIndex = 4;
            this.grpReceiverFailureIncoming.TabStop = false;
            // 
            // cmbReceiverFailureIncoming
            // 
            this.cmbReceiverFailureIncoming.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbReceiverFailureIncoming.FormattingEnabled = true;
            this.cmbReceiverFailureIncoming.Location = new System.Drawing.Point(20, 21);
            this.cmbReceiverFailureIncoming.Name = "cmbReceiverFailureIncoming";
            this.cmbReceiverFailureIncoming.Size = new System.Drawing.Size(246, 21);
            this.cmbReceiverFailureIncoming.TabIndex = 2;
            // 
            // rbReceiverFailureIncoming
            // 
            this.rbReceiverFailureIncoming.AutoSize = true;
            this.rbReceiverFailureIncoming.BackColor = System.Drawing.Color.White;
            this.rbReceiverFailureIncoming.Location = new System.Drawing.Point(6, -2);
            this.rbReceiverFailureIncoming.Name = "rbReceiverFailureIncoming";
            this.rbReceiverFailureIncoming.Size = new System.Drawing.Size(236, 17);
            this.rbReceiverFailureIncoming.TabIndex = 1;
            this.rbReceiverFailureIncoming.Text = "Always \"Detect\" Incoming Command Failure:";
            this.rbReceiverFailureIncoming.UseVisualStyleBackColor = false;
            this.rbReceiverFailureIncoming.CheckedChanged += new System.EventHandler(this.rbReceiverFailureIncoming_CheckedChanged);
            // 
            // pnlReceiverFailureNone
            // 
            this.pnlReceiverFailureNone.Controls.Add(this.rbReceiverFailureNone);
            this.pnlReceiverFailureNone.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlReceiverFailureNone.Location = new System.Drawing.Point(3, 16);
            this.pnlReceiverFailureNone.Name = "pnlReceiverFailureNone";
            this.pnlReceiverFailureNone.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.pnlReceiverFailureNone.Size = new System.Drawing.Size(280, 28);
            this.pnlReceiverFailureNone.TabIndex = 7;
            // 
            // rbReceiverFailureNone
            // 
            this.rbReceiverFailureNone.AutoSize = true;
            this.rbReceiverFailureNone.Checked = true;
            this.rbReceiverFailureNone.Dock = System.Windows.Forms.DockStyle.Top;
            this.rbReceiverFailureNone.Location = new System.Drawing.Point(6, 0);
            this.rbReceiverFailureNone.Name = "rbReceiverFailureNone";
            this.rbReceiverFailureNone.Size = new System.Drawing.Size(274, 17);
            this.rbReceiverFailureNone.TabIndex = 0;
            this.rbReceiverFailureNone.TabStop = true;
            this.rbReceiverFailureNone.Text = "None";
            this.rbReceiverFailureNone.UseVisualStyleBackColor = true;
            this.rbReceiverFailureNone.CheckedChanged += new System.EventHandler(this.rbReceiverFailureNone_CheckedChanged);
            // 
            // lblReceiver
            // 
            this.lblReceiver.AutoSize = true;
            this.lblReceiver.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblReceiver.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            this.lblReceiver.Location = new System.Drawing.Point(0, 0);
            this.lblReceiver.Name = "lblReceiver";
            this.lblReceiver.Padding = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.lblReceiver.Size = new System.Drawing.Size(144, 27);
            this.lblReceiver.TabIndex = 1;
            this.lblReceiver.Text = "Command Receiver";
            // 
            // pnlConnect
            // 
            this.pnlConnect.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlConnect.Controls.Add(this.pnlConnectionParameters);
            this.pnlConnect.Controls.Add(this.pnlConnectionType);
            this.pnlConnect.Controls.Add(this.pnlConnectLabel);
            this.pnlConnect.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlConnect.Location = new System.Drawing.Point(0, 0);
            this.pnlConnect.Name = "pnlConnect";
            this.pnlConnect.Size = new System.Drawing.Size(1504, 75);
            this.pnlConnect.TabIndex = 0;
            // 
            // pnlConnectionParameters
            // 
            this.pnlConnectionParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlConnectionParameters.Location = new System.Drawing.Point(208, 24);
            this.pnlConnectionParameters.Name = "pnlConnectionParameters";
            this.pnlConnectionParameters.Size = new System.Drawing.Size(1294, 49);
            this.pnlConnectionParameters.TabIndex = 4;
            // 
            // pnlConnectionType
            // 
            this.pnlConnectionType.Controls.Add(this.lblConnectionType);
            this.pnlConnectionType.Controls.Add(this.cmbConnectionType);
            this.pnlConnectionType.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlConnectionType.Location = new System.Drawing.Point(0, 24);
            this.pnlConnectionType.Name = "pnlConnectionType";
            this.pnlConnectionType.Size = new System.Drawing.Size(208, 49);
            this.pnlConnectionType.TabIndex = 3;
            // 
            // lblConnectionType
            // 
            this.lblConnectionType.AutoSize = true;
            this.lblConnectionType.Location = new System.Drawing.Point(13, 0);
            this.lblConnectionType.Name = "lblConnectionType";
            this.lblConnectionType.Size = new System.Drawing.Size(34, 13);
            this.lblConnectionType.TabIndex = 3;
            this.lblConnectionType.Text = "Type:";
            // 
            // cmbConnectionType
            // 
            this.cmbConnectionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConnectionType.FormattingEnabled = true;
            this.cmbConnectionType.Location = new System.Drawing.Point(13, 17);
            this.cmbConnectionType.Name = "cmbConnectionType";
            this.cmbConnectionType.Size = new System.Drawing.Size(172, 21);
            this.cmbConnectionType.TabIndex = 2;
            // 
            // pnlConnectLabel
            // 
            this.pnlConnectLabel.Controls.Add(this.lblConnection);
            this.pnlConnectLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlConnectLabel.Location = new System.Drawing.Point(0, 0);
            this.pnlConnectLabel.Name = "pnlConnectLabel";
            this.pnlConnectLabel.Size = new System.Drawing.Size(1502, 24);
            this.pnlConnectLabel.TabIndex = 0;
            // 
            // lblConnection
            // 
            this.lblConnection.AutoSize = true;
            this.lblConnection.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblConnection.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            this.lblConnection.Location = new System.Drawing.Point(0, 0);
            this.lblConnection.Name = "lblConnection";
            this.lblConnection.Padding = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.lblConnection.Size = new System.Drawing.Size(88, 27);
            this.lblConnection.TabIndex = 1;
            this.lblConnection.Text = "Connection";
            // 
            // BqrCommandProtocolTestUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Name = "BqrCommandProtocolTestUserControl";
            this.Size = new System.Drawing.Size(1504, 1061);
            this.pnlMain.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.splContent.Panel1.ResumeLayout(false);
            this.splContent.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splContent)).EndInit();
            this.splContent.ResumeLayout(false);
            this.pnlContentSender.ResumeLayout(false);
            this.pnlContentSender.PerformLayout();
            this.grpSenderResult.ResumeLayout(false);
            this.pnlSenderResultRow2.ResumeLayout(false);
            this.pnlSenderResultRow2.PerformLayout();
            this.pnlSenderResultRow1.ResumeLayout(false);
            this.pnlSenderResultRow1.PerformLayout();
            this.grpSenderFailure.ResumeLayout(false);
            this.grpSenderFailure.PerformLayout();
            this.pnlSenderFailureArgumentsRow2.ResumeLayout(false);
            this.pnlSenderFailureArgumentsRow2.PerformLayout();
            this.pnlSenderFailureSend.ResumeLayout(false);
            this.pnlSenderFailureSend.PerformLayout();
            this.grpSenderCompose.ResumeLayout(false);
            this.pnlSenderComposeArguments.ResumeLayout(false);
            this.pnlSenderComposeArguments.PerformLayout();
            this.pnlSenderComposeArgumentsArgument.ResumeLayout(false);
            this.pnlSenderComposeArgumentsArgument.PerformLayout();
            this.pnlSenderComposeArgumentsCount.ResumeLayout(false);
            this.pnlSenderComposeArgumentsCount.PerformLayout();
            this.pnlSenderComposeGenerateHeader.ResumeLayout(false);
            this.pnlSenderComposeCommdand.ResumeLayout(false);
            this.pnlSenderComposeCommdand.PerformLayout();
            this.pnlContentReceiver.ResumeLayout(false);
            this.pnlContentReceiver.PerformLayout();
            this.grpReceiverResponseLog.ResumeLayout(false);
            this.cmdReceiverFailureGroupBox.ResumeLayout(false);
            this.pnlReceiverFailureOutgoing.ResumeLayout(false);
            this.grpReceiverFailureOutgoing.ResumeLayout(false);
            this.grpReceiverFailureOutgoing.PerformLayout();
            this.grpReceiverFailureOutgoingMessage.ResumeLayout(false);
            this.grpReceiverFailureOutgoingMessage.PerformLayout();
            this.pnlReceiverFailureIncoming.ResumeLayout(false);
            this.grpReceiverFailureIncoming.ResumeLayout(false);
            this.grpReceiverFailureIncoming.PerformLayout();
            this.pnlReceiverFailureNone.ResumeLayout(false);
            this.pnlReceiverFailureNone.PerformLayout();
            this.pnlConnect.ResumeLayout(false);
            this.pnlConnectionType.ResumeLayout(false);
            this.pnlConnectionType.PerformLayout();
            this.pnlConnectLabel.ResumeLayout(false);
            this.pnlConnectLabel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer-owned control fields, all assigned in InitializeComponent and null before it
        /// runs; the names are the ones used by the event handlers and the constructor.
        /// </summary>
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlContent;
        private System.Windows.Forms.SplitContainer splContent;
        private System.Windows.Forms.Panel pnlContentSender;
        private System.Windows.Forms.GroupBox grpSenderResult;
        private System.Windows.Forms.Panel pnlSenderResultRow2;
        private System.Windows.Forms.Label lblSenderResultPayload;
        private System.Windows.Forms.Label lblSenderResultPayloadabel;
        private System.Windows.Forms.Panel pnlSenderResultRow1;
        private System.Windows.Forms.Label lblSenderResultDecodedValues;
        private System.Windows.Forms.Label lblSenderResultGroupBoxStatusLabel;
        private System.Windows.Forms.Label lblSenderResultStatus;
        private System.Windows.Forms.Label lblSenderResultErrorMessageLabel;
        private System.Windows.Forms.Label lblSenderResultErrorMessage;
        private System.Windows.Forms.Label lblSenderResultRawValues;
        private System.Windows.Forms.Label lblSenderResultProtocolVersionLabel;
        private System.Windows.Forms.Label lblSenderResultProtocolVersion;
        private System.Windows.Forms.Label lblSenderResultCommandIdLabel;
        private System.Windows.Forms.Label lblSenderResultCommandId;
        private System.Windows.Forms.Label lblSenderResultTotalByteCountLabel;
        private System.Windows.Forms.Label lblSenderResultTotalByteCount;
        private System.Windows.Forms.Label lblSenderResultStatusCodeLabel;
        private System.Windows.Forms.Label lblSenderResultStatusCode;
        private System.Windows.Forms.Label lblSenderChevron2;
        private System.Windows.Forms.GroupBox grpSenderFailure;
        private System.Windows.Forms.TextBox txtSenderFailureArguments;
        private System.Windows.Forms.Label lblSenderFailureArguments;
        private System.Windows.Forms.Panel pnlSenderFailureArgumentsRow2;
        private System.Windows.Forms.Label lblSenderFailureArgumentsStatusCode;
        private System.Windows.Forms.TextBox txtSenderFailureArgumentsStatusCode;
        private System.Windows.Forms.Label lblSenderFailureArgumentsProtocolVersion;
        private System.Windows.Forms.TextBox txtSenderFailureArgumentsProtocolVersion;
        private System.Windows.Forms.Label lblSenderFailureArgumentsCommandId;
        private System.Windows.Forms.TextBox txtSenderFailureArgumentsCommandId;
        private System.Windows.Forms.Label lblSenderFailureArgumentsTotalByteCount;
        private System.Windows.Forms.TextBox txtSenderFailureArgumentsTotalByteCount;
        private System.Windows.Forms.Panel pnlSenderFailureSend;
        private System.Windows.Forms.Button btnSenderFailureSendSend;
        private System.Windows.Forms.Button btnSenderFailureSendCancel;
        private System.Windows.Forms.TextBox txtSenderFailureSendTimeout;
        private System.Windows.Forms.Label lblSenderFailureSendTimeout;
        private System.Windows.Forms.Label lblSenderChevron1;
        private System.Windows.Forms.GroupBox grpSenderCompose;
        private System.Windows.Forms.Panel pnlSenderComposeArguments;
        private System.Windows.Forms.Panel pnlSenderComposeArgumentsArgument;
        private System.Windows.Forms.TextBox txtSenderComposeArgumentsArgument;
        private System.Windows.Forms.Panel pnlSenderComposeArgumentsCount;
        private System.Windows.Forms.Label lblSenderComposeArgumentsCountLabel;
        private System.Windows.Forms.Label lblSenderComposeArgumentsCount;
        private System.Windows.Forms.Label lblSenderComposeArguments;
        private System.Windows.Forms.Panel pnlSenderComposeGenerateHeader;
        private System.Windows.Forms.Button btnSenderComposeCommandGenerateHeader;
        private System.Windows.Forms.Panel pnlSenderComposeCommdand;
        private System.Windows.Forms.ComboBox cmbSenderComposeCommand;
        private System.Windows.Forms.Label lblSenderComposeCommand;
        private System.Windows.Forms.Label lblSender;
        private System.Windows.Forms.Panel pnlContentReceiver;
        private System.Windows.Forms.GroupBox grpReceiverResponseLog;
        private System.Windows.Forms.ListBox lbReceiverResponseLog;
        private System.Windows.Forms.GroupBox cmdReceiverFailureGroupBox;
        private System.Windows.Forms.Panel pnlReceiverFailureOutgoing;
        private System.Windows.Forms.GroupBox grpReceiverFailureOutgoing;
        private System.Windows.Forms.GroupBox grpReceiverFailureOutgoingMessage;
        private System.Windows.Forms.TextBox txtReceiverFailureOutgoingMessageLength;
        private System.Windows.Forms.Label lblReceiverFailureOutgoingMessage;
        private System.Windows.Forms.CheckBox cbReceiverFailureOutgoingIncludeMessage;
        private System.Windows.Forms.ComboBox cmbReceiverFailureOutgoing;
        private System.Windows.Forms.RadioButton rbReceiverFailureOutgoing;
        private System.Windows.Forms.Panel pnlReceiverFailureIncoming;
        private System.Windows.Forms.GroupBox grpReceiverFailureIncoming;
        private System.Windows.Forms.ComboBox cmbReceiverFailureIncoming;
        private System.Windows.Forms.RadioButton rbReceiverFailureIncoming;
        private System.Windows.Forms.Panel pnlReceiverFailureNone;
        private System.Windows.Forms.RadioButton rbReceiverFailureNone;
        private System.Windows.Forms.Label lblReceiver;
        private System.Windows.Forms.Panel pnlConnect;
        private System.Windows.Forms.Panel pnlConnectionParameters;
        private System.Windows.Forms.Panel pnlConnectionType;
        private System.Windows.Forms.Label lblConnectionType;
        private System.Windows.Forms.ComboBox cmbConnectionType;
        private System.Windows.Forms.Panel pnlConnectLabel;
        private System.Windows.Forms.Label lblConnection;
    }
}
