using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentOrche
{
	/// <summary>
	/// Maps the test number of an Orchestrator import to this program's procedure and ramp type.
	/// The Orchestrator test numbers are not held anywhere in this program, so the table has no
	/// entries yet: every test is imported as an Orchestrator import (ProcedureType.Orche) with
	/// ramp type 0. A known test is added as one line { test number, procedure, ramp }.
	/// </summary>
	internal static class OrcheTestDict
	{
		private struct orcheTest
		{
			public readonly ProcedureType ProcType;
			public readonly Int32 RampType;

			public orcheTest(ProcedureType procType, Int32 rampType)
			{
				ProcType = procType;
				RampType = rampType;
			}
		}

		private static readonly Dictionary<Int32, orcheTest> tests = new Dictionary<Int32, orcheTest>();

		/// <summary>
		/// iGeom is the Orchestrator geometry number of the same file; it is passed so that a
		/// test whose meaning depends on the fixture (shear or tension) can be told apart.
		/// </summary>
		public static void GetProcRampType(Int32 iProc, Int32 iGeom, out ProcedureType procType, out Int32 rampType)
		{
			orcheTest test;
			if (tests.TryGetValue(iProc, out test))
			{
				procType = test.ProcType;
				rampType = test.RampType;
			}
			else
			{
				procType = ProcedureType.Orche;
				rampType = 0;
			}
		}
	}
}
