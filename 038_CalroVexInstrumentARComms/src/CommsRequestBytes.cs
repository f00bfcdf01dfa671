using System;
using System.Diagnostics;
using System.Windows;

using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentARComms
{
  /// <summary>
  /// The <see cref="CommsRequestBytes"/> class uses the <see cref="IArComms"/> interface to generate
  /// and communicate with an instrument. The IArComms communicates with
  /// an instrument over a serial port or an ethernet link.
  /// The IArComms can only execute a function when it is available, and the instrument
  /// is able to process the command. The instrument sends a reply for each request.
  /// The communications framework cannot predict the timing of instrument commands or reply
  /// messages.The <see cref="CommsRequest"/> class uses the <see cref="IArComms"/> interface
  /// to wait for a communications function to become available, send a command to an instrument,
  /// wait for the instrument to reply, and return the function reply to the instrument.
  /// </summary>
  public class CommsRequestBytes : CommsRequest
  {
    #region Construction
    /// <summary>
    /// Create a <see cref="CommsRequestBytes"/> object.
    /// </summary>
    /// <param name="commandToSend">The command to send to the instrument.</param>
    /// <param name="requestFlags">The type of request. See <see cref="CommsRequestFlags"/> for details.</param>
    /// <param name="instrument">The instrument used to communicate with an instrument.</param>
    /// <param name="byteCount">The number of bytes expected in the reply.</param>
    /// <exception cref="ArgumentNullException">
    /// <para><paramref name="instrument"/> parameter is <b>null</b>.</para>
    /// <para><paramref name="commandToSend"/> is <b>null</b> or empty.</para>
    /// </exception>
    public CommsRequestBytes(string commandToSend, CommsRequestFlags requestFlags,
			ArInstrumentBase instrument, int byteCount)
      : base(commandToSend, requestFlags, instrument.Comms)
    {
      ByteCount = byteCount;
      ReadingData = true;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the number of bytes to read from the instrument.
    /// </summary>
    public int ByteCount { get; set; }

    /// <summary>
    /// Data is either read from the instrument or sent to the instrument.
    /// </summary>
    private bool ReadingData { get; set; }

    /// <summary>
    /// Gets or sets the data to write to the instrument
    /// </summary>
    private string Data { get; set; }
    #endregion

    #region Request methods
		/// <summary>
		/// Wait for instrument replies.
		/// </summary>
		/// <param name="flags">Request flags.</param>
		/// <returns>The comms error that occurred (or no error).</returns>
    protected override ArCommsErrorCode WaitForReplies(CommsRequestFlags flags)
    {
			// Assume there will be no errors.
			ArCommsErrorCode commsErrorCode = ArCommsErrorCode.None;
      
			// When sending data, a single write replaces reading replies, and its result is not
			// checked.
			if (ReadingData)
			{
				// Wait until we have all of the data or a timeout occurs.
				while (!AllDataReceived)
				{
          // Wait for a message.
          if (Comms.ReadBytes(ByteCount))
          {
            // Get the data from the buffer.
            string reply = Comms.GetBytes(ByteCount);

            // Unlike line replies, an empty byte block also ends the read, and it ends it without
            // an error.
            if (!string.IsNullOrEmpty(reply))
            {
              // Process the reply.
              commsErrorCode = ProcessReply(reply);
              if (commsErrorCode != ArCommsErrorCode.None)
                break;
            }
            else
              // No more data.
              break;
          }
          else
          {
            // There was an error.
            commsErrorCode = (ArCommsErrorCode)Comms.LastErrorCode;
            break;
          }
				}
			}
			else
				Comms.SendCommand(Data);

      return commsErrorCode;
    }

    /// <summary>
    /// Write data to the instrument
    /// </summary>
    /// <param name="data">the data to write to the instrument</param>
    public ActualCommsError SendData(string data)
    {
      ReadingData = false;
      // With zero replies expected, AllDataReceived is already true, so no read is waited for.
      // ReadingData stays false afterwards, so every later Request on this object sends data
      // instead of reading it.
      ExpectedReplyCount = 0;
      Data = data;

      return Request();
    }
    #endregion
  }
}
