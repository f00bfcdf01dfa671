/*
 * Supplies view settings for experiment details and creates no document tab views. Both
 * CreateViewSettings overloads return a new ExperimentDetailsViewSettings for one recognised
 * input, either the ExperimentDetails view type or ApplicationDocTypeId, and return null
 * otherwise. CreateView always returns null, and Instrument is only stored.
 */
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ApplicationSupport.ExperimentDetails;

namespace CalroVex.Asphalt
{
    public class AsphaltAppViewFactory : IAppViewFactory
    {
        private const short ApplicationDocTypeId = 9216;

        public IInstrument Instrument { get; set; }

        public IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            return null;
        }

        public IAppViewSettings CreateViewSettings(AppViewType type)
        {
            IAppViewSettings settings = null;

            if (type == AppViewType.ExperimentDetails)
            {
                settings = new ExperimentDetailsViewSettings();
            }

            return settings;
        }

        public IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            IAppViewSettings settings = null;

            if (objectTypeId == ApplicationDocTypeId)
            {
                settings = new ExperimentDetailsViewSettings();
            }

            return settings;
        }
    }
}
