namespace CalroVex.CommonComponents.RheologyGeneral
{
	/// <summary>
	/// Sampling limits shared by curve acquisition.
	/// </summary>
	public static class RheologyConstants
	{
		/// <summary>
		/// A torque of zero, commanded to release the sample.
		/// </summary>
		public const double ZeroTorque = 0.0;

		/// <summary>
		/// CW55 : Maximum sampling rate for a curve. This is used to compute raw #datapoints (used for elcontrol programming). 
		/// CW59 : For firmware to avoid read timeouts, we cannot put more limits on the user's choice. Hence increasing this limit
		/// to 25khz. But, the mapper still uses this 15k to limit the npoints. The BASIC experiment logic also uses this limit in case the
		/// user does something fishy by using TCL.
		/// </summary>
		public static readonly double maxSamplesPerSecond = 25000d;

		/// <summary>
		/// Frequency type of a procedure (ProcedureFrequencyType), numbered as the frequency index:
		/// 0 frequency in hertz, 1 angular frequency.
		/// </summary>
		public enum FrequencyType
		{
			Hertz = 0,
			RadiansPerSecond = 1
		}
	}
}
