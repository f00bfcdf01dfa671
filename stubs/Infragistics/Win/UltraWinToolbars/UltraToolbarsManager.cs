// Stand-in for the Infragistics WinForms toolbars (Infragistics.Win.UltraWinToolbars): a toolbars
// manager that holds tools and a navigation toolbar (back/forward over the places navigated to,
// raising AfterNavigation), shown in the dock areas placed on the form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public enum DockedPosition
    {
        Top,
        Bottom,
        Left,
        Right
    }

    public enum ToolbarEventIds
    {
        AfterNavigation
    }

    /// <summary>Switches the manager's events off and on.</summary>
    public class ToolbarsEventManager
    {
        private readonly HashSet<ToolbarEventIds> _disabled = new HashSet<ToolbarEventIds>();

        public void SetEnabled(ToolbarEventIds id, bool enabled)
        {
            if (enabled) _disabled.Remove(id);
            else _disabled.Add(id);
        }

        public bool IsEnabled(ToolbarEventIds id)
        {
            return !_disabled.Contains(id);
        }
    }

    public class ToolProperties
    {
        public string Caption { get; set; }
        public bool Spring { get; set; }
        public int Width { get; set; }
    }

    /// <summary>A tool of the manager or a toolbar.</summary>
    public abstract class ToolBase
    {
        protected ToolBase(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }
        public ToolProperties InstanceProps { get; } = new ToolProperties();
        public ToolProperties SharedPropsInternal { get; } = new ToolProperties();
    }

    /// <summary>A tool that stands for a control of the form, named by ControlName.</summary>
    public class ControlContainerTool : ToolBase
    {
        public ControlContainerTool(string key) : base(key)
        {
        }

        public string ControlName { get; set; }
    }

    public class ToolsCollection : IEnumerable<ToolBase>
    {
        private readonly List<ToolBase> _tools = new List<ToolBase>();

        public int Count
        {
            get { return _tools.Count; }
        }

        public ToolBase this[int index]
        {
            get { return _tools[index]; }
        }

        public void AddRange(ToolBase[] tools)
        {
            _tools.AddRange(tools);
        }

        public IEnumerator<ToolBase> GetEnumerator()
        {
            return _tools.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _tools.GetEnumerator();
        }
    }

    /// <summary>A place in the navigation history.</summary>
    public class NavigationHistoryItem
    {
        internal NavigationHistoryItem(string text, object tag)
        {
            Text = text;
            Tag = tag;
        }

        public string Text { get; private set; }
        public object Tag { get; private set; }
    }

    public class AfterNavigationEventArgs : EventArgs
    {
        public AfterNavigationEventArgs(NavigationHistoryItem currentItem)
        {
            CurrentItem = currentItem;
        }

        public NavigationHistoryItem CurrentItem { get; private set; }
    }

    public delegate void AfterNavigationEventHandler(object sender, AfterNavigationEventArgs e);

    /// <summary>The back/forward toolbar over the places navigated to.</summary>
    public class NavigationToolbar
    {
        private readonly List<NavigationHistoryItem> _history = new List<NavigationHistoryItem>();
        private readonly UltraToolbarsManager _manager;
        private int _current = -1;
        private bool _visible;

        internal NavigationToolbar(UltraToolbarsManager manager)
        {
            _manager = manager;
        }

        public ToolsCollection NonInheritedTools { get; } = new ToolsCollection();

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; _manager.UpdateDockAreas(); }
        }

        public NavigationHistoryItem CurrentItem
        {
            get { return _current >= 0 ? _history[_current] : null; }
        }

        internal bool CanGoBack
        {
            get { return _current > 0; }
        }

        internal bool CanGoForward
        {
            get { return _current < _history.Count - 1; }
        }

        /// <summary>Records a new place after the current one (dropping the places ahead of it).</summary>
        public void NavigateTo(string text, object tag)
        {
            if (_current < _history.Count - 1) _history.RemoveRange(_current + 1, _history.Count - _current - 1);
            _history.Add(new NavigationHistoryItem(text, tag));
            _current = _history.Count - 1;
            _manager.OnNavigated();
        }

        internal void Go(int step)
        {
            int target = _current + step;
            if (target < 0 || target >= _history.Count) return;
            _current = target;
            _manager.OnNavigated();
        }
    }

    public class ToolbarSettings
    {
        public DefaultableBoolean FillEntireRow { get; set; }
    }

    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        private readonly List<UltraToolbarsDockArea> _dockAreas = new List<UltraToolbarsDockArea>();
        private bool _visible = true;

        public UltraToolbarsManager()
        {
            NavigationToolbar = new NavigationToolbar(this);
        }

        public UltraToolbarsManager(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>
        /// Tools are only held in this stub and no toolbar shows them; the only strip drawn is the
        /// navigation toolbar's back and forward buttons, unlike Infragistics, which shows the
        /// tools placed on its toolbars.
        /// </summary>
        public ToolsCollection Tools { get; } = new ToolsCollection();
        public NavigationToolbar NavigationToolbar { get; private set; }
        public ToolbarSettings ToolbarSettings { get; } = new ToolbarSettings();
        public ToolbarsEventManager EventManager { get; } = new ToolbarsEventManager();
        public Control DockWithinContainer { get; set; }
        public Type DockWithinContainerBaseType { get; set; }
        public int DesignerFlags { get; set; }
        /// <summary>
        /// SettingsKey is only stored in this stub, while Infragistics uses it to save and load the
        /// user's toolbar layout.
        /// </summary>
        public string SettingsKey { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }

        /// <summary>Whether the toolbars are shown.</summary>
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; UpdateDockAreas(); }
        }

        public event AfterNavigationEventHandler AfterNavigation;

        internal void Register(UltraToolbarsDockArea area)
        {
            if (!_dockAreas.Contains(area)) _dockAreas.Add(area);
            area.UpdateToolbar();
        }

        internal void UpdateDockAreas()
        {
            foreach (UltraToolbarsDockArea area in _dockAreas)
            {
                area.UpdateToolbar();
            }
        }

        internal void OnNavigated()
        {
            UpdateDockAreas();
            if (EventManager.IsEnabled(ToolbarEventIds.AfterNavigation) && NavigationToolbar.CurrentItem != null)
            {
                AfterNavigation?.Invoke(this, new AfterNavigationEventArgs(NavigationToolbar.CurrentItem));
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            UpdateDockAreas();
        }
    }

    /// <summary>An edge of the form where the manager's toolbars are shown; the top one shows the navigation toolbar.</summary>
    public class UltraToolbarsDockArea : Panel
    {
        private UltraToolbarsManager _manager;
        private DockedPosition _dockedPosition;
        private ToolStrip _strip;

        public DockedPosition DockedPosition
        {
            get { return _dockedPosition; }
            set
            {
                _dockedPosition = value;
                Dock = value == DockedPosition.Top ? DockStyle.Top : value == DockedPosition.Bottom ? DockStyle.Bottom
                    : value == DockedPosition.Left ? DockStyle.Left : DockStyle.Right;
                UpdateToolbar();
            }
        }

        public UltraToolbarsManager ToolbarsManager
        {
            get { return _manager; }
            set
            {
                _manager = value;
                value?.Register(this);
            }
        }

        internal void UpdateToolbar()
        {
            bool show = _manager != null && _manager.Visible && _dockedPosition == DockedPosition.Top && _manager.NavigationToolbar.Visible;
            if (show && _strip == null)
            {
                _strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden };
                _strip.Items.Add(new ToolStripButton("\u25C0", null, (s, e) => _manager.NavigationToolbar.Go(-1)) { Name = "Back" });
                _strip.Items.Add(new ToolStripButton("\u25B6", null, (s, e) => _manager.NavigationToolbar.Go(1)) { Name = "Forward" });
                Controls.Add(_strip);
            }
            if (_strip != null)
            {
                _strip.Items[0].Enabled = _manager.NavigationToolbar.CanGoBack;
                _strip.Items[1].Enabled = _manager.NavigationToolbar.CanGoForward;
                _strip.Visible = show;
            }
            if (_dockedPosition == DockedPosition.Top || _dockedPosition == DockedPosition.Bottom)
            {
                Height = show ? _strip.PreferredSize.Height : 0;
            }
            else
            {
                // Left and right dock areas always get width 0 in this stub, while Infragistics
                // sizes a dock area to the toolbars docked there.
                Width = 0;
            }
        }
    }
}
