using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// IGraphTextItems interface
    /// </summary>
    public interface IGraphTextItems
    {
        /// <summary>
        /// Graph information parts that are allowed.
        /// </summary>
        GraphInformationDisplay InformationAllowed { get; }

        /// <summary>
        /// Graph information parts shown on screen by default.
        /// </summary>
        GraphInformationDisplay InformationOnScreenDefault { get; }

        /// <summary>
        /// Graph information parts shown on printer by default.
        /// </summary>
        GraphInformationDisplay InformationOnPrinterDefault { get; }

        /// <summary>
        /// Gets the default header items.
        /// </summary>
        List<GraphTextItem> GetDefaultHeaderItems();

        /// <summary>
        /// Gets the available header items.
        /// </summary>
        List<GraphTextItem> GetAvailableHeaderItems();

        /// <summary>
        /// Gets the information text items.
        /// </summary>
        List<GraphTextItem> GetInformationTextItems();
    }


    /// <summary>
    /// IGraphLegendAndTextItems interface
    /// </summary>
    public interface IGraphLegendAndTextItems
    {
        /// <summary>
        /// Ids of the available graph legend items.
        /// </summary>
        List<Guid> AvailableGraphLegendIds { get; }

        /// <summary>
        /// Gets a graph text item.
        /// </summary>
        /// <param name="scalarId">Id of the scalar</param>
        Scalar GetGraphTextItem(Guid scalarId);

        /// <summary>
        /// Gets the graph text items.
        /// </summary>
        /// <param name="scalarIds">Ids of the scalars</param>
        List<Scalar> GetGraphTextItems(List<Guid> scalarIds);

        /// <summary>
        /// Gets the information text items.
        /// </summary>
        List<GraphTextItem> GetInformationTextItems();
    }
}
