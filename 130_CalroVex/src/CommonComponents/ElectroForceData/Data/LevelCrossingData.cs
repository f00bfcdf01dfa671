/*
 * Level-crossing samples held as a list of timestamps beside columns of integer data.
 */
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ElectroForceData.Data;

public class LevelCrossingData
{
    public List<long> TimeStamps { get; set; }

    public List<List<int>> DataColumns { get; set; }
}
