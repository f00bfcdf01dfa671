/*
 * Loads an analysis document from a file, adds the analysis models of the source document's
 * analysis views to that document's results, then optionally saves it. AddAnalysisToDoc returns
 * true only after every addition and any requested save finish. It returns false when loading
 * yields null, when the loaded results are not an analysis document, or when any exception is
 * caught; the last two cases first post an error notification.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using Trios.PyThunkHelpers;

namespace Trios.Analysis.BatchAnalysis
{
    public class BatchAnalysisDoc
    {
        static public bool AddAnalysisToDoc( IResultsDoc srcDoc, string analysisFileName, Guid matchViewId, bool saveFlag = true )
        {            
            // Loading happens before the try block, so an exception thrown while loading reaches
            // the caller instead of the notification below.
            IAnalysisDocWrapper analysisDoc = loadAnalysisDoc( analysisFileName );
            if( analysisDoc != null )
            {
                try
                {
                    IResultsFile results = ( analysisDoc.Doc as IResultsDoc ).Results;

                    if( !results.Doc.IsAnalysisDoc )
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)15008, String.Format(Trios.Properties.Resources.FailedToSaveToControlChart, results.FullFileName));
                        return false;
                    }

                    IResultsAnalysisDoc sourceDoc  = srcDoc as IResultsAnalysisDoc;
                    List<IAppViewSettings> analysisViews = srcDoc.GetViewsOfType( 4 );

                    foreach( IAppViewSettings av in analysisViews )
                    {
                        // Guid.Empty selects every view of type 4; any other id selects only the
                        // view with that id.
                        if( matchViewId == Guid.Empty || matchViewId == av.Id )
                        {
                            List<Guid> modelIds = ( av as IAnalysisAppViewSettings ).ModelIds;
                            foreach( Guid gd in modelIds )
                            {
                                AnalysisModel model = sourceDoc.AnalysisModels.GetAnalysis( gd );
                                model.AddToAnalysisZone( results, true );
                            }
                        }
                    }

                    // Saving comes after all models are added, so an exception partway through
                    // skips the save and returns false.
                    if( saveFlag ) analysisDoc.Doc.Save(null );
                    return true;
                }
                catch( Exception )
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)12664, Trios.Properties.Resources.NotifyFailedToAddToAnalysis);
                    return false;
                }
            }
            return false;
        }

        static private IAnalysisDocWrapper loadAnalysisDoc( string fileName )
        {
            IAnalysisDocFactory factory = AnalysisDocWrapperFactory.Instance();
            IAnalysisDocWrapper doc = factory.Load(fileName);
            return doc;
        }


    }
}
