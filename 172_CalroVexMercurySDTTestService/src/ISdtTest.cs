using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercurySDTTestService
{
    /// <summary>
    /// An SDT test.
    /// </summary>
    public interface ISdtTest : ITest
    {
        IMercuryProcedure CreateInstrumentProcedureFromUiProcedure(IMercuryInstrument instrument, IProcedure fromUiProcedure, bool allowInstrumentValuesToOverrideProvidedValues);
        void LoadInstrumentProcedureSetupSectionIntoTest(IMercuryProcedure fromProcedureRequest, IProcedure toUiProcedure, IMercuryInstrument instrument);
        float LowerLimit { get; }
        IValidatableProperty ReferenceMassCal { get; }
        IThermalPan ReferencePan { get; }
        int ReferencePanNumber { get; set; }
        IValidatableProperty SampleMassCal { get; }
        bool SkipWeightStabilization { get; set; }
        string SampleBName { get; set; }
        float UpperLimit { get; }
    }
}
