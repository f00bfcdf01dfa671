/*
 * Lists the available history documents and opens one on request, reusing an instance already
 * created for the requested type. Callers read Count and the indexer to enumerate the settings,
 * then pass a type number to ShowDocument. ShowDocument looks the type up in the cache, creates
 * and stores the document if it is absent, and makes it the active document when the application
 * supports document views.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral.ExperimentHistory
{
    public class HistoryDocumentManager: IHistoryDocuments
    {
        /// <summary>
        /// Documents are cached here for reuse; lookup runs before creation, so each type is stored
        /// at most once.
        /// </summary>
        private readonly List<ThermalHistoryBaseDoc> documents = new List<ThermalHistoryBaseDoc>();
        private readonly List<HistoryDocumentSettings> settings = new List<HistoryDocumentSettings>();

        public HistoryDocumentManager()
        {
            // This is the only settings entry, so Count is 1 and index 0 is the only valid index.
            settings.Add(new HistoryDocumentSettings(0,
                ThermalHistoryDoc.DocumentTitle,
                ThermalHistoryDoc.DocumentDescription,
                ThermalHistoryDoc.DocumentImage));
        }

        private void ShowDocument(HistoryDocumentType type)
        {
            ThermalHistoryBaseDoc document = FindDocument(type);

            if (document == null)
            {
                document = CreateDocument(type);
                if (document != null)
                {
                    documents.Add(document);
                }
            }

            // A type that CreateDocument does not handle yields null, so nothing is stored or
            // shown.
            if (document != null)
            {
                if (MainApp.App is IDocViewApp viewApp)
                {
                    viewApp.ActiveDoc = document;
                }
            }
        }

        private ThermalHistoryBaseDoc CreateDocument(HistoryDocumentType type)
        {
            ThermalHistoryBaseDoc document = null;

            switch (type)
            {
                case HistoryDocumentType.ThermalHistory:
                    // The document receives null when the app has no instrument or the instrument
                    // is not an IThermalInstrument.
                    document = new ThermalHistoryDoc(Instrument as IThermalInstrument)
                    {
                        FileName = Resources.HistoryTableTitle
                    };
                    break;
            }

            return document;
        }

        private ThermalHistoryBaseDoc FindDocument(HistoryDocumentType type)
        {
            return documents.FirstOrDefault(document => document.Type == (int) type);
        }

        public int Count => settings.Count;

        public IHistoryDocumentSettings this[int index] => settings[index];

        /// <summary>
        /// Read from the application on each access, not cached.
        /// </summary>
        public IInstrument Instrument => (MainApp.App as IHasInstrument)?.Instrument;

        public void ShowDocument(int type)
        {
            // The int is cast without a range check, so an unknown value ends as a no-op.
            ShowDocument((HistoryDocumentType) type);
        }
    }
}
