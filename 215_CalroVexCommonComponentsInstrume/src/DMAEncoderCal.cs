/*
 * Calibrates a pair of quadrature-style signals, called Sin and Cos here, so that the corrected
 * pair traces a centred circle with matched amplitudes and a 90-degree phase difference. Both
 * constructors gather the two channels, one from a results matrix and one from a two-column text
 * file, scale them, and pass them to Calculate. Calculate refines four correction coefficients
 * over repeated passes and stores them in fields that the public properties expose. The
 * corrections are applied as Sin = SinIn + KSinOfst and Cos = (CosIn + KCosOfst) * KCosGain + Sin
 * * KCosPhase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using System.IO;
using System.Diagnostics;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class DMAEncoderCal
    {

        /// <summary>
        /// Serves as the minimum point count for both constructors and as the minimum window length
        /// Calculate needs between sine zero crossings.
        /// </summary>
        private const int minPointCount = 50;

        /// <summary>
        /// These four coefficients are the output of Calculate; if Calculate never runs, they keep
        /// their default of 0, including the gain.
        /// </summary>
        private double kSinOfst;
        private double kCosOfst;
        private double kCosGain;
        private double kCosPhase;

        /// <summary>
        /// Only the results-matrix constructor uses this count of leading rows to discard.
        /// </summary>
        private const int ptsToSkip = 1000;
        
        /// <summary>
        /// Reads two columns from the results matrix, drops the leading rows, scales each channel
        /// and calibrates when there are enough points.
        /// </summary>
        public DMAEncoderCal(ResultsMatrix rm)
            {
            List<Guid> colHeaders = new List<Guid>() { 
                TartVariableConstants.TransDispMagData, 
                TartVariableConstants.TransForceMagData 
            };

            // Column order matters here: column 0 becomes the Sin input and column 1 becomes the
            // Cos input.
            TAMatrix mat = new TAMatrix(rm, colHeaders, true);
            InputPoints = mat.RowCount;

            if (InputPoints > minPointCount)
                {

                // Marks the first ptsToSkip rows (or all rows, if fewer) as NaN so RemoveNaN drops
                // them; more than minPointCount rows is the only precondition tested.
                for (int i = 0; i < ptsToSkip && i < mat.RowCount; i++) 
                    mat[i, 0] = double.NaN;
                mat.RemoveNaN();

                // The point count is taken again after RemoveNaN, so InputPoints reports only the
                // rows that were actually calibrated.
                InputPoints = mat.RowCount;
                int iSize = InputPoints;
                double[] SinIn = new double[iSize];
                double[] CosIn = new double[iSize];

                //Resize raw data put it in  different units
                for (int i = 0; i < iSize; i++)
                    {
                    // Both scale factors put the channels into the units where Calculate's fixed
                    // 5000 and 4000 peak thresholds apply.
                    SinIn[i] = mat[i, 0] * 1000.0;
                    CosIn[i] = mat[i, 1] * 101.9716213;
                    }
                Calculate(SinIn, CosIn);
                }
            }

        /// <summary>
        /// If the file is missing, InputPoints stays 0 and no calibration runs.
        /// </summary>
        public DMAEncoderCal(String fileName)
            {
            char[] charSeps = { ' ', '\t', ',' };
            InputPoints = 0;
            if (File.Exists(fileName))
                {
                
                double tempSinMicrons;
                double tempCosMicroNewtons;

                
                List<double> SinMicrons = new List<double>();    
                List<double> CosMicroNewtons = new List<double>();

                using (StreamReader sr = new StreamReader(fileName))
                    {
                    String line;
                    bool moreData = true;
                    // Reading stops at the first line that is not exactly two numbers, so a header
                    // line at the top yields zero points.
                    while (((line = sr.ReadLine()) != null) && moreData)
                        {
                        // Spaces, tabs and commas all separate values, and empty entries are
                        // dropped, so "1500, 200" gives two tokens.
                        String[] values = line.Split(charSeps, StringSplitOptions.RemoveEmptyEntries);
                        moreData = false;
                            {
                            if (values.Length ==2)
                                {
                                if (double.TryParse(values[0], out tempSinMicrons) && double.TryParse(values[1], out tempCosMicroNewtons))
                                    {
                                    // Only the first column is scaled; for example, "1500 200"
                                    // becomes Sin 1.5 and Cos 200.
                                    tempSinMicrons = tempSinMicrons * .001;
                                    SinMicrons.Add(tempSinMicrons);
                                    CosMicroNewtons.Add(tempCosMicroNewtons);
                                    moreData = true;
                                    }
                                }
                            }
                        }
                    }
                
                // InputPoints is set even when the count turns out too small to calibrate.
                InputPoints = SinMicrons.Count;
                Trace.WriteLine("Read " + InputPoints.ToString() + " from file " + fileName);

                if (InputPoints > minPointCount)
                    Calculate(SinMicrons.ToArray(), CosMicroNewtons.ToArray());
                }
            }

        /// <summary>
        /// Holds the number of points used as input; callers can compare it with minPointCount to
        /// tell whether a calibration ran.
        /// </summary>
        public int InputPoints { get; set; }

        public double KSinOfst
        {
            get { return kSinOfst; }
            set { kSinOfst = value; }
        }

        public double KCosOfst
        {
            get { return kCosOfst; }
            set { kCosOfst = value; }
        }

        public double KCosGain
        {
            get { return kCosGain; }
            set { kCosGain = value; }
        }
        public double KCosPhase
        {
            get { return kCosPhase; }
            set { kCosPhase = value; }
        }

        
        /// <summary>
        /// Each pass applies the current coefficients, measures the remaining offset, gain and
        /// phase errors, and folds them back into the coefficients. It runs at most 20 passes,
        /// stopping early once the errors fall below small limits.
        /// </summary>
        private void Calculate(double[] SinIn, double[] CosIn)
        {
            int nsize;
            int startpt = 0;
            int endpt = 0;
            double SinAve = 0.0;
            double CosAve = 0.0;
            double SincosAve = 0.0;
            double SinsqAve = 0.0;
            double CossqAve = 0.0;
            double Averow = 0.0;
            double Avecol = 0.0;
            double UpHi = 0.0;
            double UpLo = 0.0;
            double DownHi = 0.0;
            double DownLo = 0.0;
            int nUpHi = 0;
            int nUpLo = 0;
            int nDownHi = 0;
            int nDownLo = 0;
            int Upup = 0;
            int Downup = 0;
            int Upqualhi = 0;
            double Uptempmax = 0.0;
            double Downtempmin = 0.0;
            int nsize2 = SinIn.Length;
            double[] Sin = new double[nsize2];
            double[] Cos = new double[nsize2];

            // Starting from zero offsets and phase with unity gain means the first pass measures
            // the raw signals.
            kCosPhase = kCosOfst = kSinOfst = 0.0;
            kCosGain = 1.0;
            
            

            // do calibration
            for (int i = 0; i < 20; i++)    // Number of times to cycle data
            {

                // STEP 1 remove DC
                // find a good date range
                // find max and minimums
               
                startpt = -1;
                endpt = -1;
                nsize = 0;
                
                // Scans up to the second-to-last index so that nsize + 1 stays in range. startpt
                // becomes the sample just after the first rise of SinIn through zero, and endpt
                // the sample just before the last such rise. The scan uses the uncorrected SinIn,
                // so the window is the same on every pass.
                while (nsize < nsize2-1)
                {
                    if (startpt < 0 && SinIn[nsize] < 0.0 && SinIn[nsize + 1] >= 0.0)
                        startpt = nsize + 1;
                    if (startpt >= 0 && SinIn[nsize] < 0.0 && SinIn[nsize + 1] >= 0.0)
                        endpt = nsize;
                    nsize = nsize + 1;
                }

                // A pass only measures when the window spans more than minPointCount samples;
                // otherwise the coefficients are left unchanged for that pass.
                if (startpt > 0 && endpt > 0 && endpt - startpt > minPointCount)
                {
                    // initialize variables
                    for (int j = 0; j < nsize2; j++)
                    {
                        // Samples outside the window stay at zero in the working arrays.
                        Sin[j] = 0.0;
                        Cos[j] = 0.0;
                    }  // end of j loop

                    SinAve = CosAve = SincosAve = SinsqAve = CossqAve
                        = UpLo = UpHi = DownLo = DownHi
                        = 0.0;

                    nUpHi = 0;
                    nUpLo = 0;
                    nDownHi = 0;
                    nDownLo = 0;
                    Upqualhi = 0;
                    Upup = 0;
                    Downup = 0;
                    Uptempmax = 0.0;
                    Downtempmin = 0.0;

                    // Skip to first gage zero and stop at last gage zero                
                    for (int j = startpt; j <= endpt; j++)
                    {
                        // Sin must be offset-corrected first, because the phase term of Cos adds
                        // the already corrected Sin.
                        Sin[j] = SinIn[j] + kSinOfst;
                        Cos[j] = (CosIn[j] + kCosOfst) * kCosGain + Sin[j] * kCosPhase;
                        CosAve += Cos[j];
                        SinAve += Sin[j];
                        SincosAve += Sin[j] * Cos[j];
                        SinsqAve += Sin[j] * Sin[j];
                        CossqAve += Cos[j] * Cos[j];
                    }       // end of j loop

                    // Compute cos max and mins
                    for (int j = startpt; j <= endpt; j++)
                    {
                        // Check for GT 5000 up
                        if (Math.Abs(Sin[j]) > 5000.0)
                        {
                            // The signal must go beyond ±5000 to start a peak and come back inside
                            // ±4000 to end it. This hysteresis keeps noise near one threshold from
                            // splitting a single peak. Uptempmax tracks the most extreme value
                            // seen in either direction.
                            Upup = 1;                           

                            if (Sin[j] > 0.0)
                            {
                                if (Sin[j] > Uptempmax)
                                    Uptempmax = Sin[j];
                            }

                            else if (Sin[j] < 0.0)
                            {
                                if (Sin[j] < Uptempmax)
                                    Uptempmax = Sin[j];
                            }
                        }

                        // Check for LT 4000 up
                        else if (Upup != 0 && Math.Abs(Sin[j]) < 4000.0)
                        {
                            // The peak is stored as a high peak or a low peak by its sign. For
                            // example, an excursion reaching 9800 adds 9800 to UpHi and 1 to
                            // nUpHi.
                            if (Uptempmax > 4000.0)
                            {
                                UpHi += Uptempmax;
                                nUpHi = nUpHi + 1;
                                Upqualhi = Upqualhi + 1;
                            }
                            if (Uptempmax < -4000.0)
                            {
                                UpLo += Uptempmax;
                                nUpLo = nUpLo + 1;
                            }

                            Uptempmax = 0;
                            Upup = 0;
                        }

                        // Check for GT 5000 up
                        if (Math.Abs(Cos[j]) > 5000.0)
                        {
                            // The Cos channel uses the same hysteresis peak capture, with its
                            // results in DownHi and DownLo.
                            Downup = 1;                            

                            if (Cos[j] > 0.0)
                            {
                                if (Cos[j] > Downtempmin)
                                    Downtempmin = Cos[j];
                            }

                            else if (Cos[j] < 0.0)
                            {
                                if (Cos[j] < Downtempmin)
                                    Downtempmin = Cos[j];
                            }
                        }

                        else if (Downup != 0 && Math.Abs(Cos[j]) < 4000.0)
                        {

                            if (Downtempmin > 4000.0)
                            {
                                DownHi += Downtempmin;
                                nDownHi = nDownHi + 1;
                            }
                            if (Downtempmin < -4000.0)
                            {
                                DownLo += Downtempmin;
                                nDownLo = nDownLo + 1;
                            }
                            Downtempmin = 0;
                            Downup = 0;
                        }
                    } // end of j loop

                    // The window sums become means over endpt - startpt + 1 samples.
                    Averow = CosAve / (double)(endpt - startpt + 1);
                    Avecol = SinAve / (double)(endpt - startpt + 1);
                    SincosAve = SincosAve / (double)(endpt - startpt + 1);
                    SinsqAve = SinsqAve / (double)(endpt - startpt + 1);
                    CossqAve = CossqAve / (double)(endpt - startpt + 1);
                    // These give the mean high and low peak for each channel. A class with no
                    // recorded peak divides 0 by 0 and gives NaN.
                    UpHi = UpHi / (double)nUpHi;
                    UpLo = UpLo / (double)nUpLo;
                    DownHi = DownHi / (double)nDownHi;
                    DownLo = DownLo / (double)nDownLo;

                    // By the code, dCosGain is half the peak-to-peak of Sin and dSinGain is half
                    // that of Cos.
                    double dCosGain = (UpHi - UpLo) / 2.0;          // Measure of cosine gain
                    double dSinGain = (DownHi - DownLo) / 2.0;      // Measure of sine gain
                    // The midpoint of the high and low peaks is each channel's remaining DC
                    // offset. For example, Sin peaks of 10000 and -9800 give dSinOffset 100.
                    double dSinOffset = (UpHi + UpLo) / 2.0;        // Sine offset
                    double dCosOffset = (DownHi + DownLo) / 2.0;    // Cosine offset
                    // Computes the angle between the Sin and Cos sample vectors in degrees, using
                    // 180/pi, minus 90. For example, a normalised correlation of 0.1 gives acos =
                    // 84.26 and dPhase = -5.74.
                    double dPhase = Math.Acos(SincosAve / (Math.Sqrt(SinsqAve) * Math.Sqrt(CossqAve))) * 57.2957795132 - 90.0; 

                    // Subtracting the measured offset re-centres the channel on the next pass; for
                    // example, dSinOffset 100 lowers kSinOfst by 100.
                    kSinOfst -= dSinOffset;
                    kCosOfst -= dCosOffset;
                    // Scales Cos toward the amplitude of Sin. For example, a Sin half-swing of
                    // 9900 against a Cos half-swing of 8000 raises the gain by 0.2375.
                    kCosGain += (dCosGain / dSinGain) - 1.0;   
                    // The degree error is scaled by 0.0174, roughly pi/180. For example, -5.74
                    // degrees adds about -0.0999 of Sin into Cos on the next pass.
                    kCosPhase += dPhase * 0.0174;

                    // break if errors are zeroish  Lissajous test
                    if ((Math.Abs(dSinOffset) < 0.1) && (Math.Abs(dCosOffset) < 0.1) && (Math.Abs(dCosGain - dSinGain) < 0.5) && (Math.Abs(dPhase) < .001))
                        break;
                }

            }// end of i loop   Number of times to cyle data

            // do the last cal part a little differently
            {
                // initialize variables
                SinAve = CosAve = SincosAve = SinsqAve = CossqAve
                    = Averow = Avecol
                    = 0.0;

                // Skip to first gage zero and stop at last gage zero                
                for (int j = Math.Max(startpt, 0); j <= endpt; j++)
                {
                    // Math.Max guards the case where no crossing was found and startpt is -1;
                    // endpt is then also -1, so the loop body never runs.
                    Sin[j] = SinIn[j] + kSinOfst;
                    Cos[j] = (CosIn[j] + kCosOfst) * kCosGain + Sin[j] * kCosPhase;
                    CosAve += Cos[j];
                    SinAve += Sin[j];
                    SincosAve += Sin[j] * Cos[j];
                    SinsqAve += Sin[j] * Sin[j];
                    CossqAve += Cos[j] * Cos[j];
                }       // end of j loop

                Averow = CosAve / (double)(endpt - startpt + 2);
                Avecol = SinAve / (double)(endpt - startpt + 2);
                SincosAve = SincosAve / (double)(endpt - startpt + 2);
                SinsqAve = SinsqAve / (double)(endpt - startpt + 2);
                CossqAve = CossqAve / (double)(endpt - startpt + 2);
                UpHi = UpHi / (double)nUpHi;
                UpLo = UpLo / (double)nUpLo;
                DownHi = DownHi / (double)nDownHi;
                DownLo = DownLo / (double)nDownLo;

                double dCosGain = (UpHi - UpLo) / 2.0;          // Measure of cosine gain
                double dSinGain = (DownHi - DownLo) / 2.0;      // Measure of sine gain
                double dSinOffset = (UpHi + UpLo) / 2.0;        // Sine offset
                double dCosOffset = (DownHi + DownLo) / 2.0;    // Cosine offset
                double dPhase = Math.Acos(SincosAve / (Math.Sqrt(SinsqAve) * Math.Sqrt(CossqAve))) * 57.2957795132 - 90.0;
            }
        }   // end of Calculate()



    }
}
