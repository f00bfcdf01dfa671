/*
 * Adapts a Mercury instrument to the rheometer application and turns history-service events into
 * document actions. The constructor stores the instrument, type, offline flag and UI handler, and
 * registers itself with that handler, whose view factory it then exposes. Each history event first
 * gathers every record's item path. Open loads those paths as results documents, SaveAs copies the
 * files into a folder the user picks, and Transfer loads each file as a results document and runs
 * the FileCopyExperiment command through the document manager. Open and Transfer act only when the
 * main application is an IDocViewApp.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using CalroVex.AppCommonContainer;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonHistoryService;

using CalroVex.Common.General;
using CalroVex.General;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.UIComponents;

namespace CalroVex.RheoCommonContainer
{
    //MvvmApp Instrument now
    public class RheoCommonInstrument : AppCommonInstrument, IApplicationServiceTriosPluginDelegate, IService
    {
        #region Constructors

        public RheoCommonInstrument(InstrumentType type, bool isOfflineInstance, IUIHandler uiHandler, IMercuryInstrument instrument)
        {
            TheMercuryInstrument = instrument;
            InstrumentType = type;
            IsOfflineInstance = isOfflineInstance;
            UIHandler = uiHandler;
            // Gives the handler a back reference to this instrument; a null uiHandler fails here,
            // and AppViewFactory later reads from this same handler.
            UIHandler.Instrument = this;
        }
        #endregion

        #region IRheoInstrumentViewData

        public override IMercuryInstrument TheMercuryInstrument { get; }
        /// <summary>
        /// No segment factory is supplied, so this always returns null.
        /// </summary>
        public override IInstrumentItemSegmentFactory TheMercurySegmentFactory { get { return null; } }
        #endregion

        #region IInstrument Interface implementation

        public override InstrumentType InstrumentType { get; }

        public override IAppViewFactory AppViewFactory
        {
            get
            {
                // Reads the handler on every call, so the value is whatever that handler returns
                // at the time.
                return UIHandler.AppViewFactory;
            }
        }

        public InstrumentModels Model { get { return InstrumentModels.Rheometer; } }

        // The rheometer reports the first version of both Trios protocols, as the common Mercury
        // instrument does for the common one.
        public int TriosInstrumentProtocolVersion { get { return 1; } }

        public int TriosCommonInstrumentprotocolVersion { get { return 1; } }

        // The rheometer keeps no Mercury calibration summaries, so there is nothing to clear.
        public bool AppServiceClearCalibrationSummaries()
        {
            return false;
        }

        public virtual void SwapViewsInRegions()
        {
        }

        public void Dispose()
        {
        }

        #endregion

        #region IApplicationServiceTriosPluginDelegate Interface implementation

        public virtual void TheHistoryService_HistoryEvent(Actions action, List<Record> records)
        {
            // Paths keep the records' order and feed all three branches below.
            List<string> filenames = new List<string>();
            foreach (Record r in records)
            {
                filenames.Add(r.ItemPath);
            }

            switch (action)
            {
                case Actions.Open:
                    // Open does nothing unless the main application is an IDocViewApp, and the
                    // files load as Results documents.
                    if (MainApp.App is IDocViewApp)
                        (MainApp.App as IDocViewApp).LoadFiles(DocumentType.Results, filenames.ToArray());
                    break;
                case Actions.SaveAs:
                    TAFolderBrowser folderBrowserDialog = new TAFolderBrowser();
                    // The dialog gets its starting folder from the registered default-result
                    // provider, which is given the dialog's InitialDirectory; any result other
                    // than OK ends the event with nothing copied.
                    if (folderBrowserDialog.ShowDialogTAFolderBrowser(() => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.Rheology.MvvmRheo.Container.RheoCommonContainer.IRheology_MvvmRheo_Container_RheoCommonContainer_ModalDialogDefaultResultProvider>().RheoCommonContainer_Instrument_GetDefaultDirectory(folderBrowserDialog.InitialDirectory)) != DialogResult.OK)
                        return;

                    foreach (string filename in filenames)
                    {
                        string sFileName = Path.GetFileName(filename);
                        // Only the directory changes, so two records with the same file name in
                        // different folders target one file.
                        string sTargetFile = Path.Combine(folderBrowserDialog.SelectedDirectory, sFileName);
                        try
                        {
                            // File.Copy without overwrite throws when the target exists, so such a
                            // file lands in the catch like any other failure.
                            File.Copy(filename, sTargetFile);
                        }
                        catch (Exception ex)
                        {
                            // A failed copy shows a warning with the source path and error
                            // message, then the loop goes on to the next file.
                            MainAppNotify.NotifyDialog(NotificationLevel.Warning,
                                10450,
                                string.Format(CalroVex.ThermalResources.Properties.Resources.FailedToSaveFile,
                                    filename, ex.Message),
                                ex, false);
                            continue;
                        }
                    }
                    break;

                case Actions.Transfer:
                    // Transfer always passes Queued, so the status check in HandleHistoryEvent
                    // lets it through.
                    HandleHistoryEvent(MercuryTestStatus.Queued, filenames, true);
                    break;
            }
        }

        /// <summary>
        /// Loads each results file as a document and copies its experiment, 
        /// provided the queue is Queued or Scheduled.
        /// </summary>
        /// <param name="queue">Only Queued or Scheduled are handled</param>
        /// <param name="filenames">list of filenames of exported files (may be *.tri or *.trios)</param>
        /// <param name="populateSample">not used</param>
        void HandleHistoryEvent(MercuryTestStatus queue, List<string> filenames, bool populateSample)
        {
            if (queue != MercuryTestStatus.Queued && queue != MercuryTestStatus.Scheduled)
                return;

            foreach (string fixedFileName in filenames)
            {
                // Each file is sent on its own and the returned flag is not checked, so one
                // failure does not stop the rest.
                SendTestFromResultsFileToQueue(MercuryTestStatus.Queued, fixedFileName, true);
            }
        }

        protected bool SendTestFromResultsFileToQueue(MercuryTestStatus status, string fileName, bool keepSampleInfo = true)
        {
            // Stays false when the main application is not an IDocViewApp or the file fails to
            // load; otherwise it holds the command's result.
            bool b = false;

            if (MainApp.App is IDocViewApp)
            {
                IDocViewApp docApp = MainApp.App as IDocViewApp;
                // The synchronous load means the document exists before it is added, and adding
                // comes first so the document manager holds it when FileCopyExperiment is handled.
                IAppDoc doc = docApp.LoadFileSynchronous(DocumentType.Results, fileName);
                if (doc != null)
                {
                    docApp.Add(doc);
                    b = (docApp.DocumentManager as CalroVex.Utils.ICmdConsumer).HandleCmd(new MenuItemWrapper("FileCopyExperiment"));    
                }
            }
            return b;
        }
        #endregion

        public bool IsOfflineInstance { get;  }
    }
}
