/*
 * Tests turning ARES-G2 procedure files into their G3 form in four ways. One test runs the console
 * program by reflection and reads its Log.txt. One converts a procedure in memory. One checks that
 * a missing source is reported. One converts a folder and compares the result with a master file.
 * SaveAresG2FrequencySweep builds a one-step oscillation frequency sweep and saves it as osc.tprc,
 * and the converted copy is named osc_G3.tprc. Each test that writes files uses a random temp
 * folder and deletes it in finally.
 */
using System.IO;
using System.Reflection;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Utils.AresG2ProcToG3;
using Xunit;

namespace CalroVex.Tests.Converter
{
    public class ConverterTests
    {
        /// <summary>
        /// Both definition sets are loaded before any Procedure is built. The name is written into
        /// the procedure, and the folder test later compares it with the master's name.
        /// </summary>
        static string SaveAresG2FrequencySweep(string dir, string name = "")
        {
            RheologyDefinitions.Instance.EnsureLoaded();
            CalroVex.CommonComponents.InstrumentAres.TartInstrDefinitions.Instance.EnsureLoaded();
            var procedure = new Procedure { InstrumentType = InstrumentType.AresG2, Name = name };
            var step = new Procedure { InstrumentType = InstrumentType.AresG2, ProcedureType = ProcedureType.Oscillation };
            step.RampType = (int)OscillationRampType.Frequency;
            procedure.AddStep(step);
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "osc.tprc");
            // Save(null) returns true once the procedure is written to file.
            Assert.True(new ProcedureDocBase(null, procedure) { FileName = file }.Save(null));
            return file;
        }

        // Runs the console converter as CalroVex.Start does and gives back its Log.txt.
        internal static string RunConsoleConverter(params string[] args)
        {
            // Main is static and non-public, so it is found with these binding flags. The string
            // array goes in as the single element of the argument array.
            typeof(BaseAresG2ProcToG3Converter).Assembly.GetType("AresG2ProcToG3.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
            // The program writes Log.txt in the working folder. It is deleted after reading, so no
            // run leaves it behind.
            string log = File.ReadAllText("Log.txt");
            File.Delete("Log.txt");
            return log;
        }

        /// <summary>
        /// Only a path is made here; the folder is created by whoever writes into it.
        /// </summary>
        static string TempDir() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        [Fact]
        public void ConsoleConverterConvertsAFileAndVerifiesItWithoutAMasterFile()
        {
            string dir = TempDir();
            try
            {
                // Arguments: the source file, then the destination folder.
                string log = RunConsoleConverter(SaveAresG2FrequencySweep(dir), dir);

                Assert.True(File.Exists(Path.Combine(dir, "osc_G3.tprc")));
                Assert.Contains("values are equal", log);
                // With no master present, the log says so, while the value check above still
                // passes.
                Assert.Contains("Master file for osc_G3.tprc cannot be found", log);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AFractionalStrainAmplitudeKeepsItsFractionOnTheAxialSide()
        {
            RheologyDefinitions.Instance.EnsureLoaded();
            TartInstrDefinitions.Instance.EnsureLoaded();
            var procedure = new Procedure { InstrumentType = InstrumentType.AresG2 };
            var step = new Procedure { InstrumentType = InstrumentType.AresG2, ProcedureType = ProcedureType.Oscillation };
            step.RampType = (int)OscillationRampType.Frequency;
            procedure.AddStep(step);
            ((SuperValue)procedure.GetStep(0).ScalarPool.MainBucket[RheologyScalarIds.ProcedureOscillatoryStrainPercent]).SetNumericValue(0.5);

            Assert.True(new ProcedureConverter().Convert(new ProcedureDocBase(null, procedure)));
            // After Convert, the same 0.5 must be under the axial strain id, not rounded to a
            // whole number.
            Assert.Equal(0.5, ((SuperValue)procedure.GetStep(0).ScalarPool.MainBucket[TartScalarIds.ProcedureOscillatoryAxialStrainPercent]).GetNumericValue());
        }

        [Fact]
        public void ConsoleConverterSaysAMissingSourceIsNotFound()
        {
            // The random folder is never created, so the source cannot exist.
            string missing = Path.Combine(TempDir(), "osc.tprc");
            Assert.Contains(missing + " not found. Skipping.", RunConsoleConverter(missing, Path.GetTempPath()));
        }

        [Fact]
        public void FolderConversionIsComparedWithItsMasterFile()
        {
            string dir = TempDir();
            try
            {
                // To build the master, a procedure named "master" is converted into masters and
                // renamed with the MASTER_ prefix.
                string masters = Directory.CreateDirectory(Path.Combine(dir, "masters")).FullName;
                new FileBasedAresG2ProcToG3Converter().Convert(SaveAresG2FrequencySweep(Path.Combine(dir, "master"), "master"), masters, false);
                File.Move(Path.Combine(masters, "osc_G3.tprc"), Path.Combine(masters, "MASTER_osc_G3.tprc"));
                // The source procedure keeps an empty name, so it differs from the master.
                string source = Path.GetDirectoryName(SaveAresG2FrequencySweep(Path.Combine(dir, "g2")));
                string dest = Directory.CreateDirectory(Path.Combine(dir, "g3")).FullName;
                string logFile = Path.Combine(dir, "log.txt");

                // Logging goes to a file for this run, and Close is called before the file is
                // read.
                ConverterLog.FileLogPath = logFile;
                new FolderBasedAresG2ProcToG3Converter { MasterG3Path = masters }.Convert(source, dest, true);
                ConverterLog.Close();

                string log = File.ReadAllText(logFile);
                Assert.True(File.Exists(Path.Combine(dest, "osc_G3.tprc")));
                // The names differ, so the comparison reports the master's value "master" against
                // the converted one.
                Assert.Contains("values are not equal - Known value: master Converted value: ", log);
                // The master was found, so the not-found message is absent.
                Assert.DoesNotContain("cannot be found", log);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
