/*
 * Internal hook that receives key-down events along with the main graph display.
 */
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    internal interface IKeyboardHandling
    {
        bool OnKeyDown(KeyEventArgs e, MainGraphDisplay mainGraphDisplay);
    }
}
