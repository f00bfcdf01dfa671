using System;
using Utils = CalroVex.Utils;

namespace CalroVex.AppCommonContainerUI
{
    /// <summary>
    /// This class is used to create Tab controls for the core app.
    /// </summary>
    public class AppViewFactory : CalroVex.Utils.IAppViewFactory
    {
        /// <summary>
        /// The app instrument instance.
        /// </summary>
        private CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instrument;

        /// <summary>
        /// Get/Set the instrument object.
        /// </summary>
        public CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument Instrument
        {
            get { return instrument; }
            set { instrument = value; }
        }

        /// <summary>
        /// The default exposed constructor. 
        /// </summary>
        /// <param name="instrument">The instrument object passed in.</param>
        public AppViewFactory(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instrument)
        {
            Instrument = instrument;
        }

        /// <summary>
        /// Creates the desired views.
        /// </summary>
        /// <param name="document">The document object.</param>
        /// <param name="settings">The settings for the document object.</param>
        /// <returns>IDocTab object.</returns>
        public virtual CalroVex.Utils.IDocTab CreateView(Utils.IAppDoc document, Utils.IAppViewSettings settings)
        {
            // Only the History view type yields a tab; any other type returns null, so the caller
            // must handle a null tab.
            CalroVex.Utils.IDocTab newTab = null;
            // Reads settings.Type without a null check, so a null settings argument throws here.
            if (settings.Type == (int)Utils.AppViewType.MercuryHistory)
            {
                // The document must be an AppHistoryDoc whose instrument is an
                // AppCommonInstrument, or the tab constructor fails.
                newTab = new MercuryHistoryTab((CalroVex.Utils.IAppDoc)document, settings);
            }
            return newTab;
        }

        /// <summary>
        /// Creates the view settings.
        /// </summary>
        /// <param name="type">The View type.</param>
        /// <returns>The IAppViewSettings object.</returns>
        public virtual Utils.IAppViewSettings CreateViewSettings(Utils.AppViewType type)
        {
            // Mirrors CreateView: settings exist only for the History type, and every other type
            // gets null.
            Utils.IAppViewSettings viewSettings = null;
            if (type == Utils.AppViewType.MercuryHistory)
            {
                viewSettings = MercuryHistoryTab.CreateDefaultViewSettings();
            }
            return viewSettings;
        }

        /// <summary>
        /// Creates the view settings.
        /// </summary>
        /// <param name="objectTypeId">The object type id.</param>
        /// <returns>The IAppViewSettings object.</returns>
        public virtual Utils.IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            // No object type id maps to settings here, so this overload always returns null.
            return null;

        }


    }
}
