/*
 * Results transformation contract with three input shapes: one file with step indices, a list of
 * files, or one zone with point ranges, axis settings and limits. Each shape has a Transform
 * overload that returns files plus an out base file index, and a DoTransform overload that returns
 * a TransformationResult. The remaining properties name and describe the transform, and Parameter
 * is a settable string.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
	public interface IResultsTransformation
	{
		/// <summary>
		/// baseFileIndex is an out parameter, so every implementation must assign it before
		/// returning, even when it returns an empty list.
		/// </summary>
		List<IResultsFile> Transform ( IResultsFile results, List<int> stepIndices, out int baseFileIndex );
		List<IResultsFile> Transform ( List<IResultsFile> results, out int baseFileIndex );
		List<IResultsFile> Transform ( IResultsFile results, IResultsZone step, PointRangeCollection ranges, Guid xVariable, double xFactor, bool xLog, AnalysisLimits limits, Guid yVariable, out int baseFileIndex);

		TransformationResult DoTransform ( IResultsFile results, List<int> stepIndices );
		TransformationResult DoTransform ( List<IResultsFile> results );
		TransformationResult DoTransform ( IResultsFile results, IResultsZone step, PointRangeCollection ranges, Guid xVariable, double xFactor, bool xLog, AnalysisLimits limits, Guid yVariable);

		bool CanTransform ( List<IResultsFile> results );
		bool CanTransform ( IResultsFile results, List<int> stepIndices );

		string Type { get; }
		string FileNameModifier { get; }
		ResultsDocDefaultViews DefaultViews { get; }

		string TransformationName { get; }
		string AdditionalTextForResultsLog { get; }

		String Parameter { get; set; }

		Guid ChainedAnalysisModel { get; }
	}
}
