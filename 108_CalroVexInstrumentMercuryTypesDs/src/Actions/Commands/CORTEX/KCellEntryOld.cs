using System;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using System.IO;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	/// <summary>
	/// OBSOLETE - DO NOT USE.
	/// Only here to read legacy tris from this format.
	/// Use KCellPoint instead.
	/// </summary>
	public class KCellEntryOld : IDeepCopyableFrom, ICloneable
	{
		/// <summary>KCell at 400% power</summary>
		public float KCellT4P { get; set; }
		/// <summary>KCell at 400%</summary>
		public float KCellT4 { get; set; }
		/// <summary>KCell at 100% power</summary>
		public float KCellT1 { get; set; }

		public float OnsetSlopeT4P { get; set; }
		public float OnsetSlopeT4 { get; set; }
		public float OnsetSlopeT1 { get; set; }
		public float KnownMeltTemp { get; set; }

		private int _version = 1;

		/// <summary>
		/// Constructor
		/// </summary>
		public KCellEntryOld()
		{
			KCellT4P = 1;
			KCellT4 = 1;
			KCellT1 = 1;
			OnsetSlopeT1 = 0;
			OnsetSlopeT4 = 0;
			OnsetSlopeT4P = 0;
			// KnownMeltTemp starts as NaN, while the cell constants start at 1 and the slopes at
			// 0.
			KnownMeltTemp = Single.NaN;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="kCellT4P">KCell at 400% Power</param>
		/// <param name="kCellT4">KCell at 400%</param>
		/// <param name="kCellT1">KCell at 100%</param>
		/// <param name="onsetSlopeT4P">Onset Slope at 400% Power</param>
		/// <param name="onsetSlopeT4">Onset Slope at 400%</param>
		/// <param name="onsetSlopeT1">Onset Slope at 100%</param>
		/// <param name="knownMeltTemp">Known Melt Temperature</param>
		public KCellEntryOld(float kCellT4P, float kCellT4, float kCellT1,
				float onsetSlopeT4P, float onsetSlopeT4, float onsetSlopeT1, float knownMeltTemp)
		{
			KCellT4P = kCellT4P;
			KCellT4 = kCellT4;
			KCellT1 = kCellT1;
			OnsetSlopeT1 = onsetSlopeT1;
			OnsetSlopeT4 = onsetSlopeT4;
			OnsetSlopeT4P = onsetSlopeT4P;
			KnownMeltTemp = knownMeltTemp;
		}

		public void FromBinary(BinaryReader reader)
		{
			// The version word is read and discarded, so every record is parsed with the same
			// field layout whatever version it carries.
			reader.ReadInt32();
			
			KCellT4P = reader.ReadSingle();
			KCellT4 = reader.ReadSingle();
			KCellT1 = reader.ReadSingle();

			// Onset slopes are read in the order T1, T4, T4P, the reverse of the order ToBinary
			// writes them; a record written by ToBinary comes back with OnsetSlopeT1 and
			// OnsetSlopeT4P swapped.
			OnsetSlopeT1 = reader.ReadSingle();
			OnsetSlopeT4 = reader.ReadSingle();
			OnsetSlopeT4P = reader.ReadSingle();
			KnownMeltTemp = reader.ReadSingle();
		}

		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(_version);

			// Values that KCellPoint.IsSpecialValue flags are written as 1.01e+37 instead of their
			// own bits, so these floats never go out in special form.
			writer.Write(KCellPoint.IsSpecialValue(KCellT4P) ? 1.01e+37f : KCellT4P);
			writer.Write(KCellPoint.IsSpecialValue(KCellT4) ? 1.01e+37f : KCellT4);
			writer.Write(KCellPoint.IsSpecialValue(KCellT1) ? 1.01e+37f : KCellT1);

			writer.Write(OnsetSlopeT4P);
			writer.Write(OnsetSlopeT4);
			writer.Write(OnsetSlopeT1);
			writer.Write(KnownMeltTemp);
		}

		public void CopyFrom(object o)
		{
			// A null source or one of another type leaves this entry unchanged; no exception is
			// raised.
			if(o == null)
				return;

			if(!(o is KCellEntryOld entry))
				return;

			KCellT4P = entry.KCellT4P;
			KCellT4 = entry.KCellT4;
			KCellT1 = entry.KCellT1;
			OnsetSlopeT1 = entry.OnsetSlopeT1;
			OnsetSlopeT4 = entry.OnsetSlopeT4;
			OnsetSlopeT4P = entry.OnsetSlopeT4P;
			KnownMeltTemp = entry.KnownMeltTemp;
		}

		public object Clone()
		{
			KCellEntryOld kCellEntry = new KCellEntryOld();
			kCellEntry.CopyFrom(this);
			return kCellEntry;
		}
	}
}
