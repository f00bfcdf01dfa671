// Stand-in for the Infragistics WinForms tree (Infragistics.Win.UltraWinTree): a TreeView whose
// nodes have a key (the TreeNode's Name) and whose active node is the selected one.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>Look of the nodes it is set on.</summary>
    public class Override
    {
        public Appearance ActiveNodeAppearance { get; set; }
    }

    /// <summary>A node: a key, a text and child nodes.</summary>
    public class UltraTreeNode : TreeNode
    {
        public UltraTreeNode()
        {
        }

        public UltraTreeNode(string key, string text) : base(text)
        {
            Name = key;
        }

        public string Key
        {
            get { return Name; }
            set { Name = value; }
        }

        public new TreeNodesCollection Nodes
        {
            get { return new TreeNodesCollection(base.Nodes); }
        }

        public Override Override { get; set; }

        public bool Selected
        {
            get { return TreeView != null && TreeView.SelectedNode == this; }
            set
            {
                if (TreeView == null) return;
                if (value) TreeView.SelectedNode = this;
                else if (TreeView.SelectedNode == this) TreeView.SelectedNode = null;
            }
        }
    }

    /// <summary>The nodes at one level.</summary>
    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly TreeNodeCollection _nodes;

        internal TreeNodesCollection(TreeNodeCollection nodes)
        {
            _nodes = nodes;
        }

        public int Count
        {
            get { return _nodes.Count; }
        }

        public UltraTreeNode this[int index]
        {
            get { return (UltraTreeNode)_nodes[index]; }
        }

        public UltraTreeNode Add(string key, string text)
        {
            var node = new UltraTreeNode(key, text);
            _nodes.Add(node);
            return node;
        }

        public void AddRange(UltraTreeNode[] nodes)
        {
            _nodes.AddRange(nodes);
        }

        public void Clear()
        {
            _nodes.Clear();
        }

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            foreach (TreeNode node in _nodes)
            {
                yield return (UltraTreeNode)node;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class UltraTree : TreeView, ISupportInitialize
    {
        public new TreeNodesCollection Nodes
        {
            get { return new TreeNodesCollection(base.Nodes); }
        }

        public UltraTreeNode ActiveNode
        {
            get { return SelectedNode as UltraTreeNode; }
            set { SelectedNode = value; }
        }

        /// <summary>
        /// Override and its ActiveNodeAppearance are only stored in this stub, so the active node
        /// is drawn as a plain TreeView draws its selected node, unlike Infragistics, which applies
        /// that appearance.
        /// </summary>
        public Override Override { get; set; }
        public DefaultableBoolean DrawsFocusRect { get; set; }
        public Color ImageTransparentColor { get; set; }

        public Color NodeConnectorColor
        {
            get { return LineColor; }
            set { LineColor = value; }
        }

        /// <summary>The node with <paramref name="key"/> anywhere in the tree, or null.</summary>
        public UltraTreeNode GetNodeByKey(string key)
        {
            TreeNode[] found = base.Nodes.Find(key, true);
            return found.Length > 0 ? found[0] as UltraTreeNode : null;
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
