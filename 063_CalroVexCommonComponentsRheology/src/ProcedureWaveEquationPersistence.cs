/*
 * Rewrites a procedure's wave equation scalar into the canonical form that
 * ArbitraryWaveEquationCulture produces for the current culture, and leaves every other scalar,
 * and any string already in that form, untouched.
 */
using System;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.RheologyGeneral
{
	public static class ProcedureWaveEquationPersistence
	{
		public static bool IsProcedureWaveEquationScalar(Guid scalarId)
		{
			// Linear scan over the six wave equation ids.
			for (var i = 0; i < ProcedureWaveEquationGuids.Length; i++)
			{
				if (ProcedureWaveEquationGuids[i] == scalarId) return true;
			}
			return false;
		}

		public static void TryPersistCanonicalEquationString(ScalarBucket bucket, Guid scalarId)
		{
			// A null bucket, a non-equation id, an absent scalar or a null string all return
			// without a change.
			if (bucket == null || !IsProcedureWaveEquationScalar(scalarId)) return;
			if (!bucket.Contains(scalarId)) return;
			string raw = bucket[scalarId].GetString();
			if (raw == null) return;
			string canonical = ArbitraryWaveEquationCulture.NormalizeEquationForFleeParsing(raw, System.Globalization.CultureInfo.CurrentCulture);
			// The write, and the transaction around it, happen only when normalization changed the
			// text.
			if (canonical == raw) return;
			using (Transaction.On(bucket))
			{
				bucket[scalarId].SetValue(canonical);
			}
		}

		private static readonly Guid[] ProcedureWaveEquationGuids = new Guid[]
		{
			RheologyScalarIds.ProcedureWave1Equation, RheologyScalarIds.ProcedureWave2Equation,
			RheologyScalarIds.ProcedureWave3Equation, RheologyScalarIds.ProcedureWave4Equation,
			RheologyScalarIds.ProcedureWave5Equation, RheologyScalarIds.ProcedureWave6Equation
		};
	}
}
