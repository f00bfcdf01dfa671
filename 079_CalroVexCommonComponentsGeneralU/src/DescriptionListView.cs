using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.GeneralUI
{
    /// <summary>
    /// Details list whose rows each show an editable description in TextColumn and, in
    /// EmbeddedControlColumn, a control of the derived list that edits the row's setting. Rows are
    /// DescriptionListViewItems; SettingsChanged is raised when any row's setting or description
    /// changes.
    /// </summary>
    public class DescriptionListView : EmbeddedControlsListView
    {
        private ImageList _rowHeightImageList;

        public DescriptionListView()
        {
            View = View.Details;
            FullRowSelect = true;
            LabelEdit = true;
            UseCompatibleStateImageBehavior = false;
            TextColumn = new ColumnHeader();
        }

        /// <summary>
        /// Raised when the setting or the description of a row changes.
        /// </summary>
        public event EventHandler SettingsChanged;

        /// <summary>
        /// The column of the descriptions (the items' text).
        /// </summary>
        protected ColumnHeader TextColumn { get; private set; }

        /// <summary>
        /// The column that holds each row's embedded control; set by the derived list.
        /// </summary>
        protected ColumnHeader EmbeddedControlColumn { get; set; }

        /// <summary>
        /// Makes every row rowHeight pixels high, so the embedded controls fit.
        /// </summary>
        protected void SetImageList(int rowHeight)
        {
            if (_rowHeightImageList != null)
            {
                _rowHeightImageList.Dispose();
            }
            _rowHeightImageList = new ImageList { ImageSize = new Size(1, Math.Max(1, Math.Min(256, rowHeight))) };
            SmallImageList = _rowHeightImageList;
        }

        /// <summary>
        /// Removes every row with its embedded control.
        /// </summary>
        protected void ClearItems()
        {
            foreach (ListViewItem listViewItem in Items)
            {
                var item = listViewItem as DescriptionListViewItem;
                if (item != null)
                {
                    item.SettingsChanged -= ListViewItemSettingsChanged;
                    if (item.EmbeddedControl != null)
                    {
                        RemoveEmbeddedControl(item.EmbeddedControl);
                    }
                    item.Dispose();
                }
            }
            Items.Clear();
        }

        protected void ListViewItemSettingsChanged(object sender, EventArgs e)
        {
            OnSettingsChanged();
        }

        protected virtual void OnSettingsChanged()
        {
            EventHandler handler = SettingsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override void OnAfterLabelEdit(LabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            // A null label means the edit was cancelled.
            if (!e.CancelEdit && e.Label != null)
            {
                var item = Items[e.Item] as DescriptionListViewItem;
                if (item != null)
                {
                    item.Description = e.Label;
                }
                OnSettingsChanged();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ClearItems();
                if (_rowHeightImageList != null)
                {
                    _rowHeightImageList.Dispose();
                    _rowHeightImageList = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
