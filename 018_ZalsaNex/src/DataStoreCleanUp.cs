/*
 * Lets a user pick an instrument by serial number, then shows that instrument's TAShare network
 * folders and its PostgreSQL tables as two trees, and deletes files or table rows on request.
 * Selecting a serial logs on to the share, fills the folder tree recursively from disk, then
 * connects to the database and lists each table as "name(rowcount)". Per-node Protect and Hide
 * flags live in a static dictionary keyed by node path cut at the first '('; it is loaded from an
 * XML file in the constructor and written back after changes. A floating delete button is moved
 * onto whichever tree the mouse hovers over and acts on the hovered node, while the Clear buttons
 * act on a whole tree and skip protected items. The instrument list is built when the form is
 * first shown, by running a discovery listener for about ten seconds.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Win32;
using Infragistics.Win.UltraWinGrid;

using Devart.Data.Universal;

using QuadaRio;

namespace ZalsaNex
{
    public class DataStoreCleanUp : System.Windows.Forms.Form
    {
        /// <summary>
        /// Serial whose share logon last succeeded; reselecting the same non-empty text is ignored,
        /// and the database tree is built from this value rather than from the combo text.
        /// </summary>
        string lastSerialNo = string.Empty;
        /// <summary>
        /// Node the floating delete button acts on; reset to null after a delete, and when the
        /// mouse hovers over a file or an empty folder.
        /// </summary>
        TreeNode hoveredNode = null;

        /// <summary>
        /// Holds the table list only while FillInstrumentDatabaseTreeView runs.
        /// </summary>
        DataTable dataTable = null;
        /// <summary>
        /// Static, so one connection is shared by every instance; DataBaseHelper receives it by
        /// ref, and each delete pass closes it afterwards.
        /// </summary>
        static UniConnection pgConnInst = null;
        static UniConnection oleConn = null;
        UniDataAdapter pgAdaptor;
        UniDataAdapter oleAdaptor;

        /// <summary>
        /// Protect/Hide map, static and shared by every instance; keys are paths cut at the first
        /// '(', so "history(12)" and "history(0)" map to the same entry.
        /// </summary>
        static DictionarySr<string, TreeNodeAttributes> nodeAttributeDic = null;
        static string attributeInfoPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                    + "\\CalroVex\\InstrumentInfoCache\\InHouseNodeAttributeDic.xml";

        /// <summary>
        /// Tables kept when ShowDefaultItems is on; compared against the lower-cased table name.
        /// </summary>
        string[] defaultDBTableList = new string[] { "history", "instrumentlog", "tgacalibration", "tgaweightcalibration",
                                                  "dsccalibration", "sdtcalibration", "sacalibration"};
        /// <summary>
        /// Folder names kept when ShowDefaultItems is on; names ending in _8080 or _8081 also pass.
        /// </summary>
        string[] defaultInstFolders = new string[] { "_8080", "_8081", "damelvotor", "designsequences", "favoriteprocedures",
                                           "misc", "templates", "calibration", "modulated", "standard"};

        /// <summary>
        /// True when a tree's root attribute is not Visible; a fill then skips every node whose own
        /// attribute is not Visible.
        /// </summary>
        private bool hideInstFileNodes = false;
        private bool hideInstDBNodes = false;
        private bool hideLocalFileNodes = false;
        /// <summary>
        /// Set when a fill resets a hidden flag to visible, so the map is written once after the
        /// fill.
        /// </summary>
        private bool needSaveAttribute = false;

        public DataStoreCleanUp()
        {
            InitializeComponent();

            //Remove tabpage for local storages until it is enabled later
            tabControl1.TabPages.Remove(tabPageLocalFolders);

            // The map must be loaded before any fill, because GetNodeAttribute and
            // IsUnderProtectedFolder read it directly.
            nodeAttributeDic = DatabaseViewerForm.DeserializeXmlDocToObject<DictionarySr<string, TreeNodeAttributes>>(attributeInfoPath);
            // Starts the floating button as a child of the folder tree so its Bounds are in tree
            // coordinates; treeNodeMouseHover later moves it to the hovered tree.
            treeInstFolders.Controls.Add(btnFloatDelete);
        }

        private void OnFormLoad(object sender, System.EventArgs e)
        {
            
        }

        private void btnBrowseInstruments_Click(object sender, EventArgs e)
        {
            // Drops the discovered-instrument menu just below the label.
            contextMenuInstrumentList.Show(label1, new Point(0, label1.Height));
        }

        private void contextMenuInstrumentList_Click(object sender, ToolStripItemClickedEventArgs e)
        {
            // Menu items are read as "text [serial]": the serial runs from after the '[' to the
            // character before the last one. Example "Unit A [X123]": start 7, length 13,
            // Substring(8, 4) gives "X123". A '[' at index 0, or no '[', clears the text.
            int start = e.ClickedItem.Text.IndexOf("[");
            if (start > 0)
            {
                cmbHostSerialNos.Text = e.ClickedItem.Text.Substring(start + 1, e.ClickedItem.Text.Length - start - 2);
                // The selection handler is called directly so the instrument loads; it returns
                // early if the text equals lastSerialNo.
                this.cmbHostSerialNos_SelectedIndexChanged(cmbHostSerialNos, EventArgs.Empty);
            }
            else
                cmbHostSerialNos.Text = "";
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            // Clears folders, then databases, then local storage; only the folder step asks for
            // confirmation.
            this.btnClearInstFolders_Click(this.btnClearInstFolders, EventArgs.Empty);
            this.btnClearDatabases_Click(this.btnClearDatabases, EventArgs.Empty);
            this.btnClearLocalFolders_Click(this.btnClearLocalFolders, EventArgs.Empty);
        }

        private void btnClearInstFolders_Click(object sender, EventArgs e)
        {
            // Nothing has been loaded yet.
            if (treeInstFolders.Nodes.Count == 0)
                return;

            if (MessageBox.Show("The files inside TAShare folder and its subfolders will be permanently deleted. Are you sure you want to continue?",
                                "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                // Only the root is cleared, which covers every unprotected file under TAShare.
                ClearInstFolderContent(treeInstFolders.Nodes[0]);

                // The refill replaced the tree's nodes, so the old hovered node no longer belongs
                // to it.
                hoveredNode = null;
            }
        }

        private void btnClearDatabases_Click(object sender, EventArgs e)
        {
            if (treeInstDatabases.Nodes.Count == 0)
                return;

            // Only table nodes under the root are visited; protected tables are skipped.
            foreach (TreeNode node in treeInstDatabases.Nodes[0].Nodes)
                if (!GetNodeAttribute(node).Protected)
                    ClearDBTableContent(node, pgConnInst);

            // ClearDBTableContent opens the connection when it is closed but leaves closing it to
            // the caller.
            pgConnInst.Close();

            // Rebuilding the tree refreshes every row count and the table list.
            FillInstrumentDatabaseTreeView();
        }

        private void btnClearLocalFolders_Click(object sender, EventArgs e)
        {
            ;
        }

        /// <summary>
        /// Deletes every file below the node's folder at any depth, skips files under a protected
        /// folder, and skips read-only files while the checkbox is ticked; folders themselves are
        /// left in place. A node without children, such as a file or an empty folder, returns
        /// without any change. Afterwards the node's subtree is rebuilt from disk.
        /// </summary>
        private void ClearInstFolderContent(TreeNode node)
        {
            if (node.Nodes.Count == 0)
                return;

            // FullPath equals the disk path because the root node's text is the UNC share path and
            // the tree joins nodes with a backslash.
            string[] filePaths = Directory.GetFiles(node.FullPath, "*.*", SearchOption.AllDirectories);

            foreach (string path in filePaths)
            {
                if (IsUnderProtectedFolder(path, node.FullPath))
                    continue;

                FileAttributes attribs = File.GetAttributes(path);
                // With "Keep Read-only Files" unticked, the read-only bit is cleared first so
                // File.Delete can remove the file; with it ticked, read-only files are skipped.
                if (chkKeepInstReadOnlyFiles.Checked == false && (attribs & FileAttributes.ReadOnly) != 0)
                { 
                    attribs &= ~FileAttributes.ReadOnly;
                    File.SetAttributes(path, attribs);
                }
                else if ((attribs & FileAttributes.ReadOnly) != 0)
                {
                    continue;
                }

                File.Delete(path);
            }

            // Rebuilding from disk makes the tree show only what remains.
            node.Nodes.Clear();
            FillFoldersToTree(node, treeInstFolders, node.FullPath);
            btnFloatDelete.Visible = false;
        }

        /// <summary>
        /// Walks up from the file's folder and returns true at the first folder marked Protected.
        /// Example: file ...\misc\a\f.txt with root ...\misc checks ...\misc\a and then ...\misc,
        /// and stops once the path is shorter than the root. Folders above the root are never
        /// checked.
        /// </summary>
        private static bool IsUnderProtectedFolder(string filePath, string rootPath)
        {
            string dir = Path.GetDirectoryName(filePath);
            while (!string.IsNullOrEmpty(dir) && dir.Length >= rootPath.Length)
            {
                TreeNodeAttributes attrib;
                // The lookup cuts at '(' to match how GetNodeAttribute builds its keys.
                if (nodeAttributeDic.TryGetValue(dir.Split(new char[] { '(' })[0], out attrib) && attrib != null && attrib.Protected)
                    return true;
                dir = Path.GetDirectoryName(dir);
            }
            return false;
        }

        private void cmbHostSerialNos_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Closes the instrument menu and repaints before the slow network work starts.
            contextMenuInstrumentList.Close();
            this.Update();

            if (cmbHostSerialNos.Text == lastSerialNo && !string.IsNullOrEmpty(lastSerialNo))
                return;

            // A selected list item wins; otherwise the typed text is used.
            string serialNo = cmbHostSerialNos.SelectedItem == null ? cmbHostSerialNos.Text : cmbHostSerialNos.SelectedItem as string;
            if (string.IsNullOrEmpty(serialNo))
                return;
            DatabaseViewerForm.AddNewItemToComboBox(cmbHostSerialNos);

            INST_ACCESS sub;
            // Only serials found by discovery have an address, so an unknown serial does nothing.
            // The lookup uses the combo text.
            if (DatabaseViewerForm.SubInfoDic.TryGetValue(cmbHostSerialNos.Text, out sub))
            {
                this.Cursor = Cursors.WaitCursor;

                // UNC root built from the instrument's dotted IP address and the TAShare share.
                string rootPath = string.Format("\\\\{0}\\TAShare", sub.dotIP);
                bool bLogonSuccess;
                // On a failed logon nothing is refreshed and lastSerialNo is left unchanged, so
                // selecting the same serial again retries the logon.
                if (!DataBaseHelper.LogonInstrumentShare(rootPath, "YOUR_SHARE_USER", "YOUR_SHARE_PASSWORD", out bLogonSuccess))
                {
                    this.Cursor = Cursors.Default;
                    return;
                }
                FillInstrumentFolderTreeView();
                // Must be set before FillInstrumentDatabaseTreeView, which reads lastSerialNo and
                // not the combo.
                lastSerialNo = serialNo;

                FillInstrumentDatabaseTreeView();

                // Saves the combo list and the last serial for the next session.
                SaveAppSettings();
                this.Cursor = Cursors.Default;
            }
        }

        private void btnFloatDelete_Click(object sender, EventArgs e)
        {
            if (hoveredNode == null)
                return;

            // A protected item is refused before the confirmation prompt appears.
            if (GetNodeAttribute(hoveredNode).Protected)
            {
                MessageBox.Show("The content of the selected item is protected and therefore, the operation is canceled.", "Warning",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The prompt's default button is No.
            if (MessageBox.Show("The content of the selected item will be permanently deleted. Do you really want to continue?",
                                "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                return;

            btnFloatDelete.Visible = false;

            // The action depends on the tab whose tree holds the hovered node.
            if (tabControl1.SelectedTab.Name == "tabPageInstFolder")
            {
                ClearInstFolderContent(hoveredNode);
            }
            else if (tabControl1.SelectedTab.Name == "tabPageInstDataBase")
            {
                ClearDBTableContent(hoveredNode, pgConnInst);
                // Closes the connection opened by ClearDBTableContent.
                pgConnInst.Close();
            }
            else if (tabControl1.SelectedTab.Name == "tabPageLocalFolders")
            {

            }

            hoveredNode = null;
        }

        /// <summary>
        /// Records the hovered node, decides whether the floating button shows, and places the
        /// button just right of the node's label.
        /// </summary>
        private void treeNodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
        {
            hoveredNode = e.Node;

            if (tabControl1.SelectedTab.Name == "tabPageInstFolder")
            {
                // Only folders with children get the button; files and empty folders hide it and
                // clear hoveredNode.
                if (Directory.Exists(e.Node.FullPath) && e.Node.Nodes.Count > 0)
                {
                    btnFloatDelete.Visible = true;
                    // Only unprotected nodes get a tooltip here; btnFloatDelete_VisibleChanged
                    // sets the image and tooltip for protected ones.
                    if (!GetNodeAttribute(e.Node).Protected)
                        toolTip1.SetToolTip(btnFloatDelete, String.Format("Clear files in folder {0} and its subfolders", e.Node.Text));
                }
                else
                {
                    btnFloatDelete.Visible = false;
                    hoveredNode = null;
                }
            }
            else if (tabControl1.SelectedTab.Name == "tabPageInstDataBase")
            {
                // Every database node, the root included, gets the button.
                btnFloatDelete.Visible = true;
                toolTip1.SetToolTip(btnFloatDelete, String.Format("Clear data in table {0}.", e.Node.Text));
            }
            else if (tabControl1.SelectedTab.Name == "tabPageLocalFolders")
            {

            }

            TreeView tv = sender as TreeView;
            // Moves the button onto the hovered tree so its Bounds are relative to that tree;
            // adding a control to a new parent removes it from the old one.
            tv.Controls.Add(btnFloatDelete);

            // 4 px right of the label's end and 1 px above its top.
            Rectangle rect = new Rectangle(new System.Drawing.Point(e.Node.Bounds.Left + e.Node.Bounds.Width + 4, e.Node.Bounds.Top - 1), btnFloatDelete.Size);
            btnFloatDelete.Bounds = rect;
        }

        private void treeNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            (sender as TreeView).SelectedNode = e.Node;
            // The made-up event args carry an Unknown action, so UpdateImage can only reach its
            // file-icon branch.
            UpdateImage(sender, new TreeViewEventArgs(e.Node));
        }

        /// <summary>
        /// Image indexes follow imageList1: 0 closed folder, 1 open folder, 2 document.
        /// </summary>
        private void UpdateImage(object sender, TreeViewEventArgs e)
        {
            if (e.Action == TreeViewAction.Collapse)
            {
                e.Node.ImageIndex = 0;
                btnFloatDelete.Visible = false;
            }
            else if (e.Action == TreeViewAction.Expand)
            {
                e.Node.ImageIndex = 1;
                btnFloatDelete.Visible = false;
            }
            else if (tabControl1.SelectedTab.Name == "tabPageInstFolder")
            {
                // Each File.Exists call goes over the network share.
                if (File.Exists(e.Node.FullPath))
                    e.Node.ImageIndex = 2;
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            btnFloatDelete.Visible = false;
            TreeView tree = GetTreeView(tabControl1.SelectedTab);

            if (tabControl1.SelectedTab.Name == "tabPageInstFolder")
            {
                // With no selection, or the root (whose text ends in TAShare) selected, the whole
                // share is reloaded; otherwise only the selected node's subtree.
                if (tree.SelectedNode == null || tree.SelectedNode.Text.EndsWith("TAShare"))
                    FillInstrumentFolderTreeView();
                else
                    FillFoldersToTree(tree.SelectedNode, tree, tree.SelectedNode.FullPath);
            }
            else if (tabControl1.SelectedTab.Name == "tabPageInstDataBase")
                FillInstrumentDatabaseTreeView();
            else if (tabControl1.SelectedTab.Name == "tabPageLocalFolders")
                Debug.Assert(false);
            // A fill may have reset hidden flags to visible; the map is written so the change
            // persists.
            if (needSaveAttribute)
            {
                DatabaseViewerForm.SerializeObjectToXmlFile<DictionarySr<string, TreeNodeAttributes>>(attributeInfoPath, nodeAttributeDic);
                needSaveAttribute = false;
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores tab changes made before the form is shown.
            if (!this.Visible)
                return;

            TabControl tab = sender as TabControl;
            TreeView tree = GetTreeView(tab.SelectedTab);

            // Each tree is filled when it is first shown; after that only Refresh reloads it.
            if (tree.Nodes.Count > 0)
                return;

            if (tab.SelectedTab.Name == "tabPageInstFolder")
                FillInstrumentFolderTreeView();
            else if (tab.SelectedTab.Name == "tabPageInstDataBase")
                FillInstrumentDatabaseTreeView();
        }

        private void btnFloatDelete_MouseLeave(object sender, EventArgs e)
        {
            (sender as Button).Visible = false;
        }

        private void btnFloatDelete_VisibleChanged(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            // A node dropped by a refill has a null TreeView and is ignored.
            if (hoveredNode == null || !btnFloatDelete.Visible || hoveredNode.TreeView == null)
                return;

            // bProtected is true when the node is not protected; such nodes get the garbage image,
            // protected ones the warning image and tooltip.
            bool bProtected = !GetNodeAttribute(hoveredNode).Protected;
            btn.Image = bProtected ? global::ZalsaNex.Properties.Resources.garbage : global::ZalsaNex.Properties.Resources.warning;
            if (!bProtected)
                toolTip1.SetToolTip(btn, "The content is protected");
        }

        /// <summary>
        /// Flips Protect on the selected node. When the Tag came from GetNodeAttribute, it is the
        /// same object stored in the map, so setting it updates the map. The following
        /// GetNodeAttribute call recolours the node red or black. The map is then saved at once.
        /// </summary>
        private void protectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeView treeView = GetTreeView(tabControl1.SelectedTab);
            if (treeView.SelectedNode == null)
                return;

            if(treeView.SelectedNode.Tag == null)
                treeView.SelectedNode.Tag = new TreeNodeAttributes();

            ToolStripMenuItem item = sender as ToolStripMenuItem;
            item.Checked = !(sender as ToolStripMenuItem).Checked;
            (treeView.SelectedNode.Tag as TreeNodeAttributes).Protected = item.Checked;
            GetNodeAttribute(treeView.SelectedNode);
            DatabaseViewerForm.SerializeObjectToXmlFile<DictionarySr<string, TreeNodeAttributes>>(attributeInfoPath, nodeAttributeDic);
            btnFloatDelete.Visible = false;
        }

        /// <summary>
        /// Marks the selected node not visible and removes it from the tree. The root's attribute
        /// is also set to not visible, which puts the tree into hide mode for later fills, so
        /// hidden nodes stay out of the tree.
        /// </summary>
        private void hideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeView treeView = GetTreeView(tabControl1.SelectedTab);
            if (treeView.SelectedNode == null)
                return;

            if (treeView.SelectedNode.Tag == null)
                treeView.SelectedNode.Tag = new TreeNodeAttributes();

            ToolStripMenuItem item = sender as ToolStripMenuItem;
            item.Checked = !(sender as ToolStripMenuItem).Checked;
            TreeNodeAttributes attrib = treeView.SelectedNode.Tag as TreeNodeAttributes;
            attrib.Visible = !item.Checked;
            if (!GetNodeAttribute(treeView.SelectedNode).Visible)
                treeView.SelectedNode.Remove();
            GetNodeAttribute(treeView.Nodes[0], treeView.Nodes[0].FullPath).Visible = false;

            DatabaseViewerForm.SerializeObjectToXmlFile<DictionarySr<string, TreeNodeAttributes>>(attributeInfoPath, nodeAttributeDic);
            btnFloatDelete.Visible = false;
        }

        private void showDefaultItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Flips the default-subset filter, saves it, and rebuilds both trees with it.
            Properties.Settings.Default.ShowDefaultItems = !Properties.Settings.Default.ShowDefaultItems;
            Properties.Settings.Default.Save();
            FillInstrumentFolderTreeView();
            FillInstrumentDatabaseTreeView();
        }

        /// <summary>
        /// Acts only while the root is hidden, which is hide mode. Making the root visible turns
        /// hide mode off; the refill then adds every hidden node back and resets its flag to
        /// visible, and the map is saved.
        /// </summary>
        private void showHiddenItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeView treeView = GetTreeView(tabControl1.SelectedTab);
            if (treeView.Nodes.Count == 0)
                return;

            TreeNodeAttributes attrib = GetNodeAttribute(treeView.Nodes[0]);
            if (attrib.Visible)
                return;

            attrib.Visible = !attrib.Visible;
            if (tabControl1.SelectedTab.Name == "tabPageInstFolder")
            {
                hideInstFileNodes = !attrib.Visible;
                FillInstrumentFolderTreeView();
            }
            else if(tabControl1.SelectedTab.Name == "tabPageInstDataBase")
            {
                hideInstDBNodes = !attrib.Visible;
                FillInstrumentDatabaseTreeView();
            }
            else if (tabControl1.SelectedTab.Name == "tabPageLocalFolders")
            {
                hideLocalFileNodes = !attrib.Visible;
                Debug.Assert(false);
            }

            DatabaseViewerForm.SerializeObjectToXmlFile<DictionarySr<string, TreeNodeAttributes>>(attributeInfoPath, nodeAttributeDic);
            btnFloatDelete.Visible = false;
        }

        /// <summary>
        /// Cancels the menu for file nodes on the folder tab. On a root node only the Show Hidden
        /// and Show Default entries appear. Check marks follow the node's Tag.
        /// </summary>
        private void popupMenu_Opening(object sender, CancelEventArgs e)
        {
            TreeView treeView = GetTreeView(tabControl1.SelectedTab);
            if (treeView.SelectedNode == null)
                return;

            if(tabControl1.SelectedTab.Name == "tabPageInstFolder" && !Directory.Exists(treeView.SelectedNode.FullPath))
            {
                e.Cancel = true;
                return;
            }

            // enabled is true for a root node, and hides the per-node entries.
            bool enabled = treeView.SelectedNode.Parent == null;
            protectToolStripMenuItem.Visible = !enabled;
            hideToolStripMenuItem.Visible = !enabled;
            toolStripSeparator1.Visible = !enabled;

            if (treeView.SelectedNode.Tag != null)
            {
                TreeNodeAttributes attrib = treeView.SelectedNode.Tag as TreeNodeAttributes;
                protectToolStripMenuItem.Checked = attrib.Protected;
                hideToolStripMenuItem.Checked = !attrib.Visible;
                showDefaultItemsToolStripMenuItem.Checked = Properties.Settings.Default.ShowDefaultItems;
            }
        }

        /// <summary>
        /// Deletes every row of the table named by the node text before '(', then recounts and
        /// relabels. Example "history(12)" runs a delete on "history" and becomes "history(0)".
        /// Nodes already showing "(0)" are skipped, and the root node hands off to
        /// btnClearDatabases_Click. Opens the connection if it is closed but leaves closing it to
        /// the caller, and returns the rows left.
        /// </summary>
        private int ClearDBTableContent(TreeNode node, UniConnection pgConnInst)
        {
            if (node == null || treeInstDatabases.Nodes.Count == 0)
                return 0;

            if (node.Text.EndsWith("(0)"))
                return 0;

            if (node.Text == treeInstDatabases.Nodes[0].Text)
            {
                this.btnClearDatabases_Click(this.btnClearDatabases, EventArgs.Empty);
                return 0;
            }

            string table = node.Text.Split(new char[] { '(' })[0];

            UniCommand pgCommand = new UniCommand(string.Format("delete from {0}", QuoteIdentifier(table)), pgConnInst);
            if (pgConnInst.State == ConnectionState.Closed)
                pgConnInst.Open();

            int rowsEffected = pgCommand.ExecuteNonQuery();
            // The label is built from a fresh COUNT(*), not from the ExecuteNonQuery result.
            int rows = GetRowsInTable(table);
            node.Text = String.Format("{0}({1})", table, rows);

            return rows;
        }

        /// <summary>
        /// Wraps each dot-separated part in double quotes and doubles any quote inside it, so
        /// public.my"t becomes "public"."my""t". Quoted PostgreSQL names match case exactly. Null
        /// or empty input is returned as is.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;

            string[] parts = name.Split('.');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = "\"" + parts[i].Replace("\"", "\"\"") + "\"";
            return string.Join(".", parts);
        }

        /// <summary>
        /// Returns the page's first TreeView child, or null if it has none.
        /// </summary>
        private TreeView GetTreeView(TabPage page)
        {
            foreach (Control ctrl in page.Controls)
            {
                if (ctrl is TreeView)
                    return ctrl as TreeView;
            }

            return null;
        }

        /// <summary>
        /// Loads the saved instrument list into the combo with no item selected, then runs the
        /// selection handler.
        /// </summary>
        private void FillHostSerialNoComboBox()
        {
            int index = -1;

            cmbHostSerialNos.Items.Clear();

            for (int i = 0; i < Properties.Settings.Default.InstList.Count; i++)
            {
                int x = cmbHostSerialNos.Items.Add(Properties.Settings.Default.InstList[i]);
            }

            cmbHostSerialNos.SelectedIndex = index;
            this.cmbHostSerialNos_SelectedIndexChanged(cmbHostSerialNos, EventArgs.Empty);
        }

        /// <summary>
        /// Rebuilds the folder tree for the serial in the combo. The root node is the UNC share
        /// path, the whole depth is read recursively, and only the root is left expanded. An
        /// unknown serial or empty address leaves the tree cleared.
        /// </summary>
        private void FillInstrumentFolderTreeView()
        {
            if (!String.IsNullOrEmpty(cmbHostSerialNos.Text))
            {
                treeInstFolders.Nodes.Clear();
                INST_ACCESS guidOrIp;

                DatabaseViewerForm.SubInfoDic.TryGetValue(cmbHostSerialNos.Text, out guidOrIp);
                if (string.IsNullOrEmpty(guidOrIp.dotIP))
                    return;
                this.Cursor = Cursors.WaitCursor;
                // Holds back repainting during the recursive fill.
                treeInstFolders.BeginUpdate();
                FillFoldersToTree(null, treeInstFolders, string.Format("\\\\{0}\\TAShare", guidOrIp.dotIP));

                if (needSaveAttribute)
                {
                    DatabaseViewerForm.SerializeObjectToXmlFile<DictionarySr<string, TreeNodeAttributes>>(attributeInfoPath, nodeAttributeDic);
                    needSaveAttribute = false;
                }

                treeInstFolders.CollapseAll();
                if(treeInstFolders.Nodes.Count > 0)
                    treeInstFolders.Nodes[0].Expand();
                treeInstFolders.EndUpdate();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the table tree for lastSerialNo, which is set only after a share logon succeeds.
        /// Connects to host "ip:port", lists the tables, labels the root "DataSource/Database", and
        /// adds each table as "name(rowcount)". Returns without change if the connection fails.
        /// </summary>
        private void FillInstrumentDatabaseTreeView()
        {
            if (String.IsNullOrEmpty(lastSerialNo))
                return;

            INST_ACCESS sub;

            DatabaseViewerForm.SubInfoDic.TryGetValue(lastSerialNo, out sub);
            string connectString = DataBaseHelper.GetConnectionString(sub.dotIP + ":" + sub.portNo.ToString(), "PostgreSQL", lastSerialNo, "");
            if (!DataBaseHelper.ConnectToInstrumentDataBase(connectString, "PostgreSQL", lastSerialNo, ref pgConnInst, ref oleConn))
                return;

            string cmd = DataBaseHelper.GetSelectTableListString("PostgreSQL");
            dataTable = DataBaseHelper.LoadQureyToDataTable(cmd, "PostgreSQL", ref pgAdaptor, ref oleAdaptor, pgConnInst, oleConn);

            treeInstDatabases.Nodes.Clear();
            TreeNode root = treeInstDatabases.Nodes.Add(pgConnInst.DataSource + "/" + pgConnInst.Database);
            root.ImageIndex = 3;

            // The root's Visible flag sets hide mode, as in the folder tree.
            hideInstDBNodes = !GetNodeAttribute(root).Visible;
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                string table = dataTable.Rows[i].ItemArray[0] as string;
                // Runs one COUNT(*) query per table.
                int rowsEffected = GetRowsInTable(table);
                TreeNode node = new TreeNode(String.Format("{0}({1})", table, rowsEffected));
                // The node is not yet in the tree, so its key is built from the root path, a
                // backslash and the node text; the cut at '(' keeps the row count out of the key.
                // Example: root "host/db" and node "history(12)" give "host/db\history".
                TreeNodeAttributes attrib = GetNodeAttribute(node, treeInstDatabases.Nodes[0].FullPath + "\\" + node.Text);

                // The attribute entry is created even for tables this filter skips.
                if (Properties.Settings.Default.ShowDefaultItems && !defaultDBTableList.Contains(table.ToLower()))
                    continue;

                if (!hideInstDBNodes || attrib.Visible)
                    root.Nodes.Add(node);

                // Outside hide mode, a hidden flag is reset to visible and marked for saving.
                if (!attrib.Visible && !hideInstDBNodes)
                {
                    attrib.Visible = true;
                    needSaveAttribute = true;
                }

                node.ImageIndex = 4;
            }

            treeInstDatabases.Nodes[0].Expand();
            dataTable = null;

            if (needSaveAttribute)
            {
                DatabaseViewerForm.SerializeObjectToXmlFile<DictionarySr<string, TreeNodeAttributes>>(attributeInfoPath, nodeAttributeDic);
                needSaveAttribute = false;
            }
        }

        /// <summary>
        /// Reads the first cell of a COUNT(*) result, using the connection and adapters set up by
        /// FillInstrumentDatabaseTreeView.
        /// </summary>
        private int GetRowsInTable(string tbName)
        {
            string cmd = String.Format("SELECT COUNT(*) FROM {0}", QuoteIdentifier(tbName));
            DataTable dt = DataBaseHelper.LoadQureyToDataTable(cmd, "PostgreSQL", ref pgAdaptor, ref oleAdaptor, pgConnInst, oleConn);
            return Convert.ToInt32(dt.Rows[0].ItemArray[0]);
        }

        /// <summary>
        /// Builds the child nodes for one folder level: subfolders first, filtered by the default
        /// set and by hide mode, then every file without filtering. Returns null when the folder
        /// has no entries, or after showing any exception in a message box.
        /// </summary>
        private TreeNode[] GetNodesFromInstTree(string startingFolder)
        {
            TreeNode[] nodeReturn = null;
            bool bShowDefaultItems = Properties.Settings.Default.ShowDefaultItems;
            try
            {
                // dirs receives the file paths and fullDirs the subfolder paths.
                string[] dirs = Directory.GetFiles(startingFolder);
                string[] fullDirs = Directory.GetDirectories(startingFolder);

                ArrayList nodeList = new ArrayList();
                for (int i = 0; i < fullDirs.Length; i++)
                {
                     string name = System.IO.Path.GetFileName(fullDirs[i]);
                    TreeNode node = new TreeNode(name);
                    // The node is not attached yet, so the disk path is passed as the key.
                    TreeNodeAttributes attrib = GetNodeAttribute(node, fullDirs[i]);

                    if (bShowDefaultItems && !defaultInstFolders.Contains(name.ToLower()) && !name.EndsWith("_8080") && !name.EndsWith("_8081"))
                        continue;

                    if (hideInstFileNodes && !attrib.Visible)
                        continue;

                    if (!hideInstFileNodes && !attrib.Visible)
                    {
                        attrib.Visible = true;
                        needSaveAttribute = true;
                    }

                    nodeList.Add(node);
                    node.ImageIndex = 0;
                }

                 // Files get no attribute entry and are never filtered.
                 for (int i = 0; i < dirs.Length; i++)
                 {
                     string name = System.IO.Path.GetFileName(dirs[i]);
                     int inode = nodeList.Add(new TreeNode(name));
                    ((TreeNode)nodeList[inode]).ImageIndex = 2;
                }

                if(nodeList.Count > 0)
                {
                    nodeReturn = new TreeNode[nodeList.Count];
                    nodeList.CopyTo(nodeReturn);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.ToString());
            }

            return nodeReturn;
        }

        /// <summary>
        /// Stores the attribute under the node's full path, cut at the first '('.
        /// </summary>
        static void SetNodeAttribute(TreeNode node, TreeNodeAttributes attrib)
        {
            string path = node.FullPath.Split(new char[] { '(' })[0];
            nodeAttributeDic[path] = attrib;
        }

        /// <summary>
        /// Builds the key from the node's FullPath when the node is attached (it has a parent or is
        /// the first root), else from fullpath; with neither it returns null. A missing key gets a
        /// new default entry stored in the map, so every looked-up node ends up with one. Sets Tag
        /// to the stored object and colours protected nodes red.
        /// </summary>
        static private TreeNodeAttributes GetNodeAttribute(TreeNode node, string fullpath = "")
        {
            TreeNodeAttributes attrib;
            string path;
            if(node.Parent != null || (node.TreeView != null && node.TreeView.Nodes.Count > 0 && node == node.TreeView.Nodes[0]))
                path = node.FullPath.Split(new char[] { '(' })[0];
            else if(!string.IsNullOrEmpty(fullpath))
                path = fullpath.Split(new char[] { '(' })[0];
            else
                return null;

            if(nodeAttributeDic.TryGetValue(path, out attrib))
                node.Tag = attrib;
            else
            {
                attrib = new TreeNodeAttributes();
                node.Tag = attrib;
                nodeAttributeDic[path] = node.Tag as TreeNodeAttributes;
            }

            node.ForeColor = attrib.Protected ? Color.Red : Color.Black;
            return attrib;
        }

        /// <summary>
        /// Replaces the saved list with the combo's current items and records lastSerialNo.
        /// </summary>
        public void SaveAppSettings()
        {
            Properties.Settings.Default.InstList.Clear();
            IEnumerator itr = cmbHostSerialNos.Items.GetEnumerator();
            while (itr.MoveNext())
                Properties.Settings.Default.InstList.Add(itr.Current.ToString());
            Properties.Settings.Default.LastSelectedSerial = lastSerialNo;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// With a null node, clears the tree and adds a root labelled RootName; otherwise clears
        /// that node's children. On the folder tab it adds one level from disk and recurses into
        /// each subfolder, so the full depth loads in one call.
        /// </summary>
        private void FillFoldersToTree(TreeNode currentNode, TreeView treeView, string RootName)
        {
            this.Cursor = Cursors.WaitCursor;

            if (currentNode == null)
            {
                treeView.Nodes.Clear();
                int index = treeView.Nodes.Add(new TreeNode(RootName));
                currentNode = treeView.Nodes[index];
                currentNode.ImageIndex = 0;
                // The root's flag sets hide mode before any child is read.
                hideInstFileNodes = !GetNodeAttribute(currentNode, RootName).Visible;
            }
            else
                currentNode.Nodes.Clear();

            // The tree's parent is its tab page, so only the folder tab reads from disk.
            if (treeView.Parent.Name == "tabPageInstFolder")
            {
                TreeNode[] node = (TreeNode[])GetNodesFromInstTree(currentNode.FullPath);
                if (node != null)
                {
                    currentNode.Nodes.AddRange(node);

                    foreach (TreeNode nd in currentNode.Nodes)
                    {
                        if (nd == null)
                            continue;

                        // EnsureVisible expands ancestors; FillInstrumentFolderTreeView collapses
                        // them again afterwards.
                        nd.EnsureVisible();
                        if (Directory.Exists(nd.FullPath))
                        {
                            FillFoldersToTree(nd, treeView, nd.FullPath);
                            nd.ImageIndex = 0;
                        }
                        else
                            nd.ImageIndex = 2;
                    }
                }
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Runs instrument discovery the first time the form appears. The listener collects replies
        /// while the loop sleeps 100 times for 100 ms, about ten seconds, calling DoEvents to keep
        /// the window responsive. It then stops, and the menu and combo are built from the results;
        /// the window title shows a wait notice meanwhile.
        /// </summary>
        private void DataStoreCleanUp_Shown(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            string windowTitle = this.Text;
            this.Text = this.Text + " -- Please wait while building up the instrument list...";

            ConnectionHelper.CreateListener(true);
            ConnectionHelper.QueryInstrumentAll();
            int milisecs = 100;
            while (milisecs-- > 0)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }

            ConnectionHelper.StopListeningThreads();
            DatabaseViewerForm.InitialIPSerialNoDictionary(this.contextMenuInstrumentList);
            FillHostSerialNoComboBox();

            this.Cursor = Cursors.Default;
            this.Text = windowTitle;
        }
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // Disposes the designer container, which owns the menus, image list and tooltip.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
		}

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataStoreCleanUp));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageInstFolder = new System.Windows.Forms.TabPage();
            this.chkKeepInstReadOnlyFiles = new System.Windows.Forms.CheckBox();
            this.btnClearInstFolders = new System.Windows.Forms.Button();
            this.treeInstFolders = new System.Windows.Forms.TreeView();
            this.popupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.protectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.showHiddenItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showDefaultItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabPageInstDataBase = new System.Windows.Forms.TabPage();
            this.btnClearDatabases = new System.Windows.Forms.Button();
            this.treeInstDatabases = new System.Windows.Forms.TreeView();
            this.tabPageLocalFolders = new System.Windows.Forms.TabPage();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.btnClearLocalFolders = new System.Windows.Forms.Button();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.cmbHostSerialNos = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnFloatDelete = new System.Windows.Forms.Button();
            this.contextMenuInstrumentList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnRefresh = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPageInstFolder.SuspendLayout();
            this.popupMenu.SuspendLayout();
            this.tabPageInstDataBase.SuspendLayout();
            this.tabPageLocalFolders.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPageInstFolder);
            this.tabControl1.Controls.Add(this.tabPageInstDataBase);
            this.tabControl1.Controls.Add(this.tabPageLocalFolders);
            this.tabControl1.Location = new System.Drawing.Point(12, 37);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(822, 435);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageInstFolder
            // 
            this.tabPageInstFolder.Controls.Add(this.chkKeepInstReadOnlyFiles);
            this.tabPageInstFolder.Controls.Add(this.btnClearInstFolders);
            this.tabPageInstFolder.Controls.Add(this.treeInstFolders);
            this.tabPageInstFolder.Location = new System.Drawing.Point(4, 22);
            this.tabPageInstFolder.Name = "tabPageInstFolder";
            this.tabPageInstFolder.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageInstFolder.Size = new System.Drawing.Size(814, 409);
            this.tabPageInstFolder.TabIndex = 0;
            this.tabPageInstFolder.Text = "Instrument Folders";
            this.tabPageInstFolder.UseVisualStyleBackColor = true;
            // 
            // chkKeepInstReadOnlyFiles
            // 
            this.chkKeepInstReadOnlyFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkKeepInstReadOnlyFiles.AutoSize = true;
            this.chkKeepInstReadOnlyFiles.Checked = true;
            this.chkKeepInstReadOnlyFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkKeepInstReadOnlyFiles.Location = new System.Drawing.Point(124, 383);
            this.chkKeepInstReadOnlyFiles.Name = "chkKeepInstReadOnlyFiles";
            this.chkKeepInstReadOnlyFiles.Size = new System.Drawing.Size(126, 17);
            this.chkKeepInstReadOnlyFiles.TabIndex = 3;
            this.chkKeepInstReadOnlyFiles.Text = "Keep Read-only Files";
            this.chkKeepInstReadOnlyFiles.UseVisualStyleBackColor = true;
            // 
            // btnClearInstFolders
            // 
            this.btnClearInstFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClearInstFolders.Location = new System.Drawing.Point(6, 379);
            this.btnClearInstFolders.Name = "btnClearInstFolders";
            this.btnClearInstFolders.Size = new System.Drawing.Size(93, 23);
            this.btnClearInstFolders.TabIndex = 1;
            this.btnClearInstFolders.Text = "Clear Folders";
            this.toolTip1.SetToolTip(this.btnClearInstFolders, "Clear all files in TAShare folder and its subfolders");
            this.btnClearInstFolders.UseVisualStyleBackColor = true;
            this.btnClearInstFolders.Click += new System.EventHandler(this.btnClearInstFolders_Click);
            // 
            // treeInstFolders
            // 
            this.treeInstFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeInstFolders.ContextMenuStrip = this.popupMenu;
            this.treeInstFolders.FullRowSelect = true;
            this.treeInstFolders.HideSelection = false;
            this.treeInstFolders.HotTracking = true;
            this.treeInstFolders.ImageKey = "document.png";
            this.treeInstFolders.ImageList = this.imageList1;
            this.treeInstFolders.Location = new System.Drawing.Point(6, 6);
            this.treeInstFolders.Name = "treeInstFolders";
            this.treeInstFolders.SelectedImageIndex = 0;
            this.treeInstFolders.Size = new System.Drawing.Size(802, 367);
            this.treeInstFolders.TabIndex = 0;
            this.treeInstFolders.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.UpdateImage);
            this.treeInstFolders.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.UpdateImage);
            this.treeInstFolders.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.treeNodeMouseHover);
            this.treeInstFolders.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeNodeMouseClick);
            // 
            // popupMenu
            // 
            this.popupMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.protectToolStripMenuItem,
            this.hideToolStripMenuItem,
            this.toolStripSeparator1,
            this.showHiddenItemsToolStripMenuItem,
            this.showDefaultItemsToolStripMenuItem});
            this.popupMenu.Name = "contextMenuStrip2";
            this.popupMenu.ShowCheckMargin = true;
            this.popupMenu.ShowImageMargin = false;
            this.popupMenu.Size = new System.Drawing.Size(178, 98);
            this.popupMenu.TabStop = true;
            this.popupMenu.Opening += new System.ComponentModel.CancelEventHandler(this.popupMenu_Opening);
            // 
            // protectToolStripMenuItem
            // 
            this.protectToolStripMenuItem.Name = "protectToolStripMenuItem";
            this.protectToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.protectToolStripMenuItem.Text = "Protect";
            this.protectToolStripMenuItem.ToolTipText = "Protect the item from being deleted";
            this.protectToolStripMenuItem.Click += new System.EventHandler(this.protectToolStripMenuItem_Click);
            // 
            // hideToolStripMenuItem
            // 
            this.hideToolStripMenuItem.Name = "hideToolStripMenuItem";
            this.hideToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.hideToolStripMenuItem.Text = "Hide";
            this.hideToolStripMenuItem.ToolTipText = "Hide the item to user";
            this.hideToolStripMenuItem.Click += new System.EventHandler(this.hideToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(174, 6);
            // 
            // showHiddenItemsToolStripMenuItem
            // 
            this.showHiddenItemsToolStripMenuItem.Name = "showHiddenItemsToolStripMenuItem";
            this.showHiddenItemsToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.showHiddenItemsToolStripMenuItem.Text = "Show Hidden Items";
            this.showHiddenItemsToolStripMenuItem.ToolTipText = "Display all items including those hidden ones";
            this.showHiddenItemsToolStripMenuItem.Click += new System.EventHandler(this.showHiddenItemsToolStripMenuItem_Click);
            // 
            // showDefaultItemsToolStripMenuItem
            // 
            this.showDefaultItemsToolStripMenuItem.Name = "showDefaultItemsToolStripMenuItem";
            this.showDefaultItemsToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.showDefaultItemsToolStripMenuItem.Text = "Show Default Items";
            this.showDefaultItemsToolStripMenuItem.ToolTipText = "Show only subset of items for manufacture";
            this.showDefaultItemsToolStripMenuItem.Click += new System.EventHandler(this.showDefaultItemsToolStripMenuItem_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder_closed.png");
            this.imageList1.Images.SetKeyName(1, "folder.png");
            this.imageList1.Images.SetKeyName(2, "document.png");
            this.imageList1.Images.SetKeyName(3, "data.png");
            this.imageList1.Images.SetKeyName(4, "chart.png");
            // 
            // tabPageInstDataBase
            // 
            this.tabPageInstDataBase.Controls.Add(this.btnClearDatabases);
            this.tabPageInstDataBase.Controls.Add(this.treeInstDatabases);
            this.tabPageInstDataBase.Location = new System.Drawing.Point(4, 22);
            this.tabPageInstDataBase.Name = "tabPageInstDataBase";
            this.tabPageInstDataBase.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageInstDataBase.Size = new System.Drawing.Size(814, 409);
            this.tabPageInstDataBase.TabIndex = 1;
            this.tabPageInstDataBase.Text = "Instrument Databases";
            this.tabPageInstDataBase.UseVisualStyleBackColor = true;
            // 
            // btnClearDatabases
            // 
            this.btnClearDatabases.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClearDatabases.Location = new System.Drawing.Point(6, 379);
            this.btnClearDatabases.Name = "btnClearDatabases";
            this.btnClearDatabases.Size = new System.Drawing.Size(93, 23);
            this.btnClearDatabases.TabIndex = 3;
            this.btnClearDatabases.Text = "Clear Databases";
            this.btnClearDatabases.UseVisualStyleBackColor = true;
            this.btnClearDatabases.Click += new System.EventHandler(this.btnClearDatabases_Click);
            // 
            // treeInstDatabases
            // 
            this.treeInstDatabases.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeInstDatabases.ContextMenuStrip = this.popupMenu;
            this.treeInstDatabases.ImageIndex = 3;
            this.treeInstDatabases.ImageList = this.imageList1;
            this.treeInstDatabases.Location = new System.Drawing.Point(6, 6);
            this.treeInstDatabases.Name = "treeInstDatabases";
            this.treeInstDatabases.SelectedImageIndex = 0;
            this.treeInstDatabases.Size = new System.Drawing.Size(802, 367);
            this.treeInstDatabases.TabIndex = 2;
            this.treeInstDatabases.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.treeNodeMouseHover);
            this.treeInstDatabases.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeNodeMouseClick);
            // 
            // tabPageLocalFolders
            // 
            this.tabPageLocalFolders.Controls.Add(this.checkBox1);
            this.tabPageLocalFolders.Controls.Add(this.btnClearLocalFolders);
            this.tabPageLocalFolders.Controls.Add(this.treeView1);
            this.tabPageLocalFolders.Location = new System.Drawing.Point(4, 22);
            this.tabPageLocalFolders.Name = "tabPageLocalFolders";
            this.tabPageLocalFolders.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLocalFolders.Size = new System.Drawing.Size(814, 409);
            this.tabPageLocalFolders.TabIndex = 2;
            this.tabPageLocalFolders.Text = "Local Storages";
            this.tabPageLocalFolders.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            this.checkBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.Location = new System.Drawing.Point(127, 375);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(123, 17);
            this.checkBox1.TabIndex = 4;
            this.checkBox1.Text = "Keep Readonly Files";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // btnClearLocalFolders
            // 
            this.btnClearLocalFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClearLocalFolders.Location = new System.Drawing.Point(6, 371);
            this.btnClearLocalFolders.Name = "btnClearLocalFolders";
            this.btnClearLocalFolders.Size = new System.Drawing.Size(93, 23);
            this.btnClearLocalFolders.TabIndex = 3;
            this.btnClearLocalFolders.Text = "Clear Local";
            this.btnClearLocalFolders.UseVisualStyleBackColor = true;
            this.btnClearLocalFolders.Click += new System.EventHandler(this.btnClearLocalFolders_Click);
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView1.ContextMenuStrip = this.popupMenu;
            this.treeView1.Location = new System.Drawing.Point(6, 7);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(797, 358);
            this.treeView1.TabIndex = 2;
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeNodeMouseClick);
            // 
            // btnClearAll
            // 
            this.btnClearAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClearAll.Location = new System.Drawing.Point(713, 8);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new System.Drawing.Size(121, 23);
            this.btnClearAll.TabIndex = 1;
            this.btnClearAll.Text = "Clear All Storages";
            this.toolTip1.SetToolTip(this.btnClearAll, "Clear all files in all locations");
            this.btnClearAll.UseVisualStyleBackColor = true;
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(199, 8);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(24, 23);
            this.btnBrowse.TabIndex = 5;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowseInstruments_Click);
            // 
            // cmbHostSerialNos
            // 
            this.cmbHostSerialNos.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmbHostSerialNos.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbHostSerialNos.FormattingEnabled = true;
            this.cmbHostSerialNos.Location = new System.Drawing.Point(70, 10);
            this.cmbHostSerialNos.Name = "cmbHostSerialNos";
            this.cmbHostSerialNos.Size = new System.Drawing.Size(127, 21);
            this.cmbHostSerialNos.TabIndex = 4;
            this.cmbHostSerialNos.SelectedIndexChanged += new System.EventHandler(this.cmbHostSerialNos_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Instrument";
            // 
            // btnFloatDelete
            // 
            this.btnFloatDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnFloatDelete.BackgroundImage = global::ZalsaNex.Properties.Resources.recycle;
            this.btnFloatDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnFloatDelete.Location = new System.Drawing.Point(675, 10);
            this.btnFloatDelete.Name = "btnFloatDelete";
            this.btnFloatDelete.Size = new System.Drawing.Size(19, 19);
            this.btnFloatDelete.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnFloatDelete, "Delete files in the folder and its subfolders");
            this.btnFloatDelete.UseVisualStyleBackColor = true;
            this.btnFloatDelete.Visible = false;
            this.btnFloatDelete.VisibleChanged += new System.EventHandler(this.btnFloatDelete_VisibleChanged);
            this.btnFloatDelete.Click += new System.EventHandler(this.btnFloatDelete_Click);
            this.btnFloatDelete.MouseLeave += new System.EventHandler(this.btnFloatDelete_MouseLeave);
            // 
            // contextMenuInstrumentList
            // 
            this.contextMenuInstrumentList.Name = "contextMenuStrip1";
            this.contextMenuInstrumentList.Size = new System.Drawing.Size(61, 4);
            this.contextMenuInstrumentList.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuInstrumentList_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = global::ZalsaNex.Properties.Resources.refresh;
            this.btnRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRefresh.Location = new System.Drawing.Point(239, 8);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(70, 23);
            this.btnRefresh.TabIndex = 6;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // DataStoreCleanUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(846, 484);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnFloatDelete);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.cmbHostSerialNos);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnClearAll);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DataStoreCleanUp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Cleanup Data Storages";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Shown += new System.EventHandler(this.DataStoreCleanUp_Shown);
            this.tabControl1.ResumeLayout(false);
            this.tabPageInstFolder.ResumeLayout(false);
            this.tabPageInstFolder.PerformLayout();
            this.popupMenu.ResumeLayout(false);
            this.tabPageInstDataBase.ResumeLayout(false);
            this.tabPageLocalFolders.ResumeLayout(false);
            this.tabPageLocalFolders.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion
		private System.Windows.Forms.TabControl tabControl1;

        private System.Windows.Forms.TabPage tabPageInstDataBase;
        private System.Windows.Forms.Button btnClearAll;
        private System.Windows.Forms.TabPage tabPageLocalFolders;
        private System.Windows.Forms.Button btnClearInstFolders;
        private System.Windows.Forms.TreeView treeInstFolders;
        private System.Windows.Forms.Button btnClearDatabases;
        private System.Windows.Forms.TreeView treeInstDatabases;
        private System.Windows.Forms.Button btnClearLocalFolders;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Button btnBrowse;
        internal System.Windows.Forms.ComboBox cmbHostSerialNos;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnFloatDelete;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnRefresh;
        internal System.Windows.Forms.TabPage tabPageInstFolder;
        private System.Windows.Forms.ContextMenuStrip popupMenu;
        private System.Windows.Forms.ToolStripMenuItem protectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hideToolStripMenuItem;
        private System.Windows.Forms.CheckBox chkKeepInstReadOnlyFiles;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem showHiddenItemsToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuInstrumentList;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.ToolStripMenuItem showDefaultItemsToolStripMenuItem;
    }
}
