/*
 * Connects the template menu to the save and load helpers. TweakMenuItem sets each item's enabled
 * state from the static save and load checks. HandleCmd creates a fresh helper per command and
 * hands it the shared MRU list. Plain commands act on the results manager's selected documents,
 * while the "Active" variants act on the active document. Commands matching no named case are
 * looked up as MRU entries, first under the selection prefix and then under the active-document
 * prefix. Both methods return false for items they do not recognise.
 */
namespace Trios
{
    internal class ResultsDocTemplateUiHelper
    {
        /// <summary>
        /// Handed to every save and load helper this instance creates, so templates saved through
        /// it appear in the same recent list that the MRU menu items read.
        /// </summary>
        private readonly CalroVex.Utils.MRUListNameOnly _templatesMruList = new CalroVex.Utils.MRUListNameOnly("DocumentTemplates", "MRU", 4);
        public bool TweakMenuItem(CalroVex.Utils.MenuItemWrapper menuItem, Trios.DocumentManagers.ResultsManager resultsManager)
        {
            bool tweaked;
            switch (menuItem.MenuCmd)
            {
                case "SaveDocumentTemplate":
                    menuItem.Enabled = ResultsDocTemplateSaveHelper.CanSaveDocumentTemplate(resultsManager);
                    tweaked = true;
                    break;
                case "LoadDocumentTemplate":
                    menuItem.Enabled = ResultsDocTemplateLoadHelper.CanLoadDocumentTemplate(resultsManager.GetSelectedDocuments());
                    tweaked = true;
                    break;
                case "SaveDocumentTemplateActive":
                    menuItem.Enabled = ResultsDocTemplateSaveHelper.CanSaveDocumentTemplateActive();
                    tweaked = true;
                    break;
                case "LoadDocumentTemplateActive":
                    menuItem.Enabled = ResultsDocTemplateLoadHelper.CanLoadDocumentTemplateActive();
                    tweaked = true;
                    break;
                case "FileDocumentTemplatesRoot":
                    // The templates submenu root is enabled by the same selection-based load rule
                    // as LoadDocumentTemplate.
                    menuItem.Enabled = ResultsDocTemplateLoadHelper.CanLoadDocumentTemplate(resultsManager.GetSelectedDocuments());
                    tweaked = true;
                    break;
                default:
                    // Recent-file items under the "DocumentTemplateMRU" prefix load into the
                    // selection and are enabled like LoadDocumentTemplate. When that prefix does
                    // not match, the "DocumentTemplateActiveMRU" prefix is tried and enabled by
                    // the active-document rule. If neither matches, tweaked stays false.
                    tweaked = _templatesMruList.TweakMenuItem(menuItem, "DocumentTemplateMRU");
                    if (tweaked)
                    {
                        menuItem.Enabled = ResultsDocTemplateLoadHelper.CanLoadDocumentTemplate(resultsManager.GetSelectedDocuments());
                    }
                    else
                    {
                        tweaked = _templatesMruList.TweakMenuItem(menuItem, "DocumentTemplateActiveMRU");
                        if (tweaked)
                        {
                            menuItem.Enabled = ResultsDocTemplateLoadHelper.CanLoadDocumentTemplateActive();
                        }
                    }

                    break;
            }

            return (tweaked);
        }

        public bool HandleCmd(CalroVex.Utils.MenuItemWrapper mi, Trios.DocumentManagers.ResultsManager resultsManager)
        {
            // Starts true; only a command that has no case and matches neither MRU prefix sets it
            // false. "FileDocumentTemplatesRoot" has no case here, so it goes through those MRU
            // lookups.
            bool handled = true;
            switch (mi.MenuCmd)
            {
                case "SaveDocumentTemplate":
                    {
                        // A new helper per command loses nothing between commands: remembered
                        // directories are static and the MRU list belongs to this object.
                        new ResultsDocTemplateSaveHelper(_templatesMruList).SaveDocumentTemplate(resultsManager);
                        break;
                    }
                case "LoadDocumentTemplate":
                    {
                        new ResultsDocTemplateLoadHelper(_templatesMruList).LoadDocumentTemplate(resultsManager.GetSelectedDocuments());
                        break;
                    }
                case "SaveDocumentTemplateActive":
                    {
                        new ResultsDocTemplateSaveHelper(_templatesMruList).SaveDocumentTemplateActive();
                        break;
                    }
                case "LoadDocumentTemplateActive":
                    {
                        new ResultsDocTemplateLoadHelper(_templatesMruList).LoadDocumentTemplateActive();
                        break;
                    }
                default:
                    {
                        CalroVex.Utils.MRUEntryFilename mruEntry = _templatesMruList.GetMRUEntryForMenuItem(mi, "DocumentTemplateMRU");
                        if (mruEntry != null)
                        {
                            // An entry under the selection prefix loads into the currently
                            // selected documents; an entry under the active prefix loads into the
                            // active document.
                            new ResultsDocTemplateLoadHelper(_templatesMruList).LoadDocumentTemplateMru(mruEntry, resultsManager.GetSelectedDocuments());
                        }
                        else
                        {
                            mruEntry = _templatesMruList.GetMRUEntryForMenuItem(mi, "DocumentTemplateActiveMRU");
                            if (mruEntry != null)
                            {
                                new ResultsDocTemplateLoadHelper(_templatesMruList).LoadDocumentTemplateActiveMru(mruEntry);
                            }
                            else
                            {
                                handled = false;
                            }
                        }
                        break;
                    }
            }

            return (handled);
        }
    }
}
