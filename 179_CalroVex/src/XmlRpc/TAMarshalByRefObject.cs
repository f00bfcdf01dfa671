using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Configuration;


namespace CalroVex.XmlRpc
{
    /// <summary>
    /// A base class for the TAXmlRpcSlave class and the CallbackService class,
    /// Implemented interface functions by load the interface information, e.g.
    /// interface file name, From the general XmlRPC Client config file.
    /// The xml client config file:
    /// TA.XMLRPC.Client.XXXXX.config
    /// InterfaceName: the interface file name.
    /// </summary>
    public class TAMarshalByRefObject : System.MarshalByRefObject
    {
        /// <summary>
        /// Holds the interface class,
        /// loaded from the interface file(DLL).
        /// </summary>
        private static ReadOnlyCollection<Type> interfaceTypes;

        /// <summary>
        /// The Getter for the interface two class,
        /// loaded from the config file.
        /// </summary>
        public static ReadOnlyCollection<Type> InterfaceTypes
        {
            get
            {
                // The check and the assignment are not locked, so two threads on first use may
                // both load the assembly; the last result wins.
                if (interfaceTypes == null)
                {
                    // A missing InterfaceName setting passes null to Assembly.Load, which throws
                    // before anything is cached.
                    string name = ConfigurationManager.AppSettings["InterfaceName"];
                    // Assembly.Load throws instead of returning null when the assembly cannot be
                    // found, so that failure propagates to the caller.
                    Assembly assembly = Assembly.Load(name);

                    // GetTypes lists every type in the assembly, not just interfaces, and the list
                    // is cached for the rest of the process.
                    interfaceTypes = (assembly != null) ? new ReadOnlyCollection<Type>(assembly.GetTypes()) : new ReadOnlyCollection<Type>(new Type[0]);
                }

                return interfaceTypes;
            }
        }
    }
}
