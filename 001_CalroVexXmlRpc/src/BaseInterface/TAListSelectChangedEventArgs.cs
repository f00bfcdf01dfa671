/*
 * Event argument type carrying an original and a current index, both passed to its constructor and
 * publicly settable afterwards.
 */
using System;

namespace CalroVex.XmlRpc.BaseInterface
{
    public class TAListSelectChangedEventArgs : EventArgs
    {
        public int orgIndex { get; set; }
        public int curIndex { get; set; }

        public TAListSelectChangedEventArgs(int orgIndex, int curIndex)
        {
            this.orgIndex = orgIndex;
            this.curIndex = curIndex;
        }
    }
}
