/*
 * A list box that turns on double buffering when constructed.
 */
using System.Windows.Forms;

namespace CalroVex.CommonComponents.TartUI.G3
{
    public sealed class TACheckList : ListBox
    {
        public TACheckList()
        {
            DoubleBuffered = true;
        }
    }
}
