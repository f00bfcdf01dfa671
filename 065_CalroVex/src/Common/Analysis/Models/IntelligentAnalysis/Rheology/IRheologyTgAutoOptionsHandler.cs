/*
 * Contract pairing rheology Tg auto-analysis options with the analysable view they act on.
 */
namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.Rheology
{
    public interface IRheologyTgAutoOptionsHandler
    {
        RheologyTgAutoOptions Options { get; set; }
        CalroVex.CommonComponents.Analysis.IAnalyseableView View { get; set; }
    }
}
