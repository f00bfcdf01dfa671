/*
 * Models a step that moves a pan from one autosampler location to another, carrying the two
 * locations and a pan type. The locations are exposed through the float indexer and Parms, but the
 * pan type is not. It changes only through the constructor default, a version 3 or later binary
 * read, or CopyFrom. ReadFromBinary keys on instrumentVersion, while Write keys on a revision
 * number passed as the context object. Both add the pan type only at 3 and above, so a stream and
 * its writer must agree on the revision for the extra uint32 to line up.
 */
namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
	using System.Collections.Generic;
	using System.IO;
	using CalroVex;
	using LegacyTriFileFormat = CalroVex.Common.LegacyTriFileFormat;
	using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
	using CalroVex.CommonComponents.General;
	using CalroVex.MercuryDeviceSupport;
	using CalroVex.Thermal.Mercury.InstrumentSupport;
	using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

	public class MercuryAutoSamplerMovePanSegment : InstrumentItemSegment
	{
		private const int _length = 8; // 2 ints

		public override int Length { get => base.Length + _length; }

		#region Instrument Parameters
		public int FromLocation { get; set; }
		public int ToLocation { get; set; }
		public MercuryPanTypesEnum PanType { get; set; }
		#endregion

		/// <summary>
		/// PanType is left out, so generic parameter editing never reaches it.
		/// </summary>
		public override List<string> Parms => new List<string>()
		{
			"FromLocation",
			"ToLocation",
		};

		public override float this[string index]
		{
			get
			{
				switch (index)
				{
					case "FromLocation": return this.FromLocation;
					case "ToLocation": return this.ToLocation;
					default:
						throw new System.ArgumentException(string.Format("MercuryAutoSamplerMovePanSegment unknown parm:{0}", index));
				}
			}
			set
			{
				switch (index)
				{
					// The cast truncates toward zero, so 4.9 becomes 4 and -2.5 becomes -2.
					case "FromLocation": this.FromLocation = (int)value; break;
					case "ToLocation": this.ToLocation = (int)value; break;
					default:
						throw new System.ArgumentException(string.Format("MercuryAutoSamplerMovePanSegment unknown parm:{0}", index));
				}
			}
		}

		public MercuryAutoSamplerMovePanSegment()
			: base(196625u)
		{
			this.Name = "MercuryAutoSamplerMovePanSegment";
			this.UserName = ThermalResources.Properties.Resources.MovePan;
			// A new instance starts with the Aluminum pan type. Reading a version 3 or later
			// stream replaces it.
			this.PanType = MercuryPanTypesEnum.Aluminum;
		}

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);

			// The read order follows Write: FromLocation, ToLocation, then the optional pan type.
			this.FromLocation = reader.ReadInt32();
			this.ToLocation = reader.ReadInt32();

			// Version 3 and later streams carry an extra uint32 after the locations. It is
			// consumed here and assigned to PanType.
			if (instrumentVersion >= 3)
			{
				uint panType = reader.ReadUInt32();
				this.PanType = (MercuryPanTypesEnum)panType;
			}
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);

			base.Write(writer, context, entityId);
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.FromLocation, this.FromLocation, TargetFormatFlags.All);
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.ToLocation, this.ToLocation, TargetFormatFlags.All);

			// The context must be a boxed int; any other object makes the cast throw
			// InvalidCastException, and null throws NullReferenceException.
			int nSerializationRevision = (int)context;
			if (nSerializationRevision >= 3)
			{
				// The pan type is passed as its uint value, together with both the Mercury enum
				// type and the legacy pan type enum, so the writer can map one onto the other.
				writer.WriteEnumField(entityId, LegacyTriFileFormat.Fields.PanType, typeof(MercuryPanTypesEnum), typeof(LegacyTriFileFormat.MercuryPanType), (uint)this.PanType, TargetFormatFlags.All);
			}

			return entityId;
		}

		public override string ToString()
		{
			// Moving from 1 to 5 yields the user name, "1", the localized "to", "5", the localized
			// pan type label and the pan type's name, separated by spaces.
			return string.Format("{0} {1} {2} {3} {4} {5}", this.UserName, this.FromLocation, ThermalResources.Properties.Resources.to, this.ToLocation, ThermalResources.Properties.Resources.PanType, MercuryPanTypes.GetName(PanType));
		}

		/// <summary>
		/// Copies data from the given object so that this object is the same type with the same values.
		/// </summary>
		/// <param name="o">object to copy data from</param>
		/// <remarks>May use deep or shallow copy</remarks>
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			CheckParameter.ForNull(o, null);

			MercuryAutoSamplerMovePanSegment mercurySegment = o as MercuryAutoSamplerMovePanSegment;
			CheckParameter.ForAsFailure(mercurySegment, null);

			this.FromLocation = mercurySegment.FromLocation;
			this.ToLocation = mercurySegment.ToLocation;
			// Copying PanType here keeps the pan type on clones, since the indexer cannot carry
			// it.
			this.PanType = mercurySegment.PanType;
		}
		/// <summary>
		/// Clone starts from the Aluminum default, which CopyFrom then overwrites with the source's
		/// pan type.
		/// </summary>
		public override object Clone()
		{
			MercuryAutoSamplerMovePanSegment to = new MercuryAutoSamplerMovePanSegment();
			to.CopyFrom(this);
			return to;
		}
	}
}
