using System;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>Abstract base class for all version of oscillations.</summary>
    internal abstract class ArOscillationPoint
    {
        #region fields

        /// <summary>Holds the oscillation step associated with this object.</summary>
        private readonly OscillationStep _step;

        /// <summary>Store the instrument to be used by objects of this base class.</summary>
        private readonly ArInstrument _instrument;

        /// <summary>Two times pi.</summary>
        private const double PiTimes2 = 2.0 * Math.PI;

        /// <summary>Half of pi.</summary>
        private const double PiOver2 = Math.PI / 2.0;

        #endregion fields

        #region creation and destruction

        /// <summary>Parameter contructor.</summary>
        /// <param name="step">The oscillation step associated with this object.</param>
        /// <param name="instrumentToUse">The current instrument to use for communications.</param>
        protected ArOscillationPoint(OscillationStep step, ArInstrument instrumentToUse)
        {
            _instrument = instrumentToUse;
            _step = step;
        }

        /// <summary>Parameter contructor.</summary>
        /// <param name="instrumentToUse">The current instrument to use for communications.</param>
        protected ArOscillationPoint(ArInstrument instrumentToUse)
        {
            _instrument = instrumentToUse;
        }

        /// <summary>A protected constructor used for derivation and testing purposes.</summary>
        protected ArOscillationPoint()
        {
        }

        #endregion creation and destruction

        #region properties

        /// <summary>Gets the instrument that was used to create this object.</summary>
        public ArInstrument Instrument
        {
            get { return _instrument; }
        }

        /// <summary>Returns the step used to generate this point.</summary>
        public OscillationStep Step
        {
            get { return _step; }
        }

        #endregion properties

        #region methods

        /// <summary>Calculates the value based on the external eight inch standard formula.</summary>
        /// <param name="cosine">Oscillatory component of the raw data.</param>
        /// <param name="sine"> Ac. Non-oscillatory component of the raw data.</param>
        /// <returns>The value.</returns>
        public static double CalculateValue(double cosine, double sine)
        {
            // Magnitude of the cosine and sine parts, e.g. cosine 3 and sine 4 give 5.
            return Math.Sqrt((cosine * cosine) + (sine * sine));
        }

        /// <summary>Calculates the phase based on the external eight inch standard formula.</summary>
        /// <param name="sine">Oscillatory component of the raw data.</param>
        /// <param name="cosine">Ac. Non-oscillatory component of the raw data.</param>
        /// <returns>The value.</returns>
        public static double CalculatePhase(double cosine, double sine)
        {
            double iPhase;
            // Treats a cosine that is zero or negligible against the sine as a right angle,
            // avoiding division by zero in the arctangent.
            if (Math.Abs(cosine) < 1e-35 || Math.Abs(cosine) < Math.Abs(sine) * 1e-35)
            {
                iPhase = Math.PI / 2;
            }
            else
            {
                // The absolute ratio gives a first-quadrant angle from 0 to pi/2, which the steps
                // below move into the right quadrant.
                iPhase = Math.Atan(Math.Abs(sine / cosine));
            }

            // Adjust for quadrant
            if (sine > 0 && cosine < 0)
            {
                // Example: cosine -1, sine 1 gives atan 1 = pi/4, moved to 3pi/4.
                iPhase = Math.PI - iPhase;
            }

            if (sine <= 0 && cosine < 0)
            {
                iPhase = Math.PI + iPhase;
            }

            if (sine < 0 && cosine > 0)
            {
                // Result lies in [0, 2pi); e.g. cosine 1, sine -1 gives 7pi/4. A negative sine
                // with near-zero cosine keeps pi/2, as no branch matches a zero cosine.
                iPhase = PiTimes2 - iPhase;
            }

            return iPhase;
        }

        /// <summary>Calculates the phase based on the external eight inch standard formula.</summary>
        /// <param name="amplitudePhase">The amplitude phase.</param>
        /// <param name="torquePhase">The torque phase.</param>
        /// <param name="phaseCorrection">The phase correction assigned by the instrument.</param>
        /// <returns>The value.</returns>
        public static double CalculatePhase(double amplitudePhase, double torquePhase, double phaseCorrection)
        {
            // The correction is in cycles, so it is multiplied by 2pi; e.g. 0.25 subtracts pi/2.
            double iPhase = amplitudePhase - torquePhase - (phaseCorrection * PiTimes2);
            if (iPhase < -PiOver2)
            {
                // Wraps the result into [-pi/2, 3pi/2); one adjustment each way assumes the raw
                // difference lies within one extra turn.
                iPhase += 2 * Math.PI;
            }

            if (iPhase >= 3 * Math.PI / 2)
            {
                iPhase -= PiTimes2;
            }

            return iPhase;
        }

        /// <summary>Reads the axial force value used for OSP based oscillation.</summary>
        /// <param name="index">The index where the requested result is placed.</param>
        /// <returns>The value.</returns>
        public virtual double GetOspAxialForce(int index)
        {
            // Non-OSP implementations report zero for the axial values.
            return 0.0;
        }

        /// <summary>Reads the axial displacement (or gap) value used for OSP based oscillation.</summary>
        /// <param name="index">The index where the requested result is placed.</param>
        /// <returns>The value.</returns>
        public virtual double GetOspAxialDisplacement(int index)
        {
            return 0.0;
        }

        /// <summary>Returns the real result data obtained for steady shear velocity.</summary>
        /// <remarks>Dynamic steps do not have steady shear velocity data, so this base returns 0.</remarks>
        /// <param name="index">The index to be read.</param>
        /// <returns>The steady velocity result.</returns>
        public virtual double GetStdyShearVelocity(int index)
        {
            return 0.0;
        }

        /// <summary>Returns the real result data obtained for steady shear torque.</summary>
        /// <remarks>Dynamic steps do not have steady shear torque data, so this base returns 0.</remarks>
        /// <param name="index">The index to be read.</param>
        /// <returns>The steady torque result.</returns>
        public virtual double GetStdyShearTorque(int index)
        {
            return 0.0;
        }

        /// <summary>Gets the raw axial phase force data.  This method is only valid for OSP type testing.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The raw phase force.</returns>
        public virtual double GetRawPhaseOspAxialForce(int index)
        {
            return 0.0;
        }

        /// <summary>Gets the raw axial phase displacement data.  This method is only valid for OSP type testing.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The raw phase displacement.</returns>
        public virtual double GetRawPhaseOspAxialDisplacement(int index)
        {
            return 0.0;
        }

        /// <summary>Gets the axial phase result between OSP Axial Force and Displacement data.  This method is only valid for OSP type testing.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The axial phase.</returns>
        public virtual double GetPhaseOspAxial(int index)
        {
            return 0.0;
        }

        /// <summary>Any initial values that must be sent to an attached accessory if not part of setup.</summary>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        public virtual ActualCommsError SendInitialValues()
        {
            return ActualCommsError.NoError;
        }

        #endregion methods

        #region abstract members

        /// <summary>Gets the result count from the step.</summary>
        public abstract int Count { get; }

        /// <summary>Called to actually run one operation point.</summary>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        public abstract ActualCommsError DoPoint();

        /// <summary>Returns the time (in seconds) when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The time in seconds, measured from the beginning of the step, when the result was measured.</returns>
        public abstract double GetTime(int index);

        /// <summary>Reads the temperature (in degrees Celsius) of the Peltier temperature source at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The temperature in degrees Celsius.</returns>
        public abstract double GetTemperature(int index);

        /// <summary>Returns the upper heat sink temperature (in °C).</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The upper heat sink temperature in degrees Celsius.</returns>
        public abstract double GetUppHeatSinkTemperature(int index);

        /// <summary>Returns the lower heat sink temperature (in °C).</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The lower heat sink temperature in degrees Celsius.</returns>
        public abstract double GetLppHeatSinkTemperature(int index);

        /// <summary>Returns the circulator set point temperature (in °C).</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The circulator set point temperature in degrees Celsius.</returns>
        public abstract double GetCirculatorSetTemperature(int index);

        /// <summary>Returns the circulator temperature (in °C).</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The circulator temperature in degrees Celsius.</returns>
        public abstract double GetCirculatorTemperature(int index);

        /// <summary>Reads the most recently measured normal force (in Newtons) on the upper fixture at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The Normal Force in Newtons</returns>
        public abstract double GetNormalForce(int index);

        /// <summary>Reads the most recently measured gap (gap and normal force or axial gap and axial force) at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The Gap in meters</returns>
        public abstract GapValue GetGap(int index);

        /// <summary>Returns the most recently measured signal value (in appropriate units) from diagnostic channel 1 at the time when the specified index was measured.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The Flow Value in units specific to the accessory connected.</returns>
        public abstract double GetFlowValue1(int index);

        /// <summary>Returns the most recently measured signal value (in appropriate units) from diagnostic channel 2 at the time when the specified index was measured.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The Flow Value in units specific to the accessory connected.</returns>
        public abstract double GetFlowValue2(int index);

        /// <summary>Returns the most recently measured signal value (in appropriate units) from diagnostic channel 3 at the time when the specified index was measured.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The Flow Value in units specific to the accessory connected.</returns>
        public abstract double GetFlowValue3(int index);

        /// <summary>Returns the most recently measured signal value (in appropriate units) from diagnostic channel 4 at the time when the specified index was measured.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The Flow Value in units specific to the accessory connected.</returns>
        public abstract double GetFlowValue4(int index);

        /// <summary>Reads the most recently commanded oscillation angular frequency (in Hz) at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The oscillation angular velocity in rad/sec.</returns>
        public abstract double GetFrequency(int index);

        /// <summary>Reads the magnitude of the most recently measured sinusoidal component of the torque (in N·m) at the real index specified.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The Oscillatory Torque in Nm</returns>
        public abstract double GetOscillatoryTorque(int index);

        /// <summary>Reads the magnitude of the most recently measured sinusoidal component of the angular displacement (in rad) at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The Oscillatory Displacement in radians</returns>
        public abstract double GetOscillatoryDisplacement(int index);

        /// <summary>Reads the most recently measured phase difference (in rad) between the sinusoidal components of the stress and the strain at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The phase in radians.</returns>
        public abstract double GetPhase(int index);

        /// <summary>Reads the angle between the torque/normal force and the magnitude component.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The angle.</returns>
        public abstract double GetRawPhaseTorque(int index);

        /// <summary>Reads the angle between the angular displacement/gap and the magnitude component.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The angle.</returns>
        public abstract double GetRawPhaseDisplacement(int index);

        /// <summary>Called so that an operation point can initialize itself before being run.</summary>
        public abstract void InitializeForRun();

        #endregion abstract members
    }
}
