/*
 * Implements a modal dialog for choosing a folder on the connected instrument. It browses a tree
 * filled by the "system.commands.ls" remote call. On load, the root "/" is filled with its
 * subfolders and their subfolders, and each later expand fetches the next level for children not
 * yet filled. This keeps expand glyphs one level ahead of what is shown. The fillingTree flag
 * stops the expand handler from running during the initial fill. OK returns DialogResult.OK, any
 * other close returns Cancel, and the caller then reads SelectedPath.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Remoting;
using CalroVex.XmlRpc;

namespace CalroVex.ThermalDMCComponents
{
    /// <summary>
    /// DMC form to allow user to browse and select a folder on instrument.
    /// </summary>
    public class InstFileBrowserForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set while FillFoldersToTree runs, so that OnAfterNodeExpand ignores the expands
        /// triggered by EnsureVisible.
        /// </summary>
        private bool fillingTree = false;
        private System.Windows.Forms.TreeView treeFolders;
        private System.Windows.Forms.Label lbPrompt;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        /// <summary>
        /// Created lazily by ImageList1. Every node uses image index 0, so the list's first image
        /// is the folder icon.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1 = null;
        private System.ComponentModel.IContainer components = null;

        #region Constructors

        /// <summary>
        /// Constructor of InstBrowserForm
        /// </summary>
        public InstFileBrowserForm()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties
        
        /// <summary>
        /// ImageList1 property to get/set images used when browsing
        /// </summary>
        public System.Windows.Forms.ImageList ImageList1
        {
            get
            {
                // Builds a 16x16, 32-bit list on first use and attaches it to the tree.
                // treeFolders must already exist, so this only works after InitializeComponent.
                if (imageList1 == null)
                {
                    imageList1 = new System.Windows.Forms.ImageList();

                    imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                    imageList1.ImageSize = new System.Drawing.Size(16, 16);
                    imageList1.TransparentColor = System.Drawing.Color.Transparent;
                    treeFolders.ImageList = imageList1;
                }

                return imageList1;
            }
            set
            {
                imageList1 = value;
                // An assigned list replaces the lazy one and is attached to the tree.
                treeFolders.ImageList = imageList1;
            }
        }
        
        /// <summary>
        /// Description property to set the prompt information
        /// </summary>
        public string Description
        {
            set
            {
                lbPrompt.Text = value;
            }
            
        }
        
        /// <summary>
        /// SelectedPath property contains user selected folder
        /// </summary>
        public string SelectedPath
        {
            get
            {
                // FullPath joins node texts with "/", and the root's text is "/". A child "data"
                // therefore gives "//data", which is trimmed to "/data", while the root stays "/".
                string path = treeFolders.SelectedNode.FullPath;
                
                if(path.StartsWith("//")) return path.Substring(1);
                else return path;
            }
        }
        #endregion Properties

        #region Private Methods

        // Retrieve the folders contained in the current directory of the instrument
        private TreeNode[] GetFoldersFromInstrument(string startingFolder)
        {
            // remove the duplicated leading slash from the path
            if (startingFolder.StartsWith("//")) startingFolder = startingFolder.Substring(1);
            // Null is returned when there is no connection, when there are no subfolders, or after
            // an RPC or cast error has been shown.
            TreeNode[] foldersArray = null;

            // Call Instrument Remote Procedure Call (RPC) to retrieve the entries contained in the current directory
            try
            {
                // With no stored connections, no remote call is made.
                if (TAXmlRpcProxyBase.ConnInfo.Count == 0)
                {
                    return null;
                }
                // Lists the folder through the connection stored for VELLALORMainForm.LastURL,
                // using the logging and encryption settings. The reply is cast to object[] of
                // directory entries.
                object[] dirEntries = (object[])TAXmlRpcProxyBase.ConnInfo[VELLALORMainForm.LastURL].Proxy.
                    InvokDynamicRemoteCall("system.commands.ls", typeof(CalroVex.XmlRpc.BaseInterface.TADirectoryEntry), VELLALORMainForm.DmcSettings.EnableLogging,
                    VELLALORMainForm.DmcSettings.EnableEncrypt, startingFolder);

                ArrayList array = new ArrayList();

                // Empty names, "." and "..", and entries without attribute bit 0x10 are skipped,
                // so only subfolders become nodes.
                for (int i = 0; i < dirEntries.Length; i++)
                {
                    XmlRpc.BaseInterface.TADirectoryEntry dir = dirEntries[i] as XmlRpc.BaseInterface.TADirectoryEntry;
                    // 0x10 means it is a folder                
                    if (dir.name.Length == 0 || dir.name == "." || dir.name == ".." || (dir.attribute & 0x10) == 0)
                        continue;

                    // First Level of folder of TreeView
                    int index = array.Add(new TreeNode(dir.name));
                    ((TreeNode)array[index]).ImageIndex = 0;
                }

                // No subfolders leaves the result null rather than an empty array.
                if (array.Count > 0)
                {
                    foldersArray = new TreeNode[array.Count];
                    array.CopyTo(foldersArray);
                }

            }
            catch (TAXmlRpcException apiex)
            {
                // Communication and cast errors are shown to the user, and the result stays null.
                System.Windows.Forms.MessageBox.Show(apiex.Message, "RPC Communication Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (InvalidCastException icex)
            {
                System.Windows.Forms.MessageBox.Show(icex.Message, "RPC Communication Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return foldersArray;
        }

        // Fill the folders contained in the current folder of the instrument into the tree view
        private void FillFoldersToTree(TreeNode currentNode)
        {
            // EnsureVisible below can expand parent nodes and so raise AfterExpand. The flag makes
            // that handler return at once during this fill.
            fillingTree = true;
            this.Cursor = Cursors.WaitCursor;

            // A null node means a full rebuild: the tree is cleared and a single root "/" is
            // created.
            if (currentNode == null)
            {
                treeFolders.Nodes.Clear();
                int index = treeFolders.Nodes.Add(new TreeNode("/"));
                currentNode = treeFolders.Nodes[index];
                currentNode.ImageIndex = 0;
            }

            TreeNode[] foldersArray = GetFoldersFromInstrument(currentNode.FullPath);
            if (foldersArray != null)
            {
                currentNode.Nodes.AddRange(foldersArray);

                // Expand all nodes and get folders under all folders.
                TreeNode[] array;
                // Each direct child is filled one level deeper, so it shows an expand glyph when
                // it has subfolders.
                foreach (TreeNode node in currentNode.Nodes)
                {
                    node.EnsureVisible();

                    array = GetFoldersFromInstrument(node.FullPath);
                    if (array != null)
                        node.Nodes.AddRange(array);
                }
            }
            // The root is selected so SelectedPath has a node even if the user picks nothing.
            treeFolders.SelectedNode = treeFolders.Nodes[0];
            this.Cursor = Cursors.Default;
            fillingTree = false;
        }

        // Set the dialog result to Cancel unless OK was chosen when closing the form
        private void OnFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Closing by any means other than OK, such as the title-bar close button, reports
            // Cancel.
            if (this.DialogResult != DialogResult.OK) this.DialogResult = DialogResult.Cancel;
        }

        // Event handler when Click OK button
        private void OnOK(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        // Event handler when Click Cancel button
        private void OnCancel(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        // Fill the current folders os the instrument into the tree view
        private void OnFormLoad(object sender, System.EventArgs e)
        {
            FillFoldersToTree(null);
        }

        // After expand a node, fill its subfolders to tree view
        private void OnAfterNodeExpand(object sender, TreeViewEventArgs e)
        {
            // Expands raised during FillFoldersToTree are ignored, because that method fills the
            // tree itself.
            if (fillingTree) return;

            this.Cursor = Cursors.WaitCursor;

            // BeginUpdate and EndUpdate batch the node additions into a single redraw.
            this.treeFolders.BeginUpdate();
            TreeNode[] array;
            foreach (TreeNode node in e.Node.Nodes)
            {
                node.EnsureVisible();

                // Only children with no nodes yet are queried, so expanding again adds no
                // duplicates. A child that has no subfolders is queried again on every expand.
                if (node.Nodes.Count == 0)
                {
                    array = GetFoldersFromInstrument(node.FullPath);
                    if (array != null)
                        node.Nodes.AddRange(array);
                }
            }
            this.treeFolders.EndUpdate();

            this.Cursor = Cursors.Default;
        }

        #endregion Private Methods

        #region Windows Form Designer generated code

        /// <summary>
        /// Dispose form's resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout of the Form
        /// </summary>
        private void InitializeComponent()
        {
            this.treeFolders = new System.Windows.Forms.TreeView();
            this.lbPrompt = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeFolders
            // 
            this.treeFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.treeFolders.HideSelection = false;
            this.treeFolders.Location = new System.Drawing.Point(12, 53);
            this.treeFolders.Name = "treeFolders";
            this.treeFolders.PathSeparator = "/";
            this.treeFolders.Size = new System.Drawing.Size(312, 239);
            this.treeFolders.TabIndex = 4;
            this.treeFolders.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterNodeExpand);
            // 
            // lbPrompt
            // 
            this.lbPrompt.AutoSize = true;
            this.lbPrompt.Location = new System.Drawing.Point(12, 9);
            this.lbPrompt.Name = "lbPrompt";
            this.lbPrompt.Size = new System.Drawing.Size(298, 13);
            this.lbPrompt.TabIndex = 1;
            this.lbPrompt.Text = "Please select a folder contans files that need to be transferred";
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.Location = new System.Drawing.Point(168, 305);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 2;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.OnOK);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.Location = new System.Drawing.Point(249, 305);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 3;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // InstFileBrowserForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(336, 340);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.lbPrompt);
            this.Controls.Add(this.treeFolders);
            this.Name = "InstFileBrowserForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Browse for Instrument Folder";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code
    }
}
