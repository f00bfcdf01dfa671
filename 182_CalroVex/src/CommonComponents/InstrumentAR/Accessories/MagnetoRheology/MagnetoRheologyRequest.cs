using System.Text;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology
{
    /// <summary>
    /// Sends one magneto-rheology burst set-up to the instrument with the "MR" command. The
    /// arguments follow the wave type in this order (our own choosing, the instrument being
    /// stood in for): initial delay, burst duration, burst count, start and end DC field, start
    /// and end AC field, start and end frequency, motor trigger flag, burst delay, duty cycle,
    /// burst end field.
    /// </summary>
    public class MagnetoRheologyRequest : CommsRequest
    {
        /// <summary>
        /// Initializes a new instance of the MagnetoRheologyRequest class.
        /// </summary>
        public MagnetoRheologyRequest(MagnetoRheologyWaveType waveType, CommsRequestFlags requestFlags, ArInstrumentBase instrument)
            : base(ArInstrumentCommand.MagnetoRheologyCommand, requestFlags, instrument)
        {
            WaveType = waveType;
        }

        public MagnetoRheologyWaveType WaveType { get; private set; }

        public int InitialDelay { get; set; }

        public int BurstDuration { get; set; }

        /// <summary>
        /// 0 means continuous bursting.
        /// </summary>
        public int BurstCount { get; set; }

        public double BurstDcField { get; set; }

        public double BurstEndDcField { get; set; }

        public double BurstAcField { get; set; }

        public double BurstEndAcField { get; set; }

        public double Frequency { get; set; }

        public double EndFrequency { get; set; }

        public bool WaitForMotorCommandTrigger { get; set; }

        public int BurstDelay { get; set; }

        public double DutyCycle { get; set; }

        public double BurstEndField { get; set; }

        /// <summary>
        /// Current to apply, in percent of full scale (ApplyCurrent only).
        /// </summary>
        public double CurrentPercent { get; set; }

        /// <summary>
        /// Polynomial coefficients of flux density against current percent, lowest order first
        /// (SendPolynomial only).
        /// </summary>
        public double[] Coefficients { get; set; }

        /// <summary>
        /// Builds the command from the current values and sends it.
        /// </summary>
        public override ActualCommsError Request()
        {
            Command = MakeCommand();
            return base.Request();
        }

        private string MakeCommand()
        {
            StringBuilder builder = new StringBuilder(ArInstrumentCommand.MagnetoRheologyCommand);
            builder.Append(' ');
            // A status request carries no burst values.
            if (WaveType == MagnetoRheologyWaveType.RequestStatus)
            {
                AppendValueForComms((int)WaveType, builder);
                return builder.ToString();
            }

            // Applying a current sends only the percentage; sending a polynomial only its
            // coefficients.
            if (WaveType == MagnetoRheologyWaveType.ApplyCurrent)
            {
                AppendValueForComms((int)WaveType, ' ', builder);
                AppendValueForComms(CurrentPercent, builder);
                return builder.ToString();
            }
            if (WaveType == MagnetoRheologyWaveType.SendPolynomial)
            {
                AppendValueForComms((int)WaveType, builder);
                foreach (double coefficient in Coefficients ?? new double[0])
                {
                    builder.Append(' ');
                    AppendValueForComms(coefficient, builder);
                }
                return builder.ToString();
            }

            AppendValueForComms((int)WaveType, ' ', builder);
            AppendValueForComms(InitialDelay, ' ', builder);
            AppendValueForComms(BurstDuration, ' ', builder);
            AppendValueForComms(BurstCount, ' ', builder);
            AppendValueForComms(BurstDcField, ' ', builder);
            AppendValueForComms(BurstEndDcField, ' ', builder);
            AppendValueForComms(BurstAcField, ' ', builder);
            AppendValueForComms(BurstEndAcField, ' ', builder);
            AppendValueForComms(Frequency, ' ', builder);
            AppendValueForComms(EndFrequency, ' ', builder);
            AppendValueForComms(WaitForMotorCommandTrigger ? 1 : 0, ' ', builder);
            AppendValueForComms(BurstDelay, ' ', builder);
            AppendValueForComms(DutyCycle, ' ', builder);
            AppendValueForComms(BurstEndField, builder);
            return builder.ToString();
        }
    }
}
