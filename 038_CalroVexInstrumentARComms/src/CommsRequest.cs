using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Threading;

using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentARComms
{
  /// <summary>
  /// The <see cref="CommsRequest"/> class uses the <see cref="IArComms"/> interface to generate
  /// and communicate with an instrument. The IArComms communicates with
  /// an instrument over a serial port or an ethernet link.
  /// The IArComms can only execute a function when it is available, and the instrument
  /// is able to process the command. The instrument sends a reply for each request.
  /// The communications framework cannot predict the timing of instrument commands or reply
  /// messages.The <see cref="CommsRequest"/> class uses the <see cref="IArComms"/> interface
  /// to wait for a communications function to become available, send a command to an instrument,
  /// wait for the instrument to reply, and return the function reply to the instrument.
  /// </summary>
  public class CommsRequest
  {
    #region Construction
    /// <summary>
    /// Create a <see cref="CommsRequest"/> object.
    /// </summary>
    /// <param name="commandToSend">The command to send to the instrument.</param>
    /// <param name="requestFlags">The type of request. See <see cref="CommsRequestFlags"/> for details.</param>
    /// <param name="instrument">The instrument used to communicate with an instrument.</param>
    /// <exception cref="ArgumentNullException">
    /// <para><paramref name="instrument"/> parameter is <b>null</b>.</para>
    /// <para><paramref name="commandToSend"/> is <b>null</b> or empty.</para>
    /// </exception>
    public CommsRequest([Localizable(false)]string commandToSend, CommsRequestFlags requestFlags, ArInstrumentBase instrument)
      : this(commandToSend, requestFlags, instrument.Comms)
    { }

    /// <summary>
    /// Create a <see cref="CommsRequest"/> object that expects one or more replies.
    /// </summary>
    /// <param name="commandToSend">The command to send to the instrument.</param>
    /// <param name="requestFlags">The type of request. See <see cref="CommsRequestFlags"/> for details.</param>
    /// <param name="instrument">The instrument used to communicate with an instrument.</param>
    /// <param name="replyCount">The number of replies that are expected.</param>
    /// <exception cref="ArgumentNullException">
    /// <para><paramref name="instrument"/> parameter is <b>null</b>.</para>
    /// <para><paramref name="commandToSend"/> is <b>null</b> or empty.</para>
    /// </exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="replyCount"/> is less than 0.
    /// </exception>
    public CommsRequest(
      [Localizable(false)]string commandToSend, CommsRequestFlags requestFlags,
      ArInstrumentBase instrument, int replyCount)
      : this(commandToSend, requestFlags, instrument)
    {
      // Check for valid values.
      CheckParameter.ForMinimum(replyCount, 0);

      // Set the number of expected replies.
      _expectedReplyCount = replyCount;
    }

    /// <summary>
    /// Create a <see cref="CommsRequest"/> object.
    /// </summary>
    /// <param name="commandToSend">The command to send request.</param>
    /// <param name="requestFlags">The type of request. See <see cref="CommsRequestFlags"/> for details.</param>
    /// <param name="commsToUse">The object used to communicate with an instrument</param>
    /// <exception cref="ArgumentNullException">
    /// <para><paramref name="commsToUse"/> is <b>null</b>.</para>
    /// <para><paramref name="commandToSend"/> is <b>null</b> or empty.</para>
    /// </exception>
    public CommsRequest(
      [Localizable(false)]string commandToSend, CommsRequestFlags requestFlags, IArComms commsToUse)
    {
      // Check for valid values.
      CheckParameter.ForNull(commsToUse);
      
      // Set the command communication object.
      _comms = commsToUse;

      // Set the command to send.
      Command = commandToSend;

      // Save request flags.
      _flags = requestFlags;

      // The reply wait time comes from the comms object, so the comms must be set before this
      // call.
      SetShortTimeout();
    }

    /// <summary>
    /// Create a <see cref="CommsRequest"/> object than expects one or more replies.
    /// </summary>
    /// <param name="commandToSend">The command to send to the instrument.</param>
    /// <param name="requestFlags">The type of request. See <see cref="CommsRequestFlags"/> for details.</param>
    /// <param name="commsToUse">The object used to communicate with an instrument</param>
    /// <param name="replyCount">The number of replies that are expected.</param>
    /// <exception cref="ArgumentNullException">
    /// <para><paramref name="commsToUse"/> is <b>null</b>.</para>
    /// <para><paramref name="commandToSend"/> is <b>null</b> or empty.</para>
    /// </exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="replyCount"/> is less than 0.
    /// </exception>
    public CommsRequest(
      [Localizable(false)]string commandToSend, CommsRequestFlags requestFlags,
      IArComms commsToUse, int replyCount)
      : this(commandToSend, requestFlags, commsToUse)
    {
      // Check for valid values.
      CheckParameter.ForMinimum(replyCount, 0);

      // Set the number of expected replies.
      _expectedReplyCount = replyCount;
    }

    /// <summary>
    /// Create a <see cref="CommsRequest"/> object.
    /// </summary>
    /// <param name="instrument">The instrument used to communicate with an instrument.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="instrument"/> is <b>null</b>.
    /// </exception>
    public CommsRequest(ArInstrumentBase instrument)
      : this(instrument.Comms)
    { }

    /// <summary>
    /// Create a <see cref="CommsRequest"/> object.
    /// </summary>
    /// <param name="commsToUse">The object used to communicate with an instrument.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="commsToUse"/> is <b>null</b>.
    /// </exception>
    public CommsRequest(IArComms commsToUse)
    { 
      // Check for valid values.
      CheckParameter.ForNull(commsToUse);

      // Set the command communication object.
      _comms = commsToUse;

      // The reply wait time comes from the comms object, so the comms must be set before this
      // call.
      SetShortTimeout();
    }

    /// <summary>
    /// Create a <see cref="CommsRequest"/> object for derived classes.
    /// </summary>
    protected CommsRequest()
    { }
    #endregion

    #region Properties
    /// <summary>
    /// The character that separates items in a comms list.
    /// </summary>
    public static char CommsListSeparator
    {
      get
      {
        return ',';
      }
    }

    /// <summary>
    /// The command that will be sent when the <see cref="Request()"/> method is called.
    /// </summary>
    [Localizable(false)]
    public string Command
    {
      get
      { 
        return _command; 
      }
      set
      {
        // Set the message to send.
        CheckParameter.ForNull(value);

        _command = MakeCommandToSend(value);
      }
    }

    /// <summary>
    /// The object used communicate with an instrument.
    /// </summary>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="value"/> is <b>null</b>.
    /// </exception>
    public IArComms Comms
    {
      get 
      { 
        return _comms; 
      }
      set
      {
        CheckParameter.ForNull(value);
        _comms = value;
      }
    }

    /// <summary>
    /// The expected number of replies from instrument.
    /// </summary>
    public virtual int ExpectedReplyCount
    {
      get
      { 
        return _expectedReplyCount; 
      }
      set
      {
        // Check that the number of expected replies is valid.
        CheckParameter.ForOutOfRange(value, 0, int.MaxValue);

        // Set the number of expected replies.
        _expectedReplyCount = value;
      }
    }

    /// <summary>
    /// The maximum number of times to send the message to the instrument.
    /// </summary>
    public virtual int MaxTryCount
    {
      get
      { 
        return _maxTryCount; 
      }
      set
      {
        // Make sure the maximum try count is valid.
        CheckParameter.ForOutOfRange(value, 1, int.MaxValue);

        // Set the maximum number of times to try.
        _maxTryCount = value;
      }
    }

    /// <summary>
    /// The number of replies that have been received.
    /// </summary>
    public virtual int ReplyCount
    {
      get 
      { 
        return _replies.Count; 
      }
    }

    /// <summary>
    /// Communications request flags (<see cref="CommsRequestFlags"/>).
    /// </summary>
    public CommsRequestFlags Flags
    {
      get
      {
        return _flags;
      }
      set
      {
        _flags = value;
      }
    }

    /// <summary>
    /// Indicates that the expected number of replies were received.
    /// </summary>
    public virtual bool AllDataReceived
    {
      get
      { 
        // Uses equality, so a reply count above the expected count never counts as complete.
        return ReplyCount == _expectedReplyCount;
      }
    }

    /// <summary>
    /// The error code from the last comms error.
    /// </summary>
    public ActualCommsError RequestError
    {
      get
      {
        return _requestError; 
      }
      protected set
      {
        _requestError = value;
      }
    }
      
    /// <summary>
    /// The amount of time to wait for replies in milliseconds.
    /// </summary>
    public int TimeoutTime { get; set; }

		/// <summary>
		/// If true then this request will not be automatically processed
		/// </summary>
		public bool Disabled { get; set; }

    /// <summary>
    /// Object that synchronize access to methods.
    /// </summary>
    protected object Key
    {
      get
      { 
        return _key; 
      }
    }

	  /// <summary>
	  /// Get the amount of time to wait for communications access.
	  /// For most requests, the value this timeout is defined by the instrument's comms timeout.
	  /// for some requests, a higher value is required to support extended retries to the instrument.
	  /// </summary>
	  protected int WaitCommsTimeout
	  {
		  get
		  {
			  // Any positive ExtendedWaitTime overrides the comms timeout; the default of -1, or
			  // 0, falls back to the comms timeout.
			  if (ExtendedWaitTime > 0)
				  return ExtendedWaitTime;
			  return _comms.GetTimeoutDuration(Timeout.Infinite);
		  }
	  }

	  /// <summary>
	  /// For requests that must override the default wait comms time, this property defaults to -1.
	  /// If >0, this value will be used by WaitCommsTimeout, over the instrument's comms timeout.
	  /// </summary>
	  public int ExtendedWaitTime {
		  get { return _extendedWaitTime; }
		  set { _extendedWaitTime = value; }
	  }
	  #endregion

		#region Formatting methods
		/// <summary>
		/// Convert a speed value for transmission.
		/// </summary>
		/// <param name="value">The speed value to convert.</param>
		/// <returns>The speed value as a string.</returns>
		public static string FormatValueForComms(double value)
    {
      // Convert the value.
      return value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Convert a speed value for transmission.
    /// </summary>
    /// <param name="value">The speed value to convert.</param>
    /// <param name="format">The format for the value.</param>
    /// <returns>The speed value as a string.</returns>
    public static string FormatValueForComms(double value, string format)
    {
      // Convert the value.
      return value.ToString(format, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Convert a speed value for transmission.
    /// </summary>
    /// <param name="value">The speed value to convert.</param>
    /// <returns>The speed value as a string.</returns>
    public static string FormatValueForComms(int value)
    {
      // Convert the value.
      return value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Convert a long integer value for transmission.
    /// </summary>
    /// <param name="value">The long integer value to convert.</param>
    /// <returns>The integer value as a string.</returns>
    public static string FormatValueForComms(long value)
    {
      // Convert the value.
      return value.ToString(CultureInfo.InvariantCulture);
    }
    #endregion

    #region Methods for appending values to a StringBuilder.
    /// <summary>
    /// Write a speed value and a space in a StringBuilder.
    /// </summary>
    /// <param name="value">The speed value to write.</param>
    /// <param name="builder">The stringBuilder to write the value in.</param>
    public static void AppendListValueForComms(double value, StringBuilder builder)
    {
      CheckParameter.ForNull(builder);
      builder.Append(FormatValueForComms(value));
      builder.Append(" ");
    }

    /// <summary>
    /// Write a speed value in a StringBuilder.
    /// </summary>
    /// <param name="value">The speed value to write.</param>
    /// <param name="builder">The stringBuilder to write the value in.</param>
    public static void AppendValueForComms(double value, StringBuilder builder)
    {
      CheckParameter.ForNull(builder);
      builder.Append(FormatValueForComms(value));
    }

    /// <summary>
    /// Write a speed value in a StringBuilder.
    /// </summary>
    /// <param name="value">The speed value to write.</param>
    /// <param name="format">The format for the value.</param>
    /// <param name="builder">The stringBuilder to write the value in.</param>
    public static void AppendValueForComms(double value, string format, StringBuilder builder)
    {
      CheckParameter.ForNull(builder);
      builder.Append(FormatValueForComms(value, format));
    }

    /// <summary>
    /// Write a speed value and a separator in a StringBuilder.
    /// </summary>
    /// <param name="value">The speed value to write.</param>
    /// <param name="separator">The separator to write</param>
    /// <param name="builder">The stringBuilder to write the value in.</param>
    public static void AppendValueForComms(double value, char separator, StringBuilder builder)
    {
      CheckParameter.ForNull(builder);
      builder.Append(FormatValueForComms(value));
      builder.Append(separator);
    }

    /// <summary>
    /// Write a speed value and a separator in a StringBuilder.
    /// </summary>
    /// <param name="value">The speed value to write.</param>
    /// <param name="format">The format for the value.</param>
    /// <param name="separator">The separator to write</param>
    /// <param name="builder">The stringBuilder to write the value in.</param>
    public static void AppendValueForComms(double value, string format, char separator, StringBuilder builder)
    {
      CheckParameter.ForNull(builder);
      builder.Append(FormatValueForComms(value, format));
      builder.Append(separator);
    }

    /// <summary>
    /// Write an integer and a space in a StringBuilder.
    /// </summary>
    /// <param name="value">The integer to write.</param>
    /// <param name="builder">The stringBuilder to write the value in.</param>
    public static void AppendListValueForComms(int value, StringBuilder builder)
    {
      CheckParameter.ForNull(builder);
      builder.Append(FormatValueForComms(value));
      builder.Append(" ");
    }

    /// <summary>
    /// Write an integer in a StringBuilder.
    /// </summary>
    /// <param name="value">The integer to write.</param>
    /// <param name="builder">The stringBuilder to write the value in.</param>
    public static void AppendValueForComms(int value, StringBuilder builder)
    {
      CheckParameter.ForNull(builder);
      builder.Append(FormatValueForComms(value));
    }

    /// <summary>
    /// Write a long integer in a StringBuilder.
    /// </summary>
    /// <param name="value">The long integer to write.</param>
    /// <param name="builder">The stringBuilder to write the value in.</param>
    public static void AppendValueForComms(long value, StringBuilder builder)
    {
      CheckParameter.ForNull(builder);
      builder.Append(FormatValueForComms(value));
    }

    /// <summary>
    /// Write an integer and a separator in a StringBuilder.
    /// </summary>
    /// <param name="value">The integer to write.</param>
    /// <param name="separator">The separator to write.</param>
    /// <param name="builder">The stringBuilder to write the value in.</param>
    public static void AppendValueForComms(int value, char separator, StringBuilder builder)
    {
      CheckParameter.ForNull(builder);
      builder.Append(FormatValueForComms(value));
      builder.Append(separator);
    }
    #endregion

    #region Text parsing methods.
    /// <summary>
    /// Parse text for a speed value.
    /// </summary>
    /// <param name="text">The text to process.</param>
    /// <param name="value">The speed value.</param>
    /// <returns>True if the text was converted otherwise false.</returns>
    public static bool TryParse(string text, out double value)
    {
      CheckParameter.ForNull(text);
      return double.TryParse(text, NumberStyles.Float, 
        CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Parse text for an integer value.
    /// </summary>
    /// <param name="text">The text to process.</param>
    /// <param name="value">The integer value.</param>
    /// <returns>True if the text was converted otherwise false.</returns>
    public static bool TryParse(string text, out int value)
    {
      CheckParameter.ForNull(text);
      // AllowDecimalPoint accepts "12.0", but "12.5" fails because an integer cannot hold a
      // fractional part.
      return int.TryParse(text, 
        NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
        NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
        CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Parse text for a long integer value.
    /// </summary>
    /// <param name="text">The text to process.</param>
    /// <param name="value">The long integer value.</param>
    /// <returns>True if the text was converted otherwise false.</returns>
    public static bool TryParse(string text, out long value)
    {
	    CheckParameter.ForNull( text );
	    return long.TryParse(text,
		    NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
		    NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
		    CultureInfo.InvariantCulture, out value);

    }

    /// <summary>
    /// Split a reply string at each instance of the comms list separator.
    /// </summary>
    /// <param name="reply">The comms reply.</param>
    /// <returns>An array containing the substrings.</returns>
    public static string[] SplitReply(string reply)
    {
      // Check for valid value.
      CheckParameter.ForNull(reply);

      // Example: "1.5,2,abc" splits into three strings; an empty reply gives one empty string.
      return reply.Split(CommsListSeparator);
    }
    #endregion

    #region Request methods
    /// <summary>
    /// Make a command that can be send to an instrument.
    /// </summary>
    /// <param name="commandToSend">The command to modify.</param>
    /// <returns>A command that can be sent to an instrument</returns>
    public static string MakeCommandToSend(string commandToSend)
    {
      // Check for valid value.
      CheckParameter.ForNull(commandToSend);

      // See if the command ends with the new line character.
      if (commandToSend.EndsWith("\r"))
        return commandToSend;

      return commandToSend + "\r";
    }

    /// <summary>
    /// Wait for the comms to be available, send a command to an instrument and wait for the instrument's reply.
    /// </summary>
    /// <returns>The last system error.</returns>
    public virtual ActualCommsError Request()
    {
      return Request(_command);
    }

    /// <summary>
    /// Wait for the comms to be available, send a command to an instrument and wait for the instrument's reply.
    /// </summary>
    /// <param name="commandToSend">An instrument command without the command termination character'\r'.</param>
    /// <returns>The last system error.</returns>
    public virtual ActualCommsError Request([Localizable(false)]string commandToSend)
    {
      CheckParameter.ForNullOrEmpty(commandToSend);

      // One lock per request keeps the reply list and the request error together while the command
      // runs, so another thread cannot clear or overwrite them partway through.
      lock (Key)
      {
        // The termination character is added here so that error text and traces can still show the
        // command as the caller wrote it.
        string actualCommand = MakeCommandToSend(commandToSend);

        // Clear the reply list.
        _replies.Clear();
        // Assume that there will be no error.
        _requestError = ActualCommsError.NoError;

        // Wait for the comms to be available.
        ArCommsErrorCode commsErrorCode = WaitCommsAvailable(_flags, WaitCommsTimeout);

        // The retry loop and the release of the link run only once the link is held; if it was
        // never acquired, there is nothing to release.
        if (commsErrorCode == ArCommsErrorCode.None)
        {
          // The finally block releases the link even when a send or reconnect throws, so that
          // other requests are not left waiting on it.
          try
          {
            // Cycle through the retries.
            for (int retry = 0; retry < MaxTryCount; retry++)
            {
              // If not connected, clear the last error and reconnect.
              if (!Comms.IsConnected)
              {
                Comms.ClearLastError();
                // A reconnect is tried before each attempt while the link is down, and the stale
                // error is cleared first so it cannot be reported as the result of this attempt.
                Comms.Reconnect();
              }

              // Do the request.
              commsErrorCode = RequestFromInstrument(commandToSend, actualCommand);
              
              // Only a reply timeout leads to another try; success and every other error end the
              // loop. With MaxTryCount at 1 the command is sent once.
              if( commsErrorCode != ArCommsErrorCode.ReplyTimeout )
                break;
            }

          }
          finally
          {
            // Do this regardless of the outcome.
            ClearCommsInUse();
          }
        }
        else if( commsErrorCode != ArCommsErrorCode.UserAborted )
        {
            // The command that still holds the link goes into the wait timeout message, with its
            // trailing carriage return removed; a lone carriage return becomes an empty string.
            string lastSentCommand = _comms.LastCommandSent ?? string.Empty;
            if ( !String.IsNullOrEmpty( lastSentCommand ) )
            {
                if ( lastSentCommand.EndsWith( "\r" ) )
                {
                    lastSentCommand = lastSentCommand.Length > 1
                        ? lastSentCommand.Substring( 0, lastSentCommand.Length - 1 )
                        : string.Empty;
                }
            }
            // Every failure to get the link except a user abort is reported as a wait timeout,
            // whatever code the wait returned.
            SetLastError( ArCommsErrorCode.WaitTimeout, Properties.Resources.WaitTimeoutError,
                actualCommand, lastSentCommand );
        }
        else
            SetLastError( commsErrorCode, string.Empty, string.Empty );
        
        // Handle the event when the request is completed.
        if (commsErrorCode == ArCommsErrorCode.None)
          OnCompleteRequest();

        // Return the error from the communications request.
        return _requestError;
      }// end lock
    }

    /// <summary>
    /// Get a reply from the instrument.
    /// </summary>
    /// <param name="index">The index of the reply.</param>
    /// <returns>The reply as a string.</returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="index"/> is out of range.
    /// </exception>
    public string  GetReply(int index)
    {
      // The range check reads the count before the lock is taken, so a request running on another
      // thread can clear the list between the check and the read.
      CheckParameter.ForOutOfRange(index, 0, _replies.Count - 1);
      lock (Key)
        return _replies[index];
    }

    /// <summary>
    /// Split a reply from the instrument into substrings.
    /// </summary>
    /// <param name="index">The index of the reply/</param>
    public string[] SplitReply(int index)
    {
      CheckParameter.ForOutOfRange(index, 0, _replies.Count - 1);
      lock( Key )
        return _replies[index].Split( CommsListSeparator );
    }

    /// <summary>
    /// Set a short timeout.
    /// </summary>
    public void SetShortTimeout()
    {
      // The value returned depends on the comms object; Timeout.Infinite is -1, so this passes -1.
      TimeoutTime = _comms.GetTimeoutDuration(Timeout.Infinite);
    }

    /// <summary>
    /// Set a long timeout.
    /// </summary>
    public void SetLongTimeout()
    {
      // Timeout.Infinite * 2 is -2; the comms object decides which duration that selects.
      TimeoutTime = _comms.GetTimeoutDuration(Timeout.Infinite * 2);
    }

    /// <summary>
    /// Return the instrument command as a string.
    /// </summary>
    /// <returns>The command as a string.</returns>
    public override string ToString()
    {
      return "Comms Request - " + Command;
    }

    /// <summary>
    /// Send a command to the instrument.
    /// </summary>
    protected virtual bool SendCommand(string text)
    {
      CheckParameter.ForNull(Comms);
      CheckParameter.ForNullOrEmpty(text);
      return Comms.SendCommand(text);
    }

    /// <summary>
    /// Called when reply(s) has been recieved
    /// </summary>
    protected void OnRepliesCompleted()
    {
      CheckParameter.ForNull(Comms);
      // Check to see if the communications request was aborted.
      if ((_flags & CommsRequestFlags.CheckUserAbort) != 0 && Comms.UserAborted)
      {
        _requestError = ActualCommsError.UserAbort;
        Comms.UserAborted = false;
      }
    }

    /// <summary>
    /// Called after the for the instrument has responded to a command is complete.
    /// </summary>
    /// <remarks>
    /// For normal requests, this method will be called after an instrument cancels a command.
    /// The comms will have <see cref="IArComms.UserAborted"/> set to <c>true</c> when a
    /// request is cancelled.
    /// </remarks>
    protected virtual void OnCompleteRequest()
    { 
    }

    /// <summary>
    /// Wait for the communications object to be available.
    /// </summary>
    /// <param name="requestFlags">The request flags.</param>
    /// <param name="timeoutTime">The amount of time to wait for the comms object to become available.</param>
    /// <returns>The comms error that occurred (or no error).</returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="timeoutTime"/> is a negative value.
    /// </exception>
    protected ArCommsErrorCode WaitCommsAvailable(CommsRequestFlags requestFlags, int timeoutTime)
    {
      // Check that the time out time is valid.
      CheckParameter.ForMinimum(timeoutTime, 0);

      // Assume that there will be no comms errors.
      ArCommsErrorCode commsError = ArCommsErrorCode.None;

      // See if the comms must be allocated to the object.
      bool alreadyInUse = (requestFlags & CommsRequestFlags.AlreadyHaveComms) != 0;

      // With AlreadyHaveComms set, the caller already holds the link, so no wait is made and None
      // is returned.
      if (!alreadyInUse)
      {
        int retryCount = 0;
        do
        {
          retryCount++;
          // Wait for the communications link to become available.
          commsError = _comms.WaitCommsAvailable(true, (requestFlags & CommsRequestFlags.CheckUserAbort) != 0, timeoutTime);
          if( commsError != ArCommsErrorCode.None )
            Trace.WriteLine( string.Format( "WCA failed {0} try {1} max {2} last {3} timeout {4} this {5} thread {6}", commsError,
              retryCount, _maxTryCount, _comms.LastCommandSent, timeoutTime, Command, Thread.CurrentThread.Name ) );
        }
        // A user abort stops the waiting at once. Other failures retry until the try count is used
        // up, so the longest total wait is about MaxTryCount times timeoutTime.
        while (commsError != ArCommsErrorCode.None && commsError != ArCommsErrorCode.UserAborted &&
          retryCount < _maxTryCount);
      }

      return commsError;
    }

    /// <summary>
    /// Wait for instrument replies.
    /// </summary>
    /// <param name="requestFlags">Request flags.</param>
    /// <returns>The comms error that occurred (or no error).</returns>
    protected virtual ArCommsErrorCode WaitForReplies(CommsRequestFlags requestFlags)
    {
      // Assume there will be no errors.
      ArCommsErrorCode commsErrorCode = ArCommsErrorCode.None;

      // Wait until we have all of the data or a timeout occurs.
      while (!AllDataReceived)
      {
        // Wait for a message.
        if (_comms.ReadLine(TimeoutTime))
        {
          // Get the first reply from the buffer.
          string reply = _comms.GetString();

          // A null string ends the wait early without an error, so fewer replies than expected can
          // come back with None.
          if (reply != null)
          {
            // Process the reply.
            commsErrorCode = ProcessReply(reply);
            if (commsErrorCode != ArCommsErrorCode.None)
              break;
          }
          else
            // No more replies.
            break;
        }
        else
        {
          // There was an error.
          commsErrorCode = (ArCommsErrorCode)_comms.LastErrorCode;
          // When ReadLine fails, the comms object's last error code becomes the result, and a
          // timeout here is what triggers a retry in Request.
          break;
        }
      }

      return commsErrorCode;
    }

    /// <summary>
    /// Process an instrument reply.
    /// </summary>
    /// <param name="reply">The instrument reply to process.</param>
    /// <returns>The comms error that occurred.</returns>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="reply"/> is <b>null</b>.
    /// </exception>
    protected virtual ArCommsErrorCode ProcessReply(string reply)
    {
      // Check for valid value.
      CheckParameter.ForNull(reply);

      // Add the reply to the list.
      _replies.Add(reply);

      // No errors.
      return ArCommsErrorCode.None;
    }

    /// <summary>
    /// Clear all of the replies.
    /// </summary>
    protected virtual void ClearReplies()
    {
      _replies.Clear();
    }

    /// <summary>
    /// Set the details of a system error (that is not sent by an instrument).
    /// </summary>
    /// <param name="code">The ComsErrorCode</param>
    /// <param name="text">The comms error text.</param>
    /// <param name="commandSent">The communication that caused the problem.</param>
    protected void SetLastError(ArCommsErrorCode code, string text, string commandSent)
    {
      CheckParameter.ForNull(text);
      CheckParameter.ForNull(commandSent);

      // Format the string.
      string errorText = string.Format(text, commandSent);

      // Create the request error.
      _requestError = new ActualCommsError((ushort)code, errorText, commandSent);
    }

    /// <summary>
    /// Set the details of a system error (that is not sent by an instrument).
    /// </summary>
    /// <param name="code">The ComsErrorCode</param>
    /// <param name="text">The comms error text.</param>
    /// <param name="commandSent">The communication that caused the problem.</param>
    /// <param name="extraText">Additional text to go with vommand and exceptionmessage.</param>
    protected void SetLastError(ArCommsErrorCode code, string text, string commandSent, string extraText)
    {
      CheckParameter.ForNull(text);
      CheckParameter.ForNull(extraText);
      CheckParameter.ForNull(commandSent);

      // Format the string.
      string errorText = string.Format(text, commandSent, extraText);

      // Create the request error.
      _requestError = new ActualCommsError((ushort)code, errorText, commandSent);
    }

    /// <summary>
    /// Get the last error from the comms object.
    /// </summary>
    protected void GetLastErrorFromComms()
    { 
      CheckParameter.ForNull(Comms);
      _requestError = Comms.LastError; 
    }

    /// <summary>
    /// Clear the comms object's <see cref="IArComms.CommsInUse"/> property.
    /// </summary>
    protected void ClearCommsInUse()
    {
      CheckParameter.ForNull(Comms);
      // See if the communications link should be cleared.
      if ((Flags & CommsRequestFlags.AlreadyHaveComms) == 0 ||
        (Flags & CommsRequestFlags.ClearCommsInUse) != 0)
      {
        // Mark the communications link as not being used.
        Comms.CommsInUse = false;
      }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Make a Request from the instrument.
    /// </summary>
    /// <param name="commandToSend">The command to send. This parameter is used
    /// to initialize the RequestError property.</param>
    /// <param name="actualCommand">The command to send (must end with the command termination character).</param> 
    /// <returns>The communication error that occurred.</returns>
    /// <exception cref="ArgumentNullException">
    /// <para><paramref name="commandToSend"/> parameter is null or empty.</para>
    /// <para><paramref name="actualCommand"/> parameter is null or empty.</para>
    /// </exception>
    private ArCommsErrorCode RequestFromInstrument(string commandToSend, string actualCommand)
    {
      // Check for valid values.
			CheckParameter.ForNullOrEmpty(commandToSend);
			CheckParameter.ForNullOrEmpty(actualCommand);
      
	    // Stays true on any send, read or acknowledgement failure, so that the comms object's
	    // error becomes the request error.
	    bool useLastError = true;

      // Send the command.
      if (SendCommand(actualCommand))
      {
        // Wait for the initial response (ACK, invalid command or error).
        if (_comms.ReadLine(TimeoutTime))
        {
          // Process the response (initial response).
          ArCommsErrorCode commsErrorCode = _comms.ProcessAck(actualCommand,
            (_flags & CommsRequestFlags.IgnoreInstrumentErrors) != 0);

          // See if there was no error or there was an error in the list of errors that must be expected.
          if (commsErrorCode != ArCommsErrorCode.ReflectedCommand &&
            commsErrorCode != ArCommsErrorCode.CommandError )
          {
            // Save the error.
            ArCommsErrorCode savedError = commsErrorCode;

            // Get any error that was generated.
            GetLastErrorFromComms();

            // Save the instrument error.
            ActualCommsError savedRequestError = (_flags & CommsRequestFlags.IgnoreInstrumentErrors) != 0 ?
              ActualCommsError.NoError : _requestError;

            // Wait for replies from the instrument.
            commsErrorCode = WaitForReplies(_flags);

            // An error from ProcessAck wins over any error from waiting for replies. When the
            // acknowledgement was clean, the request error is reset only if the replies also came
            // in without a comms error.
            if (savedError != ArCommsErrorCode.None)
            {
              // Restore the error generated by _comms.ProcessAck
              _requestError = savedRequestError;
            }
            else
            {
              // See if there was a request error.
              if (commsErrorCode == ArCommsErrorCode.None)
              {
                // No comms error so reset the request error.
                _requestError = ActualCommsError.NoError;
              }
              else if ((ArCommsErrorCode)_requestError.ErrorCode == ArCommsErrorCode.None)
              {
                // Take the reply error from the comms.
                GetLastErrorFromComms();
              }
            }
            
            // Don't use RequestError
            useLastError = false;

            // Handle the event when reply(s) have been received.
            OnRepliesCompleted();
          }
          else
          {
            // Ack processing failed
            Trace.WriteLine("Ack failed " + commsErrorCode +
              " for command " + commandToSend +
              " thread " + Thread.CurrentThread.ManagedThreadId );
          }
        }
        else
        {
          // No reply from instrument
          Trace.WriteLine("No reply for command " + commandToSend +
            " thread " + Thread.CurrentThread.ManagedThreadId );
        }
      }
      else
      {
        // Message sending failed
        Trace.WriteLine("Failed to send command " + commandToSend +
          " thread " + Thread.CurrentThread.ManagedThreadId );
      }

      // The return value is always taken from the request error, so the code returned matches
      // RequestError.
      if (useLastError)
        // Get the error code from the comms.
        GetLastErrorFromComms();

      // Return the error code.
      return (ArCommsErrorCode)_requestError.ErrorCode;
    }
    #endregion

    #region Private Fields
    /// <summary>
    /// Object that synchronize access to methods.
    /// </summary>
    private readonly object _key = new object();

    /// <summary>
    /// The list of instrument replies.
    /// </summary>
    private readonly List<string> _replies = new List<string>();

		/// <summary>
		/// The expected number of replies from instrument.
		/// </summary>
		private int _expectedReplyCount = 1;

		/// <summary>
		/// The maximum number of times to send the message to the instrument.
		/// </summary>
		private int _maxTryCount = 1;

    /// <summary>
    /// The error from the last comms transaction.
    /// </summary>
    private ActualCommsError _requestError = ActualCommsError.NoError;

    /// <summary>
    /// The command to send to the instrument.
    /// </summary>
    private string _command;

    /// <summary>
    /// The object that handles communications with an instrument.
    /// </summary>
    private IArComms _comms;

    /// <summary>
    /// The communication flags (<see cref="CommsRequestFlags"/>).
    /// </summary>
    private CommsRequestFlags _flags;

	  /// <summary>
	  /// -1 means no override; see WaitCommsTimeout.
	  /// </summary>
	  private int _extendedWaitTime = -1;
    #endregion
  }
}
