using CalroVex.Mercury.General;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI
{
    /// <summary>
    /// The experiment view tab of a multi-sample DSC results document: the DSC experiment view,
    /// printed with the multi-sample print helper.
    /// </summary>
    public class MercuryDSCMultiSResultsExperimentViewDocTab : ResultsFile.MercuryDSCResultsExperimentViewDocTab
    {
        public MercuryDSCMultiSResultsExperimentViewDocTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings)
        {
        }

        protected override MercuryPrintHelper CreatePrintHelper(IAppDoc doc)
        {
            return new InstrumentTriosMercuryDSC.MercuryMultiDscPrintHelper(doc);
        }
    }
}
