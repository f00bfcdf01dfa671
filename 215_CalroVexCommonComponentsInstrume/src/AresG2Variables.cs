using System;
using CalroVex.AresLink.TartDBWrapper;
using CommonComponentsDef = CalroVex.AresLink.Toc09Def.TocDef;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// AresG2Variables
	/// Interface with and implementation of Variable GUIDs for AresG2 independent test
	/// and properties variables.  Also included are facilities for adding and determining
	/// validity of Tart variables to the Test Result Definition.
	/// </summary>
	public class AresG2Variables
	{
		/// <summary>
		/// detaOnlySet is the complete list of Tart variables valid for DETA.
		/// </summary>
		private static readonly CommonComponentsDef[] detaOnlySet = {
			CommonComponentsDef.Betuned, CommonComponentsDef.Tuned, 
			CommonComponentsDef.TorqueZeroOffset, CommonComponentsDef.GEOMETRY_INERTIA, 
			CommonComponentsDef.BearingFriction, CommonComponentsDef.EffectiveInertia,
			CommonComponentsDef.BearingFrictionRatio, CommonComponentsDef.TuneOffset,
			CommonComponentsDef.ThermalCurve, CommonComponentsDef.AirBearingTemperature, 
			CommonComponentsDef.StrainZeroOffset
		};

		/// <summary>
		/// A simple wrapper for VariableDict.Instance.GetVariable.
		/// Pass in a variable index as defined within the AresG2VariableIndex enumeration.
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <returns></returns>
		public static Guid GetVariable(AresG2VariableIndex variableIndex)
		{
			return VariableDict.Instance.GetVariable(variableIndex);
		}
		/// <summary>
		/// Returns True if the given ID corresponds to a known Ares variable.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static bool IsAresVariable(Int32 id)
		{
			return VariableDict.Instance.IsAresVariable(id);
		}
		/// <summary>
		/// GetTartVariable (given the Tart ID and the Tart primitive type)
		/// returns the Guid of an existing analytical variable with the same short name.
		/// Otherwise, GetTartVariable creates a user defined variable for td, registers it
		/// if it is not yet known, and returns its Guid.
		/// </summary>
		/// <param name="td"></param>
		/// <param name="tc"></param>
		/// <returns></returns>
		public static System.Guid GetTartVariable(CommonComponentsDef td, TartCast tc)
		{
			// retGuid is only assigned in the non-Ares branch; the Ares branch takes its Guid from
			// VariableDict instead.
			Guid retGuid;

			ValueStorageType st = TartScalar.GetValueStorageType(tc);

			string Id = TartWrap.GetName(td);
			string alt = Id;
			// The symbolic name pairs the enum name with its integer value, for example
			// "Tuned[12]" if Tuned were 12.
			string tocId = $"{td}[{(Int32)td}]";

			// Loop over all variable Ids to determine if this Tart variable has been
			// seen before, preventing a duplicate variable from showing.
			VariableCollection currAnI = VariablesManager.Instance.GetVariables(VariableType.Analytical);
			// An analytical variable whose short name matches wins outright, so the first match is
			// returned and no new variable is built.
			foreach (Variable existingVar in currAnI)
			{
				if (existingVar.ShortName == Id)
				{
					return existingVar.Id;
				}
			}

			UserDefinedVariable newVar;

			// Known Ares variables reuse the Guid from VariableDict, so the same Tart ID always
			// maps to the same variable.
			if (VariableDict.Instance.IsAresVariable(td))
			{
				Guid TstGuid = VariableDict.Instance.GetVariable(td);
				newVar = new UserDefinedVariable(alt, "", false, st, true, TstGuid)
				{
					ShortName = Id,
					SymbolicName = tocId
				};
			}
			else
			{

				// igt in Variables_Instrument is not to be used in AG2, so set this to ""

				retGuid = AresG2ID.AresG2GuidFromTocDef(td);
				// When AresG2ID has no fixed Guid for td, a fresh random Guid is used, so the Id
				// differs on every call that reaches this point.
				if (retGuid == Guid.Empty)
					retGuid = Guid.NewGuid();

				newVar = new UserDefinedVariable(
					alt,    // short form
					"",     // description - no longer used.
					false,  // data modified
					st,     // storage type,
					false,
					retGuid)
				{
					ShortName = Id,
					SymbolicName = tocId
				};
			}

			// Registration is skipped when a variable with this Id already exists; the Id is
			// returned either way.
			Variable var = VariablesManager.Instance.FindVariable(newVar.Id);
			if (var == null)
				VariablesManager.Instance.AddVariable(newVar);

			return newVar.Id;
		}

		/// <summary>
		/// Given varInd (the enumeration of Tart indeces perhaps pasted as an AresG2 variable) and
		/// testType (the AresG2 test type), returns True if the varInd is valid for the testType,
		/// False otherwise.
		/// </summary>
		/// <param name="varInd"></param>
		/// <param name="testType"></param>
		/// <returns></returns>
		public static bool IsActiveAresVariable(AresG2VariableIndex varInd, AresTestID testType)
		{
			// DETA accepts only the fixed detaOnlySet list; every other test type accepts any
			// known Ares variable.
			switch (testType)
			{
				case AresTestID.DETA:
					return inTocDefList(detaOnlySet, varInd);

				default:
					return IsAresVariable((Int32)varInd);
			}
		}
		private static bool inTocDefList(CommonComponentsDef[] tds, AresG2VariableIndex tdind)
		{
			// This cast relies on AresG2VariableIndex and TocDef sharing the same numeric values.
			CommonComponentsDef td = (CommonComponentsDef)tdind;
			foreach (var td1 in tds)
			{
				if (td1 == td)
					return true;
			}
			return false;
		}

	}
}
