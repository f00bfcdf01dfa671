/*
 * Models a step that sets three fixed heater PID gains as floats. Every path handles them in the
 * order P, I, D: the indexer names, the binary read, the written fields, the text form and the
 * copy. The binary and written layouts stay aligned only while that order is kept.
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

	public class MercuryHeaterPidSegment : InstrumentItemSegment
	{
		private const int _length = 12; // 3 floats

		public override int Length { get => base.Length + _length; }

		#region Instrument Parameters
		public float FixedP { get; set; }
		public float FixedI { get; set; }
		public float FixedD { get; set; }
		#endregion

		public override List<string> Parms => new List<string>()
		{
			"FixedP",
			"FixedI",
			"FixedD",
		};

		public override float this[string index]
		{
			get
			{
				// Names must match exactly; each other string throws ArgumentException with the
				// rejected name.
				switch (index)
				{
					case "FixedP": return this.FixedP;
					case "FixedI": return this.FixedI;
					case "FixedD": return this.FixedD;

					default:
						throw new System.ArgumentException(string.Format("MercuryHeaterPidSegment unknown parm:{0}", index));
				}
			}
			set
			{
				switch (index)
				{
					case "FixedP": this.FixedP = value; break;
					case "FixedI": this.FixedI = value; break;
					case "FixedD": this.FixedD = value; break;

					default:
						throw new System.ArgumentException(string.Format("MercuryHeaterPidSegment unknown parm:{0}", index));
				}
			}
		}

		public MercuryHeaterPidSegment()
			: base(196621u)
		{
			this.Name = "MercuryHeaterPidSegment";
			this.UserName = ThermalResources.Properties.Resources.HeaterPid;
		}

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);

			// Swapping these reads would silently assign gains to the wrong terms, because the
			// stream holds three unlabeled floats in a row.
			this.FixedP = reader.ReadSingle();
			this.FixedI = reader.ReadSingle();
			this.FixedD = reader.ReadSingle();
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);

			base.Write(writer, context, entityId);
			// The write order mirrors ReadFromBinary, so a segment written and then read back
			// keeps each gain on its own term.
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.FixedP, this.FixedP, TargetFormatFlags.All);
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.FixedI, this.FixedI, TargetFormatFlags.All);
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.FixedD, this.FixedD, TargetFormatFlags.All);

			return entityId;
		}

		public override string ToString()
		{
			// With gains 1, 0.5 and 0, the text is the user name followed by "1 0.5 0".
			return string.Format("{0} {1} {2} {3}", this.UserName, this.FixedP, this.FixedI, this.FixedD);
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

			// A source of any other type becomes null here and is caught by the following check.
			MercuryHeaterPidSegment mercurySegment = o as MercuryHeaterPidSegment;
			CheckParameter.ForAsFailure(mercurySegment, null);

			this.FixedP = mercurySegment.FixedP;
			this.FixedI = mercurySegment.FixedI;
			this.FixedD = mercurySegment.FixedD;
		}
		public override object Clone()
		{
			// Clone uses the default constructor and then copies base data and all three gains.
			MercuryHeaterPidSegment to = new MercuryHeaterPidSegment();
			to.CopyFrom(this);
			return to;
		}
	}
}
