/*
 * Models a step that sets a gas flow rate held in one float. The same value passes through the
 * name-based indexer, the binary reader, the IWriter output and CopyFrom, with each step except
 * the indexer running after the base class has processed its part. Clone creates a default segment
 * and fills it through CopyFrom.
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

	public class MercuryGasFlowRateSegment : InstrumentItemSegment
	{
		private const int _length = 4; // 1 float
		
		public override int Length { get => base.Length + _length; }

		#region Instrument Parameters
		public float FlowRate { get; set; }
		#endregion

		public override List<string> Parms => new List<string>()
		{
			"FlowRate",
		};

		public override float this[string index]
		{
			get
			{
				// Only the exact, case-sensitive name "FlowRate" is accepted; anything else,
				// including null, throws ArgumentException.
				if (index == "FlowRate")
				{
					return this.FlowRate;
				}
				else
				{
					throw new System.ArgumentException(string.Format("MercuryGasFlowRateSegment unknown parm:{0}", index));
				}
			}
			set
			{
				if (index == "FlowRate")
				{
					this.FlowRate = value;
				}
				else
				{
					throw new System.ArgumentException(string.Format("MercuryGasFlowRateSegment unknown parm:{0}", index));
				}
			}
		}

		public MercuryGasFlowRateSegment()
			: base(196622u)
		{
			this.Name = "MercuryGasFlowRateSegment";
			this.UserName = ThermalResources.Properties.Resources.GasFlowRate;
		}

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);

			// The single float must come right after the base data, matching the position Write
			// gives it.
			this.FlowRate = reader.ReadSingle();
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);

			base.Write(writer, context, entityId);
			// The value is emitted as FlowRateSingle, the same field the balance flow rate segment
			// writes.
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.FlowRateSingle, this.FlowRate, TargetFormatFlags.All);

			return entityId;
		}

		public override string ToString()
		{
			// The text is the user name, then the flow rate after a single space.
			return string.Format("{0} {1}", this.UserName, this.FlowRate);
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

			// The as cast turns a source of any other type into null, which the following check
			// guards against.
			MercuryGasFlowRateSegment mercurySegment = o as MercuryGasFlowRateSegment;
			CheckParameter.ForAsFailure(mercurySegment, null);

			this.FlowRate = mercurySegment.FlowRate;
		}
		/// <summary>
		/// The result carries this instance's base data and FlowRate through CopyFrom.
		/// </summary>
		public override object Clone()
		{
			MercuryGasFlowRateSegment to = new MercuryGasFlowRateSegment();
			to.CopyFrom(this);
			return to;
		}
	}
}
