/*
 * Tracks graph annotations on a GraphTab and turns their edits and deletions into results-log
 * entries. The abstract base subscribes to each annotation's TextChanged event and forwards only
 * inline edits to LogAnnotationTextChanged. It can also flatten rich annotation text into plain
 * text for log messages. AnalysisAnnotations groups annotations per analysis model id and keeps
 * the event subscriptions in step with that grouping. It logs modify and delete messages that name
 * the analysis unless logging is suspended, and Dispose unsubscribes every tracked annotation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace Trios.DocTabs
{
    internal abstract class GraphTabAnnotationsBase : IDisposable
    {
        protected IAnnotation newlyAddedAnnotation;

        #region public members

        public abstract void OnDeleteAnnotation(IAnnotation annotation);
        public abstract void Dispose();

        #endregion public members

        #region GraphTabProperties

        protected GraphTab GraphTab
        {
            get;
            set;
        }

        #endregion GraphTabProperties

        protected GraphTabAnnotationsBase(GraphTab graphTab)
        {
            GraphTab = graphTab;
        }

        /// <summary>
        /// The annotation must also be an IGraphTextObject. Connecting the same annotation twice
        /// subscribes twice, so each inline edit would then be logged twice.
        /// </summary>
        protected void ConnectAnnotation(IAnnotation annotation)
        {
            (annotation as IGraphTextObject).TextChanged += Annotation_TextChanged;
        }

        protected void DisconnectAnnotation(IAnnotation annotation)
        {
            (annotation as IGraphTextObject).TextChanged -= Annotation_TextChanged;
        }

        /// <summary>
        /// A null list is ignored.
        /// </summary>
        protected void DisconnectAnnotations(List<IAnnotation> annotations)
        {
            if (annotations != null)
            {
                foreach (var a in annotations)
                {
                    DisconnectAnnotation(a);
                }
            }
        }

        private void Annotation_TextChanged(object sender, TextChangedEventArgs e)
        {
            var annotation = sender as IAnnotation;
            if (annotation != null)
            {
                // Only inline edits are logged; other text changes raise the event but leave no
                // log entry.
                if (e.FromInlineEdit)
                {
                    LogAnnotationTextChanged(annotation);
                }
            }
        }

        protected abstract void LogAnnotationTextChanged(IAnnotation annotation);

        protected string ExtractTextFromRichText(string richText)
        {
            if (GraphTab.Graph != null)
            {
                using (var graphics = GraphTab.CreateGraphics())
                {
                    RichTextRecordCollection recs = RichTextHandler.Parse(
                        graphics, // g the graphics 
                        richText, // richText the string to Parse
                        0, // ins At index ins of g which changes all elements up tp ins+1
                        ColorOverride.None, //colorOverRide flags to indicate whether to override the contained color tags
                        Rectangle.Empty, // rect which rectangel to render the strings
                        RichTextProcessingStates.None, // Flags indicating which, if any, complex replacements need to be made
                        null, // f the font
                        StringAlignment.Near, // horzAlign The horizontal alignment of the text
                        StringAlignment.Near); // vertAlign The vertical alignment of the text

                    StringBuilder newText = new StringBuilder();
                    int lineNo = 0;
                    foreach (RichTextRecord r in recs)
                    {
                        var txt = r as RichTextRecordText;
                        if (txt != null)
                        {
                            if (txt.LineNumber > lineNo)
                            {
                                newText.Append(" ");
                                lineNo = txt.LineNumber;
                            }
                            newText.Append(RichTextHandler.RemoveEscapedCharacters(txt.Text));
                        }
                    }
                    return newText.ToString();
                }
            }
            else return string.Empty;
        }
    }

    /// <summary>
    /// Class for managing meta data associated with Analysis models and also any graph annotations that are associated
    /// with them.
    /// </summary>
    internal class AnalysisAnnotations : GraphTabAnnotationsBase
    {
        /// <summary>
        /// Annotations per analysis model id. Each annotation added through Add is subscribed to
        /// TextChanged, and it is unsubscribed when removed through Remove or OnDeleteAnnotation.
        /// </summary>
        private readonly Dictionary<Guid, List<IAnnotation>> _modelAnnotations = new Dictionary<Guid, List<IAnnotation>>();

        #region public members

        /// <summary>
        /// Nesting counter: logging resumes only once every SuspendLogging call has been matched by
        /// ResumeLogging. Extra resumes are ignored, so the count never drops below zero.
        /// </summary>
        private int SuspendLoggingCount
        {
            get;
            set;
        }

        public AnalysisAnnotations(GraphTab graphTab) :
            base(graphTab)
        {

        }

        public void Add(Guid modelId)
        {
            if (!_modelAnnotations.ContainsKey(modelId))
            {
                _modelAnnotations.Add(modelId, new List<IAnnotation>());
            }
        }

        /// <summary>
        /// Creates the model's list on first use, then adds and subscribes the annotation. Adding
        /// the same annotation twice stores it twice and subscribes it twice.
        /// </summary>
        public void Add(Guid modelId, IAnnotation annotation)
        {
            Add(modelId);
            List<IAnnotation> annotations = _modelAnnotations[modelId];
            annotations.Add(annotation);
            ConnectAnnotation(annotation);
        }

        /// <summary>
        /// Unsubscribes the model's annotations before dropping the entry. Nothing is logged for
        /// them, and unknown ids are ignored.
        /// </summary>
        public void Remove(Guid modelId)
        {
            if (_modelAnnotations.ContainsKey(modelId))
            {
                DisconnectAnnotations(_modelAnnotations[modelId]);
                _modelAnnotations.Remove(modelId);
            }
        }

        /// <summary>
        /// Unsubscribes first, so the annotation is disconnected even if no list holds it. A delete
        /// message is logged once for each list that contains it, and only the first copy is
        /// removed from each list.
        /// </summary>
        public override void OnDeleteAnnotation(IAnnotation annotation)
        {
            DisconnectAnnotation(annotation);
            foreach (List<IAnnotation> annotations in _modelAnnotations.Values)
            {
                if (annotations.Contains(annotation))
                {
                    annotations.Remove(annotation);
                    LogAnnotationChange(annotation, Properties.Resources.ResultsLogAnalysisAnnotationDeleted, (ushort)ResultsLogMessageType.AnalysisAnnotationDeleted);
                }
            }
        }

        public void SuspendLogging()
        {
            SuspendLoggingCount++;
        }

        public void ResumeLogging()
        {
            if (SuspendLoggingCount > 0)
            {
                SuspendLoggingCount--;
            }
        }

        /// <summary>
        /// Unsubscribes every tracked annotation but leaves the dictionary as it is.
        /// </summary>
        public override void Dispose()
        {
            foreach (KeyValuePair<Guid, List<IAnnotation>> kvp in _modelAnnotations)
            {
                DisconnectAnnotations(kvp.Value);
            }
        }

        #endregion public members

        protected override void LogAnnotationTextChanged(IAnnotation annotation)
        {
            LogAnnotationChange(annotation, Properties.Resources.ResultsLogAnalysisAnnotationModified, (ushort)ResultsLogMessageType.AnalysisAnnotationModified);
        }

        /// <summary>
        /// Writes nothing while logging is suspended, or for a null annotation or one with an empty
        /// Id. The annotation's Id is used to find its analysis through GraphTab.GetAnalysis. The
        /// message is formatted with the analysis name as {0} and the flattened text as {1}. If no
        /// analysis is found, nothing is logged. Any exception is reported as a severe notification
        /// without a dialog, so it never propagates out of the event handler.
        /// </summary>
        private void LogAnnotationChange(IAnnotation annotation, string messageFormat, ushort messageType)
        {
            if (SuspendLoggingCount == 0)
            {
                if (annotation != null)
                {
                    if (annotation.Id != Guid.Empty)
                    {
                        try
                        {
                            string text = ExtractTextFromRichText((annotation as IGraphTextObject).Text);

                            AnalysisModel analysis = GraphTab.GetAnalysis(annotation.Id);
                            if (analysis != null)
                            {
                                string message = String.Format(messageFormat, analysis.Name, text);
                                GraphTab.AddResultsLogRecordForAnalysis(analysis, messageType, message);
                            }
                        }
                        catch (Exception ex)
                        {
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Severe, Properties.NotificationNumber.NotifyGraphAnnotationTextLogFailed, Properties.Resources.GraphAnnotationTextLogFailed, ex);
                        }
                    }
                }
            }
        }
    }
}
