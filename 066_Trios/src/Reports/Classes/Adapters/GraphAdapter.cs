/*
 * Lets the report writer treat a graph view as a report element and render it to image bytes.
 * Setting View chains down the setters: the view's PhysicalView, cast to GraphTab, becomes
 * GraphTab, whose Graph becomes Graph. Each setter detaches handlers from the old object before
 * attaching them to the new one. Handlers that report changes are attached only for
 * template-created adapters whose tab has not finished report analyses, and each of them raises
 * GraphContentsChanged with SyncRequired true. Rendering resolves a source size, fits it to the
 * page's aspect ratio, prints the graph to a metafile and returns the bytes with a scaling value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using Trios.DocTabs;
using Trios.Properties;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;
using Trios.Reports.View.Classes.Converters;

namespace Trios.Reports.Classes.Adapters
{
    /// <summary>
    /// The Graph adapter bridge the class structure of Windows and the class structure needed by the Report Writer
    /// </summary>
    internal class GraphAdapter: IGraphAdapter<ElementType>
    {
        protected const double GoldenRatio = 1.618;
        #region Constructors
        public GraphAdapter(IFactory factory, ViewInformation viewInformation, bool fromTemplate)
        {
            CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");
            CheckParameter.ForNull(viewInformation.View, "Caller passed bad argument. The viewInformation.View must not be null");
            CheckParameter.ForNull(viewInformation.View.PhysicalView, "Caller passed bad argument. The viewInformation.View.PhysicalView must not be null");
            CheckParameter.ForNull(viewInformation.ViewMonitor, "Caller passed bad argument. The viewMonitor must not be null");
            CheckParameter.ForNull(viewInformation.ResultsDoc, "Caller passed bad argument. The results document must not be null");
            // LastImageSize starts as a factory-made size. While it is empty, GraphSize falls back
            // to the graph tab's actual size.
            LastImageSize = factory.Resolve<ISize<int>>();
            // FromTemplate is assigned before View and ViewMonitor because their setters read it
            // when deciding whether to attach change handlers. If it were set later, no such
            // handlers would be attached.
            FromTemplate = fromTemplate;
            ResultsDoc = viewInformation.ResultsDoc;
            View = viewInformation.View;
            // ViewMonitor is set after View so that ConnectViewMonitorEvents can already see the
            // graph tab it checks.
            ViewMonitor = viewInformation.ViewMonitor;
            Factory = factory ?? throw new ArgumentNullException();
            ConvertSizeFToISizeFloat = new ConvertSizeFToISizeFloat(factory);
            ConvertSizeToISizeInt = new ConvertSizeToISizeInt(factory);
        }
        #endregion Constructors

        #region Properties
        protected IFactory Factory { get; }
        protected ConvertSizeFToISizeFloat ConvertSizeFToISizeFloat { get; }
        protected ConvertSizeToISizeInt ConvertSizeToISizeInt { get; }
        protected GraphTab GraphTab
        {
            get => _graphTab;
            private set
            {
                // If already connected, must disconnect events
                if (_graphTab != null)
                {
                    DisconnectGraphTabEvents();
                }
                // Set new value
                _graphTab = value;
                // If new value is valid, connect events
                if (_graphTab != null)
                {
                    ConnectGraphTabEvents();
                    // Graph is assigned only after _graphTab, because ConnectGraphEvents needs the
                    // tab to be set and not finished.
                    Graph = GraphTab.Graph;
                }
                else
                {
                    Graph = null;
                }
            }
        }
        private GraphTab _graphTab;

        public ElteVan Graph
        {
            get => _graph;
            protected set
            {
                // If already connected, must disconnect events
                if (_graph != null)
                {
                    DisconnectGraphEvents();
                }
                // Set new value
                _graph = value;
                // If new value is valid, connect events
                if (_graph != null)
                {
                    ConnectGraphEvents();
                }
            }
        }
        private ElteVan _graph;

        /// <summary>
        /// The view monitor raises an event every time a chart property changes.
        /// Therefore use them to detect when the graph layout has been changed.
        /// </summary>
        protected IReportViewMonitor ViewMonitor
        {
            get => _viewMonitor;
            private set
            {
                // The old monitor is always detached first, even when the new value is the same
                // object, so its handler is not added twice.
                DisconnectViewMonitorEvents();
                _viewMonitor = value;
                // do not connect view monitor from preview
                if ((_viewMonitor != null) && FromTemplate)
                {
                    ConnectViewMonitorEvents();
                }
            }
        }
        private IReportViewMonitor _viewMonitor;
        private bool FromTemplate { get; set; }
        #endregion Properties

        public Guid AdditionalId { get; set; }

        public string Name { [ExcludeFromCodeCoverage] get; }

        public void ForceContentsChangedEvent()
        {
        }

        public ElementType ElementType => ElementType.Graph;

        public event EventHandler<IGraphContentsChangedEvent> GraphContentsChanged;

        /// <summary>
        /// Records the resolved source size in LastImageSize, then fits the image into maxImageSize
        /// while keeping the graph's aspect ratio.
        /// </summary>
        public virtual byte[] GetImage(ISize<float> maxImageSize, ISize<int> sourceGraphSize, out ISize<float> targetImageSize, out int imageScaling, out ISize<int> actualSourceSize)
        {
            actualSourceSize = GetSourceImageSize(sourceGraphSize);
            return GetImage(Graph, actualSourceSize, maxImageSize, out targetImageSize, out imageScaling);
        }

        /// <summary>
        /// Unlike the overload above, the caller's imageSize is used as the target as it is, with
        /// no aspect-ratio fitting.
        /// </summary>
        public virtual byte[] GetImage(ISize<float> imageSize, ISize<int> sourceGraphSize, out int imageScaling, out ISize<int> actualSourceSize)
        {
            actualSourceSize = GetSourceImageSize(sourceGraphSize);
            return GetImage(Graph, actualSourceSize, imageSize, out imageScaling);
        }

        public virtual ISize<int> GraphSize
        {
            get
            {
                // Once any GetImage call has stored a non-empty size, that size wins over the
                // tab's current size. With no tab and no stored size, the result is an empty size.
                if (LastImageSize.IsEmpty)
                {
                    return (GraphTab != null) ? ConvertSizeToISizeInt.Convert(GraphTab.ActualGraphSize) : ConvertSizeToISizeInt.Convert(Size.Empty);
                }

                return LastImageSize;
            }
        }

        public ISize<int> LastImageSize { get; private set; }

        public Guid ViewId => View?.Id ?? Guid.Empty;

        public IResultsDoc ResultsDoc
        {
            get => _resultsDoc;
            private set => _resultsDoc = value;
        }
        private IResultsDoc _resultsDoc;

        /// <summary>
        /// View is replaced before the monitor so that the monitor's handler check sees the new
        /// graph tab.
        /// </summary>
        public void ReplaceView(IAppViewSettings view, IReportViewMonitor viewMonitor)
        {
            View = view;
            ViewMonitor = viewMonitor;
        }

        protected IAppViewSettings View
        {
            get => _view;
            private set
            {
                _view = value;
                if (_view != null)
                {
                    GraphTab = _view.PhysicalView as GraphTab;
                }
                else
                {
                    GraphTab = null;
                }
            }
        }
        private IAppViewSettings _view;

        protected void OnGraphContentsChanged(bool syncRequired)
        {
            // The handler is copied to a local first so that a handler removed between the null
            // check and the call cannot cause a null invocation.
            EventHandler<IGraphContentsChangedEvent> graphChanged = GraphContentsChanged;
            if (graphChanged != null)
            {
                graphChanged(this, new GraphContentsChangedEventArgs { SyncRequired = syncRequired });
            }
        }

        private void Graph_GraphContentsChanged(object sender, EventArgs e) => OnGraphContentsChanged(true);

        private void ViewMonitor_ViewSettingsChanged(object sender, ViewSettingsPartsChangedEventArgs e) => OnGraphContentsChanged(true);

        /// <summary>
        /// Once report analyses are finishing, every handler on the graph, the tab and the monitor
        /// is detached. One final change with SyncRequired true is then raised, so no later
        /// notifications come from these sources.
        /// </summary>
        private void GraphTab_ReportAnalysesFinishing(object sender, EventArgs e)
        {
            DisconnectGraphEvents();
            DisconnectGraphTabEvents();
            DisconnectViewMonitorEvents();
            OnGraphContentsChanged(true);
        }

        /// <summary>
        /// Clearing View also clears GraphTab and Graph through their setters, which detach the
        /// remaining handlers. The later assignments then find those values already null.
        /// </summary>
        public virtual void Dispose()
        {
            if (ViewMonitor != null)
            {
                ViewMonitor.ViewSettingsChanged -= ViewMonitor_ViewSettingsChanged;
            }
            ViewMonitor = null;
            View = null;
            Graph = null;
            GraphTab = null;
            ResultsDoc = null;
        }

        public ISize<float> GetActualTargetSize(ISize<int> graphSize, ISize<float> pageSize, out ISize<int> actualSourceSize)
        {
            // An empty graphSize means GraphSize is used instead. The page size becomes a box at
            // the origin, and PrintHelper.MatchAspectRatio supplies the size within it that is
            // returned.
            actualSourceSize = graphSize.IsEmpty ? GraphSize : graphSize;
            RectangleF boundingBox = new RectangleF(PointF.Empty, ConvertSizeFToISizeFloat.ConvertBack(pageSize));
            Size sizeToConvert = ConvertSizeToISizeInt.ConvertBack(actualSourceSize);

            return ConvertSizeFToISizeFloat.Convert(PrintHelper.MatchAspectRatio(sizeToConvert, boundingBox).Size);
        }

        public byte[] GetImage(ElteVan graph, ISize<int> sourceSize, ISize<float> maxImageSize, out ISize<float> targetImageSize, out int imageScaling)
        {
            if (graph != null)
            {
                targetImageSize = GetActualTargetSize(sourceSize, maxImageSize, out ISize<int> size);
                return GetImage(graph, size, targetImageSize, out imageScaling);
            }

            // Without a graph no image is produced: the target size is one resolved from the
            // factory, scaling is 100 and the result is null.
            targetImageSize = Factory.Resolve<ISize<float>>();
            imageScaling = 100;
            return null;
        }

        public virtual byte[] GetImage(ElteVan graph, ISize<int> sourceSize, ISize<float> targetImageSize, out int imageScaling)
        {
            // Stays 100 only when graph is null; otherwise it is replaced by the computed scaling.
            imageScaling = 100;

            if (graph != null)
            {
                // The graph is printed at the source width and height on a white background. The
                // metafile is disposed when the using block ends, after ImageConverter has turned
                // it into bytes.
                using (Image image = graph.PrintToMetafile(sourceSize.Width, sourceSize.Height, null, Color.White, true, true))
                {
                    imageScaling = GetImageScaling(sourceSize, targetImageSize);
                    ImageConverter imageConverter = new ImageConverter();
                    return (byte[])imageConverter.ConvertTo(image, typeof(byte[]));
                }
            }

            return null;
        }

        public int GetImageScaling(ISize<int> sourceSize, ISize<float> targetImageSize)
        {
            GetDpi(out float dpiX, out float _);
            // Scaling is the width ratio times the horizontal DPI, truncated to int. For example,
            // a 300-wide target from a 600-wide source at 96 DPI gives 0.5 × 96 = 48. Only width
            // is used, so the heights have no effect.
            return (int)((targetImageSize.Width / sourceSize.Width) * dpiX);
        }
        /// <summary>
        /// Fixed at 96 by 96 here. Because it is virtual, an override changes the scaling computed
        /// above.
        /// </summary>
        public virtual void GetDpi(out float dpiX, out float dpiY)
        {
            dpiX = 96.0f;
            dpiY = 96.0f;
        }

        /// <summary>
        /// Graph is cleared before GraphTab so that its handler is removed while the tab is still
        /// known. Clearing GraphTab then removes the tab's handlers, including this one.
        /// </summary>
        private void GraphTab_Disposed(object sender, EventArgs e)
        {
            Graph = null;
            GraphTab = null;
        }

        protected ISize<int> GetSourceImageSize(ISize<int> sourceGraphSize)
        {
            LastImageSize = sourceGraphSize.IsEmpty ? GraphSize : sourceGraphSize;
            return LastImageSize;
        }

        private void ConnectGraphEvents()
        {
            // Graph changes are followed only for template-created adapters whose tab has not
            // finished report analyses.
            if (FromTemplate && (_graphTab != null) && (_graph != null) && !(_graphTab.ReportAnalysesFinished))
            {
                _graph.GraphContentsChanged += Graph_GraphContentsChanged;
            }
        }

        private void DisconnectGraphEvents()
        {
            if (_graph != null)
            {
                _graph.GraphContentsChanged -= Graph_GraphContentsChanged;
            }
        }

        private void ConnectGraphTabEvents()
        {
            if (_graphTab != null)
            {
                if (FromTemplate && !(_graphTab.ReportAnalysesFinished))
                {
                    _graphTab.ReportAnalysesFinishing += GraphTab_ReportAnalysesFinishing;
                }
                // Disposed is watched whether or not the adapter came from a template, so the
                // adapter drops its graph references when the tab is disposed.
                _graphTab.Disposed += GraphTab_Disposed;
            }
        }

        private void DisconnectGraphTabEvents()
        {
            if (_graphTab != null)
            {
                _graphTab.ReportAnalysesFinishing -= GraphTab_ReportAnalysesFinishing;
                _graphTab.Disposed -= GraphTab_Disposed;
            }
        }

        private void ConnectViewMonitorEvents()
        {
            if (FromTemplate && (_graphTab != null) && !(_graphTab.ReportAnalysesFinished) && (_viewMonitor != null))
            {
                _viewMonitor.ViewSettingsChanged += ViewMonitor_ViewSettingsChanged;
            }
        }

        private void DisconnectViewMonitorEvents()
        {
            if (_viewMonitor != null)
            {
                _viewMonitor.ViewSettingsChanged -= ViewMonitor_ViewSettingsChanged;
            }
        }
    }
}
