/*
 * Settings of an axis line: arrow, style, width, and a line at a chosen value through
 * DisplayLineAtValue and LineAtValue; Required is read-only.
 */
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public interface IAxisLine 
    {
        bool DrawArrow { get; set; }
        bool Required { get; }
        GraphLineStyle Style { get; set; }
        int Width { get; set; }
        void ResetToDefaults();
        bool DisplayLineAtValue { get; set; }
        double LineAtValue { get; set; }
    }
}
