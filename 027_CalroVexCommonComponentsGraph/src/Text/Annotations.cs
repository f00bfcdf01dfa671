using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Text
{
	/// <summary>
	/// Keeps the chart's text annotations in insertion order. Each tracked annotation has this
	/// class subscribed to its TextChanged event from when it is added until it is removed, and
	/// each add or remove raises AnnotationAdded or AnnotationRemoved. Public add and remove calls
	/// record one undo command each, unless the graph has undo recording switched off.
	/// </summary>
	public class Annotations : IAnnotations, ILegacyFormatReadable, IVersionable, IDisposable
	{
		/// <summary>
		/// Reported through Version and passed to the read helper and the header writer together
		/// with ObjectTypeId, so stored data is tagged with this pair.
		/// </summary>
		private const int SerializationVersion = 1;
		private readonly MainGraph _mainGraph;
		private readonly List<Annotation> _annotations = new List<Annotation>();

		public Annotations(MainGraph mainGraph)
		{
			CheckParameter.ForNull(mainGraph, nameof(mainGraph));
			_mainGraph = mainGraph;
		}

		#region EventHandlers
		public event EventHandler AnnotationAdded;
		public event EventHandler AnnotationRemoved;
		public event EventHandler AnnotationTextChanged;
		#endregion EventHandlers

		#region ILegacyFormatReadable Members

		public byte Version
		{
			get { return SerializationVersion; }
		}
		#endregion

		public int Count
		{
			get { return _annotations.Count; }
		}

		public short ObjectTypeId
		{
			// Footer returns this same type id, so the version passed with it is what tells the
			// two apart in a stream.
			get { return 8730; }
		}

		public Annotation this[int index]
		{
			get
			{
				// Accepts only 0 to Count - 1; on an empty collection every index fails the check.
				CheckParameter.ForOutOfRange(index, 0, _annotations.Count - 1, "Annotations index");
				return _annotations[index];
			}
		}

		#region Adding Annotations to tracking

		/// <summary>
		/// Adds a new annotation to the annotations list, defaulting to the default annotation region.
		/// Fun Fact - not all annotations are added from this method!
		/// There's also an AddAnnotationNoCommand() method, which is how the PointStamp Annotations are added
		/// </summary>
		/// <param name="text">Text to display as annotation.</param>
		/// <param name="color">Fonts's color.</param>
		/// <param name="identifier">Unique annotation identifier.</param>
		/// <param name="visible">Initial annotation visibility.</param>
		/// <param name="suppressOverwriteCheck">When true, suppress messages asking the user to confirm overwriting existing data columns</param>
		/// <returns></returns>
		public IAnnotation AddAnnotation(string text, Color color, Guid identifier, bool visible, bool suppressOverwriteCheck = false)
		{
			return this.AddAnnotation(text, color, 0, identifier, visible, suppressOverwriteCheck);
		}

		public IAnnotation AddAnnotation(string text, Color color, int angle, Guid identifier, bool visible,
            bool suppressOverwriteCheck = false)
		{
			// The command is started before the list changes and completed after, so its stored
			// state spans exactly this one add. It is null when undo recording is off.
			var command = StartAnnotationsChange(GraphAction.AnnotationAdded, "AnnotationAdded");

			var annotation = new Annotation(_mainGraph);
            // Undo recording is switched off while the new annotation is set up, so its property
            // setters add no undo entries of their own. It is restored in the finally block, even
            // if setup throws, before the annotation is added to the list.
            var isRecording = _mainGraph.AddCommandToUndo;
            // Starts from the graph's current default annotation. Setup then overwrites text,
            // font, color, angle and id, but other settings come from the default.
            annotation.CopyDefaults(_mainGraph.DefaultAnnotation as Annotation);
            _mainGraph.AddCommandToUndo = false;
            try
			{
				InitializeAnnotation(annotation, text, color, angle, identifier);
                annotation.Visible = visible;
                annotation.SuppressOverwriteCheck = suppressOverwriteCheck;
            }
			finally
			{
				_mainGraph.AddCommandToUndo = isRecording;
			}
			AddAnnotation(annotation);

			CompleteAnnotationsChange(command);

			return annotation;
		}

		public IAnnotation AddAnnotation(string text, Color color, PointF logicalPosition, bool visible,
            bool suppressOverwriteCheck = false)
		{
			return AddAnnotation(text, color, logicalPosition, 0, Guid.Empty, visible, suppressOverwriteCheck);
		}

		/// <summary>
		/// Adds annotation with a specified id at logical position, fonts color and text angle.
		/// For description of other parameters look at AddAnnotation(string text, Rectangle logicalPosition, bool defineLogicalRectangle).
		/// Initial annotation visibility. When false, the annotation's position will not be set until MakeDeferredAnnotationsVisible is called
		/// </summary>
		/// <param name="text"></param>
		/// <param name="color"></param>
		/// <param name="logicalPosition"></param>
		/// <param name="angle"></param>
		/// <param name="identifier"></param>
		/// <param name="visible"></param>
		/// <param name="suppressOverwriteCheck">When true, suppress messages asking the user to confirm overwriting existing data columns</param>
		/// <returns></returns>
		public IAnnotation AddAnnotation(string text, Color color, PointF logicalPosition, int angle, Guid identifier,
            bool visible, bool suppressOverwriteCheck = false)
		{
			// Wraps AddAnnotationNoCommand in a single command, so the whole add undoes as one
			// step.
			var command = StartAnnotationsChange(GraphAction.AnnotationAdded, "AnnotationAdded");

			var result = AddAnnotationNoCommand(text, color, logicalPosition, angle, identifier, visible,
                suppressOverwriteCheck);

			CompleteAnnotationsChange(command);
			return result;
		}

		public IAnnotation AddAnnotation(string text, PointF logicalPosition, int angle, bool visible, bool suppressOverwriteCheck = false)
		{
			return AddAnnotation(text, logicalPosition, angle, Guid.Empty, visible, suppressOverwriteCheck);
		}

		/// <summary>
		///     Create an arrowhead annotation attached to a specified graph curve at the middle of the displayed points.
		/// </summary>
		/// <param name="text"> 
		///     The text.
		/// </param>
		/// <param name="color"> 
		///     The color.
		/// </param>
		/// <param name="identifier"> 
		///     The identifier.
		/// </param>
		/// <param name="graphCurve"> 
		///     The graph curve.
		/// </param>
		/// <param name="drawArrowLine"> 
		///     The draw arrow line.
		/// </param>
		/// <param name="arrowheadStyle"> 
		///     The arrowhead style.
		/// </param>
		/// <param name="visible"> 
		///     The visible.
		/// </param>
		/// <param name="doRepositionFromCenter"> 
		///     The do reposition from center.
		/// </param>
		/// <param name="deferMakeVisible"> 
		///     When true, the annotation is NOT made visible.
		///     The initial position is NOT calculated.
		///     This client must call MakeDeferredAnnotationsVisible when the graph is redrawn in its new visible state..
		/// </param>
		/// <param name="suppressOverwriteCheck">When true, suppress messages asking the user to confirm overwriting existing data columns</param>
		/// <returns>
		///     The <see cref="IAnnotation" />.
		/// </returns>
		public IAnnotation AddAnnotation(
			string text,
			Color color,
			Guid identifier,
			GraphCurve graphCurve,
			DrawArrowLine drawArrowLine,
			ArrowheadStyle arrowheadStyle,
			bool visible,
			bool doRepositionFromCenter,
			bool deferMakeVisible = false,
            bool suppressOverwriteCheck = false)
		{
			return AddAnnotation(text, color, 0, identifier, graphCurve, drawArrowLine, arrowheadStyle, visible,
				doRepositionFromCenter, deferMakeVisible, suppressOverwriteCheck);
		}

		/// <summary>
		///     Create an arrowhead annotation attached to a specified graph curve at the middle of the displayed points.
		/// </summary>
		/// <param name="text"> 
		///     The text.
		/// </param>
		/// <param name="color"> 
		///     The color.
		/// </param>
		/// <param name="identifier"> 
		///     The identifier.
		/// </param>
		/// <param name="graphCurve"> 
		///     The graph curve.
		/// </param>
		/// <param name="drawArrowLine"> 
		///     The draw arrow line.
		/// </param>
		/// <param name="arrowheadStyle"> 
		///     The arrowhead style.
		/// </param>
		/// <param name="visible"> 
		///     The visible.
		/// </param>
		/// <param name="doRepositionFromCenter"> 
		///     The do reposition from center.
		/// </param>
		/// <param name="deferMakeVisible"> 
		///     When true, the annotation is NOT made visible.
		///     The initial position is NOT calculated.
		///     This client must call MakeDeferredAnnotationsVisible when the graph is redrawn in its new visible state..
		/// </param>
		/// <param name="suppressOverwriteCheck">When true, suppress messages asking the user to confirm overwriting existing data columns</param>
		/// <returns> 
		///     The <see cref="IAnnotation" />.
		/// </returns>
		public IAnnotation AddAnnotation(
			string text,
			Color color,
			int angle,
			Guid identifier,
			GraphCurve graphCurve,
			DrawArrowLine drawArrowLine,
			ArrowheadStyle arrowheadStyle,
			bool visible,
			bool doRepositionFromCenter,
			bool deferMakeVisible = false,
            bool suppressOverwriteCheck = false)
		{
			var command = StartAnnotationsChange(GraphAction.AnnotationAdded, "AnnotationAdded");
			// Returns null and adds nothing when the curve is undefined, has no points, or is
			// missing an axis column. The command started above is then never completed, so
			// nothing is registered for undo.
			if (graphCurve.IsDefined && graphCurve.GraphResultsMatrix.NumberOfPoints > 0 && graphCurve.XAxis.ColumnIndex >= 0
				&& graphCurve.YAxis.ColumnIndex >= 0)
			{
				var midpoint = FindMidPoint(graphCurve);
				Annotation annotation;
				// When no point of the curve is displayed, FindMidPoint returns -1 and the
				// annotation is created without a curve or point. The arrow settings below are
				// still copied onto it.
				if (midpoint < 0)
				{
					annotation = new Annotation(_mainGraph);
				}
				else
				{
					annotation = new Annotation(_mainGraph, graphCurve, drawArrowLine, arrowheadStyle, midpoint, doRepositionFromCenter);
				}
                var isRecording = _mainGraph.AddCommandToUndo;
                annotation.CopyDefaults(_mainGraph.DefaultAnnotation as Annotation);
                // Set after CopyDefaults so the style from the caller wins over the default
                // annotation's style.
                annotation.AnnotationArrowhead = arrowheadStyle;
                annotation.AnnotationDoDrawArrow = drawArrowLine;

                _mainGraph.AddCommandToUndo = false;
                try
				{
					InitializeAnnotation(annotation, text, color, angle, identifier);
                    annotation.SuppressOverwriteCheck = suppressOverwriteCheck;

                    // A deferred annotation gets no position and no visibility yet.
                    // MakeDeferredAnnotationsVisible computes both later, once the graph has been
                    // redrawn.
                    if (deferMakeVisible)
                    {
                        annotation.DeferMakeVisible = true;
                    }
                    else
                    {
                        SetInitialPosition(graphCurve, visible, annotation);
                    }

                }
				finally
				{
					_mainGraph.AddCommandToUndo = isRecording;
				}

				AddAnnotation(annotation);

				CompleteAnnotationsChange(command);

				return annotation;
			}

			return null;
		}

		/// <summary>
		/// Places the annotation at its curve point, turning the point's X and Y data values into
		/// display positions on the curve's axes. Visible is set only when both axes are
		/// AxisDefinition; otherwise neither the position nor the visibility changes.
		/// </summary>
		public static void SetInitialPosition(GraphCurve graphCurve, bool visible, Annotation annotation)
		{
            // midpoint is center of annotation - assume that the transform will work.
            var xValue = graphCurve.XAxis.ResultsMatrix.GetNumericValue(graphCurve.XAxis.ColumnIndex,
                                                                        annotation.PointIndex);
            var yValue = graphCurve.YAxis.ResultsMatrix.GetNumericValue(graphCurve.YAxis.ColumnIndex,
                                                                        annotation.PointIndex);
            var xAxisDef = graphCurve.XAxis.Axis as AxisDefinition;
            var yAxisDef = graphCurve.YAxis.Axis as AxisDefinition;

            // Defensive coding
            if (xAxisDef != null && yAxisDef != null)
            {
                var initialX = xAxisDef.BaseValueToDisplayPosition(xValue, graphCurve.XAxis.Variable);
                var initialY = yAxisDef.BaseValueToDisplayPosition(yValue, graphCurve.YAxis.Variable);
                annotation.InitialPosition = new PointF(initialX, initialY);
                annotation.Visible = visible;
            }
        }


        /// <summary>
        ///     Adds annotation with a specified id at logicalPosition.
        ///     For description of other parameters look at annotation.AddAnnotation(string text, Rectangle logicalPosition.
        /// </summary>
        /// <param name="text">Text to display as annotation.</param>
        /// <param name="logicalPosition">
        ///     Logical position relevant to port and logical port size. It is used for point stamping.
        ///     (where it sits in the graph's logical coordinates).
        ///     This logical position is NOT updated when columns move. That's why it can NEVER be based on
        ///     the paper's logical coordinates (because we want to redraw the same annotation in a different
        ///     logical size cell).
        /// </param>
        /// <param name="angle">Angle of clockwise text rotation.</param>
        /// <param name="identifier">Unique annotation identifier.</param>
        /// <param name="visible">Initial annotation visibility.</param>
        /// <param name="suppressOverwriteCheck">When true, suppress messages asking the user to confirm overwriting existing data columns</param>
        /// <returns>
        ///     New annotation object.
        /// </returns>
        public IAnnotation AddAnnotation(
            string text,
            PointF logicalPosition,
            int angle,
            Guid identifier,
            bool visible,
            bool suppressOverwriteCheck = false)
        {
            // Same single-command wrapper as the color overload, but this path fills the
            // annotation from the graph defaults instead of InitializeAnnotation.
            var command = StartAnnotationsChange(GraphAction.AnnotationAdded, "AnnotationAdded");

            var result = AddAnnotationNoCommand(text, logicalPosition, angle, identifier, visible, suppressOverwriteCheck);

            CompleteAnnotationsChange(command);
            return result;
        }

        /// <summary>
        ///     Adds annotation with a specified id at logicalPosition.
        ///     For description of other parameters look at annotation.AddAnnotation(string text, Rectangle logicalPosition.
        /// </summary>
        /// <param name="text">Text to display as annotation.</param>
        /// <param name="color">Fonts's color.</param>
        /// <param name="logicalPosition">
        ///     Logical position relevant to port and logical port size. It is used for point stamping.
        ///     (where it sits in the graph's logical coordinates).
        ///     This logical position is NOT updated when columns move. That's why it can NEVER be based on
        ///     the paper's logical coordinates (because we want to redraw the same annotation in a different
        ///     logical size cell).
        /// </param>
        /// <param name="angle">Angle of clockwise text rotation.</param>
        /// <param name="visible">Initial annotation visibility.</param>
        /// <param name="suppressOverwriteCheck">When true, suppress messages asking the user to confirm overwriting existing data columns</param>
        /// <returns>
        ///     New annotation object.
        /// </returns>
        public IAnnotation AddAnnotationNoCommand(string text, Color color, PointF logicalPosition, int angle, bool visible,
            bool suppressOverwriteCheck = false)
        {
            return AddAnnotationNoCommand(text, color, logicalPosition, angle, Guid.Empty, visible, suppressOverwriteCheck);
        }

        /// <summary>
        /// Adds annotation with a specified id at logicalPosition.
        /// For description of other parameters look at annotation.AddAnnotation(string text, Rectangle logicalPosition.
        /// </summary>
        /// <param name="text">Text to display as annotation.</param>
        /// <param name="color">Fonts's color.</param>
        /// <param name="logicalPosition">
        ///     Logical position relevant to port and logical port size. It is used for point stamping.
        ///     (where it sits in the graph's logical coordinates).
        ///     This logical position is NOT updated when columns move. That's why it can NEVER be based on
        ///     the paper's logical coordinates (because we want to redraw the same annotation in a different
        ///     logical size cell).
        /// </param>
        /// <param name="angle">Angle of clockwise text rotation.</param>
        /// <param name="identifier">Unique annotation identifier.</param>
        /// <param name="visible">Initial annotation visibility.</param>
        /// <param name="suppressOverwriteCheck"></param>
        /// <returns>New annotation object.</returns>
        public IAnnotation AddAnnotationNoCommand(
			string text,
			Color color,
			PointF logicalPosition,
			int angle,
			Guid identifier,
			bool visible,
			bool suppressOverwriteCheck = false)
		{
            // This path does not call CopyDefaults, unlike the overload without a color. The font
            // is set to the 12-point default in InitializeAnnotation.
            var annotation = new Annotation(_mainGraph, logicalPosition);

			// This call records no undo command of its own, and recording is also off while the
			// annotation is set up and added, so nothing here adds to undo. The caller is
			// responsible for any command.
			var commandss = _mainGraph.AddCommandToUndo;
			_mainGraph.AddCommandToUndo = false;

			try
			{
				InitializeAnnotation(annotation, text, color, angle, identifier);
                annotation.Visible = visible;
                annotation.SuppressOverwriteCheck = suppressOverwriteCheck;
				AddAnnotation(annotation);
			}
			finally
			{
				_mainGraph.AddCommandToUndo = commandss;
			}

			return annotation;
		}

        public IAnnotation AddAnnotationNoCommand(string text, PointF logicalPosition, int angle, Guid identifier, bool visible,
            bool suppressOverwriteCheck = false)
        {
            // Text is checked here because this path sets it directly instead of going through
            // InitializeAnnotation.
            CheckParameter.ForNull(text, nameof(text));

            var annotation = new Annotation(_mainGraph, logicalPosition);

            var commandss = _mainGraph.AddCommandToUndo;
            _mainGraph.AddCommandToUndo = false;

            try
            {
                // Fundamental Annotation defaults are constants; we want to use current editing annotation defaults as grapholicious create defaults
                annotation.CopyDefaults(_mainGraph.DefaultAnnotation as Annotation);

                // Unlike InitializeAnnotation, this leaves the font and color from the defaults
                // and never calls SetCreationIndex, even for a non-empty id.
                annotation.Text = text;
                annotation.TextAngle = angle;
                annotation.Id = identifier;
                annotation.Visible = visible;
                annotation.SuppressOverwriteCheck = suppressOverwriteCheck;
                AddAnnotation(annotation);
            }
            finally
            {
                _mainGraph.AddCommandToUndo = commandss;
            }

            return annotation;
        }

        /// <summary>
        /// Only the concrete Annotation type is tracked; any other IAnnotation is ignored without
        /// an error. The same instance added twice is stored twice and subscribed twice.
        /// </summary>
        public void AddAnnotation(IAnnotation annotation)
		{
			CheckParameter.ForNull(annotation, nameof(annotation));

			if (annotation is Annotation annotationValue)
			{
				_annotations.Add(annotationValue);
				annotationValue.TextChanged += Annotation_TextChanged;

				// The graph is told first and this collection's AnnotationAdded event is raised
				// second. Listeners can rely on that order.
				_mainGraph.OnAnnotationAdded(annotationValue);
				OnAnnotationAdded(annotationValue);
			}
		}

		private void Annotation_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Copying the delegate before the null check avoids a race with a handler being
			// removed between the check and the call.
			var textEvent = AnnotationTextChanged; // threadsafe
			textEvent?.Invoke(sender, EventArgs.Empty);
		}

		#endregion

		#region Removing Annotations From Tracking

		/// <summary>
		/// Removes annotation from MainGraph control and from Graph tracking list.
		/// </summary>
		/// <param name="annotation">Annotation object for removed.</param>
		public void RemoveAnnotation(IAnnotation annotation)
		{
			CheckParameter.ForNull(annotation, nameof(annotation));

			// Annotations that are not in this collection are ignored, and no undo command is
			// started for them.
			if (annotation is Annotation annotationToRemove && _annotations.Contains(annotationToRemove))
			{
				var command = StartAnnotationsChange(GraphAction.AnnotationRemoved,
					GraphStringPool.Instance.GetUndoString("AnnotationRemoved"));

				// The private remove also detaches the handler, so every removal path unsubscribes.
				annotation.TextChanged -= Annotation_TextChanged;

				RemoveAnnotation(annotationToRemove);

				CompleteAnnotationsChange(command);
			}
		}

		/// <summary>
		/// Removes annotation without registration the action for undo/redo.
		/// </summary>
		/// <param name="annotation">Annotation object to be removed.</param>
		public void RemoveAnnotationNoCommand(IAnnotation annotation)
		{
			CheckParameter.ForNull(annotation, nameof(annotation));

			if (annotation is Annotation annotationToRemove && _annotations.Contains(annotationToRemove))
			{
				RemoveAnnotation(annotationToRemove);
			}
		}

		/// <summary>
		/// Removes all annotations.
		/// </summary>
		public void RemoveAll()
		{
			// With nothing to remove, no command is created, so an empty collection adds no undo
			// entry.
			if (_annotations.Count > 0)
			{
				var command = StartAnnotationsChange(GraphAction.AllAnnotationsRemoved, "AllAnnotationsRemoved");

				// Always removes index 0 until the list is empty, since each removal shrinks the
				// list. All removals are recorded under the one AllAnnotationsRemoved command.
				while (_annotations.Count > 0)
				{
					var annotation = _annotations[0];
					RemoveAnnotationNoCommand(annotation);
				}
				CompleteAnnotationsChange(command);
			}
		}

		/// <summary>
		/// Remove all annotations that are NOT visible
		/// </summary>
		public void RemoveAllHidden()
		{
			// Walks backwards so removing an item does not shift the items still to be visited.
			// Each hidden annotation is removed with its own undo command.
			for (var index = _annotations.Count - 1; index >= 0; --index)
			{
				var annotation = _annotations[index];
				CheckParameter.ForNull(annotation, nameof(annotation));
				if (!annotation.Visible)
				{
					this.RemoveAnnotation(annotation);
				}
			}
		}

		#endregion
		#region Removing Annotations from the PointStamp Facility

		/// <summary>
		///     Removes the point stamps on the wave of the specified graph results matrix.
		/// </summary>
		/// <param name="resultsMatrix">
		///     Results matrix to do smart point stamp removal for.
		/// </param>
		public void RemoveAllPointStamps(IGraphResultsMatrix resultsMatrix)
		{
			// Reverse walk for the same reason. Matching uses reference equality on the results
			// matrix.
			for (var index = _annotations.Count - 1; index >= 0; --index)
			{
				var annotation = _annotations[index];
				CheckParameter.ForNull(annotation, nameof(annotation));
				if (annotation.IsPointDefined)
				{
                    if (annotation.GraphResultsMatrix == resultsMatrix)
					{
						RemoveAnnotation(annotation);
					}
				}
			}
		}

		public void RemoveAllPointStamps(IGraphResultsMatrix resultsMatrix, List<PointRange> pointRanges)
		{
			for (var index = _annotations.Count - 1; index >= 0; --index)
			{
				var annotation = _annotations[index];
				CheckParameter.ForNull(annotation, nameof(annotation));
				if (annotation.IsPointDefined)
				{
					if (annotation.GraphResultsMatrix == resultsMatrix)
					{
						// Once an annotation is removed, the remaining ranges are skipped, so it
						// is removed only once.
						foreach (var pointRange in pointRanges)
						{
							if (pointRange.IsPointInRange(annotation.PointIndex))
							{
								// A stamp is kept only when both its X and Y variables are still
								// in the matrix and both values at its point are numbers. A
								// missing variable or a NaN value removes it.
								var deletePointStamp = true;

                                if (resultsMatrix.ContainsVariable(annotation.XVariable.Id))
                                {
                                    var xPoint = resultsMatrix.GetNumericValue(annotation.XVariable.Id, annotation.PointIndex);
                                    if (!double.IsNaN(xPoint))
                                    {
                                        if (resultsMatrix.ContainsVariable(annotation.YVariable.Id))
                                        {
                                            var yPoint = resultsMatrix.GetNumericValue(annotation.YVariable.Id, annotation.PointIndex);
                                            if (!double.IsNaN(yPoint))
                                            {
                                                deletePointStamp = false;
                                            }
                                        }
                                    }
                                }

                                if (deletePointStamp)
                                {
                                    RemoveAnnotation(annotation);
                                    break;
                                }
							}
						}
					}
				}
			}
		}

		/// <summary>
		///     Tells all annotations that they should all remove any point stamps
		///     associated with the specified results matrix.
		/// </summary>
		/// <param name="resultsMatrix">
		///     Results matrix to remove point stamps for.
		/// </param>
		public void RemoveAllPointStamps(ResultsMatrix resultsMatrix)
		{
			CheckParameter.ForNull(resultsMatrix, nameof(resultsMatrix));

			// Converts the plain results matrix to its graph wrapper before the reference match.
			var graphResultsMatrix = _mainGraph.Curves.Find(resultsMatrix);
			RemoveAllPointStamps(graphResultsMatrix);
		}

		/// <summary>
		///		Rebuild all the invisible point stamps that match the graph results matrix.
		/// </summary>
		/// <param name="graphResultsMatrix"></param>
		/// <param name="useCachedPointCount"></param>
		public void ReinstatePointStamps(IGraphResultsMatrix graphResultsMatrix, bool useCachedPointCount)
		{
			CheckParameter.ForNull(graphResultsMatrix, nameof(graphResultsMatrix));

			if (graphResultsMatrix == null)
			{
				return;
			}

			// A cached count of zero falls back to the live point count, so stamps are not dropped
			// just because the cache is empty.
			var numberOfPoints = useCachedPointCount ? graphResultsMatrix.NumberOfCachedPoints : graphResultsMatrix.NumberOfPoints;
			if (numberOfPoints == 0)
			{
				numberOfPoints = graphResultsMatrix.NumberOfPoints;
			}

			for (var index = _annotations.Count - 1; index >= 0; --index)
			{
				var annotation = _annotations[index];

				// Only axis-anchored annotations that have lost their point link are rebuilt;
				// stamps still tied to a point are left alone.
				if (annotation.UsesAxisCoordinates && !annotation.IsPointDefined)
				{
					var def = annotation.CurveDefinition;

					if (def != null)
					{
						if (def.ResultsMatrixId == graphResultsMatrix.MatrixId)
						{
							var xAxisDef = _mainGraph.FindXAxisDisplaying(def.XVariableId);
							var yAxisDef = _mainGraph.FindYAxisDisplaying(def.YVariableId);

							// A stamp is removed when either axis no longer shows its variable or
							// its point index is outside 0 to numberOfPoints - 1. When the axes
							// and index pass but the matrix lacks a variable, the stamp is neither
							// rebuilt nor removed.
							if (xAxisDef != null && yAxisDef != null && annotation.PointIndex >= 0 &&
								annotation.PointIndex < numberOfPoints)
							{
								int variableX;
								int variableY;

								if (graphResultsMatrix.ContainsVariable(def.XVariableId, out variableX) &&
									graphResultsMatrix.ContainsVariable(def.YVariableId, out variableY))
								{
									IVariableDisplay variableDisplayXUnited = xAxisDef.FindVariable(def.XVariableId);
									IVariableDisplay variableDisplayYUnited = yAxisDef.FindVariable(def.YVariableId);

									var curve = new GraphCurve(graphResultsMatrix, xAxisDef, variableDisplayXUnited, yAxisDef,
										variableDisplayYUnited);
									annotation.ReinstatePointStamp(curve);
								}
							}
							else
							{
								RemoveAnnotation(annotation);
							}
						}
					}
				}
			}
		}
		#endregion Point Stamping

		/// <summary>
		///     Stamps a point on the first selected wave.
		/// </summary>
		/// <param name="graphDataSelection">
		///     Interface to access the list of selected graph curves.
		/// </param>
		public void StampSelectedPoints(IGraphCurveSelection graphDataSelection)
		{
			CheckParameter.ForNull(graphDataSelection, nameof(graphDataSelection));

			if (graphDataSelection != null)
			{
				_mainGraph.StampSelectedPoints(graphDataSelection, "GraphStampPointLastStyle");
			}
		}

		/// <summary>
		///     Stamps a point on the first selected wave.
		/// </summary>
		/// <param name="graphDataSelection">
		///     Interface to access the list of selected graph curves.
		/// </param>
		/// <param name="command">
		///     Command instance to add parameters to.
		/// </param>
		public void StampSelectedPoints(IGraphCurveSelection graphDataSelection, string command)
		{
			CheckParameter.ForNull(graphDataSelection, nameof(graphDataSelection));

			if (graphDataSelection != null)
			{
				_mainGraph.StampSelectedPoints(graphDataSelection, command);
			}
		}

		/// <summary>
		///     Stamps a point on the first selected wave and creates a text annotation for the current selected point with the
		///     given text.
		/// </summary>
		/// <param name="graphDataSelection">
		///     Interface to access the list of selected graph curves.
		/// </param>
		/// <param name="Text">
		///     The text to display with the point stamp.
		/// </param>
		public void StampSelectedPointsWithText(IGraphCurveSelection graphDataSelection, string Text)
		{
			CheckParameter.ForNull(graphDataSelection, nameof(graphDataSelection));

			if (graphDataSelection != null)
			{
				// Assumes the display object is a MainGraphDisplay; any other type makes this cast
				// null and the next call throws.
				var mainGraphDisplay = _mainGraph.DisplayObject as MainGraphDisplay;
				mainGraphDisplay.StampFirstSelectedPoint(graphDataSelection, Text);
			}
		}

		/// <summary>
		/// Adds any annotations that are not already in the collection to the specified <see cref="GraphBaseObjectCollection"/>
		/// </summary>
		/// <param name="collection"></param>
		public void AddTo(GraphBaseObjectCollection collection)
		{
			CheckParameter.ForNull(collection, nameof(collection));

			// The cast assumes every tracked annotation also implements IGraphBaseObject.
			foreach (var annotation in this)
			{
				if (!collection.Contains((IGraphBaseObject)annotation))
				{
					collection.Add((IGraphBaseObject)annotation);
				}
			}
		}

		/// <summary>
		///     Checks if this annotation is registered in Annotations collection.
		/// </summary>
		/// <param name="annotation">Annotation to be searched for.</param>
		/// <returns>True if annotation is registered in Annotations collection, False otherwise.</returns>
		public bool Contains(IAnnotation annotation)
		{
			CheckParameter.ForNull(annotation, nameof(annotation));
			return _annotations.Contains(annotation as Annotation);
		}


		public IEnumerator<IAnnotation> GetEnumerator()
		{
			return new AnnotationEnumerator(_annotations);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new AnnotationEnumerator(_annotations);
		}

		/// <summary>
		/// Enumerates the live list rather than a copy, so adds and removes during enumeration are
		/// picked up without an error. Current on a bad position raises List's
		/// ArgumentOutOfRangeException, which the IndexOutOfRangeException catch does not handle.
		/// </summary>
		private class AnnotationEnumerator : IEnumerator<IAnnotation>
		{
			private readonly List<Annotation> _annotations;
			private int _position = -1;

			public AnnotationEnumerator(List<Annotation> annotations)
			{
				_annotations = annotations;
			}

			public IAnnotation Current
			{
				get
				{
					try
					{
						return _annotations[_position];
					}
					catch (IndexOutOfRangeException)
					{
						throw new InvalidOperationException();
					}
				}
			}

			object System.Collections.IEnumerator.Current
			{
				get
				{
					try
					{
						return _annotations[_position];
					}
					catch (IndexOutOfRangeException)
					{
						throw new InvalidOperationException();
					}
				}
			}

			public bool MoveNext()
			{
				_position++;
				return _position < _annotations.Count;
			}

			public void Reset()
			{
				_position = -1;
			}

			public void Dispose()
			{
				GC.SuppressFinalize(this);
			}
		}

		#region FastSerialization and CommandPacket
		/// <summary>
		/// Read specified object from stream.
		/// </summary>
		/// <param name="reader">specified BinaryReader.</param>
		/// <returns>True, if sucessfully read all members, False otherwise.</returns>
		public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			int originalVersion;
			byte storedVersion;
			bool ok;

			ok = helper.PreRead(out storedVersion, out originalVersion);
			
			if (ok)
			{
				// Clears the collection before the helper finishes reading, because the stored
				// form has only a header and footer and no annotations. Clearing goes through
				// RemoveAll, so it records an undo command when recording is on.
				RemoveAll();
				helper.PostRead();
			}

			return ok;
		}

		public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			// Only the header and footer are written; the annotations themselves are not saved
			// through this object.
			return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
		}

		/// <summary>
		/// Creates annotationsCommand, stores pointers on old data objects and registers it
		/// in order to provide undo/redo functionality.
		/// Used when annotation is added or removed.
		/// CompleteAnnotationsChange must be called at the end of action after annotation is accually added or bremoved.
		/// </summary>
		/// <param name="action">Action of annotationsCommand to be created.</param>
		/// <param name="actionstringName">Name of action required for localization.</param>
		/// <returns>The created command, or null when commands are not added to undo.</returns>
		public ObjectsCommand StartAnnotationsChange(GraphAction action, [System.ComponentModel.Localizable(false)] string actionstringName)
		{
			ObjectsCommand command = null;

			// Returns null when recording is off; CompleteAnnotationsChange treats null as nothing
			// to do, so callers need no separate check.
			if (_mainGraph.AddCommandToUndo)
			{
				command = new ObjectsCommand(_mainGraph, action, GraphStringPool.Instance.GetUndoString(actionstringName));
			}

			return command;
		}

		/// <summary>
		/// Completes annotationsCommand, stores pointers on changed labels objects and registers it
		/// in order to provide undo/redo functionality.
		/// Used when annotation is added or removed.
		/// It is called after annotationsCommand was created and  annotation is accually added or removed
		/// </summary>
		/// <param name="command">Annotations command to be completed and registered.</param>
		public void CompleteAnnotationsChange(ObjectsCommand command)
		{
			if (command != null)
			{
				// The "after" state is stored here, so this must run after the list change is
				// finished or the undo command captures a partial state.
				command.StoreMementoNew();
				_mainGraph.OnActionOccurred(new GraphCommandEventArgs(command));
			}
		}

        #endregion FastSerialization and CommandPacket
        #region Synch to Results Matrix

        /// <summary>
        ///     Rebuild all the matching annotations when the specified results matrix changes
        ///     Supports the hover mode
        /// </summary>
        /// <param name="graphResultsMatrix">
        ///     The graph results matrix whose results have changed.
        /// </param>
        public void OnRemovedPoints(GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e)
        {
            for (var index = _annotations.Count - 1; index >= 0; --index)
            {
                var annotation = _annotations[index];

                // Each annotation adjusts itself to the removed points and reports whether it
                // should go. Removal records no undo, and walking backwards keeps the indices
                // valid.
                var deleted = annotation.OnRemovedPoints(graphResultsMatrix, e);

                if (deleted)
                {
                    RemoveAnnotationNoCommand(annotation);
                }
            }
        }

        #endregion

        #region Event Generation

        protected internal void OnAnnotationAdded(IAnnotation annotation)
		{
			CheckParameter.ForNull(annotation, nameof(annotation));
			var annotationEvent = AnnotationAdded; // threadsafe
			annotationEvent?.Invoke(annotation, EventArgs.Empty);
		}
		#endregion

		private void InitializeAnnotation(Annotation annotation, string text, Color color, int angle, Guid identifier)
		{
			CheckParameter.ForNull(annotation, nameof(annotation));
			CheckParameter.ForNull(text, nameof(text));

			annotation.Text = text;
			// Every annotation built here gets the 12-point default font, whatever font the
			// default annotation has.
			annotation.Font = FontSettings.GetDefaultFontSettings(12f);
			annotation.TextColor = color;
			annotation.TextAngle = angle;
			annotation.Id = identifier;

            // Annotations sharing a non-empty id are numbered in creation order. Guid.Empty ids
            // keep their current creation index.
            if(identifier != Guid.Empty)
            {
                SetCreationIndex(annotation);
            }
        }

        #region Annotation notes

        /// <summary>
        /// Sets the creation index one above the highest creation index of the annotations with the same id.
        /// </summary>
        /// <param name="annotationToUpdate">
        /// The annotation to update - 
        /// </param>
        private void SetCreationIndex(Annotation annotationToUpdate)
        {
            // Starting at -1 makes the first annotation with a given id get index 0. For example,
            // existing indices 0 and 2 give the new one 3.
            var index = -1;

            foreach (var da in this)
            {
                var annotation = da as Annotation;
                if (annotation != null && annotation.Id == annotationToUpdate.Id)
                {
                    index = Math.Max(index, annotation.CreationIndex);
                }
            }

            annotationToUpdate.CreationIndex = index + 1;
        }

        #endregion

        private void OnAnnotationRemoved(Annotation annotation)
		{
			CheckParameter.ForNull(annotation, nameof(annotation));
			var annotationEvent = AnnotationRemoved; // threadsafe
			annotationEvent?.Invoke(annotation, EventArgs.Empty);
		}

		/// <summary>
		///     Calls invalidate on annotation to redraw it when needed and removes it from Annotations collection.
		/// </summary>
		/// <param name="annotationToRemove">Annotation object for removed.</param>
		private void RemoveAnnotation(Annotation annotationToRemove)
		{
			CheckParameter.ForNull(annotationToRemove, "annotation");
			// The annotation is hidden and invalidated before it leaves the list, so its area is
			// redrawn while it can still be found. AnnotationRemoved fires last.
			annotationToRemove.BeforeHide();
			annotationToRemove.Invalidate(ForceUpdate.No);
			annotationToRemove.TextChanged -= Annotation_TextChanged;
			_annotations.Remove(annotationToRemove);
			OnAnnotationRemoved(annotationToRemove);
		}

		public void Dispose()
		{
			// Only detaches this class's handlers; the annotations stay in the list.
			for (var i = 0; i < _annotations.Count; i++)
			{
				Annotation annotation = _annotations[i];
				annotation.TextChanged -= Annotation_TextChanged;
			}
		}

		internal void MakeDeferredAnnotationsVisible()
		{
			// Recording is off so setting positions during the redraw adds nothing to undo.
			var isRecording = _mainGraph.AddCommandToUndo;
			_mainGraph.AddCommandToUndo = false;

			try
			{
				foreach (IAnnotation loopVar in this)
				{
					// get annotation as an object
					var annotation = loopVar as Annotation;

					if (annotation != null)
					{
						if (annotation.DeferMakeVisible)
						{
							// The flag is cleared before positioning, so each annotation is
							// positioned at most once. Annotations not anchored to axes just lose
							// the flag and stay as they are.
							annotation.DeferMakeVisible = false;
							if (annotation.UsesAxisCoordinates) // or pointstamped
							{
								// midpoint is center of annotation - assume that the transform will work.
								SetInitialPosition((GraphCurve)annotation.Curve, true, annotation);
							}
						}
					}
				}
			}
			finally
			{
				_mainGraph.AddCommandToUndo = isRecording;
			}
		}

		internal bool AnyDeferredVisibleAnnotations()
		{
			var was = false;
			foreach (IAnnotation loopVar in this)
			{
				// get annotation as an object
				var annotation = loopVar as Annotation;

				if (annotation != null)
				{
					if (annotation.DeferMakeVisible)
					{
						was = true;
						break;
					}
				}
			}
			return was;
		}

		/// <summary>
		/// Returns the index of the middle displayed point, reading the matrix in blocks of 1000
		/// points. With 5 displayed points it returns the third (list index 5 / 2 = 2); with 4 it
		/// returns the third (index 2); with none it returns -1.
		/// </summary>
		private static int FindMidPoint(GraphCurve graphCurve)
		{
			List<Guid> columns = new List<Guid>
			{
				graphCurve.XAxis.Variable.Id,
				graphCurve.YAxis.Variable.Id
			};

			List<bool> logAxis = new List<bool>
			{
				graphCurve.XAxis.Axis.LogScale,
				graphCurve.YAxis.Axis.LogScale
			};

			BufferedResultsAccess results = new BufferedResultsAccess(graphCurve.GraphResultsMatrix.OriginalResultsMatrix, columns,
				0, 1000);
			List<int> displayedPointsList = new List<int>(graphCurve.GraphResultsMatrix.OriginalResultsMatrix.PointCount);
			while (!results.AllPointsProcessed)
			{
				results.LoadPointFlags();
				results.LoadValuesAndFlags();

				for (int localPoint = 0; localPoint < results.BufferedPointCount; localPoint++)
				{
					if (IsPointDisplayed(results, localPoint, columns, logAxis))
					{
						// Buffer-local indices are shifted by the block's start point to give
						// absolute point numbers.
						displayedPointsList.Add(localPoint + results.StartPointNumber);
					}
				}

				results.NextBlock();
			}

			int midpoint = displayedPointsList.Count > 0 ? displayedPointsList[displayedPointsList.Count / 2] : -1;// a displayed point, or -1 when no point is displayed
			return midpoint;
		}

		private static bool IsPointDisplayed(BufferedResultsAccess bufferedResults, int pointNumber, List<Guid> variableIds, List<bool> logAxis)
		{
			// The tricky thing here is that the results are never cached, and we don't want to use an uncached matrix object.
			// So we don't currently have an easy way of doing the check on the matrix with high(estic) speed.
			// 
			// Only return points that:
			// are defined
			// !NOT hidden
			// are on at least the X-axis and Y-axis
			// are on a log scale and greater than 0
			// Points outside the axes are also hidden.
			bool fit = true;
			var point = bufferedResults.GetPointFlag(pointNumber);
			if (point.Valid && !point.Hidden)
			{
				// if any of the values is flagged as hidden return false
				for (var index = 0; index < variableIds.Count; index++)
				{
					if (bufferedResults.GetValueHidden(index, pointNumber))
					{
						fit = false;
					}
				}

				if (fit)
				{
					for (var index = 0; index < variableIds.Count; index++)
					{
						var axisValue = bufferedResults.GetValue(index, pointNumber);
						fit = CheckValueDisplayed(axisValue, logAxis[index]);
						if (!fit)
						{
							break;
						}
					}
				}
			}
			else
			{
				fit = false;
			}
			return fit;
		}

		private static bool CheckValueDisplayed(double value, bool logScale)
		{
			if (double.IsNaN(value))
			{
				return false;
			}

			// Zero and negative values cannot be drawn on a log axis, so those points count as not
			// displayed.
			if (logScale && value <= 0)
			{
				return false;
			}

			return true;
		}
	}
}
