using System;
using System.Reflection;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    #region class ArDefinitions
    /// <summary>
    /// Has the singleton instance, and takes care of the collateral tasks that need to get
    /// done to properly initialize it.
    /// </summary>
    public sealed class ArDefinitions
    {
        #region Private constructor
        /// <summary>
        /// Rheology definitions must be loaded first, since a host may not have loaded them.
        /// </summary>
        private ArDefinitions()
        {
            // We need to ensure that the RheologyDefinitions are also
            //  loaded, as they may not have been loaded by the actual run (M2K instead of Rheology.fcgi).
            RheologyDefinitions.Instance.EnsureLoaded();

            // The resources are embedded in this assembly, so lookups must use the executing
            // assembly, not the caller's.
            Assembly a = Assembly.GetExecutingAssembly();

            try
            {
                // Returns null if the resource name does not match; the failure then comes from
                // LoadFromResources and is wrapped below.
                Stream scalarStream = a.GetManifestResourceStream("CalroVex.Rheology.AR.InstrumentAR.ARScalars.xml");
                ScalarManager2.Instance.LoadFromResources( scalarStream );
            }
            catch (Exception e)
            {
                 throw new ApplicationException(ExceptionResources.ArDefinitions_ArDefinitions_ARScalars_xml_load_failed, e);
            }

            try
            {
				// Loaded after the scalars; order kept from the original sequence.
				VariablesManager.Instance.LoadVariables("ARVariables.xml", "InstrumentAR", Assembly.GetExecutingAssembly(), "CalroVex.Rheology.AR.InstrumentAR");
            }
            catch ( Exception e )
            {
                throw new ApplicationException(ExceptionResources.ArDefinitions_ArDefinitions_ARVariables_xml_load_failed, e);
            }
        }
        #endregion

        #region class ArDefinitions Members
        /// <summary>
        /// Get the singleton instance.
        /// </summary>
        public static ArDefinitions Instance
        {
            get
            {
                return SingleInstance;
            }
        }

        /// <summary>
        /// <p>Obligatory NOP, to let others who do not have a direct reference, to load this assembly..</p>
        /// </summary>
        public void EnsureLoaded()
        {
            // Nop, just for those who don't have a direct refernce to get this assembly loaded..
        }

        /// <summary>
        /// Built by the static field initializer, so the constructor runs at most once per
        /// AppDomain, on first touch of this type; an exception there surfaces as
        /// TypeInitializationException and the type stays unusable.
        /// </summary>
        static readonly ArDefinitions SingleInstance = new ArDefinitions();
        #endregion
    }
    #endregion
}
