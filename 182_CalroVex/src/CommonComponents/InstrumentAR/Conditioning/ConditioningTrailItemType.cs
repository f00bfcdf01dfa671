namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
	/// <summary>
	/// Types of conditioning trail items.
	/// </summary>
	public enum ConditioningTrailItemType
	{
		/// <summary>
		/// Negative values, so these cannot clash with non-negative type numbers.
		/// </summary>
		ForceTracking = -1,

		AutoStrain = -2,

		AxialForce = -3,

		AutoStress = -4,
	}
}
