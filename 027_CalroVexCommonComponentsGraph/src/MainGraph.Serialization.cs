/*
 * Restores a MainGraph's content from loaded MainGraphSettings and writes that content back
 * through the fast-serialization writer. A full load goes through LoadFromLocalSettings: it copies
 * layout, background, axes and curve settings, clears every graph-object collection and rebuilds
 * it through CopyGraphObjects. CopyGraphObjects offers each stored object to the TryLoad methods
 * in a fixed order, then reorders the collection with FixObjectOrder. A position-only load matches
 * stored objects to live ones by InternalId, matches annotations by model and ordinal, and changes
 * only positions and font sizes. The object collections are changed under the _key lock, and Read
 * and Write wrap FastReadContent and FastWriteContent with the type id and content version.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using CalroVex.Common.LegacyTriFileFormat;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.GeneralUI;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.Common.GraphAxisConvert;

namespace CalroVex.CommonComponents.Graph
{
    public partial class MainGraph : BorderedGraphObject, CalroVex.CommonComponents.General.FastSerialization.IVersionable, CalroVex.CommonComponents.General.ITransactionable
    {
        /// <summary>
        /// Applies a loaded MainGraphSettings to this graph, with the PartsAvailable flags gating
        /// each group of settings. Whenever more than DefaultSettingsOnly is present, every graph
        /// object, annotation, cursor and drawing object is discarded and rebuilt from the
        /// settings. deferReinstateShading lets the caller postpone ReinstatePointStampsAndShading
        /// to a later step.
        /// </summary>
        private void LoadFromLocalSettings(byte thisVersion, object o, MainGraphSettings localSettings, bool deferReinstateShading)
        {
            // A defaults-only load still takes layout, background and the default annotation,
            // drawing-object and analysis-line templates; any other load takes them only when the
            // Presentation flag is set.
            if (localSettings.PartsAvailable == GraphPartsToStore.DefaultSettingsOnly || (localSettings.PartsAvailable & GraphPartsToStore.Presentation) != 0)
            {
                ElteVan.CopySettings(localSettings.GraphLayout, _graphLayout, localSettings.PartsAvailable, null);
                ElteVan.CopySettings(localSettings.BackgroundSettings, _backgroundSettings, localSettings.PartsAvailable, null);
                _defaultAnnotation.CopyDefaults(localSettings.DefaultAnnotation);
                _defaultDrawingObject.CopyDefaults(localSettings.DefaultDrawingObject);
                _defaultAnalysisLineToPoint.CopyDefaults(localSettings.DefaultAnalysisLineToPoint);
            }
            // Everything below needs real content, so a defaults-only load stops here and keeps
            // its current objects.
            if (localSettings.PartsAvailable != GraphPartsToStore.DefaultSettingsOnly)
            {
                if ((localSettings.PartsAvailable & GraphPartsToStore.Presentation) != 0)
                {
                    ElteVan.CopySettings(localSettings.CurvesDisplaySettings, _curvesSettings, localSettings.PartsAvailable, o);
                    _curvesSettings.CheckSingleStepStyle = localSettings.CurvesDisplaySettings.CheckSingleStepStyle;
                    // X axis indexes 0 and 1 receive null as context, while the Y axes below
                    // receive o.
                    for (int i = 0; i < 2; i++)
                    {
                        ElteVan.CopySettings(localSettings.GetXAxis(i), _axes.GetXAxis(i), localSettings.PartsAvailable, null);
                    }
                    // Y axis indexes 0 through 3, copied with the context object o.
                    for (int i = 0; i < 4; i++)
                    {
                        ElteVan.CopySettings(localSettings.GetYAxis(i), _axes.GetYAxis(i), localSettings.PartsAvailable, o);
                    }
                    // When the stored settings carry no common axis settings, the label font,
                    // major tick font and minor tick size are taken from what the Y1 axis loaded,
                    // so the shared settings are still filled.
                    if (localSettings.AxesCommonSettings is not null)
                    {
                        ElteVan.CopySettings(localSettings.AxesCommonSettings, _axes.AxesCommonSettings, localSettings.PartsAvailable, o);
                    }
                    else
                    {
                        AxesCommonSettings.LabelFont = _axes.AxisY1.LoadedAxesCommonSettings.LabelFont;
                        AxesCommonSettings.MajorTickFont = _axes.AxisY1.LoadedAxesCommonSettings.MajorTickFont;
                        AxesCommonSettings.MinorTickFontSize = _axes.AxisY1.LoadedAxesCommonSettings.MinorTickFontSize;
                    }

                    // Runs after both branches, so the connection uses whichever common settings
                    // were just applied.
                    _axes.ConnectCommonSettingsToAxes();
                }

                lock (_key)
                {
                    // If we're replacing the entire contents, we'll assume that the objects stored on our
                    // side cannot possibly be selected...
                    // Nobody should be messing with the selected objects while we are loading a file
                    Selection.ClearSelectedObjects(false, false);

                    // Clearing before copying means no object from the previous content survives;
                    // the TryLoad methods re-add the graph's own header, title, legend and other
                    // permanent objects.
                    _graphObjects.Clear();
                    _annotations.RemoveAll();
                    _cursors.RemoveAllCursors();
                    _drawingObjects.Clear();

                    // Curves are copied before the graph objects because TryLoadAnnotation and
                    // TryLoadShading check _curves to hide objects whose curves are absent.
                    if ((localSettings.PartsAvailable & GraphPartsToStore.Presentation) != 0)
                    {
                        ElteVan.CopySettings(localSettings.Curves, _curves, localSettings.PartsAvailable, o);
                    }

                    if ((localSettings.PartsAvailable & GraphPartsToStore.SpecialCurves) != 0)
                    {
                        CopySpecialCurveSettings(localSettings.SpecialCurves, _curvesSettings, localSettings.PartsAvailable);
                    }

                    if ((localSettings.PartsAvailable & GraphPartsToStore.CurveOverrides) != 0)
                    {
                        CopyCurveOverrides(localSettings.CurveOverrides, _curvesSettings, localSettings.PartsAvailable);
                    }

                    CopyGraphObjects(localSettings.GraphObjects, localSettings.PartsAvailable, thisVersion);
                    // The loaded settings may have made the header or title visible, so
                    // permissions are reapplied after the copy.
                    if (!HeaderAllowed)
                    {
                        _header.Visible = false;
                    }

                    if (!TitleAllowed)
                    {
                        Title.Visible = false;
                    }

                    // Display objects and groups are set up only after all objects are present in
                    // the collections.
                    _mainGraphDisplay.SetupDisplayObjects();

                    ReinstateGroups();

                    if (!deferReinstateShading)
                    {
                        ReinstatePointStampsAndShading(false);
                    }

                    // Make sure that the selection marker is drawn correctly
                    Selection.ClearSelectedObjects(false, false);
                }

                // Only a load whose context marks it as a default presentation reapplies the
                // legend entry limit from the user preference.
                if (o is GraphPresentationLoadInformation gpr && gpr.IsDefault)
                {
                    ApplyNewGraphLegendEntryLimitFromUserPreference();
                }
            }
        }

        /// <summary>
        /// Applies loaded positions and font sizes to the objects already in the graph, without
        /// replacing any content. loadInformation lets annotations move from their original model
        /// to the corresponding new model.
        /// </summary>
        private void LoadFromLocalSettingsPositionOnly(byte thisVersion, object o, MainGraphSettings localSettings, GraphPresentationLoadInformation loadInformation)
        {
            if (localSettings.PartsAvailable != GraphPartsToStore.DefaultSettingsOnly)
            {
                // we note widths from original graph --
                // NOTE -- we're always replacing all of the graph objects with this call -- and positioning is independent of major/minor, etc.
                if (localSettings.AxesCommonSettings is not null)
                {
                    AxesCommonSettings.LabelFont.Size = localSettings.AxesCommonSettings.LabelFont.Size;
                    AxesCommonSettings.MajorTickFont.Size = localSettings.AxesCommonSettings.MajorTickFont.Size;
                    AxesCommonSettings.MinorTickFontSize = localSettings.AxesCommonSettings.MinorTickFontSize;
                }
                else
                {
                    AxesCommonSettings.LabelFont.Size = _axes.AxisY1.LoadedAxesCommonSettings.LabelFont.Size;
                    AxesCommonSettings.MajorTickFont.Size = _axes.AxisY1.LoadedAxesCommonSettings.MajorTickFont.Size;
                    AxesCommonSettings.MinorTickFontSize = _axes.AxisY1.LoadedAxesCommonSettings.MinorTickFontSize;
                }

                lock (_key)
                {
                    // The graph is repositioned only when at least one object reports a change.
                    bool changedVisuals = CopyGraphObjectsPositionOnly(localSettings.GraphObjects, localSettings.PartsAvailable, thisVersion, loadInformation);
                    if (changedVisuals)
                    {
                        ForceReposition(Interfaces.ForceUpdate.No);
                    }
                }
            }
        }

        /// <summary>
        /// Each stored object goes to the first loader that accepts it, and the rest of the chain
        /// is skipped. The empty branch bodies only stop the chain, and an object no loader accepts
        /// is dropped.
        /// </summary>
        private void CopyGraphObjects(IEnumerable<IGraphBaseObject> copyFrom, GraphPartsToStore partsAvailable, byte thisVersion)
        {
            lock (_key)
            {
                foreach (IGraphBaseObject graphObject in copyFrom)
                {
                    if (TryLoadLegend(graphObject, partsAvailable))
                    {
                    }
                    else if (TryLoadHeader(graphObject, partsAvailable, thisVersion))
                    {
                    }
                    else if (TryLoadFooter(graphObject, partsAvailable))
                    {
                    }
                    else if (TryLoadTitle(graphObject, partsAvailable))
                    {
                    }
                    else if (TryLoadInformationText(graphObject, partsAvailable))
                    {
                    }
                    else if (TryLoadAnnotation(graphObject))
                    {
                    }
                    else if (TryLoadInsetGraph(graphObject))
                    {
                    }
                    else if (TryLoadDrawingObject(graphObject))
                    {
                    }
                    else if (TryLoadShading(graphObject))
                    {
                    }
                }

                // If we've retrieved an information text object and the user is not
                // supposed to be allowed to view it, we'll make it not visible
                _informationText.Visible = InformationTextAllowed && ((InformationOnScreenDefault & CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.InformationText) != 0);
                // Runs after every loader, so the permanent objects added along the way are moved
                // to the front.
                FixObjectOrder();
            }
        }


        /// <summary>
        /// For each stored object, finds the live object with the same InternalId and asks it to
        /// take the stored position and font. Stored objects with no live match are skipped.
        /// Returns true if any UpdatePositionAndFont call reported a change.
        /// </summary>
        private bool CopyGraphObjectsPositionOnly(IEnumerable<IGraphBaseObject> copyFrom, GraphPartsToStore partsAvailable, byte thisVersion, GraphPresentationLoadInformation loadInformation)
        {
            bool changedSomething = false;
            lock (_key)
            {
                foreach (IGraphBaseObject graphObject in copyFrom)
                {
                    // find the corresponding object in the graph
                    IGraphBaseObjectIdentifier gi = graphObject as IGraphBaseObjectIdentifier;
                    IGraphBaseObject graphObjectToUpdate = FindPositionableObject(gi.InternalId);
                    bool wasAnnotation = false;
                    if (graphObjectToUpdate != null)
                    {
                        // A live annotation is redirected to its counterpart in the new model, and
                        // wasAnnotation is set only when that redirect succeeds; otherwise the
                        // original annotation itself is updated.
                        if (graphObjectToUpdate is Annotation)
                        {
                            IGraphBaseObject match = FindMatchingAnalysisAnnotation(graphObjectToUpdate, loadInformation);
                            if (match is not null)
                            {
                                graphObjectToUpdate = match;
                                wasAnnotation = true;
                            }
                        }

                        // Objects that do not implement IGraphBaseObjectIdentifier are left
                        // unchanged.
                        IGraphBaseObjectIdentifier loi = graphObjectToUpdate as IGraphBaseObjectIdentifier;
                        if (loi is not null)
                        {
                            if (loi.UpdatePositionAndFont(graphObject, wasAnnotation))
                            {
                                changedSomething = true;
                            }
                        }
                    }
                }
            }
            return changedSomething;
        }

        /// <summary>
        /// Maps an annotation from its original model to the new one. It looks up the annotation's
        /// Id in OriginalModelIds, uses the same position in NewModelIds, and takes the annotation
        /// with the same sorted ordinal there. Example: if the Id is OriginalModelIds[2] and the
        /// annotation sorts second among those sharing it, the result is the second sorted
        /// annotation with NewModelIds[2]. Returns null when there are no models, when the Id is
        /// empty or unknown, or when there is no annotation at that ordinal.
        /// </summary>
        private IGraphBaseObject FindMatchingAnalysisAnnotation(IGraphBaseObject matchingObject, GraphPresentationLoadInformation loadInformation)
        {
            IGraphBaseObject foundObject = null;
            if (loadInformation.AnyModels)
            {
                if (matchingObject.Id != Guid.Empty)
                {
                    // find the index of the model id.
                    int updatedModelIndex = loadInformation.OriginalModelIds.IndexOf(matchingObject.Id);
                    if (updatedModelIndex >= 0)
                    {
                        // find the corresponding annotation
                        int index = FindAnnotationIndex(matchingObject);
                        if (index >= 0)
                        {
                            // find the corresponding annotation in the new message for the given index
                            IGraphBaseObject updatedObject = FindAnnotationAtIndex(loadInformation.NewModelIds[updatedModelIndex], index);
                            if (updatedObject is not null)
                            {
                                foundObject = updatedObject;
                                // The new model is marked processed only when a counterpart was
                                // actually found.
                                loadInformation.SetModelProcessed(loadInformation.NewModelIds[updatedModelIndex]);
                            }

                        }
                    }
                }
            }

            return foundObject;
        }

        /// <summary>
        /// Builds a new collection that starts with header, title, legend and information text,
        /// then appends the other old objects in their existing order. Contains keeps those four
        /// from appearing twice. They are placed first even if they were absent from the old
        /// collection, and the footer keeps its old relative position.
        /// </summary>
        private void FixObjectOrder()
        {
            // newly loaded graphs put the graph objects in a strange order, particularly headers, footers, and titles
            GraphBaseObjectCollection newCollection = new GraphBaseObjectCollection(this) { _header, _title, _legend, _informationText };
            List<IGraphBaseObject> oldObjects = new List<IGraphBaseObject>(_graphObjects);
            _graphObjects = newCollection;
            foreach (IGraphBaseObject gbo in oldObjects)
            {
                if (!_graphObjects.Contains(gbo))
                {
                    _graphObjects.Add(gbo);
                }
            }
        }

        /// <summary>
        /// The loaded LegendDefinition is not added itself; its settings are copied onto the
        /// graph's existing _legend, which is what enters the collection. Footer, title and
        /// information text follow the same pattern.
        /// </summary>
        private bool TryLoadLegend(IGraphBaseObject graphObject, GraphPartsToStore partsAvailable)
        {
            CheckParameter.ForNull(_graphObjects, null);
            CheckParameter.ForNull(_legend, null);

            lock (_key)
            {
                bool result = false;
                if (graphObject is LegendDefinition legendDefinition)
                {
                    ElteVan.CopySettings(legendDefinition, _legend, partsAvailable, null);
                    _graphObjects.Add(_legend);
                    result = true;
                }

                return result;
            }
        }

        private bool TryLoadHeader(IGraphBaseObject graphObject, GraphPartsToStore partsAvailable, byte thisVersion)
        {
            CheckParameter.ForNull(_graphObjects, null);
            CheckParameter.ForNull(_header, null);

            lock (_key)
            {
                bool result = false;
                // For content versions below 5, the existing header is re-added unchanged and only
                // the loaded one is disposed.
                if (graphObject is Header h)
                {
                    if (thisVersion >= 5)
                    {
                        var oldItems = _header.Items;
                        ElteVan.CopySettings(h, _header, partsAvailable, null);

                        //   If we are supposed to leave the items alone.
                        if (h.LoadedVersion <= 4)
                        {
                            _header.Items = oldItems;
                        }
                    }

                    _graphObjects.Add(_header);
                    result = true;
                    // Only _header is kept, so the loaded header is disposed once its settings
                    // have been copied.
                    h.Dispose();
                }
                return result;
            }
        }


        private bool TryLoadFooter(IGraphBaseObject graphObject, GraphPartsToStore partsAvailable)
        {
            CheckParameter.ForNull(_graphObjects, null);

            lock (_key)
            {
                bool result = false;
                if (graphObject is Footer f)
                {
                    ElteVan.CopySettings(f, _footer, partsAvailable, null);
                    _graphObjects.Add(_footer);
                    result = true;
                    f.Dispose();
                }
                return result;
            }
        }

        private bool TryLoadTitle(IGraphBaseObject graphObject, GraphPartsToStore partsAvailable)
        {
            CheckParameter.ForNull(_graphObjects, null);

            lock (_key)
            {
                bool result = false;
                // Without a _title, a Title is not consumed here and passes on to the later
                // loaders.
                if (graphObject is Title t && _title is not null)
                {
                    ElteVan.CopySettings(t, _title, partsAvailable, null);
                    _graphObjects.Add(_title);
                    result = true;
                }
                return result;
            }
        }

        private bool TryLoadInformationText(IGraphBaseObject graphObject, GraphPartsToStore partsAvailable)
        {
            CheckParameter.ForNull(_graphObjects, null);
            CheckParameter.ForNull(_informationText, null);

            lock (_key)
            {
                bool result = false;
                if (graphObject is InformationText informationText)
                {
                    ElteVan.CopySettings(informationText, _informationText, partsAvailable, null);
                    _graphObjects.Add(_informationText);
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// Unlike the permanent objects, the loaded annotation instance itself is added. An
        /// axis-coordinate annotation whose curve is not in _curves is hidden rather than dropped,
        /// so it remains in the graph.
        /// </summary>
        private bool TryLoadAnnotation(IGraphBaseObject graphObject)
        {
            CheckParameter.ForNull(_curves, null);
            CheckParameter.ForNull(_annotations, null);

            lock (_key)
            {
                bool result = false;
                if (graphObject is Annotation annotation)
                {
                    if (annotation.UsesAxisCoordinates)
                    {
                        if (annotation.Visible && _curves.Find(annotation.CurveDefinition.ResultsMatrixId) is null)
                        {
                            annotation.Visible = false;
                        }

                        _annotations.AddAnnotation(annotation);
                    }
                    else
                    {
                        _annotations.AddAnnotation(annotation);
                    }

                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// Linear search that returns the first object with a matching InternalId, or null when
        /// there is none.
        /// </summary>
        private IGraphBaseObject FindPositionableObject(Guid internalId)
        {
            IGraphBaseObject foundObject = null;
            foreach (IGraphBaseObject possibleObject in _graphObjects)
            {
                if (possibleObject is IGraphBaseObjectIdentifier graphBaseObjectIdentifier)
                {
                    if (graphBaseObjectIdentifier.InternalId == internalId)
                    {
                        foundObject = possibleObject;
                        break;
                    }
                }
            }

            return foundObject;
        }

        /// <summary>
        /// Returns the index-th annotation with the given id, counting in AnnotationComparer order
        /// as FindAnnotationIndex does, or null.
        /// </summary>
        private IGraphBaseObject FindAnnotationAtIndex(Guid id, int index)
        {
            // c counts only the annotations carrying the given id, in sorted order, so index 0
            // returns the first such annotation and index 1 the second.
            int c = 0;
            IGraphBaseObject foundObject = null;
            foreach (IGraphBaseObject graphBaseObject in _graphObjects.OfType<Annotation>().OrderBy(a => a, new AnnotationComparer()))
            {
                if (graphBaseObject.Id == id && graphBaseObject is Annotation)
                {
                    if (index == c)
                    {
                        foundObject = graphBaseObject;
                        break;
                    }
                    c++;
                }
            }

            return foundObject;
        }

        /// <summary>
        /// Collects the annotations sharing this annotation's Id, sorts them with
        /// AnnotationComparer and returns the position of this one, compared with ==. Example:
        /// three annotations share the Id and the target sorts second, so the result is 1. Returns
        /// -1 when the Id is empty or the annotation is not in the list.
        /// </summary>
        private int FindAnnotationIndex(IGraphBaseObject annotationToFind)
        {
            int c = 0;
            IGraphBaseObject foundObject = null;
            if (annotationToFind.Id != Guid.Empty)
            {
                List<Annotation> sortableList = new List<Annotation>();
                foreach (IGraphBaseObject graphBaseObject in _graphObjects)
                {
                    if (graphBaseObject is Annotation g && annotationToFind.Id == g.Id)
                    {
                        sortableList.Add(g);
                    }
                }

                sortableList.Sort(new AnnotationComparer());
                foreach (Annotation annotation in sortableList)
                {
                    if (annotationToFind == annotation)
                    {
                        foundObject = annotation;
                        break;
                    }
                    c++;
                }
            }

            // foundObject separates a match from a loop that ran to the end, where c equals the
            // list length.
            return foundObject is not null ? c : -1;
        }


        /// <summary>
        /// An inset graph is kept in both _insetGraphs and _graphObjects, as the loaded instance
        /// itself.
        /// </summary>
        private bool TryLoadInsetGraph(IGraphBaseObject graphObject)
        {
            CheckParameter.ForNull(_graphObjects, null);
            CheckParameter.ForNull(_insetGraphs, null);

            lock (_key)
            {
                bool result = false;
                if (graphObject is InsetGraph sdg)
                {
                    _insetGraphs.Add(sdg);
                    _graphObjects.Add(sdg);
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// A new DrawingObject bound to this graph is built from the loaded one, and only that copy
        /// goes into _drawingObjects, not into _graphObjects.
        /// </summary>
        private bool TryLoadDrawingObject(IGraphBaseObject graphObject)
        {
            CheckParameter.ForNull(_drawingObjects, null);

            lock (_key)
            {
                bool result = false;
                if (graphObject is DrawingObject drawingObject)
                {
                    DrawingObject use = new DrawingObject(this);
                    use.SetFromSource(drawingObject);
                    _drawingObjects.Add(use);
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// A ShadingObject is consumed even when it has no LoadedObject; in that case nothing is
        /// added. Visible shading whose curves are missing from _curves is hidden, and the rest is
        /// added to the shading list, the object collection and the display.
        /// </summary>
        private bool TryLoadShading(IGraphBaseObject graphObject)
        {
            CheckParameter.ForNull(_mainGraphDisplay, null);
            CheckParameter.ForNull(_graphObjects, null);
            CheckParameter.ForNull(_shadingObjects, null);

            lock (_key)
            {
                bool result = false;

                if (graphObject is ShadingObject s)
                {
                    if (s.LoadedObject is not null)
                    {
                        if (s.Visible && !s.LoadedObject.CurvesExist(_curves))
                        {
                            s.Visible = false;
                        }

                        _shadingObjects.Add(s);
                        _graphObjects.Add(s);
                        _mainGraphDisplay.AddDisplayObject(s);
                    }

                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// A null whatToStore means GraphPartsToStore.All; otherwise it is cast to the flags. Each
        /// part writes itself, and the entity id it returns is recorded under a Fields entry on
        /// this graph's entity. The flag checks mirror the groups LoadFromLocalSettings restores.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object whatToStore)
        {
            GraphPartsToStore lookOfGraph = GraphPartsToStore.All;
            if (whatToStore is not null)
            {
                lookOfGraph = (GraphPartsToStore)whatToStore;
            }

            // legacy format only
            writer.WriteLegacyFormatOnly((int)lookOfGraph);
            EntityId? graphLayoutEntityId = _graphLayout.Write(writer, lookOfGraph);
            writer.WriteField(entityId, Fields.GraphLayout, graphLayoutEntityId);
            EntityId? backgroundSettingsEntityId = _backgroundSettings.Write(writer, lookOfGraph);
            writer.WriteField(entityId, Fields.GraphBackgroundSettings, backgroundSettingsEntityId);

            // new formats
            EntityId? defaultAnnotationEntityId = _defaultAnnotation.Write(writer, lookOfGraph);
            writer.WriteField(entityId, Fields.DefaultAnnotation, defaultAnnotationEntityId);
            EntityId? defaultDrawingObjectEntityId = _defaultDrawingObject.Write(writer, lookOfGraph);
            writer.WriteField(entityId, Fields.DefaultDrawingObject, defaultDrawingObjectEntityId);
            if (lookOfGraph != GraphPartsToStore.DefaultSettingsOnly)
            {
                // legacy
                if ((lookOfGraph & GraphPartsToStore.Presentation) != 0)
                {
                    EntityId? displayEntityId = _curvesSettings.Write(writer, lookOfGraph);
                    writer.WriteField(entityId, Fields.CurvesDisplaySettings, displayEntityId);
                }

                _axes.FastWriteAxes(writer, entityId, lookOfGraph);

                if ((lookOfGraph & GraphPartsToStore.Presentation) != 0)
                {
                    // Curves and the special-curve and override collections receive whatToStore
                    // unchanged, while the other parts receive the resolved flags.
                    EntityId? curvesEntityId = _curves.Write(writer, whatToStore);
                    writer.WriteField(entityId, Fields.GraphCurves, curvesEntityId);
                }

                // Written under _key so the object collection cannot change while it is being
                // written.
                lock (_key)
                {
                    EntityId? graphObjectsEntityId = _graphObjects.Write(writer, lookOfGraph);
                    writer.WriteField(entityId, Fields.GraphObjects, graphObjectsEntityId);
                }

                if ((lookOfGraph & GraphPartsToStore.SpecialCurves) != 0)
                {
                    // Special curve settings are written only when they are a
                    // SpecialCurveSettingsCollection.
                    if (_curvesSettings.SpecialCurves is SpecialCurveSettingsCollection garvanex)
                    {
                        EntityId? specialCurveSettingsCollectionEntityId = garvanex.Write(writer, whatToStore);
                        writer.WriteField(entityId, Fields.SpecialCurveSettingsCollection, specialCurveSettingsCollectionEntityId);
                    }
                }

                if ((lookOfGraph & GraphPartsToStore.CurveOverrides) != 0)
                {
                    EntityId? curveOverrideSettingsCollectionEntityId = _curvesSettings.CurveOverrides.Write(writer, whatToStore);
                    writer.WriteField(entityId, Fields.CurveOverrides, curveOverrideSettingsCollectionEntityId);
                }
            }

            // The default analysis line and the common axis settings are written for every flag
            // combination, defaults-only included.
            EntityId? analysisLineToPointEntityId = _defaultAnalysisLineToPoint.Write(writer, lookOfGraph);
            writer.WriteField(entityId, Fields.DefaultAnalysisLineToPoint, analysisLineToPointEntityId);
            EntityId? axesCommonSettingsEntityId = _axes.FastWriteCommonSettings(writer, lookOfGraph);
            writer.WriteField(entityId, Fields.AxesCommonSettings, axesCommonSettingsEntityId);
        }

        /// <summary>
        /// Write tags the object with this type id, and Read expects it unless the peeked id is
        /// 8725, in which case the peeked id is kept.
        /// </summary>
        private short ObjectTypeId => 8727;

        /// <summary>
        /// Reads a single object, either with this graph's own type id or with the peeked
        /// alternative id. PreRead reports the actual version and content size, FastReadContent
        /// runs only when PreRead succeeds, and PostRead follows only in that case. Returns false
        /// when PreRead fails.
        /// </summary>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // read just one object.  It's either a previous version of the whole graph set, or a version with a single graph
            FastSerializationHelper hlpr = new();
            short id = hlpr.PeekObjectTypeId(reader);
            short readId = id == 8725 ? id : ObjectTypeId;

            // The content version passed here is the same constant Write records.
            FastSerializationReadHelper2 h = new(readId, (byte)MainGraph.GraphContentVersion.Version4WithWrite2, reader, log, this);
            var ret = h.PreRead(out byte actualVersion, out int actualContentSize);
            if (ret)
            {
                ret = FastReadContent(reader, log, actualVersion, actualContentSize, o);
                h.PostRead();
            }

            return ret;
        }

        /// <summary>
        /// Hands FastWriteContent to the writer as the callback, together with this graph's type id
        /// and the content version that Read passes to its helper.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            return writer.WriteObject(context, entityIdToUse, ObjectTypeId, (byte)GraphContentVersion.Version4WithWrite2, FastWriteContent);
        }
    }
}
