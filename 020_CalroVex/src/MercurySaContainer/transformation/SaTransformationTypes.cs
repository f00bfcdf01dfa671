using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace MercurySaContainer.transformation
{
    /// <summary>
    /// Procedure types of the zones the SA transformations write. SorptionTest is the sorption
    /// procedure type; the humidity self check has no procedure type of its own, so its value is
    /// of our own choosing, past the highest ProcedureType value.
    /// </summary>
    public static class ProcedureExtendedType
    {
        public const ProcedureType SorptionTest = ProcedureType.SorptionProcedure;
        public const ProcedureType HumiditySelfCheck = (ProcedureType)1426;
    }

    /// <summary>
    /// The same procedure types, under the name the Gas 4 sorption transformation uses.
    /// </summary>
    public static class ExtendedProcedureType
    {
        public const ProcedureType SorptionTest = ProcedureExtendedType.SorptionTest;
    }

    /// <summary>
    /// Ramp types of the zones the SA transformations write; values of our own choosing.
    /// </summary>
    public enum RampType
    {
        Step = 0,
        ConstantStep = 1,
        Isothermal = 2,
    }

    /// <summary>
    /// Axis positions in an XY AnalysisVariables list.
    /// </summary>
    public enum AxesType
    {
        X = 0,
        Y = 1,
    }
}
