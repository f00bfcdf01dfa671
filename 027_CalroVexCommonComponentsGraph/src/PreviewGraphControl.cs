/*
 * A disabled preview graph that keeps no undo history. Paired To and From methods copy one group
 * of settings, such as axes, curve display, legend, background, layout or title, from a source
 * graph into this control or back. Each copy goes through CopySettings with all parts.
 * CopyResultsToPreview brings the curves in line with the source by comparing their underlying
 * results matrices. Serialize and Deserialize run Write and Read over an in-memory stream.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;

using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph
{
    public partial class PreviewGraphControl : ElteVan, ILegacyObjectPositionsDeserializer<GraphPresentationLoadInformation>
	{
		public PreviewGraphControl()
		{
			InitializeComponent();
			// Don't allow the user to edit this.
			Enabled = false;
			// This just wastes memory in that we never need to do undo/redo for this.
			AddCommandToUndo = false;
		}

		/// <summary>
		/// Copies five axes: the first X axis and the four Y axes.
		/// </summary>
		public void CopyAxisSettingsToPreview(ElteVan graph)
		{
			CopyAxisSettings(graph.AxisX1, AxisX1);
			CopyAxisSettings(graph.AxisY1, AxisY1);
			CopyAxisSettings(graph.AxisY2, AxisY2);
			CopyAxisSettings(graph.AxisY3, AxisY3);
			CopyAxisSettings(graph.AxisY4, AxisY4);
		}

		public void CopyAxisSettingsFromPreview(ElteVan graph)
		{
			CopyAxisSettings(AxisX1, graph.AxisX1);
			CopyAxisSettings(AxisY1, graph.AxisY1);
			CopyAxisSettings(AxisY2, graph.AxisY2);
			CopyAxisSettings(AxisY3, graph.AxisY3);
			CopyAxisSettings(AxisY4, graph.AxisY4);
		}

		private void CopyAxisSettings(IAxis sourceAxis, IAxis destinationAxis)
		{
			// Passes GraphPartsToStore.All with a null last argument, the same as every copy
			// method in this class.
			CopySettings(sourceAxis, destinationAxis, GraphPartsToStore.All, null);
		}

		public void CopyAxisVariablesToPreview(ElteVan graph)
		{
			CopyAxisVariables(graph.AxisX1, AxisX1);
			CopyAxisVariables(graph.AxisY1, AxisY1);
			CopyAxisVariables(graph.AxisY2, AxisY2);
			CopyAxisVariables(graph.AxisY3, AxisY3);
			CopyAxisVariables(graph.AxisY4, AxisY4);
		}

		/// <summary>
		/// The destination list is cleared first, so it ends up holding the source's variables in
		/// the same order. Cloneable variables are cloned, so later edits to the preview's copies
		/// do not reach the source. Others are added as the same instance, so both axes share them.
		/// There is no matching method that copies variables back from the preview.
		/// </summary>
		static void CopyAxisVariables(IAxis sourceAxis, IAxis destinationAxis)
		{
			destinationAxis.DisplayedVariables.Clear();
			foreach(IVariableDisplay variable in sourceAxis.DisplayedVariables)
			{
				ICloneable result = variable as ICloneable;
				if(result != null)
				{
					destinationAxis.DisplayedVariables.Add((IVariableDisplay)result.Clone(), ChangeSource.External);
				}
				else
					destinationAxis.DisplayedVariables.Add(variable, ChangeSource.External);
			}
		}

		public void CopyCurveDisplaySettingsToPreview(ElteVan graph)
		{
			CopySettings(graph.CurvesDisplaySettings, CurvesDisplaySettings , GraphPartsToStore.All, null);
		}

		public void CopyCurveDisplaySettingsFromPreview(ElteVan graph)
		{
			CopySettings(CurvesDisplaySettings, graph.CurvesDisplaySettings, GraphPartsToStore.All, null);
		}

		public void CopyLegendSettingsToPreview(ElteVan graph)
		{
			CopySettings(graph.Legend, this.Legend , GraphPartsToStore.All, null);
		}

		public void CopyLegendSettingsFromPreview(ElteVan graph)
		{
			CopySettings(this.Legend, graph.Legend, GraphPartsToStore.All, null);
		}

		public void CopyBackgroundSettingsToPreview(ElteVan graph)
		{
			CopySettings(graph.BackgroundSettings, this.BackgroundSettings, GraphPartsToStore.All, null);
		}

		public void CopyBackgroundSettingsFromPreview(ElteVan graph)
		{
			CopySettings(this.BackgroundSettings, graph.BackgroundSettings, GraphPartsToStore.All, null);
		}

		public void CopyGraphLayoutToPreview(ElteVan graph)
		{
			CopySettings(graph.GraphLayout, this.GraphLayout, GraphPartsToStore.All, null);
		}

		public void CopyGraphLayoutFromPreview(ElteVan graph)
		{
			CopySettings(this.GraphLayout, graph.GraphLayout, GraphPartsToStore.All, null);
		}

		public void CopyTitleSettingsToPreview(ElteVan graph)
		{
			CopySettings(graph.Title, Title, GraphPartsToStore.All, null);
		}

		public void CopyTitleSettingsFromPreview(ElteVan graph)
		{
			CopySettings(Title, graph.Title, GraphPartsToStore.All, null);
		}

		/// <summary>
		/// This graph control is used in the graph presentation.  In a normal ResultsFileGraph the axes
		/// labels override is set to null.  That would still be true for an imported presentation or
		/// presentation created in TA Universal.  So set it to the label name of the axis for the preview.
		/// </summary>
		public void LabelDefinedAxes()
		{
			IAxisCollection xAxes = XAxes;
			foreach(IAxis axis in xAxes)
			{
				axis.LabelOverride = axis.AxisName;
			}
			// The same local is reused for the Y axes.
			xAxes = YAxes;
			foreach(IAxis axis in xAxes)
			{
				axis.LabelOverride = axis.AxisName;
			}
		}

		/// <summary>
		/// This updates the curves for the current file
		/// </summary>
		public void CopyResultsToPreview(ElteVan graph)
		{
			// The list starts as a snapshot of this control's curves. Each source curve whose
			// original matrix is already present is struck from it, and every other source curve
			// is added. Whatever is left in the list is no longer in the source and gets removed.
			// For example, with A and B here and B and C in the source: B is struck, C is added,
			// and A remains in the list, so A is removed.
			List<IGraphResultsMatrix> originalCurves = new List<IGraphResultsMatrix>();
			foreach(IGraphResultsMatrix graphResultsMatrix in this.Curves)
			{
				originalCurves.Add(graphResultsMatrix);
			}

			foreach(IGraphResultsMatrix graphResultsMatrix in graph.Curves)
			{
				if(this.Curves.Contains(graphResultsMatrix.OriginalResultsMatrix))
				{
					RemoveResultsMatrix(originalCurves, graphResultsMatrix.OriginalResultsMatrix);
				}
				else
				{
					AddCurve(graphResultsMatrix);
				}
			}
			RemoveCurves(originalCurves);
		}

		private void RemoveCurves(List<IGraphResultsMatrix> originalCurves)
		{
			foreach(IGraphResultsMatrix graphResultsMatrix in originalCurves)
			{
				// Removal goes by the original results matrix, not by the wrapper object.
				this.Curves.Remove(graphResultsMatrix.OriginalResultsMatrix);
			}
		}

		private void AddCurve(IGraphResultsMatrix graphResultsMatrix)
		{
			int curveIndex;

			// Special curves are added with their name and restricted variable ids. Other curves
			// are added as the whole matrix. Either way the returned index is used to copy the
			// four legend and property settings.
			if(graphResultsMatrix.IsSpecialCurve)
			{
				curveIndex = this.Curves.AddSpecialCurve(graphResultsMatrix.OriginalResultsMatrix, graphResultsMatrix.SpecialCurveName, graphResultsMatrix.SelectionType, graphResultsMatrix.MoveType, graphResultsMatrix.RestrictVariableIds);
			}
			else
			{
				curveIndex = this.Curves.Add(graphResultsMatrix, graphResultsMatrix.SelectionType, graphResultsMatrix.MoveType);
			}

			this.Curves[curveIndex].OverriddenLegendText = graphResultsMatrix.OverriddenLegendText;
			this.Curves[curveIndex].UseOverriddenLegendText = graphResultsMatrix.UseOverriddenLegendText;
			this.Curves[curveIndex].DisplayedInLegend = graphResultsMatrix.DoDisplayInLegend;
			this.Curves[curveIndex].DoShowProperties = graphResultsMatrix.DoShowProperties;
		}

		private void RemoveResultsMatrix(List<IGraphResultsMatrix> originalCurves, ResultsMatrix resultsMatrix)
		{
			// Only the first entry whose original matrix compares equal with == is removed.
			for(int i = 0; i < originalCurves.Count; i++)
			{
				IGraphResultsMatrix graphResultsMatrix = originalCurves[i];
				if(graphResultsMatrix.OriginalResultsMatrix == resultsMatrix)
				{
					originalCurves.RemoveAt(i);
					return;
				}
			}
		}
        
        /// <summary>
        /// Deserialize <see cref="ElteVan"/> curves and axes settings onto this graph control from a byte[] array.
        /// Note : <paramref name="initializeLoadContext"/> allows to predefine the behavior of the <see cref="ElteVan"/> deserialization.
        /// The property <see cref="GraphPresentationLoadInformation.DataResources"/> has to be set to provide the curveSets if <see cref="GraphPresentationLoadInformation.PartsToLoad"/> = <see cref="GraphPartsToStore.Data"/>. In all the other cases this method will throw an exception. 
        /// </summary>
        public GraphPresentationLoadInformation Deserialize(byte[] serializedObjectPositions, Func<GraphPresentationLoadInformation,GraphPresentationLoadInformation> initializeLoadContext)
        {
            // The callback receives these defaults (not default, all parts, positions only) and
            // may change them or return a different object. Whatever it returns drives Read and is
            // returned to the caller.
            GraphPresentationLoadInformation loadInfo = initializeLoadContext(new GraphPresentationLoadInformation() { IsDefault = false, PartsToLoad = GraphPartsToStore.All, OnlyLoadPositions = true});

            using (MemoryStream memoryStream = new MemoryStream(serializedObjectPositions))
            using (BinaryReader binaryReader = new BinaryReader(memoryStream, new UTF8Encoding(), true))
            {
                // Read is given no log, and a false result becomes an ArgumentException.
                if (!Read(binaryReader, null, loadInfo))
                    throw new ArgumentException("Failed to deserialize this instance");

                return loadInfo;
            }
        }

        /// <summary>
        /// Serialize <see cref="PreviewGraphControl"/> curves and axes settings.
        /// </summary>
        public byte[] Serialize()
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // Both writers are created to leave memoryStream open, so ToArray can still read
                // it after the writers are disposed at the end of their using block.
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream, new UTF8Encoding(), true))
                using (LegacyTriFileFormatWriter graphPresentationLegacyTriFileFormatWriter = new LegacyTriFileFormatWriter(binaryWriter, true))
                {
                    // Write is called with the legacy writer and null for its other three
                    // arguments.
                    Write(graphPresentationLegacyTriFileFormatWriter, null, null, null);
                }
                return memoryStream.ToArray();
            }
        }
    }
}
