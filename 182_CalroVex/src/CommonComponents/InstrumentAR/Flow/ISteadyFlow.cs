/*
 * Collects the readings for a single steady-state flow point. Each Request reads torque, normal
 * force and gap, then either velocity or displacement depending on the control mode, and folds the
 * values into running means over the current sample period. Under stress control the velocity is
 * the slope of a rolling straight-line fit of displacement against time since the point started.
 * At each sample-period end, the mean of the measured variable is kept in a window sized by the
 * step's consecutive-within-tolerance count. The two handlers give the SteadyState base the mean
 * it tests: torque for rate control and velocity for stress control.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Rheology.AR.InstrumentAR.Flow;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    internal class SteadyStateFlowDataWrapper : FlowRequestDataWrapper
    {
        public SteadyStateFlowDataWrapper(SteadyStateFlowRequest flowRequest)
            : base(flowRequest)
        {
        }

        public override PointTerminationReason PointTerminationReason
        {
            get
            {
                // If the wrapped request is not a steady-state request, the reason falls back to
                // Normal.
                SteadyStateFlowRequest request = FlowRequest as SteadyStateFlowRequest;

                CheckParameter.ForAsFailure(request);

                return request != null ? request.PointTerminationReason : PointTerminationReason.Normal;
            }
        }
    }

    internal class SteadyStateFlowRateHandler : SteadyStateFlowHandler
    {
        public SteadyStateFlowRateHandler(double percentTolerance, int consecutiveWithin, SteadyStateFlowRequest dataRequest)
            : base(percentTolerance, consecutiveWithin, dataRequest)
        { 
        }

        protected override void CalculateMean()
        {
            // No average for this yet
            Mean = DataRequest.GetMean(SteadyStateFlowRequest.MeanValue.Torque);
        }
    }

    /// <summary>
    /// Contains the data for a specific request and completion status of the request
    /// </summary>
    internal class SteadyStateFlowRequest : IndividualFlowRequest, IFlowData
    {
        public SteadyStateFlowRequest(FlowSweepStep step, CommsRequestFlags requestFlags, ArInstrument instrument,
                                      SteadyStateFlowPoint flowPoint)
            : base(step, requestFlags, instrument)
        {
            CheckParameter.ForNull(step);
            LineFit = new RollingStraightLineFit();

            FlowPoint = flowPoint;
        }

        protected SteadyStateFlowRequest()
        {
        }

        private FlowSweepStep SweepStep
        {
            get { return Step as FlowSweepStep; }
        }

        private RollingStraightLineFit LineFit { get; set; }

        private int PointCount { get; set; }

        public PointTerminationReason PointTerminationReason { get; protected set; }

        private SteadyStateFlowPoint FlowPoint { get; set; }

        public override ActualCommsError Request()
        {
            // Time here is measured from the start of the point rather than the step, so the line
            // fit only spans this point's samples.
            Time = (DateTime.UtcNow - FlowPoint.PointTime.StartTime).TotalSeconds;
            ReadTorque();
            ReadNormalForce();

            ReadGap();

            if (RequestError.IsNoError)
            {
                if (Step.ControllingStress)
                {
                    ReadDisplacement();
                    if (RequestError.IsNoError)
                    {
                        LineFit.AddPoint(Time, Displacement);
                        // SetMean overwrites rather than averages, so under stress control the
                        // velocity mean is always the latest slope.
                        Velocity = LineFit.Slope;
                        Trace.WriteLine("Add point " + Time + " displ " + Displacement + " vel " + Velocity);
                        SetMean(MeanValue.Velocity, Velocity);
                    }
                }
                else
                {
                    ReadVelocity();
                }
            }

            // Incremented before AddValue, which divides by PointCount and checks that it is at
            // least 1.
            PointCount++;
            AddValue(MeanValue.Torque, Torque);
            AddValue(MeanValue.NormalForce, NormalForce);
            // Under stress control the velocity has already been set from the slope, so it is not
            // averaged again.
            if (Step.ControllingStress == false)
                AddValue(MeanValue.Velocity, Velocity);

            return RequestError;
        }

        /// <summary>
        /// Under stress control, velocity is the measured variable. Under rate control, torque is.
        /// When the point ends on TimeExpired, the measured variable takes the average of the
        /// remembered sample-period means. Otherwise it takes the current running mean.
        /// </summary>
        public ActualCommsError CompleteRequestForPoint(PointTerminationReason terminationReason)
        {
            PointTerminationReason = terminationReason;
            if (Step.ControllingStress)
            {
                Torque = GetMean(MeanValue.Torque);
                if (terminationReason == PointTerminationReason.TimeExpired)
                    Velocity = GetAverageMeasuredValue();
                else
                    Velocity = GetMean(MeanValue.Velocity);
            }
            else
            {
                // limited to a rotation boundary ...
                if (terminationReason == PointTerminationReason.TimeExpired)
                    Torque = GetAverageMeasuredValue();
                else
                    Torque = GetMean(MeanValue.Torque);

                Velocity = GetMean(MeanValue.Velocity);
            }

            NormalForce = GetMean(MeanValue.NormalForce);
            // Overwrites the point-relative time with time since the step started for the stored
            // record.
            Time = (DateTime.UtcNow - Step.StepStartTime).TotalSeconds;
            ReadDisplacement();
            ReadTemperature();
            ReadGap();
            ReadDiagnosticSignals();
            RequestAccessoryData();

            return RequestError;
        }

        public void AtStartOfPoint()
        {
            _measuredValues.Clear();
        }

        public void AtStartOfSamplePeriod()
        {
            // Clears the line fit and PointCount, then zeroes every sum and mean so the new sample
            // period averages from scratch.
            Reset();

            for (int index = 0; index < _sums.Length; index++)
            {
                _means[index] = 0;
                _sums[index] = 0;
            }
        }

        public void AtEndOfSamplePeriod()
        {
            RememberMeasuredVariable();
        }

        private void RememberMeasuredVariable()
        {
            MeanValue measuredVariableIndex = GetMeasuredVariableIndex();

            _measuredValues.Add(_means[(int)measuredVariableIndex]);

            // Keeps only the latest values. With ConsecutiveWithinTolerance of 3, adding a fourth
            // value drops the oldest, leaving the last 3.
            if (_measuredValues.Count > SweepStep.ConsecutiveWithinTolerance)
                _measuredValues.RemoveAt(0);
        }

        private MeanValue GetMeasuredVariableIndex()
        {
            MeanValue index = SweepStep.ControllingStress ? MeanValue.Velocity : MeanValue.Torque;
            return index;
        }

        private double GetAverageMeasuredValue()
        {
            if (_measuredValues.Count > 0)
            {
                double sum = 0;
                foreach (double value in _measuredValues)
                    sum += value;

                return sum / _measuredValues.Count;
            }

            // With no remembered values, the average is 0.
            return 0;
        }

        public void ResetLineFit()
        {
            LineFit.Reset();
        }

        public void Reset()
        {
            ResetLineFit();
            PointCount = 0;
        }

        /// <summary>
        /// Count is not a reading. It sizes the mean and sum arrays, giving 3 slots.
        /// </summary>
        public enum MeanValue
        {
            Torque,
            Velocity,
            NormalForce,
            Count
        }

        public double GetMean(MeanValue index)
        {
            return _means[(int)index];
        }

        private void SetMean(MeanValue index, double value)
        {
            _means[(int)index] = value;
        }

        private void AddValue(MeanValue index, double value)
        {
            CheckParameter.ForMinimum(PointCount, 1);
            _sums[(int)index] += value;
            // A running mean. Torques 2 then 4 give sums 2 and 6 with PointCount 1 and 2, so the
            // means are 2 and then 3.
            _means[(int)index] = _sums[(int)index] / PointCount;
        }

        private readonly double[] _means = new double[(int)MeanValue.Count];
        private readonly double[] _sums = new double[(int)MeanValue.Count];
        private readonly List<double> _measuredValues = new List<double>();
    }

    internal class SteadyStateFlowStressHandler : SteadyStateFlowHandler
    {
        public SteadyStateFlowStressHandler(double percentTolerance, int consecutiveWithin, SteadyStateFlowRequest dataRequest) 
            : base(percentTolerance, consecutiveWithin, dataRequest)
        {
        }

        protected override void CalculateMean()
        {
            // no average for this yet
            Mean = DataRequest.GetMean(SteadyStateFlowRequest.MeanValue.Velocity);
        }
    }

    internal abstract class SteadyStateFlowHandler : SteadyState
    {
        protected SteadyStateFlowHandler(double percentTolerance, int consecutiveWithin, SteadyStateFlowRequest dataRequest)
            : base(percentTolerance, consecutiveWithin)
        {
            DataRequest = dataRequest;
        }

        protected SteadyStateFlowRequest DataRequest { get; private set; }

        protected override bool AnyData
        {
            get { return true; }
        }
    }
}
