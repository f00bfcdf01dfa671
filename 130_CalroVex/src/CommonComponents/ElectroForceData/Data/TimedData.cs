/*
 * Timed acquisition samples stored as columns of integer values.
 */
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ElectroForceData.Data;

public class TimedData
{
    public List<List<int>> DataColumns { get; set; }
}
