using System;
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;

namespace CalroVex.CommonComponents.RheologyGeneral
{
	/// <summary>
	/// Supplies the views for this component. Only the geometry view is handled, and every other
	/// request yields null.
	/// </summary>
	public class RheologyAppViewFactory : IAppViewFactory
	{
		/// <summary>
		/// Create's a view based on the document type and settings
		/// </summary>
		/// <param name="document">The document</param>
		/// <param name="settings">The settings</param>
		/// <returns>A newly allocated view</returns>
		public virtual IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
		{
			// Stays null for any view type not listed below, so callers must check for null.
			IDocTab retTab = null;

			/* Use A Switch Statement If Creating Multiple Types
			 * Of Views.
			 */

			switch((AppViewType)settings.Type)
			{
				// Any other AppViewType falls through and leaves the result null.
				case AppViewType.Geometry:  retTab =  new GeometryTab(document, settings);    break;
			}

			return retTab;
		}

        /// <summary>
        /// Returns an allocated AppViewSetting object based on the given 'AppViewType'.
        /// </summary>
        /// <param name="type">The AppViewType</param>
        /// <returns>Allocated AppViewSettings object</returns>
        public virtual IAppViewSettings CreateViewSettings(AppViewType type)
		{
			IAppViewSettings retSettings = null;

			switch(type)
			{
				// A type without a case returns null settings rather than throwing.
				case AppViewType.Geometry:    retSettings = GeometryTab.CreateDefaultViewSettings();    break;
			}

			return retSettings;
		}

		/// <summary>
		/// Returns an allocated AppViewSettings object based on the given object type id.
		/// </summary>
		/// <param name="objectTypeId">The object type id</param>
		/// <returns>Allocated AppViewSettings object</returns>
		public virtual IAppViewSettings CreateViewSettings(Int16 objectTypeId)
		{
			IAppViewSettings retSettings = null;

			switch(objectTypeId)
			{           
				// Object type ids other than this one return null. The id must agree with the one
				// the geometry objects are registered under.
				case 9479:  retSettings = GeometryTab.CreateDefaultViewSettings(); break;
			}

			return retSettings;
		}
	}
}
