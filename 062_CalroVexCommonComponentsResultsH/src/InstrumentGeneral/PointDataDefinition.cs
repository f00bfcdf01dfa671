/*
 * Collects ordered graph and table definitions for point data, along with display flags and a type
 * ID. The add methods reject null through CheckParameter, and the get methods check the index
 * against the current count.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
  public class PointDataDefinition
  {
    private readonly List<PointDataGraphDefinition> _graphDefinitions = new List<PointDataGraphDefinition>();
    private readonly List<PointDataTableDefinition> _tableDefinitions = new List<PointDataTableDefinition>();

    public int GraphDefinitionCount
    {
      get { return _graphDefinitions.Count; }
    }

    public bool AllowShowTable { get; set; }

    public Guid PointDataType { get; set; }

    public bool UseDelayedUpdate { get; set; }

    public void AddGraphDefinition(PointDataGraphDefinition graphDefinition)
    {
      CheckParameter.ForNull(graphDefinition);

      _graphDefinitions.Add(graphDefinition);
    }

    public PointDataGraphDefinition GetGraphDefinition(int index)
    {
      // The bounds passed are 0 and Count - 1; with two graphs, index 2 falls outside 0..1.
      CheckParameter.ForOutOfRange(index, 0, _graphDefinitions.Count - 1);

      return _graphDefinitions[index];
    }

    public void AddTableDefinition(PointDataTableDefinition tableDefinition)
    {
      CheckParameter.ForNull(tableDefinition);

      _tableDefinitions.Add(tableDefinition);
    }

    public PointDataTableDefinition GetTableDefinition(int index)
    {
      // Uses the same bounds check as graphs, so with no tables the bounds become 0..-1.
      CheckParameter.ForOutOfRange(index, 0, _tableDefinitions.Count - 1);

      return _tableDefinitions[index];
    }
  }
}
