/*
 * Tracks graph annotations that are not tied to analysis and writes a results-log entry when one
 * is added, edited or deleted. Add only marks an annotation as new. Its "added" entry is written
 * on the first text change, and later text changes log as modified. Annotations in the physical
 * coordinate system use point-stamp wording in place of annotation wording.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.Utils;

namespace Trios.DocTabs
{
  internal class NonAnalysisAnnotations : GraphTabAnnotationsBase
  {
    /// <summary>
    /// Holds the annotations this instance has connected, with no duplicates.
    /// </summary>
    private readonly List<IAnnotation> _annotations = new List<IAnnotation>();

    public NonAnalysisAnnotations(GraphTab graphTab) : base(graphTab)
    {
    }

    public void Add(IAnnotation annotation)
    {
      // Adding an annotation already tracked does nothing, so it is neither reconnected nor marked
      // new again.
      if (!_annotations.Contains(annotation))
      {
        _annotations.Add(annotation);
        ConnectAnnotation(annotation);
        // Marks the annotation so that its next text change is logged as an addition.
        newlyAddedAnnotation = annotation;
      }
    }

    public override void OnDeleteAnnotation(IAnnotation annotation)
    {
      // The annotation is disconnected even when it is not tracked, but the deletion is logged
      // only for tracked ones.
      DisconnectAnnotation(annotation);
      if (_annotations.Contains(annotation))
      {
        _annotations.Remove(annotation);
        LogAnnotationChange(annotation,
                            annotation.CoordinateSystem == CoordinateSystem.Physical ? Properties.Resources.ResultsLogPointStampDeleted : Properties.Resources.ResultsLogAnnotationDeleted,
                            ResultsLogMessageType.GraphAnnotation_Deleted);
      }
    }

    public override void Dispose()
    {
      // Disconnects all tracked annotations but leaves the list in place.
      DisconnectAnnotations(_annotations);
    }

    protected override void LogAnnotationTextChanged(IAnnotation annotation)
    {
      // Only the most recently added annotation can be pending, so one added earlier whose text
      // was never changed logs its first edit as a modification.
      if (newlyAddedAnnotation != null && newlyAddedAnnotation == annotation)
      {
        LogAnnotationChange(annotation,
                            annotation.CoordinateSystem == CoordinateSystem.Physical ? Properties.Resources.ResultsLogPointStampAdded : Properties.Resources.ResultsLogAnnotationAdded,
                            ResultsLogMessageType.GraphAnnotation_Added);
        newlyAddedAnnotation = null;
      }
      else
      {
        LogAnnotationChange(annotation,
                            annotation.CoordinateSystem == CoordinateSystem.Physical ? Properties.Resources.ResultsLogPointStampModified : Properties.Resources.ResultsLogAnnotationModified,
                            ResultsLogMessageType.GraphAnnotation_Modified);
      }
    }

    /// <summary>
    /// The message format gets the annotation's rich text converted to plain text as its first
    /// argument. A null annotation logs nothing.
    /// </summary>
    private void LogAnnotationChange(IAnnotation annotation, string messageFormat, ushort messageType)
    {
      if (annotation != null)
      {
        try
        {
          string text = ExtractTextFromRichText(annotation.Text);

          // Text failures can occur when dormant state is restored
          string message = string.Format(messageFormat, text);
          ResultsLogHelper.AddResultsLogRecord(GraphTab.HostDocument as ResultsDoc, ResultsLogItemType.User, messageType, message);
        }
        catch (Exception ex)
        {
          // A failure to log is reported as an error notification instead of being thrown to the
          // caller.
          MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)TriosMessages.NonAnalysisAnnotations_LogAnnotationChange_UnableToLogAnnotationChange, Properties.Resources.GraphAnnotationTextLogFailed, ex, false);
        }
      }
    }
  }
}
