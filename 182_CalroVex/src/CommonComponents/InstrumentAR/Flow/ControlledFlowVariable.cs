namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
	/// <summary>
	/// Which type of flow controlled test: Rate or Velocity
	/// </summary>
	public enum ControlledFlowVariable
	{
		/// <summary>
		///	Angular Velocity
		/// </summary>
		Rate,

		/// <summary>
		/// Linear Velocity
		/// </summary>
		Velocity,

		/// <summary>
		///	Shear Stress
		/// </summary>
		Stress,

		/// <summary>
		///	Torque
		/// </summary>
		Torque,
	}
}
