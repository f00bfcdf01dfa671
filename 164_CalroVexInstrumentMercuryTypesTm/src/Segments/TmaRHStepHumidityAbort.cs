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
	/// TmaRHStepHumidityAbort
	/// </summary>
	public class TmaRHStepHumidityAbort : InstrumentItemSegment
	{
		/// <summary>
		/// Payload is 24 bytes: five 4-byte floats, then one 4-byte unsigned integer, in the order
		/// ReadFromBinary uses.
		/// </summary>
		private const int _length = 24;

		/// <summary>
		/// Length
		/// </summary>
		public override int Length => base.Length + _length;

		/// <summary>
		/// HumidityStep
		/// </summary>
		public float HumidityStep { get; set; }

		/// <summary>
		/// Time
		/// </summary>
		public float Time { get; set; }

		/// <summary>
		/// FinalHumidity
		/// </summary>
		public float FinalHumidity { get; set; }

		/// <summary>
		/// ThresholdWeightChange
		/// </summary>
		public float ThresholdWeightChange { get; set; }

		/// <summary>
		/// DurationWeightChange
		/// </summary>
		public float DurationWeightChange { get; set; }

		/// <summary>
		/// SignalToMonitor
		/// </summary>
		public UInt32 SignalToMonitor { get; set; }

		/// <summary>
		/// The Constructor
		/// </summary>
		public TmaRHStepHumidityAbort()
			: base((uint) ExperimentRampSignalTypes.TmaRHStepHumidityAbort)
		{
			Name = nameof(TmaRHStepHumidityAbort);
			// Unlike the other segments, this display name is a literal key rather than a
			// localized resource.
			UserName = "USER.TmaRHStepHumidityAbort";
		}

		/// <summary>
		/// List the indexable items
		/// </summary>
		public override List<string> Parms => new List<string>(new[] { "HumidityStep", "Time", "FinalHumidity", "ThresholdWeightChange", "DurationWeightChange", "SignalToMonitor" });

		/// <summary>
		/// The indexer
		/// </summary>
		public override float this[string index]
		{
			get
			{
				switch (index)
				{
					case "HumidityStep": return HumidityStep;
					case "Time": return Time;
					case "FinalHumidity": return FinalHumidity;
					case "ThresholdWeightChange": return ThresholdWeightChange;
					case "DurationWeightChange": return DurationWeightChange;
					// The unsigned value is widened to float. Values above 2^24 may lose
					// precision, for example 16777217 reads back as 16777216.
					case "SignalToMonitor": return SignalToMonitor;
					default: throw new ArgumentException($"{nameof(TmaRHStepHumidityAbort)} unknown parm:{index}");
				}
			}
			set
			{
				switch (index)
				{
					case "HumidityStep": HumidityStep = value; break;
					case "Time": Time = value; break;
					case "FinalHumidity": FinalHumidity = value; break;
					case "ThresholdWeightChange": ThresholdWeightChange = value; break;
					case "DurationWeightChange": DurationWeightChange = value; break;
					// The float is truncated toward zero when cast, so 3.9 is stored as 3. A
					// negative or out-of-range value gives an unspecified result in an unchecked
					// context.
					case "SignalToMonitor": SignalToMonitor = (uint)value; break;
					default: throw new ArgumentException($"{nameof(TmaRHStepHumidityAbort)} unknown parm:{index}");
				}
			}
		}

		/// <summary>
		///     Read the object state from a stream
		/// </summary>
		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// Read order must follow the wire layout. The five floats come before the unsigned
			// SignalToMonitor, which is last.
			base.ReadFromBinary(reader, instrumentVersion);
			HumidityStep = reader.ReadSingle();
			Time = reader.ReadSingle();
			FinalHumidity = reader.ReadSingle();
			ThresholdWeightChange = reader.ReadSingle();
			DurationWeightChange = reader.ReadSingle();
			SignalToMonitor = reader.ReadUInt32();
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
			writer.WriteField(id, Fields.HumidityStep, HumidityStep, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			writer.WriteField(id, Fields.Time, Time, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			writer.WriteField(id, Fields.FinalHumidity, FinalHumidity, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			writer.WriteField(id, Fields.ThresholdWeightChange, ThresholdWeightChange, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			writer.WriteField(id, Fields.DurationWeightChange, DurationWeightChange, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			// SignalToMonitor is written as an unsigned integer, not a float, keeping the same
			// type it is read with.
			writer.WriteField(id, Fields.SignalToMonitor, SignalToMonitor, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			return id;
		}

		/// <summary>
		///     String Conversion
		/// </summary>
		public override string ToString()
		{
			// Values are printed without labels or units, in the same order as Parms.
			return $"{UserName} {HumidityStep} {Time} {FinalHumidity} {ThresholdWeightChange} {DurationWeightChange} {SignalToMonitor}";
		}

		/// <summary>
		///     Deep clone this object. If object identity is a requirement, we'll have to
		///         know more about object graphs and use the template method pattern to
		///         build clone implementations on the basis of a copy constructor.
		/// </summary>
		public override object Clone()
		{
			var clone = new TmaRHStepHumidityAbort();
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
			var item = o as TmaRHStepHumidityAbort;
			CheckParameter.ForAsFailure(item);
			HumidityStep = item.HumidityStep;
			Time = item.Time;
			FinalHumidity = item.FinalHumidity;
			ThresholdWeightChange = item.ThresholdWeightChange;
			DurationWeightChange = item.DurationWeightChange;
			SignalToMonitor = item.SignalToMonitor;
		}
	}
}
