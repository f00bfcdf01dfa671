using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.GeneralUI
{
    /// <summary>
    /// A row of a DescriptionListView: its text is the description, and the derived row sets the
    /// control that edits its setting and raises SettingsChanged through OnSettingsChanged.
    /// Disposing the row disposes that control.
    /// </summary>
    public class DescriptionListViewItem : ListViewItem, IDisposable
    {
        public DescriptionListViewItem(string description)
            : base(description ?? string.Empty)
        {
        }

        public event EventHandler SettingsChanged;

        public string Description
        {
            get { return Text; }
            set { Text = value ?? string.Empty; }
        }

        public Control EmbeddedControl { get; protected set; }

        protected void OnSettingsChanged()
        {
            EventHandler handler = SettingsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing && EmbeddedControl != null)
            {
                EmbeddedControl.Dispose();
                EmbeddedControl = null;
            }
        }
    }
}
