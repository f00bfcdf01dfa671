using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;

namespace CalroVex.Common.TokenViews
{
    /// <summary>
    /// Shows the report's tokens (the elements a report can take) as a tree: the rows of the
    /// source's tables (Text, Id, and ParentId where a table has it; a row whose parent is in no
    /// table is a root), each drawn with the image of its ElementType and filled again whenever the
    /// rows change.
    /// A node is dragged as its token id (a long). A right click asks the source whether the node
    /// has a context menu; its Remove item, like the Delete key, asks the source to remove it.
    /// </summary>
    public class TokenView : UserControl
    {
        private readonly TreeView _tree;
        private readonly ContextMenuStrip _menu = new ContextMenuStrip();
        private IListSource _source;
        private DataSet _rows;

        public TokenView()
        {
            _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            _tree.ItemDrag += (s, e) => _tree.DoDragDrop((long)((TreeNode)e.Item).Tag, DragDropEffects.Copy);
            _tree.NodeMouseClick += OnNodeMouseClick;
            _tree.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Delete && _tree.SelectedNode != null)
                    (_source as IRequestContext<long>)?.RequestRemove((long)_tree.SelectedNode.Tag);
            };
            _menu.Items.Add("Remove", null, (s, e) => (_source as IRequestContext<long>)?.RequestRemove((long)_menu.Tag));
            Controls.Add(_tree);
        }

        public ImageList Images
        {
            get { return _tree.ImageList; }
            set { _tree.ImageList = value; }
        }

        /// <summary>
        /// The token tree shown; setting it fills the view again.
        /// </summary>
        public IListSource Source
        {
            get { return _source; }
            set
            {
                Watch(false);
                _source = value;
                _rows = (_source?.GetList() as DataViewManager)?.DataSet;
                Watch(true);
                Fill();
            }
        }

        private void Watch(bool on)
        {
            if (_rows == null)
                return;
            foreach (DataTable table in _rows.Tables)
            {
                table.RowChanged -= OnRowsChanged;
                table.RowDeleted -= OnRowsChanged;
                table.TableCleared -= OnRowsChanged;
                if (!on)
                    continue;
                table.RowChanged += OnRowsChanged;
                table.RowDeleted += OnRowsChanged;
                table.TableCleared += OnRowsChanged;
            }
        }

        private void OnRowsChanged(object sender, System.EventArgs e)
        {
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(Fill));
            else
                Fill();
        }

        /// <summary>Builds the tree again; the nodes that were expanded stay expanded.</summary>
        private void Fill()
        {
            var expanded = new HashSet<long>(All(_tree.Nodes).Where(n => n.IsExpanded).Select(n => (long)n.Tag));
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            if (_rows != null)
            {
                var rows = _rows.Tables.Cast<DataTable>().Where(t => t.Columns.Contains("Id") && t.Columns.Contains("Text"))
                    .SelectMany(t => t.Rows.Cast<DataRow>()).Where(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached).ToList();
                var nodes = new Dictionary<long, TreeNode>();
                foreach (DataRow row in rows)
                {
                    // The images are in the order of the element types' values.
                    int image = row.Table.Columns.Contains("ElementType") ? System.Convert.ToInt32(row["ElementType"]) : 0;
                    nodes[(long)row["Id"]] = new TreeNode(row["Text"] as string, image, image) { Tag = (long)row["Id"] };
                }
                foreach (DataRow row in rows)
                {
                    long parentId = row.Table.Columns.Contains("ParentId") && row["ParentId"] is long id ? id : -1;
                    TreeNode node = nodes[(long)row["Id"]];
                    if (nodes.TryGetValue(parentId, out TreeNode parent) && parent != node)
                        parent.Nodes.Add(node);
                    else
                        _tree.Nodes.Add(node);
                }
                foreach (TreeNode node in nodes.Values.Where(n => expanded.Contains((long)n.Tag)))
                    node.Expand();
            }
            _tree.EndUpdate();
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

        private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            _tree.SelectedNode = e.Node;
            if ((_source as IRequestContext<long>)?.RequestContextMenu((long)e.Node.Tag) == true)
            {
                _menu.Tag = e.Node.Tag;
                _menu.Show(_tree, e.Location);
            }
        }
    }
}
