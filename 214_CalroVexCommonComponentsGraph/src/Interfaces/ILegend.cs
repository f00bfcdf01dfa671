/*
 * The graph legend, a bordered object with automatic text ids, style, font, text colour, an
 * optional title, position and entry type. OnContentsChanged is called when its contents change.
 * LegendItemChanged and LegendChanged are the events for listeners.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface ILegend : IBorderedGraphObject
	{
	    List<Guid> AutomaticTextIds { get; set; }
	    LegendStyle LegendStyle { get; set; }
	    FontSettings Font { get; set; }
	    Color LegendTextColor { get; set; }
	    string LegendTitle { get; set; }
        bool LegendShowTitle { get; set; }
		void SetLegendPosition(XDisplayPosition _xPosition, YDisplayPosition _yPosition);
        LegendEntryType LegendEntryType { get; set; }
        void OnContentsChanged();
        event EventHandler<LegendItemChangedEventArgs> LegendItemChanged;
        event EventHandler<LegendChangedEventArgs> LegendChanged;
    }
}
