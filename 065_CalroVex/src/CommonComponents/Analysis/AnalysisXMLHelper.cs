/*
 * Static helpers that turn an XML node's text into the ids, enum codes and unit selectors used by
 * analysis definitions. Most of them treat the text "any", compared without case, as the wildcard
 * value 0, or as an empty Guid for variables. Other text is parsed as an enum member name, and
 * Enum.Parse throws when the enum lacks that name. LoadRampType and LoadVariable instead fall back
 * to reading the raw text as a number or a Guid.
 */
using System;
using System.Xml.XPath;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis
{
	static public class AnalysisXMLHelper
	{
		static public Guid LoadId(XPathNavigator navigator)
		{
			// Throws FormatException if the node text is not a Guid.
			return new Guid(navigator.Value);	
		}

		static public string LoadTypeName(XPathNavigator navigator)
		{
			return navigator.Value;
		}

		static public int LoadInstrumentRange(XPathNavigator navigator)
		{
			int range;
			// Case-insensitive "any" maps to 0. Any other text must be an InstrumentRange member
			// name or a numeric string, or Enum.Parse throws.
			if (string.Compare(navigator.Value, "any", true) == 0) { range = 0; }
			else { range = (int)Enum.Parse(typeof(InstrumentGeneral.InstrumentRange), navigator.Value); }
			return range;
		}

		static public int LoadInstrumentType(XPathNavigator navigator)
		{
			int range;
			if (string.Compare(navigator.Value, "any", true) == 0) { range = 0; }
			else { range = (int)Enum.Parse(typeof(InstrumentGeneral.InstrumentType), navigator.Value); }
			return range;
		}

		static public int LoadProcedureType(XPathNavigator navigator)
		{
			int range;
			if (string.Compare(navigator.Value, "any", true) == 0) { range = 0; }
			else { range = (int)Enum.Parse(typeof(InstrumentGeneral.ProcedureType), navigator.Value); }
			return range;
		}

		static public int LoadRampType(XPathNavigator navigator, int procedureType)
		{
			int type = 0;
			// Tries the step ramp names first, then powder or analysis names only when the
			// procedure type matches, then thermal ramp names, and last a plain integer. If every
			// attempt fails, type ends as 0 because TryParse writes 0 on failure.
			if (string.Compare(navigator.Value, "any", true) != 0)
			{
				if (Enum.IsDefined(typeof(StepRampType), navigator.Value))
				{
					type = (int)Enum.Parse(typeof(StepRampType), navigator.Value);
				}
				else if (procedureType == (int)ProcedureType.Powder && Enum.IsDefined(typeof(PowderRampType), navigator.Value))
				{
					type = (int)Enum.Parse(typeof(PowderRampType), navigator.Value);
				}
				else if (procedureType == (int)ProcedureType.Analysis && Enum.IsDefined(typeof(AnalysisRampType), navigator.Value))
				{
					type = (int)Enum.Parse(typeof(AnalysisRampType), navigator.Value);
				}
				else if (Enum.IsDefined(typeof(AnalysisThermalRampType), navigator.Value))
				{
					type = (int)Enum.Parse(typeof(AnalysisThermalRampType), navigator.Value);
				}
				else
				{
					Int32.TryParse(navigator.Value, out type);
				}
			}

			return type;
		}

		static public Guid LoadVariable(XPathNavigator navigator)
		{
			Guid id;
			if (string.Compare(navigator.Value, "Any", true) == 0) { id = Guid.Empty; }
			else
			{
				// Looks up a built-in variable by exact short name, ignoring case and user-defined
				// variables. When several variables match, the first one wins.
				VariableCollection vc = VariablesManager.Instance.FindVariableExactMatchingShortName(navigator.Value,
					VariablesManager.IgnoreCase.Yes, VariablesManager.IgnoreUserDefinedVariables.Yes);
				if (vc.Count > 0)
				{
					id = vc.VariableIds[0];
				}
				else
				{
					// Falls back to reading the text as a Guid; on failure TryParse leaves
					// Guid.Empty.
					Guid.TryParse(navigator.Value, out id);
				}
			}
			return id;
		}

		static public int LoadVariableUnit(XPathNavigator navigator)
		{
			int unit = 0;
			// "Internal" maps to 1 and "Graph" to 2, both without case; any other text gives 0.
			if (string.Compare(navigator.Value, "Internal", true) == 0) { unit = 1; }
			else if (string.Compare(navigator.Value, "Graph", true) == 0) { unit = 2; }
			return unit;
		}

		static public int LoadAxis(XPathNavigator navigator)
		{
			int axis = AnalysisAxisFunctions.FromString(navigator.Value);
			return axis;
		}
	}
}
