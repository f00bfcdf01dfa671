using System;
using System.ComponentModel;
using System.Diagnostics;

using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentARComms
{
	/// <summary>
	/// The <see cref="CommsValueRequest"/> class uses the <see cref="IArComms"/> interface to generate
	/// and communicate with an instrument. The IArComms communicates with
	/// an instrument over a serial port or an ethernet link.
	/// The IArComms can only execute a function when it is available, and the instrument
	/// is able to process the command. The instrument sends a reply for each request.
	/// The communications framework cannot predict the timing of instrument commands or reply
	/// messages.The <see cref="CommsRequest"/> class uses the <see cref="IArComms"/> interface
	/// to wait for a communications function to become available, send a command to an instrument,
	/// wait for the instrument to reply, and return the function reply to the instrument.
	/// </summary>
	/// <remarks>
	/// This class serves as a base for other command communication objects.
	/// This <see cref="CommsValueRequest"/> class does not generate its own
	/// commands to an instrument, that function is left to the command communication objects that
	/// derive from the <see cref="CommsValueRequest"/> class.
	/// </remarks>
	public class CommsValueRequest : CommsRequest
	{
		#region Construction
		/// <summary>
		/// Create a <see cref="CommsValueRequest"/> object.
		/// </summary>
		/// <remarks>
		/// This constructor will not generate a compiler warning because
		/// the objects that derive from the <see cref="CommsValueRequest"/> class will
		/// generate commands and therefore should not display compiler warnings for this
		/// command.
		/// </remarks>
		/// <param name="commandToSend">The command to send request.</param>
		/// <param name="requestFlags">The type of request. See <see cref="CommsRequestFlags"/> for details.</param>
		/// <param name="commsToUse">The object used to communicate with an instrument</param>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="commsToUse"/> is <b>null</b>.</para>
		/// <para><paramref name="commandToSend"/> is <b>null</b> or empty.</para>
		/// </exception>
		public CommsValueRequest([Localizable(false)]string commandToSend,
			CommsRequestFlags requestFlags, IArComms commsToUse)
			:
			base(commandToSend, requestFlags, commsToUse)
		{ }

		/// <summary>
		/// Create a <see cref="CommsValueRequest"/> object.
		/// </summary>
		/// <remarks>
		/// This constructor will not generate a compiler warning because
		/// the objects that derive from the <see cref="CommsValueRequest"/> class will
		/// generate commands and therefore should not display compiler warnings for this
		/// command.
		/// </remarks>
		/// <param name="commandToSend">The command to send to the instrument.</param>
		/// <param name="requestFlags">The type of request. See <see cref="CommsRequestFlags"/> for details.</param>
		/// <param name="instrument">The instrument used to communicate with an instrument.</param>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="instrument"/> parameter is <b>null</b>.</para>
		/// <para><paramref name="commandToSend"/> is <b>null</b> or empty.</para>
		/// </exception>
		public CommsValueRequest(
			[Localizable(false)]string commandToSend, CommsRequestFlags requestFlags,
			ArInstrumentBase instrument)
			: base(commandToSend, requestFlags, instrument)
		{ }

		/// <summary>
		/// Create a <see cref="CommsValueRequest"/> object.
		/// </summary>
		/// <remarks>
		/// This constructor will not generate a compiler warning because
		/// the objects that derive from the <see cref="CommsValueRequest"/> class will
		/// generate commands and therefore should not display compiler warnings for this
		/// command.
		/// </remarks>
		/// <param name="commandToSend">The command to send to the instrument.</param>
		/// <param name="requestFlags">The type of request. See <see cref="CommsRequestFlags"/> for details.</param>
		/// <param name="instrument">The instrument used to communicate with an instrument.</param>
		/// <param name="replyCount">The number of replies that are expected.</param>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="instrument"/> parameter is <b>null</b>.</para>
		/// <para><paramref name="commandToSend"/> is <b>null</b> or empty.</para>
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="replyCount"/> is less than <b>0</b>.
		/// </exception>
		public CommsValueRequest(
			[Localizable(false)]string commandToSend, CommsRequestFlags requestFlags,
			ArInstrumentBase instrument, int replyCount)
			: base(commandToSend, requestFlags, instrument, replyCount)
		{ }
		
		/// <summary>
		/// Create a <see cref="CommsValueRequest"/> object
		/// </summary>
		/// <param name="commsToUse">The communication object that is used when sending commands to an instrument.</param>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="commsToUse"/> is <b>null</b>.</para>
		/// </exception>
		public CommsValueRequest(ArComms commsToUse)
			:
			base(commsToUse)
		{ }

		/// <summary>
		/// Create a <see cref="CommsValueRequest"/> object.
		/// </summary>
		/// <param name="instrument">The instrument that generates events.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="instrument"/> is <b>null</b>.
		/// </exception>
		public CommsValueRequest(ArInstrumentBase instrument)
			: base(instrument)
		{ }

		/// <summary>
		/// Create a <see cref="CommsValueRequest"/> object for derived classes.
		/// </summary>
		protected CommsValueRequest()
		{ }
		#endregion

		#region Properties
		/// <summary>
		/// Get a flag that indicates that there is a reply to the last command.
		/// </summary>
		public bool HasReply
		{
			get
			{
				// Only the first reply is read by the value properties; any later replies are
				// ignored there.
				return ReplyCount > 0;
			}
		}

		/// <summary>
		/// The value of the _request as a double.
		/// </summary>
		/// <remarks>
		/// <paramref name="value"/> will be set to <see cref="double.NaN"/> if there
		/// is no reply from the instrument.
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="value"/> is not the proper type for this value.
		/// </exception>
		public double DoubleValue
		{
			get
			{
				// NaN marks that there was no reply, an empty reply, or a reply that could not be
				// parsed. It is not an instrument value.
				double value = Double.NaN;

				// See if a reply has been obtained.
				if (HasReply)
				{
					// Get the reply from the instrument.
					string reply = GetReply(0);

					// See if the reply is not empty.
					if (!string.IsNullOrEmpty(reply))
					{
						double v;

						// Parse the message.
						if (TryParse(reply, out v))
						{
							// Set the value.
							value = v;
						}
						else
						{
							// Fail gracefully?
							Debug.Assert(false);
						}
					}
				}

				return value;
			}
		}

		/// <summary>
		/// The value of the _request as an integer.
		/// </summary>
		/// <remarks>
		/// <paramref name="value"/> will be set to <see cref="int.MinValue"/> if there
		/// is no reply from the instrument.
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="value"/> is not the proper type for this value.
		/// </exception>
		public int IntValue
		{
			get
			{
				// int.MinValue marks that there was no reply, an empty reply, or a reply that
				// could not be parsed. Callers must not treat it as a reading.
				int value = int.MinValue;

				// See if a reply has been obtained.
				if (HasReply)
				{
					// Get the reply from the instrument.
					string reply = GetReply(0);

					// See if the reply is not empty.
					if (!string.IsNullOrEmpty(reply))
					{
						int v;

						// Parse the message.
						if (TryParse(reply, out v))
						{
							// Set the value.
							value = v;
						}
						else
						{
							// Fail gracefully?
							Debug.Assert(false);
						}
					}
				}

				return value;
			}
		}

		/// <summary>
		/// The value of the _request as a long integer.
		/// </summary>
		/// <remarks>
		/// <paramref name="value"/> will be set to <see cref="long.MinValue"/> if there
		/// is no reply from the instrument.
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="value"/> is not the proper type for this value.
		/// </exception>
		public long LongValue
		{
			get
			{
				// long.MinValue marks that there was no reply, an empty reply, or a reply that
				// could not be parsed.
				long value = long.MinValue;

				// See if a reply has been obtained.
				if (HasReply)
				{
					// Get the reply from the instrument.
					string reply = GetReply(0);

					// See if the reply is not empty.
					if (!string.IsNullOrEmpty(reply))
					{
						long v;

						// Parse the message.
						if (TryParse(reply, out v))
						{
							// Set the value.
							value = v;
						}
						else
						{
							// Fail gracefully?
							Debug.Assert(false);
						}
					}
				}

				return value;
			}
		}

		/// <summary>
		/// The value of the _request as an string.
		/// </summary>
		/// <remarks>
		/// <paramref name="value"/> will be set to <b>null</b> if there
		/// is no reply from the instrument.
		/// </remarks>
		public string StringValue
		{
			get
			{
				// Returns the first reply without changes. It can be empty; null means no reply
				// was received.
				return HasReply ? GetReply(0) : null;
			}
		}

		#region Methods for getting request values.
		/// <summary>
		/// Get a double with an error from a communication function request.
		/// </summary>
		/// <returns>The double with its comms error.</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="value"/> does not contain the expected type.
		/// </exception>
		public CommsReply<double> GetDoubleReply()
		{
			// The value is read before the error, so a NaN value together with an error shows why
			// the value is missing.
			return new CommsReply<double>(DoubleValue, RequestError);
		}

		/// <summary>
		/// Get an integer with an error from a communication function request.
		/// </summary>
		/// <returns>The integer with its comms error.</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="value"/> does not contain the expected type.
		/// </exception>
		public CommsReply<int> GetIntReply()
		{
			return new CommsReply<int>(IntValue, RequestError);
		}
		#endregion

		/// <summary>
		/// Extract the <see cref="double"/> value from the request.
		/// </summary>
		/// <param name="commsError">The comms error.</param>
		/// <returns>The <see cref="double"/> value from the request.</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="value"/> does not contain the expected type.
		/// </exception>
		public double ExtractDoubleRequestValue(ActualCommsError commsError)
		{
			double value;

			// See if there was not an error.
			if (commsError.IsNoError)
			{
				// Extract the value from the request.
				value = DoubleValue;
			}
			else
			{
				// Use a default value.
				value = 0.0;
			}

			return value;
		}
		
		/// <summary>
		/// Extract the <see cref="int"/> value from the request.
		/// </summary>
		/// <param name="commsError">The comms error.</param>
		/// <returns>The <see cref="int"/> value from the request.</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="value"/> does not contain the expected type.
		/// </exception>
		public int ExtractIntRequestValue(ActualCommsError commsError)
		{
			int value;

			// See if there was not an error.
			if (commsError.IsNoError)
			{
				// Extract the value from the request.
				value = IntValue;
			}
			else
			{
				// Use a default value.
				value = 0;
			}

			return value;
		}
		#endregion
	}
}
