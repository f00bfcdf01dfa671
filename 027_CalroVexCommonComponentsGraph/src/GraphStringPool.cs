using System;
using System.ComponentModel;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// Singleton string resource pool for the graph control.
	/// Will be able to centralise localization and re-use of strings on top of
	/// the standard resource mechanism.
	/// </summary>
	public sealed class GraphStringPool
    {

        #region CONSTRUCTION
        /// <summary>Private construction as only need a singleton.
        /// </summary>
        private GraphStringPool()
        {
        }
        #endregion

		#region PUBLIC PROPERTIES

		/// <summary>The instance of the string pool.
		/// </summary>
		public static GraphStringPool Instance
        {
            get{ return LocalInstance; }
        }
		#endregion

		#region PUBLIC METHODS
		/// <summary>Get a particular string.
		/// </summary>
		/// <param name="stringName">Identifies which string to get.
		/// </param>
		/// <returns>
		/// The string.
		/// </returns>
		public string GetString([Localizable(false)] string stringName)
        {
			if(string.IsNullOrEmpty(stringName))
            {
				// A missing name is a programming error, so it throws instead of returning a
				// marker.
				throw new ArgumentNullException(nameof(stringName), string.Format(Resources.StringPoolFailure, "The string cannot be null or empty."));
            }

			// Return the string - we always expect a string to be returned, otherwise throw an exception
			string ret = Resources.ResourceManager.GetString(stringName, Resources.Culture);
			// A missing resource returns a visible marker instead of throwing, so the gap shows in
			// the UI and not as a crash.
			if(string.IsNullOrEmpty(ret))
            {
				Trace.WriteLine("String missing - " + stringName + " in graph string pool");
				ret = "nullStr(" + stringName + ")";       // return a marker, so that we don't cause an issue along the line
			}
			return ret;
        }
		/// <summary>Get a matching undo command string.
		/// </summary>
		/// <param name="propertyName">Property to get corresponding undo string for.
		/// </param>
		/// <returns>
		/// The matching undo string.
		/// </returns>
		public string GetUndoString([Localizable(false)] string propertyName)
		{
			CheckParameter.ForNullOrEmpty(propertyName, "property name");

			// Undo texts are resources named after the property plus "_Undo", for example
			// "HideInvalidPoints_Undo".
			return GetString(propertyName + "_Undo");
		}
		#endregion

		#region DATA

		#endregion

        /// <summary>The sole instance of the string pool.
        /// </summary>
        private static readonly GraphStringPool LocalInstance = new GraphStringPool();
    }
}
