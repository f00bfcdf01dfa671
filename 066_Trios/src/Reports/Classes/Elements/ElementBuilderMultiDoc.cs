using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using Trios.Reports.Enums;

namespace Trios.Reports.Classes.Elements
{
	/// <summary>
	/// This class defines elements for a report that supports multiple documents.
	/// </summary>
	class ElementBuilderMultiDoc : ElementBuilder
	{
		/// <summary>
		/// Add a new document.
		/// </summary>
		/// <param name="source"><see cref="IReport2{T}"/></param>
		/// <param name="resultsDoc"><see cref="IResultsDoc"/> The document to add to the report.</param>
		///<param name="id"><see cref="Guid"/> The document's unique id.</param>
		public override void AddResultsDoc(IReport2<ElementType> source, IResultsDoc resultsDoc, Guid id)
		{
			// A document node is created without setting ParentId, so it is a top-level node the
			// other elements are found under by its guid.
			INodeDefinition<ElementType> node = source.Utility.Resolve<INodeDefinition<ElementType>>();
			node.Guid = id;
			node.ElementType = ElementType.File;
			// The document must also implement IAppDocEx; otherwise this cast throws
			// InvalidCastException.
			node.Text = ((IAppDocEx)resultsDoc).DisplayFileName();
			source.Tree.Nodes.Add(node);			
		}

		/// <summary>
		/// Look for the node having documentId
		/// </summary>
		/// <param name="nodes"><see cref="IElementSource{T}"/>.</param>
		/// <param name="documentId"><see cref="Guid"/></param>
		/// <returns><see cref="INodeDefinition{T}"/> of document. Null if none.</returns>
		protected override INodeDefinition<ElementType> FindDocNode(IElementSource<ElementType> nodes, Guid documentId)
		{
			// Several nodes may share the document guid; the first match is used as the parent.
			IList<INodeDefinition<ElementType>> docNodes = nodes.Find(documentId);
			if (docNodes == null)
				return null;
			if (docNodes.Count <= 0)
				return null;
			return docNodes[0];
		}
	}
}
