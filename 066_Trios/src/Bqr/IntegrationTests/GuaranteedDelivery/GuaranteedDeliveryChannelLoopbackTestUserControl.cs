/*
 * Hosts a Windows Forms loopback test bench for the guaranteed delivery channel. Two mock
 * multi-mailbox protocols are paired as each other's remote, and a separate
 * GuaranteedDeliveryChannel is built over each: one for the TRIOS side and one for the instrument
 * side. Each side can generate filler text from a fixed paragraph, send it as UTF-8 bytes with a
 * timeout, ping, and choose whether to answer pings, while received payloads are decoded and shown
 * on that side's receive area. Sends and pings run on worker threads and write results back
 * through Invoke. Both Send buttons share one task and one cancellation source, so clicking either
 * Send button while a send is running cancels that send instead of starting another.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery
{
  /// <summary>
  /// The control owns both mocks and both channel ends for its lifetime. The designer fields and
  /// InitializeComponent sit at the end of the class.
  /// </summary>
  public class GuaranteedDeliveryChannelLoopbackTestUserControl: UserControl
  {
    #region Fields

    /// <summary>
    /// Mock transport for the TRIOS side; the constructor sets the instrument mock as its remote.
    /// </summary>
    private readonly MockMultiMailboxProtocol _triosMultiMailboxProtocol;

    /// <summary>
    /// Mock transport for the instrument side, paired back to the TRIOS mock in the constructor.
    /// </summary>
    private readonly MockMultiMailboxProtocol _instrumentMultiMailboxProtocol;

    /// <summary>
    /// Channel over the TRIOS mock. Its received data is shown in triosReceivedMessageTextArea, and
    /// its send and ping results in the touchResponse* controls.
    /// </summary>
    private readonly IGuaranteedDeliveryChannel _triosGuaranteedDeliveryChannel;

    /// <summary>
    /// Channel over the instrument mock. Its received data is shown in
    /// touchReceivedMessageTextArea, and its send and ping results in the triosResponse* controls.
    /// </summary>
    private readonly IGuaranteedDeliveryChannel _touchGuaranteedDeliveryChannel;

    /// <summary>
    /// The one send in progress, shared by both Send buttons; null means idle. It is volatile
    /// because a worker's finally block reads and clears it off the UI thread.
    /// </summary>
    private volatile Task _sendTask;
    /// <summary>
    /// Cancellation source of the current send. A worker compares it with its own captured source
    /// to tell whether the cancel branch has already reset the slot or a newer send now owns it.
    /// </summary>
    private volatile CancellationTokenSource _cancellationTokenSource;

    #endregion

    #region Constants

    /// <summary>
    /// Filler paragraph that the Generate buttons repeat and cut to the requested length. The
    /// pieces are verbatim strings, so each \n stays as a backslash and an n (two characters), not
    /// a line break, and counts that way in the length.
    /// </summary>
    private const string SOURCE_TEXT =
      @"Lorem ipsum odor amet, consectetuer adipiscing elit. " +
      @"Quis in habitant dis, lectus malesuada justo facilisis proin. " +
      @"Malesuada molestie maecenas lectus ultricies maximus vestibulum augue. " +
      @"Et montes cursus mus augue taciti turpis tellus vestibulum. " +
      @"Vitae placerat vestibulum posuere aenean ante class. " +
      @"Nisl feugiat fringilla consequat senectus duis senectus. " +
      @"Litora purus mauris netus lacinia fermentum rhoncus. Sit inceptos pulvinar; sapien habitasse nam tortor.\n" +
      @"Adipiscing conubia urna, ut magna convallis interdum enim. " +
      @"Vulputate consequat ad natoque morbi, volutpat mus sapien. Dis elementum purus orci platea laoreet nam himenaeos. " +
      @"Diam sem montes sem leo quam ullamcorper. Mus vestibulum varius senectus, sem habitant nunc nec. " +
      @"Class sem id pulvinar sem per finibus, potenti nostra. Eros ornare libero gravida platea volutpat mollis lacinia. " +
      @"Eu maecenas rutrum nullam metus auctor eget tellus tempus.\n" +
      @"Vestibulum dis tincidunt posuere porta nisl dapibus. Torquent vestibulum fusce porttitor montes ultrices hac convallis ligula. " +
      @"Blandit aliquam eu sapien fringilla consectetur. Maecenas eros condimentum efficitur venenatis; tellus pharetra malesuada. " +
      @"Eros luctus pulvinar vulputate hac dapibus tempor proin tincidunt. Primis sit ante proin suscipit tellus mauris. " +
      @"Habitasse cursus nisl malesuada vivamus; risus ullamcorper.\n" +
      @"Auctor sollicitudin inceptos, cubilia dignissim sit finibus gravida himenaeos. Feugiat habitant fames ligula efficitur feugiat; morbi laoreet. " +
      @"Non eget aliquet praesent libero malesuada mi sagittis vitae. Penatibus curabitur diam etiam orci finibus condimentum inceptos habitasse orci. " +
      @"Posuere auctor nisl convallis mattis pulvinar, mi nunc libero. Volutpat lorem lacus varius nulla, rhoncus rhoncus lorem. " +
      @"Ipsum nunc eget suscipit et eleifend. Adipiscing iaculis magna massa, elementum dignissim a. Nec magnis libero ultricies viverra ligula mattis.\n" +
      @"Vitae sem euismod vitae ante inceptos id. Vel neque felis sagittis facilisi imperdiet mi ridiculus. " +
      @"Pretium sociosqu diam facilisis dapibus augue natoque habitasse vivamus. Nulla rutrum vestibulum turpis urna pharetra massa facilisis potenti. " +
      @"Iaculis sapien vivamus tempus viverra nascetur dictum. Orci nibh justo cursus fermentum integer est. Libero est vivamus nec a diam.\n" +
      @"Tincidunt aliquet diam orci dis luctus. Ex maximus dictum nunc pellentesque nunc. Felis aliquam senectus tempor fringilla ut sagittis tristique finibus. " +
      @"Dictum egestas nascetur dignissim sapien mattis pellentesque suspendisse. Interdum accumsan congue; eu odio lobortis dis. " +
      @"Gravida maximus suscipit quis hendrerit litora dis quis nunc. Dapibus sagittis magna elit taciti; ante montes egestas dictum.\n" +
      @"Nullam gravida dignissim dapibus vehicula ornare eget interdum tortor orci. " +
      @"Facilisi volutpat lectus mollis augue integer mollis semper. Duis dapibus nam sed tortor euismod ligula tristique netus. " +
      @"Porttitor semper odio; habitasse amet lacus eu. Maecenas sociosqu curabitur cursus tempus porttitor orci nisl; pharetra varius. " +
      @"Curabitur ut litora eleifend condimentum sed fermentum integer. Vulputate conubia lorem elementum ac nisi vel venenatis interdum parturient.\n" +
      @"Eu rutrum commodo libero torquent dui orci mattis sit consequat. Molestie facilisis laoreet dapibus at lacinia diam orci fermentum. Porta proin morbi cursus feugiat pharetra. " +
      @"Suspendisse varius odio ullamcorper auctor nibh montes fusce cras. Vestibulum eros enim felis interdum est lacus suspendisse hac. Consectetur odio dui tristique facilisi magna odio dictum. " +
      @"Cursus ante vivamus laoreet habitasse conubia tempus class facilisis. Suspendisse montes tellus ligula phasellus sollicitudin, libero dapibus. Neque sed aliquam cubilia magnis laoreet blandit litora nisi etiam.\n" +
      @"Sem conubia sagittis odio est purus sem diam aenean tortor. Parturient erat consectetur quam tempus hac nibh mauris pulvinar arcu. Per habitasse elit fusce conubia aliquam est. " +
      @"Sagittis lacus penatibus mattis suspendisse; molestie proin. Ad ex ac et litora commodo. Pellentesque risus malesuada molestie curabitur hendrerit euismod porttitor dapibus facilisis. " +
      @"Malesuada curabitur eleifend purus sagittis maecenas convallis. Dictumst curabitur maecenas auctor congue et cubilia himenaeos.\n" +
      @"Ullamcorper magna at mauris dui suspendisse adipiscing vitae id. Curabitur turpis orci, lorem facilisis ullamcorper hendrerit. Cubilia in vivamus viverra etiam eros eleifend purus maecenas. " +
      @"Consequat condimentum aptent netus semper porta ultricies feugiat. Duis orci fames sit lacinia dis nam. Quisque natoque urna venenatis mus; augue nisi consequat ligula auctor. " +
      @"Ullamcorper urna eros congue eget id etiam, porttitor neque. Rhoncus gravida ante posuere aptent duis eget integer at. Dolor velit commodo praesent est nostra nec est mus. " +
      @"Dui nisi aliquam turpis felis lacinia; proin placerat interdum.\n" +
      @"Imperdiet litora convallis fames tempor neque. Nunc imperdiet pharetra tempus in proin sit proin fusce vulputate. Sodales orci nibh mattis interdum augue sed. Torquent non montes " +
      @"mollis lacinia neque facilisis. Neque adipiscing nisl leo mus praesent non a. Non nam molestie facilisis dignissim nec orci.\n" +
      @"Penatibus arcu ultricies suspendisse id iaculis proin dictumst porttitor. Conubia dignissim iaculis dis ut congue eros. Pellentesque justo elementum pharetra mattis eget tincidunt sagittis molestie sed. " +
      @"Molestie integer semper neque sollicitudin facilisi taciti dolor? Ullamcorper pulvinar aliquam eu gravida; nulla hac dis scelerisque. Adapibus a metus habitasse vehicula et. Curae donec lorem vivamus; gravida dictumst interdum. " +
      @"Dolor dignissim fames cursus ridiculus himenaeos.\n" +
      @"Sollicitudin vitae himenaeos porttitor consectetur turpis mauris ac senectus condimentum. Rutrum ultricies montes tempor consequat phasellus; ut blandit mauris. Imperdiet gravida et himenaeos praesent sodales gravida vitae tempus. " +
      @"Dapibus parturient taciti cursus aptent lacinia; turpis porta. Dui sollicitudin ultricies taciti justo augue. Egestas sagittis rutrum netus enim tempor consectetur commodo viverra.\n" +
      @"Dolor cursus ac auctor vehicula habitant convallis. Sem diam faucibus pretium mollis quisque volutpat volutpat. Vulputate efficitur id tincidunt fames suscipit velit ultrices. Semper ornare eros fermentum purus dolor sapien, euismod non. " +
      @"Lacinia sociosqu ante orci ante sed sollicitudin. Eget turpis tortor morbi adipiscing leo class posuere eleifend. Sollicitudin lectus lobortis lobortis fringilla nisl conubia orci faucibus. Varius ultrices laoreet egestas integer id. " +
      @"Justo laoreet est sollicitudin hac erat cursus sollicitudin interdum. Sodales amet mi; diam lacinia etiam ad.\n" +
      @"Etiam sociosqu himenaeos gravida lobortis fames vulputate dui. Libero tempus gravida bibendum, aliquet enim libero. Suspendisse porta vel sollicitudin eros elit ultrices ornare rhoncus. " +
      @"Auctor magnis morbi rhoncus tellus facilisis sit. Sit malesuada lectus a phasellus mi tellus curae. Tortor ex primis, cras hac inceptos dictum laoreet penatibus. " +
      @"Urna dolor dis accumsan natoque augue hac magna congue?";

    #endregion

    #region Constructor

    /// <summary>
    /// Pairs the mocks first, then builds each channel from its own logger, CRC32 checksum,
    /// validator, header factory and timeout helper factory, so the two ends share no helper
    /// objects.
    /// </summary>
    public GuaranteedDeliveryChannelLoopbackTestUserControl()
    {
      // Must run first: the data handlers and Generate calls below read and write designer
      // controls, which are null until this creates them.
      InitializeComponent();

      _triosMultiMailboxProtocol = new MockMultiMailboxProtocol();
      _instrumentMultiMailboxProtocol = new MockMultiMailboxProtocol();

      // Each mock is given the other as its remote, in both directions.
      _triosMultiMailboxProtocol.SetRemote(_instrumentMultiMailboxProtocol);
      _instrumentMultiMailboxProtocol.SetRemote(_triosMultiMailboxProtocol);

      {
        // Scoped block for the TRIOS end; the block after it repeats the same set-up with fresh
        // instances for the instrument end.
        IDcrLogger logger = DcrTestHelper.GetTestLogger();
        var checksum = new CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes.ChecksumCrc32();
        IGuaranteedDeliveryChecksumCalculator checksumCalculator = new GuaranteedDeliveryChecksumCalculator(checksum);
        ITimeProvider timeProvider = new TimeProvider();

        var validator = new GuaranteedDeliveryValidator(checksumCalculator, logger);

        var messageFactory = new GuaranteedDeliveryHeaderFactory(checksumCalculator, logger);
        var timeoutHelperFactory = new TimeoutHelperFactory(timeProvider);

        _triosGuaranteedDeliveryChannel = new GuaranteedDeliveryChannel(_triosMultiMailboxProtocol, validator, messageFactory, timeoutHelperFactory, logger );

        // The handler may be raised on a thread other than the UI thread, so each control update
        // goes through Invoke. Any failure, including one from Invoke, is caught and shown with
        // ShowError instead of escaping into the channel.
        _triosGuaranteedDeliveryChannel.RegisterDataReceivedHandler(buffer =>
                                                                        {
                                                                          try
                                                                          {
                                                                            // Decodes the whole buffer as UTF-8. Encoding.UTF8
                                                                            // substitutes replacement characters for invalid
                                                                            // sequences rather than throwing.
                                                                            string text = Encoding.UTF8.GetString(buffer.ToArray());

                                                                            // Invoke blocks the calling thread until the UI
                                                                            // thread has run the assignment.
                                                                            triosReceivedMessageTextArea.Invoke((MethodInvoker) (() => { triosReceivedMessageTextArea.Text = text; }));
                                                                            // The #,### format groups thousands, so a 1234-byte
                                                                            // buffer is shown as (1,234 bytes).
                                                                            lblTriosReceivedMessage.Invoke((MethodInvoker) (() => { lblTriosReceivedMessage.Text = $"Message Received ({buffer?.Count??0:#,###} bytes):"; }));
                                                                          }
                                                                          catch (Exception exception)
                                                                          {
                                                                            DcrTestHelper.ShowError(this, exception);
                                                                          }
                                                                        });

        // This block seeds the instrument side's send text: it sets the size to 100, then calls
        // the same generator the Generate button uses, passing null sender and args, which the
        // generator does not read.
        touchSendSizeTextField.Text = "100";
        touchGenerateMessageButton_Click(null, null);
      }


      {
        IDcrLogger logger = DcrTestHelper.GetTestLogger();
        var checksum = new CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes.ChecksumCrc32();
        IGuaranteedDeliveryChecksumCalculator checksumCalculator = new GuaranteedDeliveryChecksumCalculator(checksum);
        ITimeProvider timeProvider = new TimeProvider();

        var validator = new GuaranteedDeliveryValidator(checksumCalculator, logger);

        var messageFactory = new GuaranteedDeliveryHeaderFactory(checksumCalculator, logger);
        var timeoutHelperFactory = new TimeoutHelperFactory(timeProvider);

        // Same construction as the TRIOS channel, over the instrument mock.
        _touchGuaranteedDeliveryChannel = new GuaranteedDeliveryChannel(_instrumentMultiMailboxProtocol, validator, messageFactory, timeoutHelperFactory, logger );

        _touchGuaranteedDeliveryChannel.RegisterDataReceivedHandler(buffer =>
                                                                      {
                                                                        try
                                                                        {
                                                                          string text = Encoding.UTF8.GetString(buffer.ToArray());

                                                                          touchReceivedMessageTextArea.Invoke((MethodInvoker)(() => { touchReceivedMessageTextArea.Text = text; }));
                                                                          lblTouchReceivedMessage.Invoke((MethodInvoker)(() => { lblTouchReceivedMessage.Text = $"Message Received ({buffer?.Count??0:#,###} bytes):"; }));
                                                                        }
                                                                        catch (Exception exception)
                                                                        {
                                                                          DcrTestHelper.ShowError(this, exception);
                                                                        }
                                                                      });

        // This block seeds the TRIOS side's send text the same way.
        triosSendSizeTextField.Text = "100";
        triosGenerateMessageButton_Click(null, null);
      }
    }

    #endregion

    #region Triggered Methods

    /// <summary>
    /// Fills the TRIOS send box with SOURCE_TEXT repeated and cut to exactly the number of
    /// characters in the size field. Example: a size of 100 gives the first 100 characters. With L
    /// the length of SOURCE_TEXT, a size of L+5 gives one full copy followed by its first 5
    /// characters. A size of zero or less leaves the box empty.
    /// </summary>
    private void triosGenerateMessageButton_Click(object sender, EventArgs e)
    {
      try
      {
        triosSendMessageTextArea.Text = "";

        // A non-numeric, empty or out-of-range size throws here and is shown by the catch; the box
        // has already been cleared by then.
        int length = int.Parse(triosSendSizeTextField.Text);

        while (length > 0)
        {
          // The test is strictly greater: when exactly SOURCE_TEXT.Length characters remain, the
          // else branch appends the whole text through Substring and ends the loop.
          if (length > SOURCE_TEXT.Length)
          {
            triosSendMessageTextArea.Text += SOURCE_TEXT;
            length -= SOURCE_TEXT.Length;
          }
          else
          {
            triosSendMessageTextArea.Text += SOURCE_TEXT.Substring(0, length);
            length = 0;
          }
        }
      }
      catch (Exception exception)
      {
        DcrTestHelper.ShowError(this, exception);
      }
    }

    /// <summary>
    /// Same generator, for the instrument side's send box and size field.
    /// </summary>
    private void touchGenerateMessageButton_Click(object sender, EventArgs e)
    {
      try
      {
        touchSendMessageTextArea.Text = "";

        int length = int.Parse(touchSendSizeTextField.Text);

        while (length > 0)
        {
          if (length > SOURCE_TEXT.Length)
          {
            touchSendMessageTextArea.Text += SOURCE_TEXT;
            length -= SOURCE_TEXT.Length;
          }
          else
          {
            touchSendMessageTextArea.Text += SOURCE_TEXT.Substring(0, length);
            length = 0;
          }
        }
      }
      catch (Exception exception)
      {
        DcrTestHelper.ShowError( this, exception );
      }
    }

    /// <summary>
    /// Toggles between starting a send and cancelling one. The state it checks, _sendTask, is
    /// shared with the instrument Send button, so a click here while the instrument side is sending
    /// cancels that send.
    /// </summary>
    private void triosSendButton_Click(object sender, EventArgs e)
    {
      try
      {
        if (_sendTask == null)
        {
          UseWaitCursor = true;
          triosSendButton.Text = "Cancel Send";
          // Pumps pending messages so the new caption and wait cursor are painted before the
          // worker starts.
          Application.DoEvents();

          // The source is kept in a local as well as in the field. The worker uses the local for
          // its token and, in finally, to check whether it still owns the shared slot.
          var cancellationTokenSource = new CancellationTokenSource();
          _cancellationTokenSource = cancellationTokenSource;
          // The send runs on a thread-pool thread so the UI stays responsive. The Task is stored
          // only to mark the slot busy; nothing awaits it.
          _sendTask = Task.Run(
            async () =>
            {
              try
              {
                // Timeout and text are fetched from the UI thread by the worker, so a non-numeric
                // timeout throws there, is reported by the catch below, and the finally still
                // restores the button.
                var sendTimeout = (int) Invoke((Func<int>) (() => int.Parse(txtTriosSendTimeout.Text)));
                // GetBytes reads a text box, so it is run on the UI thread through Invoke.
                var bytesToSend = (IImmutableList<byte>) Invoke((Func<IImmutableList<byte>>) (() => GetBytes( triosSendMessageTextArea )));

                // ConfigureAwait(false) lets the continuation run on any thread, which is why the
                // results are written back through Invoke.
                var response = await _triosGuaranteedDeliveryChannel.SendAsync( bytesToSend, sendTimeout, cancellationTokenSource.Token )
                                                                    .ConfigureAwait( false );

                // Shows Ok, or the error's code and detail. Results of TRIOS sends go to the
                // touchResponse* controls in the TRIOS panel's response group.
                touchResponseStatusCode.Invoke((MethodInvoker)(() => { touchResponseStatusCode.Text = response.Ok ? "Ok" : response.Error.Code.ToString(); }));
                touchResponseStatusMessageTextArea.Invoke((MethodInvoker)(() => { touchResponseStatusMessageTextArea.Text = response.Ok ? "<none>" : response.Error.Detail; }));
              }
              catch (Exception exception)
              {
                // Parse failures, send failures and cancellation all land here; the finally below
                // still runs afterwards.
                DcrTestHelper.ShowError(this, exception);
              }
              finally
              {
                // Resets the shared send slot so the next click starts a new send, unless the slot
                // was already reset or now belongs to a later send.
                if (_cancellationTokenSource == cancellationTokenSource)
                {
                  // Clears the busy slot before restoring the caption, so a click made once the
                  // caption reads Send Message starts a new send.
                  _sendTask = null;
                  _cancellationTokenSource?.Dispose();
                  _cancellationTokenSource = null;

                  triosSendButton.Invoke((MethodInvoker) (() => { triosSendButton.Text = "Send Message"; }));
                  // The wait cursor and Invalidate also go through Invoke, because this finally
                  // runs on the worker thread.
                  Invoke((MethodInvoker) (() => { UseWaitCursor = false; }));
                  Application.DoEvents();
                  Invoke((MethodInvoker) (() => { Invalidate(); }));
                }
              }
            });
        }
        else
        {
          // Cancel branch. It signals the token, then resets the slot and the button at once,
          // without waiting for the worker. The worker's own finally then leaves the slot alone.
          try
          {
            // Signals the token that the worker passed to SendAsync; how the send reacts is up to
            // SendAsync.
            _cancellationTokenSource.Cancel();
          }
          catch (Exception exception)
          {
            DcrTestHelper.ShowError(this, exception);
          }
          finally
          {
            // The source is disposed right after Cancel, without waiting for the worker to finish.
            _sendTask = null;
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;

            triosSendButton.Invoke((MethodInvoker) (() => { triosSendButton.Text = "Send Message"; }));
            Invoke((MethodInvoker) (() =>
                                    {
                                      UseWaitCursor = false;
                                      Refresh();
                                    }));
            Application.DoEvents();
          }
        }
      }
      catch (Exception exception)
      {
        DcrTestHelper.ShowError(this, exception);
      }
    }

    /// <summary>
    /// Reads the box's text and converts it with TextToBytes. Callers off the UI thread wrap this
    /// in Invoke, as both send workers do.
    /// </summary>
    public static IImmutableList<byte> GetBytes(TextBox textBox)
    {
      return TextToBytes( textBox.Text );
    }

    /// <summary>
    /// Encodes text as UTF-8 into an immutable byte list. Example: "abc" gives 3 bytes and "é"
    /// gives 2.
    /// </summary>
    public static IImmutableList<byte> TextToBytes(string text)
    {
      // Null, empty and whitespace-only text all give an empty list, so a box holding only spaces
      // sends zero bytes.
      if (null == text || string.IsNullOrWhiteSpace(text))
      {
        return ImmutableList<byte>.Empty;
      }

      var bytesToSend = Encoding.UTF8.GetBytes(text);
      return ImmutableList<byte>.Create(bytesToSend);
    }

    /// <summary>
    /// Mirror of the TRIOS Send handler for the instrument channel. It uses the same shared
    /// _sendTask and _cancellationTokenSource, so starting or cancelling here interacts with a
    /// TRIOS send in the same way.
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

          var cancellationTokenSource = new CancellationTokenSource();
          _cancellationTokenSource = cancellationTokenSource;
          _sendTask = Task.Run(
            async () =>
            {
              try
              {
                // The timeout comes from the instrument side's own timeout box; a non-numeric
                // value throws and is shown by the catch.
                var sendTimeout = (int) Invoke((Func<int>) (() => int.Parse(txtTouchSendTimeout.Text)));
                var bytesToSend = (IImmutableList<byte>) Invoke((Func<IImmutableList<byte>>) (() => GetBytes( touchSendMessageTextArea )));

                var response = await _touchGuaranteedDeliveryChannel.SendAsync( bytesToSend, sendTimeout, cancellationTokenSource.Token )
                                                                    .ConfigureAwait( false );

                // Results of instrument-side sends go to the triosResponse* controls in the
                // instrument panel's response group.
                triosResponseStatusCode.Invoke((MethodInvoker)(() => { triosResponseStatusCode.Text = response.Ok ? "Ok" : response.Error.Code.ToString(); }));
                triosResponseStatusMessageTextArea.Invoke((MethodInvoker)(() => { triosResponseStatusMessageTextArea.Text = response.Ok ? "<none>" : response.Error.Detail; }));
              }
              catch (Exception exception)
              {
                DcrTestHelper.ShowError(this, exception);
              }
              finally
              {
                // Same ownership check as the TRIOS worker: it is skipped if the cancel branch
                // already reset the slot or a newer send owns it.
                if (_cancellationTokenSource == cancellationTokenSource)
                {
                  _sendTask = null;
                  _cancellationTokenSource?.Dispose();
                  _cancellationTokenSource = null;

                  touchSendButton.Invoke((MethodInvoker) (() => { touchSendButton.Text = "Send Message"; }));
                  Invoke((MethodInvoker) (() => { UseWaitCursor = false; }));
                  Application.DoEvents();
                  Invoke((MethodInvoker) (() => { Invalidate(); }));
                }
              }
            });
        }
        else
        {
          try
          {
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

            touchSendButton.Invoke((MethodInvoker) (() => { touchSendButton.Text = "Send Message"; }));
            Invoke((MethodInvoker) (() =>
                                    {
                                      UseWaitCursor = false;
                                      Refresh();
                                    }));
            Application.DoEvents();
          }
        }
      }
      catch (Exception exception)
      {
        DcrTestHelper.ShowError(this, exception);
      }
    }

    /// <summary>
    /// Pings through the TRIOS channel on a worker thread and shows the outcome in the
    /// touchResponse* controls. The button is disabled while the ping runs. Pings do not use the
    /// shared send slot, so a ping can run beside a send.
    /// </summary>
    private async void triosSendPingButton_Click( object sender,
                                                  EventArgs e )
    {
      try
      {
        // Awaited so that an exception from inside, such as a bad timeout or a PingAsync failure,
        // reaches the catch below after the inner finally has restored the button and the label.
        await Task.Run(async () =>
                       {
                         try
                         {
                           UseWaitCursor = true;
                           triosSendPingButton.Invoke((MethodInvoker)(() =>
                                                                        {
                                                                          triosSendPingButton.Enabled = false;
                                                                          triosSendPingButton.Text = "Pinging...";
                                                                        }));
                           touchResponseMessageTypeLabel.Invoke((MethodInvoker)(() =>
                                                                                  {
                                                                                    touchResponseMessageTypeLabel.Text = "Ping in progress...";
                                                                                  }));
                           touchResponseStatusCode.Invoke((MethodInvoker)(() =>
                                                                            {
                                                                              touchResponseStatusCode.Text = "";
                                                                            }));
                           touchResponseStatusMessageTextArea.Invoke((MethodInvoker)(() =>
                                                                                       {
                                                                                         touchResponseStatusMessageTextArea.Text = "";
                                                                                       }));

                           Application.DoEvents();

                           // Uses the same timeout box as the TRIOS Send button.
                           var sendTimeout = (int) Invoke((Func<int>) (() => int.Parse(txtTriosSendTimeout.Text)));
                           // With CancellationToken.None there is no cancel path here; the ping
                           // ends only when PingAsync completes or throws.
                           GuaranteedDeliveryErrorResponse response = await _triosGuaranteedDeliveryChannel
                                                                        .PingAsync(sendTimeout, CancellationToken.None)
                                                                        .ConfigureAwait(false);

                           touchResponseStatusCode.Invoke((MethodInvoker)(() => { touchResponseStatusCode.Text = response.Ok ? "Ok" : response.Error.Code.ToString(); }));
                           touchResponseStatusMessageTextArea.Invoke((MethodInvoker)(() =>
                                                                                       {
                                                                                         touchResponseStatusMessageTextArea.Text = response.Ok
                                                                                                                                     ? "<none>"
                                                                                                                                     : response.Error.Detail;
                                                                                       }));
                         }
                         finally
                         {
                           // Runs on success and failure alike, resetting the type label to Ping
                           // and re-enabling the button.
                           touchResponseMessageTypeLabel.Invoke((MethodInvoker)(() =>
                                                                                  {
                                                                                    touchResponseMessageTypeLabel.Text = "Ping";
                                                                                  }));
                           triosSendPingButton.Invoke((MethodInvoker)(() =>
                                                                        {
                                                                          triosSendPingButton.Text = "Ping";
                                                                          triosSendPingButton.Enabled = true;
                                                                        }));
                           UseWaitCursor = false;
                           Application.DoEvents();
                         }
                       });
      }
      catch( Exception exception )
      {
        // Reached when anything in the worker throws. The status code becomes UnexpectedException,
        // and the detail shows the formatted exception, or an empty string if the formatter
        // returns null.
        touchResponseStatusCode.Invoke((MethodInvoker)(() => { touchResponseStatusCode.Text = $"{GuaranteedDeliveryStatusCodes.UnexpectedException}"; }));
        touchResponseStatusMessageTextArea.Invoke((MethodInvoker)(() => { touchResponseStatusMessageTextArea.Text = ExceptionFormatHelper.Format(exception)??""; }));

        DcrTestHelper.ShowError(this, exception);
      }
    }

    /// <summary>
    /// Mirror of the TRIOS ping for the instrument channel, reporting into the triosResponse*
    /// controls.
    /// </summary>
    private async void touchPingButton_Click( object sender,
                                              EventArgs e )
    {
      try
      {
        await Task.Run(async () =>
                       {
                         try
                         {
                           UseWaitCursor = true;
                           touchSendPingButton.Invoke((MethodInvoker)(() =>
                                                                        {
                                                                          touchSendPingButton.Enabled = false;
                                                                          touchSendPingButton.Text = "Pinging...";
                                                                        }));
                           triosResponseMessageTypeLabel.Invoke((MethodInvoker)(() =>
                                                                                  {
                                                                                    triosResponseMessageTypeLabel.Text = "Ping in progress...";
                                                                                  }));
                           triosResponseStatusCode.Invoke((MethodInvoker)(() =>
                                                                            {
                                                                              triosResponseStatusCode.Text = "";
                                                                            }));
                           triosResponseStatusMessageTextArea.Invoke((MethodInvoker)(() =>
                                                                                       {
                                                                                         triosResponseStatusMessageTextArea.Text = "";
                                                                                       }));

                           Application.DoEvents();

                           // Reads the instrument side's timeout box, shared with its Send button.
                           var sendTimeout = (int) Invoke((Func<int>) (() => int.Parse(txtTouchSendTimeout.Text)));
                           GuaranteedDeliveryErrorResponse response = await _touchGuaranteedDeliveryChannel
                                                                        .PingAsync(sendTimeout, CancellationToken.None)
                                                                        .ConfigureAwait(false);

                           triosResponseStatusCode.Invoke((MethodInvoker)(() => { triosResponseStatusCode.Text = response.Ok ? "Ok" : response.Error.Code.ToString(); }));
                           triosResponseStatusMessageTextArea.Invoke((MethodInvoker)(() =>
                                                                                       {
                                                                                         triosResponseStatusMessageTextArea.Text = response.Ok
                                                                                                                                     ? "<none>"
                                                                                                                                     : response.Error.Detail;
                                                                                       }));
                         }
                         finally
                         {
                           triosResponseMessageTypeLabel.Invoke((MethodInvoker)(() =>
                                                                                  {
                                                                                    triosResponseMessageTypeLabel.Text = "Ping";
                                                                                  }));
                           touchSendPingButton.Invoke((MethodInvoker)(() =>
                                                                        {
                                                                          touchSendPingButton.Text = "Ping";
                                                                          touchSendPingButton.Enabled = true;
                                                                        }));
                           UseWaitCursor = false;
                           Application.DoEvents();
                         }
                       });
      }
      catch( Exception exception )
      {
        // Same error reporting as the TRIOS ping, into the triosResponse* controls.
        triosResponseStatusCode.Invoke((MethodInvoker)(() => { triosResponseStatusCode.Text = $"{GuaranteedDeliveryStatusCodes.UnexpectedException}"; }));
        triosResponseStatusMessageTextArea.Invoke((MethodInvoker)(() => { triosResponseStatusMessageTextArea.Text = ExceptionFormatHelper.Format(exception)??""; }));

        DcrTestHelper.ShowError(this, exception);
      }
    }

    /// <summary>
    /// When checked, it passes null as the TRIOS ping handler. When unchecked, it installs a
    /// handler that blocks for 1.5 seconds and then returns an UnsupportedOperation response with
    /// fixed detail text. The designer sets Checked before attaching this handler, so it does not
    /// run during InitializeComponent, when the channels do not yet exist.
    /// </summary>
    private void triosRespondToPingCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        if (triosRespondToPingCheckBox.Checked)
        {
          _triosGuaranteedDeliveryChannel.RegisterPingHandler(null);
        }
        else
        {
          _triosGuaranteedDeliveryChannel.RegisterPingHandler(
            () =>
            {
              // Thread.Sleep blocks whichever thread calls the handler for 1500 ms.
              Thread.Sleep(1500);
              return new GuaranteedDeliveryErrorResponse(GuaranteedDeliveryStatusCodes.UnsupportedOperation, "This is a bogus error message!");
            });
        }
      }
      catch (Exception exception)
      {
        DcrTestHelper.ShowError(this, exception);
      }
    }

    /// <summary>
    /// Same toggle for the instrument channel's ping handler.
    /// </summary>
    private void touchRespondToPingCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        if( touchRespondToPingCheckBox.Checked )
        {
          _touchGuaranteedDeliveryChannel.RegisterPingHandler( null );
        }
        else
        {
          _touchGuaranteedDeliveryChannel.RegisterPingHandler
            (
              () =>
              {
                Thread.Sleep(1500);
                return new GuaranteedDeliveryErrorResponse(GuaranteedDeliveryStatusCodes.UnsupportedOperation, "This is a bogus error message!");
              }
            );
        }
      }
      catch( Exception exception )
      {
        DcrTestHelper.ShowError(this, exception);
      }
    }

    #endregion

    #region Cleanup

    /// <summary>
    /// Only the designer's components container is disposed before the base control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if( disposing && (components != null) )
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Controls created by the designer. A trios or touch prefix does not always match the panel a
    /// control sits on: the touchResponse* controls are in the TRIOS panel's response group, and
    /// the triosResponse* controls are in the instrument panel's.
    /// </summary>
    private SplitContainer leftRightSplitPane;
    private SplitContainer splitContainer1;
    private Label label1;
    private SplitContainer splitContainer2;
    private Label label2;
    private Label label3;
    private Panel panel1;
    private Label label4;
    private TextBox triosSendMessageTextArea;
    private Button triosGenerateMessageButton;
    private TextBox triosSendSizeTextField;
    private GroupBox groupBox1;
    private TextBox touchResponseStatusMessageTextArea;
    private Label label9;
    private Label touchResponseStatusCode;
    private Label label7;
    private Label touchResponseMessageTypeLabel;
    private Label label5;
    private Button triosSendButton;
    private Button touchSendButton;
    private GroupBox groupBox4;
    private TextBox triosResponseStatusMessageTextArea;
    private Label label18;
    private Label triosResponseStatusCode;
    private Label label20;
    private Label triosResponseMessageTypeLabel;
    private Label label22;
    private TextBox touchSendMessageTextArea;
    private Panel panel2;
    private Button touchGenerateMessageButton;
    private TextBox touchSendSizeTextField;
    private Label label6;
    private Label label8;
    private Label lblTouchReceivedMessage;
    private Label label10;
    private TextBox touchReceivedMessageTextArea;
    private TextBox triosReceivedMessageTextArea;
    private Label lblTriosReceivedMessage;
    private Label label12;
    private Label label14;
    private Label label15;
    private TextBox txtTouchSendTimeout;
    private TextBox txtTriosSendTimeout;
    private CheckBox touchRespondToPingCheckBox;
    private Button touchSendPingButton;
    private CheckBox triosRespondToPingCheckBox;
    private Button triosSendPingButton;

    /// <summary>
    /// No component is ever added to this container, so it stays null and Dispose skips it.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// Builds a left-right split with the TRIOS side on the left and the instrument side on the
    /// right. Each side is split again: the TRIOS side has send on top and receive below, and the
    /// instrument side has receive on top and send below. Both timeout boxes start at 10000 ms and
    /// both size boxes at 100. The respond-to-ping boxes start checked.
    /// </summary>
    private void InitializeComponent()
    {
      this.leftRightSplitPane = new System.Windows.Forms.SplitContainer();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.txtTriosSendTimeout = new System.Windows.Forms.TextBox();
      this.label14 = new System.Windows.Forms.Label();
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
      this.txtTouchSendTimeout = new System.Windows.Forms.TextBox();
      this.label15 = new System.Windows.Forms.Label();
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
      this.touchSendPingButton = new System.Windows.Forms.Button();
      this.touchRespondToPingCheckBox = new System.Windows.Forms.CheckBox();
      this.triosSendPingButton = new System.Windows.Forms.Button();
      this.triosRespondToPingCheckBox = new System.Windows.Forms.CheckBox();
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
      this.leftRightSplitPane.Panel1MinSize = 600;
      // 
      // leftRightSplitPane.Panel2
      // 
      this.leftRightSplitPane.Panel2.Controls.Add(this.splitContainer2);
      this.leftRightSplitPane.Panel2.Controls.Add(this.label2);
      this.leftRightSplitPane.Panel2MinSize = 600;
      this.leftRightSplitPane.Size = new System.Drawing.Size(1219, 918);
      this.leftRightSplitPane.SplitterDistance = 600;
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
      this.splitContainer1.Panel1.Controls.Add(this.triosRespondToPingCheckBox);
      this.splitContainer1.Panel1.Controls.Add(this.triosSendPingButton);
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
      this.splitContainer1.Size = new System.Drawing.Size(600, 887);
      this.splitContainer1.SplitterDistance = 419;
      this.splitContainer1.TabIndex = 0;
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
      // label14
      // 
      this.label14.AutoSize = true;
      this.label14.Location = new System.Drawing.Point(158, 211);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(70, 13);
      this.label14.TabIndex = 5;
      this.label14.Text = "Timeout (ms):";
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
      this.panel1.Size = new System.Drawing.Size(600, 29);
      this.panel1.TabIndex = 1;
      // 
      // triosGenerateMessageButton
      // 
      this.triosGenerateMessageButton.Location = new System.Drawing.Point(234, 2);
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
      this.triosSendSizeTextField.Size = new System.Drawing.Size(99, 20);
      this.triosSendSizeTextField.TabIndex = 1;
      this.triosSendSizeTextField.Text = "100";
      this.triosSendSizeTextField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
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
      this.label3.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label3.Location = new System.Drawing.Point(0, 0);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(600, 22);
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
      this.triosReceivedMessageTextArea.Size = new System.Drawing.Size(600, 413);
      this.triosReceivedMessageTextArea.TabIndex = 15;
      // 
      // lblTriosReceivedMessage
      // 
      this.lblTriosReceivedMessage.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblTriosReceivedMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblTriosReceivedMessage.Location = new System.Drawing.Point(0, 28);
      this.lblTriosReceivedMessage.Name = "lblTriosReceivedMessage";
      this.lblTriosReceivedMessage.Size = new System.Drawing.Size(600, 23);
      this.lblTriosReceivedMessage.TabIndex = 14;
      this.lblTriosReceivedMessage.Text = "Message Received:";
      this.lblTriosReceivedMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label12
      // 
      this.label12.Dock = System.Windows.Forms.DockStyle.Top;
      this.label12.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label12.Location = new System.Drawing.Point(0, 0);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(600, 28);
      this.label12.TabIndex = 12;
      this.label12.Text = "Receive";
      this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label1
      // 
      this.label1.Dock = System.Windows.Forms.DockStyle.Top;
      this.label1.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.Location = new System.Drawing.Point(0, 0);
      this.label1.Name = "label1";
      this.label1.Padding = new System.Windows.Forms.Padding(4);
      this.label1.Size = new System.Drawing.Size(600, 31);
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
      this.splitContainer2.Panel2.Controls.Add(this.touchRespondToPingCheckBox);
      this.splitContainer2.Panel2.Controls.Add(this.touchSendPingButton);
      this.splitContainer2.Panel2.Controls.Add(this.txtTouchSendTimeout);
      this.splitContainer2.Panel2.Controls.Add(this.label15);
      this.splitContainer2.Panel2.Controls.Add(this.touchSendButton);
      this.splitContainer2.Panel2.Controls.Add(this.groupBox4);
      this.splitContainer2.Panel2.Controls.Add(this.touchSendMessageTextArea);
      this.splitContainer2.Panel2.Controls.Add(this.panel2);
      this.splitContainer2.Panel2.Controls.Add(this.label8);
      this.splitContainer2.Size = new System.Drawing.Size(615, 887);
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
      this.touchReceivedMessageTextArea.Size = new System.Drawing.Size(615, 373);
      this.touchReceivedMessageTextArea.TabIndex = 13;
      // 
      // lblTouchReceivedMessage
      // 
      this.lblTouchReceivedMessage.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblTouchReceivedMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblTouchReceivedMessage.Location = new System.Drawing.Point(0, 28);
      this.lblTouchReceivedMessage.Name = "lblTouchReceivedMessage";
      this.lblTouchReceivedMessage.Size = new System.Drawing.Size(615, 23);
      this.lblTouchReceivedMessage.TabIndex = 12;
      this.lblTouchReceivedMessage.Text = "Message Received:";
      this.lblTouchReceivedMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label10
      // 
      this.label10.Dock = System.Windows.Forms.DockStyle.Top;
      this.label10.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label10.Location = new System.Drawing.Point(0, 0);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(615, 28);
      this.label10.TabIndex = 11;
      this.label10.Text = "Receive";
      this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
      // label15
      // 
      this.label15.AutoSize = true;
      this.label15.Location = new System.Drawing.Point(139, 222);
      this.label15.Name = "label15";
      this.label15.Size = new System.Drawing.Size(70, 13);
      this.label15.TabIndex = 11;
      this.label15.Text = "Timeout (ms):";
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
      this.panel2.Size = new System.Drawing.Size(615, 29);
      this.panel2.TabIndex = 9;
      // 
      // touchGenerateMessageButton
      // 
      this.touchGenerateMessageButton.Location = new System.Drawing.Point(215, 2);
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
      this.touchSendSizeTextField.Size = new System.Drawing.Size(80, 20);
      this.touchSendSizeTextField.TabIndex = 1;
      this.touchSendSizeTextField.Text = "100";
      this.touchSendSizeTextField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(0, 9);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(123, 13);
      this.label6.TabIndex = 0;
      this.label6.Text = "Message Size (unlimited)";
      // 
      // label8
      // 
      this.label8.Dock = System.Windows.Forms.DockStyle.Top;
      this.label8.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label8.Location = new System.Drawing.Point(0, 0);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(615, 22);
      this.label8.TabIndex = 10;
      this.label8.Text = "Send";
      // 
      // label2
      // 
      this.label2.Dock = System.Windows.Forms.DockStyle.Top;
      this.label2.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label2.Location = new System.Drawing.Point(0, 0);
      this.label2.Name = "label2";
      this.label2.Padding = new System.Windows.Forms.Padding(4);
      this.label2.Size = new System.Drawing.Size(615, 31);
      this.label2.TabIndex = 1;
      this.label2.Text = "Instrument Side";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // touchSendPingButton
      // 
      this.touchSendPingButton.Location = new System.Drawing.Point(368, 217);
      this.touchSendPingButton.Name = "touchSendPingButton";
      this.touchSendPingButton.Size = new System.Drawing.Size(75, 23);
      this.touchSendPingButton.TabIndex = 13;
      this.touchSendPingButton.Text = "Send Ping";
      this.touchSendPingButton.UseVisualStyleBackColor = true;
      this.touchSendPingButton.Click += new System.EventHandler(this.touchPingButton_Click);
      // 
      // touchRespondToPingCheckBox
      // 
      this.touchRespondToPingCheckBox.AutoSize = true;
      this.touchRespondToPingCheckBox.Checked = true;
      this.touchRespondToPingCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this.touchRespondToPingCheckBox.Location = new System.Drawing.Point(474, 221);
      this.touchRespondToPingCheckBox.Name = "touchRespondToPingCheckBox";
      this.touchRespondToPingCheckBox.Size = new System.Drawing.Size(109, 17);
      this.touchRespondToPingCheckBox.TabIndex = 14;
      this.touchRespondToPingCheckBox.Text = "Respond To Ping";
      this.touchRespondToPingCheckBox.UseVisualStyleBackColor = true;
      this.touchRespondToPingCheckBox.CheckedChanged += new System.EventHandler(this.touchRespondToPingCheckBox_CheckedChanged);
      // 
      // triosSendPingButton
      // 
      this.triosSendPingButton.Location = new System.Drawing.Point(371, 206);
      this.triosSendPingButton.Name = "triosSendPingButton";
      this.triosSendPingButton.Size = new System.Drawing.Size(75, 23);
      this.triosSendPingButton.TabIndex = 14;
      this.triosSendPingButton.Text = "Send Ping";
      this.triosSendPingButton.UseVisualStyleBackColor = true;
      this.triosSendPingButton.Click += new System.EventHandler(this.triosSendPingButton_Click);
      // 
      // triosRespondToPingCheckBox
      // 
      this.triosRespondToPingCheckBox.AutoSize = true;
      this.triosRespondToPingCheckBox.Checked = true;
      this.triosRespondToPingCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this.triosRespondToPingCheckBox.Location = new System.Drawing.Point(481, 211);
      this.triosRespondToPingCheckBox.Name = "triosRespondToPingCheckBox";
      this.triosRespondToPingCheckBox.Size = new System.Drawing.Size(109, 17);
      this.triosRespondToPingCheckBox.TabIndex = 15;
      this.triosRespondToPingCheckBox.Text = "Respond To Ping";
      this.triosRespondToPingCheckBox.UseVisualStyleBackColor = true;
      this.triosRespondToPingCheckBox.CheckedChanged += new System.EventHandler(this.triosRespondToPingCheckBox_CheckedChanged);
      // 
      // GuaranteedDeliveryChannelLoopbackTestUserControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.leftRightSplitPane);
      this.Name = "GuaranteedDeliveryChannelLoopbackTestUserControl";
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

    #endregion
  }
}
