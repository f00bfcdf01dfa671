/*
 * Analysis event ids: a base of 200, followed by 201 and 202.
 */
namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    internal enum AnalysisEventId
    {
        AnalysisEventBase = 200,
        OWChToOscillation = 201,
        SineStrainTrans = 202,
    }
}
