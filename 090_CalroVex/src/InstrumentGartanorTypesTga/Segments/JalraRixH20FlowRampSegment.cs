/*
 * Defines a segment that carries an unsigned Enable value and two float flow values. It reads them
 * from binary, writes them as entity fields, exposes them through a string-keyed float indexer,
 * and copies or clones them. Base segment data always comes first: ReadFromBinary, Write and
 * CopyFrom each call the base before handling the three added fields. Length counts the 12 bytes
 * those fields add, so it must change together with ReadFromBinary.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Immutable2;

using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Segments
{
	public class JalraRixH20FlowRampSegment : InstrumentItemSegment
	{
		public override int Length
		{
			get
			{
				// Adds 4 bytes for the uint Enable and 4 for each float. If the base reports 20,
				// this returns 32.
				return base.Length + 12;
			}
		}

		public uint Enable { get; set; }

		public float TargetFlow { get; set; }

		public float FlowIncrease { get; set; }

		/// <summary>
		/// The numeric identifier goes to the base constructor; Name and UserName are set
		/// afterwards.
		/// </summary>
		public JalraRixH20FlowRampSegment() : base(0x30071U)
		{
			this.Name = "JalraRixH20FlowRampSegment";
			this.UserName = "USER.JalraRixH20FlowRampSegment";
		}

		/// <summary>
		/// A new list is built on each call. Its names are exactly the keys the indexer accepts,
		/// and the comparison is case-sensitive.
		/// </summary>
		public override List<string> Parms
		{
			get
			{
				return new List<string>
				{
					"Enable",
					"TargetFlow",
					"FlowIncrease"
				};
			}
		}

		public override float this[string index]
		{
			get
			{
				// Enable is returned as a float, converted from its uint value.
				if (index == "Enable")
				{
					return this.Enable;
				}
				if (index == "TargetFlow")
				{
					return this.TargetFlow;
				}
				// Any other key, including null, throws ArgumentException with this segment's Name
				// and the key.
				if (!(index == "FlowIncrease"))
				{
					throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
				}
				return this.FlowIncrease;
			}
			set
			{
				// The setter checks the same three keys as the getter, nested in the same order.
				if (!(index == "Enable"))
				{
					if (!(index == "TargetFlow"))
					{
						if (!(index == "FlowIncrease"))
						{
							throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
						}
						this.FlowIncrease = value;
					}
					else
					{
						this.TargetFlow = value;
					}
				}
				else
				{
					// The cast drops the fraction, so setting 1.7 stores 1.
					this.Enable = (uint)value;
				}
			}
		}

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// Base fields are read first, then the three fields in this fixed order, matching the
			// 12 bytes Length adds.
			base.ReadFromBinary(reader, instrumentVersion);
			this.Enable = reader.ReadUInt32();
			this.TargetFlow = reader.ReadSingle();
			this.FlowIncrease = reader.ReadSingle();
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			// One entity id is taken and handed to the base, so base and segment fields land on
			// the same entity. elementKeyword is not passed on.
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);
			base.Write(writer, context, new EntityId?(entityId), null);
			// Each field is written with both the FastMemento and the SharePoint format flags.
			writer.WriteField(entityId, Fields.Enable, this.Enable, TargetFormatFlags.FastMemento | TargetFormatFlags.SharePoint);
			writer.WriteField(entityId, Fields.TargetFlow, this.TargetFlow, TargetFormatFlags.FastMemento | TargetFormatFlags.SharePoint);
			writer.WriteField(entityId, Fields.FlowIncrease, this.FlowIncrease, TargetFormatFlags.FastMemento | TargetFormatFlags.SharePoint);
			return new EntityId?(entityId);
		}

		public override string ToString()
		{
			// Units appear only in this text; the stored values are plain numbers.
			return string.Format("H20 Flow Ramp Enable:{0} TargetFlow:{1} {2} FlowIncrease:{3} {4}", new object[]
			{
				this.Enable,
				this.TargetFlow,
				"µl/min",
				this.FlowIncrease,
				"(µl/min)/min"
			});
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o, null);
			// o must be this segment type; ForAsFailure receives the result of the as cast.
			JalraRixH20FlowRampSegment jalraRixH20FlowRampSegment = o as JalraRixH20FlowRampSegment;
			CheckParameter.ForAsFailure(jalraRixH20FlowRampSegment, null);
			this.Enable = jalraRixH20FlowRampSegment.Enable;
			this.TargetFlow = jalraRixH20FlowRampSegment.TargetFlow;
			this.FlowIncrease = jalraRixH20FlowRampSegment.FlowIncrease;
		}

		public override object Clone()
		{
			// The constructor sets Name and UserName before CopyFrom copies the state over.
			JalraRixH20FlowRampSegment rtn = new JalraRixH20FlowRampSegment();
			((InstrumentItemBase)rtn).CopyFrom(this);
			return rtn;
		}
	}
}
