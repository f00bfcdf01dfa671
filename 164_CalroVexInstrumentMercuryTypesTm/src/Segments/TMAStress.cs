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
	/// TMAStress
	/// </summary>
	public class TMAStress : InstrumentItemSegment
	{
		/// <summary>
		/// Payload is 4 bytes: a single float for Stress.
		/// </summary>
		const int _length = 4;

		/// <summary>
		/// Length
		/// </summary>
		public override int Length => base.Length + _length;

		/// <summary>
		/// Stress
		/// </summary>
		public float Stress { get; set; }

		/// <summary>
		/// The Constructor
		/// </summary>
		public TMAStress()
			: base((uint)ExperimentStepSignalTypes.TmaSetStress)
		{
			// The signal type used here is the TmaSetStress step type.
			Name = nameof(TMAStress);
			UserName = Resources.Stress;
		}

		/// <summary>
		/// List the indexable items
		/// </summary>
		public override List<string> Parms => new List<string>(new[] {"Stress"});

		/// <summary>
		/// The indexer
		/// </summary>
		public override float this[string index]
		{
			get
			{
				// The only accepted key is "Stress", matched with case sensitivity. Any other key
				// throws.
				if (index == "Stress")
				{
					return Stress;
				}
				throw new ArgumentException($"{Name} unknown parm:{index}");
			}
			set
			{
				if (index == "Stress")
				{
					Stress = value;
				}
				else
				{
					throw new ArgumentException($"{Name} unknown parm:{index}");
				}
			}
		}

		/// <summary>
		///     Read the object state from a stream
		/// </summary>
		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// The base fields must be consumed first so that the reader is positioned at Stress.
			base.ReadFromBinary(reader, instrumentVersion);
			Stress = reader.ReadSingle();
		}

		/// <inheritdoc />
		/// <summary>
		///     Writes this object.
		/// </summary>
		/// <param name="writer">A writer to write to</param>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			var id = writer.GetNextEntityId(entityIdToUse);
			// The base fields go under the same id before the Stress field is added.
			base.Write(writer, context, id);
			writer.WriteField(id, Fields.Stress, Stress, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			return id;
		}

		/// <summary>
		///     String Conversion
		/// </summary>
		public override string ToString()
		{
			// The string omits the base description and UserName.
			return
				$" Stress:{Stress}";
		}

		/// <summary>
		///     Deep clone this object. If object identity is a requirement, we'll have to
		///         know more about object graphs and use the template method pattern to
		///         build clone implementations on the basis of a copy constructor.
		/// </summary>
		public override object Clone()
		{
			var clone = new TMAStress();
			clone.CopyFrom(this);
			return clone;
		}

		/// <summary>
		/// Copy from another object
		/// </summary>
		public override void CopyFrom(object o)
		{
			// The base copy runs before the null and type checks on the argument.
			base.CopyFrom(o);
			CheckParameter.ForNull(o);
			var item = o as TMAStress;
			CheckParameter.ForAsFailure(item);
			Stress = item.Stress;
		}
	}
}
