/*
 * A Windows Forms test panel that runs a multi-mailbox protocol over an in-memory loopback instead
 * of a real link. Two mock mailbox protocols are made each other's remote, and each is wrapped in
 * its own MultiMailboxProtocol on Channel1, one for the TRIOS side and one for the instrument
 * side. Text typed or generated on one side is UTF-8 encoded and sent with SendAsync on a
 * background task. The result code and detail appear in the sending side's response box, while the
 * receive handler registered on each protocol shows the decoded bytes in its own side's receive
 * area. Both send buttons share one task slot and one cancellation source, so only one send runs
 * at a time, and a click on either button while a send is running cancels it.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace Trios.Bqr.IntegrationTests.MultiMailbox
{
    /// <summary>
    /// The left split pane holds the TRIOS controls and the right pane the instrument controls.
    /// Results of a send are written into the controls named after the other side, which sit in the
    /// sender's own panel.
    /// </summary>
    public class BqrMultiMailboxProtocolLoopbackTestUserControl : UserControl
    {
        /// <summary>
        /// Mock transport for the TRIOS side. It is paired with _instrumentMailboxProtocol in the
        /// constructor and is the lower layer of _triosMultiMailboxProtocol.
        /// </summary>
        private readonly MockMailboxProtocol _triosMailboxProtocol;
        /// <summary>
        /// Mock transport for the instrument side, paired with _triosMailboxProtocol and wrapped by
        /// _touchMultiMailboxProtocol.
        /// </summary>
        private readonly MockMailboxProtocol _instrumentMailboxProtocol;
        /// <summary>
        /// Protocol that the TRIOS send button sends through. Its data handler fills the TRIOS
        /// receive area.
        /// </summary>
        private readonly IMultiMailboxProtocol _triosMultiMailboxProtocol;
        /// <summary>
        /// Protocol that the instrument send button sends through. Its data handler fills the
        /// instrument receive area.
        /// </summary>
        private readonly IMultiMailboxProtocol _touchMultiMailboxProtocol;

        /// <summary>
        /// The send currently in progress, or null when idle. Both click handlers test it to choose
        /// between starting and cancelling. It is volatile because the background task clears it
        /// while the UI thread reads it.
        /// </summary>
        private volatile Task _sendTask = null;
        /// <summary>
        /// Cancellation source for the running send. The task compares it by reference against its
        /// own captured copy before clearing, so that a newer send's source is never disposed.
        /// </summary>
        private volatile CancellationTokenSource _cancellationTokenSource = null;

        /// <summary>
        /// Fixed sample text that the Generate buttons cut a prefix from. It is plain ASCII, so a
        /// prefix of n characters encodes to n UTF-8 bytes.
        /// </summary>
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

        public BqrMultiMailboxProtocolLoopbackTestUserControl()
        {
            // The designer controls must exist before the handlers and the Generate calls below
            // touch them.
            InitializeComponent();

            // Each side gets its own mock, so the two protocol stacks share no transport object.
            _triosMailboxProtocol = new MockMailboxProtocol();
            _instrumentMailboxProtocol = new MockMailboxProtocol();

            // The pairing is made before either MultiMailboxProtocol is built on top, so the
            // loopback is in place before any send can happen.
            _triosMailboxProtocol.SetRemote(_instrumentMailboxProtocol);
            _instrumentMailboxProtocol.SetRemote(_triosMailboxProtocol);

            {
                // This block builds a complete, independent set of checksum, validator, header
                // factory and timeout helpers for the TRIOS side. The braces scope the local names
                // so the instrument block can reuse them.
                IDcrLogger logger = DcrTestHelper.GetTestLogger();
                // The checksum calculator is shared by the validator and the header factory, so
                // outgoing headers and incoming checks use the same CRC-32 routine.
                IChecksum checksum = new ChecksumCrc32();
                IMultiMailboxChecksumCalculator calc = new MultiMailboxChecksumCalculator(checksum);
                ITimeProvider timeProvider = new TimeProvider();
                IMultiMailboxValidator validator = new MultiMailboxValidator(calc, logger);
                IMultiMailboxHeaderFactory factory = new MultiMailboxHeaderFactory(calc, logger);
                ITimeoutHelperFactory timeoutHelperFactory = new TimeoutHelperFactory(timeProvider);
                // Both protocols use Channel1, so the two ends of the loopback address the same
                // channel.
                _triosMultiMailboxProtocol = new MultiMailboxProtocol(_triosMailboxProtocol, validator, factory,
                MultiMailboxChannel.Channel1, timeoutHelperFactory, logger);
                // The handler turns the received bytes back into text with UTF-8, the same
                // encoding TextToBytes uses for sending.
                _triosMultiMailboxProtocol.RegisterDataReceivedHandler((buffer) =>
                {
                    try
                    {
                        string message = Encoding.UTF8.GetString(buffer.ToArray());
                        // Invoke runs the update on the control's own thread, so the handler may
                        // be called from a non-UI thread.
                        triosReceivedMessageTextArea.Invoke(new MethodInvoker(() => { triosReceivedMessageTextArea.Text = message; }));
                        // The "#,###" format groups thousands, so a 4,946-byte buffer shows as
                        // "4,946 bytes". For a count of zero, the custom format yields an empty
                        // number.
                        lblTriosReceivedMessage.Invoke(new MethodInvoker(() => { lblTriosReceivedMessage.Text = $"Message Received ({buffer?.Count ?? 0:#,###} bytes):"; }));
                    }
                    catch (Exception ex)
                    {
                        // Errors in the handler are shown, not rethrown into the protocol that
                        // called it.
                        DcrTestHelper.ShowError(this, ex);
                    }
                });

            }

            // The size is set before the Generate call because that handler parses this field.
            touchSendSizeTextField.Text = "100";
            // The click handler is called directly with null arguments, and it reads neither of
            // them. This fills the instrument send box with the first 100 characters before the
            // control is first shown.
            touchGenerateMessageButton_Click(null, null);
            
            {
                // This block repeats the TRIOS setup with fresh instances for the instrument side.
                // It wraps _instrumentMailboxProtocol instead.
                IDcrLogger logger = DcrTestHelper.GetTestLogger();
                IChecksum checksum = new ChecksumCrc32();
                IMultiMailboxChecksumCalculator calc = new MultiMailboxChecksumCalculator(checksum);
                ITimeProvider timeProvider = new TimeProvider();
                IMultiMailboxValidator validator = new MultiMailboxValidator(calc, logger);
                IMultiMailboxHeaderFactory factory = new MultiMailboxHeaderFactory(calc, logger);
                ITimeoutHelperFactory timeoutHelperFactory = new TimeoutHelperFactory(timeProvider);
                _touchMultiMailboxProtocol = new MultiMailboxProtocol(_instrumentMailboxProtocol, validator, factory,
                MultiMailboxChannel.Channel1, timeoutHelperFactory, logger);
                // The instrument side's receive handler writes into the instrument receive area
                // and label on the right pane.
                _touchMultiMailboxProtocol.RegisterDataReceivedHandler((buffer) =>
                {
                    try
                    {
                        string message = Encoding.UTF8.GetString(buffer.ToArray());
                        touchReceivedMessageTextArea.Invoke(new MethodInvoker(() => { touchReceivedMessageTextArea.Text = message; }));
                        lblTouchReceivedMessage.Invoke(new MethodInvoker(() => { lblTouchReceivedMessage.Text = $"Message Received ({buffer?.Count ?? 0:#,###} bytes):"; }));
                    }
                    catch (Exception ex)
                    {
                        DcrTestHelper.ShowError(this, ex);
                    }
                });
            }

            // Same order as the instrument side: set the size, then generate the TRIOS send text
            // from it.
            triosSendSizeTextField.Text = "100";
            triosGenerateMessageButton_Click(null, null);
        }

        /// <summary>
        /// Fills the TRIOS send box with a prefix of SOURCE_TEXT of the length typed in the size
        /// field.
        /// </summary>
        private void triosGenerateMessageButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Text that is not a number throws FormatException, and the catch below shows it
                // instead of letting it escape the click.
                int generateSize = int.Parse(triosSendSizeTextField.Text);
                // For example, a size of 100 takes characters 0 to 99. A size of 0 gives an empty
                // message. A negative size, or one past the sample's end, throws
                // ArgumentOutOfRangeException and leaves the send box unchanged.
                triosSendMessageTextArea.Text = SOURCE_TEXT.Substring(0, generateSize);
            }
            catch (Exception ex)
            {
                DcrTestHelper.ShowError(this, ex);
            }
        }

        /// <summary>
        /// Instrument-side counterpart of triosGenerateMessageButton_Click. It reads
        /// touchSendSizeTextField and writes touchSendMessageTextArea.
        /// </summary>
        private void touchGenerateMessageButton_Click(object sender, EventArgs e)
        {
            try
            {
                int generateSize = int.Parse(touchSendSizeTextField.Text);
                touchSendMessageTextArea.Text = SOURCE_TEXT.Substring(0, generateSize);
            }
            catch (Exception ex)
            {
                DcrTestHelper.ShowError(this, ex);
            }
        }

        /// <summary>
        /// Toggles between starting a TRIOS send and cancelling the running send. The choice
        /// depends only on whether the shared _sendTask slot is filled, not on which button started
        /// the send.
        /// </summary>
        private void triosSendButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A null slot means no send is running, so this click starts one. Otherwise the
                // click acts as Cancel for whatever send is running.
                if(_sendTask == null)
                {
                    // The wait cursor and the "Cancel Send" caption are set first, and DoEvents
                    // lets the caption repaint before the task is queued.
                    UseWaitCursor = true;
                    triosSendButton.Text = "Cancel Send";
                    Application.DoEvents();

                    // A new source is made for each send, and _sendTask is set in the same click,
                    // so both fields describe one send at a time.
                    _cancellationTokenSource = new CancellationTokenSource();
                    // The local copy lets the task's finally block recognise its own source after
                    // the field has been cleared or replaced by the cancel path.
                    CancellationTokenSource cts = _cancellationTokenSource;
                    CancellationToken cancellationToken = cts.Token;

                    // The send runs on a thread-pool task so the UI thread stays responsive.
                    // Because of that, every control update inside goes through Invoke.
                    _sendTask = Task.Run(async () =>
                    {
                        try
                        {
                            // The timeout is parsed inside the task, so a bad value is reported by
                            // the catch below and the finally still restores the button.
                            int timeoutMs = int.Parse(txtTriosSendTimeout.Text);
                            // An empty or whitespace-only message becomes an empty byte list
                            // rather than null.
                            IImmutableList<byte> bytesToSend = GetBytes(triosSendMessageTextArea);
                            // ConfigureAwait(false) lets the continuation resume on any thread.
                            // This is why the result is written through Invoke afterwards.
                            MultiMailboxErrorResponse response = await _triosMultiMailboxProtocol.SendAsync(bytesToSend, timeoutMs, cancellationToken).ConfigureAwait(false);
                            // Error is read only when Ok is false. A successful send shows "Ok",
                            // otherwise the error code is shown.
                            touchResponseStatusCode.Invoke(new MethodInvoker(() => { touchResponseStatusCode.Text = response.Ok ? "Ok" : response.Error.Code.ToString(); }));
                            touchResponseStatusMessageTextArea.Invoke(new MethodInvoker(() => { touchResponseStatusMessageTextArea.Text = response.Ok ? "<none>" : response.Error.Detail; }));
                        }
                        catch (Exception ex)
                        {
                            // Cancellation and timeout exceptions from SendAsync also end up here
                            // and are shown as errors.
                            DcrTestHelper.ShowError(this, ex);
                        }
                        finally
                        {
                            // State is cleared before the button caption is restored, so a click
                            // after the reset starts a new send rather than trying to cancel.
                            // The fields are only cleared while they still belong to this send,
                            // because the cancel path may already have disposed and cleared the
                            // source and a newer send may now own them.
                            if (_cancellationTokenSource == cts)
                            {
                                _sendTask = null;
                                _cancellationTokenSource = null;
                                cts.Dispose();
                            }

                            // The caption and cursor are restored whether the send succeeded,
                            // failed or was cancelled.
                            triosSendButton.Invoke(new MethodInvoker(() => { triosSendButton.Text = "Send Message"; }));
                            Invoke(new MethodInvoker(() => { UseWaitCursor = false; } ));
                            Application.DoEvents();
                            // Invalidate queues a repaint so the cleared wait cursor and caption
                            // are drawn.
                            Invoke(new MethodInvoker(() => {
                                Invalidate();
                            }));
                        }
                    });
                }
                else
                {
                    // Cancel is wrapped separately so that a failure still runs the reset in the
                    // finally block below.
                    try
                    {
                        // Only requests cancellation. The running task still reaches its own
                        // finally block later, but leaves the fields alone once they no longer
                        // hold its source.
                        _cancellationTokenSource.Cancel();
                    }
                    catch (Exception ex)
                    {
                        DcrTestHelper.ShowError(this, ex);
                    }
                    finally
                    {
                        // The slot is cleared at once, so the next click on either button starts a
                        // new send without waiting for the cancelled task to finish.
                        _sendTask = null;
                        // The null-conditional call covers the case where the running task's
                        // finally has already cleared the field.
                        _cancellationTokenSource?.Dispose();
                        _cancellationTokenSource = null;

                        // Only the TRIOS button's caption is reset here, even when the cancelled
                        // send was started from the instrument side.
                        triosSendButton.Invoke(new MethodInvoker(() => { triosSendButton.Text = "Send Message"; }));
                        Invoke(new MethodInvoker(() =>
                        {
                            UseWaitCursor = false;
                            // Refresh repaints immediately, unlike the queued Invalidate used by
                            // the task's finally block.
                            Refresh();
                        } ));
                        Application.DoEvents();
                    }
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers failures in the start path itself, such as errors raised
                // before the task is queued.
                DcrTestHelper.ShowError(this, ex);
            }
        }

        /// <summary>
        /// Convenience wrapper that encodes the current text of a send box with TextToBytes.
        /// </summary>
        public static IImmutableList<byte> GetBytes(TextBox textBox)
        {
            return TextToBytes(textBox.Text);
        }

        /// <summary>
        /// Converts text to an immutable list of its UTF-8 bytes. For example, "é" becomes two
        /// bytes and "Hi" becomes two bytes.
        /// </summary>
        public static IImmutableList<byte> TextToBytes(string text)
        {
            // Null, empty or whitespace-only text all return the shared empty list, so a message
            // of only spaces sends zero bytes.
            if (text == null || String.IsNullOrWhiteSpace(text))
                return ImmutableList<byte>.Empty;
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            return ImmutableList<byte>.Create(bytes);
        }

        /// <summary>
        /// Mirror of triosSendButton_Click for the instrument side. It sends through
        /// _touchMultiMailboxProtocol, reads the instrument send box and timeout, and writes its
        /// result into the trios response controls on the right pane. It shares the same _sendTask
        /// and _cancellationTokenSource.
        /// </summary>
        private void touchSendButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_sendTask == null)
                {
                    UseWaitCursor = true;
                    touchSendButton.Text = "Cancel Send";
                    Application.DoEvents();

                    _cancellationTokenSource = new CancellationTokenSource();
                    CancellationTokenSource cts = _cancellationTokenSource;
                    CancellationToken cancellationToken = cts.Token;

                    _sendTask = Task.Run(async () =>
                    {
                        try
                        {
                            // The timeout is read from the instrument timeout box, which defaults
                            // to 10000 ms in the designer.
                            int timeoutMs = int.Parse(txtTouchSendTimeout.Text);
                            IImmutableList<byte> bytesToSend = GetBytes(touchSendMessageTextArea);
                            MultiMailboxErrorResponse response = await _touchMultiMailboxProtocol.SendAsync(bytesToSend, timeoutMs, cancellationToken).ConfigureAwait(false);
                            // The result goes into the trios-named response controls, which sit in
                            // the instrument panel's response group.
                            triosResponseStatusCode.Invoke(new MethodInvoker(() => { triosResponseStatusCode.Text = response.Ok ? "Ok" : response.Error.Code.ToString(); }));
                            triosResponseStatusMessageTextArea.Invoke(new MethodInvoker(() => { triosResponseStatusMessageTextArea.Text = response.Ok ? "<none>" : response.Error.Detail; }));
                        }
                        catch (Exception ex)
                        {
                            DcrTestHelper.ShowError(this, ex);
                        }
                        finally
                        {
                            // Clearing the shared slot here makes both send buttons available
                            // again, not only this one, while they still belong to this send.
                            if (_cancellationTokenSource == cts)
                            {
                                _sendTask = null;
                                _cancellationTokenSource = null;
                                cts.Dispose();
                            }

                            touchSendButton.Invoke(new MethodInvoker(() => { touchSendButton.Text = "Send Message"; }));
                            Invoke(new MethodInvoker(() => { UseWaitCursor = false; }));
                            Application.DoEvents();
                            Invoke(new MethodInvoker(() =>
                            {
                                Invalidate();
                            }));
                        }
                    });
                }
                else
                {
                    try
                    {
                        // This cancels whichever send currently owns the shared source, including
                        // one started from the TRIOS button.
                        _cancellationTokenSource.Cancel();
                    }
                    catch (Exception ex)
                    {
                        DcrTestHelper.ShowError(this, ex);
                    }
                    finally
                    {
                        // The reset is immediate. The cancelled task's finally block later leaves
                        // the fields alone once they no longer hold its source.
                        _sendTask = null;
                        _cancellationTokenSource?.Dispose();
                        _cancellationTokenSource = null;

                        // Only the instrument button's caption is reset here, even if the
                        // cancelled send was started from the TRIOS button.
                        touchSendButton.Invoke(new MethodInvoker(() => { touchSendButton.Text = "Send Message"; }));
                        Invoke(new MethodInvoker(() =>
                        {
                            UseWaitCursor = false;
                            Refresh();
                        }));
                        Application.DoEvents();
                    }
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
            // Only the designer's component container is disposed here. Any cancellation source
            // still held in the field is not touched by this method.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.leftRightSplitPane = new System.Windows.Forms.SplitContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.touchResponseStatusMessageTextArea = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.touchResponseStatusCode = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.touchResponseMessageTypeLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.triosSendButton = new System.Windows.Forms.Button();
            this.triosSendMessageTextArea = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.triosGenerateMessageButton = new System.Windows.Forms.Button();
            this.triosSendSizeTextField = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.triosReceivedMessageTextArea = new System.Windows.Forms.TextBox();
            this.lblTriosReceivedMessage = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.touchReceivedMessageTextArea = new System.Windows.Forms.TextBox();
            this.lblTouchReceivedMessage = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.touchSendButton = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.triosResponseStatusMessageTextArea = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.triosResponseStatusCode = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.triosResponseMessageTypeLabel = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.touchSendMessageTextArea = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.touchGenerateMessageButton = new System.Windows.Forms.Button();
            this.touchSendSizeTextField = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txtTouchSendTimeout = new System.Windows.Forms.TextBox();
            this.txtTriosSendTimeout = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.leftRightSplitPane)).BeginInit();
            this.leftRightSplitPane.Panel1.SuspendLayout();
            this.leftRightSplitPane.Panel2.SuspendLayout();
            this.leftRightSplitPane.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // leftRightSplitPane
            // 
            this.leftRightSplitPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftRightSplitPane.Location = new System.Drawing.Point(0, 0);
            this.leftRightSplitPane.Name = "leftRightSplitPane";
            // 
            // leftRightSplitPane.Panel1
            // 
            this.leftRightSplitPane.Panel1.Controls.Add(this.splitContainer1);
            this.leftRightSplitPane.Panel1.Controls.Add(this.label1);
            // 
            // leftRightSplitPane.Panel2
            // 
            this.leftRightSplitPane.Panel2.Controls.Add(this.splitContainer2);
            this.leftRightSplitPane.Panel2.Controls.Add(this.label2);
            this.leftRightSplitPane.Size = new System.Drawing.Size(1219, 918);
            this.leftRightSplitPane.SplitterDistance = 377;
            this.leftRightSplitPane.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 31);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.txtTriosSendTimeout);
            this.splitContainer1.Panel1.Controls.Add(this.label14);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.triosSendButton);
            this.splitContainer1.Panel1.Controls.Add(this.triosSendMessageTextArea);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1.Controls.Add(this.label3);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.triosReceivedMessageTextArea);
            this.splitContainer1.Panel2.Controls.Add(this.lblTriosReceivedMessage);
            this.splitContainer1.Panel2.Controls.Add(this.label12);
            this.splitContainer1.Size = new System.Drawing.Size(377, 887);
            this.splitContainer1.SplitterDistance = 419;
            this.splitContainer1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.touchResponseStatusMessageTextArea);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.touchResponseStatusCode);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.touchResponseMessageTypeLabel);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Location = new System.Drawing.Point(4, 236);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(370, 180);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Instrument Response";
            // 
            // touchResponseStatusMessageTextArea
            // 
            this.touchResponseStatusMessageTextArea.Location = new System.Drawing.Point(7, 90);
            this.touchResponseStatusMessageTextArea.Multiline = true;
            this.touchResponseStatusMessageTextArea.Name = "touchResponseStatusMessageTextArea";
            this.touchResponseStatusMessageTextArea.ReadOnly = true;
            this.touchResponseStatusMessageTextArea.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.touchResponseStatusMessageTextArea.Size = new System.Drawing.Size(363, 90);
            this.touchResponseStatusMessageTextArea.TabIndex = 5;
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
            // touchResponseStatusCode
            // 
            this.touchResponseStatusCode.AutoSize = true;
            this.touchResponseStatusCode.Location = new System.Drawing.Point(96, 45);
            this.touchResponseStatusCode.Name = "touchResponseStatusCode";
            this.touchResponseStatusCode.Size = new System.Drawing.Size(51, 13);
            this.touchResponseStatusCode.TabIndex = 3;
            this.touchResponseStatusCode.Text = "<not set>";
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
            // touchResponseMessageTypeLabel
            // 
            this.touchResponseMessageTypeLabel.AutoSize = true;
            this.touchResponseMessageTypeLabel.Location = new System.Drawing.Point(93, 20);
            this.touchResponseMessageTypeLabel.Name = "touchResponseMessageTypeLabel";
            this.touchResponseMessageTypeLabel.Size = new System.Drawing.Size(51, 13);
            this.touchResponseMessageTypeLabel.TabIndex = 1;
            this.touchResponseMessageTypeLabel.Text = "<not set>";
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
            // triosSendButton
            // 
            this.triosSendButton.Location = new System.Drawing.Point(4, 206);
            this.triosSendButton.Name = "triosSendButton";
            this.triosSendButton.Size = new System.Drawing.Size(130, 23);
            this.triosSendButton.TabIndex = 3;
            this.triosSendButton.Text = "Send Message";
            this.triosSendButton.UseVisualStyleBackColor = true;
            this.triosSendButton.Click += new System.EventHandler(this.triosSendButton_Click);
            // 
            // triosSendMessageTextArea
            // 
            this.triosSendMessageTextArea.Location = new System.Drawing.Point(4, 58);
            this.triosSendMessageTextArea.Multiline = true;
            this.triosSendMessageTextArea.Name = "triosSendMessageTextArea";
            this.triosSendMessageTextArea.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.triosSendMessageTextArea.Size = new System.Drawing.Size(370, 124);
            this.triosSendMessageTextArea.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.triosGenerateMessageButton);
            this.panel1.Controls.Add(this.triosSendSizeTextField);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 22);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(377, 29);
            this.panel1.TabIndex = 1;
            // 
            // triosGenerateMessageButton
            // 
            this.triosGenerateMessageButton.Location = new System.Drawing.Point(212, 2);
            this.triosGenerateMessageButton.Name = "triosGenerateMessageButton";
            this.triosGenerateMessageButton.Size = new System.Drawing.Size(75, 23);
            this.triosGenerateMessageButton.TabIndex = 2;
            this.triosGenerateMessageButton.Text = "Generate";
            this.triosGenerateMessageButton.UseVisualStyleBackColor = true;
            this.triosGenerateMessageButton.Click += new System.EventHandler(this.triosGenerateMessageButton_Click);
            // 
            // triosSendSizeTextField
            // 
            this.triosSendSizeTextField.Location = new System.Drawing.Point(129, 5);
            this.triosSendSizeTextField.Name = "triosSendSizeTextField";
            this.triosSendSizeTextField.Size = new System.Drawing.Size(54, 20);
            this.triosSendSizeTextField.TabIndex = 1;
            this.triosSendSizeTextField.Text = "100";
            this.triosSendSizeTextField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(121, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Message Size (1 - 4946)";
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Font = new System.Drawing.Font("Verdana", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(377, 22);
            this.label3.TabIndex = 0;
            this.label3.Text = "Send";
            // 
            // triosReceivedMessageTextArea
            // 
            this.triosReceivedMessageTextArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.triosReceivedMessageTextArea.Location = new System.Drawing.Point(0, 51);
            this.triosReceivedMessageTextArea.Multiline = true;
            this.triosReceivedMessageTextArea.Name = "triosReceivedMessageTextArea";
            this.triosReceivedMessageTextArea.ReadOnly = true;
            this.triosReceivedMessageTextArea.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.triosReceivedMessageTextArea.Size = new System.Drawing.Size(377, 413);
            this.triosReceivedMessageTextArea.TabIndex = 15;
            // 
            // lblTriosReceivedMessage
            // 
            this.lblTriosReceivedMessage.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTriosReceivedMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTriosReceivedMessage.Location = new System.Drawing.Point(0, 28);
            this.lblTriosReceivedMessage.Name = "lblTriosReceivedMessage";
            this.lblTriosReceivedMessage.Size = new System.Drawing.Size(377, 23);
            this.lblTriosReceivedMessage.TabIndex = 14;
            this.lblTriosReceivedMessage.Text = "Message Received:";
            this.lblTriosReceivedMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Top;
            this.label12.Font = new System.Drawing.Font("Verdana", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(0, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(377, 28);
            this.label12.TabIndex = 12;
            this.label12.Text = "Receive";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Verdana", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(4);
            this.label1.Size = new System.Drawing.Size(377, 31);
            this.label1.TabIndex = 0;
            this.label1.Text = "TRIOS Side";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 31);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.touchReceivedMessageTextArea);
            this.splitContainer2.Panel1.Controls.Add(this.lblTouchReceivedMessage);
            this.splitContainer2.Panel1.Controls.Add(this.label10);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.txtTouchSendTimeout);
            this.splitContainer2.Panel2.Controls.Add(this.label15);
            this.splitContainer2.Panel2.Controls.Add(this.touchSendButton);
            this.splitContainer2.Panel2.Controls.Add(this.groupBox4);
            this.splitContainer2.Panel2.Controls.Add(this.touchSendMessageTextArea);
            this.splitContainer2.Panel2.Controls.Add(this.panel2);
            this.splitContainer2.Panel2.Controls.Add(this.label8);
            this.splitContainer2.Size = new System.Drawing.Size(838, 887);
            this.splitContainer2.SplitterDistance = 424;
            this.splitContainer2.TabIndex = 0;
            // 
            // touchReceivedMessageTextArea
            // 
            this.touchReceivedMessageTextArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.touchReceivedMessageTextArea.Location = new System.Drawing.Point(0, 51);
            this.touchReceivedMessageTextArea.Multiline = true;
            this.touchReceivedMessageTextArea.Name = "touchReceivedMessageTextArea";
            this.touchReceivedMessageTextArea.ReadOnly = true;
            this.touchReceivedMessageTextArea.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.touchReceivedMessageTextArea.Size = new System.Drawing.Size(838, 373);
            this.touchReceivedMessageTextArea.TabIndex = 13;
            // 
            // lblTouchReceivedMessage
            // 
            this.lblTouchReceivedMessage.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTouchReceivedMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTouchReceivedMessage.Location = new System.Drawing.Point(0, 28);
            this.lblTouchReceivedMessage.Name = "lblTouchReceivedMessage";
            this.lblTouchReceivedMessage.Size = new System.Drawing.Size(838, 23);
            this.lblTouchReceivedMessage.TabIndex = 12;
            this.lblTouchReceivedMessage.Text = "Message Received:";
            this.lblTouchReceivedMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.Dock = System.Windows.Forms.DockStyle.Top;
            this.label10.Font = new System.Drawing.Font("Verdana", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(0, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(838, 28);
            this.label10.TabIndex = 11;
            this.label10.Text = "Receive";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // touchSendButton
            // 
            this.touchSendButton.Location = new System.Drawing.Point(3, 217);
            this.touchSendButton.Name = "touchSendButton";
            this.touchSendButton.Size = new System.Drawing.Size(118, 23);
            this.touchSendButton.TabIndex = 7;
            this.touchSendButton.Text = "Send Message";
            this.touchSendButton.UseVisualStyleBackColor = true;
            this.touchSendButton.Click += new System.EventHandler(this.touchSendButton_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.triosResponseStatusMessageTextArea);
            this.groupBox4.Controls.Add(this.label18);
            this.groupBox4.Controls.Add(this.triosResponseStatusCode);
            this.groupBox4.Controls.Add(this.label20);
            this.groupBox4.Controls.Add(this.triosResponseMessageTypeLabel);
            this.groupBox4.Controls.Add(this.label22);
            this.groupBox4.Location = new System.Drawing.Point(3, 246);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(832, 210);
            this.groupBox4.TabIndex = 6;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Instrument Response";
            // 
            // triosResponseStatusMessageTextArea
            // 
            this.triosResponseStatusMessageTextArea.Location = new System.Drawing.Point(7, 90);
            this.triosResponseStatusMessageTextArea.Multiline = true;
            this.triosResponseStatusMessageTextArea.Name = "triosResponseStatusMessageTextArea";
            this.triosResponseStatusMessageTextArea.ReadOnly = true;
            this.triosResponseStatusMessageTextArea.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.triosResponseStatusMessageTextArea.Size = new System.Drawing.Size(819, 114);
            this.triosResponseStatusMessageTextArea.TabIndex = 5;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(10, 73);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(86, 13);
            this.label18.TabIndex = 4;
            this.label18.Text = "Status Message:";
            // 
            // triosResponseStatusCode
            // 
            this.triosResponseStatusCode.AutoSize = true;
            this.triosResponseStatusCode.Location = new System.Drawing.Point(96, 45);
            this.triosResponseStatusCode.Name = "triosResponseStatusCode";
            this.triosResponseStatusCode.Size = new System.Drawing.Size(51, 13);
            this.triosResponseStatusCode.TabIndex = 3;
            this.triosResponseStatusCode.Text = "<not set>";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(7, 46);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(68, 13);
            this.label20.TabIndex = 2;
            this.label20.Text = "Status Code:";
            // 
            // triosResponseMessageTypeLabel
            // 
            this.triosResponseMessageTypeLabel.AutoSize = true;
            this.triosResponseMessageTypeLabel.Location = new System.Drawing.Point(93, 20);
            this.triosResponseMessageTypeLabel.Name = "triosResponseMessageTypeLabel";
            this.triosResponseMessageTypeLabel.Size = new System.Drawing.Size(51, 13);
            this.triosResponseMessageTypeLabel.TabIndex = 1;
            this.triosResponseMessageTypeLabel.Text = "<not set>";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(7, 20);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(80, 13);
            this.label22.TabIndex = 0;
            this.label22.Text = "Message Type:";
            // 
            // touchSendMessageTextArea
            // 
            this.touchSendMessageTextArea.Location = new System.Drawing.Point(3, 57);
            this.touchSendMessageTextArea.Multiline = true;
            this.touchSendMessageTextArea.Name = "touchSendMessageTextArea";
            this.touchSendMessageTextArea.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.touchSendMessageTextArea.Size = new System.Drawing.Size(832, 124);
            this.touchSendMessageTextArea.TabIndex = 8;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.touchGenerateMessageButton);
            this.panel2.Controls.Add(this.touchSendSizeTextField);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 22);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(838, 29);
            this.panel2.TabIndex = 9;
            // 
            // touchGenerateMessageButton
            // 
            this.touchGenerateMessageButton.Location = new System.Drawing.Point(212, 2);
            this.touchGenerateMessageButton.Name = "touchGenerateMessageButton";
            this.touchGenerateMessageButton.Size = new System.Drawing.Size(75, 23);
            this.touchGenerateMessageButton.TabIndex = 2;
            this.touchGenerateMessageButton.Text = "Generate";
            this.touchGenerateMessageButton.UseVisualStyleBackColor = true;
            this.touchGenerateMessageButton.Click += new System.EventHandler(this.touchGenerateMessageButton_Click);
            // 
            // touchSendSizeTextField
            // 
            this.touchSendSizeTextField.Location = new System.Drawing.Point(129, 5);
            this.touchSendSizeTextField.Name = "touchSendSizeTextField";
            this.touchSendSizeTextField.Size = new System.Drawing.Size(54, 20);
            this.touchSendSizeTextField.TabIndex = 1;
            this.touchSendSizeTextField.Text = "100";
            this.touchSendSizeTextField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(0, 9);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(121, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Message Size (1 - 4946)";
            // 
            // label8
            // 
            this.label8.Dock = System.Windows.Forms.DockStyle.Top;
            this.label8.Font = new System.Drawing.Font("Verdana", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(0, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(838, 22);
            this.label8.TabIndex = 10;
            this.label8.Text = "Send";
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Font = new System.Drawing.Font("Verdana", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(4);
            this.label2.Size = new System.Drawing.Size(838, 31);
            this.label2.TabIndex = 1;
            this.label2.Text = "Instrument Side";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(158, 211);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(70, 13);
            this.label14.TabIndex = 5;
            this.label14.Text = "Timeout (ms):";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(139, 222);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(70, 13);
            this.label15.TabIndex = 11;
            this.label15.Text = "Timeout (ms):";
            // 
            // txtTouchSendTimeout
            // 
            this.txtTouchSendTimeout.Location = new System.Drawing.Point(215, 219);
            this.txtTouchSendTimeout.Name = "txtTouchSendTimeout";
            this.txtTouchSendTimeout.Size = new System.Drawing.Size(100, 20);
            this.txtTouchSendTimeout.TabIndex = 12;
            this.txtTouchSendTimeout.Text = "10000";
            this.txtTouchSendTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtTriosSendTimeout
            // 
            this.txtTriosSendTimeout.Location = new System.Drawing.Point(234, 208);
            this.txtTriosSendTimeout.Name = "txtTriosSendTimeout";
            this.txtTriosSendTimeout.Size = new System.Drawing.Size(100, 20);
            this.txtTriosSendTimeout.TabIndex = 13;
            this.txtTriosSendTimeout.Text = "10000";
            this.txtTriosSendTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // BqrMultiMailboxProtocolLoopbackTestUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.leftRightSplitPane);
            this.Name = "BqrMultiMailboxProtocolLoopbackTestUserControl";
            this.Size = new System.Drawing.Size(1219, 918);
            this.leftRightSplitPane.Panel1.ResumeLayout(false);
            this.leftRightSplitPane.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.leftRightSplitPane)).EndInit();
            this.leftRightSplitPane.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer leftRightSplitPane;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Source text for the TRIOS send. Its content is encoded as UTF-8 at the moment the send
        /// task starts.
        /// </summary>
        private System.Windows.Forms.TextBox triosSendMessageTextArea;
        private System.Windows.Forms.Button triosGenerateMessageButton;
        /// <summary>
        /// Prefix length for the TRIOS Generate button, parsed as an int.
        /// </summary>
        private System.Windows.Forms.TextBox triosSendSizeTextField;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox touchResponseStatusMessageTextArea;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// Shows "Ok" or the error code returned to the TRIOS side's send.
        /// </summary>
        private System.Windows.Forms.Label touchResponseStatusCode;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label touchResponseMessageTypeLabel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button triosSendButton;
        private System.Windows.Forms.Button touchSendButton;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox triosResponseStatusMessageTextArea;
        private System.Windows.Forms.Label label18;
        /// <summary>
        /// Shows "Ok" or the error code returned to the instrument side's send.
        /// </summary>
        private System.Windows.Forms.Label triosResponseStatusCode;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label triosResponseMessageTypeLabel;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox touchSendMessageTextArea;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button touchGenerateMessageButton;
        private System.Windows.Forms.TextBox touchSendSizeTextField;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblTouchReceivedMessage;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox touchReceivedMessageTextArea;
        private System.Windows.Forms.TextBox triosReceivedMessageTextArea;
        /// <summary>
        /// Caption above the TRIOS receive area, rewritten with the byte count of each received
        /// buffer.
        /// </summary>
        private System.Windows.Forms.Label lblTriosReceivedMessage;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        /// <summary>
        /// Timeout in milliseconds passed to the instrument side's SendAsync. It must parse as an
        /// int.
        /// </summary>
        private System.Windows.Forms.TextBox txtTouchSendTimeout;
        /// <summary>
        /// Timeout in milliseconds passed to the TRIOS side's SendAsync. It must parse as an int.
        /// </summary>
        private System.Windows.Forms.TextBox txtTriosSendTimeout;
        #endregion
    }
}
