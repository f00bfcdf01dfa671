/*
 * Loads the rheology scalar and variable definitions and registers the rheology data
 * transformations with the analysis manager, all from the private constructor of a singleton. The
 * static field is built during type initialization, so the first touch of Instance runs the whole
 * sequence, and so does a call to the empty EnsureLoaded through Instance. If either load fails,
 * the error is rethrown as an ApplicationException with the original as its inner exception, and
 * no transformation is registered.
 */
using System;
using System.IO;
using System.Reflection;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.RheologyWpfControls;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.RheologyGeneral.Analysis;
using CalroVex.CommonComponents.RheologyGeneral.FTRheology;
using CalroVex.Rheology.Common.RheologyGeneral.Analysis;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    public sealed class RheologyDefinitions
    {
        public static RheologyDefinitions Instance { get { return SingleInstance; } }

        /// <summary>
        /// Set by the type initializer, so the constructor runs once per application domain. If it
        /// throws, the error reaches the caller wrapped in a TypeInitializationException, and every
        /// later use of the type throws again.
        /// </summary>
        private static readonly RheologyDefinitions SingleInstance = new RheologyDefinitions();

        private RheologyDefinitions()
        {
            Assembly ass = Assembly.GetExecutingAssembly();

            try
            {
                // The manifest name must match the embedded resource's namespace-qualified name
                // exactly; if no resource has that name, the returned stream is null.
                using (Stream str = ass.GetManifestResourceStream("CalroVex.Rheology.Common.RheologyGeneral.RheologyScalars.xml"))
                {
                    ScalarManager2.Instance.LoadFromResources(str);
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException(CalroVex.CommonComponents.RheologyGeneral.Properties.Resources.RheologyDefinitions_RheologyDefinitions_RheologyScalars_xml_load_failed, ex);
            }

            // RequestCenter obj types initialized irrespective of the access to RequestCenter thru telnet.
            try
            {
                // Runs only after the scalar load has succeeded. If it fails, the scalars stay
                // loaded but no transformation is registered.
                VariablesManager.Instance.LoadVariables(@"RheologyVariables.xml", "RheologyGeneral", Assembly.GetExecutingAssembly(), "CalroVex.Rheology.Common.RheologyGeneral");
            }
            catch (Exception ex)
            {
                throw new ApplicationException(CalroVex.CommonComponents.RheologyGeneral.Properties.Resources.RheologyDefinitions_RheologyDefinitions_RheologyVariables_xml_load_failed, ex);
            }

            RheologyWpfControlHelper helper = new RheologyWpfControlHelper(); //used to load the helper method

            //register transformations
            AnalysisManager.Instance.RegisterTransformation(new ParallelPlateTransformation());
            // Together with the line above, eleven transformations are registered in the order
            // written. Each is a new instance, and because the constructor runs once, each is
            // registered once.
            AnalysisManager.Instance.RegisterTransformation(new CoxMerzTransformation());

            AnalysisManager.Instance.RegisterTransformation(new FTToOscillationTransformation());
            AnalysisManager.Instance.RegisterTransformation(new FTToPowerSpectrumTransformation());
             AnalysisManager.Instance.RegisterTransformation(new FTRecastHarmonicsTransformation());
            AnalysisManager.Instance.RegisterTransformation(new FTToTransientTransformation());

            AnalysisManager.Instance.RegisterTransformation(new ToTemperatureRampTransformation());
            AnalysisManager.Instance.RegisterTransformation(new ToFrequencyRampTransformation());
            AnalysisManager.Instance.RegisterTransformation(new TorqueInertiaTransformation());

            AnalysisManager.Instance.RegisterTransformation(new GeneralFFTTransformation());
            AnalysisManager.Instance.RegisterTransformation(new RearrangeFreqSweepsToTempRamps());
        }

        /// <summary>
        /// 6.1 : Ensures that the static initializer has run.
        ///       Used by various analysis objects before doing their work. 
        /// </summary>
        public void EnsureLoaded() { }
    }
}
