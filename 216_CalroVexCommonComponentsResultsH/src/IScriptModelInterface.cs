/*
 * Declares a handle on one analysis model as seen by a script: its name and validity, calls to
 * start, wait on and accept it, and named groups of labels and parameters. Each group lists its
 * names and reads entries by name or by index; model, limit and input groups can also be set, with
 * success reported as a bool, while output and calculated groups are read-only.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public interface IScriptModelInterface
	{
		String ModelName { get; }
		bool IsValid { get; }

		bool WaitDone ( );

		bool StartModel ( );
		bool AcceptModel ( );

		#region Labels
		List<String> OutputLabels { get; }
		String GetLabel ( String labelName );
		#endregion

		#region Parameters
		List<String> ModelParameters { get; }
		Object GetModelParameter ( String paramName );
		Object GetModelParameter ( int index );
		bool SetModelParameter ( String paramName, Object probVal );
		bool SetModelParameter ( int index, Object probVal );

		List<String> LimitParameters { get; }
		Object GetLimitParameter ( String paramName );
		Object GetLimitParameter ( int index );
		bool SetLimitParameter ( String paramName, Object probVal );
		bool SetLimitParameter ( int index, Object probVal );

		List<String> InputParameters { get; }
		Object GetInputParameter ( String paramName );
		Object GetInputParameter ( int index );
		bool SetInputParameter ( String paramName, Object probVal );
		bool SetInputParameter ( int index, Object probVal );

		List<String> OutputParameters { get; }
		Object GetOutputParameter ( String paramName );
		Object GetOutputParameter ( int index );

		List<String> CalculatedParameters { get; }
		/// <summary>
		/// Calculated parameters come back as double rather than Object, unlike every other
		/// parameter group.
		/// </summary>
		double GetCalculatedParameter ( String paramName );
		double GetCalculatedParameter ( int index );

		List<String> LabelVisibility { get; }
		Object GetLabelValue ( string paramName );

		List<String> GetPassFailLabels ( );

		#endregion

	}
}
