/*
 * Internal contract for adding elements to a report typed on TEnum, which is constrained to
 * struct, IComparable, IFormattable and IConvertible, as enums satisfy. It adds results documents,
 * graphs with analysis nodes, experiments, samples, procedures, geometries, spreadsheets,
 * parameters, results logs, and generic elements with child fields.
 */
using System;
using System.Collections.Generic;

using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;

namespace Trios.Reports.Interfaces
{
    internal interface IElementBuilder<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        void AddResultsDoc(IReport2<TEnum> source, IResultsDoc resultsDoc, Guid id);

        void AddGraph(IReport2<TEnum> source, Guid guid, string description, IList<INodeDefinition<TEnum>> analysisNodes, Guid documentId, bool summaryAllowed);

        /// <summary>
        /// Places the analysis under a long parentId rather than a node.
        /// </summary>
        void AddAnalysis(IReport2<TEnum> source, long parentId, INodeDefinition<TEnum> analysis, bool summaryAllowed);

        /// <summary>
        /// This overload returns a long; the one taking field names returns nothing.
        /// </summary>
        long AddExperiment(IReport2<TEnum> source, Guid guid, string description, Guid documentId);

        void AddExperiment(IReport2<TEnum> source, Guid guid, string description, IList<string> fields, Guid documentId);

        /// <summary>
        /// Sample, procedure and geometry take a parent node typed on ElementType rather than
        /// TEnum, and each returns a long.
        /// </summary>
        long AddSample(IReport2<TEnum> source, INodeDefinition<ElementType> parent, string description);

        long AddProcedure(IReport2<TEnum> source, INodeDefinition<ElementType> parent, string description);

        long AddGeometry(IReport2<TEnum> source, INodeDefinition<ElementType> parent, string description);

        void AddSpreadSheet(IReport2<TEnum> source, Guid guid, string description, Guid documentId);

        void AddParameters(IReport2<TEnum> source, Guid guid, string description, IList<INodeDefinition<TEnum>> parameters, Guid documentId);

        void AddResultsLog(IReport2<TEnum> source, Guid guid, string description, Guid documentId);

        /// <summary>
        /// Takes the element's kind as ElementType together with its field descriptions as strings.
        /// </summary>
        void AddElementAndChildren(IReport2<TEnum> source, ElementType elementType, INodeDefinition<ElementType> parent, string description, Guid guid, IList<string> fieldDescriptions);

        /// <summary>
        /// Adds children under the parent from a list of field-description strings.
        /// </summary>
        void AddChildren(IReport2<TEnum> source, INodeDefinition<ElementType> parent, IList<string> fieldDescriptions);
    }
}
