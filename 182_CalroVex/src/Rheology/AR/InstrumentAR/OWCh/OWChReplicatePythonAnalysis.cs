/*
 * Turns a tab-separated oscillation record of encoder and torque into frequency-resolved
 * stiffness, phase and modulus tables. Analyse drives the path: ReadData keeps only the rows
 * between the first two status markers and derives velocity. The chosen slice is windowed and
 * transformed with MathNet's FFT, and FrequencyScale builds the matching bin frequencies.
 * GenerateCorrelatedData averages bins, applies inertia, friction and compliance corrections and
 * writes two CSV files. CalcPointValues repeats that per-row correction math for one point, and
 * CsvReader supplies the split lines that ReadData parses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using MathNet.Numerics;
using System.Numerics;
using CalroVex.Common.Analysis;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh;

public static class OWChReplicatePythonAnalysis
{
    /// <summary>
    /// Degrees per radian, used to convert phases for output.
    /// </summary>
    private const double Deg = 57.29577951308232;
    /// <summary>
    /// Equal to 2π; it converts hertz into angular frequency and is the period used when wrapping
    /// phases.
    /// </summary>
    private const double Hz = 6.283185307179586;

    /// <summary>
    /// Builds a taper that is 1 in the middle and falls as cos² over the first and last r/2 of the
    /// record. Example with pts = 10 and r = 0.5: i = 1 gives x = 0.1 and cos²(2π(0.1 − 0.25)) ≈
    /// 0.35, while i = 3 to 7 lie between 0.25 and 0.75 and stay 1.
    /// </summary>
    static double[] OWChWindow(int pts, double r)
    {
        // r is fraction of window thats tapered 
        var window = new double[pts];
        for (var i = 0; i < pts; i++)
        {
            var n = 1.0;
            var x = (double)i / pts * n;
            var value = 1.0;
            if ((x / n) <= r / 2.0)
            {
                value = Math.Pow(Math.Cos(Math.PI / r * (x / n - r / 2.0)), 2);
            }

            if ((x / n) >= (1.0 - r / 2.0))
            {
                value = Math.Pow(Math.Cos(Math.PI / r * (x / n - 1.0 + r / 2.0)), 2);
            }


            // The first sample is already 0 from the cos² term. The last is not, because x only
            // reaches (pts − 1)/pts, so both ends are set explicitly.
            if (i == 0 || i == pts - 1)
            {
                value = 0;
            }

            window[i] = value;
        }

        return window;
    }

    /// <summary>
    /// Parses rows as time, encoder, torque and status in columns 0 to 3, and returns the samples
    /// from the first status-1 row up to, but not including, the second. Times are shifted so the
    /// first kept sample sits at 0, and velocity is a forward difference of encoder over the mean
    /// step. An empty selection makes the t[fullPointCount - 1] lookup throw, and a single kept row
    /// gives a zero divisor in deltaT.
    /// </summary>
    public static (List<double> t, List<double> encoder, List<double> torque, List<double> velocity, int
        fullPointCount, double deltaT)
        ReadData(string filein)
    {
        var t = new List<double>();
        var encoder = new List<double>();
        var torque = new List<double>();
        var i = 0;
        var n = 0;
        var V2 = 0.0;
        var V2t = 0.0;
        using (var sr = new StreamReader(filein))
        {
            var fileReader = new CsvReader(sr, '\t');
            foreach (var line in fileReader)
            {
                // Row 0 is skipped for the status check, and because n is still 0 there it is
                // never stored either.
                if (i > 0)
                {
                    var status = (int)double.Parse(line[3]);
                    if (status == 1)
                    {
                        // n counts marker rows, and rows are stored only while n is 1. The first
                        // marker row itself is kept, because n becomes 1 before the store check
                        // runs.
                        n = n + 1;
                        // V2t holds the time of the latest marker. While n is 1 that is the first
                        // marker, which becomes the zero of t.
                        V2t = double.Parse(line[0]);
                        if (n == 2)
                        {
                            // The encoder reading at the second marker serves as the sample after
                            // the last kept one, so the final velocity can still be a forward
                            // difference.
                            V2 = double.Parse(line[1]);
                        }
                    }
                }

                if (n == 1)
                {
                    t.Add(double.Parse(line[0]) - V2t);
                    encoder.Add(double.Parse(line[1]));
                    torque.Add(double.Parse(line[2]));
                }

                i++;
            }
        }

        var fullPointCount = t.Count;
        // Mean sample interval. For example, 1000 samples from 0 to 0.999 s give (0.999 − 0) / 999
        // = 0.001.
        var deltaT = (t[fullPointCount - 1] - t[0]) / (fullPointCount - 1);
        var velocity = new List<double>();
        for (var j = 0; j < fullPointCount - 1; j++)
        {
            // velocity[j] is the slope from sample j to j + 1, so it describes the midpoint of
            // that step, half a sample later than t[j]. GenerateCorrelatedData offsets the phase
            // by Tdelta/2·ω for this.
            velocity.Add((encoder[j + 1] - encoder[j]) / deltaT);
        }

        // Keeps velocity the same length as encoder.
        velocity.Add((V2 - encoder[fullPointCount - 1]) / deltaT);
        return (t, encoder, torque, velocity, fullPointCount, deltaT);
    }

    /// <summary>
    /// Walks the one-sided spectrum and writes one row per selected frequency between fmin and
    /// fmax. Raw and corrected stiffness and phase go to fout + "-csharp.csv", and modulus, phase
    /// and torque go to fout + "-Trios-csharp.csv". The spectra must line up with fftfreq index for
    /// index, and only fftvelocity or fftencoder is read, chosen by velocity. Each written row
    /// advances i by the current fstep, then fstep grows by fsmult and is truncated, so rows thin
    /// out with frequency.
    /// </summary>
    public static void GenerateCorrelatedData(Complex[] fftencoder,
        Complex[] ffttorque, Complex[] fftvelocity, double[] fftfreq, double Tdelta, float fmin,
        float fmax, int fstep, float fsmult, bool velocity, float iner, float fric, float cmpl,
        float geom, float avabove, string fout)
    {
        var fileout1 = fout + "-csharp.csv";
        var fileout2 = fout + "-Trios-csharp.csv";
        var c = iner;
        var b = fric;
        var c0 = cmpl;
        var h = geom;
        var velo = velocity;
        using (var sw1 = new StreamWriter(fileout1))
        {
            using (var sw2 = new StreamWriter(fileout2))
            {
                sw1.WriteLine(
                    "Freq (Hz), Torque (Nm), Amplitude (rad), Stiffness (Nm/rad), Phase (deg), Inst stiff, Inst phase, Inertia stiff, Inertia Phase, Compliance stiff, Compliance phase");
                sw2.WriteLine("Frequency (Hz), G* (Pa), Delta (deg), Torque (Nm)");
                var i = 0;
                var j = 0;
                // fstepValue keeps the fractional growth so that truncating to fstep does not lose
                // it. For example, fstep 2 with fsmult 1.5 gives steps 2, 3, 4, 6, 10.
                double fstepValue = fstep;
                while (i < fftfreq.Length)
                {
                    var f = fftfreq[i];
                    if (f >= fmin && f <= fmax)
                    {
                        var x = 1;
                        var start = i;
                        // The first written row (j == 0), rows below avabove and any row while
                        // fstep is 1 use a single bin. Other rows average x bins centred on i.
                        if ((j != 0) && (f >= avabove) && (fstep != 1))
                        {
                            x = fstep;
                            // Even widths are made odd so the window can be centred. For example,
                            // fstep 4 averages 5 bins starting at i − 2.
                            if (fstep % 2 == 0)
                            {
                                x = x + 1;
                            }

                            x = Math.Min(x, fftfreq.Length);
                            start = Math.Max(0, Math.Min(i - x / 2, fftfreq.Length - x));
                        }

                        var aTorque = 0.0;
                        var aAmplitude = 0.0;
                        var aPhase = 0.0;
                        for (var m = 0; m < x; m++)
                        {
                            // start is clamped so that ii stays inside the arrays near either end.
                            var ii = start + m;
                            f = fftfreq[ii];
                            var ang = f * Hz;
                            double ph;
                            // In velocity mode the displacement amplitude is |V|/ω, and adding π/2
                            // turns the velocity phase into a displacement phase. The Tdelta/2·ω
                            // term moves the forward-difference velocity back by half a sample.
                            if (velo == true)
                            {
                                aAmplitude = aAmplitude + fftvelocity[ii].Magnitude / ang;
                                ph = ffttorque[ii].Phase - fftvelocity[ii].Phase + (Math.PI / 2);
                                ph = ph + Tdelta / 2 * ang;
                            }
                            else
                            {
                                aAmplitude = aAmplitude + fftencoder[ii].Magnitude;
                                ph = ffttorque[ii].Phase - fftencoder[ii].Phase;
                            }


                            // Wraps each bin's phase into [−π/2, 3π/2) before averaging, so all
                            // bins are averaged in one range. For example, −2.0 rad becomes about
                            // 4.28 rad.
                            if (ph < -Math.PI / 2)
                            {
                                ph = ph + Hz;
                            }

                            if (ph >= (3 * Math.PI / 2))
                            {
                                ph = ph - Hz;
                            }

                            aPhase = aPhase + ph;
                            aTorque = aTorque + ffttorque[ii].Magnitude;
                        }

                        // These are plain arithmetic means over the x bins; phases are averaged as
                        // numbers, not as unit vectors.
                        var avTorque = aTorque / x;
                        var avAmplitude = aAmplitude / x;
                        var avPhase = aPhase / x;
                        var K = avTorque / avAmplitude;
                        // Here f is fftfreq[start + x - 1], the last bin the loop read, and that
                        // value is what the row reports and what the corrections use.
                        var ang1 = f * Hz;
                        // E is a quadratic in f scaled by 1e-6, and E·ω is subtracted from the
                        // phase, a shift that grows with frequency. C is a quadratic gain factor
                        // just below 1 that scales the stiffness.
                        var A = 446.02 + 0.00485475 * f + 0.000973779 * f * f;
                        var E = A * 1e-6;
                        var Ph = avPhase - E * ang1;
                        if (Ph < -Math.PI / 2)
                        {
                            Ph = Ph + Hz;
                        }

                        var C = 1 - 0.000002373 * f * f - 0.000008615 * f;
                        var ampv = K * C;
                        var StInertia = c * ang1 * ang1;
                        var StFriction = b * ang1;
                        // Adds the inertia term c·ω² to the real part and removes the friction
                        // term b·ω from the imaginary part of the complex stiffness.
                        var RE1 = ampv * Math.Cos(Ph) + StInertia;
                        var IM1 = ampv * Math.Sin(Ph) - StFriction;
                        var ABS1 = Math.Sqrt(Math.Pow(RE1, 2) + Math.Pow(IM1, 2));
                        var phRatio = Math.Atan2(IM1, RE1);
                        if (phRatio < -Math.PI / 2)
                        {
                            phRatio = phRatio + Hz;
                        }

                        // Inverts the stiffness to a compliance (real/|z|², −imag/|z|²), subtracts
                        // c0 from its real part, then inverts back. A zero c0 returns RE1 and IM1
                        // unchanged up to rounding.
                        var TREa = RE1 / (ABS1 * ABS1) - c0;
                        var TIMa = -IM1 / (ABS1 * ABS1);
                        var ABSC0 = Math.Sqrt(TREa * TREa + TIMa * TIMa);
                        var RE2 = TREa / (ABSC0 * ABSC0);
                        RE1 = RE2;
                        var IM2 = -TIMa / (ABSC0 * ABSC0);
                        IM1 = IM2;
                        var ABSG = Math.Sqrt(RE1 * RE1 + IM1 * IM1);
                        var phs = Math.Atan2(IM1, RE1);
                        if (phs < -Math.PI / 2)
                        {
                            phs = phs + Hz;
                        }

                        sw1.WriteLine($"{f},{avTorque},{avAmplitude},{K},{avPhase * Deg},{ampv},{Ph * Deg},{ABS1},{phRatio * Deg},{ABSG},{phs * Deg}");
                        // Multiplying the corrected stiffness by geom gives G*, with the phase in
                        // degrees.
                        sw2.WriteLine($"{f},{ABSG * h},{phs * Deg},{avTorque}");
                        i = i + fstep;
                        j = j + 1;
                        fstepValue = fstepValue * fsmult;
                        fstep = (int)fstepValue;
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Applies the same phase, gain, inertia, friction and compliance steps as
    /// GenerateCorrelatedData to one measured point, taking phaseA in radians. It returns the fully
    /// corrected stiffness and the stiffness before the compliance step, both times geometryFactor.
    /// It also returns the final phase and the phase after only the frequency shift, both in
    /// degrees.
    /// </summary>
    public static (double stiffness, double phase, double phaseA, double stiffnessNoComplianceCorrection)
        CalcPointValues(double f, double torque, double amplitude, double phaseA, double inertia, double friction,
            double compliance, double geometryFactor)
    {
        var K = torque / amplitude;
        var ang1 = f * Hz;
        var A = 446.02 + 0.00485475 * f + 0.000973779 * f * f;
        var E = A * 1e-6;
        var Ph = phaseA - E * ang1;
        if (Ph < -Math.PI / 2)
        {
            Ph = Ph + Hz;
        }

        var C = 1 - 0.000002373 * f * f - 0.000008615 * f;
        var ampv = K * C;
        var StInertia = inertia * ang1 * ang1;
        var StFriction = friction * ang1;
        var RE1 = ampv * Math.Cos(Ph) + StInertia;
        var IM1 = ampv * Math.Sin(Ph) - StFriction;
        var ABS1 = Math.Sqrt(Math.Pow(RE1, 2) + Math.Pow(IM1, 2));
        var phRatio = Math.Atan2(IM1, RE1);
        if (phRatio < -Math.PI / 2)
        {
            phRatio = phRatio + Hz;
        }

        var TREa = RE1 / (ABS1 * ABS1) - compliance;
        var TIMa = -IM1 / (ABS1 * ABS1);
        var ABSC0 = Math.Sqrt(TREa * TREa + TIMa * TIMa);
        var RE2 = TREa / (ABSC0 * ABSC0);
        RE1 = RE2;
        var IM2 = -TIMa / (ABSC0 * ABSC0);
        IM1 = IM2;
        var ABSG = Math.Sqrt(RE1 * RE1 + IM1 * IM1);
        var phs = Math.Atan2(IM1, RE1);
        if (phs < -Math.PI / 2)
        {
            phs = phs + Hz;
        }

        // ABS1 is the magnitude before compliance removal, which makes it the fourth value.
        return (ABSG * geometryFactor, phs * Deg, Ph * Deg, ABS1 * geometryFactor);
    }

    /// <summary>
    /// Reads fin + ".dat", keeps the fraction rangelo to rangehi of the samples and optionally
    /// windows them. It then transforms encoder, torque and velocity, and hands the scaled
    /// one-sided spectra to GenerateCorrelatedData.
    /// </summary>
    public static void Analyse(float fmin, float fmax, int fstep, float fsmult, float windowType, bool velocity,
        float iner, float fric, float cmpl, float rangelo, float rangehi, float geom, float avabove, string fin,
        string fout)
    {
        // read data
        var filein = fin + ".dat";
        var windtype = (int)windowType; // possible window types are >0: 1-OWCh,0:no,<0: mathnet
        var v = ReadData(filein);
        var t = v.t;
        var encoder = v.encoder;
        var torque = v.torque;
        var velocityProfile = v.velocity;
        var fullPointCount = v.fullPointCount;
        double deltaT = v.deltaT;

        // Fractions of the point count select the slice. For example, 10000 points with 0.1 and
        // 0.9 give istart 1000, iend 9000 and 8000 points.
        var istart = (int)(fullPointCount * rangelo);
        var iend = (int)(fullPointCount * rangehi);
        var pointCount = iend - istart;
        var encoderSub = encoder.Skip(istart).Take(pointCount).ToArray();
        var torqueSub = torque.Skip(istart).Take(pointCount).ToArray();
        var velocitySub = velocityProfile.Skip(istart).Take(pointCount).ToArray();

        if (windtype != 0)
        {
            double[] win = null;
            if (windtype > 0)
            {
                // A positive type is passed straight through as the taper fraction r, so type 1
                // tapers the whole record.
                win = OWChWindow(pointCount, windtype);
            }
            else if (windtype == -1)
            {
                win = MathNet.Numerics.Window.Bartlett(pointCount);
            }
            else if (windtype == -2)
            {
                win = MathNet.Numerics.Window.Blackman(pointCount);
            }
            else if (windtype == -3)
            {
                win = MathNet.Numerics.Window.Hamming(pointCount);
            }
            else if (windtype == -4)
            {
                win = MathNet.Numerics.Window.Hann(pointCount);
            }

            // Negative types other than −1 to −4 leave win null, so the data stay unwindowed.
            // Otherwise the same window multiplies all three signals.
            if (win != null)
            {
                for (var i = 0; i < pointCount; i++)
                {
                    encoderSub[i] *= win[i];
                    torqueSub[i] *= win[i];
                    velocitySub[i] *= win[i];
                }
            }
        }

        // Encoder
        var encoderSubComplex = encoderSub.Select(x => new Complex(x, 0)).ToArray();
        var torqueSubComplex = torqueSub.Select(x => new Complex(x, 0)).ToArray();
        var velocitySubComplex = velocitySub.Select(x => new Complex(x, 0)).ToArray();
        // NoScaling leaves raw sums; the scaling happens after the zero-frequency bin is dropped.
        MathNet.Numerics.IntegralTransforms.Fourier.Forward(torqueSubComplex, MathNet.Numerics.IntegralTransforms.FourierOptions.NoScaling);
        MathNet.Numerics.IntegralTransforms.Fourier.Forward(encoderSubComplex, MathNet.Numerics.IntegralTransforms.FourierOptions.NoScaling);
        MathNet.Numerics.IntegralTransforms.Fourier.Forward(velocitySubComplex, MathNet.Numerics.IntegralTransforms.FourierOptions.NoScaling);

        var freq = FrequencyScale(pointCount, deltaT);

        // Drops the zero-frequency bin and keeps the next pointCount/2 bins, which line up index
        // for index with FrequencyScale's output.
        encoderSubComplex = encoderSubComplex.Skip(1).Take(pointCount / 2).ToArray();
        torqueSubComplex = torqueSubComplex.Skip(1).Take(pointCount / 2).ToArray();
        velocitySubComplex = velocitySubComplex.Skip(1).Take(pointCount / 2).ToArray();
        var result3N = encoderSubComplex.Length;
        // 2/N turns a raw bin into a one-sided amplitude. A cosine of amplitude A on an exact bin
        // sums to A·N/2, and multiplying by 2/N gives A.
        var norm = 2.0 / pointCount;
        for (var j = 0; j < result3N; j++)
        {
            encoderSubComplex[j] *= norm; // C# has samples in memory, not nested arrays
            torqueSubComplex[j] *= norm;
            velocitySubComplex[j] *= norm;
        }

        GenerateCorrelatedData(encoderSubComplex, torqueSubComplex, velocitySubComplex, freq, deltaT, fmin, fmax,
            fstep, fsmult, velocity, iner, fric, cmpl, geom, avabove, fout);
    }

    /// <summary>
    /// Bin k holds (k + 1)/(N·Δt) Hz, matching the spectrum without its zero-frequency bin. For
    /// example, N = 8000 and Δt = 0.001 s give 0.125, 0.25 and so on up to 500 Hz.
    /// </summary>
    private static double[] FrequencyScale(int pointCount, double timeDelta)
    {
        var halfCount = pointCount / 2;
        var freq = new double[halfCount];
        var n1 = 1 / timeDelta / 2;
        var n2 = n1 * 2 / pointCount;
        for (var k = 0; k < halfCount; k++)
        {
            freq[k] = n2 * (k + 1);
        }

        return freq;
    }
}

/// <summary>
/// Lazily splits each line of the given reader on one delimiter character, with no quote handling.
/// It reads from the reader's current position and neither rewinds nor disposes it. The caller owns
/// the stream, and a second enumeration continues where the first stopped.
/// </summary>
public class CsvReader : IEnumerable<string[]>
{
    private readonly StreamReader _reader;
    private readonly char _delimiter;

    public CsvReader(StreamReader reader, char delimiter)
    {
        _reader = reader;
        _delimiter = delimiter;
    }

    public IEnumerator<string[]> GetEnumerator()
    {
        string line;
        while ((line = _reader.ReadLine()) != null)
        {
            yield return line.Split(_delimiter);
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
