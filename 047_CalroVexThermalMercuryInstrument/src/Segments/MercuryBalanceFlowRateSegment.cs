/*
 * Models a step that sets a balance flow rate from a single float parameter. The indexer,
 * ReadFromBinary, Write and CopyFrom each handle only FlowRate. Except for the indexer, each does
 * so after the base class has handled its own data. Clone builds a default instance and then
 * copies into it.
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

	public class MercuryBalanceFlowRateSegment : InstrumentItemSegment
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
				// The name match is ordinal and case-sensitive, so "flowrate" throws
				// ArgumentException like any other unknown name.
				if (index == "FlowRate")
				{
					return this.FlowRate;
				}
				else
				{
					throw new System.ArgumentException(string.Format("MercuryBalanceFlowRateSegment unknown parm:{0}", index));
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
					throw new System.ArgumentException(string.Format("MercuryBalanceFlowRateSegment unknown parm:{0}", index));
				}
			}
		}

		public MercuryBalanceFlowRateSegment()
			: base(50528275u)
		{
			this.Name = "MercuryBalanceFlowRateSegment";
			this.UserName = ThermalResources.Properties.Resources.BalanceFlow;
		}

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);

			// The float follows the base segment data directly in the stream, in the same position
			// Write places it.
			this.FlowRate = reader.ReadSingle();
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);

			base.Write(writer, context, entityId);
			// The value is written under the same FlowRateSingle field that the gas flow rate
			// segment uses.
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.FlowRateSingle, this.FlowRate, TargetFormatFlags.All);

			return entityId;
		}

		public override string ToString()
		{
			// The output is the user name, a space and the rate, so a rate of 2.5 ends in " 2.5".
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

			// A source of another segment type yields null here, and the check that follows is
			// there to catch it.
			MercuryBalanceFlowRateSegment mercurySegment = o as MercuryBalanceFlowRateSegment;
			CheckParameter.ForAsFailure(mercurySegment, null);

			this.FlowRate = mercurySegment.FlowRate;
		}
		/// <summary>
		/// The copy gets the base data and FlowRate from this instance.
		/// </summary>
		public override object Clone()
		{
			MercuryBalanceFlowRateSegment to = new MercuryBalanceFlowRateSegment();
			to.CopyFrom(this);
			return to;
		}
	}
}
