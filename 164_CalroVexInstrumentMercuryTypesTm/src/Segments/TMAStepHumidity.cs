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
	using Thermal.Mercury.InstrumentMercuryTypes.Segments;
	using MercuryDeviceSupport;

	/// <summary>
	/// TMAStepHumidity
	/// </summary>
	public class TMAStepHumidity : InstrumentItemSegment
	{
		/// <summary>
		/// Payload is 12 bytes: three floats in the order HumidityStep, Time, FinalHumidity.
		/// </summary>
		const int _length = 12;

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
		/// The Constructor
		/// </summary>
		public TMAStepHumidity()
			: base((uint)ExperimentStepSignalTypes.TmaStepHumidity)
		{
			Name = nameof(TMAStepHumidity);
			// The display name comes from localized resources.
			UserName = Resources.Step;
		}

		/// <summary>
		/// List the indexable items
		/// </summary>
		public override List<string> Parms => new List<string>(new[] {"HumidityStep", "Time", "FinalHumidity"});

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
					// The getter's error message names MercuryStepSegment, while the setter's
					// names this class.
					default: throw new ArgumentException($"{nameof(MercuryStepSegment)} unknown parm:{index}");
				}
			}
			set
			{
				switch (index)
				{
					case "HumidityStep":
						HumidityStep = value;
						break;
					case "Time":
						Time = value;
						break;
					case "FinalHumidity":
						FinalHumidity = value;
						break;
					default:
						throw new ArgumentException($"{nameof(TMAStepHumidity)} unknown parm:{index}");
				}
			}
		}

		/// <summary>
		///     Read the object state from a stream
		/// </summary>
		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// The base fields must be consumed first. The three floats then follow in the order
			// given by _length.
			base.ReadFromBinary(reader, instrumentVersion);

			HumidityStep = reader.ReadSingle();
			Time = reader.ReadSingle();
			FinalHumidity = reader.ReadSingle();
		}

		/// <inheritdoc />
		/// <summary>
		///     Writes this object.
		/// </summary>
		/// <param name="writer">A writer to write to</param>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			var id = writer.GetNextEntityId(entityIdToUse);
			// The base fields go under the same id as this segment's fields.
			base.Write(writer, context, id);
			writer.WriteField(id, Fields.HumidityStep, HumidityStep, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			writer.WriteField(id, Fields.Time, Time, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			writer.WriteField(id, Fields.FinalHumidity, FinalHumidity, TargetFormatFlags.Binary | TargetFormatFlags.Text);

			return id;
		}

		/// <summary>
		///     String Conversion
		/// </summary>
		public override string ToString()
		{
			return
				$"{UserName} {HumidityStep} {Resources.PercentRHUnit} {Resources.For} {Time} {Resources.minutes} {Resources.to} {FinalHumidity} {Resources.PercentRHUnit}";
		}

		/// <summary>
		/// Copy from another object
		/// </summary>
		public override void CopyFrom(object o)
		{
			// The base copy runs before the null and type checks on the argument.
			base.CopyFrom(o);
			CheckParameter.ForNull(o);
			var item = o as TMAStepHumidity;
			CheckParameter.ForAsFailure(item);
			HumidityStep = item.HumidityStep;
			Time = item.Time;
			FinalHumidity = item.FinalHumidity;
		}

		/// <summary>
		///     Deep clone this object. If object identity is a requirement, we'll have to
		///         know more about object graphs and use the template method pattern to
		///         build clone implementations on the basis of a copy constructor.
		/// </summary>
		public override object Clone()
		{
			var clone = new TMAStepHumidity();
			clone.CopyFrom(this);
			return clone;
		}
	}
}
