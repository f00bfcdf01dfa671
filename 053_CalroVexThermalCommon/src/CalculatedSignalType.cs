namespace CalroVex.ThermalCommon
{
	/// <summary>
	/// Types of calculated signals.
	/// </summary>
	public enum CalculatedSignalType
	{
		/// <summary>Flexural modulus</summary>
		FlexuralModulus = 0,
		/// <summary>Dynamic force</summary>
		DynamicForce = 1,
		/// <summary>Storage compliance</summary>
		StorageCompliance = 2,
		/// <summary>Loss compliance</summary>
		LossCompliance = 3,
		/// <summary>Complex modulus</summary>
		ComplexModulus = 4,
		/// <summary>Relative stress</summary>
		RelativeStress = 5,
		/// <summary>Creep percent</summary>
		CreepPercent = 6
	}
}
