/*
 * Declares a selection held in a non-generic ArrayList, settable and clearable.
 */
using System.Collections;

namespace CalroVex.Utils
{
    public interface ISelectableView
    {
        ArrayList Selection { get; set; }
        void ClearSelection();
    }
}
