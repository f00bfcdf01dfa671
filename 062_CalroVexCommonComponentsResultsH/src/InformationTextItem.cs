/*
 * Extends GraphTextItem with variable, warning and sample links plus a double-click callback that
 * OnDoubleClick forwards to. The inherited Read and Write still carry only the three base fields,
 * so these extra properties are not serialized by them.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler
{

  public class InformationTextItem : GraphTextItem
  {
    public EventHandler DoubleClicked;

    public InformationTextItem(GraphTextPosition position, Guid id, GraphTextShow whenToShow)
      : base(position,id,whenToShow)
    {}

    public InformationTextItem()
      : base()
    {
    }

    public Guid AssociatedVariableId { get;set;}

    public Guid AssociatedVariableRelationship { get;set;}

    public String AnalysesRemoveWarning { get; set; }

    public String AnalysesRemoveTitle { get; set; }

    public Guid SampleScalarId { get; set; }

    public void OnDoubleClick(Object obj, EventArgs args)
    {
      if (DoubleClicked != null)
      {
        this.DoubleClicked(obj,args);
      }
    }
    
  }
}
