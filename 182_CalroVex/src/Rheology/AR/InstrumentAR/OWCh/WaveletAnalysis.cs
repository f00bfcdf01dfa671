/*
 * Computes single-frequency Fourier coefficients, either over the whole record or over short
 * windows placed along it, and feeds them to the same correction and output step as the FFT path.
 * DFTWindowed walks the samples in steps and asks an IWaveletAnalysisWindowGenerator for the
 * frequency and window at each step. It then calls DFTWindowedW, or DFTW when the window falls
 * outside the data. AnalyseGabor reads the record with ReadData, builds the generator and passes
 * the coefficient lists to OWChReplicatePythonAnalysis.GenerateCorrelatedData. Its second overload
 * first derives inertia, friction, compliance and the geometry factor from a geometry.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh;

public static class WaveletAnalysis
{
    /// <summary>
    /// Correlates every delta_i-th sample from i1 up to i2 with cos and sin at f. The window is
    /// read through a separate counter, so it needs one entry per sample taken; for example, i1 =
    /// 100, i2 = 200 and delta_i = 2 need 50 entries. Time comes from t[i - i1], which is the
    /// offset from the window start when t begins at 0, so phase is referenced to the window start.
    /// </summary>
    public static Complex DFTWindowedW(List<double> t, List<double> signal, double[] window, int i1, int i2,
        int delta_i, double f, double ampCorrection)
    {
        var iW = 0;
        var realSum = 0.0;
        var imaginarySum = 0.0;
        for (var i = i1; i < i2; i += delta_i)
        {
            var freqTerm = f * 2.0 * Math.PI * t[i - i1];
            // Get the windowed signal
            var windowedSignal = signal[i] * window[iW];
            realSum += windowedSignal * Math.Cos(freqTerm);
            imaginarySum += windowedSignal * Math.Sin(freqTerm);
            iW += 1;
        }

        // Multiply by 2 because DFT returns +/- the value, while this DFT uses the abs of the signal for
        // positive and negative frequencies
        return new Complex(realSum, -imaginarySum) * ampCorrection * 2;
    }

    /// <summary>
    /// Gives the whole-record coefficient at one frequency, scaled by 2/N, with phase measured from
    /// t = 0. A cosine of amplitude A over whole cycles gives about A. Negating the sine sum gives
    /// the same e^(−iωt) sign convention as the FFT path.
    /// </summary>
    public static Complex DFTW(List<double> t, List<double> signal, double f)
    {
        var dataCount = t.Count;
        var realSum = 0.0;
        var imaginarySum = 0.0;
        for (var i = 0; i < dataCount; i++)
        {
            var freqTerm = f * 2 * Math.PI * t[i];
            realSum += signal[i] * Math.Cos(freqTerm);
            imaginarySum += signal[i] * Math.Sin(freqTerm);
        }

        // Multiply by 2 because DFT returns +/- the value, while this DFT uses the abs of the signal for
        // positive and negative frequencies
        // Divide by num of points
        return new Complex(realSum, -imaginarySum) / dataCount * 2;
    }

    /// <summary>
    /// Uses the same sums as DFTW but divides only by normalizerFunction(f), with no factor of 2
    /// and no point count.
    /// </summary>
    public static Complex DFTWCustomizedNormalization(List<double> t, List<double> signal, double f,
        Func<double, double> normalizerFunction)
    {
        var dataCount = t.Count;
        var realSum = 0.0;
        var imaginarySum = 0.0;
        for (var i = 0; i < dataCount; i++)
        {
            var freqTerm = f * 2 * Math.PI * t[i];
            realSum += signal[i] * Math.Cos(freqTerm);
            imaginarySum += signal[i] * Math.Sin(freqTerm);
        }

        return new Complex(realSum, -imaginarySum) / normalizerFunction(f);
    }

    /// <summary>
    /// Evaluates one coefficient at samples 0, stepSize, 2·stepSize and so on, so 10000 samples
    /// with the default 100 give 100 entries. freq and values stay the same length and aligned. If
    /// the window's index range starts below 0 or ends past the sample count, it falls back to a
    /// whole-record DFTW at that frequency.
    /// </summary>
    public static (List<Complex> values, List<double> freq) DFTWindowed(List<double> t, List<double> signal,
        IWaveletAnalysisWindowGenerator windowGenerator, int stepSize = 100)
    {
        var freq = new List<double>();
        var values = new List<Complex>();
        var sampleCount = signal.Count;
        for (var j = 0; j < sampleCount; j += stepSize)
        {
            var fTest = windowGenerator.GetFrequency(t[j]);
            var (indexStart, indexEnd, deltaIndex, window, ampCorrection) =
                windowGenerator.GetWindowParameters(fTest, j);
            freq.Add(fTest);
            if (indexStart >= 0 && indexEnd <= sampleCount)
            {
                values.Add(DFTWindowedW(t, signal, window, indexStart, indexEnd, deltaIndex, fTest, ampCorrection));
            }
            else
            {
                values.Add(DFTW(t, signal, fTest));
            }
        }

        return (values, freq);
    }

    /// <summary>
    /// Runs OWCh's Python code in C#
    /// </summary>
    /// <param name="gaussianWidthFactor">Factor/multiple used for determining gaussian window size. Larger is
    /// wider window.</param>
    /// <param name="gaussianRangeFactor">How many points constitute 2 sigma.</param>
    /// <param name="maxPointCountInWindow">The move the window within a block.</param>
    public static void AnalyseGabor(float fmin, float fmax, float Tfmax, int countStep, bool velocity, float iner,
        float fric, float cmpl, float geom, string fin, string fout, double gaussianWidthFactor = 1.68,
        double gaussianRangeFactor = 3, int maxPointCountInWindow = 1000)
    {
        var dataAndDt = OWChReplicatePythonAnalysis.ReadData(fin + ".dat");
        var t = dataAndDt.t;
        var encoder = dataAndDt.encoder;
        var torque = dataAndDt.torque;
        var velocityProfile = dataAndDt.velocity;
        var fullPointCount = dataAndDt.fullPointCount;
        var deltaT = dataAndDt.deltaT;
        // Tfmax is limited to the last sample time before the generator is built.
        var waveletAnalysisWindowGenerator = new OwchGarboWindowGenerator(fmin, fmax, Math.Min(t[fullPointCount - 1], Tfmax),
            deltaT, fullPointCount, gaussianWidthFactor, gaussianRangeFactor, maxPointCountInWindow);
        var (fftTorque, fftFreq) = DFTWindowed(t, torque, waveletAnalysisWindowGenerator, countStep);
        // Only the channel chosen by the velocity flag is transformed. The other is an empty list,
        // which GenerateCorrelatedData does not read in that mode.
        var fftVelocity = velocity
            ? DFTWindowed(t, velocityProfile, waveletAnalysisWindowGenerator, countStep).values
            : new List<Complex>();
        var fftEncoder = velocity
            ? new List<Complex>()
            : DFTWindowed(t, encoder, waveletAnalysisWindowGenerator, countStep).values;

        // fstep 1, fsmult 1 and avabove 0 make every in-band entry a single-bin row. fftFreq
        // follows the generator's frequencies and is filtered against fmin and fmax entry by
        // entry.
        OWChReplicatePythonAnalysis.GenerateCorrelatedData(fftEncoder.ToArray(), fftTorque.ToArray(),
            fftVelocity.ToArray(), fftFreq.ToArray(), Tdelta: deltaT, fmin: fmin, fmax: fmax, 1, 1, velocity, iner,
            fric, cmpl, geom, 0, fout);
    }

    /// <summary>
    /// Runs OWCh's Python code in C#
    /// </summary>
    /// <param name="gaussianWidthFactor">Factor/multiple used for determining gaussian window size. Larger is
    /// wider window.</param>
    /// <param name="gaussianRangeFactor">How many points constitute 2 sigma.</param>
    /// <param name="maxPointCountInWindow">The move the window within a block.</param>
    public static void AnalyseGabor(float fmin, float fmax, float Tfmax, int countStep, bool velocity,
        CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometry geometry, float gap, string fin,
        string fout, double gaussianWidthFactor = 1.68, double gaussianRangeFactor = 3, int maxPointCountInWindow = 1000)
    {
        // Nothing happens unless geometry is a RheologyGeometry. The gap is set on a clone of its
        // dimensions bucket before the factors are computed. Stress constant divided by strain
        // constant becomes the geometry factor that GenerateCorrelatedData multiplies into G*.
        if (geometry is CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry g)
        {
            var geomDims = (CalroVex.CommonComponents.General.ScalarBucket)g.DimensionsBucket.Clone();
            geomDims[CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.Gap].SetValue(gap);
            var geomFactors = g.GetFactors(geomDims);
            AnalyseGabor(fmin, fmax, Tfmax, countStep, velocity,
                geomFactors[CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.Inertia].GetFloat(),
                geomFactors[CalroVex.CommonComponents.InstrumentAR.ARScalarIds.BearingFriction].GetFloat(),
                geomFactors[CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.Compliance].GetFloat(),
                geomFactors[CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.StressConstant].GetFloat()
                / geomFactors[CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.StrainConstant]
                    .GetFloat(),
                fin, fout, gaussianWidthFactor, gaussianRangeFactor, maxPointCountInWindow
            );
        }
    }
}
