/*
 * Builds a tree in which each node holds one reference-type value, an owned child collection and a
 * link to its parent. The child collection sets that parent link when nodes are inserted, removed
 * or cleared. It uses the ancestry queries here to refuse inserts that would form cycles or
 * repeats. Values can be walked depth-first in pre-order or breadth-first level by level.
 */
using System.Collections.Generic;

namespace CalroVex.CommonComponents.General
{
    public class Node<T> where T : class
    {
        #region Fields

        private readonly NodeCollection<T> _children;
        private Node<T> _parent;
        private readonly T _data;

        #endregion

        #region Constructor

        public Node(T nodedata)
        {
            _children = new NodeCollection<T>(this);
            _data = nodedata;
        }

        #endregion

        #region Properties Exposed

        public Node<T> Parent
        {
            get { return _parent; }
            // The setter is internal, so outside the assembly the link changes only through a
            // NodeCollection.
            internal set { _parent = value; }
        }

        public NodeCollection<T> Children
        {
            get { return _children; }
        }

        public Node<T> Root
        {
            get { return (_parent == null) ? this : _parent.Root; }
        }

        public T Data
        {
            get { return _data; }
        }

        #endregion

        #region Utility

        /// <summary>
        /// Searches the whole subtree by reference, looking at direct children first and then at
        /// each child's subtree. A null or unrelated node gives false.
        /// </summary>
        public bool IsAncestorOf(Node<T> node)
        {
            bool isAncestorOfNode = false;

            if (_children.Contains(node))
            {
                isAncestorOfNode = true;
            }
            else
            {
                foreach (Node<T> child in _children)
                {
                    if (child.IsAncestorOf(node))
                    {
                        isAncestorOfNode = true;
                    }
                }
            }

            return isAncestorOfNode;
        }

        /// <summary>
        /// Walks up the parent chain until it meets the given node or reaches the root.
        /// </summary>
        public bool IsDescendantOf(Node<T> node)
        {
            bool isDescendantOf;

            if (_parent == null)
            {
                isDescendantOf = false;
            }
            else if (node == _parent)
            {
                isDescendantOf = true;
            }
            else
            {
                isDescendantOf = _parent.IsDescendantOf(node);
            }

            return isDescendantOf;
        }

        public bool DoesShareHierarchyWith(Node<T> node)
        {
            return node == this || IsAncestorOf(node) || IsDescendantOf(node);
        }

        #endregion

        #region Depth-first and Breadth-first Enumerators

        public IEnumerator<T> GetDepthFirstEnumerator()
        {
            yield return _data;
            foreach (Node<T> kid in _children)
            {
                IEnumerator<T> kidenumerator = kid.GetDepthFirstEnumerator();
                while (kidenumerator.MoveNext()) 
                    yield return kidenumerator.Current;
            }
        }
 
        /// <summary>
        /// Children are queued before the current value is yielded. For root A with children B and
        /// C, where B has child D, the order is A, B, C, D.
        /// </summary>
        public IEnumerator<T> GetBreadthFirstEnumerator()
        {
            Queue<Node<T>> todo = new Queue<Node<T>>();
            todo.Enqueue(this);
            while (0 < todo.Count) {
                Node<T> n = todo.Dequeue();
                foreach (Node<T> kid in n._children)
                    todo.Enqueue(kid);
                yield return n._data;
            }
        }

        #endregion
    }
}
