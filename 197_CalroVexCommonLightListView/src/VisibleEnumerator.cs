/*
 * Walks an ArrayList of rows and yields the list indexes of visible IObjectList entries, skipping
 * all others. The constructor counts the visible rows, SetStart positions the cursor at the n-th
 * visible row, and repeated GetNext calls then return each visible index in turn, or -1 once the
 * list is exhausted.
 */
using System.Collections;

namespace CalroVex.Common.LightListView
{
    public class VisibleEnumerator
    {
        private readonly ArrayList list;
        private int countItems;
        private int currentItem;
        public int CountItems
        {
            get
            {
                return countItems;
            }
            set
            {
                countItems = value;
            }
        }

        /// <summary>
        /// A null list gives a count of zero, and entries that are not IObjectList are not counted.
        /// </summary>
        public VisibleEnumerator(ArrayList theList)
        {
            list = theList;
            currentItem = 0;
            if (list != null)
            {
                foreach (var o in list)
                {
                    IObjectList l = o as IObjectList;
                    if ((l != null) && (l.Visible))
                        countItems++;
                }
            }
        }

        /// <summary>
        /// For rows A visible, B hidden, C visible, SetStart(1) returns 2 and leaves the cursor on
        /// C itself, so the next GetNext also returns 2. A start at or past CountItems returns -1
        /// and moves the cursor to the end.
        /// </summary>
        public int SetStart(int startNumber)
        {
            int count = -1;
            int listIndex = -1;
            if (startNumber < CountItems)
            {
                currentItem = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    IObjectList l = list[i] as IObjectList;
                    if ((l != null) && (l.Visible))
                    {
                        listIndex = i;
                        count++;
                        if (count == startNumber)
                            break;
                    }
                    currentItem++;
                }
            }
            else
            {
                currentItem = list.Count;
            }
            return listIndex;
        }

        public int GetNext()
        {
            int returnValue = -1;
            for (int i = currentItem; i < list.Count; i++)
            {
                IObjectList l = list[i] as IObjectList;
                if ((l != null) && (l.Visible))
                {
                    returnValue = i;
                    currentItem++;
                    break;
                }
                else
                {
                    currentItem++;
                }
            }
            return returnValue;
        }
    }
}
