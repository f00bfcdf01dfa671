/*
 * Counts the visible, non-null entries of an IObjectList list once, then walks them by list index.
 * SetStart positions the walk at the n-th visible item, and GetNext steps forward from there; both
 * return -1 when nothing is found.
 */
using System.Collections.Generic;
using CalroVex.Common.LightListView;

namespace CalroVex.Asphalt.Panels
{
    /// <summary>
    /// Walks the visible items of a list
    /// </summary>
    public class VerticalVisibleEnumerator
    {
        private readonly List<IObjectList> _list;
        private int _countItems;
        private int _currentItem;

        /// <summary>
        /// Fixed at construction from the Visible flags and not recounted later; SetStart uses it
        /// as its upper bound.
        /// </summary>
        public int CountItems
        {
            get { return _countItems; }
            set { _countItems = value; }
        }

        public VerticalVisibleEnumerator(List<IObjectList> theList)
        {
            _list = theList;
            _currentItem = 0;
            foreach (IObjectList item in _list)
            {
                if (item != null && item.Visible)
                {
                    _countItems++;
                }
            }
        }

        /// <summary>
        /// Moves to the visible item with the given number and returns its list index, or -1
        /// </summary>
        public int SetStart(int startNumber)
        {
            int visibleNumber = -1;
            int foundIndex = -1;
            // startNumber counts from zero, and a value at or above CountItems returns -1. With [A
            // visible, B hidden, C visible] and startNumber 1, the loop breaks at C with
            // foundIndex 2 and _currentItem 2, because break skips the loop increment.
            if (startNumber < CountItems)
            {
                _currentItem = 0;
                for (int index = 0; index < _list.Count; index++, _currentItem++)
                {
                    IObjectList item = _list[index];
                    if (item != null && item.Visible)
                    {
                        foundIndex = index;
                        visibleNumber++;
                        if (visibleNumber == startNumber)
                        {
                            break;
                        }
                    }
                }
            }
            return foundIndex;
        }

        /// <summary>
        /// Returns the list index of the next visible item, or -1
        /// </summary>
        public int GetNext()
        {
            int nextIndex = -1;
            // The scan begins at _currentItem itself, so in that trace the first call returns 2
            // again and the next returns -1.
            for (int index = _currentItem; index < _list.Count; index++)
            {
                _currentItem++;
                IObjectList item = _list[index];
                if (item != null && item.Visible)
                {
                    nextIndex = index;
                    break;
                }
            }
            return nextIndex;
        }
    }
}
