namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
	using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;

	using Thermal.Mercury.InstrumentMercuryTypes.Segments;
	using Thermal.Mercury.InstrumentSupport;

	/// <summary>
	/// The tma temperature standard verification procedure.
	/// </summary>
	internal class TmaTempStandardVerificationProcedure : TMACmdSetProcedureAction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TmaTempStandardVerificationProcedure"/> class.
		/// </summary>
		public TmaTempStandardVerificationProcedure()
			: this(20.0f, 55.0f, 255.0f)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TmaTempStandardVerificationProcedure"/> class.
		/// </summary>
		/// <param name="rampRate">
		/// The ramp rate.
		/// </param>
		/// <param name="lowerTemperature">
		/// The lower temperature.
		/// </param>
		/// <param name="upperTemperature">
		/// The upper temperature.
		/// </param>
		public TmaTempStandardVerificationProcedure(float rampRate, float lowerTemperature, float upperTemperature)
		{
			// Holds at the lower temperature first so the ramp starts from a settled sample; with
			// the defaults that is 55 degrees.
			this.Add(new MercuryEquilibrateSegment
				{
					EquilibrateTemperature = lowerTemperature
				});
			// Heats from the hold temperature to the upper one at the given rate; with the
			// defaults, 55 to 255 at 20 per minute takes 10 minutes.
			this.Add(new MercuryRampSegment
				{
					DegreesPerMinute = rampRate, 
					FinalTemperature = upperTemperature
				});

			// Signals recorded during the run, added in this fixed order.
			this.SignalSection.Add(1);
			this.SignalSection.Add(7);
			this.SignalSection.Add(106);
			this.SignalSection.Add(38);
			this.SignalSection.Add(70);
			this.SignalSection.Add(6);
		}

		/// <summary>
		/// Gets a value indicating whether is calibration.
		/// </summary>
		public override bool IsCalibration
		{
			// A verification run only checks the temperature standard and is never treated as a
			// calibration.
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the procedure type of this service.
		/// </summary>
		public override MercuryProcedureType TemplateType
		{
			get
			{
				return MercuryProcedureType.TempStdVerify;
			}
		}
	}
}
