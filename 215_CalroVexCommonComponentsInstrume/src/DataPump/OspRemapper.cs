/*
 * Rewrites an instrument id list in place so that OSP records can be read with other ids. Some ids
 * are blanked to the null id, and OSP-specific ids are swapped for their RSA counterparts.
 * CheckVariableList and RemapOspData each edit the caller's array through replace, which finds
 * positions in a snapshot of the ids taken by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.InstrumentAresG2.DataPump{
	internal class OspRemapper {
		/// <summary>
		/// Ids blanked in correlation records.
		/// </summary>
		static TocDef[] tdOmitVars = {TocDef.TQ0MAG_RPHA_ID, TocDef.TQ0PHA_RPHA_ID, TocDef.STRN0MAG_RPHA_ID,
			TocDef.STRN0PHA_RPHA_ID, TocDef.COMP0MAG_RPHA_ID, TocDef.COMP0PHA_RPHA_ID, TocDef.G_UDC1_ID,
			TocDef.G_UDC2_ID, TocDef.FORCE_RAW_ID};
		/// <summary>
		/// Paired by position with tdRSAVars: entry i is replaced by tdRSAVars[i], so tdRSAVars
		/// needs at least as many entries.
		/// </summary>
		static TocDef[] tdAresOspVars = {TocDef.OSP_MULTIPLIER_ID, TocDef.OSP_STRN_AMPL_RPHA_ID, TocDef.OSP_STRN_AMPL_ID ,
			TocDef.OSP_STRESS_AMPL_ID, TocDef.OSP_STRESS_COMPONENT_ID};
		static TocDef[] tdRSAVars = {TocDef.DISP0MAG_RPHA_ID, TocDef.DISP0PHA_RPHA_ID, TocDef.FORCE0MAG_RPHA_ID,
			TocDef.FORCE0PHA_RPHA_ID, TocDef.RSA_FORCE_COMPONENT_ID};

		static TocDef[] tdOmitTransVars = { TocDef.STRN_AMPL_RPHA_ID, TocDef.STRN_AMPL_ID,
			TocDef.STRESS_AMPL_ID, TocDef.STRESS_COMPONENT_ID, TocDef.TAN_DELTA_ID };
		static TocDef[] tdAresOspTransVars = { TocDef.OSP_STRN_TRANSIENT_ID,
			TocDef.OSP_FREQUENCY_ID};
		static TocDef[] tdRSATransVars = { TocDef.DISP0MAG_TRANSIENT_ID,
			TocDef.FORCE0MAG_TRANSIENT_ID};

		/// <summary>
		/// Snapshot of the first zoneSize ids; replace never updates it, so a swapped id is still
		/// found under its old value.
		/// </summary>
		List <TocDef> tdVars;
		/// <summary>
		/// The caller's array, edited in place.
		/// </summary>
		int[] varArray;

		public OspRemapper(int zoneSize, int[] varTypeList) {
			varArray = varTypeList;
			tdVars = new List<TocDef>();
			for (int i = 0; i < zoneSize; i++)
				tdVars.Add((TocDef)varTypeList[i]);
		}

		/// <summary>
		/// Each rule blanks the frequency slot only when both the time id and the frequency id are
		/// present.
		/// </summary>
		public void CheckVariableList() {   // sometimes OSP records time but not frequency
			if (tdVars.Contains(TocDef.DIFF_TIME_ID) && tdVars.Contains(TocDef.FREQUENCY_ID))
				replace(TocDef.FREQUENCY_ID, TocDef.NULLID_ID);
			if (tdVars.Contains(TocDef.OSP_DIFF_TIME_ID) && tdVars.Contains(TocDef.MSMT_RADIAN_FREQ_ID))
				replace(TocDef.MSMT_RADIAN_FREQ_ID, TocDef.NULLID_ID);     // don't understand this part.
		}

		/// <summary>
		/// The presence of OSP_MULTIPLIER_ID selects correlation remapping; otherwise the record is
		/// treated as transient.
		/// </summary>
		public void RemapOspData() {
			if (tdVars.Contains(TocDef.OSP_MULTIPLIER_ID))
				remapOspCorrelation();
			else
				remapOspTransient();
		}

		private void remapOspCorrelation() {
			foreach (TocDef td in tdOmitVars)
				replace(td, TocDef.NULLID_ID);
			for (int i = 0; i < tdAresOspVars.Length; i++)
				replace(tdAresOspVars[i], tdRSAVars[i]); 
		}
		private void remapOspTransient() {
			foreach (TocDef td in tdOmitTransVars)     // getting rid of the derived from COMPLIANCE variables
				replace(td, TocDef.NULLID_ID);
			for (int i = 0; i < tdAresOspTransVars.Length; i++)    // replace the two transient specific variables
				replace(tdAresOspTransVars[i], tdRSATransVars[i]);
		}
		/// <summary>
		/// Only the first occurrence is rewritten; when the id is absent from the snapshot it
		/// returns false and changes nothing.
		/// </summary>
		private bool replace(TocDef tdOld, TocDef tdNew) {
			bool rv = tdVars.Contains(tdOld);
			if (rv) {
				int ind = tdVars.IndexOf(tdOld);
				varArray[ind] = (int)tdNew;
			}
			return rv;
		}
	}
}
