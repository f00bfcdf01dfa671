/*
 * Defines how an analysis parameter describes itself for display and export: a symbolic name with
 * its unit, value text with or without units, plain and strongly typed unit strings, a Scalar, and
 * a Try-style ParameterInformation lookup. ValueIncludesUnits is a two-member flag, and its
 * default value is No.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.General.DataExport;
using CalroVex.Common;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
	public enum ValueIncludesUnits
	{
		No,
		Yes
	}

	public interface IAnalysisParameterBase
	{
		string GetSymbolicNameText ( IVariablePreferences variablePreferences, bool includeRichTextReset, out String unit );
		/// <summary>
		/// A call through this interface that leaves out useInvariantCulture passes false, because
		/// C# takes optional defaults from the declared type the call binds to.
		/// </summary>
		string GetValueText ( AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables, bool withUnits, bool useInvariantCulture = false );
		string GetUnits ( AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables );
		Scalar Scalar { get; }
		string GetStronglyTypedUnits ( AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables );
		/// <summary>
		/// parameterInformation is an out parameter, so each implementation must assign it even
		/// when it returns false.
		/// </summary>
		bool TryGetParameterInformation ( AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer, out ParameterInformation parameterInformation );
		string GetValueText ( AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables, bool withUnits, out double firstDisplayValue, out String firstDisplayText, out bool isNumeric, bool useInvariantCulture = false );
	}
}
