/*
 * Internal key-down hook that receives the main graph display and returns a bool.
 */
namespace CalroVex.CommonComponents.Graph.Interfaces
{
    internal interface IKeyboardHandling
    {
        bool OnKeyDown(System.Windows.Forms.KeyEventArgs e, MainGraphDisplay mainGraphDisplay);
    }
}
