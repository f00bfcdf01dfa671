namespace CalroVex.InstrumentMercuryTypesTma.Segments
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using CommonComponents.General;
	using Common.LegacyTriFileFormat;
	using Common.PublicInterfaces.CommonComponents.General.FastSerialization;
	using ThermalResources.Properties;
	using Immutable2;
	using Thermal.Mercury.InstrumentSupport;
	using MercuryDeviceSupport;

	/// <summary>
	/// TmaRHAbort
	/// </summary>
	public class TmaRHAbort : InstrumentItemSegment
	{
		/// <summary>
		/// Payload is 12 bytes: a 4-byte unsigned SignalToMonitor, then two 4-byte floats.
		/// </summary>
		private const int _length = 12;

		/// <summary>
		/// Length
		/// </summary>
		public override int Length => base.Length + _length;

		/// <summary>
		/// SignalToMonitor
		/// </summary>
		public UInt32 SignalToMonitor { get; set; }

		/// <summary>
		/// Threshold
		/// </summary>
		public float Threshold { get; set; }

		/// <summary>
		/// Duration
		/// </summary>
		public float Duration { get; set; }

		/// <summary>
		/// The Constructor
		/// </summary>
		public TmaRHAbort()
			: base(196666u)
		{
			// This constructor passes a numeric signal type directly instead of an enum member.
			// The value must match what the instrument expects for this segment.
			Name = nameof(TmaRHAbort);
			UserName = "USER.TmaRHAbort";
		}

		/// <summary>
		/// List the indexable items
		/// </summary>
		public override List<string> Parms => new List<string>(new[] { "SignalToMonitor", "Threshold", "Duration" });

		/// <summary>
		/// The indexer
		/// </summary>
		public override float this[string index]
		{
			get
			{
				switch (index)
				{
					case "SignalToMonitor":
						// Returned as a float, so precision is lost above 2^24.
						return SignalToMonitor;
					case "Threshold":
						return Threshold;
					case "Duration":
						return Duration;
					default: throw new ArgumentException($"{Name} unknown parm:{index}");
				}
			}
			set
			{
				switch (index)
				{
					case "SignalToMonitor":
						// The cast truncates the fractional part. A negative value does not yield
						// a meaningful code.
						SignalToMonitor = (uint)value;
						break;
					case "Threshold":
						Threshold = value;
						break;
					case "Duration":
						Duration = value;
						break;
					default:
						throw new ArgumentException($"{Name} unknown parm:{index}");
				}
			}
		}

		/// <summary>
		///     Read the object state from a stream
		/// </summary>
		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);
			// In this segment SignalToMonitor comes first in the stream, unlike in
			// TmaRHStepHumidityAbort, where it comes last.
			SignalToMonitor = reader.ReadUInt32();
			Threshold = reader.ReadSingle();
			Duration = reader.ReadSingle();
		}

		/// <inheritdoc />
		/// <summary>
		///     Writes this object.
		/// </summary>
		/// <param name="writer">A writer to write to</param>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			var id = writer.GetNextEntityId(entityIdToUse);
			base.Write(writer, context, id);
			writer.WriteField(id, Fields.SignalToMonitor, SignalToMonitor, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			// Threshold is written under the ThresholdSingle field key, not a key named Threshold.
			writer.WriteField(id, Fields.ThresholdSingle, Threshold, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			writer.WriteField(id, Fields.Duration, Duration, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			return id;
		}

		/// <summary>
		///     String Conversion
		/// </summary>
		public override string ToString()
		{
			// Unlike most segments, this text omits UserName and the base description.
			return
				$" SignalToMonitor:{SignalToMonitor} Threshold:{Threshold} Duration: {Duration}";
		}

		/// <summary>
		///     Deep clone this object. If object identity is a requirement, we'll have to
		///         know more about object graphs and use the template method pattern to
		///         build clone implementations on the basis of a copy constructor.
		/// </summary>
		public override object Clone()
		{
			var clone = new TmaRHAbort();
			clone.CopyFrom(this);
			return clone;
		}

		/// <summary>
		/// Copy from another object
		/// </summary>
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);
			var item = o as TmaRHAbort;
			CheckParameter.ForAsFailure(item);
			SignalToMonitor = item.SignalToMonitor;
			Threshold = item.Threshold;
			Duration = item.Duration;
		}
	}
}
