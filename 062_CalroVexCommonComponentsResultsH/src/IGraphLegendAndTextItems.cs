using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    ///<summary>Allows a results file object stored in Results view to be used with the Wdg Legend table</summary>

    public interface IGraphLegendAndTextItems
    {
        /// <summary>
        /// Ids of legend items; the Get methods resolve scalar ids to items.
        /// </summary>
        List<Guid> AvailableGraphLegendIds { get; }

        Scalar GetGraphTextItem(Guid scalarId);

        List<Scalar> GetGraphTextItems(List<Guid> scalarIds);

        List<GraphTextItem> GetInformationTextItems();
    }
}
