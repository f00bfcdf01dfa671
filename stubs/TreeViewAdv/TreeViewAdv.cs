// Stand-in for Aga.Controls.Tree (the TreeViewAdv control library): a tree bound to an ITreeModel,
// with multi-selection and node controls, built on the WinForms TreeView. The tree is built from
// the model whole and rebuilt when the model reports a change; the node controls give each
// node its text (NodeTextBox), its icons (NodeStateIcon: the first one is the state image, the
// next the image) and its tool tip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
    /// <summary>The path of model objects from the top of the tree down to a node.</summary>
    public class TreePath
    {
        public static readonly TreePath Empty = new TreePath();

        private readonly object[] _path;

        public TreePath()
        {
            _path = new object[0];
        }

        public TreePath(object[] path)
        {
            _path = path ?? new object[0];
        }

        public object[] FullPath => _path;

        public object LastNode => _path.Length > 0 ? _path[_path.Length - 1] : null;

        public bool IsEmpty() => _path.Length == 0;
    }

    public class TreePathEventArgs : EventArgs
    {
        public TreePathEventArgs()
        {
            Path = TreePath.Empty;
        }

        public TreePathEventArgs(TreePath path)
        {
            Path = path ?? TreePath.Empty;
        }

        public TreePath Path { get; }
    }

    public class TreeModelEventArgs : TreePathEventArgs
    {
        public TreeModelEventArgs(TreePath parent, object[] children)
            : base(parent)
        {
            Children = children ?? new object[0];
        }

        public object[] Children { get; }
    }

    public interface ITreeModel
    {
        IEnumerable GetChildren(TreePath treePath);
        bool IsLeaf(TreePath treePath);
        event EventHandler<TreeModelEventArgs> NodesChanged;
        event EventHandler<TreeModelEventArgs> NodesInserted;
        event EventHandler<TreeModelEventArgs> NodesRemoved;
        event EventHandler<TreePathEventArgs> StructureChanged;
    }

    public interface IToolTipProvider
    {
        string GetToolTip(TreeNodeAdv node, NodeControl nodeControl);
    }

    public enum TreeSelectionMode
    {
        Single,
        Multi,
    }

    /// <summary>A column of the tree; node controls may be placed in one.</summary>
    public class TreeColumn
    {
    }

    /// <summary>Colours of the incremental search box.</summary>
    public class IncrementalSearch
    {
        public Color BackColor { get; set; } = Color.Pink;
        public Color FontColor { get; set; } = Color.Black;
    }

    /// <summary>A node of the tree; Tag is the model object it shows.</summary>
    public class TreeNodeAdv
    {
        private readonly TreeViewAdv _tree;
        private bool _isSelected;

        internal TreeNodeAdv(TreeViewAdv tree, TreeNodeAdv parent, object tag)
        {
            _tree = tree;
            Parent = parent;
            Tag = tag;
            Native = new TreeNode { Tag = this };
        }

        public object Tag { get; }

        public TreeNodeAdv Parent { get; }

        internal TreeNode Native { get; }

        public bool IsExpanded
        {
            get => Native.IsExpanded;
            set
            {
                if (value)
                    Native.Expand();
                else
                    Native.Collapse();
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;
                _tree.SetSelected(this, value);
            }
        }

        internal void MarkSelected(bool value)
        {
            _isSelected = value;
            Native.BackColor = value ? SystemColors.Highlight : Color.Empty;
            Native.ForeColor = value ? SystemColors.HighlightText : Color.Empty;
        }
    }

    /// <summary>
    /// Derives from the WinForms TreeView and reads the whole model into native nodes at once,
    /// unlike the library's TreeViewAdv, which draws its own rows and asks the model for a node's
    /// children only when that node is first expanded.
    /// </summary>
    public class TreeViewAdv : TreeView
    {
        private ITreeModel _model;
        private readonly List<TreeNodeAdv> _selection = new List<TreeNodeAdv>();
        private readonly List<TreeNodeAdv> _all = new List<TreeNodeAdv>();
        private readonly ImageList _images = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        private readonly ImageList _stateImages = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        private bool _selecting;

        public TreeViewAdv()
        {
            HideSelection = false;
            ImageList = _images;
            StateImageList = _stateImages;
            NodeControls.CollectionChanged += NodeControls_CollectionChanged;
        }

        public event EventHandler SelectionChanged;

        public ObservableCollection<NodeControl> NodeControls { get; } = new ObservableCollection<NodeControl>();

        /// <summary>
        /// Only the colours are kept: no incremental search is run here, whereas the library lets
        /// the user type to jump to a matching node.
        /// </summary>
        public IncrementalSearch Search { get; } = new IncrementalSearch();

        public TreeSelectionMode SelectionMode { get; set; } = TreeSelectionMode.Single;

        public IToolTipProvider DefaultToolTipProvider { get; set; }

        /// <summary>
        /// Has no effect in this stub, unlike the library, where it colours the mark shown while
        /// dragging over the tree.
        /// </summary>
        public Color DragDropMarkColor { get; set; } = Color.Black;

        /// <summary>
        /// Has no effect in this stub, unlike the library, where it sizes each row to fit its node
        /// controls.
        /// </summary>
        public bool AutoRowHeight { get; set; }

        public ITreeModel Model
        {
            get => _model;
            set
            {
                if (_model == value)
                    return;
                if (_model != null)
                {
                    _model.NodesChanged -= Model_NodesChanged;
                    _model.NodesInserted -= Model_StructureChanged;
                    _model.NodesRemoved -= Model_StructureChanged;
                    _model.StructureChanged -= Model_StructureChanged;
                }
                _model = value;
                if (_model != null)
                {
                    _model.NodesChanged += Model_NodesChanged;
                    _model.NodesInserted += Model_StructureChanged;
                    _model.NodesRemoved += Model_StructureChanged;
                    _model.StructureChanged += Model_StructureChanged;
                }
                Rebuild();
            }
        }

        public IEnumerable<TreeNodeAdv> AllNodes => _all.ToList();

        public ReadOnlyCollection<TreeNodeAdv> SelectedNodes => _selection.AsReadOnly();

        public new TreeNodeAdv SelectedNode
        {
            get => _selection.Count > 0 ? _selection[0] : null;
            set
            {
                if (value == null)
                {
                    ClearSelection();
                    base.SelectedNode = null;
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                    return;
                }
                SelectOnly(value);
                _selecting = true;
                try
                {
                    base.SelectedNode = value.Native;
                }
                finally
                {
                    _selecting = false;
                }
            }
        }

        public TreePath GetPath(TreeNodeAdv node)
        {
            var path = new Stack<object>();
            for (var n = node; n != null; n = n.Parent)
                path.Push(n.Tag);
            return new TreePath(path.ToArray());
        }

        public TreeNodeAdv FindNode(TreePath path)
        {
            if (path == null || path.IsEmpty())
                return null;
            TreeNodeCollection level = Nodes;
            TreeNodeAdv found = null;
            foreach (object item in path.FullPath)
            {
                found = level.Cast<TreeNode>().Select(n => (TreeNodeAdv)n.Tag).FirstOrDefault(n => Equals(n.Tag, item));
                if (found == null)
                    return null;
                level = found.Native.Nodes;
            }
            return found;
        }

        /// <summary>Starts a drag of the selected nodes, as an array of TreeNodeAdv.</summary>
        public void DoDragDropSelectedNodes(DragDropEffects allowedEffects)
        {
            if (_selection.Count > 0)
                DoDragDrop(_selection.ToArray(), allowedEffects);
        }

        /// <summary>Reads the texts, icons and tool tips of all nodes again.</summary>
        public override void Refresh()
        {
            if (IsDisposed)
                return;
            BeginUpdate();
            try
            {
                foreach (var node in _all)
                    Present(node);
            }
            finally
            {
                EndUpdate();
            }
            base.Refresh();
        }

        internal void SetSelected(TreeNodeAdv node, bool selected)
        {
            if (selected && SelectionMode == TreeSelectionMode.Single)
            {
                SelectOnly(node);
            }
            else
            {
                node.MarkSelected(selected);
                if (selected)
                    _selection.Add(node);
                else
                    _selection.Remove(node);
            }
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (_selecting || !(e.Node?.Tag is TreeNodeAdv node))
                return;
            // Only Ctrl toggling is handled here, unlike the library's multi-selection, which also
            // selects ranges with Shift.
            if (SelectionMode == TreeSelectionMode.Multi && (ModifierKeys & Keys.Control) != 0)
            {
                node.IsSelected = !node.IsSelected;
                return;
            }
            SelectOnly(node);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_model != null)
                {
                    _model.NodesChanged -= Model_NodesChanged;
                    _model.NodesInserted -= Model_StructureChanged;
                    _model.NodesRemoved -= Model_StructureChanged;
                    _model.StructureChanged -= Model_StructureChanged;
                    _model = null;
                }
                _images.Dispose();
                _stateImages.Dispose();
            }
            base.Dispose(disposing);
        }

        private void SelectOnly(TreeNodeAdv node)
        {
            ClearSelection();
            node.MarkSelected(true);
            _selection.Add(node);
        }

        private void ClearSelection()
        {
            foreach (var selected in _selection)
                selected.MarkSelected(false);
            _selection.Clear();
        }

        private void NodeControls_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            foreach (NodeControl control in e.OldItems ?? new NodeControl[0])
                control.SetParent(null);
            foreach (NodeControl control in e.NewItems ?? new NodeControl[0])
                control.SetParent(this);
            if (!IsDisposed && !Disposing)
                Refresh();
        }

        private void Model_NodesChanged(object sender, TreeModelEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Inserted and removed nodes also land here, so any change rebuilds the whole tree; the
        /// library instead adds or removes just the nodes named in the event.
        /// </summary>
        private void Model_StructureChanged(object sender, TreePathEventArgs e)
        {
            Rebuild();
        }

        /// <summary>Builds the nodes from the model again, keeping which objects were expanded
        /// and selected.</summary>
        private void Rebuild()
        {
            var expanded = new HashSet<object>(_all.Where(n => n.IsExpanded).Select(n => n.Tag));
            var selected = new HashSet<object>(_selection.Select(n => n.Tag));
            BeginUpdate();
            try
            {
                _selection.Clear();
                _all.Clear();
                Nodes.Clear();
                if (_model != null)
                    AddChildren(null, Nodes, TreePath.Empty);
                foreach (var node in _all)
                {
                    if (expanded.Contains(node.Tag))
                        node.Native.Expand();
                    if (selected.Contains(node.Tag))
                    {
                        node.MarkSelected(true);
                        _selection.Add(node);
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
            if (selected.Count != _selection.Count)
                SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void AddChildren(TreeNodeAdv parent, TreeNodeCollection target, TreePath path)
        {
            IEnumerable children = _model.GetChildren(path);
            if (children == null)
                return;
            foreach (object child in children)
            {
                var node = new TreeNodeAdv(this, parent, child);
                _all.Add(node);
                Present(node);
                target.Add(node.Native);
                var childPath = new TreePath(path.FullPath.Concat(new[] { child }).ToArray());
                if (!_model.IsLeaf(childPath))
                    AddChildren(node, node.Native.Nodes, childPath);
            }
        }

        private void Present(TreeNodeAdv node)
        {
            string text = null;
            string toolTip = null;
            int icon = 0;
            foreach (NodeControl control in NodeControls)
            {
                if (toolTip == null && control.ToolTipProvider != null)
                    toolTip = control.ToolTipProvider.GetToolTip(node, control);
                if (control is NodeTextBox textBox && text == null)
                {
                    text = Convert.ToString(textBox.GetValue(node));
                }
                else if (control is NodeStateIcon stateIcon)
                {
                    var image = stateIcon.GetValue(node) as Image;
                    // Only the first two NodeStateIcons are used, and NodeTextBoxes after the
                    // first and all other node controls are skipped; the library draws every node
                    // control in the row.
                    if (icon == 0)
                        node.Native.StateImageKey = KeyOf(_stateImages, image);
                    else if (icon == 1)
                        node.Native.ImageKey = node.Native.SelectedImageKey = KeyOf(_images, image);
                    icon++;
                }
            }
            // With no NodeTextBox, the stub falls back to the object's ToString; the library shows
            // no text a node control does not draw.
            node.Native.Text = text ?? Convert.ToString(node.Tag);
            node.Native.ToolTipText = toolTip ?? DefaultToolTipProvider?.GetToolTip(node, null) ?? string.Empty;
        }

        private static string KeyOf(ImageList list, Image image)
        {
            if (image == null)
                return string.Empty;
            string key = RuntimeHelpers.GetHashCode(image).ToString();
            if (!list.Images.ContainsKey(key))
                list.Images.Add(key, image);
            return key;
        }
    }
}

namespace Aga.Controls.Tree.NodeControls
{
    /// <summary>Draws one part of each node.</summary>
    public abstract class NodeControl
    {
        private TreeViewAdv _parent;

        /// <summary>
        /// Ignored in this stub, which has no columns; the library places the control in that
        /// column.
        /// </summary>
        public TreeColumn ParentColumn { get; set; }
        public IToolTipProvider ToolTipProvider { get; set; }

        /// <summary>The tree the control draws in; setting it moves the control to that tree's NodeControls.</summary>
        public TreeViewAdv Parent
        {
            get => _parent;
            set
            {
                if (_parent == value)
                    return;
                _parent?.NodeControls.Remove(this);
                value?.NodeControls.Add(this);
            }
        }

        internal void SetParent(TreeViewAdv parent) => _parent = parent;
    }

    /// <summary>A node control that shows a property (DataPropertyName) of the node's object.</summary>
    public abstract class BindableControl : NodeControl
    {
        public string DataPropertyName { get; set; } = string.Empty;

        /// <summary>
        /// Has no effect here, since this stub runs no incremental search.
        /// </summary>
        public bool IncrementalSearchEnabled { get; set; }

        internal object GetValue(TreeNodeAdv node)
        {
            if (node.Tag == null || string.IsNullOrEmpty(DataPropertyName))
                return null;
            var property = node.Tag.GetType().GetProperty(DataPropertyName);
            return property?.GetValue(node.Tag, null);
        }
    }

    public class NodeTextBox : BindableControl
    {
    }

    public class NodeStateIcon : BindableControl
    {
    }
}
