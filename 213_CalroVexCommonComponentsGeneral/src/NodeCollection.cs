/*
 * Keeps the ordered children of one tree node and keeps each child's Parent link in step with
 * membership. Before every insert it asks the owning node whether the new node is that node
 * itself, one of its descendants or one of its ancestors, and throws if so.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    public class NodeCollection<T> : IEnumerable<Node<T>>, IEnumerable where T : class
    {
        #region Fields

        private readonly List<Node<T>> _nodes = new List<Node<T>>();
        private readonly Node<T> _parent;

        #endregion

        #region Properties Exposed

        public int Count
        {
            get { return _nodes.Count; }
        }

        public Node<T> Parent
        {
            get { return _parent; }
        }

        public Node<T> this[int index]
        {
            get { return _nodes[index]; }
        }

        #endregion

        #region Constructor

        public NodeCollection(Node<T> parent)
        {
            CheckParameter.ForNull(parent, "parent");

            _parent = parent;
        }

        #endregion

        #region Public Methods

        public void Add(Node<T> node)
        {
            // Goes through Insert, so appending is checked the same way.
            Insert(_nodes.Count, node);
        }

        public void Insert(int index, Node<T> node)
        {
            CheckForBadNode(node);

            _nodes.Insert(index, node);
            node.Parent = _parent;
        }

        public void Remove(Node<T> node)
        {
            _nodes.Remove(node);
            node.Parent = null;
        }

        public bool Contains(Node<T> node)
        {
            return _nodes.Contains(node);
        }

        public void Clear()
        {
            foreach (Node<T> node in this)
            {
                // Links are cleared before the list is emptied, while the nodes can still be
                // enumerated.
                node.Parent = null;
            }
            _nodes.Clear();
        }

        public int IndexOf(Node<T> node)
        {
            return _nodes.IndexOf(node);
        }

        /// <summary>
        /// Both nodes must be in this list, because IndexOf gives -1 otherwise and the list indexer
        /// throws. Parent links are unchanged.
        /// </summary>
        public void Swap(Node<T> node1, Node<T> node2)
        {
            int node1Index = IndexOf(node1);
            int node2Index = IndexOf(node2);

            Node<T> temp = _nodes[node1Index];

            _nodes[node1Index] = _nodes[node2Index];
            _nodes[node2Index] = temp;
        }

        public IEnumerator<Node<T>> GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        #endregion

        #region Helpers

        private void CheckForBadNode(Node<T> node)
        {
            // Rejecting an existing descendant also rejects adding a current child twice, and
            // rejecting an ancestor stops a cycle.
            if (_parent.DoesShareHierarchyWith(node))
            {
                throw new InvalidOperationException(ExceptionResources.BadNodeHierarchyRequest);
            }
        }

        #endregion
    }
}
