namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using CalroVex;
	using CalroVex.MercuryDeviceSupport;

	/// <summary>
	/// Obtains AutoSampler types from the instrument with offset values
	/// </summary>
	public class DscAutoSamplerGetGripperClosedOffsetsResponse : MercuryResponse
	{
		#region Public Properties
		/// <summary>
		/// Gets the sampler offsets.
		/// </summary>
		/// <value>The list of offsets used during sample pan identification</value>
		public List<int> SamplerOffsets { get; private set; } = new List<int>();
		#endregion Public Properties

		#region Private Methods
		/// <summary>
		/// The response always holds exactly this many 32-bit offsets, one per pan type, which is
		/// 140 bytes after the header.
		/// </summary>
		private const int NUM_PAN_TYPES = 35;

		/// <summary>
		/// Clones the specified parameter.
		/// </summary>
		/// <returns>An object representing a duplicate of this thing.</returns>
		public override object Clone()
		{
			DscAutoSamplerGetGripperClosedOffsetsResponse response = new DscAutoSamplerGetGripperClosedOffsetsResponse();
			response.CopyFrom(this);
			return response;
		}

		/// <summary>
		/// Performs deep copy of offsets.
		/// </summary>
		/// <param name="o">The object to be copied from</param>
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			DscAutoSamplerGetGripperClosedOffsetsResponse response = o as DscAutoSamplerGetGripperClosedOffsetsResponse;
			// A new list is built, so the clone's offsets do not share storage with the source. A
			// null or wrong-type argument throws NullReferenceException here because there is no
			// CheckParameter guard.
			SamplerOffsets = new List<int>(response.SamplerOffsets);
		}

		/// <summary>
		/// Reads from binary.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// The list is cleared first so that re-reading into the same instance does not append
			// a second set of 35 values.
			this.SamplerOffsets.Clear();
			base.ReadFromBinary(reader, instrumentVersion);
			int iter = 0;

			// The loop reads a fixed count and no length prefix. A short payload throws
			// EndOfStreamException and leaves a partial list.
			while (iter < NUM_PAN_TYPES)
			{

				int val = reader.ReadInt32();
				this.SamplerOffsets.Add(val);
				iter++;
			}
		}

		/// <summary>
		/// Returns string representation of the DscAutoSamplerGetGripperClosedOffsetsResponse.
		/// </summary>
		/// <returns>String indicating DscAutoSamplerGetGripperClosedOffsetsResponse.</returns>
		public override string ToString()
		{
			return "DscAutoSamplerGetGripperClosedOffsetsResponse";
		}
		#endregion Private Methods
	}
}
