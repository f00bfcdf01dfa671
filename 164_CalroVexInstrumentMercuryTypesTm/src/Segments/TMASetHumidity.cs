namespace CalroVex.InstrumentMercuryTypesTma.Segments
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using CommonComponents.General;
	using Common.LegacyTriFileFormat;
	using Common.PublicInterfaces.CommonComponents.General.FastSerialization;
	using Immutable2;
	using Thermal.Mercury.InstrumentSupport;
	using MercuryDeviceSupport;

	/// <summary>
	/// TMASetHumidity
	/// </summary>
	public class TMASetHumidity : InstrumentItemSegment
	{
		/// <summary>
		/// Payload is 4 bytes: a single float for Humidity.
		/// </summary>
		const int _length = 4;

		/// <summary>
		/// Length
		/// </summary>
		public override int Length => base.Length + _length;

		/// <summary>
		/// Humidity
		/// </summary>
		public float Humidity { get; set; }

		/// <summary>
		/// The Constructor
		/// </summary>
		public TMASetHumidity()
			: base((uint)ExperimentStepSignalTypes.TmaSetHumidity)
		{
			Name = nameof(TMASetHumidity);
			// The display name is a fixed English literal, not a resource.
			UserName = "Set Humidity";
		}

		/// <summary>
		/// List the indexable items
		/// </summary>
		public override List<string> Parms => new List<string>(new[] {"Humidity"});

		/// <summary>
		/// The indexer
		/// </summary>
		public override float this[string index]
		{
			get
			{
				// The only accepted key is "Humidity", matched with case sensitivity. Any other
				// key throws.
				if (index == "Humidity")
				{
					return Humidity;
				}
				throw new ArgumentException($"{Name} unknown parm:{index}");
			}
			set
			{
				if (index == "Humidity")
				{
					Humidity = value;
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
			// The base fields must be consumed first so that the reader is positioned at Humidity.
			base.ReadFromBinary(reader, instrumentVersion);

			Humidity = reader.ReadSingle();
		}

		/// <inheritdoc />
		/// <summary>
		///     Writes this object.
		/// </summary>
		/// <param name="writer">A writer to write to</param>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			var id = writer.GetNextEntityId(entityIdToUse);
			// The base fields go under the same id before the Humidity field is added.
			base.Write(writer, context, id);
			writer.WriteField(id, Fields.Humidity, Humidity, TargetFormatFlags.Binary | TargetFormatFlags.Text);
			return id;
		}

		/// <summary>
		///     String Conversion
		/// </summary>
		public override string ToString()
		{
			// The string omits the base description and UserName.
			return
				$" Humidity:{Humidity}";
		}

		/// <summary>
		///     Deep clone this object. If object identity is a requirement, we'll have to
		///         know more about object graphs and use the template method pattern to
		///         build clone implementations on the basis of a copy constructor.
		/// </summary>
		public override object Clone()
		{
			var clone = new TMASetHumidity();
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
			var item = o as TMASetHumidity;
			CheckParameter.ForAsFailure(item);
			Humidity = item.Humidity;
		}
	}
}
