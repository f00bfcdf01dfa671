/*
 * Implements IAppViewFactory for an instrument that supplies no views of its own. Every factory
 * method returns either an empty array or null, and the constructor only stores the owning
 * instrument.
 */
using System.Collections.Generic;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public class AppViewFactory : IAppViewFactory
    {
        public IAppDoc Result
        {
            get;
            set;
        }

        IInstrument Instrument
        {
            get;
            set;
        }

        public AppViewFactory(IInstrument owner)
        {
            Instrument = owner;
        }
        #region IAppViewFactory Members

        /// <summary>
        /// Builds an empty list and converts it to an array, so callers get a fresh zero-length
        /// array rather than null and can loop over it without a check.
        /// </summary>
        public IAppView[] CreateAppViews(IAppDoc document)
        {
            List<IAppView> views = new List<IAppView>();
            return views.ToArray();
        }

        /// <summary>
        /// Makes no views: always null.
        /// </summary>
        public IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            return null;
        }

        /// <summary>
        /// Makes no view settings: always null.
        /// </summary>
        public IAppViewSettings CreateViewSettings(AppViewType type)
        {
            return null;
        }

        public IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            return null;
        }

        #endregion
    }
}
