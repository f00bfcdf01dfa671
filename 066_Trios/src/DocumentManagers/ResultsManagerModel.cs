/*
 * Builds a two-level tree model for an Aga.Controls.Tree view, with results documents at the top
 * and each document's results zones beneath them. Two dictionaries hold the shared state:
 * _treeItems maps each document or zone to its TreeItem wrapper, and _childItems maps each parent
 * item to its ordered list of children. The Add and Remove methods keep both maps in step and then
 * raise StructureChanged so the view reloads. GetChildren and IsLeaf answer the view's queries
 * from those maps. Enumerating the model yields only the documents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Aga.Controls.Tree;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace Trios.DocumentManagers
{
    public class ResultsManagerModel : ITreeModel, IEnumerable
    {
        /// <summary>
        /// Hidden root item; its child list in _childItems holds the document items in the order
        /// they were added.
        /// </summary>
        private readonly TreeItem _rootItem;
        /// <summary>
        /// Documents and zones share this map as keys, so anything that wants only documents has to
        /// filter the keys by type.
        /// </summary>
        private readonly Dictionary<object, TreeItem> _treeItems = new Dictionary<object, TreeItem>();
        /// <summary>
        /// Zone items never get an entry here; IsLeaf reports zones as leaves, so the view does not
        /// ask for their children.
        /// </summary>
        private readonly Dictionary<TreeItem, List<TreeItem>> _childItems = new Dictionary<TreeItem, List<TreeItem>>();

        /// <summary>
        /// Remove and Clear reset this to null when the document it holds leaves the model.
        /// </summary>
        public object ActiveDocument { get; set; }

        public int DocumentCount
        {
            get { return _treeItems.Keys.OfType<ResultsDoc>().Count(); }
        }

        public ResultsManagerModel()
        {
            _rootItem = new RootItem(this);
            _childItems.Add(_rootItem, new List<TreeItem>());
        }

        public bool Contains(ResultsDoc document)
        {
            CheckParameter.ForNull(document, "document");
            return _treeItems.ContainsKey(document);
        }

        /// <summary>
        /// The match ignores case because both names are lowered. The loop scans every key even
        /// after a hit, and the result is true if any document matches.
        /// </summary>
        public bool Contains(string fileName)
        {
            var containsFile = false;
            foreach (object item in _treeItems.Keys)
            {
                if (item is ResultsDoc)
                {
                    if ((item as ResultsDoc).FileName.ToLower() == fileName.ToLower())
                    {
                        containsFile = true;
                    }
                }
            }
            return containsFile;
        }

        /// <summary>
        /// Adding a document or zone that is already present makes Dictionary.Add throw an
        /// ArgumentException.
        /// </summary>
        public void Add(ResultsDoc document)
        {
            CheckParameter.ForNull(document, "document");

            // The null parent makes document items top level, so GetPath stops at them and the
            // root never appears in a path.
            TreeItem docItem = new ResultsDocItem(document, null, this);
            _treeItems.Add(document, docItem);

            List<TreeItem> docChildItemList = _childItems[_rootItem];
            docChildItemList.Add(docItem);

            // The child list is created even when the document has no results, so GetChildren and
            // GetCountChildren always find an entry for it.
            List<TreeItem> zoneItemList = new List<TreeItem>();
            _childItems.Add(docItem, zoneItemList);

            if (document.HasResults)
            {
                foreach (IResultsZone zone in document.Results)
                {
                    TreeItem zoneItem = new ResultsZoneItem(zone, docItem, this);
                    _treeItems.Add(zone, zoneItem);
                    zoneItemList.Add(zoneItem);
                }
            }
            OnStructureChanged();
        }

        /// <summary>
        /// Does nothing for a document not in the model. The zone must already be in
        /// document.Results, because its index there sets the insert position: with Results [a, z,
        /// b] and children [a, b], z has index 1 and lands between a and b. If IndexOf returns -1,
        /// or an index beyond the list, Insert throws.
        /// </summary>
        public void Add(ResultsDoc document, IResultsZone zone)
        {
            CheckParameter.ForNull(document, "document");
            CheckParameter.ForNull(zone, "zone");

            if (Contains(document))
            {
                TreeItem docItem = _treeItems[document];
                List<TreeItem> zoneItemList = _childItems[docItem];
                
                TreeItem zoneItem = new ResultsZoneItem(zone, docItem, this);
                _treeItems.Add(zone, zoneItem);

                int i = document.Results.IndexOf(zone);

                zoneItemList.Insert(i, zoneItem);
                OnStructureChanged();
            }
        }

        public void Remove(ResultsDoc document)
        {
            CheckParameter.ForNull(document, "document");

            if (_treeItems.ContainsKey(document))
            {
                // The item is fetched before the key is removed, because it is needed afterwards
                // to detach it from the root's child list.
                TreeItem docItem = _treeItems[document];
                _treeItems.Remove(document);

                if (document.HasResults)
                {
                    foreach (IResultsZone zone in document.Results)
                    {
                        _treeItems.Remove(zone);
                    }
                }

                _childItems[_rootItem].Remove(docItem);
                _childItems.Remove(docItem);

                if (ActiveDocument == document)
                {
                    ActiveDocument = null;
                }

                OnStructureChanged();
            }
        }

        /// <summary>
        /// Only the zone is null-checked. Once the zone is found, the document is looked up in
        /// _treeItems and must already be in the model.
        /// </summary>
        public void Remove(ResultsDoc document, IResultsZone zone)
        {
            CheckParameter.ForNull(zone, "zone");

            if (_treeItems.ContainsKey(zone))
            {
                TreeItem zoneItem = _treeItems[zone];
                _treeItems.Remove(zone);

                List<TreeItem> zoneChildItemList = _childItems[_treeItems[document]];
                zoneChildItemList.Remove(zoneItem);

                OnStructureChanged();
            }
        }

        public void Clear()
        {
            _treeItems.Clear();
            _childItems.Clear();
            // The root's child list is re-added so that GetChildren on an empty path still finds
            // the (now empty) document list.
            _childItems.Add(_rootItem, new List<TreeItem>());
            ActiveDocument = null;

            OnStructureChanged();
        }

        /// <summary>
        /// Returns null rather than an empty path for objects the model does not hold.
        /// </summary>
        public TreePath GetTreePath(object data)
        {
            CheckParameter.ForNull(data, "data");

            TreePath path = null;

            if (_treeItems.ContainsKey(data))
            {
                path = GetPath(_treeItems[data]);
            }

            return path;
        }

        /// <summary>
        /// For a zone item, the parent item supplies the document. For any other last node, both
        /// the result and zone are null.
        /// </summary>
        public ResultsDoc GetDocument(TreePath path, out IResultsZone zone)
        {
            CheckParameter.ForNull(path, "path");

            ResultsDoc document = null;
            zone = null;
            TreeItem item = path.LastNode as TreeItem;

            if (item is ResultsDocItem)
            {
                document = item.Data as ResultsDoc;
            }
            else if (item is ResultsZoneItem)
            {
                document = item.Parent.Data as ResultsDoc;
                zone = item.Data as IResultsZone;
            }

            return document;
        }

        public List<ResultsDoc> GetDocuments()
        {
            // The order follows the dictionary's key enumeration, not the display order.
            return _treeItems.Keys.OfType<ResultsDoc>().Select(thisObject => thisObject).ToList();
        }

        /// <summary>
        /// Counts the zone items under the document, and returns 0 for documents not in the model.
        /// </summary>
        public int GetCountChildren(ResultsDoc document)
        {
            int count = 0;
            if (_treeItems.ContainsKey(document))
            {
                List<TreeItem> docChildItemList = _childItems[_treeItems[document]];
                count = docChildItemList.Count;
            }
            return count;
        }

        /// <summary>
        /// Climbs the Parent links from item, pushing each one, and ToArray returns the last pushed
        /// first. For zone Z under document D it pushes Z and then D, giving the path [D, Z].
        /// </summary>
        private TreePath GetPath(TreeItem item)
        {
            if (item == null)
                return TreePath.Empty;

            Stack<object> stack = new Stack<object>();
            while (item != null)
            {
                stack.Push(item);
                item = item.Parent;
            }
            return new TreePath(stack.ToArray());
        }

        /// <summary>
        /// An empty path yields the documents, and a last node that is not a TreeItem yields null.
        /// </summary>
        public IEnumerable GetChildren(TreePath treePath)
        {
            List<TreeItem> childList = null;

            if (treePath.IsEmpty())
            {
                childList = _childItems[_rootItem];
            }
            else
            {
                TreeItem parent = treePath.LastNode as TreeItem;

                if (parent != null)
                {
                    childList = _childItems[parent];
                }
            }

            return childList;
        }

        /// <summary>
        /// Zones are always leaves. A document is a leaf when it has no results or an empty Results
        /// list, which is judged from the document itself, not from the child list.
        /// </summary>
        public bool IsLeaf(TreePath treePath)
        {
            TreeItem item = treePath.LastNode as TreeItem;

            if (item != null)
            {
                object obj = item.Data;
                return obj is IResultsZone || 
                    (obj is ResultsDoc && 
                    (!(obj as ResultsDoc).HasResults || 
                    (obj as ResultsDoc).Results.Count == 0));
            }
            return false;
        }

        public event EventHandler<TreeModelEventArgs> NodesChanged;

        public event EventHandler<TreeModelEventArgs> NodesInserted;

        public event EventHandler<TreeModelEventArgs> NodesRemoved;

        public event EventHandler<TreePathEventArgs> StructureChanged;

        /// <summary>
        /// The event carries the parent's path plus the item. For a document item with no parent,
        /// GetPath returns TreePath.Empty.
        /// </summary>
        internal void OnNodesChanged(TreeItem item)
        {
            if (NodesChanged != null)
            {
                TreePath path = GetPath(item.Parent);
                NodesChanged(this, new TreeModelEventArgs(path, new object[] { item }));
            }
        }

        internal void OnNodesInserted(TreeItem item)
        {
            if (NodesInserted != null)
            {
                TreePath path = GetPath(item.Parent);
                NodesInserted(this, new TreeModelEventArgs(path, new object[] { item }));
            }
        }

        internal void OnNodesRemoved(TreeItem item)
        {
            if (NodesRemoved != null)
            {
                TreePath path = GetPath(item.Parent);
                NodesRemoved(this, new TreeModelEventArgs(path, new object[] { item }));
            }
        }

        /// <summary>
        /// Every mutating method of this model raises this event rather than the finer-grained node
        /// events.
        /// </summary>
        public void OnStructureChanged()
        {
            if (StructureChanged != null)
                StructureChanged(this, new TreePathEventArgs());
        }

        public IEnumerator GetEnumerator()
        {
            // The documents are copied into a new list first, so later changes to the model do not
            // affect an enumeration in progress.
            List<ResultsDoc> _docList = new List<ResultsDoc>();

            foreach (object item in _treeItems.Keys)
            {
                if (item is ResultsDoc)
                {
                    _docList.Add(item as ResultsDoc);
                }
            }

            return _docList.GetEnumerator();
        }
    }
}
