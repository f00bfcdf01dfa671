/*
 * Requesters that supply the current and required values for a value wait and decide whether the
 * current value is in tolerance. WaitValueRequiredFixed holds the required value locally and only
 * requests the current value, while WaitValueRequiredVaries requests both from the instrument. The
 * request methods fetch values, and the properties then read the last fetched results.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    internal abstract class WaitValueRequesterBase
    {
        public abstract double RequiredValue { get; set; }
        public double Tolerance { get; set; }
        public abstract double CurrentValue { get; }
        public WaitValueTestType TestType { get; set; }

        /// <summary>
        /// Directional test types compare current against required directly and ignore Tolerance.
        /// Any other type needs the absolute difference to be strictly below Tolerance. Required
        /// 100 with tolerance 0.5 accepts 100.4 but not 100.5, and a Tolerance left at 0 never
        /// passes.
        /// </summary>
        public virtual bool IsInTolerance()
        {
            bool inTolerance;
            switch (this.TestType)
            {
                case WaitValueTestType.LessThan:
                    inTolerance = this.CurrentValue < this.RequiredValue;
                    break;
                case WaitValueTestType.LessThanOrEqual:
                    inTolerance = this.CurrentValue <= this.RequiredValue;
                    break;
                case WaitValueTestType.GreaterThan:
                    inTolerance = this.CurrentValue > this.RequiredValue;
                    break;
                case WaitValueTestType.GreaterThanOrEqual:
                    inTolerance = this.CurrentValue >= this.RequiredValue;
                    break;
                default:
                    inTolerance = Math.Abs(this.CurrentValue - this.RequiredValue) < this.Tolerance;
                    break;
            }

            return inTolerance;
        }

        public abstract ActualCommsError RequestRequiredValue();
        public abstract ActualCommsError RequestValue();
    }

    internal class WaitValueRequiredFixed : WaitValueRequesterBase
    {
        private readonly ScalarCommsRequest _valueRequest;
        private double _requiredValue;

        public WaitValueRequiredFixed(ScalarCommsRequest request, double requiredValue)
        {
            request.ForNull(null);
            _valueRequest = request;
            _requiredValue = requiredValue;
        }

        public WaitValueRequiredFixed(ScalarCommsRequest request, double requiredValue, double tolerance) : this(request, requiredValue)
        {
            this.Tolerance = tolerance;
        }

        /// <summary>
        /// Sets no value request, so CurrentValue and RequestValue have nothing to read from unless
        /// a derived class overrides them.
        /// </summary>
        protected WaitValueRequiredFixed(double requiredValue)
        {
            this._requiredValue = requiredValue;
        }

        public override double RequiredValue
        {
            get { return _requiredValue; }
            set { _requiredValue = value; }
        }
        
        public override double CurrentValue
        {
            get { return _valueRequest.DoubleValue; }
        }

        /// <summary>
        /// The target is fixed, so there is nothing to fetch.
        /// </summary>
        public override ActualCommsError RequestRequiredValue()
        {
            return ActualCommsError.NoError;
        }

        public override ActualCommsError RequestValue()
        {
            return this._valueRequest.Request();
        }
    }

    internal class WaitValueRequiredVaries : WaitValueRequesterBase
    {
        private readonly ScalarCommsRequest _valueRequest;
        private readonly ScalarCommsRequest _requiredValueRequest;

        public WaitValueRequiredVaries(ScalarCommsRequest request, ScalarCommsRequest requiredRequest)
        {
            request.ForNull(null);
            _valueRequest = request;
            _requiredValueRequest = requiredRequest;
        }

        public WaitValueRequiredVaries(ScalarCommsRequest request, ScalarCommsRequest requiredRequest, double tolerance) : this(request, requiredRequest)
        {
            this.Tolerance = tolerance;
        }

        public override double RequiredValue
        {
            get { return _requiredValueRequest.DoubleValue; }
            // Assignments are ignored; the target always comes from the instrument request.
            set { }
        }

        public override double CurrentValue
        {
            get { return _valueRequest.DoubleValue; }
        }

        /// <summary>
        /// Must run before RequiredValue is read, as WaitValueHandler.CheckRequireWait does, so the
        /// target reflects the instrument.
        /// </summary>
        public override ActualCommsError RequestRequiredValue()
        {
            return this._requiredValueRequest.Request();
        }

        public override ActualCommsError RequestValue()
        {
            return this._valueRequest.Request();
        }
    }
}
