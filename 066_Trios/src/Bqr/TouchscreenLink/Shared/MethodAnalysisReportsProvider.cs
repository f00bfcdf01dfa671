/*
 * Turns the analysis models of a results document into a flat list of result rows and an overall
 * run status. Each model supplies '#'-separated labels: pass/fail labels when it has them, numeric
 * labels otherwise. Each label becomes one row, and pass/fail rows also carry limits and a pass
 * flag. The status starts as Eliminated and becomes Pass once a model has pass/fail labels. Any
 * failed row turns it to Fail, and a user abort replaces it with Canceled. Exceptions become an
 * unsuccessful result rather than being thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod.MethodResults;
using CalroVex.Utils;

namespace Trios.Bqr.TouchscreenLink.Shared;

public sealed class MethodAnalysisReportsProvider : IMethodAnalysisReportsProvider
{
	/// <summary>
	/// Pass/fail label fields by index: name, measured value, unit, an unread field at index 3,
	/// minimum, maximum and pass flag. Numeric labels are read for name, value and unit only.
	/// </summary>
	private const char TokenSeparator = '#';

	private const int NamePosition = 0;

	private const int MeasuredValuePosition = 1;

	private const int UnitPosition = 2;

	private const int MinimumValuePosition = 4;

	private const int MaximumValuePosition = 5;

	private const int PassedPosition = 6;

	public (bool Success, MethodResultsModel Result, ErrorCodeDetails Error) GetAnalysisReports(IResultsDoc document, bool userAborted, bool displayCleaningTemperatureWarning)
	{
		try
		{
			List<ResultModel> results = new List<ResultModel>();
			ErrorCodeDetails error = null;
			MethodRunStatus methodRunStatus = MethodRunStatus.Eliminated;
			if (document != null && ((IResultsDocEx)document).HasResults && document is IResultsDocAnalysisModelsContainer resultsDocAnalysisModelsContainer)
			{
				foreach (AnalysisModel analysisModel in resultsDocAnalysisModelsContainer.AnalysisModels.AnalysisModels)
				{
					string[] tokenizedPassFailText = analysisModel.GetTokenizedPassFailText();
					bool hasPassFail = tokenizedPassFailText.Length != 0;
					// After a user abort, a model without pass/fail labels keeps its empty array
					// and adds no rows.
					if (!hasPassFail && !userAborted)
					{
						tokenizedPassFailText = analysisModel.GetTokenizedNumericLabels();
					}
					// Only the first move away from Eliminated happens here; a later model without
					// pass/fail labels cannot undo Pass or Fail.
					if (methodRunStatus == MethodRunStatus.Eliminated)
					{
						methodRunStatus = (hasPassFail ? MethodRunStatus.Pass : MethodRunStatus.Eliminated);
					}
					foreach (string label in tokenizedPassFailText)
					{
						if (string.IsNullOrEmpty(label))
						{
							continue;
						}
						string[] tokens = label.Split(new char[1] { '#' });
						if (tokens.Length >= 2)
						{
							string name = tokens[0];
							string units = tokens[2];
							double value = ConvertToDouble(tokens[1]);
							int decimals = GetNumberOfDecimals(tokens[1]);
							if (hasPassFail)
							{
								double minimum = ConvertToDouble(tokens[4]);
								double maximum = ConvertToDouble(tokens[5]);
								// The measured value's precision falls back to the maximum's:
								// value "5" with maximum "10.00" shows 2 decimals.
								if (decimals < 1)
								{
									decimals = GetNumberOfDecimals(tokens[5]);
								}
								// A pass flag that is not a valid boolean counts as failed and
								// marks the whole run Fail.
								bool passed = ConvertToBool(tokens[6]);
								if (!passed)
								{
									methodRunStatus = MethodRunStatus.Fail;
								}
								results.Add(new ResultModel(name, passed, minimum, maximum, value, decimals, units));
							}
							else
							{
								results.Add(new ResultModel(name, null, double.NaN, double.NaN, value, decimals, units));
							}
						}
					}
				}
				if (userAborted)
				{
					methodRunStatus = MethodRunStatus.Canceled;
				}
				return (Success: true, Result: new MethodResultsModel(methodRunStatus, ((IAppDocEx)document).SaveAsFileName, Immutable2.ImmutableList<ResultModel>.Create((IEnumerable<ResultModel>)results), displayCleaningTemperatureWarning), Error: error);
			}
			// Reached with no document, no results or no analysis models; the status is Invalid,
			// or Canceled after an abort.
			methodRunStatus = (userAborted ? MethodRunStatus.Canceled : MethodRunStatus.Invalid);
			return (Success: false, Result: new MethodResultsModel(methodRunStatus, ((IAppDocEx)document)?.SaveAsFileName, Immutable2.ImmutableList<ResultModel>.Create((IEnumerable<ResultModel>)results), displayCleaningTemperatureWarning), Error: CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes.ErrorCodes.NoAnalysisRecordFound);
		}
		catch (Exception ex)
		{
			// The rows gathered before the failure are dropped, and the exception text is appended
			// to the error.
			return (Success: false, Result: new MethodResultsModel(userAborted ? MethodRunStatus.Canceled : MethodRunStatus.Invalid, ((IAppDocEx)document)?.SaveAsFileName, Immutable2.ImmutableList<ResultModel>.Empty, displayCleaningTemperatureWarning), Error: CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes.ErrorCodes.UnExpectedException.AppendToErrorMessage(ex.ToString()));
		}
	}

	private double ConvertToDouble(string value)
	{
		// "NaN", blank or unparseable text all become NaN; parsing uses the current culture.
		if (string.IsNullOrWhiteSpace(value) || value.Equals("NaN", StringComparison.OrdinalIgnoreCase))
		{
			return double.NaN;
		}
		if (double.TryParse(value, out var result))
		{
			return result;
		}
		return double.NaN;
	}

	/// <summary>
	/// Counts the digits after the decimal separator minus the exponent, never going below zero.
	/// "1.2345e2" gives 4 - 2 = 2, "1.5e-3" gives 1 + 3 = 4, and "12" gives 0. The separator comes
	/// from the current culture, as in ConvertToDouble.
	/// </summary>
	private int GetNumberOfDecimals(string value)
	{
		if (string.IsNullOrWhiteSpace(value))
		{
			return 0;
		}
		char decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
		string[] parts = value.Split(new char[2] { 'e', 'E' });
		string mantissa = parts[0];
		int exponent = ((parts.Length > 1) ? int.Parse(parts[1]) : 0);
		int separatorIndex = mantissa.IndexOf(decimalSeparator);
		if (separatorIndex == -1)
		{
			return 0;
		}
		int fractionDigits = mantissa.Length - separatorIndex - 1;
		int decimals = fractionDigits - exponent;
		return Math.Max(decimals, 0);
	}

	private bool ConvertToBool(string value)
	{
		if (bool.TryParse(value, out var result))
		{
			return result;
		}
		return false;
	}
}
