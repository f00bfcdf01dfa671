/*
 * Round-trips a one-step ARES G2 procedure through a file. One helper saves a procedure holding a
 * single oscillation step with a frequency ramp, and a second reads any file back through a fresh
 * ProcedureDocBase. One test reloads the saved step, and the other reloads the file the G2-to-G3
 * converter writes. Each test works in its own temporary file or folder and deletes it in a
 * finally block, even when an assertion fails.
 */
using System.IO;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Utils.AresG2ProcToG3;
using Xunit;

namespace CalroVex.Tests.ProcedureSupport
{
    public class ProcedureFileTests
    {
        static void SaveAresG2FrequencySweep(string file)
        {
            RheologyDefinitions.Instance.EnsureLoaded();
            CalroVex.CommonComponents.InstrumentAres.TartInstrDefinitions.Instance.EnsureLoaded();
            // The outer Procedure is only the container, and the inner one is its single step.
            // Both carry the AresG2 type, and the step's ProcedureType and RampType are the values
            // checked after reload.
            var procedure = new Procedure { InstrumentType = InstrumentType.AresG2 };
            var step = new Procedure { InstrumentType = InstrumentType.AresG2, ProcedureType = ProcedureType.Oscillation };
            step.RampType = (int)OscillationRampType.Frequency;
            procedure.AddStep(step);
            // A false return from Save fails the test here, so a failed save is reported as a save
            // failure and not as a later load error.
            Assert.True(new ProcedureDocBase(null, procedure) { FileName = file }.Save(null));
        }

        static Procedure Load(string file)
        {
            // The load runs with IsInstrumentRequired set to false and a new FastSerializationLog.
            // The document's Procedure is then cast back to Procedure for the assertions.
            var loaded = new ProcedureDocBase { FileName = file, IsInstrumentRequired = false };
            loaded.Load(new FastSerializationLog());
            return (Procedure)loaded.Procedure;
        }

        [Fact]
        public void SavedAresG2ProcedureLoadsBackWithItsStep()
        {
            // GetTempFileName creates an empty file under a unique name, and the save then writes
            // over it.
            string file = Path.GetTempFileName();
            try
            {
                SaveAresG2FrequencySweep(file);
                var back = Load(file);
                Assert.Equal(1, back.StepCount);
                Assert.Equal(ProcedureType.Oscillation, back.GetStep(0).ProcedureType);
                Assert.Equal((int)OscillationRampType.Frequency, back.GetStep(0).RampType);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AresG2ProcedureFileConvertsToAG3FileBesideTheGivenFolder()
        {
            // A new random folder keeps this run's source and converted files apart from any other
            // run.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                string source = Path.Combine(dir, "osc.tprc");
                SaveAresG2FrequencySweep(source);

                // The converter is given the source file with the same folder as its output, and
                // false as the third argument. The result is expected under the source name with
                // _G3 before the extension, so osc.tprc becomes osc_G3.tprc.
                new FileBasedAresG2ProcToG3Converter().Convert(source, dir, false);

                var converted = Load(Path.Combine(dir, "osc_G3.tprc"));
                // Only two things are checked: the type must no longer be AresG2, and the single
                // step must survive. The exact target type is not checked.
                Assert.NotEqual(InstrumentType.AresG2, converted.InstrumentType);
                Assert.Equal(1, converted.StepCount);
            }
            finally
            {
                // The recursive delete removes the source and the converted file together with the
                // folder.
                Directory.Delete(dir, true);
            }
        }
    }
}
