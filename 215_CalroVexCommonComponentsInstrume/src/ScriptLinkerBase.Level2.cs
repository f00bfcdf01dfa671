/*
 * Builds the binary operations a step program is made of and reads the step settings they carry.
 * The add and ProgSub helpers each create one or more BinOps, and most of them post-increment the
 * caller's seqNum, so consecutive calls get consecutive sequence numbers. setStepTermination uses
 * them to emit a step's point counts, duration, termination, equilibrium and repeat settings into
 * a BinOpList. It resolves each setting's chosen variable through GetStepTermEquilVariable, which
 * maps the step type to a variable-list scalar. ProcScalar and its typed wrappers throw on a
 * missing id, while getScalarDbl, getScalarBool and getScalarInt fall back to zero or false.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ISLCode.Arch3;
using UVar = CalroVex.ISLCode.UVar;
using CalroVex.ISLCode.Args;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.Vmb.ToolFactory;
#endregion
namespace CalroVex.CommonComponents.InstrumentAresG2
{
	partial class ScriptLinkerBase
	{
		protected Procedure FindFirstStep(ProcedureType procType, int rampType, IProcedure proc)
		{
			// Steps are scanned in order and the first one matching both procedure type and ramp
			// type wins; each step must be a Procedure or the cast throws.
			for (int i = 0; i < proc.StepCount; i++)
			{
				Procedure nextStep = (Procedure)proc.GetStep(i);
				if (nextStep.ProcedureType == procType
					&& nextStep.RampType == rampType)
					return nextStep;
			}
			return null;
		}

		protected static bool bProcHasScalar(Procedure proc, Guid id)
		{
			return proc.ScalarPool.MainBucket.Contains(id);
		}

		protected static Scalar ProcScalar(Procedure proc, Guid id)
		{
			// Looks only in the main bucket and throws ArgumentException naming the id when it is
			// absent, so ProcDouble, ProcInt and ProcBool throw too.
			if (!bProcHasScalar(proc, id))
				throw new ArgumentException(String.Format("ProcScalar missing id {0}", id));

			return proc.ScalarPool.MainBucket[id];
		}

		protected static double ProcDouble(Procedure proc, Guid id)
		{
			return ProcScalar(proc, id).GetDouble();
		}

		protected static int ProcInt(Procedure proc, Guid id)
		{
			return ProcScalar(proc, id).GetInt();
		}

		protected static bool ProcBool(Procedure proc, Guid id)
		{
			return ProcScalar(proc, id).GetBool();
		}

		protected static bool CopyStepScalar(Procedure procDest, Procedure procSource, Guid id)
		{
			// Copies only when both steps hold the id; otherwise neither is touched and false is
			// returned.
			if (bProcHasScalar(procDest, id) 
				&& bProcHasScalar(procSource, id))
			{
				Scalar dest = ProcScalar(procDest, id);
				Scalar src = ProcScalar(procSource, id);

				dest.CopyValueFrom(src);

				return true;
			}
			return false;
		}

		protected BinOp addIfSkip(int seqNum, ScriptRegDef regDef)
		{
			BinOp binOp = new BinOp(OpId.IfSkip);
			binOp.RegLength = 1;
			
			// Unlike the Set builders, the sequence number is stored in UVars[3] rather than in
			// SeqNum, and the caller's counter is not advanced.
			binOp.UVars[0].I = 0x2000500;
			binOp.UVars[1].I = (int)regDef;
			binOp.UVars[2].I = 0;

			binOp.UVars[3].I = seqNum;
			return binOp;
		}

		protected BinOp addSetGuid(ScriptRegDef regDef, Guid g, ref int seqNum)
		{
			BinOp binOp = new BinOp(OpId.SetVar);
			binOp.RegLength = 1;
			// The register id is OR'd with a flag in UVars[0] and the GUID is loaded from UVars[1]
			// onward; no trace flag is set here.
			binOp.UVars[0].I = 0x04000000 | (int)regDef;
			UVar.LoadGuid(g, binOp.UVars, 1);
			binOp.SeqNum = binOp.SeqRef = seqNum++;
			return binOp;
		}

		protected BinOp addSetInt(ScriptRegDef regDef, int iVal, ref int seqNum)
		{
			BinOp binOp = new BinOp(OpId.SetVar);
			binOp.IsTrace = TraceFlag;
			binOp.RegLength = 1;
			binOp.UVars[0].I = (int)regDef | 0x01000000;
			binOp.UVars[1].I = iVal;
			binOp.SeqNum = binOp.SeqRef = seqNum++;
			return binOp;
		}

		protected BinOp addSetInt(ScriptRegDef regDef, int[] iVal, ref int seqNum)
		{
			BinOp binOp = new BinOp(OpId.SetVar);
			binOp.IsTrace = TraceFlag;
			binOp.RegLength = 1;
			binOp.UVars[0].I = (int)regDef | 0x01000000;
			for (int i = 0; i < iVal.Length; i++)
			{
				// Values fill UVars[1] upward in order, while RegLength stays 1.
				binOp.UVars[i+1].I = iVal[i];
			}
			binOp.SeqNum = binOp.SeqRef = seqNum++;
			return binOp;
		}

		protected BinOp addVoidOp(OpId id, ref int seqNum)
		{
			BinOp binOp = new BinOp(id);
			binOp.IsTrace = TraceFlag;
			binOp.RegLength = 1;
			binOp.SeqNum = binOp.SeqRef = seqNum++;
			return binOp;
		}

		protected BinOp addSetDbl(ScriptRegDef regDef, double dVal, ref int seqNum)
		{
			BinOp binOp = new BinOp(OpId.SetDbl);
			binOp.IsTrace = TraceFlag;
			binOp.RegLength = 1;
			binOp.UVars[0].I = (int)regDef | 0x01000000;
			// UVars[1] is zeroed and the double is split across UVars[2] and UVars[3] by Arg.
			binOp.UVars[1].I = 0;

			Arg arg = new Arg(dVal);
			arg.SetDblUVar(binOp.UVars[2], binOp.UVars[3]);

			binOp.SeqNum = binOp.SeqRef = seqNum++;
			return binOp;
		}

		protected BinOp ProgSub(OpId id, string name, int seqNum)
		{
			BinOp binOp = new BinOp(id);
			binOp.SeqRef = binOp.SeqNum = seqNum;

			// The register length counts the name plus a terminator in UTF-16 bytes: for "ABC",
			// byteCount is (3+1)*2 = 8, nData is 1+8/4 = 3 and opLen is 3/8+1 = 1; a 20-character
			// name gives 42, 11 and 2.
			int byteCount = (name.Length + 1) * sizeof(char);
			int nData = 1 + byteCount / sizeof(int);
			int opLen = nData / 8 + 1;

			binOp.RegLength = opLen;

			binOp.UVars[0].I = 0;	// flags
			binOp.UVars.SetString(1, name);

			return binOp;
		}

		protected BinOp[] ProgSubMulti(OpId id, string name, int seqNum)
		{
			int byteCount = (name.Length + 1) * sizeof(char);
			int nData = 1 + byteCount / sizeof(int);
			int opLen = nData / 8 + 1;

			BinOp head = new BinOp(id);
			head.IsTrace = TraceFlag;
			head.SeqRef = head.SeqNum = seqNum;
			head.RegLength = opLen;
			head.UVars[0].I = 0;	// flags
			head.UVars.SetString(1, name);

			BinOp[] binOp = new BinOp[opLen];

			// Build each new op from head
			for (int opIx = 0; opIx < opLen; opIx++)
			{
				binOp[opIx] = new BinOp(head);

				if (opIx != 0)
					binOp[opIx].RegLength = 1;

				// The top byte of Flags holds a length: op 0 gets RegLength-1 and op n gets n, and
				// every op after the first also gets bit 0x00800000. With opLen 2, op 0 carries
				// length 1 and registers 0-7, and op 1 carries length 1, the extra bit and
				// registers 8-15.
				int len = opIx == 0 ? head.RegLength - 1 : opIx;
				binOp[opIx].Flags |= (UInt32)(len << 24);
				if (opIx != 0) 
					binOp[opIx].Flags |= 0x00800000u;

				// copy the registers(uVars) for this op
				for (int rx = 0; rx < 8; rx++)
					binOp[opIx].UVars[rx] = head.UVars[opIx * 8 + rx];
			}

			// Fix the first op mult part
			if (id == OpId.jsubBig || id == OpId.jsubBigInt)
				binOp[0].UVars[0].I = name.Length;

			return binOp;
		}

		protected void setStepTermination(BinOpList binOps, ref int seqNum, Procedure p, IVMTFile vmt)
		{
			// Write the number of termination rows
			int nSteps, subSteps;

			// Emits 18 SetInt and SetDbl ops in a fixed register order, so seqNum grows by 18.
			int stepPoints = ProcPoints.GetStepPoints(p, out subSteps);
			binOps.Add(addSetInt(ScriptRegDef.StepPoints, stepPoints, ref seqNum));
			binOps.Add(addSetInt(ScriptRegDef.SubPoints, subSteps, ref seqNum));

			// Write Step Duration
			int duration = ProcPoints.GetStepTime(p);
			binOps.Add(addSetInt(ScriptRegDef.StepDuration, duration, ref seqNum));

			// Step Termination Comparatotor Bits 
			bool bTermComparatorEnabled = getScalarBool(RheologyScalarIds.ProcedureTerminationComparisonEnabled, p);
			int iTermComparatorType = getScalarInt(RheologyScalarIds.ProcedureTerminationComparisonType, p);

			// The enable flag is the value 1 here; the comparator type then adds Gt or Lt.
			int iStepTermBits = bTermComparatorEnabled ? 1 : 0;
			iStepTermBits |= iTermComparatorType == 1 ? (int)B1.Gt : (int)B1.Lt;

			double dStepTermValue = getScalarDbl(RheologyScalarIds.ProcedureTerminationComparisonValue, p);
			Guid varId;
			// When a variable is selected, this converts the termination value from display units
			// in place; varId is then written as four 32-bit chunks.
			GetStepTermEquilVariable(p, TermEqType.Termination, ref dStepTermValue, out varId);

			binOps.Add(addSetInt(ScriptRegDef.StepTermBits, iStepTermBits, ref seqNum));
			binOps.Add(addSetInt(ScriptRegDef.StepTermVar1, GetGuidChunk(varId, 0), ref seqNum));
			binOps.Add(addSetInt(ScriptRegDef.StepTermVar2, GetGuidChunk(varId, 1), ref seqNum));
			binOps.Add(addSetInt(ScriptRegDef.StepTermVar3, GetGuidChunk(varId, 2), ref seqNum));
			binOps.Add(addSetInt(ScriptRegDef.StepTermVar4, GetGuidChunk(varId, 3), ref seqNum));


			binOps.Add(addSetDbl(ScriptRegDef.StepTermValue, dStepTermValue, ref seqNum));

			// Step EQ bits
			bool bEquilibriumEnabled = getScalarBool(RheologyScalarIds.ProcedureTerminationEquilibriumEnabled, p);
			int iConsecutiveCount = getScalarInt(RheologyScalarIds.ProcedureTerminationEquilibriumConsecutiveWithin, p);
			
			int eqBits;
			eqBits = bEquilibriumEnabled ? (int)B1.StepEqEn : (int)B1.Nothing;
			// The consecutive count is shifted left one place: enabled with a count of 3 gives
			// StepEqEn | 6.
			eqBits |= iConsecutiveCount << 1;

			double dEqValue = getScalarDbl(RheologyScalarIds.ProcedureTerminationEquilibriumTolerance, p);

			double dEqVarVal = 0;
			// Here the call only supplies varId; the tolerance in dEqValue is written as read.
			GetStepTermEquilVariable(p, TermEqType.Equilibrium, ref dEqVarVal, out varId);

			binOps.Add(addSetInt(ScriptRegDef.StepEquilBits, eqBits, ref seqNum));

			binOps.Add(addSetInt(ScriptRegDef.StepEquilVar1, GetGuidChunk(varId, 0), ref seqNum));
			binOps.Add(addSetInt(ScriptRegDef.StepEquilVar2, GetGuidChunk(varId, 1), ref seqNum));
			binOps.Add(addSetInt(ScriptRegDef.StepEquilVar3, GetGuidChunk(varId, 2), ref seqNum));
			binOps.Add(addSetInt(ScriptRegDef.StepEquilVar4, GetGuidChunk(varId, 3), ref seqNum));

			binOps.Add(addSetDbl(ScriptRegDef.StepEquilValue, dEqValue, ref seqNum));

			// Step Repeat info
			int repeatOp = getScalarInt(RheologyScalarIds.TartProcRepeatOpType, p);
			double repeatMax = getScalarDbl(RheologyScalarIds.TartProcRepeatOpValue, p);

			GetStepTermEquilVariable(p, TermEqType.Repeat, ref repeatMax, out varId);
			// A frequency variable id is swapped for the frequency scalar id before it is
			// registered with the VMT.
			RemapRepeatVariable(ref repeatMax, ref varId, repeatOp);

			// The repeat variable is sent as the index RegScalar returns for varId, not as GUID
			// chunks.
			int repeatVarIx = vmt.RegScalar(varId);
			binOps.Add(addSetInt(ScriptRegDef.RepeatProcReg, repeatVarIx, ref seqNum));
			binOps.Add(addSetInt(ScriptRegDef.RepeatProcOp, repeatOp, ref seqNum));
			binOps.Add(addSetDbl(ScriptRegDef.RepeatProcValue, repeatMax, ref seqNum));
		}

		/// <summary>
		/// Its values index the three-entry variable lists below, so the order Termination,
		/// Equilibrium, Repeat must match the entries in each list.
		/// </summary>
		public enum TermEqType
		{
			Termination,
			Equilibrium,
			Repeat
		}

		/// <summary>
		/// For each step family, these are the scalar ids whose values select the termination,
		/// equilibrium and repeat variables, in TermEqType order.
		/// </summary>
		private static readonly List<Guid> oscVarList = new List<Guid>()
		{
			TartScalarIds.TartProcOscTermVars,
			TartScalarIds.TartProcOscEquilVars,
			TartScalarIds.TartProcOscRepeatVars
		};
		private static readonly List<Guid> stepVarList = new List<Guid>()
		{
			TartScalarIds.TartProcStepTermVars,
			TartScalarIds.TartProcStepEquilVars,
			TartScalarIds.TartProcStepRepeatVars
		};
		private static readonly List<Guid> flowVarList = new List<Guid>()
		{
			TartScalarIds.TartProcFlowTermVars,
			TartScalarIds.TartProcFlowEquilVars,
			TartScalarIds.TartProcFlowRepeatVars
		};
		private static readonly List<Guid> gapVarList = new List<Guid>()
		{
			TartScalarIds.TartProcGapTermVars,
			TartScalarIds.TartProcGapEquilVars,
			TartScalarIds.TartProcGapRepeatVars
		};
		private static readonly List<Guid> extVarList = new List<Guid>()
		{
			TartScalarIds.TartProcExtTermVars,
			TartScalarIds.TartProcExtEquilVars,
			TartScalarIds.TartProcExtRepeatVars
		};

		public static int GetStepTermBits(Procedure p)
		{
			// Step Termination Comparator Bits 
			bool bTermComparatorEnabled = getScalarBool(RheologyScalarIds.ProcedureTerminationComparisonEnabled, p);
			int iTermComparatorType = getScalarInt(RheologyScalarIds.ProcedureTerminationComparisonType, p);

			int iStepTermBits;
			iStepTermBits = bTermComparatorEnabled ? (int)B1.CompareEn : (int)B1.Nothing;
			// A comparator type of 1 selects Gt; 0 or any other value selects Lt.
			iStepTermBits |= iTermComparatorType == 1 ? (int)B1.Gt : (int)B1.Lt;
			return iStepTermBits;
		}

		public static int GetStepEqBits(Procedure p)
		{
			// Step EQ bits
			bool bEquilibriumEnabled = getScalarBool(RheologyScalarIds.ProcedureTerminationEquilibriumEnabled, p);
			int iConsecutiveCount = getScalarInt(RheologyScalarIds.ProcedureTerminationEquilibriumConsecutiveWithin, p);

			int eqBits;
			eqBits = bEquilibriumEnabled ? (int)B1.StepEqEn : (int)B1.Nothing;
			eqBits |= iConsecutiveCount << 1;
			return eqBits;
		}

		public static bool GetStepTermEquilVariable(Procedure p, TermEqType termEq, ref double stepTermValue, out Guid varId)
		{
			IVariablesHandler varHandler = (CalroVex.Utils.MainApp.App as IVariablesApp).VariablesHandler;

			Guid varIdListId = Guid.Empty;
			varId = Guid.Empty;

			// Oscillation, Step, FlowSweep and flicker steps, plus some OtherRamp and Conditioning
			// ramp types, map to a list; all others leave varIdListId empty and the method returns
			// false.
			switch (p.ProcedureType)
			{
				case ProcedureType.HfOscillation:
					varIdListId = oscVarList[(int)termEq];
					break;
				case ProcedureType.StepOscillation:
					varIdListId = oscVarList[(int)termEq];
					break;
				case ProcedureType.Step:
					varIdListId = stepVarList[(int)termEq];
					break;
				case ProcedureType.FlowSweep:
					varIdListId = flowVarList[(int)termEq];
					break;
				case ProcedureType.OtherRamp:
					// OtherRamp steps reuse RampType as an OtherRampType. Strain sweeps use the
					// gap list and external ramps the external list, while frequency sweeps and
					// the phase ramps use the step list.
					OtherRampType orType = (OtherRampType)p.RampType;
					if (orType == OtherRampType.External || orType == OtherRampType.ExternalValue)
						varIdListId = extVarList[(int)termEq];
					else if (orType == OtherRampType.StrainSweep || orType == OtherRampType.StrainSweepForceCorrected)
						varIdListId = gapVarList[(int)termEq];
					else if (orType == OtherRampType.FreqSweep)
						varIdListId = stepVarList[(int)termEq];
					else if(orType == OtherRampType.PhaseAngleVibrate || orType == OtherRampType.PhaseVelocityMap)
						varIdListId = stepVarList[(int)termEq];
					break;
				case ProcedureType.Conditioning:
					ConditioningCntrlType ccType = (ConditioningCntrlType)p.RampType;
					// Only DttuTemp conditioning has selectable variables.
					if (ccType == ConditioningCntrlType.DttuTemp)
						varIdListId = stepVarList[(int)termEq];
					break;
				case ProcedureType.Flickers:
				case ProcedureType.FlickersCompliance:
				case ProcedureType.FlickersAsTest:
					varIdListId = stepVarList[(int)termEq];
					break;
				default:
					// no variables supported
					break;
			}

			if (varIdListId != Guid.Empty)
			{
				Variable listVar = VariablesManager.Instance.FindVariable(varIdListId);
				if (listVar != null)
				{
					List<Guid> varList = listVar.GetVariableIds();

					// safety net, confirm that ids in the list are actual vars
					foreach (Guid g in varList)
					{
						Variable var = VariablesManager.Instance.FindVariable(g);
						System.Diagnostics.Debug.Assert(var != null, "var id from selection list is not in List<Variable>");
					}

					// The list scalar holds the index of the chosen variable: index 2 in a
					// three-entry list selects the third id, while index 3 leaves varId empty and
					// the value unchanged.
					int varValIx = getScalarInt(varIdListId, p);
					if (varList.Count > varValIx)
					{
						varId = varList[varValIx];

						Variable stepTermVar = VariablesManager.Instance.FindVariable(varId);
						// The value arrives in display units and is converted from them using the
						// application's variable preferences.
						stepTermValue = stepTermVar.ConvertFromDisplay(stepTermValue, varHandler.VariablePreferences, null);
					}
				}
			}

			// True only when an in-range variable was found.
			return varId != Guid.Empty;
		}
		
		private void RemapRepeatVariable(ref double stepTermValue, ref Guid varId, int repeatOp)
		{
			if (varId == RheologyVariableConstants.ProcedureFrequency)
			{
				varId = RheologyScalarIds.ProcedureFrequency;
			}
		}

		/// <summary>
		/// Convenience method for getting a double scalar value
		/// </summary>
		private static double getScalarDbl(Guid id, Procedure p)
		{
			// Reads the whole pool rather than only the main bucket, and gives 0 when the id is
			// absent instead of throwing.
			return p.ScalarPool.ContainsScalar(id) ? p.ScalarPool[id].GetNumericValue() : 0;
		}
		/// <summary>
		/// Convenience method for getting an boolean scalar value
		/// </summary>
		private static bool getScalarBool(Guid id, Procedure p)
		{
			return p.ScalarPool.ContainsScalar(id) ? p.ScalarPool[id].GetBool() : false;
		}
		/// <summary>
		/// Convenience method for getting a integer scalar value
		/// </summary>
		private static int getScalarInt(Guid id, Procedure p)
		{
			return p.ScalarPool.ContainsScalar(id) ? p.ScalarPool[id].GetInt() : 0;
		}

		public static int GetGuidChunk(Guid id, int iChunk)
		{
			// Packs bytes 4*iChunk to 4*iChunk+3 of the GUID's byte array little-endian, so chunks
			// 0-3 cover all 16 bytes. Bytes 01 02 03 04 give 0x04030201, and a top byte of 0x80 or
			// more makes the result negative.
			int byteOffset = 4 * iChunk;
			byte[] bytes = id.ToByteArray();
			int val = bytes[byteOffset] | (bytes[byteOffset + 1] << 8) | (bytes[byteOffset + 2] << 16) | (bytes[byteOffset + 3] << 24);
			
			return val;
		}
	}
}
