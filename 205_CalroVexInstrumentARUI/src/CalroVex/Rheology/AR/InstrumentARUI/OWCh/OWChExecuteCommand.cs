/*
 * Drives a chirp-based measurement on the instrument: loading a waveform, playing it repeatedly at
 * one temperature, over temperature steps or during a ramp, and analysing the recorded data into a
 * results document. Load either hands the chirp parameters to a Python script over the network or
 * generates the samples locally and uploads them. Play creates a uniquely named results document,
 * then on a background task picks a temperature mode; every mode ends in playIsotherm, which plays
 * chirps, can rescale the displacement amplitude from a measured torque, and passes each recording
 * to PerformAnalysis. Background instrument activity is suspended around each load and each play.
 */
using System;
using System.IO;
using System.Net;
using System.Numerics;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.LightListView;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.OWCh;
using CalroVex.Utils;
using CalroVex.Rheology.InstrumentARUI.OWCh;

namespace CalroVex.Rheology.AR.InstrumentARUI.OWCh
{
    public class OWChExecuteCommand
    {
        /// <summary>
        /// Sample period used as the time step when the Gabor window is prepared in playIsotherm;
        /// it is halved when the play form selects double rate.
        /// </summary>
        private const double BASEPERIOD = 0.001024;
        private const double BASERATE = 976.5625;

        /// <summary>
        /// Uploads the chirp described by the design form. Background activity is suspended first
        /// so the upload does not compete with other instrument traffic, and it is resumed after
        /// either branch.
        /// </summary>
        public static void Load(IInstrumentAr instrument, DesignForm form)
        {
            instrument.SuspendBackground(true);
            string output;
            // The Python chirplet path leaves generation to the script at the form's IP address
            // and port; a false return only raises an alert showing the script output, and Load
            // still resumes background activity.
            if (form.Algorithm == OWChWaveAlgorithm.PythonChirplet)
            {
                if (!PythonInterface.Load(IPAddress.Parse(form.Ip), form.Port, form.W1, form.W2, form.F1, form.f2, form.T, form.R, form.Phase, form.MaxPts, out output))
                    MainAppNotify.NotifyDialog(NotificationLevel.EmergencyAlert, 10000, "Load.py returned a failure code, please check the command line response to these arguments:\n\r " + output);
            }
            else
            {
                // write parameters file, wave and params file
                var samples = ChirpGenerator.Generate(new ChirpParameters(form.W1, form.W2, form.T, form.MaxPts, form.R, form.Algorithm, form.MaxFrequencyTime, form.Phase * (Math.PI / 180)), out var usedPoints);
                // Writes the sample count and used point count as one comma-separated line to
                // paramfile.dat in the process working directory, overwriting any earlier file.
                using (var f = new StreamWriter("paramfile.dat"))
                    f.WriteLine($"{samples.Length},{usedPoints}");
                // The interface is cast to the concrete ArInstrument because only that type
                // exposes the Comms channel the waveform request is sent on.
                var arbplayCommsRequest = new ArbplayWaveFormCommsRequest(samples, CommsRequestFlags.None, ((ArInstrument)instrument).Comms);
                arbplayCommsRequest.Request();
            }
            instrument.ResumeBackground();
        }

        /// <summary>
        /// Returns once the results document exists; the chirp loop itself runs on a thread-pool
        /// task, so the caller is not blocked while chirps play.
        /// </summary>
        public static void Play(IInstrumentAr instrument, PlayForm playForm, DesignForm designForm)
        {
            IResultsFile resultsFile = null;
            // Folder, File, LoopType and Loop are read as static members of PlayForm, not from the
            // playForm instance that supplies the other settings.
            var fullFileName = System.IO.Path.Combine(@PlayForm.Folder, @PlayForm.File);
            // The base name gets a numeric suffix if a .tri file with that name already exists, so
            // an earlier results document is not overwritten.
            var baseFileName = GetFileName(fullFileName);
            //write results file
            resultsFile = CreateResultsFileAndDocument(instrument, baseFileName);

            OWChFFTWindowType waveletWindow;
            // A throwaway AnalyseForm is created only to read the saved window type; it is
            // captured here, before the background task starts, and the form is disposed straight
            // away.
            using (var form = new AnalyseForm())
            {
                waveletWindow = form.Window;
            }

            Task.Run(() =>
            {

                // Auto strain takes effect only when it is enabled and position control is
                // selected.
                var autoStrain = playForm.EnableAutoStrain && playForm.ControlPosition;
                var waitForAnalysis = playForm.WaitForAnalysis;

                // Time and Ramp loop types run temperature programs; any other value plays at the
                // current temperature, starting loop numbering at 1 with a zero time offset.
                if (PlayForm.LoopType == OWChLoopType.Time)
                    PlayTemperatureStep(instrument, playForm, designForm, resultsFile, baseFileName, autoStrain, waitForAnalysis, waveletWindow);
                else if (PlayForm.LoopType == OWChLoopType.Ramp)
                    PlayTemperatureRamp(instrument, playForm, designForm, resultsFile, baseFileName, autoStrain, waitForAnalysis, waveletWindow);
                else
                {
                    var loop = PlayForm.Loop;
                    var loopCount = 1;
                    playIsotherm(instrument, playForm, designForm, loop, loopCount, baseFileName, resultsFile, 0, autoStrain, waitForAnalysis, waveletWindow);
                }
            });

        }

        /// <summary>
        /// Re-analyses an existing recording chosen on the analyse form; nothing happens if the
        /// file does not exist.
        /// </summary>
        public static void Analyse(IInstrumentAr instrument, AnalyseForm analyseForm)
        {
            var path = analyseForm.DatFilePath;
            if (File.Exists(path))
            {
                IResultsFile resultsFile = null;
                // Replace removes every ".dat" in the path, not only the extension, to get the
                // base name that PerformAnalysis appends its own suffixes to.
                var fullFileName = path.Replace(".dat", "");
                var baseFileName = GetFileName(fullFileName);
                resultsFile = CreateResultsFileAndDocument(instrument, baseFileName);

                PerformAnalysis(fullFileName, resultsFile, 0, 0);
            }
        }

        /// <summary>
        /// Analyses one recording and loads the results into resultsFile. The time stamp of loaded
        /// transient data is timeOffset plus localTimeOffset, which lets playIsotherm place chirps
        /// from several temperature steps on one timeline.
        /// </summary>
        private static void PerformAnalysis(string fileNameWithoutExtension, IResultsFile resultsFile, float timeOffset, float localTimeOffset)
        {
            using (var analyseForm = new AnalyseForm())
            {
                // Stays NaN only if LoadSampledData leaves it unset; otherwise it is the
                // temperature attached to the analysed rows loaded below.
                double temperature = double.NaN;
                OWChFFTWindowType window = analyseForm.Window;

                // With transient saving on, the raw samples are added to the results and the
                // temperature is returned from that load; otherwise only the average temperature
                // is read from the .dat file.
                if (analyseForm.SaveTransientData)
                    OWChUIHelper.LoadSampledData(fileNameWithoutExtension + ".dat", resultsFile, timeOffset + localTimeOffset, out temperature);
                else
                    temperature = OWChUIHelper.GetAverageTemperature(fileNameWithoutExtension + ".dat");

                // Strain-rate analysis writes to and reads from files with a "-velocity" suffix,
                // so the output name must match the flag used by the analysis call.
                var suffix = AnalyseForm.UseStrainRate ? "-velocity" : string.Empty;
                // Gabor windowing and the C# replica analysis are alternatives: Gabor wins even if
                // SaveCsAnalysis is set, and both write the same "-Trios-csharp.csv" file that is
                // then loaded as "correlated c#".
                if (window == OWChFFTWindowType.Gabor)
                {
                    WaveletAnalysis.AnalyseGabor(
                        analyseForm.ChirpMinFreq,
                        analyseForm.ChirMaxFreq,
                        analyseForm.Tfmax,
                        analyseForm.GaborStepSize,
                        AnalyseForm.UseStrainRate,
                        analyseForm.Iner,
                        analyseForm.Fric,
                        analyseForm.Cmpl,
                        analyseForm.Geom,
                        fileNameWithoutExtension,
                        fileNameWithoutExtension + suffix,
                        analyseForm.GaborWindowWidthFactor,
                        analyseForm.GaborWindowRangeFactor,
                        analyseForm.GarborWindowMaxPointCount
                        );
                    OWChUIHelper.LoadAnalysedData(fileNameWithoutExtension + suffix + "-Trios-csharp.csv", "correlated c#", resultsFile, temperature);
                }
                else if (analyseForm.SaveCsAnalysis)
                {
                    // The window type is passed as a float here and as an int to the Python call,
                    // matching what each routine accepts.
                    OWChReplicatePythonAnalysis.Analyse(
                        analyseForm.FMin,
                        analyseForm.FMax,
                        analyseForm.FStep,
                        analyseForm.FsMult,
                        (float)analyseForm.Window,
                        AnalyseForm.UseStrainRate,
                        analyseForm.Iner,
                        analyseForm.Fric,
                        analyseForm.Cmpl,
                        analyseForm.RangeLo,
                        analyseForm.RangeHi,
                        analyseForm.Geom,
                        analyseForm.AvAbove,
                        fileNameWithoutExtension,
                        fileNameWithoutExtension + suffix);
                    OWChUIHelper.LoadAnalysedData(fileNameWithoutExtension + suffix + "-Trios-csharp.csv", "correlated c#", resultsFile, temperature);
                }

                // The Python analysis is skipped for Gabor windows; it can run alongside the C#
                // replica, and its output goes to a separate "-Trios.csv" file loaded as
                // "correlated Python".
                if (analyseForm.SavePythonAnalysis && (window != OWChFFTWindowType.Gabor))
                {
                    if (PythonInterface.Analysis(
                            analyseForm.FMin,
                            analyseForm.FMax,
                            analyseForm.FStep,
                            analyseForm.FsMult,
                            (int)analyseForm.Window,
                            AnalyseForm.UseStrainRate,
                            analyseForm.Iner,
                            analyseForm.Fric,
                            analyseForm.Cmpl,
                            analyseForm.RangeLo,
                            analyseForm.RangeHi,
                            analyseForm.Geom,
                            analyseForm.AvAbove,
                            fileNameWithoutExtension,
                            fileNameWithoutExtension + (AnalyseForm.UseStrainRate ? "-velocity" : string.Empty), out var output))
                        OWChUIHelper.LoadAnalysedData(fileNameWithoutExtension + (AnalyseForm.UseStrainRate ? "-velocity" : string.Empty) + "-Trios.csv", "correlated Python", resultsFile, temperature);
                    else
                    {
                        // This failure alert uses no dialog, unlike the Load and Play failures, so
                        // a background analysis task does not block on user input.
                        MainAppNotify.NotifyNoDialog(NotificationLevel.EmergencyAlert, 10000, "Analysis.py returned a failure code, please check the command line response to these arguments:\n\r " + output);
                    }
                }
            }
        }

        /// <summary>
        /// Plays chirps at a constant temperature until an error, until one pass when loop is
        /// false, or until IsothermalDuration minutes have passed since the call began. Each pass
        /// writes its own recording, suffixed "-1", "-2" and so on when looping, and the
        /// displacement amplitude posAmp carries over between passes when auto strain adjusts it.
        /// </summary>
        private static void playIsotherm(
            IInstrumentAr instrument,
            PlayForm form,
            DesignForm designForm,
            bool loop,
            int loopCount,
            string fileNameWithoutExtensionOrLoopSuffix,
            IResultsFile resultsFile,
            float timeOffset,
            bool enableAutoStrain,
            bool waitForAnalysis,
            OWChFFTWindowType windowType)
        {
            var err = false;
            var startTime = DateTime.UtcNow;
            var posAmp = form.PosAmp;

            // The log-median frequency of the design range is the single frequency at which the
            // reference torque is measured for auto strain; it is only computed when auto strain
            // is on.
            double freqMedian = enableAutoStrain ? OwchAutoStrainHelper.GetFrequencyLogMedian((double)designForm.W1, (double)designForm.W2) : 0;

            var waveLetWindowMinIndex = 0;
            var waveLetWindowMaxIndex = 0;
            var waveletWindowCenterIndex = 0;
            double[] y = new double[0];
            double waveletWindowNormalizationFactor = 0;

            // The Gabor window depends only on design settings, so it is built once before the
            // loop and reused for every chirp.
            if (windowType == OWChFFTWindowType.Gabor && enableAutoStrain)
            {
                using (var f = new AnalyseForm())
                {
                    var stepSize = form.DoubleRate ? (0.001024 / 2) : BASEPERIOD;
                    // Number of steps covering the maximum-frequency time, rounded up. For example
                    // a MaxFrequencyTime of 1.0 gives ceil(976.5625) = 977 at the base period and
                    // ceil(1953.125) = 1954 at double rate.
                    var tfMaxPoints = (int)Math.Ceiling(designForm.MaxFrequencyTime / stepSize);

                    IWaveletAnalysisWindowGenerator windowGenerator = new OwchGarboWindowGenerator(designForm.F1, designForm.f2, designForm.MaxFrequencyTime,
                        stepSize, tfMaxPoints, f.GaborWindowWidthFactor, f.GaborWindowRangeFactor, f.GarborWindowMaxPointCount);

                    (waveLetWindowMinIndex, waveLetWindowMaxIndex, waveletWindowCenterIndex, y, waveletWindowNormalizationFactor) = windowGenerator.GetWindowParameters(freqMedian, tfMaxPoints / 2);
                }
            }
            do
            {
                instrument.SuspendBackground(true);
                // Seconds since this isotherm began; PerformAnalysis adds it to timeOffset to
                // time-stamp this chirp's data.
                var localTimeOffset = (float)(DateTime.UtcNow - startTime).TotalSeconds;
                var fileNameWithoutExtension = fileNameWithoutExtensionOrLoopSuffix + (loop ? string.Format("-{0}", loopCount) : string.Empty);

                if (PythonInterface.Play(
                    IPAddress.Parse(form.Ip),
                    form.ControlPosition,
                    form.TqAmp,
                    posAmp,
                    form.StartPad,
                    form.EndPad,
                    form.Cycles,
                    form.Motor,
                    fileNameWithoutExtension, form.DoubleRate, out var output))
                {
                    // When waiting, the chirp is analysed synchronously before the next one plays;
                    // otherwise analysis is started in the background and the loop goes straight
                    // on.
                    if (waitForAnalysis)
                    {
                        if (enableAutoStrain)
                        {
                            // Reads the last entry already in the results file, since this chirp's
                            // analysis only runs afterwards, and passes the median frequency
                            // divided by 2π.
                            var autoStrainTorque = OwchAutoStrainHelper.GetReferenceTorque(resultsFile[resultsFile.Count - 1].Matrix, freqMedian / 2 / Math.PI);
                            posAmp = (float)OwchAutoStrainHelper.GetAdjustedDisplacement(form.AutoStrainAdjust,
                                form.MinTorque, form.MaxTorque, form.MaxDisplacement, form.MinDisplacement, autoStrainTorque, posAmp);
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Low, 10000, $"Auto strain adjusted to {posAmp}");
                        }

                        PerformAnalysis(fileNameWithoutExtension, resultsFile, timeOffset, localTimeOffset);
                    }
                    else
                    {
                        // Without waiting for analysis, the reference torque is taken directly
                        // from the raw .dat torques with a single-frequency DFT: the
                        // Gabor-windowed one when the prebuilt window applies, otherwise the
                        // unwindowed one.
                        if (enableAutoStrain)
                        {
                            (var rawTimePoints, var rawTorquePoints) = OWChUIHelper.LoadRawTorques(fileNameWithoutExtension + ".dat");
                            var autoStrainTorque = windowType == OWChFFTWindowType.Gabor ?
                                WaveletAnalysis.DFTWindowedW(rawTimePoints, rawTorquePoints, y, waveLetWindowMinIndex, waveLetWindowMaxIndex,
                                waveletWindowCenterIndex, freqMedian, waveletWindowNormalizationFactor).Magnitude :
                                WaveletAnalysis.DFTW(rawTimePoints, rawTorquePoints, freqMedian).Magnitude;
                            posAmp = (float)OwchAutoStrainHelper.GetAdjustedDisplacement(form.AutoStrainAdjust,
                                form.MinTorque, form.MaxTorque, form.MaxDisplacement, form.MinDisplacement, autoStrainTorque, posAmp);
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Low, 10000, $"Reference torque {autoStrainTorque}, Auto strain adjusted to {posAmp}");
                        }

                        // The analysis task is not awaited, so several analyses may run at once
                        // and add to the same results file while later chirps play.
                        Task.Run(() => PerformAnalysis(fileNameWithoutExtension, resultsFile, timeOffset, localTimeOffset)).ConfigureAwait(false);
                    }
                }
                else
                {
                    MainAppNotify.NotifyDialog(NotificationLevel.EmergencyAlert, 10000, "Play.py returned a failure code, please check the command line response to these arguments:\n\r " + output);
                    // An error ends the loop after this pass, and the between-chirp actions below
                    // are skipped.
                    err = true;
                }
                loopCount++;
                instrument.ResumeBackground();
                // Between-chirp work is needed only if a gap or axial force, a torque or velocity
                // hold, or an equilibration wait is configured.
                var doWork = form.BetweenChirpGapOrAxialForce != OWChBetweenChirpGapOrAxialForce.None || form.BetweenChirpTorqueOrVelocity != OWChBetweenChirpTorqueOrVelocity.None || form.Equilibrate;

                // The same test as the loop condition, so gap, motor and equilibration steps run
                // only when another chirp will actually follow.
                if (!err && loop && (DateTime.UtcNow - startTime).TotalMinutes < form.IsothermalDuration && doWork)
                {
                    Action action = () =>
                    {
                        if (form.BetweenChirpGapOrAxialForce == OWChBetweenChirpGapOrAxialForce.Gap)
                        {
                            var sendGapParameters = new SendGapParameters(form.Gap);
                            sendGapParameters.WaitForGap = form.WaitForGapOrAxialForce;
                            ((IArInstrumentControllers)instrument).GapControl.SendGapAndWait(ref sendGapParameters);
                        }
                        else if (form.BetweenChirpGapOrAxialForce == OWChBetweenChirpGapOrAxialForce.AxialForce)
                        {
                            // Axial force is always requested in compression here.
                            TensionOrCompression tensionOrCompression = TensionOrCompression.Compression;
                            ((IArInstrumentControllers)instrument).GapControlBackground.SetNormalForceAndWait(tensionOrCompression, form.AxialForce, 0.001,
                                0.001, 0.2, "Waiting for axial force");
                        }

                        if (form.BetweenChirpTorqueOrVelocity == OWChBetweenChirpTorqueOrVelocity.Torque)
                        {
                            ((IArInstrumentControllers)instrument).MotorControlBackground.SetTorque(0, CommsRequestFlags.None);
                            // Waiting for zero velocity after zeroing torque uses the same flag as
                            // the gap and axial-force wait.
                            if (form.WaitForGapOrAxialForce)
                                ((IArInstrumentControllers)instrument).MotorControlBackground.WaitForZeroVelocity();
                        }
                        else if (form.BetweenChirpTorqueOrVelocity == OWChBetweenChirpTorqueOrVelocity.Velocity)
                        {
                            ((IArInstrumentControllers)instrument).MotorControlBackground.SetVelocity(0, CommsRequestFlags.None);
                        }

                        // EquilibrateTime is multiplied by 1000 and truncated to an int for
                        // Thread.Sleep.
                        if (form.Equilibrate)
                            Thread.Sleep((int)(form.EquilibrateTime * 1000));
                    };

                    // The between-chirp actions are run through a progress view rather than inline
                    // on this thread.
                    new PerformTaskProgressView(action, true, false, TaskCreationOptions.None, null, 1000);
                }
            } while (!err && loop && (DateTime.UtcNow - startTime).TotalMinutes < form.IsothermalDuration);
        }

        /// <summary>
        /// Creates an empty results file and wraps it in a new results document registered with the
        /// application. The document is named base name plus ".tri" and saved at once, so later
        /// GetFileName calls see the file and pick another name.
        /// </summary>
        private static IResultsFile CreateResultsFileAndDocument(IInstrumentAr instrument, string fileNameWithoutExtensionOrLoopSuffix)
        {
            IResultsFile resultsFile = new ResultsFileAr();

            // create new results document and assign the results file to it
            var resultsDoc = (MainApp.App as IDocViewApp).Create(resultsFile, instrument) as IResultsDoc;
            resultsDoc.RunningState = RunningState.Idle;
            resultsDoc.FileName = fileNameWithoutExtensionOrLoopSuffix + ".tri";
            resultsDoc.CreateDefaultViews();
            (MainApp.App as IDocViewApp).Add(resultsDoc);
            resultsDoc.Save(null);
            return resultsFile;
        }

        /// <summary>
        /// Returns the first candidate name with no existing .tri file. The first try has no
        /// suffix, then "1", "2" and so on are appended directly: if "run.tri" and "run1.tri"
        /// exist, the result is "run2".
        /// </summary>
        private static string GetFileName(string fileNameWithoutBaseSuffixOrExtension)
        {
            string result = null;
            var i = 0;
            do
            {
                result = fileNameWithoutBaseSuffixOrExtension + (i > 0 ? i.ToString() : string.Empty);
                i++;
            } while (File.Exists(result + ".tri"));
            return result;
        }

        /// <summary>
        /// Runs one isotherm at each temperature from start to end inclusive. For example start 20,
        /// end 40 and step 10 gives isotherms at 20, 30 and 40.
        /// </summary>
        private static void PlayTemperatureStep(
            IInstrumentAr instrument,
            PlayForm form,
            DesignForm designForm,
            IResultsFile resultsFile,
            string fileNameWithoutExtensionOrLoopSuffix, bool enableAutoStrain, bool waitForAnalysis,
            OWChFFTWindowType windowType)
        {
            var startTemp = form.StartTemperature;
            var endTemp = form.endTemperature;
            var stepTemp = form.TemperatureStep;
            var temp = startTemp;
            var waitforTem = form.WaitForTemperature;
            var soakTime = form.SoakTime;

            var loop = PlayForm.Loop;
            // Elapsed time since the step program began is passed to each isotherm as its time
            // offset, so every step's data shares one timeline in the results file.
            var startTime = DateTime.Now;
            while (temp <= endTemp)
            {
                ((IArInstrumentControllers)instrument).TemperatureControl.SetTemperatureAndWait(temp, waitforTem, (int)Math.Round(soakTime * 60.0), false, false, true);
                // Each step restarts loop numbering at 1 under the same base name.
                playIsotherm(instrument, form, designForm, loop, 1, fileNameWithoutExtensionOrLoopSuffix, resultsFile, (float)(DateTime.Now - startTime).TotalSeconds, enableAutoStrain, waitForAnalysis, windowType);
                temp += stepTemp;
            }
        }
        /// <summary>
        /// Brings the sample to the start temperature, starts a ramp on the instrument with a
        /// RAMPTEMP command, then plays one isotherm sequence while the ramp runs.
        /// </summary>
        private static void PlayTemperatureRamp(
            IInstrumentAr instrument,
            PlayForm form,
            DesignForm designForm,
            IResultsFile resultsFile, string fileNameWithoutExtensionOrLoopSuffix,
            bool enableAutoStrain, bool waitForAnalysis,
            OWChFFTWindowType windowType)
        {
            var startTemp = form.StartTemperature;
            var endTemp = form.endTemperature;
            var rampT = form.RampTime;
            var temp = startTemp;
            var waitforTem = form.WaitForTemperature;
            var soakTime = form.SoakTime;

            var loop = PlayForm.Loop;

            ((IArInstrumentControllers)instrument).TemperatureControl.SetTemperatureAndWait(temp, waitforTem, soakTime, false, false, true);
            ((IArInstrumentBase)instrument).SendCommsRequest($"RAMPTEMP {startTemp} {endTemp} {rampT}", CommsRequestFlags.None);
            // The time offset is zero, so data are timed from the start of this chirp sequence,
            // after the ramp command has been sent.
            playIsotherm(instrument, form, designForm, loop, 1, fileNameWithoutExtensionOrLoopSuffix, resultsFile, 0, enableAutoStrain, waitForAnalysis, windowType);
        }
    }
}
