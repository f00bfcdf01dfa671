/*
 * Describes a bordered legend: its style, font, text color, title, entry type and automatic text
 * ids. The automatic text ids are a list of the same Guid type that
 * IGraphResultsMatrix.GetLegendText takes. SetLegendPosition sets both display positions in one
 * call, and separate events report changes to one item and to the whole legend.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Variables.Graph;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface ILegend : IBorderedGraphObject
    {
        List<Guid> AutomaticTextIds { get; set; }
        LegendStyle LegendStyle {get; set;}
        FontSettings Font { get; set; }
        Color LegendTextColor { get; set; }
        String LegendTitle {get; set;}
        Boolean LegendShowTitle { get; set; }
        void SetLegendPosition(XDisplayPosition _xPosition, YDisplayPosition _yPosition);
        LegendEntryType LegendEntryType { get; set; }
        void OnContentsChanged();

        event EventHandler<LegendItemChangedEventArgs> LegendItemChanged;
        event EventHandler<LegendChangedEventArgs> LegendChanged;
    }
}
