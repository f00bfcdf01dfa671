/*
 * Models a step that selects a gas by an integer number. The number is read from and written to
 * streams as a 32-bit int, but the generic indexer carries it as a float, converting in both
 * directions. CopyFrom and Clone duplicate it after the base data.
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

	public class MercuryGasSelectSegment : InstrumentItemSegment
	{
		private const int _length = 4; // 1 int
		
		public override int Length { get => base.Length + _length; }

		#region Instrument Parameters
		public int GasSelect { get; set; }

		#endregion

		public override List<string> Parms => new List<string>()
		{
			"GasSelect",
		};

		public override float this[string index]
		{
			get
			{
				if (index == "GasSelect")
				{
					// The int widens to float exactly only up to 16,777,216 in magnitude; larger
					// numbers lose precision.
					return this.GasSelect; 
				}
				else
				{
					throw new System.ArgumentException(string.Format("MercuryGasSelectSegment unknown parm:{0}", index));
				}
			}
			set
			{
				if (index == "GasSelect")
				{
					// The cast truncates toward zero, so 2.9 selects gas 2.
					this.GasSelect = (int)value;
				}
				else
				{
					throw new System.ArgumentException(string.Format("MercuryGasSelectSegment unknown parm:{0}", index));
				}
			}
		}

		public MercuryGasSelectSegment()
			: base(196623u)
		{
			this.Name = "MercuryGasSelectSegment";
			this.UserName = ThermalResources.Properties.Resources.GasSelected;
		}

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);

			// The int is read immediately after the base data, the same place Write puts the
			// GasSelect field.
			this.GasSelect = reader.ReadInt32();
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);

			base.Write(writer, context, entityId);
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.GasSelect, this.GasSelect, TargetFormatFlags.All);

			return entityId;
		}

		public override string ToString()
		{
			// The output is the user name followed by the selected gas number.
			return string.Format("{0} {1}", this.UserName, this.GasSelect);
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

			// Any source that is not this segment type gives null here, which the next check
			// catches.
			MercuryGasSelectSegment mercurySegment = o as MercuryGasSelectSegment;
			CheckParameter.ForAsFailure(mercurySegment, null);

			this.GasSelect = mercurySegment.GasSelect;
		}
		public override object Clone()
		{
			// The new segment receives the base data and the gas number through CopyFrom.
			MercuryGasSelectSegment to = new MercuryGasSelectSegment();
			to.CopyFrom(this);
			return to;
		}
	}
}
