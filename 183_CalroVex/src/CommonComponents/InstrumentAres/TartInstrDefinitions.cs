/*
 * Loads the ARES definitions once per process through a singleton whose private constructor runs
 * when the static instance is created. It first makes sure the general rheology definitions are
 * loaded, then loads the scalars and variables from embedded resources and registers a
 * fluid-inertia transformation. Finally it registers each embedded resource whose name contains
 * "GraphLayout" as an analysis layout.
 */
using System.IO;
using System.Reflection;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAres.Analysis;

namespace CalroVex.CommonComponents.InstrumentAres
{
    public sealed class TartInstrDefinitions
    {
        public const string TartVariablesLocalizedFolderName = "InstrumentAresG2";

        private static readonly TartInstrDefinitions instance = new TartInstrDefinitions();

        private TartInstrDefinitions()
        {
            // Makes sure the general rheology definitions are loaded before the ARES scalars,
            // variables and layouts are added.
            RheologyDefinitions.Instance.EnsureLoaded();

            Assembly assembly = Assembly.GetExecutingAssembly();
            Stream stream;
            // The scalar definitions are read from an embedded XML resource, and the stream is
            // closed after loading.
            using (stream = assembly.GetManifestResourceStream("CalroVex.Rheology.ARES.Common.InstrumentAres.TartScalars.xml"))
            {
                ScalarManager2.Instance.LoadFromResources(stream);
            }
            VariablesManager.Instance.LoadVariables("TartVariables.xml", TartVariablesLocalizedFolderName, assembly, "CalroVex.Rheology.ARES.Common.InstrumentAres");
            AnalysisManager.Instance.RegisterTransformation(new FluidInertiaTransformation());

            string[] resourceStrings = assembly.GetManifestResourceNames();
            foreach (string resourceString in resourceStrings)
            {
                // Uses a substring match, so any resource with "GraphLayout" anywhere in its name
                // is registered.
                if (resourceString.Contains("GraphLayout"))
                {
                    using (stream = assembly.GetManifestResourceStream(resourceString))
                    {
                        AnalysisManager.Instance.RegisterLayout(stream, resourceString);
                    }
                }
            }
        }

        public static TartInstrDefinitions Instance
        {
            get
            {
                return instance;
            }
        }

        public void EnsureLoaded()
        {
            //Do nothing. This just makes the static object gets loaded.
        }
    }
}
