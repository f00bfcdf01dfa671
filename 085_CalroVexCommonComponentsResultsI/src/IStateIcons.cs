/*
 * Contract for four images, one for each combination of active and running state.
 */
using System.Drawing;

namespace CalroVex.CommonComponents.ResultsIcon
{
    public interface IStateIcons
    {
        Image Inactive { get; }
        Image Active { get; }
        Image Running { get; }
        Image ActiveAndRunning { get; }
    }
}
