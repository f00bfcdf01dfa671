using System;


namespace CalroVex.Asphalt.Definitions
{
	/// <summary>
	/// This defines what ways a parameter applies to
	/// </summary>
	[Flags]
	public enum ParameterIsPartOf
	{
		/// <summary>
		/// The parameter is local to the form, performs no function out of the
		/// form
		/// </summary>
		Local = 1,

		/// <summary>
		/// The parameter is part of the procedure file that is 
		/// associated with a test. These parameters do included
		/// setting the gap and advancing the profile
		/// </summary>
		Procedure = 2,

		/// <summary>
		/// The parameter is part of the geometry tab, this includes
		/// details on the current geometry that is attached and data that
		/// is used to set tolerences. Start, backoff and sample height are included
		/// in the misc section.
		/// </summary>
		GeometryMiscellaneous = 4,

		/// <summary>
		/// The parameter is part of the sample items on the experimental
		/// screen. These include sample height, test gap, etc.
		/// </summary>
		Sample = 8,

		/// <summary>
		/// The parameter is part of the tab options, these include save options and display options.
		/// </summary>
		ExperimentOptions = 16,

		/// <summary>
		/// All parameters excepth those part of the results
		/// </summary>
		AllExceptResults = Local | Procedure | GeometryMiscellaneous |
			Sample | ExperimentOptions,
	}

	/// <summary>
	/// The comparison used when testing a value
	/// </summary>
	public enum TestComparison
	{
		/// <summary>
		/// No comparison is applied. This is the default, because it is the zero value of the enum.
		/// </summary>
		None,

		/// <summary>
		/// The tested value must be equal to the reference value.
		/// </summary>
		Equals,

		/// <summary>
		/// The tested value must differ from the reference value.
		/// </summary>
		NotEquals,

		/// <summary>
		/// The tested value must be strictly above the reference value. Equality fails this test.
		/// </summary>
		GreaterThan,

		/// <summary>
		/// The tested value must be at or above the reference value.
		/// </summary>
		GreaterThanOrEqual,

		/// <summary>
		/// The tested value must be strictly below the reference value. Equality fails this test.
		/// </summary>
		LessThan,

		/// <summary>
		/// The tested value must be at or below the reference value. The values are positional, so
		/// inserting a member renumbers every later one.
		/// </summary>
		LessThanOrEqual,
	}

	/// <summary>
	/// This indicates when the result parameter should be
	/// displayed during a run
	/// </summary>
	public enum DisplayParameterInRun
	{
		/// <summary>
		/// Do not show during a run
		/// </summary>
		No,

		/// <summary>
		/// Show during a run
		/// </summary>
		Yes,

		/// <summary>
		/// Show during a run if the user has not locked their view
		/// </summary>
		IfNotLocked,

		/// <summary>
		/// Show during a run if the parameter is displayed in the current values
		/// </summary>
		IfShown,
	}
}
