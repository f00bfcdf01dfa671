using System.Reflection;
using System.IO;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentNano
{
    /// <summary>
    /// Finds and loads the Nano scalars and variables.
    /// </summary>
    public sealed class NanoVariablesLoader
    {
        #region Constructors

        /// <summary>
        /// Hide constructor.
        /// </summary>
        private NanoVariablesLoader()
        {
            // Building the single instance registers the scalars and variables once per process;
            // it runs on first use of Instance.
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // Gets the NanoScalars.xml for user to see...
            Stream stream = executingAssembly.GetManifestResourceStream("CalroVex.Thermal.Nano.InstrumentNano.NanoScalars.xml");
            // Loads NanoScalars
            ScalarManager2.Instance.LoadFromResources(stream);
            // Loads NanoVariables... really for the Export Variables dialog.
            VariablesManager.Instance.LoadVariables("NanoVariables.xml", "InstrumentNano", executingAssembly, "CalroVex.Thermal.Nano.InstrumentNano");
        }
        #endregion

        #region Publics  
        /// <summary>
        /// Only Instance of a singleton.
        /// </summary>
        public static NanoVariablesLoader Instance
        {
            get
            {
                // The static readonly field is set once by the type initializer, so the
                // constructor runs only once.
                return LocalInstance;
            }
        }

        /// <summary>
        /// Calling this only touches Instance, which forces the type initializer and so the loading
        /// in the constructor.
        /// </summary>
        public void EnsureLoaded()
        {

            //do nothing - just ensure that the structures are loaded 
        }

        #endregion

        #region Private
        /// <summary>
        /// Only Instance of a singleton for this class.
        /// </summary>
        static readonly NanoVariablesLoader LocalInstance = new NanoVariablesLoader();
        #endregion
    }
}
