namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
	/// <summary>
	/// What to do after a preshear.
	/// </summary>
	public enum ZeroSpeedAfterPreshearType
	{
		/// <summary>
		/// What to do with the motor once the preshear ends.
		/// </summary>
		ZeroTorque = 0,

		ZeroVelocity = 1,

		LeaveAsIs = 2,
	}
}
