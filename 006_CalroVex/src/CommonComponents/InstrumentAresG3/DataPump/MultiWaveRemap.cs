/*
 * Splits each raw data record that carries several harmonics into one sub-point record per
 * harmonic. The constructor reads a zero-terminated list of table-of-contents ids and asks the
 * database for each item's size to compute float offsets. It also records which harmonic magnitude
 * ids are present and builds an output id list with the higher-harmonic ids removed. RemapData
 * then takes one raw record and a sub-point index and fills a shared output buffer. In that buffer
 * each base (index 0) item is replaced by the chosen harmonic's value and the excitation frequency
 * is scaled. The instrument type given at construction picks either the stress/strain/compliance
 * tables or the force/displacement/compliance tables.
 */
using System;
using System.Collections.Generic;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.CommonComponents.InstrumentAresG3.DataPump
{
	/// <summary>
	/// Implements ITartDataRemap. A caller reads SubPtCnt for the number of harmonics, uses ZoneBuf
	/// as the reduced id list and calls RemapData once per sub-point.
	/// </summary>
	public class MultiWaveRemap : ITartDataRemap
	{
		#region Private Data Members
		/// <summary>
		/// The caller's id list, kept by reference; ids are read up to the first zero or the end of
		/// the array.
		/// </summary>
		private readonly int[] zoneBufIn;
		/// <summary>
		/// Input ids minus the harmonic ids at table positions 1 to 15, packed in input order;
		/// unfilled trailing slots stay zero and act as the terminator RemapData loops on.
		/// </summary>
		private readonly int[] zoneBufOut;
		/// <summary>
		/// The output record returned by RemapData; the same instance is reused on each call, so a
		/// caller must copy it before the next call.
		/// </summary>
		private readonly float[] dataBufOut;
		/// <summary>
		/// Number of harmonic magnitude ids found in the input, fixed at construction.
		/// </summary>
		private readonly int subPtCnt;
		/// <summary>
		/// For each harmonic magnitude id found, its position in the stress or force magnitude
		/// table, in input order; sub-point n uses harmList[n].
		/// </summary>
		private readonly List<int> harmList;
		/// <summary>
		/// Metadata for every input id before the terminator, at the same index as in zoneBufIn.
		/// </summary>
		private readonly List<ZonePointValueMetadata> zfIn;
		/// <summary>
		/// Metadata for the ids kept in zoneBufOut, at matching indices; RemapData uses it to step
		/// the output position.
		/// </summary>
		private readonly List<ZonePointValueMetadata> zfOut;
		/// <summary>
		/// Float index, within a raw record, of the first value of each input id, parallel to zfIn.
		/// </summary>
		private readonly List<int> offsetList;
		private readonly InstrumentType instrType;

		/// <summary>
		/// All harmonic tables share one layout of sixteen entries. Index 0 is the base id named in
		/// the remap switch, indices 1 to 8 are the next numbered ids and 9 to 15 are the UF ids. A
		/// harmonic index selects the same position in every table.
		/// </summary>
		private readonly TocDef[] dynTqMagId = {	TocDef.RTM_STRESS0_MAGNITUDE, 
													TocDef.RTM_STRESS1_MAGNITUDE,
													TocDef.RTM_STRESS2_MAGNITUDE,
													TocDef.RTM_STRESS3_MAGNITUDE,
													TocDef.RTM_STRESS4_MAGNITUDE,
													TocDef.RTM_STRESS5_MAGNITUDE,
													TocDef.RTM_STRESS6_MAGNITUDE,
													TocDef.RTM_STRESS7_MAGNITUDE,
													TocDef.RTM_STRESS8_MAGNITUDE,
													TocDef.RTM_UF_STRESS0_MAGNITUDE,
													TocDef.RTM_UF_STRESS1_MAGNITUDE,
													TocDef.RTM_UF_STRESS2_MAGNITUDE,
													TocDef.RTM_UF_STRESS3_MAGNITUDE,
													TocDef.RTM_UF_STRESS4_MAGNITUDE,
													TocDef.RTM_UF_STRESS5_MAGNITUDE,
													TocDef.RTM_UF_STRESS6_MAGNITUDE
												};

		private readonly TocDef[] dynTqPhaseId = {	TocDef.RTM_STRESS0_PHASE,
													TocDef.RTM_STRESS1_PHASE,
													TocDef.RTM_STRESS2_PHASE,
													TocDef.RTM_STRESS3_PHASE,
													TocDef.RTM_STRESS4_PHASE,
													TocDef.RTM_STRESS5_PHASE,
													TocDef.RTM_STRESS6_PHASE,
													TocDef.RTM_STRESS7_PHASE,
													TocDef.RTM_STRESS8_PHASE,
													TocDef.RTM_UF_STRESS0_PHASE,
													TocDef.RTM_UF_STRESS1_PHASE,
													TocDef.RTM_UF_STRESS2_PHASE,
													TocDef.RTM_UF_STRESS3_PHASE,
													TocDef.RTM_UF_STRESS4_PHASE,
													TocDef.RTM_UF_STRESS5_PHASE,
													TocDef.RTM_UF_STRESS6_PHASE
												 };

		private readonly TocDef[] dynStrnMagId = {	TocDef.RTM_STRAIN0_MAGNITUDE,
													TocDef.RTM_STRAIN1_MAGNITUDE,
													TocDef.RTM_STRAIN2_MAGNITUDE,
													TocDef.RTM_STRAIN3_MAGNITUDE,
													TocDef.RTM_STRAIN4_MAGNITUDE,
													TocDef.RTM_STRAIN5_MAGNITUDE,
													TocDef.RTM_STRAIN6_MAGNITUDE,
													TocDef.RTM_STRAIN7_MAGNITUDE,
													TocDef.RTM_STRAIN8_MAGNITUDE,
													TocDef.RTM_UF_STRAIN0_MAGNITUDE,
													TocDef.RTM_UF_STRAIN1_MAGNITUDE,
													TocDef.RTM_UF_STRAIN2_MAGNITUDE,
													TocDef.RTM_UF_STRAIN3_MAGNITUDE,
													TocDef.RTM_UF_STRAIN4_MAGNITUDE,
													TocDef.RTM_UF_STRAIN5_MAGNITUDE,
													TocDef.RTM_UF_STRAIN6_MAGNITUDE
												 };

		private readonly TocDef[] dynStrnPhaseId = {	TocDef.RTM_STRAIN0_PHASE,
														TocDef.RTM_STRAIN1_PHASE,
														TocDef.RTM_STRAIN2_PHASE,
														TocDef.RTM_STRAIN3_PHASE,
														TocDef.RTM_STRAIN4_PHASE,
														TocDef.RTM_STRAIN5_PHASE,
														TocDef.RTM_STRAIN6_PHASE,
														TocDef.RTM_STRAIN7_PHASE,
														TocDef.RTM_STRAIN8_PHASE,
														TocDef.RTM_UF_STRAIN0_PHASE,
														TocDef.RTM_UF_STRAIN1_PHASE,
														TocDef.RTM_UF_STRAIN2_PHASE,
														TocDef.RTM_UF_STRAIN3_PHASE,
														TocDef.RTM_UF_STRAIN4_PHASE,
														TocDef.RTM_UF_STRAIN5_PHASE,
														TocDef.RTM_UF_STRAIN6_PHASE
													 };

		private readonly TocDef[] dynCompMagId = {	TocDef.RTM_COMP_DJDG0_MAGNITUDE,
													TocDef.RTM_COMP_DJDG1_MAGNITUDE,
													TocDef.RTM_COMP_DJDG2_MAGNITUDE,
													TocDef.RTM_COMP_DJDG3_MAGNITUDE,
													TocDef.RTM_COMP_DJDG4_MAGNITUDE,
													TocDef.RTM_COMP_DJDG5_MAGNITUDE,
													TocDef.RTM_COMP_DJDG6_MAGNITUDE,
													TocDef.RTM_COMP_DJDG7_MAGNITUDE,
													TocDef.RTM_COMP_DJDG8_MAGNITUDE,
													TocDef.RTM_UF_COMP_DJDG0_MAGNITUDE,
													TocDef.RTM_UF_COMP_DJDG1_MAGNITUDE,
													TocDef.RTM_UF_COMP_DJDG2_MAGNITUDE,
													TocDef.RTM_UF_COMP_DJDG3_MAGNITUDE,
													TocDef.RTM_UF_COMP_DJDG4_MAGNITUDE,
													TocDef.RTM_UF_COMP_DJDG5_MAGNITUDE,
													TocDef.RTM_UF_COMP_DJDG6_MAGNITUDE
												 };

		private readonly TocDef[] dynCompPhaseId = {TocDef.RTM_COMP_DJDG0_PHASE,
													TocDef.RTM_COMP_DJDG1_PHASE,
													TocDef.RTM_COMP_DJDG2_PHASE,
													TocDef.RTM_COMP_DJDG3_PHASE,
													TocDef.RTM_COMP_DJDG4_PHASE,
													TocDef.RTM_COMP_DJDG5_PHASE,
													TocDef.RTM_COMP_DJDG6_PHASE,
													TocDef.RTM_COMP_DJDG7_PHASE,
													TocDef.RTM_COMP_DJDG8_PHASE,
													TocDef.RTM_UF_COMP_DJDG0_PHASE,
													TocDef.RTM_UF_COMP_DJDG1_PHASE,
													TocDef.RTM_UF_COMP_DJDG2_PHASE,
													TocDef.RTM_UF_COMP_DJDG3_PHASE,
													TocDef.RTM_UF_COMP_DJDG4_PHASE,
													TocDef.RTM_UF_COMP_DJDG5_PHASE,
													TocDef.RTM_UF_COMP_DJDG6_PHASE
												  };

		private readonly TocDef[] dynForceMagId = {	TocDef.RTM_FORCE1_MAGNITUDE,
													TocDef.RTM_FORCE2_MAGNITUDE,
													TocDef.RTM_FORCE3_MAGNITUDE,
													TocDef.RTM_FORCE4_MAGNITUDE,
													TocDef.RTM_FORCE5_MAGNITUDE,
													TocDef.RTM_FORCE6_MAGNITUDE,
													TocDef.RTM_FORCE7_MAGNITUDE,
													TocDef.RTM_FORCE8_MAGNITUDE,
													TocDef.RTM_FORCE9_MAGNITUDE,
													TocDef.RTM_UF_FORCE1_MAGNITUDE,
													TocDef.RTM_UF_FORCE2_MAGNITUDE,
													TocDef.RTM_UF_FORCE3_MAGNITUDE,
													TocDef.RTM_UF_FORCE4_MAGNITUDE,
													TocDef.RTM_UF_FORCE5_MAGNITUDE,
													TocDef.RTM_UF_FORCE6_MAGNITUDE,
													TocDef.RTM_UF_FORCE7_MAGNITUDE
												 };

		private readonly TocDef[] dynForcePhaseId = {	TocDef.RTM_FORCE1_PHASE,
														TocDef.RTM_FORCE2_PHASE,
														TocDef.RTM_FORCE3_PHASE,
														TocDef.RTM_FORCE4_PHASE,
														TocDef.RTM_FORCE5_PHASE,
														TocDef.RTM_FORCE6_PHASE,
														TocDef.RTM_FORCE7_PHASE,
														TocDef.RTM_FORCE8_PHASE,
														TocDef.RTM_FORCE9_PHASE,
														TocDef.RTM_UF_FORCE1_PHASE,
														TocDef.RTM_UF_FORCE2_PHASE,
														TocDef.RTM_UF_FORCE3_PHASE,
														TocDef.RTM_UF_FORCE4_PHASE,
														TocDef.RTM_UF_FORCE5_PHASE,
														TocDef.RTM_UF_FORCE6_PHASE,
														TocDef.RTM_UF_FORCE7_PHASE
													 };
									
		private readonly TocDef[] dynDispMagId = {	TocDef.RTM_DISP1_MAGNITUDE,
													TocDef.RTM_DISP2_MAGNITUDE,
													TocDef.RTM_DISP3_MAGNITUDE,
													TocDef.RTM_DISP4_MAGNITUDE,
													TocDef.RTM_DISP5_MAGNITUDE,
													TocDef.RTM_DISP6_MAGNITUDE,
													TocDef.RTM_DISP7_MAGNITUDE,
													TocDef.RTM_DISP8_MAGNITUDE,
													TocDef.RTM_DISP9_MAGNITUDE,
													TocDef.RTM_UF_DISP1_MAGNITUDE,
													TocDef.RTM_UF_DISP2_MAGNITUDE,
													TocDef.RTM_UF_DISP3_MAGNITUDE,
													TocDef.RTM_UF_DISP4_MAGNITUDE,
													TocDef.RTM_UF_DISP5_MAGNITUDE,
													TocDef.RTM_UF_DISP6_MAGNITUDE,
													TocDef.RTM_UF_DISP7_MAGNITUDE
												 };

		private readonly TocDef[] dynDispPhaseId = {TocDef.RTM_DISP1_PHASE, 
													TocDef.RTM_DISP2_PHASE, 
													TocDef.RTM_DISP3_PHASE, 
													TocDef.RTM_DISP4_PHASE, 
													TocDef.RTM_DISP5_PHASE, 
													TocDef.RTM_DISP6_PHASE, 
													TocDef.RTM_DISP7_PHASE, 
													TocDef.RTM_DISP8_PHASE, 
													TocDef.RTM_DISP9_PHASE,
													TocDef.RTM_UF_DISP1_PHASE, 
													TocDef.RTM_UF_DISP2_PHASE, 
													TocDef.RTM_UF_DISP3_PHASE, 
													TocDef.RTM_UF_DISP4_PHASE, 
													TocDef.RTM_UF_DISP5_PHASE, 
													TocDef.RTM_UF_DISP6_PHASE, 
													TocDef.RTM_UF_DISP7_PHASE
												 };

		private readonly TocDef[] dynRSACompMagId ={TocDef.RTM_RSA_COMP1_MAGNITUDE,
													TocDef.RTM_RSA_COMP2_MAGNITUDE,
													TocDef.RTM_RSA_COMP3_MAGNITUDE,
													TocDef.RTM_RSA_COMP4_MAGNITUDE,
													TocDef.RTM_RSA_COMP5_MAGNITUDE,
													TocDef.RTM_RSA_COMP6_MAGNITUDE,
													TocDef.RTM_RSA_COMP7_MAGNITUDE,
													TocDef.RTM_RSA_COMP8_MAGNITUDE,
													TocDef.RTM_RSA_COMP9_MAGNITUDE,
													TocDef.RTM_UF_RSA_COMP1_MAGNITUDE,
													TocDef.RTM_UF_RSA_COMP2_MAGNITUDE,
													TocDef.RTM_UF_RSA_COMP3_MAGNITUDE,
													TocDef.RTM_UF_RSA_COMP4_MAGNITUDE,
													TocDef.RTM_UF_RSA_COMP5_MAGNITUDE,
													TocDef.RTM_UF_RSA_COMP6_MAGNITUDE,
													TocDef.RTM_UF_RSA_COMP7_MAGNITUDE
												 };

		private readonly TocDef[] dynRSACompPhaseId = {TocDef.RTM_RSA_COMP1_PHASE, 
													   TocDef.RTM_RSA_COMP2_PHASE, 
													   TocDef.RTM_RSA_COMP3_PHASE, 
													   TocDef.RTM_RSA_COMP4_PHASE, 
													   TocDef.RTM_RSA_COMP5_PHASE, 
													   TocDef.RTM_RSA_COMP6_PHASE, 
													   TocDef.RTM_RSA_COMP7_PHASE,
													   TocDef.RTM_RSA_COMP8_PHASE, 
													   TocDef.RTM_RSA_COMP9_PHASE,
													   TocDef.RTM_UF_RSA_COMP1_PHASE, 
													   TocDef.RTM_UF_RSA_COMP2_PHASE, 
													   TocDef.RTM_UF_RSA_COMP3_PHASE, 
													   TocDef.RTM_UF_RSA_COMP4_PHASE, 
													   TocDef.RTM_UF_RSA_COMP5_PHASE, 
													   TocDef.RTM_UF_RSA_COMP6_PHASE, 
													   TocDef.RTM_UF_RSA_COMP7_PHASE
													 };

        /// <summary>
        /// Multiplier for the excitation frequency per harmonic index, parallel to the tables
        /// above; for example, index 2 gives 3 and index 10 gives 16.
        /// </summary>
        private readonly int[] freqFactor ={1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 16, 32, 64, 100, 128, 256 };
		#endregion

		#region Construction
		public MultiWaveRemap(InstrumentType instrType, ISuperTartDB tart, int[] recIn)
		{
			this.instrType = instrType;
			zoneBufIn = recIn;

			// Same length as the input, so the subset of ids copied into it cannot overflow it.
			zoneBufOut = new int[zoneBufIn.Length];
			zoneBufOut.Initialize();

			dataBufOut = new float[zoneBufIn.Length];
			dataBufOut.Initialize();

			zfIn = new List<ZonePointValueMetadata>();
			zfOut = new List<ZonePointValueMetadata>();
			offsetList = new List<int>();

			// Only one magnitude table decides which harmonics exist: stress magnitudes for ARES
			// instruments and force magnitudes otherwise.
			TocDef[] harmIdList = isAres ? dynTqMagId : dynForceMagId;

			harmList = new List<int>();

			// The byte offset starts at 4 because float 0 of a raw record is not addressed through
			// offsetList; RemapData copies it through unchanged.
			int offset = 4;
			for (int i = 0; i < zoneBufIn.Length; i++)
			{
				if (zoneBufIn[i] == 0)
				{
					break;
				}

				TocDef tdi = (TocDef)zoneBufIn[i];
				// An item's size in bytes is its object count times the per-object size from the
				// database, so an item can span several float slots.
				int typeQty = tart.GetObjQty(tdi);

				ZonePointValueMetadata zpv = new ZonePointValueMetadata(tdi, 
					tart.GetObjType(tdi), 
					typeQty, 
					(typeQty * tart.GetObjSize(tdi)), -1, -1);

				// Shifting by 2 turns the running byte offset into a float index; for example, two
				// single-float items before this one give (4+4+4)>>2 = 3.
				offsetList.Add(offset >> 2);

				offset += zpv.SizeInBytes;

				zfIn.Add(zpv);

				// Position 0 counts too, so an input holding stress magnitudes 0, 1 and 2 gives
				// harmList {0,1,2} and three sub-points.
				for (int k = 0; k < harmIdList.Length; k++)
				{
					if (tdi == harmIdList[k])
					{
						harmList.Add(k);
						break;
					}
				}
			}

			subPtCnt = harmList.Count;

			// The second pass builds the output list; j advances only for kept ids, so they pack
			// to the front.
			for (int i = 0, j = 0; i < zoneBufIn.Length; i++)
			{
				if (zoneBufIn[i] != 0)
				{
					// Base ids at position 0 are not treated as harmonic ids. They stay in the
					// output and later receive whichever harmonic a sub-point selects.
					if (!isHarmID(zoneBufIn[i]))
					{
						zoneBufOut[j++] = zoneBufIn[i];
						zfOut.Add(zfIn[i]);
					}
				}
				else
				{
					// The first zero ends the list, and the rest of zoneBufOut stays zero.
					return;
				}
			}
		}

		#endregion

		#region QueryMethods

		private bool isHarmID(int id)
		{
			return isAres ? isAresHarmID(id) : isRSAHarmID(id);
		}

		/// <summary>
		/// Re-evaluated through InstrumentHelper on each access rather than stored.
		/// </summary>
		private bool isAres { get { return InstrumentHelper.IsAresInstrument(instrType); } }


		private bool isAresHarmID(int id)
		{
			TocDef tdi = (TocDef)id;
			// The loop starts at 1 so base ids are not reported. All six tables have the same
			// length, so one bound serves them all.
			for (int i = 1; i < dynTqMagId.Length; i++)
			{
				if (dynTqMagId[i] == tdi) return true;
				if (dynTqPhaseId[i] == tdi) return true;
				if (dynStrnMagId[i] == tdi) return true;
				if (dynStrnPhaseId[i] == tdi) return true;
				if (dynCompMagId[i] == tdi) return true;
				if (dynCompPhaseId[i] == tdi) return true;
			}

			return false;
		}

		private bool isRSAHarmID(int id)
		{
			TocDef tdi = (TocDef)id;
			for (int i = 1; i < dynForceMagId.Length; i++)
			{
				if (dynForceMagId[i] == tdi) return true;
				if (dynForcePhaseId[i] == tdi) return true;
				if (dynDispMagId[i] == tdi) return true;
				if (dynDispPhaseId[i] == tdi) return true;
				if (dynRSACompMagId[i] == tdi) return true;
				if (dynRSACompPhaseId[i] == tdi) return true;
			}
			return false;
		}
		/// <summary>
		/// Finds the first input position holding this id and returns the first float of that item
		/// from raw record d. It returns NaN when the id is absent, so a harmonic that was not
		/// recorded reads as NaN.
		/// </summary>
		private float getValue(TocDef tdi, float[] d)
		{
			for (int i = 0; i < zoneBufIn.Length; i++)
			{
				if (zoneBufIn[i] == (int)tdi)
				{
					return d[offsetList[i]];
				}
			}

			return float.NaN;
		}

		private float getRemapValue(TocDef tdi, int harmInd, float[] d)
		{
			return isAres ? getAresRemapValue(tdi, harmInd, d) : getRSARemapValue(tdi, harmInd, d);
		}
		private float getAresRemapValue(TocDef tdi, int harmInd, float[] d)
		{
			switch(tdi)
			{
				// The motor frequency is read straight from float 0 of the raw record, not from a
				// listed position.
				case TocDef.RTM_FCMOT_FREQ_RADS: return d[0];

				case TocDef.RTM_EXC_FREQ_RADS:
				{
					// The excitation frequency is scaled for the harmonic; for example, 10 rad/s
					// with harmInd 2 gives 30.
					return getValue(TocDef.RTM_EXC_FREQ_RADS, d) * freqFactor[harmInd];
				}

				// Each base id is answered from the same position in the matching table, so
				// harmInd 3 reads STRESS3 in place of STRESS0.
				case TocDef.RTM_STRESS0_MAGNITUDE: return getValue(dynTqMagId[harmInd], d);
				case TocDef.RTM_STRESS0_PHASE: return getValue(dynTqPhaseId[harmInd], d);
				case TocDef.RTM_STRAIN0_MAGNITUDE: return getValue(dynStrnMagId[harmInd], d);
				case TocDef.RTM_STRAIN0_PHASE: return getValue(dynStrnPhaseId[harmInd], d);
				case TocDef.RTM_COMP_DJDG0_MAGNITUDE: return getValue(dynCompMagId[harmInd], d);
				case TocDef.RTM_COMP_DJDG0_PHASE: return getValue(dynCompPhaseId[harmInd], d);

				case TocDef.RTM_APPLIED_STRESS_MAGNITUDE:
				case TocDef.RTM_APPLIED_STRESS_SET_PT:
				case TocDef.RTM_APPLIED_STRESS_SET_PT_RAW:
				{
					// Applied stress values are kept only for harmonic index 0; every other
					// harmonic reports 0.
					return harmInd == 0 ? getValue(tdi, d) : 0.0f;
				}
				// Ids not tied to a harmonic give the same value in every sub-point.
				default: return getValue(tdi, d);
			}
		}
		private float getRSARemapValue(TocDef tdi, int harmInd, float[] d)
		{
			switch(tdi)
			{
				// Follows the same pattern as the ARES branch, with FORCE1, DISP1 and RSA_COMP1 as
				// the base ids.
				case TocDef.RTM_FCMOT_FREQ_RADS: return d[0];

				case TocDef.RTM_EXC_FREQ_RADS:
				{
					return getValue(TocDef.RTM_EXC_FREQ_RADS, d) * freqFactor[harmInd];
				}

				case TocDef.RTM_FORCE1_MAGNITUDE: return getValue(dynForceMagId[harmInd], d);
				case TocDef.RTM_FORCE1_PHASE: return getValue(dynForcePhaseId[harmInd], d);
				case TocDef.RTM_DISP1_MAGNITUDE: return getValue(dynDispMagId[harmInd], d);
				case TocDef.RTM_DISP1_PHASE: return getValue(dynDispPhaseId[harmInd], d);
				case TocDef.RTM_RSA_COMP1_MAGNITUDE: return getValue(dynRSACompMagId[harmInd], d);
				case TocDef.RTM_RSA_COMP1_PHASE: return getValue(dynRSACompPhaseId[harmInd], d);

				case TocDef.RTM_APPLIED_FORCE_MAGNITUDE:
				case TocDef.RTM_EXP_TOTAL_FORCE_MAGNITUDE:
				case TocDef.RTM_EXP_TOTAL_FORCE_OFFSET:
				{
					// Applied and total force values are kept for harmonic index 0 and zeroed for
					// the others.
					return harmInd == 0 ? getValue(tdi, d) : 0.0f;
				}
				default: return getValue(tdi, d);
			}
		}

		#endregion

		#region ITartDataRemap Members

		/// <summary>
		/// CanRemap is true even when SubPtCnt is zero because no harmonic magnitude ids were
		/// found.
		/// </summary>
		public bool CanRemap { get { return true; } }
		public int SubPtCnt { get { return subPtCnt; } }
		/// <summary>
		/// The reduced, zero-terminated id list that describes the layout of RemapData's output.
		/// </summary>
		public int[] ZoneBuf { get { return zoneBufOut; } }

		#endregion
		

		#region ITartDataRemap Members


		/// <summary>
		/// iSubPt indexes harmList, so it must be below SubPtCnt. The output is float 0 copied from
		/// the input, then one item per zoneBufOut id, each placed after the previous item's full
		/// size.
		/// </summary>
		public float[] RemapData(int iSubPt, float[] dataIn)
		{
			dataBufOut.Initialize();

			int harmInd = harmList[iSubPt];
			dataBufOut[0] = dataIn[0];

			// i walks the output ids while buf tracks the float position, which starts at 1 like
			// the input offsets.
			int i = 0, buf = 1;
			while(zoneBufOut[i] != 0)
			{
				// Only the first float of each item is written here; the other slots of an
				// array-valued item are not set by this loop.
				float ftmp = getRemapValue((TocDef)zoneBufOut[i], harmInd, dataIn);

				dataBufOut[buf] = ftmp;

				// Advance by the item's size in floats; an item of 3 objects of 4 bytes each moves
				// buf by 3.
				buf+= (zfOut[i].SizeInBytes >> 2);
				i++;
			}

			// Returns the shared field, not a copy.
			return dataBufOut;
		}

		/// <summary>
		/// Returns Guid.Empty for every id.
		/// </summary>
		public Guid GetVariableFromId(int id)
		{
			return Guid.Empty;
		}


		#endregion
	}
}
