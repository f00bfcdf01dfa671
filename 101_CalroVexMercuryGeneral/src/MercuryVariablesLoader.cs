using System.Reflection;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Mercury.General
{
    /// <summary>
    /// Class to trigger the variable static constructors for the Mercury Assembly.
    /// </summary>
    public sealed class MercuryVariablesLoader
    {
        /// <summary>
        /// The private constructor and static field make the variables load only once per
        /// application domain, on first use of the class.
        /// </summary>
        private MercuryVariablesLoader()
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // The variable definitions are loaded from the embedded Variables.xml of this assembly
            // under the Mercury name.
            VariablesManager.Instance.LoadVariables("Variables.xml", "Mercury", executingAssembly, "CalroVex.Thermal.Mercury.MercuryCommonContainer");
        }

        /// <summary>
        /// Gets the DSC variables loader.
        /// </summary>
        /// <value>The mercury instance.</value>
        public static MercuryVariablesLoader Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// This static initializer is what actually triggers the load.
        /// </summary>
        static private readonly MercuryVariablesLoader _instance = new MercuryVariablesLoader();

        /// <summary>
        /// Call to do nothing except ensure this class has been created.
        /// </summary>
        public void EnsureLoaded()
        {
        }
    }
}
