#region Using directives

using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Reflection;
using System.Runtime.Remoting;

#endregion

namespace CalroVex.XmlRpc
{
	/// <summary>
	/// TAMarshalByRefObject provides methods for Discovery ID suffixed Server type
	/// objects expecting to enable client lifetime services over MarshalByRefObject base.
	/// </summary>
	public class TAMarshalByRefObject : MarshalByRefObject
	{
		#region static private fields
		private static ReadOnlyCollection<Type> interfaceTypes;
		#endregion

		#region Public properties
		/// <summary>
		/// Gets an array of types defined within this type assembly.
		/// </summary>
		///
		/// <value>
		/// An ReadOnlyCollection of Type values.
		/// </value>
		public static ReadOnlyCollection<Type> InterfaceTypes
		{
			get {
				if (interfaceTypes == null)
                {
                    var interfaceName = ConfigurationManager.AppSettings["InterfaceName"];
                    Assembly assembly = Assembly.Load(interfaceName);
                    interfaceTypes = assembly != null ? new ReadOnlyCollection<Type>(assembly.GetTypes()) : new ReadOnlyCollection<Type>(new Type[0]);
				}
				return interfaceTypes;
				}
		}//End - InterfaceTypes
		#endregion
	}//End - class TAMarshalByRefObject
}
