/*
 * Defines a segment that carries one float, IncrementAmount, on top of its base data. It reads
 * that value from binary after the base, writes it as an entity field, exposes it through a
 * string-keyed indexer, and copies or clones it. Length counts the 4 added bytes.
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
	public class JalraRixIncrementPressureSegment : InstrumentItemSegment
	{
		public override int Length
		{
			get
			{
				// Adds 4 bytes for the single float. If the base reports 20, this returns 24.
				return base.Length + 4;
			}
		}

		public float IncrementAmount { get; set; }

		/// <summary>
		/// The numeric identifier goes to the base constructor; Name and UserName are set
		/// afterwards.
		/// </summary>
		public JalraRixIncrementPressureSegment() : base(0x30035U)
		{
			this.Name = "JalraRixIncrementPressureSegment";
			this.UserName = "USER.JalraRixIncrementPressureSegment";
		}

		/// <summary>
		/// The only key the indexer accepts, compared case-sensitively.
		/// </summary>
		public override List<string> Parms
		{
			get
			{
				return new List<string>
				{
					"IncrementAmount"
				};
			}
		}

		public override float this[string index]
		{
			get
			{
				if (index == "IncrementAmount")
				{
					return this.IncrementAmount;
				}
				// Any other key, including null, throws ArgumentException with this segment's Name
				// and the key.
				throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
			}
			set
			{
				if (index == "IncrementAmount")
				{
					this.IncrementAmount = value;
					return;
				}
				// Same rule as the getter: unknown or null keys throw instead of being ignored.
				throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
			}
		}

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// Base fields are read first, then the 4-byte float counted by Length.
			base.ReadFromBinary(reader, instrumentVersion);
			this.IncrementAmount = reader.ReadSingle();
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			// One entity id is taken and handed to the base, so base and segment fields share one
			// entity. elementKeyword is not passed on.
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);
			base.Write(writer, context, new EntityId?(entityId), null);
			// Written with both the FastMemento and the SharePoint format flags.
			writer.WriteField(entityId, Fields.IncrementAmount, this.IncrementAmount, TargetFormatFlags.FastMemento | TargetFormatFlags.SharePoint);
			return new EntityId?(entityId);
		}

		public override string ToString()
		{
			return string.Format("incrementamount:{0}", this.IncrementAmount);
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o, null);
			// o must be this segment type; ForAsFailure receives the result of the as cast.
			JalraRixIncrementPressureSegment rtn = o as JalraRixIncrementPressureSegment;
			CheckParameter.ForAsFailure(rtn, null);
			this.IncrementAmount = rtn.IncrementAmount;
		}

		public override object Clone()
		{
			// The constructor sets Name and UserName before CopyFrom copies the state over.
			JalraRixIncrementPressureSegment rtn = new JalraRixIncrementPressureSegment();
			((InstrumentItemBase)rtn).CopyFrom(this);
			return rtn;
		}
	}
}
