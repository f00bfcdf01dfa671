/*
 * Contract for supplying a results image plus a flag that controls whether it is displayed.
 */
using System.Drawing;
namespace CalroVex.CommonComponents.ResultsIcon
{
    public interface IResultsIcon
    {
        Image GetResultsIcon();
        
        bool ShouldShowIcon { get; }
    }
}
