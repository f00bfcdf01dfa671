/*
 * Lets the user repoint data files whose folder was moved. The form lists, sorted and without
 * duplicates, the folders that the HistoryLocation rows record in Doc Path. Clicking Change or
 * double-clicking an entry asks for the new folder and rewrites the Doc Path of each row under the
 * old folder, keeping its path relative to that folder. The list is then filled again from the
 * table. The updates run on the shared DatabaseViewerForm connection, which is opened here if it
 * is closed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Devart.Data.Universal;

namespace ZalsaNex
{
    /// <summary>
    /// "Change Folders" of the local cache's HistoryLocation table: lists the folders the data
    /// files are recorded in, and moves every [Doc Path] under a chosen folder to a new folder
    /// (for data files that were moved on the lab PC).
    /// </summary>
    public class CheckFolderForm : Form
    {
        private readonly ListBox lstFolders;
        private readonly Button btnChange;
        private readonly Button btnClose;

        public CheckFolderForm(DatabaseViewerForm viewerForm)
        {
            Text = @"Change Folders";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(520, 300);

            lstFolders = new ListBox
            {
                Left = 12, Top = 12, Width = 496, Height = 240,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            btnChange = new Button
            {
                Text = @"Change...", Left = 352, Top = 262, Width = 75,
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right
            };
            btnClose = new Button
            {
                Text = @"Close", Left = 433, Top = 262, Width = 75, DialogResult = DialogResult.Cancel,
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right
            };
            btnChange.Click += btnChange_Click;
            // A double-click on an entry runs the same change as the button.
            lstFolders.DoubleClick += btnChange_Click;

            Controls.Add(lstFolders);
            Controls.Add(btnChange);
            Controls.Add(btnClose);
            CancelButton = btnClose;

            // The folder list is filled when the form loads, so it reflects the table at the
            // moment the form opens.
            Load += (sender, e) => FillFolders();
        }

        private DataTable GetLocations()
        {
            return DataBaseHelper.GetLocationDataTable(out UniDataAdapter adaptor, "SELECT * FROM HistoryLocation");
        }

        private void FillFolders()
        {
            // Folders that differ only in case appear once, under the spelling met first.
            var folders = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in GetLocations().Rows)
            {
                var docPath = row["Doc Path"] as string;
                if (string.IsNullOrEmpty(docPath)) continue;
                var folder = Path.GetDirectoryName(docPath);
                // A null or empty directory name, as for a root path or a bare file name, adds no
                // entry.
                if (!string.IsNullOrEmpty(folder)) folders.Add(folder);
            }

            lstFolders.Items.Clear();
            foreach (var folder in folders)
                lstFolders.Items.Add(folder);
        }

        private void btnChange_Click(object sender, EventArgs e)
        {
            var oldFolder = lstFolders.SelectedItem as string;
            // Does nothing when no folder is selected.
            if (string.IsNullOrEmpty(oldFolder)) return;

            using (var folderBrowserDialog = new FolderBrowserDialog
            {
                Description = string.Format(@"Please select the folder that now holds the data files of {0}", oldFolder),
                SelectedPath = Directory.Exists(oldFolder) ? oldFolder : string.Empty,
                ShowNewFolderButton = false
            })
            {
                if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK) return;

                Cursor = Cursors.WaitCursor;
                try
                {
                    ChangeFolder(oldFolder, folderBrowserDialog.SelectedPath);
                }
                finally
                {
                    // Restored even if an update throws.
                    Cursor = Cursors.Default;
                }
            }

            // Reached only after a change attempt, so the moved folder shows under its new name.
            FillFolders();
        }

        // Every file recorded directly in oldFolder or below it keeps its relative path under
        // newFolder.
        private void ChangeFolder(string oldFolder, string newFolder)
        {
            var conn = DatabaseViewerForm.OleConn;
            if (conn.State == ConnectionState.Closed)
                conn.Open();

            // The trailing backslash keeps sibling folders out: oldFolder C:\Data gives the prefix
            // C:\Data\, which matches C:\Data\sub\a.tga but not C:\Data2\a.tga.
            var prefix = oldFolder.TrimEnd('\\') + "\\";
            // One command is reused for every row; its parameters are cleared before each update.
            using (var command = new UniCommand("UPDATE HistoryLocation SET [Doc Path] = @DocPath WHERE [DocGuid] = @DocGuid", conn))
            {
                foreach (DataRow row in GetLocations().Rows)
                {
                    var docPath = row["Doc Path"] as string;
                    if (string.IsNullOrEmpty(docPath) ||
                        !docPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) continue;

                    command.Parameters.Clear();
                    // The part after the prefix is kept: C:\Data\sub\a.tga moved to D:\New becomes
                    // D:\New\sub\a.tga.
                    command.Parameters.AddWithValue("@DocPath", Path.Combine(newFolder, docPath.Substring(prefix.Length)));
                    // Each update targets a single row by its DocGuid.
                    command.Parameters.AddWithValue("@DocGuid", row["DocGuid"]);
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
