/*
 * Defines a segment that carries three floats, StepSize, DwellTime and FinalPressure, on top of
 * its base data. It reads them from binary after the base, writes them as entity fields, exposes
 * them through a string-keyed indexer, and copies or clones them. ReadFromBinary, Write and
 * CopyFrom each handle the base first. Length counts the 12 added bytes, so it must change
 * together with ReadFromBinary.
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
	public class JalraRixStepPressureSegment : InstrumentItemSegment
	{
		public override int Length
		{
			get
			{
				// Adds 4 bytes for each of the three floats. If the base reports 20, this returns
				// 32.
				return base.Length + 12;
			}
		}

		public float StepSize { get; set; }

		public float DwellTime { get; set; }

		public float FinalPressure { get; set; }

		/// <summary>
		/// The numeric identifier goes to the base constructor; Name and UserName are set
		/// afterwards.
		/// </summary>
		public JalraRixStepPressureSegment() : base(0x30034U)
		{
			this.Name = "JalraRixStepPressureSegment";
			this.UserName = "USER.JalraRixStepPressureSegment";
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
					"StepSize",
					"DwellTime",
					"FinalPressure"
				};
			}
		}

		public override float this[string index]
		{
			get
			{
				if (index == "StepSize")
				{
					return this.StepSize;
				}
				if (index == "DwellTime")
				{
					return this.DwellTime;
				}
				// Any other key, including null, throws ArgumentException with this segment's Name
				// and the key.
				if (!(index == "FinalPressure"))
				{
					throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
				}
				return this.FinalPressure;
			}
			set
			{
				// Each matching key stores the value and returns at once, so only one field
				// changes per call.
				if (index == "StepSize")
				{
					this.StepSize = value;
					return;
				}
				if (index == "DwellTime")
				{
					this.DwellTime = value;
					return;
				}
				// Unknown or null keys throw, just as in the getter.
				if (!(index == "FinalPressure"))
				{
					throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
				}
				this.FinalPressure = value;
			}
		}

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// Base fields are read first, then the three floats in this fixed order, matching the
			// 12 bytes Length adds.
			base.ReadFromBinary(reader, instrumentVersion);
			this.StepSize = reader.ReadSingle();
			this.DwellTime = reader.ReadSingle();
			this.FinalPressure = reader.ReadSingle();
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			// One entity id is taken and handed to the base, so base and segment fields share one
			// entity. elementKeyword is not passed on.
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);
			base.Write(writer, context, new EntityId?(entityId), null);
			// Each field is written with both the FastMemento and the SharePoint format flags.
			writer.WriteField(entityId, Fields.StepSize, this.StepSize, TargetFormatFlags.FastMemento | TargetFormatFlags.SharePoint);
			writer.WriteField(entityId, Fields.DwellTime, this.DwellTime, TargetFormatFlags.FastMemento | TargetFormatFlags.SharePoint);
			writer.WriteField(entityId, Fields.FinalPressure, this.FinalPressure, TargetFormatFlags.FastMemento | TargetFormatFlags.SharePoint);
			return new EntityId?(entityId);
		}

		public override string ToString()
		{
			return string.Format("stepsize:{0} dwelltime:{1} finalpressure:{2}", this.StepSize, this.DwellTime, this.FinalPressure);
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o, null);
			// o must be this segment type; ForAsFailure receives the result of the as cast.
			JalraRixStepPressureSegment rtn = o as JalraRixStepPressureSegment;
			CheckParameter.ForAsFailure(rtn, null);
			this.StepSize = rtn.StepSize;
			this.DwellTime = rtn.DwellTime;
			this.FinalPressure = rtn.FinalPressure;
		}

		public override object Clone()
		{
			// The constructor sets Name and UserName before CopyFrom copies the state over.
			JalraRixStepPressureSegment rtn = new JalraRixStepPressureSegment();
			((InstrumentItemBase)rtn).CopyFrom(this);
			return rtn;
		}
	}
}
