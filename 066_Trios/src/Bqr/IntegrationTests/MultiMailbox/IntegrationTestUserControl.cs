/*
 * Drives one mailbox channel of a multi-mailbox protocol from a WinForms test panel. It fills the
 * send box with a leading slice of a fixed text, sends that text's UTF-8 bytes with a timeout the
 * user sets, and shows the response and any incoming data. The constructor registers a
 * data-received callback that decodes each buffer and puts the text on the UI through Invoke. The
 * send button toggles: while _sendTask is null it starts a background send, otherwise it cancels
 * through _cancellationTokenSource. Those two volatile fields are the state shared between the UI
 * thread and the send task, and errors on every path go to DcrTestHelper.ShowError.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace Trios.Bqr.IntegrationTests.MultiMailbox
{
    public partial class IntegrationTestUserControl : UserControl
    {
        /// <summary>
        /// Gives the channel shown in the title, takes the data-received callback and performs each
        /// send; set once in the constructor.
        /// </summary>
        private readonly IMultiMailboxProtocol _multiMailboxProtocol;

        /// <summary>
        /// Non-null while a send is counted as running; the send button reads it to choose between
        /// starting and cancelling. It is written from both the UI thread and the send task.
        /// </summary>
        private volatile Task _sendTask;
        /// <summary>
        /// Source of the current send's token. The cancel branch cancels, disposes and nulls it,
        /// and the send task compares against it to tell whether it is still the current send.
        /// </summary>
        private volatile System.Threading.CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Messages are taken as SOURCE_TEXT.Substring(0, size), so a size larger than this text's
        /// length fails in generateMessageButton_Click.
        /// </summary>
        private const string SOURCE_TEXT = @"Lorem ipsum odor amet, consectetuer adipiscing elit. Quis in habitant dis, lectus malesuada justo facilisis proin. Malesuada molestie maecenas lectus ultricies maximus vestibulum augue. Et montes cursus mus augue taciti turpis tellus vestibulum. Vitae placerat vestibulum posuere aenean ante class. Nisl feugiat fringilla consequat senectus duis senectus. Litora purus mauris netus lacinia fermentum rhoncus. Sit inceptos pulvinar; sapien habitasse nam tortor." + "\n" + @"Adipiscing conubia urna, ut magna convallis interdum enim. Vulputate consequat ad natoque morbi, volutpat mus sapien. Dis elementum purus orci platea laoreet nam himenaeos. Diam sem montes sem leo quam ullamcorper. Mus vestibulum varius senectus, sem habitant nunc nec. Class sem id pulvinar sem per finibus, potenti nostra. Eros ornare libero gravida platea volutpat mollis lacinia. Eu maecenas rutrum nullam metus auctor eget tellus tempus." + "\n" + @"Vestibulum dis tincidunt posuere porta nisl dapibus. Torquent vestibulum fusce porttitor montes ultrices hac convallis ligula. Blandit aliquam eu sapien fringilla consectetur. Maecenas eros condimentum efficitur venenatis; tellus pharetra malesuada. Eros luctus pulvinar vulputate hac dapibus tempor proin tincidunt. Primis sit ante proin suscipit tellus mauris. Habitasse cursus nisl malesuada vivamus; risus ullamcorper." + "\n" + @"Auctor sollicitudin inceptos, cubilia dignissim sit finibus gravida himenaeos. Feugiat habitant fames ligula efficitur feugiat; morbi laoreet. Non eget aliquet praesent libero malesuada mi sagittis vitae. Penatibus curabitur diam etiam orci finibus condimentum inceptos habitasse orci. Posuere auctor nisl convallis mattis pulvinar, mi nunc libero. Volutpat lorem lacus varius nulla, rhoncus rhoncus lorem. Ipsum nunc eget suscipit et eleifend. Adipiscing iaculis magna massa, elementum dignissim a. Nec magnis libero ultricies viverra ligula mattis." + "\n" + @"Vitae sem euismod vitae ante inceptos id. Vel neque felis sagittis facilisi imperdiet mi ridiculus. Pretium sociosqu diam facilisis dapibus augue natoque habitasse vivamus. Nulla rutrum vestibulum turpis urna pharetra massa facilisis potenti. Iaculis sapien vivamus tempus viverra nascetur dictum. Orci nibh justo cursus fermentum integer est. Libero est vivamus nec a diam." + "\n" + @"Tincidunt aliquet diam orci dis luctus. Ex maximus dictum nunc pellentesque nunc. Felis aliquam senectus tempor fringilla ut sagittis tristique finibus. Dictum egestas nascetur dignissim sapien mattis pellentesque suspendisse. Interdum accumsan congue; eu odio lobortis dis. Gravida maximus suscipit quis hendrerit litora dis quis nunc. Dapibus sagittis magna elit taciti; ante montes egestas dictum." + "\n" + @"Nullam gravida dignissim dapibus vehicula ornare eget interdum tortor orci. Facilisi volutpat lectus mollis augue integer mollis semper. Duis dapibus nam sed tortor euismod ligula tristique netus. Porttitor semper odio; habitasse amet lacus eu. Maecenas sociosqu curabitur cursus tempus porttitor orci nisl; pharetra varius. Curabitur ut litora eleifend condimentum sed fermentum integer. Vulputate conubia lorem elementum ac nisi vel venenatis interdum parturient." + "\n" + @"Eu rutrum commodo libero torquent dui orci mattis sit consequat. Molestie facilisis laoreet dapibus at lacinia diam orci fermentum. Porta proin morbi cursus feugiat pharetra. Suspendisse varius odio ullamcorper auctor nibh montes fusce cras. Vestibulum eros enim felis interdum est lacus suspendisse hac. Consectetur odio dui tristique facilisi magna odio dictum. Cursus ante vivamus laoreet habitasse conubia tempus class facilisis. Suspendisse montes tellus ligula phasellus sollicitudin, libero dapibus. Neque sed aliquam cubilia magnis laoreet blandit litora nisi etiam." + "\n" + @"Sem conubia sagittis odio est purus sem diam aenean tortor. Parturient erat consectetur quam tempus hac nibh mauris pulvinar arcu. Per habitasse elit fusce conubia aliquam est. Sagittis lacus penatibus mattis suspendisse; molestie proin. Ad ex ac et litora commodo. Pellentesque risus malesuada molestie curabitur hendrerit euismod porttitor dapibus facilisis. Malesuada curabitur eleifend purus sagittis maecenas convallis. Dictumst curabitur maecenas auctor congue et cubilia himenaeos." + "\n" + @"Ullamcorper magna at mauris dui suspendisse adipiscing vitae id. Curabitur turpis orci, lorem facilisis ullamcorper hendrerit. Cubilia in vivamus viverra etiam eros eleifend purus maecenas. Consequat condimentum aptent netus semper porta ultricies feugiat. Duis orci fames sit lacinia dis nam. Quisque natoque urna venenatis mus; augue nisi consequat ligula auctor. Ullamcorper urna eros congue eget id etiam, porttitor neque. Rhoncus gravida ante posuere aptent duis eget integer at. Dolor velit commodo praesent est nostra nec est mus. Dui nisi aliquam turpis felis lacinia; proin placerat interdum." + "\n" + @"Imperdiet litora convallis fames tempor neque. Nunc imperdiet pharetra tempus in proin sit proin fusce vulputate. Sodales orci nibh mattis interdum augue sed. Torquent non montes mollis lacinia neque facilisis. Neque adipiscing nisl leo mus praesent non a. Non nam molestie facilisis dignissim nec orci." + "\n" + @"Penatibus arcu ultricies suspendisse id iaculis proin dictumst porttitor. Conubia dignissim iaculis dis ut congue eros. Pellentesque justo elementum pharetra mattis eget tincidunt sagittis molestie sed. Molestie integer semper neque sollicitudin facilisi taciti dolor? Ullamcorper pulvinar aliquam eu gravida; nulla hac dis scelerisque. Adapibus a metus habitasse vehicula et. Curae donec lorem vivamus; gravida dictumst interdum. Dolor dignissim fames cursus ridiculus himenaeos." + "\n" + @"Sollicitudin vitae himenaeos porttitor consectetur turpis mauris ac senectus condimentum. Rutrum ultricies montes tempor consequat phasellus; ut blandit mauris. Imperdiet gravida et himenaeos praesent sodales gravida vitae tempus. Dapibus parturient taciti cursus aptent lacinia; turpis porta. Dui sollicitudin ultricies taciti justo augue. Egestas sagittis rutrum netus enim tempor consectetur commodo viverra." + "\n" + @"Dolor cursus ac auctor vehicula habitant convallis. Sem diam faucibus pretium mollis quisque volutpat volutpat. Vulputate efficitur id tincidunt fames suscipit velit ultrices. Semper ornare eros fermentum purus dolor sapien, euismod non. Lacinia sociosqu ante orci ante sed sollicitudin. Eget turpis tortor morbi adipiscing leo class posuere eleifend. Sollicitudin lectus lobortis lobortis fringilla nisl conubia orci faucibus. Varius ultrices laoreet egestas integer id. Justo laoreet est sollicitudin hac erat cursus sollicitudin interdum. Sodales amet mi; diam lacinia etiam ad." + "\n" + @"Etiam sociosqu himenaeos gravida lobortis fames vulputate dui. Libero tempus gravida bibendum, aliquet enim libero. Suspendisse porta vel sollicitudin eros elit ultrices ornare rhoncus. Auctor magnis morbi rhoncus tellus facilisis sit. Sit malesuada lectus a phasellus mi tellus curae. Tortor ex primis, cras hac inceptos dictum laoreet penatibus. Urna dolor dis accumsan natoque augue hac magna congue?";

        /// <summary>
        /// Incremented only inside the Invoke delegate below, so every increment runs on the UI
        /// thread; no shown code resets it.
        /// </summary>
        int receivedMessageCount = 0;

        public IntegrationTestUserControl(IMultiMailboxProtocol multiMailboxProtocol, IDcrLogger dcrLogger)
        {
            InitializeComponent();

            _multiMailboxProtocol = multiMailboxProtocol;

            // Any channel other than Channel1 is labelled 2.
            string channelText = string.Format("Channel {0} Integration Test", _multiMailboxProtocol.Channel == MultiMailboxChannel.Channel1 ? 1 : 2);

            lblTitle.Text = channelText;

            // Each received buffer replaces the text of receivedMessageTextArea rather than being
            // appended, so only the latest message stays visible.
            _multiMailboxProtocol.RegisterDataReceivedHandler(buffer =>
            {
                try
                {
                    // The buffer is copied to an array and decoded as UTF-8; bytes that are not
                    // valid UTF-8 become replacement characters.
                    string message = UTF8Encoding.UTF8.GetString(buffer.ToArray());
                    this.receivedMessageTextArea.Invoke(new MethodInvoker(() => receivedMessageTextArea.Text = message));
                    // Shows the running count and the byte count, e.g. 1234 bytes formats as
                    // "1,234"; with the "#,###" format a zero count prints as an empty string.
                    this.lblMessageReceived.Invoke(new MethodInvoker(() => lblMessageReceived.Text = $"Message {++receivedMessageCount} Received ({buffer.Count:#,###} bytes):"));
                }
                catch (Exception ex)
                {
                    DcrTestHelper.ShowError(this, ex);
                }
            });

            // Sets the size to 100 so the call below fills the send box with the first 100
            // characters of SOURCE_TEXT and a send can be made straight away.
            sendSizeTextField.Text = "100";

            this.generateMessageButton_Click(null, null);
        }

        private void generateMessageButton_Click(object sender, EventArgs e)
        {
            try
            {
                // int.Parse throws on empty or non-numeric text, and Substring throws when size is
                // negative or past the end of SOURCE_TEXT; both land in the catch and leave the
                // send box unchanged. A size of 0 gives an empty message.
                int size = int.Parse(sendSizeTextField.Text);
                sendMessageTextArea.Text = SOURCE_TEXT.Substring(0, size);
            }
            catch (Exception ex)
            {
                DcrTestHelper.ShowError(this, ex);
            }
        }

        private void sendButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_sendTask == null)
                {
                    this.UseWaitCursor = true;

                    sendButton.Text = "Cancel Send";

                    // Pumps pending messages so the new caption and cursor are painted before the
                    // work below.
                    Application.DoEvents();

                    // Regenerates the message from the size field, so hand edits in
                    // sendMessageTextArea are replaced before the bytes are taken. If the size is
                    // invalid, the error is shown and the text already in the box is sent.
                    this.generateMessageButton_Click(this, null);

                    // The send runs on a thread-pool thread, so every control update inside it is
                    // marshalled back with Invoke. A second click while _sendTask is non-null
                    // takes the cancel branch below instead of starting another send.
                    // The token source is created on the UI thread before the task starts, so a
                    // cancel click always finds this send's source.
                    var cancellationTokenSource = new System.Threading.CancellationTokenSource();
                    _cancellationTokenSource = cancellationTokenSource;
                    var cancellationToken = cancellationTokenSource.Token;
                    // The timeout text and the message bytes are captured here on the UI thread,
                    // so the task never reads the text boxes.
                    string timeoutText = txtSendTimeoutMs.Text;
                    var bytesToSend = GetBytes(this.sendMessageTextArea);

                    _sendTask = Task.Run(async () =>
                    {
                        try
                        {
                            // The timeout text was read on the UI thread; int.Parse throws on
                            // empty or non-numeric input, and the exception lands in the catch
                            // below, so nothing is sent.
                            int timeoutMS = int.Parse(timeoutText);

                            // ConfigureAwait(false) means the code after the await runs on a pool
                            // thread, which is why each label update below goes through Invoke.
                            MultiMailboxErrorResponse response = await _multiMailboxProtocol.SendAsync(bytesToSend, timeoutMS, cancellationToken).ConfigureAwait(false);

                            this.responseStatusCode.Invoke(new MethodInvoker(() =>
                            {
                                // The error code and detail are read from response.Error only when
                                // Ok is false.
                                this.responseStatusCode.Text = response.Ok ? "Ok" : response.Error.Code.ToString();
                            }));

                            this.responseStatusMessageTextArea.Invoke(new MethodInvoker(() =>
                            {
                                this.responseStatusMessageTextArea.Text = response.Ok ? "<none>" : response.Error.Detail;
                            }));

                        }
                        catch (Exception ex)
                        {
                            DcrTestHelper.ShowError(this, ex);
                        }
                        finally
                        {
                            // The cancel branch nulls _cancellationTokenSource and _sendTask
                            // itself, and a newer send may already have stored its own source. So
                            // this task clears _sendTask only while its source is still the
                            // current one; otherwise it would wipe the newer send's task.
                            if (_cancellationTokenSource == cancellationTokenSource)
                            {
                                this._sendTask = null;
                            }

                            // Caption and cursor are restored whether the send succeeded, failed
                            // or was cancelled.
                            sendButton.Invoke(new MethodInvoker(() => sendButton.Text = "Send Message"));

                            this.Invoke(new MethodInvoker(() => this.UseWaitCursor = false));

                            Application.DoEvents();

                            this.Invoke(new MethodInvoker(() => this.Invalidate()));
                        }
                    });
                }
                else
                {
                    try
                    {
                        // Signals the token passed to SendAsync; whether the send stops early
                        // depends on SendAsync observing that token.
                        _cancellationTokenSource.Cancel();

                    }
                    catch (Exception ex)
                    {
                        DcrTestHelper.ShowError(this, ex);

                    }
                    finally
                    {
                        // State is reset at once, without waiting for the running task, so the
                        // next click starts a fresh send; the old task's finally then finds a
                        // different source and leaves _sendTask alone.
                        _sendTask = null;

                        // The task's identity check compares references only, so disposing and
                        // nulling the source here does not disturb that check.
                        _cancellationTokenSource?.Dispose();
                        _cancellationTokenSource = null;


                        sendButton.Invoke(new MethodInvoker(() => sendButton.Text = "Send Message"));

                        this.Invoke(new MethodInvoker(() => { this.UseWaitCursor = false; this.Refresh(); }));

                        Application.DoEvents();
                    }
                }
            }
            catch (Exception ex)
            {
                DcrTestHelper.ShowError(this, ex);
            }
        }

        /// <summary>
        /// Reads Text from the given box; called on the UI thread before the send task starts.
        /// </summary>
        public static IImmutableList<byte> GetBytes(TextBox textBox)
        {
            return TextToBytes(textBox.Text);
        }

        public static IImmutableList<byte> TextToBytes(string text)
        {
            // Null, empty or whitespace-only text yields an empty list, so a blank send box sends
            // zero bytes. Other text is UTF-8 encoded, e.g. "é" becomes 2 bytes.
            if(text == null || string.IsNullOrWhiteSpace(text))
            {
                return ImmutableList<byte>.Empty;
            }
            else
            {
                byte[] bytes = UTF8Encoding.UTF8.GetBytes(text);
                // The text is not trimmed, so leading and trailing spaces and newlines are sent as
                // bytes.
                return ImmutableList<byte>.Create(bytes);
            }
        }
    }
}
