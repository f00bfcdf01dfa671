/*
 * Ties a window to the document it shows and its active state.
 */
using System.Windows.Forms;
using CalroVex.Common.RenmeDor.PyThunk;

namespace CalroVex.Utils
{
    public interface IAppDocWindow
    {
        IAppDoc Doc { get; }
        bool Active { get; }
    }
}
