using System.Text;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.ElectroRheology
{
    /// <summary>
    /// Sends one electro-rheology burst set-up to the instrument with the "ER" command. The
    /// arguments follow the wave type in this order (our own choosing, the instrument being
    /// stood in for): initial delay, burst duration, burst count, start and end DC voltage, start
    /// and end AC voltage, start and end frequency, motor trigger flag, burst delay, duty cycle,
    /// burst end voltage.
    /// </summary>
    public class ElectroRheologyRequest : CommsRequest
    {
        /// <summary>
        /// Initializes a new instance of the ElectroRheologyRequest class.
        /// </summary>
        public ElectroRheologyRequest(ElectroRheologyWaveType waveType, CommsRequestFlags requestFlags, ArInstrumentBase instrument)
            : base(ArInstrumentCommand.ElectroRheologyCommand, requestFlags, instrument)
        {
            WaveType = waveType;
        }

        public ElectroRheologyWaveType WaveType { get; private set; }

        public int InitialDelay { get; set; }

        public int BurstDuration { get; set; }

        /// <summary>
        /// 0 means continuous bursting.
        /// </summary>
        public int BurstCount { get; set; }

        public double BurstDcVoltage { get; set; }

        public double BurstEndDcVoltage { get; set; }

        public double BurstAcVoltage { get; set; }

        public double BurstEndAcVoltage { get; set; }

        public double Frequency { get; set; }

        public double EndFrequency { get; set; }

        public bool WaitForMotorCommandTrigger { get; set; }

        public int BurstDelay { get; set; }

        public double DutyCycle { get; set; }

        public double BurstEndVoltage { get; set; }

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
            StringBuilder builder = new StringBuilder(ArInstrumentCommand.ElectroRheologyCommand);
            builder.Append(' ');
            // A status request carries no burst values.
            if (WaveType == ElectroRheologyWaveType.RequestStatus)
            {
                AppendValueForComms((int)WaveType, builder);
                return builder.ToString();
            }

            AppendValueForComms((int)WaveType, ' ', builder);
            AppendValueForComms(InitialDelay, ' ', builder);
            AppendValueForComms(BurstDuration, ' ', builder);
            AppendValueForComms(BurstCount, ' ', builder);
            AppendValueForComms(BurstDcVoltage, ' ', builder);
            AppendValueForComms(BurstEndDcVoltage, ' ', builder);
            AppendValueForComms(BurstAcVoltage, ' ', builder);
            AppendValueForComms(BurstEndAcVoltage, ' ', builder);
            AppendValueForComms(Frequency, ' ', builder);
            AppendValueForComms(EndFrequency, ' ', builder);
            AppendValueForComms(WaitForMotorCommandTrigger ? 1 : 0, ' ', builder);
            AppendValueForComms(BurstDelay, ' ', builder);
            AppendValueForComms(DutyCycle, ' ', builder);
            AppendValueForComms(BurstEndVoltage, builder);
            return builder.ToString();
        }
    }
}
