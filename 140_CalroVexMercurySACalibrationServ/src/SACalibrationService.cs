using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

namespace CalroVex.MercurySACalibrationService
{
    /// <summary>
    /// Calibration Service for the Sample Area (SA) instruments
    /// This class is mainly responsible for management of calibration tests through collections of ITest pointers and saving/loading of the last used calibration sequence
    /// </summary>
    internal partial class SACalibrationService : CalibrationService, ISaCalibrationService
    {
        private List<ITest> _humidityVerifyTests;

        #region Constructors

         /// <summary>
        /// Constructs an SA implementation of ICalibrationToolbox
        /// </summary>
        /// <param name="instrumentService">MercuryLib instance. <seealso cref="IMercuryInstrument"/></param>
        /// <param name="testService">test service reference.</param>
        // <seealso cref="ITestService"/>
        /// <param name="executionService">execution service reference. <seealso cref="IExecutionService"/></param>
        public SACalibrationService(IMercuryInstrument instrumentService, ITestService testService, IExecutionService executionService) : base(instrumentService, testService, executionService)
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Humidity verification tests
        /// </summary>
        public List<ITest> HumidityVerifyTests
        {
            get { return _humidityVerifyTests; }
            set
            {
                _humidityVerifyTests = value;
                RaisePropertyChanged("HumidityVerifyTests");
            }
        }

        #endregion Properties

        #region Public Methods     

        /// <summary>
        /// Gathers all currently used Calibration tests. 
        /// </summary>
        public override List<ITest> GatherTests()
        {
            // When there are no humidity tests this stays empty and an empty list is returned,
            // never null.
            var tests = new List<ITest>();

            if (HumidityVerifyTests != null && HumidityVerifyTests.Count > 0)
            {
                foreach (var test in HumidityVerifyTests)
                {
                    ReNameSampleName(test);
                }
                // Each test is renamed before cloning so the copies keep the sample name; the
                // originals stay in HumidityVerifyTests and only copies with GUIDs applied are
                // returned.
                tests.AddRange(TestService.DeepCloneTests(ApplyGUID(HumidityVerifyTests)));
            }

            // Apply base configurations
            foreach (ITest test in tests)
            {
                test.FileDirectory = FileDirectory;
                test.Tokens = ApplicationService.DefaultTokens;
                ReNameSampleName(test);
            }
            
            return tests;
        }

        /// <summary>
        /// Loads the Last used Calibration tests file from the Instrument. 
        /// </summary>
        public override void LoadLastUsedTests()
        {
            var lastUsedFile = new MercuryFile(MercuryKnownFileType.LastUsedCalSequence);
            if(!Instrument.Cortex.ReadFile(lastUsedFile))
            {
                return;
            }

            // Fewer than 4 bytes cannot hold even the version int, so the stored tests are left as
            // they are.
            if (lastUsedFile.Data.Count < 4) // in case of the file missing (brand new instrument) or empty 
            {
                return;
            }

            try
            {
                using (var ms = new MemoryStream(lastUsedFile.Data.ToArray()))
                using (var br = new BinaryReader(ms))
                {
                    // The version is read only to move past it; files are not checked against
                    // LastUsedVersion.
                    br.ReadInt32(); // vsersion = ignored for now 
                    // Count comes from the file; a count larger than the data makes
                    // ReadTestFromStream hit the end of the stream and throw, which lands in the
                    // catch below.
                    var count = br.ReadInt32();
                    
                    // Import the tests in the new stack
                    var tempTests = new List<ITest>();
                    try
                    {
                        for (int i = 0; i < count; i++)
                        {
                            tempTests.Add(ReadTestFromStream(br));
                        }
                    }
                    catch
                    {
                        foreach (var test in tempTests)
                        {
                            test.Dispose();
                        }
                        throw;
                    }

                    // Dump all old shapes/tests down the black hole
                    if (HumidityVerifyTests != null && HumidityVerifyTests.Count > 0)
                    {
                        foreach (var test in HumidityVerifyTests)
                        {
                            test.Dispose();
                        }
                    }

                    // set to ViewModel
                    HumidityVerifyTests = tempTests;
                    RaisePropertyChanged("HumidityVerifyTests");
                }
            }
            catch (Exception e)
            {
                // On failure the property is not replaced; ReInitialize asks listeners to start
                // over with new tests.
                NotificationService.LogDebugMessage("Could not load last used calibration file due to exception, defaulting to new experiments: " + e, false, null);
                RaisePropertyChanged("ReInitialize");
            }

            // Raised after both success and exception, but not when the read fails or the file is
            // too short.
            RaisePropertyChanged("LastUsedLoaded");
        }

        /// <summary>
        /// Writes the Last used Calibration tests to the connected instrument
        /// </summary>
        public override void SaveTestsToLastUsedFile()
        {
            try
            {
                List<byte> finalStream = new List<byte>();
                using (var ms = new MemoryStream())
                using (var bw = new BinaryWriter(ms, System.Text.Encoding.UTF8))
                {
                    // Layout must match LoadLastUsedTests: int version, int count, then each test
                    // in order.
                    bw.Write(LastUsedVersion);
                    
                    // A null list is written as a count of zero so the file still loads as empty.
                    bw.Write(HumidityVerifyTests?.Count ?? 0);
                    if (HumidityVerifyTests != null)
                    {
                        foreach (var test in HumidityVerifyTests)
                        {
                            AddTestToStream(bw, test);
                        }
                    }
                    finalStream.AddRange(ms.ToArray());
                }
                var command = new MercuryWriteFileCommand("LastUsedCalSequence.calseq"); // The name of the file is not relevant since it gets set to MercuryKnownFileType file ID by the cortex
                command.Data.AddRange(finalStream);    
                var result = Instrument.SendCommand(command);
                // A failed upload is reported to the user and the saved-confirmation message is
                // skipped.
                if (result.Result != InstrumentCommandResult.Success)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Failed uploading to instrument: " + result.Result, null);
                    return;
                }            
                MainAppNotify.NotifyNoDialog(NotificationLevel.UserEvent, 2020, Resources.LastCalSequenceSaved, null, false);
            }
            catch (Exception e)
            {
                // The whole exception, with any inner exception, is shown.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Failed to send last used cal to the instrument due to exception: " + e.ToString(), null);
            }
        }        

        #endregion Public Methods

        #region Private Methods

         /// <summary>
        /// No inputs need to be checked for this instrument. 
        /// </summary>
        protected override bool CheckForInputs(bool silent = false)
        {
            var res = true;

            return res;
        }

        /// <summary>
        /// No validation is needed for this instrument.
        /// </summary>
        protected override void ValidateAllTests()
        {
        }

        /// <summary>
        /// This service has no per-type selection flags, so choosing a type changes nothing.
        /// </summary>
        public override void SelectCalibrationType(CalibrationTypes calibrationType)
        {
        }

        /// <summary>
        /// Sets the sample name of a humidity verification test to the user name of its standard.
        /// </summary>
        private static void ReNameSampleName(ITest test)
        {
            if (test.TestType == MercuryProcedureType.HumidityVerificationSA)
            {
                // Assumes Standard is an InstrumentItemBase; any other type throws an invalid
                // cast, and a null Standard throws too.
                test.SampleName = ((InstrumentItemBase)test.Standard).UserName;
            }
        }

        #endregion Private Methods
    }
}
