using System.IO;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using Xunit;

namespace CalroVex.Tests.ProcedureSupport
{
    public class ProcedureFileTests
    {
        [Fact]
        public void SavedAresG2ProcedureLoadsBackWithItsStep()
        {
            RheologyDefinitions.Instance.EnsureLoaded();
            CalroVex.CommonComponents.InstrumentAres.TartInstrDefinitions.Instance.EnsureLoaded();
            var procedure = new Procedure { InstrumentType = InstrumentType.AresG2 };
            var step = new Procedure { InstrumentType = InstrumentType.AresG2, ProcedureType = ProcedureType.OscStep };
            step.RampType = (int)OscillationRampType.Frequency;
            procedure.AddStep(step);
            string file = Path.GetTempFileName();
            try
            {
                Assert.True(new ProcedureDocBase(null, procedure) { FileName = file }.Save(null));

                var loaded = new ProcedureDocBase { FileName = file, IsInstrumentRequired = false };
                loaded.Load(new FastSerializationLog());
                var back = (Procedure)loaded.Procedure;
                Assert.Equal(1, back.StepCount);
                Assert.Equal(ProcedureType.OscStep, back.GetStep(0).ProcedureType);
                Assert.Equal((int)OscillationRampType.Frequency, back.GetStep(0).RampType);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
