/*
 * Runs the asphalt main screen as an activity. GetActivityPanel builds a MainPanel opened at the
 * tab given at construction, and SetSelection and the write-only Tab property raise events whose
 * MainSelectionEventArgs carry a string tag.
 */
using System;
using System.Windows.Forms;
using CalroVex.Asphalt.Panels;
using static CalroVex.Misc.CustomControls.AsphaltLabView;

namespace CalroVex.Asphalt
{
    public class MainSelectionEventArgs : EventArgs
    {
        public string Tag { get; set; }
    }

    public class AsphaltMain : ActivityHandlerBase
    {
        public override event EventHandler SelectionChanged;
        /// <summary>
        /// Used only when a panel is built; later Tab assignments raise TabChanged but do not
        /// change it.
        /// </summary>
        private readonly string _tab;

        public event EventHandler TabChanged;

        public AsphaltMain(AsphaltActivities activities, string tab)
            : base()
        {
            Activities = activities;
            _tab = tab;
        }

        public AsphaltActivities Activities { get; set; }

        public void SetSelection(string tag)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, new MainSelectionEventArgs() { Tag = tag });
        }

        /// <summary>
        /// Write-only: setting it raises TabChanged with the value as the tag and stores nothing.
        /// </summary>
        public string Tab
        {
            set
            {
                if (TabChanged != null)
                    TabChanged(this, new MainSelectionEventArgs() { Tag = value });
            }
        }

        public override bool IsRunning
        {
            // Always reports not running.
            get { return false; }
        }

        protected override int Stage { get; set; }

        public override Control GetActivityPanel()
        {
            // Each call builds a new panel, so callers get a fresh instance opened at the
            // constructor's tab.
            var panel = new MainPanel(this);
            panel.SetPanel(_tab);
            return panel;
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
        }
    }
}
