/*
 * Singleton whose private constructor registers two transformations with the AnalysisManager. The
 * first read of Instance triggers that registration; EnsureLoaded is empty and is called only to
 * force it.
 */
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    internal class RegisterG3Transformations
    {
        static readonly RegisterG3Transformations _instance = new RegisterG3Transformations();
        internal static RegisterG3Transformations Instance => _instance;

        private RegisterG3Transformations()
        {
            AnalysisManager.Instance.RegisterTransformation(new OWCh_OscDFTTransFreqCorrTransformation());
            AnalysisManager.Instance.RegisterTransformation(new SineStrain_OscDFTTransformation());
        }

        internal void EnsureLoaded()
        {
            // don't do anything. just make sure we're loaded.
        }
    }
}
