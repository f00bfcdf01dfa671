/*
 * Reads one flow data point from the instrument using text commands. Each Read method stores its
 * value only when the shared RequestError still shows no error. After the first failure, later
 * reads in the same request are skipped, return NaN, and leave their fields unchanged. Gap comes
 * from the instrument's background gap control. Accessory values and the indexed GetValue go
 * through an AccessoryDataPoint built for the step.
 */
using System;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    internal class IndividualFlowRequest : FlowRequest
    {
        public IndividualFlowRequest(FlowStep step, CommsRequestFlags requestFlags, ArInstrument instrument)
            : base(String.Empty, requestFlags, instrument) // use the instrument for the channel config
        {
            CheckParameter.ForNull(step);
            Step = step;
            // Count is derived from these flags, so it follows the step's accessory data
            // configuration.
            DataFlags = step.AccessoryDataConfigurationOnly;
            AccessoryDataPoint = new AccessoryDataPoint(step, instrument);
        }

        protected IndividualFlowRequest()
        {
        }

        protected FlowStep Step { get; private set; }

        public AccessoryDataPoint AccessoryDataPoint { get; set; }

        public override int Count
        {
            get { return ProcedureStep.CountConfigurationValues(DataFlags); }
        }

        public override ActualCommsError Request()
        {
            Time = (DateTime.UtcNow - Step.StepStartTime).TotalSeconds;
            ReadTorque();
            ReadVelocity();
            ReadDisplacement();
            ReadTemperature();
            ReadGap();
            ReadNormalForce();
            RequestAccessoryData();
            ReadDiagnosticSignals();
            return RequestError;
        }

        public ActualCommsError RequestAccessoryData()
        {
            if (RequestError.IsNoError)
            {
                // The accessory request is made only when the instrument reads succeeded, and its
                // result becomes the request's error.
                RequestError = AccessoryDataPoint.Request();
            }

            return RequestError;
        }

        /// <summary>
        /// Indexed values come from the accessory data point, not from the instrument readings
        /// above.
        /// </summary>
        public override double GetValue(int index)
        {
            return AccessoryDataPoint.GetValue(index);
        }

        public ActualCommsError SendInitialValues()
        {
            return AccessoryDataPoint.SendInitialValues();            
        }

        /// <summary>
        /// A failed read keeps the previous Torque. The same pattern is used for the other
        /// readings.
        /// </summary>
        protected void ReadTorque()
        {
            double torque = GetValue("READ TORQUE");
            if (RequestError.IsNoError)
                Torque = torque;
        }

        protected void ReadVelocity()
        {
            double velocity = GetValue("READ SPEED");
            if (RequestError.IsNoError)
                Velocity = velocity;
        }

        protected void ReadDisplacement()
        {
            double displacement = GetValue("READ DISP");
            if (RequestError.IsNoError)
                Displacement = displacement;
        }

        protected void ReadTemperature()
        {
            double temperature = GetValue("READ TEMP");
            if (RequestError.IsNoError)
                Temperature = temperature;
        }

        protected void ReadNormalForce()
        {
            double normalForce = GetValue("READ NF");
            if (RequestError.IsNoError)
                NormalForce = normalForce;
        }

        protected void ReadGap()
        {
            // Skipped once an earlier read has failed, so the first error is kept.
            if (!RequestError.IsNoError)
                return;
            CommsReply<GapValue> result = Step.Instrument.GapControlBackground.ReadGap(Flags);

            if (result.IsNoError)
            {
                Gap = result.Value.InstrumentGap;

            }
            else
                RequestError = result.CommsError;
        }

        protected void ReadDiagnosticSignals()
        {
            // All four signals start as NaN, so any signal that is not selected in the step's
            // flags, or that fails to read, is reported as NaN.
            CirculatorSetTemperature = CirculatorTemperature = UppHeatSinkTemperature = LppHeatSinkTemperature = Double.NaN;
            if ((Step.DiagnosticSignals & DiagnosticSignals.UppHeatSinkTemperature) != 0)
            {
                double index = GetValue("UNIRD 262203");
                if (RequestError.IsNoError)
                {
                    UppHeatSinkTemperature = index;
                }
            }
            if ((Step.DiagnosticSignals & DiagnosticSignals.LppHeatSinkTemperature) != 0)
            {
                double index = GetValue("UNIRD 262205");
                if (RequestError.IsNoError)
                {
                    LppHeatSinkTemperature = index;
                }
            }
            if ((Step.DiagnosticSignals & DiagnosticSignals.CirculatorSetTemperature) != 0)
            {
                double index = GetValue("UNIRD 262344");
                if (RequestError.IsNoError)
                {
                    CirculatorSetTemperature = index;
                }
            }
            if ((Step.DiagnosticSignals & DiagnosticSignals.CirculatorTemperature) != 0)
            {
                double index = GetValue("UNIRD 262345");
                if (RequestError.IsNoError)
                {
                    CirculatorTemperature = index;
                }
            }
        }

        protected double GetValue([Localizable(false)] string command)
        {
            // NaN is returned when the command is skipped or fails. A failure is recorded in
            // RequestError, which makes every later GetValue call skip its command.
            double returnValue = Double.NaN;
            if (RequestError.IsNoError)
            {
                CommsValueRequest request = new CommsValueRequest(command, Flags, Comms);
                if (request.Request().IsNoError)
                    returnValue = request.DoubleValue;
                else
                    RequestError = request.RequestError;
            }
            return returnValue;
        }
    }
}
