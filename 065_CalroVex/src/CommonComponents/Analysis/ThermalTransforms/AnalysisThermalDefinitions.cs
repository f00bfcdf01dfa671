using System;
using System.IO;
using System.Reflection;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Defines scalars and variables used in Thermal data analysis
    /// </summary>
    public class AnalysisThermalDefinitions
    {
        /// <summary>
        /// Get the singleton instance
        /// </summary>
        public static AnalysisThermalDefinitions Instance
        {
            // The first access runs the private constructor once, so both resource files load once
            // per application domain. Callers use EnsureLoaded on this instance just to force
            // that.
            get { return instance; }
        }

        /// <summary>
        /// Singleton - prevent external instantiation
        /// </summary>
        private AnalysisThermalDefinitions()
        {
            // Load our scalars and variables from external resources
            Assembly executingAssembly = Assembly.GetExecutingAssembly();

            // Scalars
            Stream stream = executingAssembly.GetManifestResourceStream("CalroVex.Common.Analysis.ThermalTransforms.AnalysisThermalScalars.xml");
            // Scalars load before variables, so a scalar failure throws before the variables are
            // attempted.
            try
            {
                ScalarManager2.Instance.LoadFromResources(stream);
            }
            catch (Exception e)
            {
                // The load error is kept as the inner exception. Because this runs during type
                // initialization, callers see it wrapped again in a TypeInitializationException.
                ApplicationException applicationException = new ApplicationException(Resources.AnalysisThermalDefinitions_AnalysisThermalDefinitions_AnalysisThermalScalars_xml_load_failed, e);
                throw applicationException;
            }

            // Variables
            try
            {
                VariablesManager.Instance.LoadVariables("AnalysisThermalVariables.xml", "Analysis", 
                    executingAssembly, "CalroVex.Common.Analysis.ThermalTransforms");
            }
            catch (Exception e)
            {
                ApplicationException applicationException = new ApplicationException(Resources.AnalysisThermalDefinitions_AnalysisThermalDefinitions_AnalysisThermalVariables_xml_load_failed, e);
                throw applicationException;
            }
        }

        /// <summary>
        /// Has no effect, but causes resources to be loaded
        /// </summary>
        public void EnsureLoaded()
        {
        }

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static readonly AnalysisThermalDefinitions instance = new AnalysisThermalDefinitions();
    }
}
