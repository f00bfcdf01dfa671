/*
 * Splits an instrument record that carries up to sixteen harmonic series into one output record
 * per harmonic present, so downstream code sees one plain list of series without the per-harmonic
 * ids. The constructor reads the zero-terminated id list and asks the database for each series'
 * type, count and size. It then computes each series' float offset in the input record, notes
 * which harmonic magnitude ids are present and builds the reduced output id list. RemapData is
 * then called once per sub point with the same input record, and each output slot is filled
 * through the instrument-specific remap switch. The returned buffer is shared and is overwritten
 * by the next call.
 */
using System;
using System.Collections.Generic;

using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.ResultsHandler;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2.DataPump {
	public class MultiWaveRemap : ITartDataRemap {
		/// <summary>
		/// The caller's id array, held by reference; ids are read up to the first zero, which ends
		/// the list.
		/// </summary>
		private readonly int[] zoneBufIn;
		/// <summary>
		/// Same length as the input list: the input ids with every harmonic id at table index 1 to
		/// 15 removed, packed to the front and followed by zeros.
		/// </summary>
		private readonly int[] zoneBufOut;
		/// <summary>
		/// A single output record reused by every RemapData call, so callers must copy it before
		/// asking for the next sub point.
		/// </summary>
		private readonly float[] dataBufOut;
		/// <summary>
		/// Number of harmonic magnitude ids found in the input, which gives one output record per
		/// id.
		/// </summary>
		private readonly int subPtCnt;

		// harmList lists the index into the TOC09Def.TocDef array identifying if this is a harmonic series or not
		// the kinds od series are dynXXXIds[0-15] for X = Tq, Strn, Comp, Force, and Disp.  If the Id is not part of any of
		// these 16 member arrays, then it is not a data series that needs to be split into multipel wave forms.
		// the index is determined by the constant freqFactor[0-15] and the number returned is the harmonic index, 0-based.
		private readonly List<int> harmList;

		/// <summary>
		/// Format of each input series up to the first zero id, parallel to zoneBufIn and
		/// offsetList.
		/// </summary>
		private readonly List<ZoneFormat> zfIn;
		/// <summary>
		/// Formats of the kept series, parallel to zoneBufOut, used to step through the output
		/// record.
		/// </summary>
		private readonly List<ZoneFormat> zfOut;

		// since harmonic and non-harmonic wave forms are mixed together in datapos file, and parallel to the
		//   TOC09Def array, calculate the index array of offsets into data array
		// this will be run in the constructor so it is not to be recalculated in a convenience method
		private readonly List<int> offsetList;

		/// <summary>
		/// AresG2 selects the Ares id tables and remap switch; any other type uses the RSA tables.
		/// </summary>
		private readonly InstrumentGeneral.InstrumentType instrType;

#region ARES id arrays
		/// <summary>
		/// Each table below holds sixteen ids, and position j is harmonic index j, paired with
		/// freqFactor[j]; the magnitude and phase tables of a quantity share positions.
		/// </summary>
		private readonly TocDef[] dynTqMagId = { TocDef.TQ0MAG_RPHA_ID, TocDef.TQ1MAG_RPHA_ID, TocDef.TQ2MAG_RPHA_ID, TocDef.TQ3MAG_RPHA_ID,
			TocDef.TQ4MAG_RPHA_ID, TocDef.TQ5MAG_RPHA_ID, TocDef.TQ6MAG_RPHA_ID, TocDef.TQ7MAG_RPHA_ID, TocDef.TQ8MAG_RPHA_ID, TocDef.TQ9MAG_RPHA_ID,
			TocDef.TQ0MAG_DYN_ID, TocDef.TQ1MAG_DYN_ID, TocDef.TQ2MAG_DYN_ID, TocDef.TQ3MAG_DYN_ID, TocDef.TQ4MAG_DYN_ID, TocDef.TQ5MAG_DYN_ID};

		private readonly TocDef[] dynTqPhaseId = { TocDef.TQ0PHA_RPHA_ID, TocDef.TQ1PHA_RPHA_ID, TocDef.TQ2PHA_RPHA_ID, TocDef.TQ3PHA_RPHA_ID,
			TocDef.TQ4PHA_RPHA_ID, TocDef.TQ5PHA_RPHA_ID, TocDef.TQ6PHA_RPHA_ID, TocDef.TQ7PHA_RPHA_ID, TocDef.TQ8PHA_RPHA_ID, TocDef.TQ9PHA_RPHA_ID,
			TocDef.TQ0PHA_DYN_ID, TocDef.TQ1PHA_DYN_ID, TocDef.TQ2PHA_DYN_ID, TocDef.TQ3PHA_DYN_ID, TocDef.TQ4PHA_DYN_ID, TocDef.TQ5PHA_DYN_ID };

		private readonly TocDef[] dynStrnMagId = { TocDef.STRN0MAG_RPHA_ID, TocDef.STRN1MAG_RPHA_ID, TocDef.STRN2MAG_RPHA_ID, TocDef.STRN3MAG_RPHA_ID,
			TocDef.STRN4MAG_RPHA_ID, TocDef.STRN5MAG_RPHA_ID, TocDef.STRN6MAG_RPHA_ID, TocDef.STRN7MAG_RPHA_ID, TocDef.STRN8MAG_RPHA_ID, TocDef.STRN9MAG_RPHA_ID,
			TocDef.STRN0MAG_SRA_ID, TocDef.STRN1MAG_SRA_ID, TocDef.STRN2MAG_SRA_ID, TocDef.STRN3MAG_SRA_ID, TocDef.STRN4MAG_SRA_ID, TocDef.STRN5MAG_SRA_ID };

		private readonly TocDef[] dynStrnPhaseId = { TocDef.STRN0PHA_RPHA_ID, TocDef.STRN1PHA_RPHA_ID, TocDef.STRN2PHA_RPHA_ID, TocDef.STRN3PHA_RPHA_ID,
			TocDef.STRN4PHA_RPHA_ID, TocDef.STRN5PHA_RPHA_ID, TocDef.STRN6PHA_RPHA_ID, TocDef.STRN7PHA_RPHA_ID, TocDef.STRN8PHA_RPHA_ID, TocDef.STRN9PHA_RPHA_ID,
			TocDef.STRN0PHA_SRA_ID, TocDef.STRN1PHA_SRA_ID, TocDef.STRN2PHA_SRA_ID, TocDef.STRN3PHA_SRA_ID, TocDef.STRN4PHA_SRA_ID, TocDef.STRN5PHA_SRA_ID };

		private readonly TocDef[] dynCompMagId = { TocDef.COMP0MAG_RPHA_ID, TocDef.COMP1MAG_RPHA_ID, TocDef.COMP2MAG_RPHA_ID, TocDef.COMP3MAG_RPHA_ID,
			TocDef.COMP4MAG_RPHA_ID, TocDef.COMP5MAG_RPHA_ID, TocDef.COMP6MAG_RPHA_ID, TocDef.COMP7MAG_RPHA_ID, TocDef.COMP8MAG_RPHA_ID, TocDef.COMP9MAG_RPHA_ID,
			TocDef.COMP0MAG_SRA_ID, TocDef.COMP1MAG_SRA_ID, TocDef.COMP2MAG_SRA_ID, TocDef.COMP3MAG_SRA_ID, TocDef.COMP4MAG_SRA_ID, TocDef.COMP5MAG_SRA_ID };

		private readonly TocDef[] dynCompPhaseId = { TocDef.COMP0PHA_RPHA_ID, TocDef.COMP1PHA_RPHA_ID, TocDef.COMP2PHA_RPHA_ID, TocDef.COMP3PHA_RPHA_ID,
			TocDef.COMP4PHA_RPHA_ID, TocDef.COMP5PHA_RPHA_ID, TocDef.COMP6PHA_RPHA_ID, TocDef.COMP7PHA_RPHA_ID, TocDef.COMP8PHA_RPHA_ID, TocDef.COMP9PHA_RPHA_ID,
			TocDef.COMP0PHA_SRA_ID, TocDef.COMP1PHA_SRA_ID, TocDef.COMP2PHA_SRA_ID, TocDef.COMP3PHA_SRA_ID, TocDef.COMP4PHA_SRA_ID, TocDef.COMP5PHA_SRA_ID};
#endregion
#region RSA id arrays
		private readonly TocDef[] dynForceMagId = { TocDef.FORCE0MAG_RPHA_ID, TocDef.FORCE1MAG_RPHA_ID, TocDef.FORCE2MAG_RPHA_ID, TocDef.FORCE3MAG_RPHA_ID,
			TocDef.FORCE4MAG_RPHA_ID, TocDef.FORCE5MAG_RPHA_ID, TocDef.FORCE6MAG_RPHA_ID, TocDef.FORCE7MAG_RPHA_ID, TocDef.FORCE8MAG_RPHA_ID, TocDef.FORCE9MAG_RPHA_ID,
			TocDef.FORCE0MAG_DYN_ID, TocDef.FORCE1MAG_DYN_ID, TocDef.FORCE2MAG_DYN_ID, TocDef.FORCE3MAG_DYN_ID, TocDef.FORCE4MAG_DYN_ID, TocDef.FORCE5MAG_DYN_ID };

		private readonly TocDef[] dynForcePhaseId = { TocDef.FORCE0PHA_RPHA_ID, TocDef.FORCE1PHA_RPHA_ID, TocDef.FORCE2PHA_RPHA_ID, TocDef.FORCE3PHA_RPHA_ID,
			TocDef.FORCE4PHA_RPHA_ID, TocDef.FORCE5PHA_RPHA_ID, TocDef.FORCE6PHA_RPHA_ID, TocDef.FORCE7PHA_RPHA_ID, TocDef.FORCE8PHA_RPHA_ID, TocDef.FORCE9PHA_RPHA_ID,
			TocDef.FORCE0PHA_DYN_ID, TocDef.FORCE1PHA_DYN_ID, TocDef.FORCE2PHA_DYN_ID, TocDef.FORCE3PHA_DYN_ID, TocDef.FORCE4PHA_DYN_ID, TocDef.FORCE5PHA_DYN_ID };

		private readonly TocDef[] dynDispMagId = { TocDef.DISP0MAG_RPHA_ID, TocDef.DISP1MAG_RPHA_ID, TocDef.DISP2MAG_RPHA_ID, TocDef.DISP3MAG_RPHA_ID,
			TocDef.DISP4MAG_RPHA_ID, TocDef.DISP5MAG_RPHA_ID, TocDef.DISP6MAG_RPHA_ID, TocDef.DISP7MAG_RPHA_ID, TocDef.DISP8MAG_RPHA_ID, TocDef.DISP9MAG_RPHA_ID,
			TocDef.DISP0MAG_SRA_ID, TocDef.DISP1MAG_SRA_ID, TocDef.DISP2MAG_SRA_ID, TocDef.DISP3MAG_SRA_ID, TocDef.DISP4MAG_SRA_ID, TocDef.DISP5MAG_SRA_ID };

		private readonly TocDef[] dynDispPhaseId = { TocDef.DISP0PHA_RPHA_ID, TocDef.DISP1PHA_RPHA_ID, TocDef.DISP2PHA_RPHA_ID, TocDef.DISP3PHA_RPHA_ID,
			TocDef.DISP4PHA_RPHA_ID, TocDef.DISP5PHA_RPHA_ID, TocDef.DISP6PHA_RPHA_ID, TocDef.DISP7PHA_RPHA_ID, TocDef.DISP8PHA_RPHA_ID, TocDef.DISP9PHA_RPHA_ID,
			TocDef.DISP0PHA_SRA_ID, TocDef.DISP1PHA_SRA_ID, TocDef.DISP2PHA_SRA_ID, TocDef.DISP3PHA_SRA_ID, TocDef.DISP4PHA_SRA_ID, TocDef.DISP5PHA_SRA_ID};

		private readonly TocDef[] dynRSACompMagId = { TocDef.RSACOMP0MAG_RPHA_ID, TocDef.RSACOMP1MAG_RPHA_ID, TocDef.RSACOMP2MAG_RPHA_ID, TocDef.RSACOMP3MAG_RPHA_ID,
			TocDef.RSACOMP4MAG_RPHA_ID, TocDef.RSACOMP5MAG_RPHA_ID, TocDef.RSACOMP6MAG_RPHA_ID, TocDef.RSACOMP7MAG_RPHA_ID, TocDef.RSACOMP8MAG_RPHA_ID, TocDef.RSACOMP9MAG_RPHA_ID,
			TocDef.RSACOMP0MAG_SRA_ID, TocDef.RSACOMP1MAG_SRA_ID, TocDef.RSACOMP2MAG_SRA_ID, TocDef.RSACOMP3MAG_SRA_ID, TocDef.RSACOMP4MAG_SRA_ID, TocDef.RSACOMP5MAG_SRA_ID };

		private readonly TocDef[] dynRSACompPhaseId = { TocDef.RSACOMP0PHA_RPHA_ID, TocDef.RSACOMP1PHA_RPHA_ID, TocDef.RSACOMP2PHA_RPHA_ID, TocDef.RSACOMP3PHA_RPHA_ID,
			TocDef.RSACOMP4PHA_RPHA_ID, TocDef.RSACOMP5PHA_RPHA_ID, TocDef.RSACOMP6PHA_RPHA_ID, TocDef.RSACOMP7PHA_RPHA_ID, TocDef.RSACOMP8PHA_RPHA_ID, TocDef.RSACOMP9PHA_RPHA_ID,
			TocDef.RSACOMP0PHA_SRA_ID, TocDef.RSACOMP1PHA_SRA_ID, TocDef.RSACOMP2PHA_SRA_ID, TocDef.RSACOMP3PHA_SRA_ID, TocDef.RSACOMP4PHA_SRA_ID, TocDef.RSACOMP5PHA_SRA_ID};
#endregion
		/// <summary>
		/// Multiplier applied to the base frequency for harmonic index j, e.g. index 10 gives 16
		/// times the base.
		/// </summary>
		private readonly int[] freqFactor = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 16, 32, 64, 100, 128, 256};

		public MultiWaveRemap(InstrumentGeneral.InstrumentType instrType, ISuperTartDB tart, int[] recIn) {
			this.instrType = instrType;
			zoneBufIn = recIn;
			zoneBufOut = new int[zoneBufIn.Length];
			zoneBufOut.Initialize();
			dataBufOut = new float[zoneBufIn.Length];
			dataBufOut.Initialize();
			zfIn = new List<ZoneFormat>();
			zfOut = new List<ZoneFormat>();
			offsetList = new List<int>();
			// Only the magnitude table of the first quantity decides which harmonics exist, so a
			// harmonic present for another quantity but not this one yields no sub point.
			TocDef[] zeroHarmId = instrType == InstrumentGeneral.InstrumentType.AresG2 ? dynTqMagId : dynForceMagId;
			harmList = new List<int>();
			// Byte offset of the next series; it starts at 4 because the first float of the record
			// is the leading value copied straight through, so the first series lands at float
			// index 1.
			int off = 4;
			for (int i = 0; i < zoneBufIn.Length; i++) {
				if (zoneBufIn[i] == 0) break;
				var td = (TocDef)zoneBufIn[i];
				var zf = new ZoneFormat(td, tart.GetObjType(td));
				zf.cnt = tart.GetObjQty(td);
				// size is in bytes, and offsetList stores the float index by dividing the byte
				// offset by 4: two series of one 4-byte value each get offsets 1 and 2.
				zf.size = zf.cnt * tart.GetObjSize(td);
				offsetList.Add(off >> 2);
				off += zf.size;
				zfIn.Add(zf);
				// The list follows the order of magnitude ids in the record, so sub point k maps
				// to harmList[k]; ids for harmonics 0 and 10 give harmList {0, 10}.
				for (int j = 0; j < zeroHarmId.Length; j++) {
					if (td == zeroHarmId[j]) {
						harmList.Add(j);
						break;
					}
				}
			}
			subPtCnt = harmList.Count;
			// j packs the kept ids; zfIn was filled in the same order up to the same zero, so
			// zfIn[i] matches zoneBufIn[i].
			for (int i = 0, j = 0; i < zoneBufIn.Length; i++) {
				if (zoneBufIn[i] != 0) {
					if (!isHarmID(zoneBufIn[i])) {
						zoneBufOut[j++] = zoneBufIn[i];
						zfOut.Add(zfIn[i]);
					}
				} else return;
			}
		}

		/// <summary>
		/// convenince function returns true if id is in a multi waveform area
		/// </summary>
		private bool isHarmID(int id) {
			return instrType == InstrumentGeneral.InstrumentType.AresG2 ? isAresHarmID(id) : isRSAHarmID(id);
		}

		/// <summary>
		/// The loop starts at 1 so the harmonic 0 ids stay in the output record, where they become
		/// the slot that receives each sub point's harmonic value.
		/// </summary>
		private bool isAresHarmID(int id) {
			var td = (TocDef)id;
			for (int i = 1; i < dynTqMagId.Length; i++) {
				if (dynTqMagId[i] == td) return true;
				if (dynTqPhaseId[i] == td) return true;
				if (dynStrnMagId[i] == td) return true;
				if (dynStrnPhaseId[i] == td) return true;
				if (dynCompMagId[i] == td) return true;
				if (dynCompPhaseId[i] == td) return true;
			}
			return false;
		}

		private bool isRSAHarmID(int id) {
			var td = (TocDef)id;
			for (int i = 1; i < dynForceMagId.Length; i++) {
				if (dynForceMagId[i] == td) return true;
				if (dynForcePhaseId[i] == td) return true;
				if (dynDispMagId[i] == td) return true;
				if (dynDispPhaseId[i] == td) return true;
				if (dynRSACompMagId[i] == td) return true;
				if (dynRSACompPhaseId[i] == td) return true;
			}
			return false;
		}

		/// <summary>
		/// Linear search for the id in the input list; it returns the first float of that series
		/// through its precomputed offset, or NaN when the id is absent.
		/// </summary>
		private float getValue(TocDef tdi, float[] d) {
			for (int i = 0; i < zoneBufIn.Length; i++) {
				if (zoneBufIn[i] == (int)tdi) {
					return d[offsetList[i]];
				}
			}
			return float.NaN;
		}
		private float getRemapValue(TocDef tdi, int harmInd, float[] d) {
			return instrType == InstrumentGeneral.InstrumentType.AresG2 ? getAresRemapValue(tdi, harmInd, d) : getRSARemapValue(tdi, harmInd, d);
		}
		/// <summary>
		/// Maps one output id to its value for the given harmonic index. Harmonic 0 ids are
		/// redirected to the same quantity's table entry for that index, frequency is scaled, and
		/// any other id reads its own value.
		/// </summary>
		private float getAresRemapValue(TocDef tdi, int harmInd, float[] d) {
			switch (tdi) {
				case TocDef.FREQ_ID:
					// Returns the record's leading value rather than a looked-up series.
					return d[0];
				case TocDef.FREQUENCY_ID:
					// A base of 1.5 with harmInd 3 (factor 4) gives 6.
					return getValue(TocDef.FREQUENCY_ID, d) * freqFactor[harmInd];
				case TocDef.TQ0MAG_RPHA_ID:
					return getValue(dynTqMagId[harmInd], d);
				case TocDef.TQ0PHA_RPHA_ID:
					return getValue(dynTqPhaseId[harmInd], d);
				case TocDef.STRN0MAG_RPHA_ID:
					return getValue(dynStrnMagId[harmInd], d);
				case TocDef.STRN0PHA_RPHA_ID:
					return getValue(dynStrnPhaseId[harmInd], d);
				case TocDef.COMP0MAG_RPHA_ID:
					return getValue(dynCompMagId[harmInd], d);
				case TocDef.COMP0PHA_RPHA_ID:
					return getValue(dynCompPhaseId[harmInd], d);
				case TocDef.XFRFUNC_MAG_ID:
				case TocDef.XFRFUNC_PHA_ID:
				case TocDef.XFRFUNC_CORR_COEF_ID:
					// Transfer function values belong to the base harmonic only; other sub points
					// get 0.
					return harmInd == 0 ? getValue(tdi, d) : 0;

				default:
					return getValue(tdi, d);
			}
		}
		/// <summary>
		/// Same mapping as the AresG2 version, using the force, displacement and RSA compliance
		/// tables and the RSA transfer function ids.
		/// </summary>
		private float getRSARemapValue(TocDef tdi, int harmInd, float[] d) {
			switch (tdi) {
				case TocDef.FREQ_ID:
					return d[0];
				case TocDef.FREQUENCY_ID:     // the actual frequency of each sub step (base frequency times step number)
					return getValue(TocDef.FREQUENCY_ID, d) * freqFactor[harmInd];

				case TocDef.FORCE0MAG_RPHA_ID:
					return getValue(dynForceMagId[harmInd], d);
				case TocDef.FORCE0PHA_RPHA_ID:
					return getValue(dynForcePhaseId[harmInd], d);
				case TocDef.DISP0MAG_RPHA_ID:
					return getValue(dynDispMagId[harmInd], d);
				case TocDef.DISP0PHA_RPHA_ID:
					return getValue(dynDispPhaseId[harmInd], d);
				case TocDef.RSACOMP0MAG_RPHA_ID:
					return getValue(dynRSACompMagId[harmInd], d);
				case TocDef.RSACOMP0PHA_RPHA_ID:
					return getValue(dynRSACompPhaseId[harmInd], d);
				case TocDef.XFRFUNC_CORR_COEF_ID:
				case TocDef.RSA_XFRFUNC_MAG_ID:
				case TocDef.RSA_XFRFUNC_PHA_ID:
					return harmInd == 0 ? getValue(tdi, d) : 0;

				default:
					return getValue(tdi, d);
			}
		}

		#region ITartDataRemap Members

		public bool CanRemap {
			get { return true; }
		}

		/// <summary>
		/// Equals the count of harmonic magnitude ids found; valid iSubPt values run from 0 to
		/// SubPtCnt - 1.
		/// </summary>
		public int SubPtCnt {
			get { return subPtCnt; }
		}

		/// <summary>
		/// Output id list to pair with records from RemapData, padded with zeros after the kept
		/// ids.
		/// </summary>
		public int[] ZoneBuf {
			get { return zoneBufOut; }
		}

		/// <summary>
		/// An iSubPt beyond SubPtCnt - 1 makes the harmList lookup throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public float[] RemapData(int iSubPt, float[] dataIn) {
			dataBufOut.Initialize();
			int ind = harmList[iSubPt];
			dataBufOut[0] = dataIn[0]; // this is our temperature
			int ptOut = 0;
			int ctOut = 1;
			// Walks the kept ids up to the first zero, writing one value per series at its first
			// float.
			while (zoneBufOut[ptOut] != 0) {
				float rv = getRemapValue((TocDef)zoneBufOut[ptOut], ind, dataIn);
				dataBufOut[ctOut] = rv;
				// Advances by the series size in floats, so a series of three 4-byte values moves
				// ctOut by 3 and leaves its other two slots untouched.
				ctOut += zfOut[ptOut].size/4;
				ptOut++;
			}
			return dataBufOut;
		}

		/// <summary>
		/// Returns Guid.Empty for every id.
		/// </summary>
		public Guid GetVariableFromId(int id) {
			return Guid.Empty;
		}

		#endregion
	}
}
