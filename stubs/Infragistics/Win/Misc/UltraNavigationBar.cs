// Stand-in for the Infragistics WinForms navigation bar (Infragistics.Win.Misc.UltraNavigationBar):
// a breadcrumb bar over a tree of locations. It shows the path to the selected location as
// buttons; clicking one lists that location's children (asked for once through
// InitializeLocations) and picking a child selects it (SelectedLocationChanged).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc.UltraWinNavigationBar;

namespace Infragistics.Win
{
    /// <summary>How a location's path is written; both forms join the texts from the root down with '\'.</summary>
    public enum FullPathFormat
    {
        Logical,
        Full
    }
}

namespace Infragistics.Win.Misc
{
    public class UltraNavigationBarLocationSettings
    {
        public Appearance Appearance { get; } = new Appearance();
    }

    /// <summary>A place in the navigation bar's tree.</summary>
    public class UltraNavigationBarLocation
    {
        internal UltraNavigationBarLocation(UltraNavigationBar bar, UltraNavigationBarLocation parent, string key, string text)
        {
            Bar = bar;
            Parent = parent;
            Key = key;
            Text = text;
            Locations = new UltraNavigationBarLocationsCollection(this);
        }

        internal UltraNavigationBar Bar { get; private set; }
        public UltraNavigationBarLocation Parent { get; private set; }
        public string Key { get; set; }
        public string Text { get; set; }
        public string DisplayText { get; set; }
        public UltraNavigationBarLocationsCollection Locations { get; private set; }
        public UltraNavigationBarLocationSettings Settings { get; } = new UltraNavigationBarLocationSettings();

        internal bool Initialized { get; set; }

        /// <summary>The texts from the root down to this location, joined with '\'.</summary>
        public string GetFullPath(FullPathFormat format)
        {
            var parts = new List<string>();
            for (UltraNavigationBarLocation l = this; l != null; l = l.Parent)
            {
                parts.Insert(0, l.Text);
            }
            // The format argument is never read here, so Logical and Full give the same text; in
            // the Infragistics control the format chooses which form of the path is returned.
            return string.Join(UltraNavigationBar.PathSeparator, parts);
        }

        public override string ToString()
        {
            return DisplayText ?? Text;
        }
    }

    public class UltraNavigationBarLocationsCollection : IEnumerable<UltraNavigationBarLocation>
    {
        private readonly List<UltraNavigationBarLocation> _items = new List<UltraNavigationBarLocation>();
        private readonly UltraNavigationBarLocation _owner;

        internal UltraNavigationBarLocationsCollection(UltraNavigationBarLocation owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public UltraNavigationBarLocation this[int index]
        {
            get { return _items[index]; }
        }

        public UltraNavigationBarLocation Add(string key, string text)
        {
            var location = new UltraNavigationBarLocation(_owner.Bar, _owner, key, text);
            _items.Add(location);
            return location;
        }

        internal void Clear()
        {
            _items.Clear();
        }

        public IEnumerator<UltraNavigationBarLocation> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class UltraNavigationBar : Control, ISupportInitialize
    {
        internal const string PathSeparator = "\\";

        private readonly FlowLayoutPanel _path = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = false };
        private UltraNavigationBarLocation _selectedLocation;

        public UltraNavigationBar()
        {
            RootLocation = new UltraNavigationBarLocation(this, null, string.Empty, string.Empty);
            _selectedLocation = RootLocation;
            EventManager = new UltraNavigationBarEventManager();
            Controls.Add(_path);
            Height = 24;
            ShowPath();
        }

        public UltraNavigationBarLocation RootLocation { get; private set; }

        public UltraNavigationBarEventManager EventManager { get; private set; }

        public int NonAutoSizeHeight
        {
            get { return Height; }
            set { Height = value; }
        }

        public UltraNavigationBarLocation SelectedLocation
        {
            get { return _selectedLocation; }
            set
            {
                if (value == null) return;
                if (value == _selectedLocation)
                {
                    ShowPath();
                    return;
                }
                _selectedLocation = value;
                ShowPath();
                if (EventManager.IsEnabled(UltraNavigationBarEventIds.SelectedLocationChanged))
                {
                    SelectedLocationChanged?.Invoke(this, new SelectedLocationChangedEventArgs(value));
                }
            }
        }

        public event InitializeLocationsHandler InitializeLocations;

        public event SelectedLocationChangedHandler SelectedLocationChanged;

        /// <summary>Selects the location at <paramref name="path"/> (texts or keys joined with '\', from the root);
        /// with <paramref name="populate"/> the children of each location on the way, and of the location itself, are asked for.</summary>
        public UltraNavigationBarLocation NavigateTo(string path, bool populate)
        {
            string[] parts = (path ?? string.Empty).Split(new[] { PathSeparator }, StringSplitOptions.None);
            UltraNavigationBarLocation location = RootLocation;
            int start = parts.Length > 0 && (parts[0] == RootLocation.Text || parts[0] == RootLocation.Key) ? 1 : 0;
            for (int i = start; i < parts.Length && location != null; i++)
            {
                if (populate) EnsureLocations(location);
                string part = parts[i];
                location = location.Locations.FirstOrDefault(l => l.Text == part) ?? location.Locations.FirstOrDefault(l => l.Key == part);
            }
            if (location == null) return null;
            if (populate) EnsureLocations(location);
            SelectedLocation = location;
            return location;
        }

        /// <summary>Asks for a location's children the first time they are needed.</summary>
        private void EnsureLocations(UltraNavigationBarLocation location)
        {
            if (location.Initialized) return;
            location.Initialized = true;
            if (EventManager.IsEnabled(UltraNavigationBarEventIds.InitializeLocations))
            {
                InitializeLocations?.Invoke(this, new InitializeLocationsEventArgs(location));
            }
        }

        /// <summary>Shows one button for each location from the root to the selected one.</summary>
        private void ShowPath()
        {
            _path.SuspendLayout();
            foreach (Control old in _path.Controls.Cast<Control>().ToList())
            {
                old.Dispose();
            }
            var chain = new List<UltraNavigationBarLocation>();
            for (UltraNavigationBarLocation l = _selectedLocation; l != null; l = l.Parent)
            {
                chain.Insert(0, l);
            }
            foreach (UltraNavigationBarLocation location in chain)
            {
                var button = new Button
                {
                    Text = location.ToString() + " \u25B8",
                    AutoSize = true,
                    FlatStyle = FlatStyle.Flat,
                    Image = location.Settings.Appearance.Image as Image,
                    ImageAlign = ContentAlignment.MiddleLeft,
                    TextImageRelation = TextImageRelation.ImageBeforeText,
                    Margin = new Padding(0),
                    Tag = location
                };
                button.FlatAppearance.BorderSize = 0;
                button.Click += OnPathButtonClick;
                _path.Controls.Add(button);
            }
            _path.ResumeLayout();
        }

        private void OnPathButtonClick(object sender, EventArgs e)
        {
            var button = (Button)sender;
            var location = (UltraNavigationBarLocation)button.Tag;
            EnsureLocations(location);
            var menu = new ContextMenuStrip();
            foreach (UltraNavigationBarLocation child in location.Locations)
            {
                UltraNavigationBarLocation target = child;
                var item = new ToolStripMenuItem(child.ToString(), child.Settings.Appearance.Image as Image);
                item.Click += (s, a) => SelectedLocation = target;
                menu.Items.Add(item);
            }
            if (menu.Items.Count == 0)
            {
                SelectedLocation = location;
                menu.Dispose();
                return;
            }
            menu.Closed += (s, a) => BeginInvoke(new Action(menu.Dispose));
            menu.Show(button, new Point(0, button.Height));
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}

namespace Infragistics.Win.Misc.UltraWinNavigationBar
{
    public enum UltraNavigationBarEventIds
    {
        InitializeLocations,
        SelectedLocationChanged
    }

    /// <summary>Switches the navigation bar's events off and on.</summary>
    public class UltraNavigationBarEventManager
    {
        private readonly HashSet<UltraNavigationBarEventIds> _disabled = new HashSet<UltraNavigationBarEventIds>();

        public void Disable(UltraNavigationBarEventIds id)
        {
            _disabled.Add(id);
        }

        public void Enable(UltraNavigationBarEventIds id)
        {
            _disabled.Remove(id);
        }

        public bool IsEnabled(UltraNavigationBarEventIds id)
        {
            return !_disabled.Contains(id);
        }
    }

    public class InitializeLocationsEventArgs : EventArgs
    {
        public InitializeLocationsEventArgs(UltraNavigationBarLocation parentLocation)
        {
            ParentLocation = parentLocation;
        }

        public UltraNavigationBarLocation ParentLocation { get; private set; }
    }

    public class SelectedLocationChangedEventArgs : EventArgs
    {
        public SelectedLocationChangedEventArgs(UltraNavigationBarLocation selectedLocation)
        {
            SelectedLocation = selectedLocation;
        }

        public UltraNavigationBarLocation SelectedLocation { get; private set; }
    }

    public delegate void InitializeLocationsHandler(object sender, InitializeLocationsEventArgs e);

    public delegate void SelectedLocationChangedHandler(object sender, SelectedLocationChangedEventArgs e);
}
