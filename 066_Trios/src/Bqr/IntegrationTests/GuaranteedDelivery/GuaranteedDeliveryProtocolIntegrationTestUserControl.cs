/*
 * A WinForms test panel that exercises a guaranteed-delivery protocol built on two channels of one
 * shared mailbox protocol: channel 1 carries outgoing sends and channel 2 carries incoming
 * messages. Pressing Send encodes the text box as UTF-8 and calls SendAsync on a background task,
 * then shows the result, elapsed time and throughput. Pressing it again during a send cancels
 * through the shared CancellationTokenSource. Incoming messages go from the BytesReceived event
 * into a bounded blocking queue. A worker task started by the constructor drains that queue,
 * displays each message and answers it with RespondAsync. Every control update from a background
 * thread is marshalled to the UI thread with Invoke or BeginInvoke.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Collections.Concurrent;
using System.Linq;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery
{
    public partial class GuaranteedDeliveryProtocolIntegrationTestUserControl : UserControl
    {
        #region Constants

        /// <summary>
        /// Bounded capacity of the incoming queue. Once 1024 messages are waiting, Add blocks the
        /// thread that raised BytesReceived until the worker takes one.
        /// </summary>
        private static readonly int MAX_ACKNOWLEDGE_QUEUE_SIZE = 1024;

        #endregion

        /// <summary>
        /// Send state flag: null means idle, and non-null means a send is running and the Send
        /// button acts as Cancel. It is volatile because both the UI thread and the send task's
        /// finally block write it.
        /// </summary>
        private volatile Task _sendTask = null;
        /// <summary>
        /// Created fresh for each send. Its token goes to SendAsync, and the Cancel branch of
        /// SendButton_Click uses it to stop that send.
        /// </summary>
        private volatile CancellationTokenSource _cancellationTokenSource = null;
        /// <summary>
        /// Numbers the "Message N Returned" label. It is only incremented inside an Invoke, so only
        /// the UI thread touches it.
        /// </summary>
        private int outgoingSendCount = 0;
        /// <summary>
        /// Numbers the "Message N Received" label, incremented on the UI thread through Invoke in
        /// the worker.
        /// </summary>
        private int incomingReplycount = 0;
        private readonly IGuaranteedDeliveryProtocol _guaranteedDeliveryProtocol = null;
        /// <summary>
        /// Hand-off between the BytesReceived handler, which produces, and EventProcessingWorker,
        /// which consumes. It decouples the protocol's event thread from the UI round trips and the
        /// blocking reply.
        /// </summary>
        private readonly BlockingCollection<IImmutableList<byte>> _incomingEventQueue = null;
        private readonly IDcrLogger _dcrLogger;

        // Test text
        private const string SOURCE_TEXT = @"Lorem ipsum odor amet, consectetuer adipiscing elit. Quis in habitant dis, lectus malesuada justo facilisis proin. Malesuada molestie maecenas lectus ultricies maximus vestibulum augue. Et montes cursus mus augue taciti turpis tellus vestibulum. Vitae placerat vestibulum posuere aenean ante class. Nisl feugiat fringilla consequat senectus duis senectus. Litora purus mauris netus lacinia fermentum rhoncus. Sit inceptos pulvinar; sapien habitasse nam tortor.
Adipiscing conubia urna, ut magna convallis interdum enim. Vulputate consequat ad natoque morbi, volutpat mus sapien. Dis elementum purus orci platea laoreet nam himenaeos. Diam sem montes sem leo quam ullamcorper. Mus vestibulum varius senectus, sem habitant nunc nec. Class sem id pulvinar sem per finibus, potenti nostra. Eros ornare libero gravida platea volutpat mollis lacinia. Eu maecenas rutrum nullam metus auctor eget tellus tempus.
Vestibulum dis tincidunt posuere porta nisl dapibus. Torquent vestibulum fusce porttitor montes ultrices hac convallis ligula. Blandit aliquam eu sapien fringilla consectetur. Maecenas eros condimentum efficitur venenatis; tellus pharetra malesuada. Eros luctus pulvinar vulputate hac dapibus tempor proin tincidunt. Primis sit ante proin suscipit tellus mauris. Habitasse cursus nisl malesuada vivamus; risus ullamcorper.
Auctor sollicitudin inceptos, cubilia dignissim sit finibus gravida himenaeos. Feugiat habitant fames ligula efficitur feugiat; morbi laoreet. Non eget aliquet praesent libero malesuada mi sagittis vitae. Penatibus curabitur diam etiam orci finibus condimentum inceptos habitasse orci. Posuere auctor nisl convallis mattis pulvinar, mi nunc libero. Volutpat lorem lacus varius nulla, rhoncus rhoncus lorem. Ipsum nunc eget suscipit et eleifend. Adipiscing iaculis magna massa, elementum dignissim a. Nec magnis libero ultricies viverra ligula mattis.
Vitae sem euismod vitae ante inceptos id. Vel neque felis sagittis facilisi imperdiet mi ridiculus. Pretium sociosqu diam facilisis dapibus augue natoque habitasse vivamus. Nulla rutrum vestibulum turpis urna pharetra massa facilisis potenti. Iaculis sapien vivamus tempus viverra nascetur dictum. Orci nibh justo cursus fermentum integer est. Libero est vivamus nec a diam.
Tincidunt aliquet diam orci dis luctus. Ex maximus dictum nunc pellentesque nunc. Felis aliquam senectus tempor fringilla ut sagittis tristique finibus. Dictum egestas nascetur dignissim sapien mattis pellentesque suspendisse. Interdum accumsan congue; eu odio lobortis dis. Gravida maximus suscipit quis hendrerit litora dis quis nunc. Dapibus sagittis magna elit taciti; ante montes egestas dictum.
Nullam gravida dignissim dapibus vehicula ornare eget interdum tortor orci. Facilisi volutpat lectus mollis augue integer mollis semper. Duis dapibus nam sed tortor euismod ligula tristique netus. Porttitor semper odio; habitasse amet lacus eu. Maecenas sociosqu curabitur cursus tempus porttitor orci nisl; pharetra varius. Curabitur ut litora eleifend condimentum sed fermentum integer. Vulputate conubia lorem elementum ac nisi vel venenatis interdum parturient.
Eu rutrum commodo libero torquent dui orci mattis sit consequat. Molestie facilisis laoreet dapibus at lacinia diam orci fermentum. Porta proin morbi cursus feugiat pharetra. Suspendisse varius odio ullamcorper auctor nibh montes fusce cras. Vestibulum eros enim felis interdum est lacus suspendisse hac. Consectetur odio dui tristique facilisi magna odio dictum. Cursus ante vivamus laoreet habitasse conubia tempus class facilisis. Suspendisse montes tellus ligula phasellus sollicitudin, libero dapibus. Neque sed aliquam cubilia magnis laoreet blandit litora nisi etiam.
Sem conubia sagittis odio est purus sem diam aenean tortor. Parturient erat consectetur quam tempus hac nibh mauris pulvinar arcu. Per habitasse elit fusce conubia aliquam est. Sagittis lacus penatibus mattis suspendisse; molestie proin. Ad ex ac et litora commodo. Pellentesque risus malesuada molestie curabitur hendrerit euismod porttitor dapibus facilisis. Malesuada curabitur eleifend purus sagittis maecenas convallis. Dictumst curabitur maecenas auctor congue et cubilia himenaeos.
Ullamcorper magna at mauris dui suspendisse adipiscing vitae id. Curabitur turpis orci, lorem facilisis ullamcorper hendrerit. Cubilia in vivamus viverra etiam eros eleifend purus maecenas. Consequat condimentum aptent netus semper porta ultricies feugiat. Duis orci fames sit lacinia dis nam. Quisque natoque urna venenatis mus; augue nisi consequat ligula auctor. Ullamcorper urna eros congue eget id etiam, porttitor neque. Rhoncus gravida ante posuere aptent duis eget integer at. Dolor velit commodo praesent est nostra nec est mus. Dui nisi aliquam turpis felis lacinia; proin placerat interdum.
Imperdiet litora convallis fames tempor neque. Nunc imperdiet pharetra tempus in proin sit proin fusce vulputate. Sodales orci nibh mattis interdum augue sed. Torquent non montes mollis lacinia neque facilisis. Neque adipiscing nisl leo mus praesent non a. Non nam molestie facilisis dignissim nec orci.
Penatibus arcu ultricies suspendisse id iaculis proin dictumst porttitor. Conubia dignissim iaculis dis ut congue eros. Pellentesque justo elementum pharetra mattis eget tincidunt sagittis molestie sed. Molestie integer semper neque sollicitudin facilisi taciti dolor? Ullamcorper pulvinar aliquam eu gravida; nulla hac dis scelerisque. Adapibus a metus habitasse vehicula et. Curae donec lorem vivamus; gravida dictumst interdum. Dolor dignissim fames cursus ridiculus himenaeos.
Sollicitudin vitae himenaeos porttitor consectetur turpis mauris ac senectus condimentum. Rutrum ultricies montes tempor consequat phasellus; ut blandit mauris. Imperdiet gravida et himenaeos praesent sodales gravida vitae tempus. Dapibus parturient taciti cursus aptent lacinia; turpis porta. Dui sollicitudin ultricies taciti justo augue. Egestas sagittis rutrum netus enim tempor consectetur commodo viverra.
Dolor cursus ac auctor vehicula habitant convallis. Sem diam faucibus pretium mollis quisque volutpat volutpat. Vulputate efficitur id tincidunt fames suscipit velit ultrices. Semper ornare eros fermentum purus dolor sapien, euismod non. Lacinia sociosqu ante orci ante sed sollicitudin. Eget turpis tortor morbi adipiscing leo class posuere eleifend. Sollicitudin lectus lobortis lobortis fringilla nisl conubia orci faucibus. Varius ultrices laoreet egestas integer id. Justo laoreet est sollicitudin hac erat cursus sollicitudin interdum. Sodales amet mi; diam lacinia etiam ad.
Etiam sociosqu himenaeos gravida lobortis fames vulputate dui. Libero tempus gravida bibendum, aliquet enim libero. Suspendisse porta vel sollicitudin eros elit ultrices ornare rhoncus. Auctor magnis morbi rhoncus tellus facilisis sit. Sit malesuada lectus a phasellus mi tellus curae. Tortor ex primis, cras hac inceptos dictum laoreet penatibus. Urna dolor dis accumsan natoque augue hac magna congue?";
        #region Constructor

        /// <summary>
        /// Wires the protocol stack bottom-up. The mailbox protocol is built first, then two
        /// multi-mailbox protocols over it, then one guaranteed-delivery channel for each, then the
        /// protocol that combines the send and receive channels. After that the handlers are
        /// attached and the worker is started.
        /// </summary>
        public GuaranteedDeliveryProtocolIntegrationTestUserControl()
        {
            this.InitializeComponent();

            ITimeProvider timeProvider = new TimeProvider();
            ITimeoutHelperFactory timeoutHelperFactory = new TimeoutHelperFactory(timeProvider);
            _dcrLogger = DcrTestHelper.GetTestLogger();
            
            IncomingRheoGuideMailboxHandlerFactory incomingRheoGuideMailboxHandlerFactory = new IncomingRheoGuideMailboxHandlerFactory();
            // This single mailbox protocol instance is shared by both multi-mailbox protocols
            // below, so sending and receiving run over the same underlying mailbox, split by
            // channel number.
            var mailboxProtocol = new CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Classes.MailboxProtocol(incomingRheoGuideMailboxHandlerFactory, timeoutHelperFactory, _dcrLogger);
            var multiMailboxProtocol0 = MultiMailbox.MultiMailboxProtocolFactory.Create(mailboxProtocol, MultiMailboxChannel.Channel1, _dcrLogger);
            var multiMailboxProtocol1 = MultiMailbox.MultiMailboxProtocolFactory.Create(mailboxProtocol, MultiMailboxChannel.Channel2, _dcrLogger);
            // Built over Channel1 and passed to the protocol as its send channel.
            var sendChannel = MultiMailbox.GuaranteedDeliveryChannelFactory.Create(multiMailboxProtocol0, _dcrLogger);
            // Built over Channel2 and passed to the protocol as its receive channel.
            var receiveChannel = MultiMailbox.GuaranteedDeliveryChannelFactory.Create(multiMailboxProtocol1, _dcrLogger);

            _guaranteedDeliveryProtocol = new CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.GuaranteedDeliveryProtocol(sendChannel, receiveChannel, timeProvider, timeoutHelperFactory, _dcrLogger);
            // May run on whatever thread the protocol raises the event from. It only logs the
            // bytes as hex and queues them, leaving display and reply to the worker. A failure is
            // reported with DcrTestHelper.ShowError rather than propagated back into the protocol.
            _guaranteedDeliveryProtocol.BytesReceived += (source, bytesReceived) =>
            {
                try
                {
                    _dcrLogger.Info(() => $@"Entering, {nameof(bytesReceived)}: {FormatHelper.ToHex(bytesReceived)}");
                    
                    _incomingEventQueue.Add(bytesReceived);
                    
                    _dcrLogger.Info(() => $@"{nameof(bytesReceived)}: has been queued.");
                }
                catch (Exception exc)
                {
                    DcrTestHelper.ShowError(this, exc);
                }
                finally
                {
                    _dcrLogger.Info(() => $@"Exiting");
                }
            };

            // Forces the default size, then calls the Generate handler with null arguments. The
            // send box therefore opens pre-filled with 10000 characters of sample text.
            sendSizeTextField.Text = "10000";
            this.GenerateMessageButton_Click(null, null);
            
            _incomingEventQueue = new BlockingCollection<IImmutableList<byte>>(MAX_ACKNOWLEDGE_QUEUE_SIZE);
            // BeginInvoke posts the label update without making the raising thread wait for the UI
            // thread. The text is the event argument upper-cased, in the same style as the
            // designer's initial "Connected: FALSE".
            _guaranteedDeliveryProtocol.IsConnectedChanged += (sender, args) =>
            {
                string message = $@"Connected: {args.ToString().ToUpper()}";
                lblConnected.BeginInvoke(new MethodInvoker(() =>
                {
                    lblConnected.Text = message;
                }));
            };

            // Runs the receive loop on a thread-pool thread for the life of the control. The loop
            // has no exit condition.
            Task.Run(() => this.EventProcessingWorker(_incomingEventQueue, _dcrLogger));
        }

        /// <summary>
        /// Loops forever taking one queued message at a time. Each message is shown, a reply is
        /// built from the "Response To Send Back" box, and the reply is sent, blocking until it
        /// completes. Any exception for one message is logged by the inner catch and the loop
        /// continues with the next. The outer catch only sees failures outside that inner try.
        /// </summary>
        private void EventProcessingWorker(BlockingCollection<IImmutableList<byte>> incomingEventQueue, IDcrLogger dcrLogger)
        {
            try
            {
                dcrLogger.Info(() => $@"Entering");
                while (true)
                {
                    try
                    {
                        IImmutableList<byte> bytesReceived;
                        dcrLogger.Info(() => $@"Waiting for {nameof(bytesReceived)}");
                        // Blocks until the BytesReceived handler has added an item.
                        bytesReceived = incomingEventQueue.Take();
                        dcrLogger.Info(() => $@"Received {nameof(bytesReceived)}: {FormatHelper.ToHex(bytesReceived)}");

                        string message = Encoding.UTF8.GetString(bytesReceived.ToArray());
                        dcrLogger.Info(() => $@"{nameof(message)}: {message}");
                        // Invoke waits for the UI thread to run the update, so the box always
                        // shows the latest message and the worker stays one step behind the
                        // display.
                        _ = receivedMessageTextArea.Invoke(new MethodInvoker(() =>
                        {
                            receivedMessageTextArea.Text = message;
                        }));
                        _ = lblReceivedMessage.Invoke(new MethodInvoker(() =>
                        {
                            // The "#,###" format adds thousands separators, so 12345 bytes shows
                            // as "12,345". A zero count prints as an empty string under this
                            // format.
                            lblReceivedMessage.Text = $"Message {++incomingReplycount} Received ({bytesReceived.Count:#,###} bytes):";
                        }));

                        var builder = new StringBuilder();
                        if (cbPrefixDateTime.Checked)
                        {
                            // Prefix such as "14:03:07.125: ", using local time with milliseconds.
                            builder.Append($"{DateTime.Now:HH:mm:ss.fff}: ");
                        }
                        // Yields the count, or -1 if the list is null. A 42-byte message with the
                        // default reply text becomes "14:03:07.125: Received 42 bytes, Message:
                        // Right Back At Ya!!!".
                        builder.Append($"Received {bytesReceived?.Count ?? -1} bytes, Message: ");
                        string responseText = "";
                        // The reply text box is read through Invoke, which waits for the UI
                        // thread. responseText is therefore assigned before it is appended on the
                        // next line.
                        txtResponseToSend.Invoke(new MethodInvoker(() =>
                        {
                            responseText = txtResponseToSend.Text;
                        }));
                        builder.Append(responseText);
                        
                        dcrLogger.Info(() => $@"{nameof(responseText)}: {builder.ToString()}, Count: {builder.ToString().Count()}");

                        // The builder always holds at least the "Received ... bytes, Message: "
                        // part. TextToBytes therefore never takes its empty-list branch here.
                        IImmutableList<byte> responseBytes = TextToBytes(builder.ToString());

                        dcrLogger.Info(() => $@"Sending resonse to RheoGuide...");
                        // .Result blocks the worker until the reply finishes or the 120000 timeout
                        // runs out, with no cancellation. Later queued messages wait meanwhile. A
                        // faulted task surfaces as an AggregateException caught by the inner
                        // catch.
                        var response = this._guaranteedDeliveryProtocol.RespondAsync(responseBytes, 120000, CancellationToken.None).Result;
                        dcrLogger.Info(() => $@"{nameof(response)}: {response}");
                    }
                    catch (Exception exc)
                    {
                        dcrLogger.Error(() => $@"{nameof(exc)}: {ExceptionFormatHelper.Format(exc)}");
                    }
                }
            }
            catch (Exception exc)
            {
                dcrLogger.Error(() => $@"{nameof(exc)}: {ExceptionFormatHelper.Format(exc)}");
            }
            finally
            {
                dcrLogger.Error(() => $@"Exiting");
            }
        }

        #endregion

        #region GUI Event Handlers

        /// <summary>
        /// Fills the send box with exactly the requested number of characters. It appends whole
        /// copies of SOURCE_TEXT and then a leading slice for the remainder. With a text of length
        /// L and a request of 2.5L, that is two full copies plus the first 0.5L characters. A zero
        /// or negative size yields an empty box, and a non-numeric size is reported through
        /// ShowError.
        /// </summary>
        private void GenerateMessageButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Clears the box and pumps messages so it repaints empty before a possibly long
                // build.
                sendMessageTextArea.Text = "";
                Application.DoEvents();

                int requestedSize = int.Parse(sendSizeTextField.Text);
                StringBuilder source = new StringBuilder();
                while (requestedSize > 0)
                {
                    // The comparison is strict, so a remainder exactly equal to L goes to the else
                    // branch, appends the whole text via Substring(0, L) and ends the loop.
                    if (requestedSize > SOURCE_TEXT.Length)
                    {
                        source.Append(SOURCE_TEXT);
                        requestedSize -= SOURCE_TEXT.Length;
                    }
                    else
                    {
                        source.Append(SOURCE_TEXT.Substring(0, requestedSize));
                        requestedSize = 0;
                    }
                }

                sendMessageTextArea.Text = source.ToString();
            }
            catch (Exception exc)
            {
                DcrTestHelper.ShowError(this, exc);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Toggles between starting and cancelling, depending on whether _sendTask is set.
        /// </summary>
        private void SendButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_sendTask == null)
                {
                    // Regenerates the text first, so the bytes sent match the current size box.
                    if (cbGenerateMessageOnSend.Checked)
                    {
                        GenerateMessageButton_Click(this, null);
                    }

                    this.UseWaitCursor = true;
                    sendButton.Text = "Cancel Send";
                    Application.DoEvents();

                    _cancellationTokenSource = new CancellationTokenSource();

                    int timeoutMS = int.Parse(txtSendTimeoutMs.Text);

                    // Text is read and encoded here on the UI thread before Task.Run, because the
                    // background task must not read controls directly.
                    IImmutableList<byte> bytesToSend = GetBytes(sendMessageTextArea);
                    _sendTask = Task.Run(async () =>
                    {
                        try
                        {
                            // DateTime ticks are 100-nanosecond units, so dividing the difference
                            // by 1e7 gives seconds. For example, 25,000,000 ticks is 2.5 s.
                            long startTime = DateTime.Now.Ticks;
                            var response = await _guaranteedDeliveryProtocol.SendAsync(bytesToSend, timeoutMS, _cancellationTokenSource.Token).ConfigureAwait(false);

                            double elapsedTimeS = (DateTime.Now.Ticks - startTime) / 1e7;
                            // Counts bytes in both directions. For example, 10000 sent plus 2000
                            // returned over 2.5 s gives 4800 bytes/s. Null returned data counts as
                            // 0, and a zero elapsed time makes the double division produce
                            // infinity.
                            double speed = (bytesToSend.Count + (response.Data?.Count ?? 0)) / elapsedTimeS;

                            responseStatusCode.Invoke(new MethodInvoker(() =>
                            {
                                // Produces text such as "Ok, Elapsed Time: 2.5s, Throughput Rate:
                                // 4,800.0 bytes/s". On failure the error code replaces "Ok".
                                responseStatusCode.Text = ((response.Ok) ? "Ok" : response.Error.Code.ToString()) + ", " +
                                    $"Elapsed Time: {elapsedTimeS:#,##0.0}s, " +
                                    $"Throughput Rate: {speed:#,##0.0} bytes/s";
                            }));
                            responseStatusMessageTextArea.Invoke(new MethodInvoker(() =>
                            {
                                // Decodes the returned data as UTF-8 for display.
                                string message = (response.Ok) ? Encoding.UTF8.GetString(response.Data.ToArray()) : Encoding.UTF8.GetString(response.Data.ToArray());
                                responseStatusMessageTextArea.Text = message;
                            }));
                            lblMessageReturned.Invoke(new MethodInvoker(() =>
                            {
                                lblMessageReturned.Text = $"Message {++outgoingSendCount} Returned:";
                            }));
                        }
                        catch (Exception exception)
                        {
                            DcrTestHelper.ShowError(this, exception);
                        }
                        finally
                        {
                            // Runs whether the send succeeded, failed or was cancelled. It returns
                            // the control to idle so the next click starts a new send.
                            _sendTask = null;
                            _cancellationTokenSource?.Dispose();
                            _cancellationTokenSource = null;

                            // This finally runs on a thread-pool thread, so each UI change goes
                            // through Invoke.
                            sendButton.Invoke(new MethodInvoker(() =>
                            {
                                sendButton.Text = "Send Message";
                            }));
                            this.Invoke(new MethodInvoker(() =>
                            {
                                this.UseWaitCursor = false;
                            }));
                            Application.DoEvents();
                            this.Invoke(new MethodInvoker(() =>
                            {
                                this.Invalidate();
                            }));
                        }
                    });
                }
                else
                {
                    // Cancel branch, reached when a send is still running.
                    try
                    {
                        // Signals the token given to SendAsync. The code below resets the button
                        // and cursor immediately rather than waiting for the task to end. The
                        // task's own finally block runs again when SendAsync returns.
                        _cancellationTokenSource.Cancel();
                    }
                    catch (Exception exception)
                    {
                        DcrTestHelper.ShowError(this, exception);
                    }
                    finally
                    {
                        _sendTask = null;
                        _cancellationTokenSource?.Dispose();
                        _cancellationTokenSource = null;

                        sendButton.Invoke(new MethodInvoker(() =>
                        {
                            sendButton.Text = "Send Message";
                        }));
                        this.Invoke(new MethodInvoker(() =>
                        {
                            this.UseWaitCursor = false;
                            this.Refresh();
                        }));
                        Application.DoEvents();
                    }
                }
            }
            catch (Exception exc)
            {
                DcrTestHelper.ShowError(this, exc);
            }
        }

        #endregion

        #region Utility Methods
        /// <summary>
        /// Reads the control's Text, so call it on the UI thread.
        /// </summary>
        public static IImmutableList<byte> GetBytes(TextBox textBox)
        {
            return TextToBytes(textBox.Text);
        }

        /// <summary>
        /// Null, empty or whitespace-only text gives an empty list. Other text becomes its UTF-8
        /// bytes, so "Hi" gives 2 bytes and "é" also gives 2.
        /// </summary>
        public static IImmutableList<byte> TextToBytes(string text)
        {
            if ((text == null) || string.IsNullOrWhiteSpace(text))
            {
                return ImmutableList<byte>.Empty;
            }
            else
            {
                var temp = Encoding.UTF8.GetBytes(text);
                return ImmutableList<byte>.Create(temp);
            }
        }

        #endregion

    }
}
