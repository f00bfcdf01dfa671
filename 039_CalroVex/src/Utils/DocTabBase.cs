using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace CalroVex.Utils
{
    /// <summary>
    /// Base control of a document tab: a view of a document (Doc) shown with its view settings
    /// (Settings) in the document's tab host. It is its settings' physical view until it is
    /// disposed, makes them the document's active view when activated, and claims the print
    /// commands for AppPrintingHelper; it keeps the tab's title, image and tooltip, and gives the
    /// other commands, editing and printing members of IDocTab a do-nothing default that derived
    /// tabs override. A tab that shows WPF content calls AssureXAMLControl and overrides
    /// SetXAMLControlChild to give the content.
    /// </summary>
    public class DocTabBase : UserControl, IDocTab
    {
        private string _title = string.Empty;
        private Image _image;
        private string _toolTipText;
        private bool _viewActivated;

        public DocTabBase()
        {
            NotYetInitialized = true;
        }

        public DocTabBase(IAppDoc document, IAppViewSettings settings)
            : this()
        {
            Doc = document;
            Settings = settings;
            if (settings != null)
            {
                settings.PhysicalView = this;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Settings != null && Settings.PhysicalView == this)
            {
                Settings.PhysicalView = null;
            }
            base.Dispose(disposing);
        }

        #region IAppView

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IAppDoc Doc { get; private set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IAppViewSettings Settings { get; private set; }

        /// <summary>
        /// The tab's caption. Setting a different value raises TitleChanged.
        /// </summary>
        [Localizable(true)]
        public string Title
        {
            get { return _title; }
            set
            {
                string title = value ?? string.Empty;
                if (title != _title)
                {
                    _title = title;
                    OnTitleChanged(EventArgs.Empty);
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly { get; set; }

        public event EventHandler TitleChanged;

        protected virtual void OnTitleChanged(EventArgs e)
        {
            EventHandler handler = TitleChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Copies the state of the view into its settings.
        /// </summary>
        public virtual void RefreshSettings()
        {
        }

        /// <summary>
        /// Updates the view from its settings.
        /// </summary>
        public virtual void RefreshFromSettings()
        {
        }

        /// <summary>
        /// Updates the view from one chunk of its settings; by default the whole view is updated.
        /// </summary>
        public virtual void RefreshFromSettings(AppViewSettingsChunkType type)
        {
            RefreshFromSettings();
        }

        public virtual bool GetShowRibbonTab([Localizable(false)] string tag)
        {
            return true;
        }

        #endregion

        #region IDocTab

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// The key of the tab page: the id of the view settings, or the control name when there
        /// are no settings.
        /// </summary>
        [Browsable(false)]
        public string KeyName
        {
            get { return (Settings != null) ? Settings.Id.ToString() : Name; }
        }

        [Browsable(false)]
        public AppViewType TabType
        {
            get { return (Settings != null) ? (AppViewType)Settings.Type : default(AppViewType); }
        }

        /// <summary>
        /// A tab can be closed when its document lets the view be removed.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanDeleteTab
        {
            get
            {
                IViewableDoc viewableDoc = Doc as IViewableDoc;
                return viewableDoc != null && Settings != null && viewableDoc.CanRemoveView(Settings);
            }
        }

        /// <summary>
        /// Removes the view from its document; the document window then takes the tab out of
        /// the tab host.
        /// </summary>
        public virtual void DeleteTab()
        {
            if (CanDeleteTab)
            {
                ((IViewableDoc)Doc).RemoveView(Settings);
            }
        }

        /// <summary>
        /// Lays the tab out at its current size; the first call marks the tab initialized.
        /// </summary>
        public virtual void SetSize()
        {
            NotYetInitialized = false;
            PerformLayout();
        }

        /// <summary>
        /// Makes the settings the document's active view, then tells the tab that was active that it
        /// is deactivated and this one that it is activated. In a document window the document's
        /// ActiveViewChanged brings the host back here with the old tab (AppDocWindow.DocumentChanged),
        /// which tells them before the first call goes on, so each is told once.
        /// </summary>
        public virtual void MakeActiveView(IDocTab oldTab = null)
        {
            IViewableDoc viewableDoc = Doc as IViewableDoc;
            if (viewableDoc != null && Settings != null && viewableDoc.ActiveView != Settings)
            {
                oldTab = viewableDoc.ActivePhysicalView as IDocTab;
                viewableDoc.ActiveView = Settings;
            }

            if (!_viewActivated)
            {
                bool viewTypeChanged = oldTab == null || oldTab.TabType != TabType;
                if (oldTab != null)
                {
                    oldTab.OnViewDeactivated(viewTypeChanged);
                }
                OnViewActivated(viewTypeChanged);
            }
        }

        public virtual void PostMakeActiveView()
        {
        }

        public virtual void OnViewActivated(bool viewTypeChanged)
        {
            _viewActivated = true;
        }

        public virtual void OnViewDeactivated(bool viewTypeChanged)
        {
            _viewActivated = false;
        }

        /// <summary>
        /// The tooltip of the tab page; the title when none is set.
        /// </summary>
        [Localizable(true)]
        public string ToolTipText
        {
            get { return string.IsNullOrEmpty(_toolTipText) ? Title : _toolTipText; }
            set { _toolTipText = value; }
        }

        [Browsable(false)]
        public virtual bool IsModalFormShown
        {
            get { return false; }
        }

        [Browsable(false)]
        public bool NotYetInitialized { get; private set; }

        #endregion

        #region ICmdConsumer

        /// <summary>
        /// Claims the print commands AppPrintingHelper.HandleCmd carries out for the active view,
        /// enabled as the tab can print; printing all views to PDF, as the document has a printable view.
        /// </summary>
        public virtual bool TweakMenuItem(MenuItemWrapper mi)
        {
            switch (mi.MenuCmd)
            {
                case "FilePrint":
                case "FilePrintNoDialog":
                case "FilePrintPreview":
                case "FilePrintPageSetup":
                case "FilePrintPDF":
                case "FilePrintPDFCurrentName":
                    mi.Enabled = CanPrint;
                    return true;
                case "FilePrintPDFAllViews":
                    mi.Enabled = Doc is IViewableDoc viewableDoc && viewableDoc.PhysicalViews.Exists(view => view.CanPrint);
                    return true;
            }
            return false;
        }

        public virtual bool HandleCmd(MenuItemWrapper mi)
        {
            return false;
        }

        #endregion

        #region IEditableView

        [Browsable(false)]
        public virtual bool CanCut
        {
            get { return false; }
        }

        [Browsable(false)]
        public virtual bool CanDelete
        {
            get { return false; }
        }

        [Browsable(false)]
        public virtual bool CanPaste
        {
            get { return false; }
        }

        [Browsable(false)]
        public virtual bool CanCopy
        {
            get { return false; }
        }

        public virtual void Cut()
        {
        }

        public virtual void Copy()
        {
        }

        public virtual void Paste()
        {
        }

        public virtual void Delete()
        {
        }

        #endregion

        #region IPrintableView

        [Browsable(false)]
        public virtual bool CanPrint
        {
            get { return false; }
        }

        [Browsable(false)]
        public virtual bool CanPageSetup
        {
            get { return false; }
        }

        public virtual void Print(bool showPrintDialog)
        {
        }

        public virtual void PrintPreview()
        {
        }

        public virtual void PageSetup()
        {
        }

        #endregion

        #region XAML content

        /// <summary>
        /// Makes sure the tab holds its WPF host. The host is kept by the application's XAML
        /// support under this tab, so it outlives a re-creation of the tab's controls; a new
        /// host is made when there is none, and SetXAMLControlChild gives it its content when it
        /// is (re)added to the tab.
        /// </summary>
        protected void AssureXAMLControl()
        {
            IXAMLSupportApp xamlSupport = MainApp.App as IXAMLSupportApp;
            ElementHost host = (xamlSupport != null) ? xamlSupport.GetXAMLControl(this) as ElementHost : null;
            if (host == null || host.IsDisposed)
            {
                host = new LifetimeProvidingElementHost();
                host.Dock = DockStyle.Fill;
                if (xamlSupport != null)
                {
                    xamlSupport.SetXAMLControl(this, host);
                }
            }

            if (!Controls.Contains(host))
            {
                // A control has one parent, so the host leaves any earlier one first.
                if (host.Parent != null)
                {
                    host.Parent.Controls.Remove(host);
                }

                Controls.Add(host);
                SetXAMLControlChild(host);
            }
        }

        /// <summary>
        /// Puts the tab's WPF content into the host.
        /// </summary>
        protected virtual void SetXAMLControlChild(ElementHost xamlControl)
        {
        }

        #endregion
    }
}
