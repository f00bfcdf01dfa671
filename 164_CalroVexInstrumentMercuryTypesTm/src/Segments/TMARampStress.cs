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
	/// TMARampStress
	/// </summary>
	public class TMARampStress : InstrumentItemSegment
	{
		/// <summary>
		/// Byte count of this segment's own payload: two 4-byte floats, StressRate then
		/// FinalStress. It must stay equal to what ReadFromBinary consumes after the base part.
		/// </summary>
		const int _length = 8;

		/// <summary>
		/// Length
		/// </summary>
		public override int Length => base.Length + _length;

		/// <summary>
		/// StressRate
		/// </summary>
		public float StressRate { get; set; }

		/// <summary>
		/// FinalStress
		/// </summary>
		public float FinalStress { get; set; }

		/// <summary>
		/// The Constructor
		/// </summary>
		public TMARampStress()
			: base((uint)ExperimentRampSignalTypes.TmaRampStress)
		{
			// Name comes from the type name; the display text in UserName comes from localized
			// resources.
			Name = nameof(TMARampStress);
			UserName = Resources.RampStress;
		}

		/// <summary>
		/// List the indexable items
		/// </summary>
		public override List<string> Parms => new List<string>(new[] {"StressRate", "FinalStress"});

		/// <summary>
		/// The indexer
		/// </summary>
		public override float this[string index]
		{
			get
			{
				// The keys here must match the strings listed in Parms. An unknown key throws
				// instead of returning a default.
				switch (index)
				{
					case "StressRate": return StressRate;
					case "FinalStress": return FinalStress;
					default: throw new ArgumentException($"{Name} unknown parm:{index}");
				}
			}
			set
			{
				switch (index)
				{
					case "StressRate":
						StressRate = value;
						break;
					case "FinalStress":
						FinalStress = value;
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
			// The base fields come first in the stream, so the base read must run before this
			// segment's own values. The field order must match the layout counted in _length.
			base.ReadFromBinary(reader, instrumentVersion);
			StressRate = reader.ReadSingle();
			FinalStress = reader.ReadSingle();
		}

		/// <inheritdoc />
		/// <summary>
		///     Writes this object.
		/// </summary>
		/// <param name="writer">A writer to write to</param>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			// Allocate or reuse the entity id first, so that the base fields and this segment's
			// fields are written under the same id.
			var id = writer.GetNextEntityId(entityIdToUse);
			base.Write(writer, context, id);
			writer.WriteField(id, Fields.StressRate, StressRate, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			writer.WriteField(id, Fields.FinalStress, FinalStress, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			return id;
		}

		/// <summary>
		///     String Conversion
		/// </summary>
		public override string ToString()
		{
			var slice = base.ToString();
			// The units shown are newtons per minute for the rate and newtons for the final
			// stress.
			return $"({slice}) {UserName} {StressRate} {Resources.Newton}/{Resources.minute} {Resources.to} {FinalStress} {Resources.Newton}";
		}

		/// <summary>
		///     Deep clone this object. If object identity is a requirement, we'll have to
		///         know more about object graphs and use the template method pattern to
		///         build clone implementations on the basis of a copy constructor.
		/// </summary>
		public override object Clone()
		{
			var clone = new TMARampStress();
			clone.CopyFrom(this);
			return clone;
		}

		/// <summary>
		/// Copy from another object
		/// </summary>
		public override void CopyFrom(object o)
		{
			// The base copy runs before the null and type checks, so a bad argument reaches the
			// base class before it is rejected here.
			base.CopyFrom(o);
			CheckParameter.ForNull(o);
			var item = o as TMARampStress;
			CheckParameter.ForAsFailure(item);
			StressRate = item.StressRate;
			FinalStress = item.FinalStress;
		}
	}
}
