using CalroVex.CommonComponents.ResultsHandler;
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using Trios.Reports.Enums;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using Trios.Reports.Interfaces;
using Trios.Reports.Classes.Adapters;
using Trios.Reports.Classes.ViewSupport;

namespace Trios.Reports.Classes.Elements
{
	/// <summary>
	/// This class supports the creation of elements based on <see cref="IResultsDoc"/>
	/// </summary>
	class ElementBuilder : IElementBuilder<ElementType>
	{
		/// <summary>
		/// Add a new results data to a report.
		/// </summary>
		/// <param name="source"><see cref="IReport2{T}"/></param>
		/// <param name="resultsDoc"><see cref="IResultsDoc"/> Contains the data to add to the report.</param>
		/// <param name="id"><see cref="Guid"/> The objects unique id.</param>
		public virtual void AddResultsDoc(IReport2<ElementType> source, IResultsDoc resultsDoc, Guid id)
		{
		}
		/// <summary>
		/// Add this graph and the analysis used in the graph. 
		/// </summary>
		/// <param name="source"><see cref="IReport2{T}"/></param>
		/// <param name="guid"><see cref="Guid"/> This could be the graphs unique id.</param>
		/// <param name="description"><see cref="string"/>This could be the name of the graph.</param>
		/// <param name="analysisNodes"><see cref="IList{INodeDefinition}"/> Contains a list of analysis objects</param>
		/// <param name="documentId"><see cref="Guid"/> The objects unique id.</param>
		/// <param name="summaryAllowed"><see cref="bool"/> Indicates is a summary can be added.</param>
		public virtual void AddGraph(IReport2<ElementType> source, Guid guid, string description, IList<INodeDefinition<ElementType>> analysisNodes, Guid documentId, bool summaryAllowed)
		{
			// The graph goes under the document node when one is found, otherwise it becomes a
			// root node with parent id -1.
			INodeDefinition<ElementType> graph = CreateNode(source, ElementType.Graph, FindDocNode(source.Tree.Nodes, documentId), description, guid);
			source.Tree.Nodes.Add(graph);
			foreach (INodeDefinition<ElementType> analysis in analysisNodes)
			{
				// All analyses share the graph as parent, so only the first one can add the
				// summary node; later ones see a non-empty child list.
				AddAnalysis(source, graph.Id, analysis, summaryAllowed);
			}
		}

		/// <summary>
		/// Add an analysis and analysis summary type to source.
		/// </summary>
		/// <param name="source"><see cref="IReport2{T}"/></param>
		/// <param name="parentId"><see cref="long"/> Unique id of the parent node.</param>
		/// <param name="analysis"><see cref="INodeDefinition{T}"/>  Used as the parent node to receive the new analysis type.</param>
		/// <param name="summaryAllowed"><see cref="bool"/> Indicates is a summary can be added.</param>
		public virtual void AddAnalysis(IReport2<ElementType> source, long parentId, INodeDefinition<ElementType> analysis, bool summaryAllowed)
		{
			// Find is used on the result without a null check, so parentId must already be in the
			// tree.
			INodeDefinition<ElementType> parent = source.Tree.Nodes.Find(parentId);
			// The summary is added only while the parent has no children yet, which keeps it ahead
			// of every analysis under that parent.
			if (parent.Children.Count == 0 && summaryAllowed)
			{
				INodeDefinition<ElementType> summary = CreateNode(source, ElementType.AnalysisSummary, parent, Properties.Resources.AnalysisSummary, Guid.Empty);
				source.Tree.Nodes.Add(summary);
			}
			// The analysis is copied into a new node; the passed node itself is never added to the
			// tree, only its text, guid and child texts.
			INodeDefinition<ElementType> analysisNode = CreateNode(source, ElementType.Analysis, parent, analysis.Text, analysis.Guid);
			source.Tree.Nodes.Add(analysisNode);

			foreach (INodeDefinition<ElementType> node in analysis.Children)
			{
				// Each child of the source analysis becomes a plain field node holding only that
				// child's text.
				AddField(source, analysisNode, node.Text);
			}
		}

		/// <summary>
		/// Add an experiment node to the report
		/// </summary>
		/// <param name="source"><see cref="IReport2{T}"/></param>
		/// <param name="guid"><see cref="Guid"/> Experiments unique id. Used to connect children with their parent.</param>
		/// <param name="description"><see cref="string"/> This is displayed in the report view as the name of the experiment.</param>
		/// <param name="documentId"><see cref="Guid"/> The objects unique id.</param>
		public virtual long AddExperiment(IReport2<ElementType> source, Guid guid, string description, Guid documentId)
		{
			// With no matching document node the experiment becomes a root node with parent id -1.
			INodeDefinition<ElementType> experiment = CreateNode(source, ElementType.Experiment, FindDocNode(source.Tree.Nodes, documentId), description, guid);
			source.Tree.Nodes.Add(experiment);
			// The returned id lets callers hang samples, procedures or geometries under this
			// experiment.
			return experiment.Id;
		}

		/// <summary>
		/// Add an experiment together with a list of fields to the report.
		/// </summary>
		/// <param name="source"><see cref="IReport2{T}"/></param>
		/// <param name="guid"><see cref="Guid"/> Experiments unique id. Used to connect children with their parent.</param>
		/// <param name="description"><see cref="string"/> This is displayed in the report view as the name of the experiment.</param>
		/// <param name="fields"><see cref="IList{T}"/>of <see cref="string"/> A list of parameters that will be added to the experiment element.</param>
		/// <param name="documentId"><see cref="Guid"/> The objects unique id.</param>
		public virtual void AddExperiment(IReport2<ElementType> source, Guid guid, string description, IList<string> fields, Guid documentId)
		{
			INodeDefinition<ElementType> experiment = CreateNode(source, ElementType.Experiment, FindDocNode(source.Tree.Nodes, documentId), description, guid);
			source.Tree.Nodes.Add(experiment);
			// A null or empty field list adds the experiment alone, with no field nodes.
			if (fields != null && fields.Count > 0)
			{
				AddChildren(source, experiment, fields);
			}
		}

		/// <summary>
		/// Add a sample element to the report.
		/// </summary>
		/// <param name="source"><see cref="IReport2{T}"/></param>
		/// <param name="parent"><see cref="INodeDefinition{T}"/> Used as the parent node to receive the new experiment node.</param>
		/// <param name="description"><see cref="String"/> Used as the name displayed in the report view.</param>
		public virtual long AddSample(IReport2<ElementType> source, INodeDefinition<ElementType> parent, string description)
		{
			// Samples, procedures and geometries carry Guid.Empty, so they cannot be found later
			// by guid and are reached through their parent.
			INodeDefinition<ElementType> sample = CreateNode(source, ElementType.Sample, parent, description, Guid.Empty);
			source.Tree.Nodes.Add(sample);
			return sample.Id;
		}

		/// <summary>
		/// Add a procedure node to the report.
		/// </summary>
		/// <param name="source"><see cref="IReport2{T}"/></param>
		/// <param name="parent"><see cref="INodeDefinition{T}"/> Used as the parent node to receive the new procedure node.</param>
		/// <param name="description"><see cref="string"/> Used as the name displayed in the report view.</param>
		public virtual long AddProcedure(IReport2<ElementType> source, INodeDefinition<ElementType> parent, string description)
		{
			INodeDefinition<ElementType> procedure = CreateNode(source, ElementType.Procedure, parent, description, Guid.Empty);
			source.Tree.Nodes.Add(procedure);
			return procedure.Id;
		}

		/// <summary>
		/// Add a geometry node to the report.
		/// </summary>
		/// <param name="source"><see cref="IReport2{T}"/></param>
		/// <param name="parent"><see cref="INodeDefinition{T}"/> Used as the parent node to receive the new experiment node.</param>
		/// <param name="description"><see cref="string"/> Used as the name displayed in the report view.</param>
		public virtual long AddGeometry(IReport2<ElementType> source, INodeDefinition<ElementType> parent, string description)
		{
			INodeDefinition<ElementType> geometry = CreateNode(source, ElementType.Geometry, parent, description, Guid.Empty);
			source.Tree.Nodes.Add(geometry);
			return geometry.Id;
		}
		/// <summary>
		/// Add a spreadsheet node to the report.
		/// </summary>
		/// <param name="source"><see cref="IReport2{T}"/></param>
		/// <param name="guid"><see cref="Guid"/> This could be the spreadsheet's unique id.</param>
		/// <param name="description"><see cref="string"/> This could be the name of the spreadsheet.</param>
		/// <param name="documentId"><see cref="Guid"/> The objects unique id.</param>
		public virtual void AddSpreadSheet(IReport2<ElementType> source, Guid guid, string description, Guid documentId)
		{
			INodeDefinition<ElementType> spreadsheet = CreateNode(source, ElementType.Spreadsheet, FindDocNode(source.Tree.Nodes, documentId), description, guid);
			source.Tree.Nodes.Add(spreadsheet);
		}

		/// <summary>
		/// Add parameters to report.
		/// </summary>
		/// <param name="source"><see cref="IReport2{T}"/></param>
		/// <param name="guid"><see cref="Guid"/> This could be the parameters unique id.</param>
		/// <param name="description"><see cref="string"/>This could be the name of the parameters.</param>
		/// <param name="parameters"><see cref="IList{T}"/> of <see cref="INodeDefinition{T}"/> Contains a list of nodes that will be children of the new parameters node.</param>
		/// <param name="documentId"><see cref="Guid"/> The objects unique id.</param>
		public virtual void AddParameters(IReport2<ElementType> source, Guid guid, string description, IList<INodeDefinition<ElementType>> parameters, Guid documentId)
		{
			// The parameters node is not added to the tree until its children are attached; each
			// child is re-parented to this node's id.
			INodeDefinition<ElementType> node = CreateNode(source, ElementType.Parameters, FindDocNode(source.Tree.Nodes, documentId), description, guid);
			foreach (INodeDefinition<ElementType> param in parameters)
			{
				// The parameter nodes are moved, not copied, so their earlier ParentId is
				// overwritten.
				param.ParentId = node.Id;
				node.Children.Add(param);
			}
			source.Tree.Nodes.Add(node);
		}

		/// <summary>
		/// Add a results log node to the source tree.
		/// </summary>
		/// <param name="source"><see cref="IReport2{T}"/></param>
		/// <param name="guid"><see cref="Guid"/> This could be the results loges unique id.</param>
		/// <param name="description"><see cref="string"/> This could be the name of the results logs.</param>
		/// <param name="documentId"><see cref="Guid"/> The objects unique id.</param>
		public virtual void AddResultsLog(IReport2<ElementType> source, Guid guid, string description, Guid documentId)
		{
			INodeDefinition<ElementType> resultLog = CreateNode(source, ElementType.ResultsLog, FindDocNode(source.Tree.Nodes, documentId), description, guid);
			source.Tree.Nodes.Add(resultLog);
			// A results log always gets exactly one field, the electronic signatures entry.
			List<string> signatures = new List<string>() { Properties.Resources.ElectronicSignatures };
			if (signatures != null && signatures.Count > 0)
			{
				AddChildren(source, resultLog, signatures);
			}
		}

		/// <summary>
		/// Creates one node of any element type and adds one field node per description; the
		/// description list must not be null.
		/// </summary>
		public virtual void AddElementAndChildren(IReport2<ElementType> source,
																							ElementType elementType,
																							INodeDefinition<ElementType> parent,
																							string description,
																							Guid guid,
																							IList<string> fieldDescriptions)
		{
			INodeDefinition<ElementType> node = CreateNode(source, elementType, parent, description, guid);
			source.Tree.Nodes.Add(node);
			foreach (string description1 in fieldDescriptions)
			{
				AddField(source, node, description1);
			}
		}
		/// <summary>
		/// Adds one field node per description under an existing parent; the list must not be null.
		/// </summary>
		public virtual void AddChildren(IReport2<ElementType> source, INodeDefinition<ElementType> parent, IList<string> fieldDescriptions)
		{
			foreach (string description1 in fieldDescriptions)
			{
				AddField(source, parent, description1);
			}
		}

		/// <summary>
		/// The IsVisible argument does not affect the created field node.
		/// </summary>
		protected virtual void AddField(IReport2<ElementType> source, INodeDefinition<ElementType> parent, string description, bool IsVisible = true)
		{
			INodeDefinition<ElementType> fieldNode = CreateNode(source, ElementType.Field, parent, description, Guid.Empty);
			source.Tree.Nodes.Add(fieldNode);
		}

		/// <summary>
		/// Look for the node of the document. The base builder finds none.
		/// </summary>
		protected virtual INodeDefinition<ElementType> FindDocNode(IElementSource<ElementType> nodes, Guid documentId)
		{
			// Returning null makes every document-linked element a root node in single-document
			// reports.
			return null;
		}
		/// <summary>
		/// Creates a new node to be added to the source tree.
		/// </summary>
		/// <param name="source"><see cref="IReport2{T}"/></param>
		/// <param name="elementType"><see cref="ElementType"/> This specifies the type of element to be created like Experiment, Field, File etc.,</param>
		/// <param name="parent"><see cref="INodeDefinition{T}"/> This is the parent of the newly created node.</param>
		/// <param name="description"><see cref="string"/> Displayed in the view as the elements name.</param>
		/// <param name="guid"><see cref="Guid"/> The decendants of the parent will be connected to the parent using this id.</param>
		/// <returns>A newly created <see cref="INodeDefinition{T}"/></returns>
		protected INodeDefinition<ElementType> CreateNode(IReport2<ElementType> source, ElementType elementType, INodeDefinition<ElementType> parent, string description, Guid guid)
		{
			// Nodes come from the report's resolver, so the builder never picks the concrete node
			// type.
			INodeDefinition<ElementType> node = source.Utility.Resolve<INodeDefinition<ElementType>>();
			// A parent id of -1 marks a node with no parent.
			node.ParentId = parent == null ? (long)(-1) : parent.Id;
			node.Guid = guid;
			node.ElementType = elementType;
			node.Text = description;
			return node;
		}
	}
}
