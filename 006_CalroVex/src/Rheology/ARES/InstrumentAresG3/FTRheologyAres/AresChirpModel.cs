/*
 * Generates the ideal unit-amplitude displacement of an exponential frequency sweep sampled on a
 * fixed time grid, with zeroed baselines before and after it, and gives the expected amplitude at
 * a given angular frequency. Both public methods build a fresh frequency model and a
 * cosine-squared taper model over the analysis time left once the baselines are removed. The
 * frequency model keeps integration state, so AdvanceModel must get non-decreasing times;
 * GetIdealDisplacement meets this by walking samples in order.
 */
using System;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    internal class AresChirpModel
    {
        public static double[] GetIdealDisplacement(int pointCount, double deltaTime, double startBaselineTime, double endBaselineTime, double w1, double w2, double maxFreqFraction, double taperPercentage, double chirpPhaseOffset)
        {
            double[] sweep = new double[pointCount];
            double fullTime = pointCount * deltaTime;
            // Example: 1000 points at 0.01 s give fullTime 10 s; with 1 s baselines at each end
            // analysisTime is 8 s, and only samples with 1 ≤ seqTime < 9 are computed.
            double analysisTime = fullTime - startBaselineTime - endBaselineTime;
            var freqModel = new AresSineStrainFrequencyModel(analysisTime, chirpPhaseOffset, w1, w2, maxFreqFraction, taperPercentage);
            var ampModel = new AresSineStrainAmplitudeModel(analysisTime, 1.0, taperPercentage);
            
            for (int ix = 0; ix < pointCount; ix++)
            {
                // time in sequence
                double seqTime = ix * deltaTime;
                if (seqTime < startBaselineTime || seqTime >=fullTime - endBaselineTime)
                {
                    sweep[ix] = 0.0;
                    continue;
                }
                // time in chirp
                double chirpTime = seqTime - startBaselineTime;

                // displacement
                double strain = ampModel.GetAmpitudeAtTime(chirpTime) * freqModel.AdvanceModel(chirpTime);
                sweep[ix] = strain;
            }
            return sweep;
        }

        public static double GetAmplitudeAtFrequency(double w, int pointCount, double deltaTime, double startBaselineTime, double endBaselineTime, double w1, double w2, double maxFreqFraction, double taperPercentage, double chirpPhaseOffset)
        {
            double[] sweep = new double[pointCount];
            double fullTime = pointCount * deltaTime;
            double analysisTime = fullTime - startBaselineTime - endBaselineTime;
            var freqModel = new AresSineStrainFrequencyModel(analysisTime, chirpPhaseOffset, w1, w2, maxFreqFraction, taperPercentage);
            var ampModel = new AresSineStrainAmplitudeModel(analysisTime, 1.0, taperPercentage);

            // The frequency is mapped to its time in the sweep, and the taper window there gives
            // the amplitude, between 0 and 1 since the model amplitude is 1.0.
            var t = freqModel.GetTimeOfAngularFrequency(w);
            // displacement
            return ampModel.GetAmpitudeAtTime(t);
        }


        /// <summary>
        /// Cosine-squared taper: rises from 0 to full amplitude over the first taperPercentage/2 of
        /// the chirp length, stays flat, and falls to 0 over the last taperPercentage/2.
        /// </summary>
        private class AresSineStrainAmplitudeModel
        {
            private double _chirpFullTime;
            private double _amplitude;
            private double _taperPercentage;

            public AresSineStrainAmplitudeModel(double chirpLength, double amplitude, double taperPercentage)
            {
                _chirpFullTime = chirpLength;
                _amplitude = amplitude;
                _taperPercentage = taperPercentage;
            }

            public double GetAmpitudeAtTime(double t)
            {
                double tpRatio = t / _chirpFullTime;
                double window = 1.0;
                // Example with taperPercentage 0.2: at tpRatio 0 the argument is π/0.2·(−0.1) =
                // −π/2, giving window 0; at tpRatio 0.1 it is 0, giving window 1.
                if (tpRatio <= _taperPercentage / 2)
                {
                    window = Math.Cos(Math.PI / _taperPercentage * (tpRatio - (_taperPercentage / 2)));
                    window *= window;
                }
                else if (tpRatio >= 1 - (_taperPercentage / 2))
                {
                    window = Math.Cos(Math.PI / _taperPercentage * (tpRatio - 1 + (_taperPercentage / 2)));
                    window *= window;
                }
                return window * _amplitude;
            }
        }

        /// <summary>
        /// Instantaneous angular frequency is a hold at w1, an exponential ramp from w1 to w2 over
        /// _chirpRampTime, then a hold at w2; the accumulated sine argument gives position at
        /// increasing times.
        /// </summary>
        private class AresSineStrainFrequencyModel
        {
            #region "Model"

            private class ModelPoint
            {
                public double time = 0;
                public double position = 0;
            }

            private double _phaseOffset;
            private ModelPoint _modelPointLast;
            private ModelPoint _modelPointNext;
            private double _w1;
            private double _w2;
            private double _chirpHoldTime;
            private double _chirpFullTime;
            private double _chirpRampTime;
            private double _servoTick = 0.00002;
            private double _tickTime = 0.0;
            private double _sinArg = 0.0;

            public AresSineStrainFrequencyModel(double chirpLength, double phaseOffset, double w1, double w2, double maxFreqFraction, double taperPercentage)
            {
                _phaseOffset = phaseOffset;
                _modelPointLast = new ModelPoint();
                _modelPointNext = new ModelPoint();

                double cFreq = Math.Min(1.0, Math.Max(0.0, 1 - maxFreqFraction));
                _chirpFullTime = chirpLength;
                // maxFreqFraction 0 gives cFreq 1, Acos(1) = 0 and a hold of fullTime·taper/2, the
                // whole taper rise; maxFreqFraction 1 gives cFreq 0, Acos(0) = π/2 and no hold.
                _chirpHoldTime = ((-Math.Acos(Math.Sqrt(cFreq))) + (Math.PI / 2)) * _chirpFullTime * taperPercentage / Math.PI;
                _chirpRampTime = _chirpFullTime - (2 * _chirpHoldTime);
                _w1 = w1;
                _w2 = w2;
            }

            /// <summary>
            /// Inverts w = w1·(w2/w1)^((t − hold)/ramp) to t = hold + ramp·ln(w/w1)/ln(w2/w1); e.g.
            /// w1 1, w2 100, w 10 gives hold + ramp/2.
            /// </summary>
            public double GetTimeOfAngularFrequency(double wTarget)
            {
                if (wTarget <= _w1)
                {
                    return _chirpHoldTime;
                }
                if (wTarget >= _w2)
                {
                    return _chirpHoldTime;
                }
                //   w(t) =  outFreq * Math.Pow(freqFraction, fRatio);
                // Log(w(t)/outFreq) = fRatio * Log(freqFraction)
                // Log(w(t)/outFreq)/Log(freqFraction) = fRatio
                double t = _chirpHoldTime + (_chirpRampTime * (Math.Log(Math.Min(wTarget, _w2) / _w1) / (Math.Log(_w2 / _w1))));

                return t;
            }

            public double AdvanceModel(double t)
            {
                // Euler-integrates the phase in _servoTick steps using the frequency at each
                // step's start; it stops at the first tick at or after t, so the result can be up
                // to one step past t, and earlier times cannot be revisited.
                while (_tickTime < t)
                {
                    //evaluate eqs at tick time.
                    //with chirpFullTime and _chirpHoldTime we can compute fRatio which will let us get the local omega.
                    _modelPointLast.time = _tickTime;
                    _modelPointLast.position = Math.Sin(_sinArg);

                    double fRatio = _tickTime / _chirpFullTime;
                    // Elapsed ramp fraction, clamped to [0, 1] so frequency stays w1 before the
                    // ramp and w2 after; zero ramp time keeps w1.
                    double afRatio = _chirpRampTime > 0 ? (_tickTime - _chirpHoldTime) / (_chirpRampTime) : 0.0;
                    afRatio = Math.Max(Math.Min(afRatio, 1.0), 0.0);

                    double localFreq = _w1 * Math.Pow((_w2 / _w1), afRatio);
                    //_sinArg is the argument to sin that gives the position of the model.
                    _sinArg += localFreq * _servoTick;
                    _tickTime += _servoTick;
                }
                _modelPointNext.time = _tickTime;
                _modelPointNext.position = Math.Sin(_sinArg + _phaseOffset);
                return _modelPointNext.position;
            }

            /// <summary>
            /// Closed-form variant reaching t directly: w1·Δt over the first hold, the exact ramp
            /// integral, then w2·Δt over the last hold, stopping at _chirpFullTime.
            /// </summary>
            public double AdvanceModelFast(double t)
            {
                //use _w1 for holds here.
                // Hold section
                if(_tickTime < _chirpHoldTime)
                {
                    var holdTimeTarget = Math.Min(_chirpHoldTime, t);
                    _sinArg +=  _w1 * (holdTimeTarget - _tickTime);
                    _tickTime = holdTimeTarget;
                }

                // Chirp section
                if (_tickTime >= _chirpHoldTime && _tickTime < _chirpHoldTime + _chirpRampTime)
                {
                    // Compute chirp start values
                    //advance the model if we need to.
                    _modelPointLast.time = _tickTime;
                    _modelPointLast.position = Math.Sin(_sinArg);

                    //timenorm starts where chirp starts -> offset chirpstarttime
                    var chirpEndTime = Math.Min(_chirpHoldTime + _chirpRampTime, t);
                    var ctBase = _tickTime - _chirpHoldTime;
                    var ctEnd = chirpEndTime - _chirpHoldTime;

                    // With r = w2/w1 and T the ramp time, the integral of w1·r^(τ/T) from ctBase
                    // to ctEnd is T·w1·(r^(ctEnd/T) − r^(ctBase/T))/ln r.
                    var chirpArgument = _chirpRampTime * _w1 * (Math.Pow(_w2 / _w1, ctEnd / _chirpRampTime) - Math.Pow(_w2 / _w1, ctBase / _chirpRampTime)) / Math.Log(_w2 / _w1);
                    _sinArg += chirpArgument;
                    _tickTime = chirpEndTime;
                }

                // Hold section
                if(_tickTime >= _chirpHoldTime + _chirpRampTime)
                {
                    var holdEndTime = Math.Min(_chirpFullTime, t);
                    _sinArg += _w2 * (holdEndTime - _tickTime);
                    _tickTime =  holdEndTime;
                }
                    
                _modelPointNext.time = _tickTime;
                _modelPointNext.position = Math.Sin(_sinArg + _phaseOffset);
                return _modelPointNext.position;
            }
            #endregion
        }
    }
}
