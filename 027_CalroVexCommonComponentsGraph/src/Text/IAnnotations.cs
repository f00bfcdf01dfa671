using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Graph.Curves;

namespace CalroVex.CommonComponents.Graph.Text
{
    /// <summary>
    /// This is a collection of annotation objects for the graph.
    /// </summary>
    public interface IAnnotations : IEnumerable<IAnnotation>
    {
        /// <summary>
        /// Adds an annotation to this collection,
        /// </summary>
        /// <param name="suppressOverwriteCheck">Whether to suppress the overwrite check or not.
        /// Setting this to <c>true</c> will cause the item to be overwritten however, so be sure this is what you want to do.
        /// This was added for problems with the results of materials, GraphResultsMatrix.DisplayResults will call the add and it would
        /// catch that it's trying to overwrite an item without actually trying to do so.</param>
        IAnnotation AddAnnotation(string text, Color color, PointF logicalPosition, bool visible, bool suppressOverwriteCheck = false);

        /// <summary>
        /// Adds an annotation to this collection.
        /// </summary>
        /// <param name="suppressOverwriteCheck">Whether to suppress the overwrite check or not.
        /// Setting this to <c>true</c> will cause the item to be overwritten however, so be sure this is what you want to do.
        /// This was added for problems with the results of materials, GraphResultsMatrix.DisplayResults will call the add and it would
        /// catch that it's trying to overwrite an item without actually trying to do so.</param>
        IAnnotation AddAnnotation(string text, Color color, PointF logicalPosition, int angle, Guid identifier, bool visible, bool suppressOverwriteCheck = false);

        /// <summary>
        /// Adds an annotation to this collection.
        /// </summary>
        /// <param name="suppressOverwriteCheck">Whether to suppress the overwrite check or not.
        /// Setting this to <c>true</c> will cause the item to be overwritten however, so be sure this is what you want to do.
        /// This was added for problems with the results of materials, GraphResultsMatrix.DisplayResults will call the add and it would
        /// catch that it's trying to overwrite an item without actually trying to do so.</param>
        IAnnotation AddAnnotation(string text, PointF logicalPosition, int angle, bool visible, bool suppressOverwriteCheck = false);
        
        /// <summary>
        /// Adds an annotation to this collection.
        /// </summary>
        /// <param name="suppressOverwriteCheck">Whether to suppress the overwrite check or not.
        /// Setting this to <c>true</c> will cause the item to be overwritten however, so be sure this is what you want to do.
        /// This was added for problems with the results of materials, GraphResultsMatrix.DisplayResults will call the add and it would
        /// catch that it's trying to overwrite an item without actually trying to do so.</param>
        IAnnotation AddAnnotation(string text, PointF logicalPosition, int angle, Guid identifier, bool visible, bool suppressOverwriteCheck = false);

        /// <summary>
        /// Add the annotation to the graph.
        /// </summary>
        /// <param name="color">Color of the annotation.</param>
        /// <param name="identifier">Guid identifier for the annotation.</param>
        /// <param name="visible">If the annotation should be visible on the graph or now.</param>
        /// <param name="suppressOverwriteCheck">Whether to suppress the overwrite check or not.
        /// Setting this to <c>true</c> will cause the item to be overwritten however, so be sure this is what you want to do.
        /// This was added for problems with the results of materials, GraphResultsMatrix.DisplayResults will call the add and it would
        /// catch that it's trying to overwrite an item without actually trying to do so.</param>
        /// <returns>Annotation object created</returns>
        IAnnotation AddAnnotation(string text, Color color, Guid identifier, bool visible, bool suppressOverwriteCheck = false);

        /// <summary>
        /// Add an annotation with the color, guid identifier, curve, and arrow head provided.
        /// </summary>
        /// <param name="text">Text of the annotation.</param>
        /// <param name="color">Color of the annotation.</param>
        /// <param name="angle">Angle to place the annotation.</param>
        /// <param name="identifier">Guid identifier for the annotation.</param>
        /// <param name="visible">If the annotation should be visible on the graph or now.</param>
        /// <param name="suppressOverwriteCheck">Whether to suppress the overwrite check or not.
        /// Setting this to <c>true</c> will cause the item to be overwritten however, so be sure this is what you want to do.
        /// This was added for problems with the results of materials, GraphResultsMatrix.DisplayResults will call the add and it would
        /// catch that it's trying to overwrite an item without actually trying to do so.</param>
        /// <returns>Annotation object created</returns>
        IAnnotation AddAnnotation(string text, Color color, int angle, Guid identifier, bool visible, bool suppressOverwriteCheck = false);

        /// <summary>
        /// Adds the annotation to the graph
        /// </summary>
        /// <param name="text">Text of the annotation.</param>
        /// <param name="color">Color of the annotation.</param>
        /// <param name="identifier">Guid identifier for the annotation.</param>
        /// <param name="graphCurve">Curve that the annotation will be tied to.</param>
        /// <param name="drawArrowLine">How to draw the line connecting the annotation to the curve, this can also be defined to not draw a line at all.</param>
        /// <param name="arrowHeadStyle">Style of the arrow head to connect the curve to the annotation.</param>
        /// <param name="visible">If the annotation should be visible on the graph or now.</param>
        /// <param name="doRepositionFromCenter">Reposition the text of the annotation.</param>
        /// <param name="deferMakeVisible">do not make visible - we will change coordinate system next</param>
        /// <param name="suppressOverwriteCheck">Whether to suppress the overwrite check or not.
        /// Setting this to <c>true</c> will cause the item to be overwritten however, so be sure this is what you want to do.
        /// This was added for problems with the results of materials, GraphResultsMatrix.DisplayResults will call the add and it would
        /// catch that it's trying to overwrite an item without actually trying to do so.</param>
        /// <returns>Annotation object created</returns>
        IAnnotation AddAnnotation(string text, Color color, Guid identifier, GraphCurve graphCurve,
            DrawArrowLine drawArrowLine, ArrowheadStyle arrowHeadStyle, bool visible, bool doRepositionFromCenter = true, bool deferMakeVisible = false, bool suppressOverwriteCheck = false);

        /// <summary>
        /// Adds the annotation to the graph
        /// </summary>
        /// <param name="text">Text of the annotation.</param>
        /// <param name="color">Color of the annotation.</param>
        /// <param name="angle">Angle to place the annotation.</param>
        /// <param name="identifier">Guid identifier for the annotation.</param>
        /// <param name="graphCurve">Curve that the annotation will be tied to.</param>
        /// <param name="drawArrowLine">How to draw the line connecting the annotation to the curve, this can also be defined to not draw a line at all.</param>
        /// <param name="arrowHeadStyle">Style of the arrow head to connect the curve to the annotation.</param>
        /// <param name="visible">If the annotation should be visible on the graph or now.</param>
        /// <param name="doRepositionFromCenter">Reposition the text of the annotation.</param>
        /// <param name="deferMakeVisible">do not make visible - we will change coordinate system next</param>
        /// <param name="suppressOverwriteCheck">Whether to suppress the overwrite check or not.
        /// Setting this to <c>true</c> will cause the item to be overwritten however, so be sure this is what you want to do.
        /// This was added for problems with the results of materials, GraphResultsMatrix.DisplayResults will call the add and it would
        /// catch that it's trying to overwrite an item without actually trying to do so.</param>
        /// <returns>Annotation object created</returns>
        IAnnotation AddAnnotation(string text, Color color, int angle, Guid identifier, GraphCurve graphCurve,
            DrawArrowLine drawArrowLine, ArrowheadStyle arrowHeadStyle, bool visible, bool doRepositionFromCenter = true, bool deferMakeVisible = false, bool suppressOverwriteCheck = false);
        
        /// <summary>
        /// Removes an annotation from the collection.
        /// </summary>
        void RemoveAnnotation(IAnnotation annotation);

        /// <summary>
        /// Removes every annotation in the collection.
        /// </summary>
        void RemoveAll();

        /// <summary>
        /// Removes only the annotations marked as hidden.
        /// </summary>
        void RemoveAllHidden();

        /// <summary>
        /// Removes the point stamp annotations that belong to the given results matrix; annotations
        /// of other matrices stay.
        /// </summary>
        void RemoveAllPointStamps(ResultsMatrix resultsMatrix);
        
        /// <summary>
        /// Stamps points base on the indices found with the given IGraphCurveSelection class.
        /// </summary>
        /// <param name="graphDataSelection">The curve selection class.</param>
        void StampSelectedPoints(IGraphCurveSelection graphDataSelection);

        /// <summary>
        /// Stamps points base on the indices found with the given IGraphCurveSelection class.
        /// </summary>
        /// <param name="graphDataSelection">The curve selection class.</param>
        /// <param name="command">The name of the command that stamping the points is tied to, can be <c>null</c>.</param>
        void StampSelectedPoints(IGraphCurveSelection graphDataSelection, string command);

        /// <summary>
        /// Stamps the selected points like StampSelectedPoints, but labels each stamp with the
        /// given text.
        /// </summary>
        void StampSelectedPointsWithText(IGraphCurveSelection graphDataSelection, string text);

        /// <summary>
        /// Determines if the given annotation is part of this collection.
        /// </summary>
        /// <param name="annotation">The annotation to check to see if is part of this collection.</param>
        /// <returns><c>true</c> is the annotation is part of this collection, otherwise <c>false</c>.</returns>
        bool Contains(IAnnotation annotation);

        /// <summary>
        /// Adds items to the collection.
        /// </summary>
        event EventHandler AnnotationAdded;

        /// <summary>
        /// Removes items from the collection.
        /// </summary>
        event EventHandler AnnotationRemoved;
        
        /// <summary>
        /// Gets the count of items in this collection.
        /// </summary>
        /// <value>Count of annotations in this collection.</value>
        int Count { get; }
    }
}
