/*
 * A WinForms test panel that sends text as UTF-8 bytes through a mailbox protocol and shows what
 * arrives. The constructor builds one MailboxProtocol from a time provider, a timeout helper
 * factory, an incoming handler factory and a test logger. It then subscribes to MailboxReceived,
 * so the Receive tab shows an event count, the mailbox index, the decoded payload and its byte
 * count. The Send tab fills the input box from sample text and shows its length. It sends the text
 * either to mailbox 1 without waiting, or to the typed mailbox index with the send awaited.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace Trios.Bqr.IntegrationTests
{
    public partial class BqrMailboxProtocolTestUserControl : UserControl
    {
        /// <summary>
        /// Source for Generate Message: its first N characters are copied into the input box, so N
        /// must lie between 0 and this string's length.
        /// </summary>
        const string TEST_TEXT = "Lorem ipsum odor amet, consectetuer adipiscing elit. Dictum gravida sagittis proin cras imperdiet; sapien taciti convallis? Et risus vel, tincidunt orci pharetra dignissim orci ipsum. Ullamcorper platea sollicitudin curae ut consectetur cubilia tempor. Egestas diam orci congue, maecenas porttitor ut. Magna molestie porttitor dis cubilia tincidunt quam neque dictum vulputate. Phasellus facilisis varius vitae pellentesque ut lacinia bibendum efficitur.\nBibendum integer dictum; hendrerit ex felis amet. Ullamcorper risus elementum, natoque neque pharetra dictumst eget. Accumsan nulla scelerisque fermentum massa aenean. Adipiscing sociosqu mus facilisi aliquam sodales torquent, urna velit primis. Aliquam nascetur ante fames pretium ad aptent felis. Tempus pretium adipiscing at euismod convallis, pellentesque in mus. Amet ultricies eros class egestas facilisis. Etiam luctus malesuada elit tortor quis nascetur curae eleifend. Ut habitasse orci per mus suspendisse sem.\nNon viverra varius leo, pharetra ligula accumsan nibh. Adipiscing magna amet maximus, natoque facilisi conubia adipiscing. Nullam tellus nam arcu vulputate lectus ullamcorper quisque. Nostra nec nostra imperdiet donec maecenas. Litora magnis dictum praesent ipsum pharetra nullam mattis nunc. Consectetur quisque faucibus tempor nam cubilia. Aeget aenean ad scelerisque amet conubia imperdiet interdum.\nInteger ultrices finibus massa aptent penatibus montes placerat. Sociosqu posuere nunc dignissim potenti mattis. Suspendisse mus efficitur; nisl arcu sollicitudin habitasse ante. Tempor rutrum lacinia natoque integer pulvinar a. Magna torquent primis platea ornare nibh nisl. Ipsum turpis turpis iaculis efficitur id. Dignissim nostra dui augue potenti leo quisque est. Asagittis dui mauris parturient eros curae vivamus sagittis.\nVivamus nisl maecenas pellentesque porttitor egestas suspendisse tellus et. Euismod metus imperdiet euismod tincidunt nisl; per felis lacinia ad. Suspendisse fringilla mattis laoreet cursus volutpat. Cursus vitae porttitor condimentum auctor parturient inceptos. Euismod taciti semper vitae; iaculis morbi suspendisse. Elementum porta sagittis aenean turpis nibh class. Ac at vulputate congue, sodales pretium leo adipiscing sollicitudin gravida. Ipsum ex diam laoreet; nibh maecenas dapibus. Maecenas augue ullamcorper molestie condimentum ad eget?";

        private readonly IDcrLogger _dcrLogger;
        /// <summary>
        /// Shared by both send handlers and by the receive subscription set up in the constructor.
        /// </summary>
        private readonly IMailboxProtocol _mailboxProtocol;
        private Button btnYesNoForm;
        private Button btnMailbox340;
        private TabControl tabControlMailbox;
        private TabPage tabSend;
        private TabPage tabReceive;
        private TextBox txtInput;
        private GroupBox groupBox1;
        private Label lblInputSize;
        private Button btnSendToTouchscreen;
        private Label lblMailboxIndexReceived;
        private Label lblReceivedPayload;
        private Label lblPayloadSize;
        private Panel panel2;
        private Panel panel1;
        private Button btnGenerateMessage;
        private TextBox txtGenerateMessageSize;
        private Label label1;
        private TextBox txtMailboxNumber;
        private Label label3;
        /// <summary>
        /// Counter shown on the Receive tab; it starts at 1 and is incremented inside the UI-thread
        /// callback, so the first received mailbox shows 1.
        /// </summary>
        private int eventCount = 1;

        public BqrMailboxProtocolTestUserControl()
        {
            // Must run first, so the labels used by the MailboxReceived handler exist before the
            // subscription is made.
            InitializeComponent();

            var timeProvider = new TimeProvider();
            var timeoutHelperFactory = new TimeoutHelperFactory(timeProvider);
            var incomingRheoGuidemailboxHandlerFactory = new IncomingRheoGuideMailboxHandlerFactory();
            _dcrLogger = DcrTestHelper.GetTestLogger();
            _mailboxProtocol = new MailboxProtocol(incomingRheoGuidemailboxHandlerFactory, timeoutHelperFactory, _dcrLogger);
            var remoteMailbox = new IncomingRheoGuideMailboxHandlerFactory();
            _mailboxProtocol.MailboxReceived += (source, args) =>
            {
                // Each label update is marshalled with Invoke onto the control's own thread, since
                // WinForms controls may only be touched from the thread that created them; the
                // three updates run as separate calls.
                lblMailboxIndexReceived.Invoke((Action) (() => lblMailboxIndexReceived.Text = $"Event Count: {eventCount++}, Mailbox Index: {args.MailboxIndex}" ));
                // The payload is shown as UTF-8 text, matching how the send handlers encode it.
                lblReceivedPayload.Invoke((Action) (() => lblReceivedPayload.Text = Encoding.UTF8.GetString(args.Data.ToArray())));
                // Count is the number of bytes received, for example 200 for a 200-character ASCII
                // message.
                lblPayloadSize.Invoke((Action) (() => lblPayloadSize.Text = $"Payload ({args.Data.Count} bytes):"));
            };
        }

        private void btnYesNoForm_Click(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnMailbox340_Click(object sender, EventArgs e)
        {
            try
            {
                // Sends to mailbox 1 whatever the Mailbox Index box says.
                var str = txtInput.Text;
                var bytes = Encoding.UTF8.GetBytes(str);
                var list = ImmutableList<byte>.Create(bytes);
#pragma warning disable 4014
                // The task is not awaited, so the click returns at once; the catch only sees
                // exceptions thrown before SendAsync hands back its task.
                _mailboxProtocol.SendAsync(1, list, 0, CancellationToken.None);
#pragma warning restore 4014
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void textInput_TextChanged(object sender, EventArgs e)
        {
            // Length counts UTF-16 characters, which equals the UTF-8 byte count sent only for
            // ASCII text; a null Text shows 0.
            lblInputSize.Text = $"{txtInput.Text?.Length ?? 0} bytes";
        }

        private void btnGenerateHeader_Click(object sender, EventArgs e)
        {
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        private void btnGenerateMessage_Click(object sender, EventArgs e)
        {
            try
            {
                // Non-numeric text throws FormatException, which is shown in a message box.
                var size = int.Parse(txtGenerateMessageSize.Text);
                // With the default of 200 this copies the first 200 characters; a negative size or
                // one beyond the length of TEST_TEXT throws ArgumentOutOfRangeException, also
                // caught below.
                txtInput.Text = TEST_TEXT.Substring(0, size);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private async void btnSendToTouchscreen_Click(object sender, EventArgs e)
        {
            try
            {
                // The index is passed on as typed; no range check is done here.
                var mailboxNumber = int.Parse(txtMailboxNumber.Text);
                var bytes = Encoding.UTF8.GetBytes(txtInput.Text);
                // Awaited, so failures from the send itself reach the catch and are shown in a
                // message box.
                await _mailboxProtocol.SendAsync(mailboxNumber, ImmutableList<byte>.Create(bytes), 0, CancellationToken.None);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
