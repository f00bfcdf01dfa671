#region File Notes/ChangeList
//
// File description:
// Generated type class file for type TemperatureRamp
//
#endregion
using System;
using System.Text;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    // Ar shared code
    internal class TemperatureRamp : TemperatureRampBase
    {
        /// <summary>
        /// Keyword of the ramp command, which is sent as keyword, start temperature, end
        /// temperature and ramp time separated by spaces.
        /// </summary>
        const string RampTemperatureCommand = "RAMPTEMP";

        public TemperatureRamp(ProcedureStep step)
            : base(step)
        {
        }

        /// <summary>
        /// The inherit setting is stored as an integer parameter and cast to the enum.
        /// </summary>
        public override TemperatureInherit DoInheritTemperature
        {
            get { return (TemperatureInherit)Step.GetIntParameter(ARScalarIds.ARProcedureInheritTemperature); }
        }

        /// <summary>
        /// Virtual so that a derived step can supply a different soak. It is added to the total
        /// duration and subtracted from the time sent in the ramp command.
        /// </summary>
        public virtual double SoakTimeAtEnd
        {
            get { return Step.SoakTimeAtEnd; }
        }

        /// <summary>
        /// Set before step starts - at which point it is converted to ?C/sec
        /// </summary>
        public double RampRate
        {
            //store in the file as ?C/min
            get { return Step.GetParameter(RheologyScalarIds.ProcedureTemperatureRampRate) / 60.0; }
        }

        /// <summary>
        /// False when the step lacks the delay scalar. The &amp;&amp; short-circuits, so
        /// GetBoolParameter is never called for a scalar that is not there.
        /// </summary>
        public bool DelayRampStart
        {
            get
            {
                return Step.ContainsScalar(ARScalarIds.ARProcedureDelayTemperatureRamp) //AR does not have it
                       && Step.GetBoolParameter(ARScalarIds.ARProcedureDelayTemperatureRamp);
            }
        }

        // Derived class may have own test
        public override ActualCommsError SendInitialTemperature()
        {
            // After the base sends the start temperature, and if CheckContinue accepts the result,
            // the ramp is sent at once unless it is delayed. In the delayed case StartRamp sends
            // it later.
            ActualCommsError ace = base.SendInitialTemperature();

            if (Step.CheckContinue(ace))
            {
                return DelayRampStart ? ace : SendRampCommand();
            }

            return (ace);
        }
        /// <summary>
        /// Records the actual point counts, without and with full decades, before sending the ramp
        /// command.
        /// </summary>
        public ActualCommsError StartRamp()
        {
            PointCount = Step.GetActualPointCount(FullDecade.No);
            FullPointCount = Step.GetActualPointCount(FullDecade.Yes);
            return SendRampCommand();
        }

        public override CommsReply<double> GetRequiredTemperature()
        {
            return Instrument.ReadSetTemperature();
        }
        /// <summary>
        /// NaN when there is no step. Otherwise the step's end temperature is passed through
        /// UpdateMaxTemperatureWithStartTemperature.
        /// </summary>
        public override double GetMaxTemperature()
        {
            return Step != null ?
                UpdateMaxTemperatureWithStartTemperature(Step.EndTemperature) :
                double.NaN;
        }

        /// <summary>
        /// Start temperature is InitialTemperature, or the step's start temperature when that is
        /// NaN. Example: 25 to 85 at 5 per minute gives a rate of 5/60 per second, so |60 / 0.0833|
        /// = 720 s plus the soak. A rate near zero returns 0, dropping the soak as well.
        /// </summary>
        public double GetTotalDuration()
        {
            double startTemperature = InitialTemperature;
            if (double.IsNaN(startTemperature))
                startTemperature = Step.StartTemperature;

            double endTemperature = Step.EndTemperature;

            double currentRampRate = RampRate;
            if (Math.Abs(currentRampRate) > 1e-35)
            {
                return (Math.Abs((endTemperature - startTemperature) / currentRampRate) + SoakTimeAtEnd); 
            }
            return 0;
        }

        /// <summary>
        /// Same calculation as GetTotalDuration without the soak, so the example above gives 720.
        /// </summary>
        public double GetRampDurationNoSoakTime()
        {
            double startTemperature = InitialTemperature;
            if (double.IsNaN(startTemperature))
                startTemperature = Step.StartTemperature;

            double endTemperature = Step.EndTemperature;

            double currentRampRate = RampRate;
            if (Math.Abs(currentRampRate) > 1e-35)
            {
                return (Math.Abs((endTemperature - startTemperature) / currentRampRate));
            }
            return 0;
        }

        /// <summary>
        /// Builds and sends the ramp command on the Secondary channel, using the same
        /// start-temperature fallback as the duration methods.
        /// </summary>
        private ActualCommsError SendRampCommand()
        {
            StringBuilder commandBuilder = new StringBuilder();
            commandBuilder.Append(RampTemperatureCommand);
            commandBuilder.Append(" ");
            double startTemperature = InitialTemperature;
            if (double.IsNaN(startTemperature))
                startTemperature = Step.StartTemperature;
            // The first two values are followed by a space separator, while the last value is
            // appended without one.
            CommsRequest.AppendValueForComms(startTemperature, ' ', commandBuilder);
            CommsRequest.AppendValueForComms(Step.EndTemperature, ' ', commandBuilder);
            // The ramp is given the step's maximum time less the soak, so the soak fits after it.
            // For example, 900 minus 180 leaves 720.
            CommsRequest.AppendValueForComms(Step.MaxTime - SoakTimeAtEnd, commandBuilder);
            return Instrument.SendCommsRequest(commandBuilder.ToString(), CommsRequestFlags.Secondary);
        }
    }
}
