/*
 * Hosts one results document's view and manages the dockable graph tool window keyed "ApexGraph"
 * that is shared among such views. The constructor subscribes to the LS1 event hub and to the
 * application's document events. When the hub delivers a graph data provider, the view stores it
 * and registers its document Guid with the document-id service. It then hands the provider to the
 * graph panel. Whether the graph shows depends on whether a Guid is registered with that service.
 * On removal of its document, the view either tears everything down during shutdown or unregisters
 * and hides the window once no ids remain.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalroVex.Common.CachedDataGraph.GraphDataProvider;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Ls1GraphPanel;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Support;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel;
using CalroVex.Utils;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI
{
	/// <summary>
	/// Interaction logic for LS1ExperimentView.xaml
	/// </summary>
    public partial class LS1ExperimentView : UserControl, IToolWindowProvider, IDisposable
    {
        #region IToolWindowProvider

        /// <summary>
        /// Only this view's document is unregistered, then visibility follows whichever id the
        /// service reports as active and the title is cleared; keys other than the graph key may
        /// also close because canClose starts true.
        /// </summary>
        public bool CanCloseToolWindow(IDockCntrl control)
        {
            bool canClose = true;

            if (control.Key == "ApexGraph")
            {
                _apexGraphDocumentIdService.UnregisterDocumentGuid(AppDocId);
                SetGraphVisibilityFromDocumentGuid(_apexGraphDocumentIdService.ActiveDocumentId);
                _graphPanel.Ls1Graph.SetTitle(string.Empty);
                canClose = true;
            }

            return canClose;
        }

        /// <summary>
        /// Only the graph key produces a control, and LoadLayout runs only on a control that was
        /// created; any other key returns null.
        /// </summary>
        public IDockCntrl CreateToolWindow(string key)
        {
            IDockCntrl cntrl = null;

            if (key == "ApexGraph")
            {
                cntrl = CreateToolWindow();
            }

            if (cntrl != null)
            {
                cntrl.LoadLayout();
            }

            return cntrl;
        }
        public bool HandlesToolWindow(string key)
        {
            return key == "ApexGraph";
        }
        /// <summary>
        /// This is the inverse of HandlesToolWindow: every key except the graph key is reported as
        /// restorable.
        /// </summary>
        public bool ShouldRestoreToolWindow(string key)
        {
            if (key == "ApexGraph")
            {
                return false;
            }

            return true;
        }
        #endregion

        #region IDispose

        /// <summary>
        /// Unsubscribe detaches the data-provider, load-completed, active-document and view-closed
        /// handlers. The removal handler stays, as a document's window is disposed before its removal.
        /// </summary>
        public void Dispose()
        {
            Unsubscribe();
        }

        #endregion IDispose

        public Guid AppDocId { get; private set; }
        private ILs1EventHub _eventHub;
        private ILs1GraphDataProvider _dataProvider;
        /// <summary>
        /// Static, so all instances of this view share one panel; the last instance to run
        /// CreateToolWindow replaced it, and handlers of every instance act on that same panel.
        /// </summary>
        private static Ls1GraphPanel.Ls1GraphPanel _graphPanel;
        private string _experimentDisplayName;
        private ApexGraphDocumentIdService _apexGraphDocumentIdService;
        /// <summary>
        /// Read from the document at construction and applied as the graph's real-time mode each
        /// time a provider is attached.
        /// </summary>
        private bool _isOnline;

        public LS1ExperimentView(IAppDoc document, ILs1EventHub ls1EventHub, string title, ApexGraphDocumentIdService apexGraphDocumentIdService)
        {
            InitializeComponent();
            _eventHub = ls1EventHub;
			_experimentDisplayName = title;
            Subscribe();
            DataContext = new LS1ExperimentViewViewModel(document, ls1EventHub);
            AppDocId = document.Id;
            _apexGraphDocumentIdService = apexGraphDocumentIdService;
            // The as-cast yields null if the document is not an IResultsDoc, and reading IsOnline
            // then throws.
            _isOnline = (document as IResultsDoc).IsOnline;
        }

        /// <summary>
        /// The hub raises the event with the stored provider, and this view listens to that event
        /// itself. A non-null provider therefore comes back through OnLs1GraphDataProviderChanged
        /// to the panel, while null only recalculates visibility.
        /// </summary>
        public void NotifySetDataProvider()
        {
            _eventHub.RaiseLs1GraphDataProviderChanged(_dataProvider);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            LS1ExperimentViewViewModel viewModel = (DataContext as LS1ExperimentViewViewModel);

            if (viewModel != null)
            {
                viewModel.Refresh();
            }
        }

        #region Private Functions

        private void Subscribe()
        {
            _eventHub.Ls1GraphDataProviderChanged += OnLs1GraphDataProviderChanged;
            _eventHub.Ls1DataLoadCompleted += OnLs1DataLoadCompleted;
            IDocViewApp app = MainApp.App as IDocViewApp;
            if (app != null)
            {
                app.ActiveDocumentChanged += OnActiveDocumentChanged;
                app.DocumentViewClosed += OnDocumentViewClosed;
                app.DocumentAboutToBeRemoved += OnDocumentAboutToBeRemoved;
            }
        }

        /// <summary>
        /// This handler acts only for this view's document. During shutdown it detaches handlers
        /// and disposes the shared panel and the provider, but only when the app is a tool-window
        /// host. Otherwise it unregisters the document, disposes its provider and hides the graph
        /// once no ids are registered.
        /// </summary>
        private void OnDocumentAboutToBeRemoved(object sender, DocumentEventArgs e)
        {
            if (e.Document.Id == AppDocId)
            {
                if (MainApp.App.IsShuttingDown)
                {
                    Unsubscribe();
                    IToolWindowHost host = MainApp.App as IToolWindowHost;
                    if (host != null)
                    {
                        host.HideToolWindow("ApexGraph");
                        _graphPanel?.Ls1Graph?.Dispose();
                        _graphPanel?.Dispose();
                        _dataProvider?.Dispose();
                    }
                }
                else
                {
                    _apexGraphDocumentIdService.UnregisterDocumentGuid(e.Document.Id);
                    _dataProvider?.Dispose();
                    if (!_apexGraphDocumentIdService.AreAnyDocumentIdsRegistered())
                    {
                        (MainApp.App as IToolWindowHost)?.HideToolWindow("ApexGraph");
                    }
                }
            }
        }

        /// <summary>
        /// Every view instance receives this event, so each sets the same active id. The provider
        /// is reattached and the hub notified only by the instance whose own registered document
        /// became active. Without a provider, only visibility is updated.
        /// </summary>
        private void OnActiveDocumentChanged(object sender, DocumentEventArgs e)
        {
            if (_dataProvider != null && _graphPanel != null && e.Document != null)
            {
                _apexGraphDocumentIdService.SetActiveDocumentId(e.Document.Id);
                SetGraphVisibilityFromDocumentGuid(e.Document.Id);

                if (e.Document.Id == AppDocId)
                {
                    if (IsRegistered(e.Document.Id))
                    {
                        _eventHub.RaiseActiveDocumentChangedFromUi();
                        SetGraphDataProvider();
                    }
                }
            }
            else if (_dataProvider == null && e.Document != null)
            {
                SetGraphVisibilityFromDocumentGuid(e.Document.Id);
            }
        }

        private void OnLs1DataLoadCompleted(object sender, EventArgs e)
        {
            _graphPanel?.NotifyLs1DataLoadCompleted();
        }

        private void Unsubscribe()
        {
            _eventHub.Ls1GraphDataProviderChanged -= OnLs1GraphDataProviderChanged;
            _eventHub.Ls1DataLoadCompleted -= OnLs1DataLoadCompleted;
            IDocViewApp app = MainApp.App as IDocViewApp;
            if (app != null)
            {
                app.ActiveDocumentChanged -= OnActiveDocumentChanged;
                app.DocumentViewClosed -= OnDocumentViewClosed;
            }
        }

        /// <summary>
        /// Null means no provider, so the graph is shown or hidden purely from this document's
        /// registration.
        /// </summary>
        private void OnLs1GraphDataProviderChanged(object sender, ILs1GraphDataProvider e)
        {
            if (e != null)
            {
                _dataProvider = e;
                SetGraphDataProvider();
            }
            else
            {
                SetGraphVisibilityFromDocumentGuid(AppDocId);
            }
        }

        /// <summary>
        /// Calls from other threads are marshalled synchronously to the UI thread, and the method
        /// re-enters there. Registration is guarded so repeated calls do not register twice. It
        /// happens before the panel gets the provider, so later visibility checks find this
        /// document registered.
        /// </summary>
        private void SetGraphDataProvider()
        {
            if(!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(SetGraphDataProvider);
                return;
            }

            if (_dataProvider != null && _graphPanel != null)
            {
                if (!IsRegistered(AppDocId))
                {
                    _apexGraphDocumentIdService.RegisterDocumentGuid(AppDocId, _experimentDisplayName);
                }

                _graphPanel.SetGraphDataProvider(_dataProvider);
                _graphPanel.Ls1Graph.SetTitle(_experimentDisplayName);
                _graphPanel.Ls1Graph.InRealTimeMode = _isOnline;
            }
        }

        /// <summary>
        /// The window is hidden only when the closed view belongs to this document and no ids are
        /// left registered.
        /// </summary>
        private void OnDocumentViewClosed(object sender, ClosedViewEventArgs e)
        {
            if (AppDocId == e.Window.Doc.Id)
            {
                if (!_apexGraphDocumentIdService.AreAnyDocumentIdsRegistered())
                {
                    (MainApp.App as IToolWindowHost)?.HideToolWindow("ApexGraph");
                }
            }
        }

        /// <summary>
        /// This does nothing until CreateToolWindow has built the shared panel.
        /// </summary>
        public void SetGraphVisibilityFromDocumentGuid(Guid guid)
        {
            if (_graphPanel != null)
            {
                if (IsRegistered(guid))
                {
                    _graphPanel.Ls1Graph.SetGraphVisible(true);
                }
                else
                {
                    _graphPanel.Ls1Graph.SetGraphVisible(false);
                }
            }
        }

        private bool IsRegistered(Guid guid)
        {
            return _apexGraphDocumentIdService.IsRegistered(guid);
        }

        /// <summary>
        /// A new panel is built and stored in the static field, replacing any panel another
        /// instance made. The styles and brush are looked up from this control's resources, and
        /// FindResource throws if a key is missing.
        /// </summary>
        private IDockCntrl CreateToolWindow()
        {
            Ls1GraphPanel.Ls1GraphPanel Ls1GraphPanel = new Ls1GraphPanel.Ls1GraphPanel(_dataProvider, _eventHub, _experimentDisplayName, _isOnline);
            _graphPanel = Ls1GraphPanel;
            _graphPanel.Ls1Graph.SetTitle(_experimentDisplayName);
            _graphPanel.Ls1Graph.NoTextDataStyle = (Style)FindResource("LargeTextBlockBold");
            _graphPanel.Ls1Graph.TextStyle = (Style)FindResource("LargeTextBlock");
            _graphPanel.Ls1Graph.HeaderBackground = (Brush)FindResource("UIHeaderBackground");
            // The dock keeps the panel's current client width and uses a fixed height of 400.
            Ls1GraphPanel.DockSize = new System.Drawing.Size(_graphPanel.ClientRectangle.Width, 400);

            // If no provider has arrived yet, it is attached later when the hub raises the
            // provider-changed event.
            if (_dataProvider != null)
            {
                SetGraphDataProvider();
                _graphPanel.Ls1Graph.SyncToDataProvider();
            }

            return Ls1GraphPanel;
        }

		#endregion
	}
}
