namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// Defines the reasons to end a data point or check previous data points for acceptance.
	/// </summary>
	[System.Flags]
	public enum StepTerminationTypes
	{
		/// <summary>	End based on time.	</summary>
		MaxTime = 0x001,

		/// <summary>	End based on equilibrium.	</summary>
		Equilibrium = 0x002,

		/// <summary>	End based on bound exceeded (greater than).	</summary>
		GreaterThanBound = 0x004,

		/// <summary>	End based on bound exceeded (less than).	</summary>
		LessThanBound = 0x008,

		/// <summary>	All termination types.	</summary>
		All = MaxTime | Equilibrium | GreaterThanBound | LessThanBound,

		/// <summary>	All but <see cref="StepTerminationTypes.Equilibrium"/>.	</summary>
		AllExceptEquilibrium = MaxTime | GreaterThanBound | LessThanBound,
		SteadyState = 16,
		TimeLimitReached = 17,
	}
}
