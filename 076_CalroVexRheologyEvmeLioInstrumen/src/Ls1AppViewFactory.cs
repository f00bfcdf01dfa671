using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.Integration;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Rheology.EvmeLio.InstrumentLS1;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Support;
using CalroVex.Utils;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI
{
    /// <summary>
    /// The LS1's views: a results document's experiment details show as an LS1ExperimentView
    /// fed by the document's event hub, and the views' tool window (the Apex graph) is handed on
    /// from the view of the active document.
    /// </summary>
    public class Ls1AppViewFactory : ILs1AppViewFactory
    {
        private readonly ApexGraphDocumentIdService _apexGraphDocumentIdService = new ApexGraphDocumentIdService();
        private readonly List<LS1ExperimentView> _views = new List<LS1ExperimentView>();

        public IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            ResultsFileLS1 results = (document as IResults)?.Results as ResultsFileLS1;
            if (settings == null || settings.Type != (int)ObjectTypeIds.ParameterViewSettings || results == null)
            {
                return null;
            }

            // The view's styles come from the LS1 host's shared dictionary, which this program
            // merges into its own resources as the host does.
            var resources = System.Windows.Application.Current?.Resources;
            if (resources != null && !resources.Contains("UIHeaderBackground"))
            {
                resources.MergedDictionaries.Add(new System.Windows.ResourceDictionary { Source = new Uri("pack://application:,,,/CytaNex;component/Global.xaml") });
            }
            var view = new LS1ExperimentView(document, results.DataRouter, document.DisplayFileName(), _apexGraphDocumentIdService);
            _views.Add(view);
            var tab = new Ls1ExperimentTab(document, settings, view);
            tab.Disposed += (sender, e) =>
            {
                _views.Remove(view);
                view.Dispose();
            };
            return tab;
        }

        public IAppViewSettings CreateViewSettings(AppViewType type)
        {
            return type == AppViewType.ExperimentDetails ? CreateViewSettings((short)ObjectTypeIds.ParameterViewSettings) : null;
        }

        public IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            return objectTypeId == (short)ObjectTypeIds.ParameterViewSettings ? new AppViewSettingsBase(objectTypeId) : null;
        }

        public bool HandlesToolWindow(string key)
        {
            return ActiveView?.HandlesToolWindow(key) == true;
        }

        public bool ShouldRestoreToolWindow(string key)
        {
            return ActiveView?.ShouldRestoreToolWindow(key) == true;
        }

        public IDockCntrl CreateToolWindow(string key)
        {
            return ActiveView?.CreateToolWindow(key);
        }

        public bool CanCloseToolWindow(IDockCntrl control)
        {
            return ActiveView?.CanCloseToolWindow(control) ?? true;
        }

        /// <summary>
        /// The view of the document the Apex graph shows, else the view made last.
        /// </summary>
        private LS1ExperimentView ActiveView =>
            _views.FirstOrDefault(v => v.AppDocId == _apexGraphDocumentIdService.ActiveDocumentId) ?? _views.LastOrDefault();

        /// <summary>
        /// The document tab holding an LS1ExperimentView.
        /// </summary>
        private sealed class Ls1ExperimentTab : DocTabBase
        {
            private readonly LS1ExperimentView _view;

            public Ls1ExperimentTab(IAppDoc document, IAppViewSettings settings, LS1ExperimentView view)
                : base(document, settings)
            {
                _view = view;
                Title = document.DisplayFileName();
                AssureXAMLControl();
            }

            protected override void SetXAMLControlChild(ElementHost xamlControl)
            {
                xamlControl.Child = _view;
            }
        }
    }
}
