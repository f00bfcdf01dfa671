/*
 * Represents the fixed 8-byte command protocol header and converts it to and from bytes. Serialize
 * writes the protocol version byte, the two BitConverter bytes of CommandId, the four of
 * BufferSize and then the status byte. Deserialize reads the same offsets 0, 1, 3 and 7 back. Both
 * use BitConverter, so the multi-byte fields follow the machine's byte order; for example,
 * CommandId 0x0102 becomes 02 01 on a little-endian host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models
{
	public sealed class CommandProtocolHeader : ICommandProtocolModel
	{
		public static CommandProtocolHeader Deserialize(Immutable2.IImmutableList<byte> bytes)
		{
			// Fewer than eight bytes yields null rather than an exception, and any bytes after the
			// eighth are ignored.
			if(bytes.Count < 8)
			{
				return null;
			}

			return new CommandProtocolHeader(
				bytes[0],
				BitConverter.ToInt16(bytes.Slice(1, 2).ToArray(), 0),
				BitConverter.ToInt32(bytes.Slice(3, 4).ToArray(), 0),
				bytes[7]);
		}

		public CommandProtocolHeader(byte protocolVersion, short commandId, int bufferSize, byte statusCode)
		{
			ProtocolVersion = protocolVersion;
			CommandId = commandId;
			BufferSize = bufferSize;
			StatusCode = statusCode;
		}

		public byte ProtocolVersion { get; private set; }
		public short CommandId { get; private set; }
		public int BufferSize { get; private set; }
		public byte StatusCode { get; private set; }

		public Immutable2.IImmutableList<byte> Serialize() => Immutable2.ImmutableList<byte>.Create(
			(new List<byte>
				{
					ProtocolVersion
				}
				.Concat(BitConverter.GetBytes(CommandId))
				.Concat(BitConverter.GetBytes(BufferSize))
				.Concat(new[]
				{
					StatusCode
				}))
			.ToArray());

		/// <summary>
		/// Formats each field through FormatHelper.DualValues inside braces.
		/// </summary>
		public override string ToString() => "{ " +
		                                     $"{nameof(ProtocolVersion)}: {FormatHelper.DualValues(ProtocolVersion)}, " +
		                                     $"{nameof(CommandId)}: {FormatHelper.DualValues(CommandId)}, " +
		                                     $"{nameof(BufferSize)}: {FormatHelper.DualValues(BufferSize)}, " +
		                                     $"{nameof(StatusCode)}: {FormatHelper.DualValues(StatusCode)}" +
		                                     " }";
	}
}
