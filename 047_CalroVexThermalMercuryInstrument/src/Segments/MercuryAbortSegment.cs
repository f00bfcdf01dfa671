/*
 * Models one abort step that compares a monitored signal against a threshold. Its three parameters
 * move through four paths: the string indexer, which edits them generically as floats;
 * ReadFromBinary, which reads them from a binary stream; Write, which emits them through an
 * IWriter; and CopyFrom/Clone, which duplicate them. Each path except the indexer calls the base
 * class first, so inherited data is handled before the segment's own values. The abort flag is
 * stored as a bool but is inverted in both the float indexer and the binary stream, where 0 means
 * true and 1 means false.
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

	public class MercuryAbortSegment : InstrumentItemSegment
	{
		private const int _length = 12; // 2 uint32, 1 float

		/// <summary>
		/// Length reports this segment's own bytes on top of whatever the base segment occupies.
		/// </summary>
		public override int Length { get => base.Length + _length; }

		#region Instrument Parameters
		public uint	SignalToMonitor { get; set; }
		public bool	AbortWhenLessThan { get; set; }
		public float Threshold { get; set; }
		#endregion

		public MercuryAbortSegment()
			: base(196630u)
		{
			this.Name = "MercuryAbortSegment";
			this.UserName = ThermalResources.Properties.Resources.Abort;
		}

		public override List<string> Parms => new List<string>()
		{
			"SignalToMonitor",
			"AbortWhenLessThan",
			"Threshold",
		};

		public override float this[string index]
		{
			get
			{
				switch (index)
				{
					case "SignalToMonitor": return this.SignalToMonitor;
					// The encoding is inverted: true yields 0 and false yields 1, matching the
					// binary stream rather than the usual bool-to-number mapping.
					case "AbortWhenLessThan": return this.AbortWhenLessThan ? 0 : 1;
					case "Threshold": return this.Threshold;

					default:
						throw new System.ArgumentException(string.Format("MercuryAbortSegment unknown parm:{0}", index));
				}
			}
			set
			{
				switch (index)
				{
					// The cast truncates the float toward zero, so 3.7 selects signal 3.
					case "SignalToMonitor": this.SignalToMonitor = (uint)value; break;
					// Any value with a magnitude under 1 reads as true, so the getter's 0
					// round-trips to true and its 1 to false; 0.5 also gives true and -1 gives
					// false.
					case "AbortWhenLessThan": this.AbortWhenLessThan = (System.Math.Abs(value)) < 1; break;
					case "Threshold": this.Threshold = value; break;

					default:
						throw new System.ArgumentException(string.Format("MercuryAbortSegment unknown parm:{0}", index));
				}
			}
		}

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);

			// The three reads must stay in this order, which is the order Write emits the fields.
			this.SignalToMonitor = reader.ReadUInt32();
			this.AbortWhenLessThan = reader.ReadUInt32() == 0;			// trifiles are opposite logics
			this.Threshold = reader.ReadSingle();
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);

			base.Write(writer, context, entityId);
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.SignalToMonitor, this.SignalToMonitor, TargetFormatFlags.All);

			// xlate the 'bool' to the 'uint' in the fwd direction (write)
			bool fAbortWhenLessThan = this.AbortWhenLessThan;
			// Several formats can be requested together. The legacy part gets the uint encoding
			// and every other requested format gets the plain bool, so true is written as 0u for
			// legacy and as true elsewhere.
			TargetFormatFlags targetFlags = writer.CurrentTargetFormatFlags;
			if ((targetFlags & TargetFormatFlags.Legacy) == TargetFormatFlags.Legacy)
			{
				writer.WriteLegacyFormatOnly(fAbortWhenLessThan ? 0u : 1u);
			}

			// Clearing the Legacy bit leaves the remaining formats; when only Legacy was requested
			// this is zero and no bool field is written.
			TargetFormatFlags xlateTargetFlags = targetFlags & ~TargetFormatFlags.Legacy;
			if (xlateTargetFlags != 0)
			{
				// The restriction scope limits the bool field to the non-legacy formats, even
				// though the call itself passes All.
				using (writer.BeginTargetFormatRestrictionScope(xlateTargetFlags))
				{
					writer.WriteField(entityId, LegacyTriFileFormat.Fields.AbortWhenLessThan, fAbortWhenLessThan, TargetFormatFlags.All);
				}
			}

			writer.WriteField(entityId, LegacyTriFileFormat.Fields.ThresholdSingle, this.Threshold, TargetFormatFlags.All);

			return entityId;
		}

		public override string ToString()
		{
			// With base text "b", signal 2, flag true and threshold 5, the result is "(b) ", then
			// the user name, then " if 2/is (less than) True 5".
			string parmString = base.ToString();
			// 1 0 Abort if SignalToMonitor is (less than) AbortWhenLessThan Threshold
			return string.Format("({0}) {1} {2} {3}/{4} {5} {6}",
				parmString,
				this.UserName,
				"if",
				this.SignalToMonitor,
				"is (less than)",
				this.AbortWhenLessThan,
				this.Threshold
				);
		}

		/// <summary>
		/// Copies data from the given object so that this object is the same type with the same values.
		/// </summary>
		/// <param name="o">object to copy data from</param>
		/// <remarks>May use deep or shallow copy</remarks>
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			// The base copy runs first; the null and type checks then guard the field copies that
			// follow.
			CheckParameter.ForNull(o, null);

			MercuryAbortSegment sourceSegment = o as MercuryAbortSegment;
			CheckParameter.ForAsFailure(sourceSegment, null);

			this.SignalToMonitor = sourceSegment.SignalToMonitor;
			this.AbortWhenLessThan = sourceSegment.AbortWhenLessThan;
			this.Threshold = sourceSegment.Threshold;
		}
		/// <summary>
		/// Builds a fresh default segment, then copies the base data and all three parameters into
		/// it.
		/// </summary>
		public override object Clone()
		{
			MercuryAbortSegment to = new MercuryAbortSegment();
			to.CopyFrom(this);
			return to;
		}
	}
}
