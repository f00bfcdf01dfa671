/*
 * Configures the instrument for one oscillation point and then runs it, in three variants: by
 * amplitude, by oscillatory torque (with an optional continuous flag), or by axial displacement.
 * Each variant sends settle time, sample time, an oscillation type code and its own values, then
 * calls DoPoint. Before every step CheckContinue is consulted, so the first error or a user abort
 * skips all later sends and DoPoint. The last send's result is returned, so an abort with no comms
 * error still reports no error.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    using global::CalroVex.InstrumentARComms;

    class ArStandaloneOscillationPoint : ArStandardOscillationPoint
    {
        public ArStandaloneOscillationPoint(ArInstrument instrument) : base (instrument)
        {
        }         

        protected ArStandaloneOscillationPoint ()
        {
        }

        public ActualCommsError DoAmplitudeOscillationPoint (double amplitude, double frequency, double oscillatoryTorque, double settleTime, double sampleTime)
        {
            ActualCommsError failReason = Instrument.SendNewValue ("SET SETTLE", settleTime);
            if (CheckContinue (failReason))
            {
                failReason = Instrument.SendNewValue ("SET SAMPLE", sampleTime);
            }
            if (CheckContinue (failReason))
            {
                // Type code sent for amplitude points; the stress method sends 0 or 2 and the
                // axial method sends 5.
                failReason = Instrument.SendNewValue ("OSCTYPE", 1);
            }
            if (CheckContinue (failReason))
            {
                // The nested checks behave the same as separate checks: a failed amplitude send
                // skips frequency and torque.
                failReason = Instrument.SendNewValue ("SET OAMP", amplitude);
                if (CheckContinue (failReason))
                {
                    failReason = Instrument.SendNewValue ("SET FREQ", frequency);
                    if (CheckContinue (failReason))
                    {
                        failReason = Instrument.SendNewValue ("SET OTORQUE", oscillatoryTorque);
                    }
                }
            }
            if (CheckContinue (failReason))
            {
                failReason = DoPoint ();
            }
            return failReason;
        }

        public ActualCommsError DoStressOscillationPoint (double oscillatoryTorque, double frequency, double settleTime, double sampleTime)
        {
            // Defaults to non-continuous, which sends oscillation type 0.
            return DoStressOscillationPoint(oscillatoryTorque, frequency, settleTime, sampleTime, false);
        }
        public ActualCommsError DoStressOscillationPoint (double oscillatoryTorque, double frequency, double settleTime, double sampleTime, bool continuous)
        {
            ActualCommsError failReason = Instrument.SendNewValue ("SET SETTLE", settleTime);
            if (CheckContinue(failReason))
            {
                failReason = Instrument.SendNewValue ("SET SAMPLE", sampleTime);
            }
            if (CheckContinue (failReason))
            {
                // Continuous stress points use type code 2, otherwise 0.
                failReason = Instrument.SendNewValue ("OSCTYPE", continuous ? 2 : 0);
            }
            if (CheckContinue (failReason))
            {
                // Torque is sent before frequency here, while the amplitude method sends frequency
                // before torque.
                failReason = Instrument.SendNewValue ("SET OTORQUE", oscillatoryTorque);
                if (CheckContinue(failReason))
                {
                    failReason = Instrument.SendNewValue ("SET FREQ", frequency);
                }
            }
            if (CheckContinue (failReason))
            {
                failReason = DoPoint ();
            }
            return failReason;
        }

        public ActualCommsError DoAxialOscillationPoint (double axialDisplacement, double frequency, double settleTime, double sampleTime)
        {
            ActualCommsError failReason = Instrument.SendNewValue ("SET SETTLE", settleTime);
            if (CheckContinue (failReason))
            {
                failReason = Instrument.SendNewValue ("SET SAMPLE", sampleTime);
            }
            if (CheckContinue (failReason))
            {
                failReason = Instrument.SendNewValue ("OSCTYPE", 5);
            }
            if (CheckContinue (failReason))
            {
                // The axial displacement is sent under the same OAMP key that the amplitude method
                // uses for amplitude.
                failReason = Instrument.SendNewValue ("SET OAMP", axialDisplacement);
                if (CheckContinue(failReason))
                {
                    failReason = Instrument.SendNewValue ("SET FREQ", frequency);
                }
            }
            if (CheckContinue (failReason))
            {
                failReason = DoPoint ();
            }
            return failReason;
        }

        /// <summary>
        /// Check whether we should continue or whether an error has occurred
        /// </summary>
        private bool CheckContinue (ActualCommsError failReason)
        {
            // False on any comms error or once the user has aborted. Abort is only seen between
            // sends, so a send already started still completes.
            return failReason.IsNoError && !Instrument.UserAborted;
        }
    }
}
