/*
 * Serializes the graph's content to a binary stream and restores it, merges graph objects loaded
 * from storage into this live graph, and answers which commands the graph supports or can preview.
 * Writing emits a parts mask and then sections in a fixed order, which the reading side must
 * consume in that same order. Loaded objects either go through a chain of type-specific loaders,
 * or, in the position-only path, are matched to live objects by InternalId and only their position
 * and font are applied. The shared _graphObjects collection is read and changed under a lock on
 * _key, which the nested loaders take again on the same thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;


namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// This class is used to control ALL the content of a graph. A graph can have several axis, and many curves.
	/// The output of this class is a bitmap (or a device context) that contains just the axis and the curves, 
	/// without any borders, legend, labels, header, etc., known as the presentation content.
	/// </summary>
	internal partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
	{
		/// <summary>
		/// Type id handed to the write helper to tag the serialized block; FastRead uses it as the
		/// expected id unless the stream's stored id is 8725.
		/// </summary>
		private short ObjectTypeId { get { return 8727; } }

		/// <summary>
		/// Writes the contents of the object to the BinaryWriter
		/// </summary>
		/// <param name="writer">A fully opened BinaryWriter, to which the contents of the object are written</param>
        /// <param name="o">A parameter that can be used to pass additional information (set to null when not used).</param>
		public override void FastWrite(BinaryWriter writer, object o)
		{
			// The version passed here must stay equal to the value IVersionable.Version returns;
			// PreWrite must precede the content and PostWrite follow it, mirroring PreRead and
			// PostRead in FastRead.
			FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, 7, writer);
			helper.PreWrite();
			FastWriteContent(writer, o);
			helper.PostWrite();
		}

		/// <summary>
		/// Version of serialized form of this object.
		/// </summary>
        byte IVersionable.Version
        {
            // Keep in step with the literal version given to the write helper in FastWrite.
            get { return 7; }
        }

        /// <summary>
        /// When whatToStore is null every part is written; otherwise it must hold a boxed
        /// GraphPartsToStore, since it is cast directly. The curve collection and the special-curve
        /// and override sections receive whatToStore itself, while the other sections receive the
        /// resolved mask.
        /// </summary>
        private void FastWriteContent(BinaryWriter writer, object whatToStore)
        {
            // Every member the writer touches is checked before the first byte is written.
            CheckParameter.ForNull(_curves, "_curves");
            CheckParameter.ForNull(_graphLayout, "_graphLayout");
            CheckParameter.ForNull(_backgroundSettings, "_backgroundSettings");
            CheckParameter.ForNull(_defaultAnnotation, "_defaultAnnotation");
            CheckParameter.ForNull(_defaultDrawingObject, "_defaultDrawingObject");
            CheckParameter.ForNull(_curvesSettings, "_curvesSettings");
            CheckParameter.ForNull(_curvesSettings.CurveOverrides, "_curvesSettings.CurveOverrides");
            CheckParameter.ForNull(_curves, "_curves");
            CheckParameter.ForNull(_graphObjects, "_graphObjects");
            CheckParameter.ForNull(_defaultAnalysisLineToPoint, "_defaultAnalysisLineToPoint");
            CheckParameter.ForNull(_axes.AxesCommonSettings, "_axesCommonSettings");

            GraphPartsToStore partsAvailable = GraphPartsToStore.All;

            if (whatToStore != null)
            {
                partsAvailable = (GraphPartsToStore)whatToStore;
            }

            // The mask goes first as an int so that reading knows which of the conditional
            // sections follow.
            writer.Write((int)partsAvailable);

            // These four sections are written for every mask, DefaultSettingsOnly included.
            _graphLayout.FastWrite(writer, partsAvailable);
            _backgroundSettings.FastWrite(writer, partsAvailable);
            _defaultAnnotation.FastWrite(writer, partsAvailable);
            _defaultDrawingObject.FastWrite(writer, partsAvailable);

            // DefaultSettingsOnly is matched by equality, not as a flag: any other value enters
            // this block. For example, with only Presentation set, curve settings, axes, curves
            // and graph objects are written, while special curves and overrides are skipped
            // because their flags are clear.
            if (partsAvailable != GraphPartsToStore.DefaultSettingsOnly)
            {
                if ((partsAvailable & GraphPartsToStore.Presentation) != 0)
                {
                    _curvesSettings.FastWrite(writer, partsAvailable);
                }
                // Axes are written whenever this block runs, whatever the Presentation flag says.
                _axes.FastWriteAxes(writer, partsAvailable);
                if ((partsAvailable & GraphPartsToStore.Presentation) != 0)
                {
                    _curves.FastWrite(writer, whatToStore);
                }

                // Held because the loading methods below change _graphObjects while holding the
                // same lock.
                lock (_key)
                {
                    _graphObjects.FastWrite(writer, partsAvailable);
                }

                if ((partsAvailable & GraphPartsToStore.SpecialCurves) != 0)
                {
                    // When SpecialCurves is not a SpecialCurveSettingsCollection, this section
                    // writes nothing even though its flag is set.
                    SpecialCurveSettingsCollection specialCurveSettingsCollection = _curvesSettings.SpecialCurves as SpecialCurveSettingsCollection;

                    if (specialCurveSettingsCollection != null)
                    {
                        specialCurveSettingsCollection.FastWrite(writer, whatToStore);
                    }
                }
                if ((partsAvailable & GraphPartsToStore.CurveOverrides) != 0)
                {
                    _curvesSettings.CurveOverrides.FastWrite(writer, whatToStore);
                }

            }
            // Written after the conditional block for every mask, so reading must expect them
            // last.
            _defaultAnalysisLineToPoint.FastWrite(writer, partsAvailable);
            _axes.FastWriteCommonSettings(writer, partsAvailable);
        }

        /// <summary>
		/// Updates the contents of this installation from the stream.
		/// </summary>
		/// <param name="reader">A fully opened BinaryReader, from which to read the contents of the object.</param>
		/// <param name="log">An instance that can be used to log information about deserialization errors. This value
		/// can be null if no logging is required.</param>
        /// <param name="o">A parameter that can be used to pass additional information (set to null when not used).</param>
		/// <returns>true on success, false on failure</returns>
        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationHelper helper = new FastSerializationHelper();
            short id = helper.PeekObjectTypeId(reader);
            // For a stored id of 8725 that id is the one expected; for any other stored id the
            // helper expects ObjectTypeId and judges the mismatch itself.
            short usedObjectTypeId = ((id == 8725) ? id : ObjectTypeId);

            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(usedObjectTypeId, Version, reader, log, this);

            byte version;
            int size;
            // PreRead supplies the stored version and size that FastReadContent uses to decide
            // what to read.
            bool success = readHelper.PreRead(out version, out size);

            if (success)
            {
                success = FastReadContent(reader, log, version, size, o);

                // PostRead runs only after a successful PreRead; a failed PreRead skips both the
                // content and PostRead and returns false.
                readHelper.PostRead();
            }

            return success;
        }


		#region Performing settings copying

		/// <summary>
		/// Copies special curve settings by serializing source into a memory stream, limited to
		/// partsAvailable, and deserializing that stream into the destination's SpecialCurves
		/// collection. Returns false and logs a warning when deserialization fails.
		/// </summary>
		public static bool CopySpecialCurveSettings(SpecialCurveSettingsCollection source, CurvesDisplaySettings destination, GraphPartsToStore partsAvailable)
		{
			CheckParameter.ForNull(source, "source");
			CheckParameter.ForNull(destination, "destination");

			// Yields false whenever either argument is null.
			if ((source != null) && (destination != null))
			{
				bool success;

				using (MemoryStream stream = new MemoryStream())
				{
					FastBinaryFormatter formatter = new FastBinaryFormatter();
					formatter.FastSerialize(stream, source, partsAvailable);
					// Rewinds to the start so deserialization reads the bytes just written instead
					// of starting at the end of the stream.
					stream.Seek(0, SeekOrigin.Begin);
					success = formatter.FastDeserialize(stream, destination.SpecialCurves as SpecialCurveSettingsCollection, null);

                    if (!success)
                    {
                        Log.W.WriteLine("MainGraph.CopySpecialCurveSettings: FastDeserialize was not successful.");
                    }
				}

				return success;
			}

			return false;
		}

		/// <summary>
		/// Same memory-stream round trip as CopySpecialCurveSettings, here writing into
		/// destination.CurveOverrides; returns false and logs when deserialization fails, or when
		/// either argument is null.
		/// </summary>
		public static bool CopyCurveOverrides(CurveOverrideCollection source, CurvesDisplaySettings destination, GraphPartsToStore partsAvailable)
		{
			CheckParameter.ForNull(source, "source");
			CheckParameter.ForNull(destination, "destination");

			if ((source != null) && (destination != null))
			{
				bool success;

				using (MemoryStream stream = new MemoryStream())
				{
					FastBinaryFormatter formatter = new FastBinaryFormatter();
					formatter.FastSerialize(stream, source, partsAvailable);
					// Rewinding is needed here too, or the formatter would read from the end of
					// the stream.
					stream.Seek(0, SeekOrigin.Begin);
					success = formatter.FastDeserialize(stream, destination.CurveOverrides, null);

                    if (!success)
                    {
                        Log.W.WriteLine("MainGraph.CopyCurveOverrides: FastDeserialize was not successful.");
                    }
				}

				return success;
			}

			return false;
		}

		/// <summary>
		/// Offers each loaded object to the type-specific loaders in turn; the first one that
		/// accepts it ends the chain, and an object no loader accepts is silently ignored.
		/// Afterwards the information text visibility is recomputed and the object order is
		/// rebuilt, all under _key, which the loaders lock again on the same thread.
		/// </summary>
		private void CopyGraphObjects(IEnumerable<IGraphBaseObject> copyFrom, GraphPartsToStore partsAvailable, byte thisVersion)
		{
			lock (_key)
			{
				foreach (IGraphBaseObject ourObject in copyFrom)
				{
					// Each loader returns true when it recognized the object's type, so the order
					// of these checks decides which loader wins for a given object.
					if (TryLoadLegend(ourObject, partsAvailable))
					{
						// Nothing else to do
					}
					else if (TryLoadHeader(ourObject, partsAvailable, thisVersion))
					{
						// Nothing else to do
					}
					else if (TryLoadFooter(ourObject, partsAvailable))
					{
						// Nothing else to do
					}
					else if (TryLoadTitle(ourObject, partsAvailable))
					{
						// Nothing else to do
					}
					else if (TryLoadInformationText(ourObject, partsAvailable))
					{
						// Nothing else to do
					}
					else if (TryLoadAnnotation(ourObject))
					{
						// Nothing else to do
					}
					else if (TryLoadInsetGraph(ourObject))
					{
						// Nothing else to do
					}
					else if (TryLoadDrawingObject(ourObject))
					{
						// Nothing else to do
					}
					else if (TryLoadShading(ourObject))
					{
						// Nothing else to do
					}
				}

                // Shown only when information text is allowed and the File flag is set in
                // InformationOnScreenDefault.
                _informationText.Visible = InformationTextAllowed && (InformationOnScreenDefault & GraphInformationDisplay.File) != 0;
                
                // The loaders add _legend, _header and the other fixed objects again, and the
                // rebuild collapses such repeats to one entry while putting those objects first.
                FixObjectOrder();
            }
        }

        /// <summary>
        /// Applies only axis font sizes and the positions and fonts of existing objects from the
        /// loaded settings, leaving everything else in the live graph untouched. Does nothing when
        /// the settings hold DefaultSettingsOnly.
        /// </summary>
        private void LoadFromLocalSettingsPositionOnly(byte thisVersion, object o, MainGraphSettings localSettings, GraphPresentationLoadInformation loadInformation)
        {
            if (localSettings.PartsAvailable != GraphPartsToStore.DefaultSettingsOnly)
            {
                if (localSettings.AxesCommonSettings != null)
                {
                    // Only sizes are copied; the other font properties of the live axes stay as
                    // they are.
                    AxesCommonSettings.LabelFont.Size = localSettings.AxesCommonSettings.LabelFont.Size;
                    AxesCommonSettings.MajorTickFont.Size = localSettings.AxesCommonSettings.MajorTickFont.Size;
                    AxesCommonSettings.MinorTickFontSize = localSettings.AxesCommonSettings.MinorTickFontSize;
                }
                else
                {
                    // In version 3 to 7 the common axis settings for the Y1 should be used for
                    // all axis handles.
                    AxesCommonSettings.LabelFont.Size = _axes.AxisY1.LoadedAxesCommonSettings.LabelFont.Size;
                    AxesCommonSettings.MajorTickFont.Size = _axes.AxisY1.LoadedAxesCommonSettings.MajorTickFont.Size;
                    AxesCommonSettings.MinorTickFontSize = _axes.AxisY1.LoadedAxesCommonSettings.MinorTickFontSize;
                }

                lock (_key)
                {
                    // A reposition is forced only if at least one object actually changed, which
                    // avoids a layout pass when nothing moved.
                    bool somethingUpdated = CopyGraphObjectsPositionOnly(localSettings.GraphObjects, localSettings.PartsAvailable, thisVersion, loadInformation);

                    if (somethingUpdated)
                    {
                        ForceReposition();
                    }
                }
            }
        }

        /// <summary>
        /// Matches each loaded object to the live object with the same InternalId and applies its
        /// position and font, returning true when any update reported a change. Every element of
        /// copyFrom must implement IGraphBaseObjectIdentifier, since its InternalId is read without
        /// a null check. Loaded objects with no live match are skipped.
        /// </summary>
        private bool CopyGraphObjectsPositionOnly(IEnumerable<IGraphBaseObject> copyFrom, GraphPartsToStore partsAvailable, byte thisVersion,
            GraphPresentationLoadInformation loadInformation)
        {
            bool somethingUpdated = false;

            lock (_key)
            {
                foreach (IGraphBaseObject ourObject in copyFrom)
                {
                    IGraphBaseObjectIdentifier objectIdentifier = ourObject as IGraphBaseObjectIdentifier;

                    IGraphBaseObject toBeUpdatedObject = FindPositionableObject(objectIdentifier.InternalId);
                    // Becomes true only when the target was redirected to a new model's
                    // annotation; it is then passed to UpdatePositionAndFont.
                    bool originalAnnotationFound = false;

                    if (toBeUpdatedObject != null)
                    {
                        // We found the object that needs to be updated. Now see if there are annotation
                        // objects that have the same id. If there are, it must be the analysis annotation
                        // and we need to see if there is an annotation that applies for the new model.
                        // If there is not, then the original must be updated.
                        if (toBeUpdatedObject is Annotation)
                        {
                            IGraphBaseObject newModelAnnotation = FindMatchingAnalysisAnnotation(toBeUpdatedObject, loadInformation);

                            if (newModelAnnotation != null)
                            {
                                toBeUpdatedObject = newModelAnnotation;
                                originalAnnotationFound = true;
                            }
                        }

                        IGraphBaseObjectIdentifier updatedObjectIdentifier = toBeUpdatedObject as IGraphBaseObjectIdentifier;

                        if (updatedObjectIdentifier != null)
                        {
                            // A single true from any object is enough to make the whole result
                            // true.
                            if (updatedObjectIdentifier.UpdatePositionAndFont(ourObject, originalAnnotationFound))
                            {
                                somethingUpdated = true;
                            }
                        }
                    }
                }
            }

            return somethingUpdated;
        }

        /// <summary>
        /// Maps an analysis annotation to its counterpart in a new model by position. The
        /// annotation's Id is looked up in OriginalModelIds, and the same index in NewModelIds
        /// gives the new model id. Its rank among annotations sharing that Id, ordered by
        /// InternalId, selects the annotation of the new model with the same rank. Example:
        /// original ids [A, B] and new ids [C, D]; the second annotation with Id B (rank 1) maps to
        /// the second annotation with Id D. Returns null when there are no models, when the Id is
        /// Guid.Empty, or when there is no match.
        /// </summary>
        private IGraphBaseObject FindMatchingAnalysisAnnotation(IGraphBaseObject matchingObject, GraphPresentationLoadInformation loadInformation)
        {
            IGraphBaseObject ourObject = null;

            if (loadInformation.AnyModels)
            {
                if (matchingObject.Id != Guid.Empty)
                {
                    // OriginalModelIds and NewModelIds are read with the same index, so they must
                    // stay aligned entry for entry.
                    int indexMatch = loadInformation.OriginalModelIds.IndexOf(matchingObject.Id);

                    if (indexMatch >= 0)
                    {
                        int indexAnnotation = FindAnnotationIndex(matchingObject);

                        if (indexAnnotation >= 0)
                        {
                            IGraphBaseObject newModelAnnotationObject = FindAnnotationAtIndex(loadInformation.NewModelIds[indexMatch], indexAnnotation);

                            if (newModelAnnotationObject != null)
                            {
                                ourObject = newModelAnnotationObject;

                                // Remove the id from the list of potential ids, so that it will not match 
                                // again for the next annotation having the same id.
                                loadInformation.SetModelProcessed(loadInformation.NewModelIds[indexMatch]);
                            }
                        }
                    }
                }
            }

            return ourObject;
        }

        /// <summary>
        /// Orders annotations by InternalId so that both the rank lookup and the rank search count
        /// them in the same order. A null on either side compares as equal.
        /// </summary>
        private class AnnotationComparer : IComparer<Annotation>
        {
            int IComparer<Annotation>.Compare(Annotation x, Annotation y)
            {
                if ((x != null) && (y != null))
                {
                    return x.InternalId.CompareTo(y.InternalId);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns the zero-based index-th annotation carrying the given Id, counted in InternalId
        /// order. Returns null when there are fewer such annotations.
        /// </summary>
        private IGraphBaseObject FindAnnotationAtIndex(Guid id, int index)
        {
            int ourIndex = 0;
            IGraphBaseObject ourObject = null;

            // OrderBy keeps equal keys in their original order, so the ranking matches the
            // List.Sort result in FindAnnotationIndex whenever InternalIds differ.
            foreach (IGraphBaseObject graphBaseObject in _graphObjects.OfType<Annotation>().OrderBy(a => a, new AnnotationComparer()))
            {
                if ((graphBaseObject.Id == id) && (graphBaseObject is Annotation))
                {
                    if (index == ourIndex)
                    {
                        ourObject = graphBaseObject;
                        break;
                    }

                    ourIndex++;
                }
            }

            return ourObject;
        }

        /// <summary>
        /// Returns the zero-based rank of this exact instance, compared by reference, among
        /// annotations with the same Id sorted by InternalId. Example: three annotations share an
        /// Id with InternalIds in order k1 &lt; k2 &lt; k3; the instance holding k2 gives 1.
        /// Returns -1 when the Id is Guid.Empty or the instance is not in _graphObjects.
        /// </summary>
        private int FindAnnotationIndex(IGraphBaseObject annotationToFind)
        {
            int ourIndex = 0;
            IGraphBaseObject ourObject = null;

            if (annotationToFind.Id != Guid.Empty)
            {
                List<Annotation> annotations = new List<Annotation>();

                foreach (IGraphBaseObject c in _graphObjects)
                {
                    Annotation annotation = c as Annotation;

                    if ((annotation != null) && (annotationToFind.Id == annotation.Id))
                    {
                        annotations.Add(annotation);
                    }
                }

                annotations.Sort(new AnnotationComparer());

                foreach (Annotation annotation in annotations)
                {
                    if (ReferenceEquals(annotationToFind, annotation))
                    {
                        ourObject = annotation;
                        break;
                    }

                    ourIndex++;
                }
            }

            // ourObject stays null when no reference matched, which is what turns the count into
            // -1.
            return (ourObject != null) ? ourIndex : -1;
        }

        /// <summary>
        /// Returns the first graph object whose InternalId equals the given value, or null. Objects
        /// that do not implement IGraphBaseObjectIdentifier are passed over.
        /// </summary>
        private IGraphBaseObject FindPositionableObject(Guid internalId)
        {
            IGraphBaseObject ourObject = null;

            foreach (IGraphBaseObject c in _graphObjects)
            {
                IGraphBaseObjectIdentifier c2 = c as IGraphBaseObjectIdentifier;

                if (c2 != null)
                {
                    if (c2.InternalId == internalId)
                    {
                        ourObject = c;
                        break;
                    }
                }
            }

            return ourObject;
        }

        /// <summary>
        /// Replaces _graphObjects with a new collection that starts with header, title, legend and
        /// information text in that order, followed by the other objects in their previous relative
        /// order. Anything already contained is not added again, which removes repeats. Code
        /// holding a reference to the old collection instance will not see the new one.
        /// </summary>
        private void FixObjectOrder()
        {
            List<IGraphBaseObject> tempList = new List<IGraphBaseObject>(_graphObjects);

            _graphObjects = new GraphBaseObjectCollection(this) { _header, _title, _legend, _informationText };

            foreach (IGraphBaseObject graphObject in tempList)
            {
                if (!_graphObjects.Contains(graphObject))
                {
                    _graphObjects.Add(graphObject);
                }
            }
        }

        /// <summary>
        /// Copies the loaded legend's settings into the existing _legend rather than adopting the
        /// loaded instance, then adds _legend to _graphObjects; FixObjectOrder later removes the
        /// repeat.
        /// </summary>
        private bool TryLoadLegend(IGraphBaseObject graphObject, GraphPartsToStore partsAvailable)
        {
            CheckParameter.ForNull(_graphObjects, "_graphLayout");
            CheckParameter.ForNull(_legend, "_legend");

            lock (_key)
            {
                bool success = false;

                LegendDefinition legend = graphObject as LegendDefinition;

                if (legend != null)
                {
                    ElteVan.CopySettings(legend, _legend, partsAvailable);

                    _graphObjects.Add(_legend);

                    success = true;
                }

                return success;
            }
        }

        /// <summary>
        /// For files with thisVersion below 5, no header settings are copied, but the existing
        /// header is still added and the loaded one disposed. From version 5 on, settings are
        /// copied, and when the loaded header reports LoadedVersion 4 or lower the current items
        /// are put back. Example: thisVersion 6 with LoadedVersion 4 copies settings but keeps the
        /// live header's items.
        /// </summary>
        private bool TryLoadHeader(IGraphBaseObject graphObject, GraphPartsToStore partsAvailable, byte thisVersion)
        {
            CheckParameter.ForNull(_graphObjects, "_graphObjects");
            CheckParameter.ForNull(_header, "_header");

            lock (_key)
            {
                bool success = false;

                Header header = graphObject as Header;

                if (header != null)
                {
                    // In version 5, loading headers was changed. Therefore
                    // for files saved in version 5 and higher, keep old loading 

                    if (thisVersion >= 5)
                    {
                        // The items are captured before the copy so they can be restored once
                        // CopySettings has run.
                        List<GraphTextItem> itemsToKeep = _header.Items;
                        ElteVan.CopySettings(header, _header, partsAvailable);
                        if (header.LoadedVersion <= 4)
                        {
                            _header.Items = itemsToKeep;
                        }
                    }

                    _graphObjects.Add(_header);

                    success = true;
                    // The loaded header is disposed once its settings have been taken, so callers
                    // must not use it afterwards.
                    header.Dispose();
                }

                return success;
            }
        }

        /// <summary>
        /// Like the legend, settings go into the existing _footer and the loaded footer is disposed
        /// after the copy.
        /// </summary>
        private bool TryLoadFooter(IGraphBaseObject graphObject, GraphPartsToStore partsAvailable)
        {
            CheckParameter.ForNull(_graphObjects, "_graphLayout");

            lock (_key)
            {
                bool success = false;

                Footer footer = graphObject as Footer;

                if (footer != null)
                {
                    ElteVan.CopySettings(footer, _footer, partsAvailable);

                    _graphObjects.Add(_footer);

                    success = true;
                    footer.Dispose();
                }

                return success;
            }
        }

        private bool TryLoadTitle(IGraphBaseObject graphObject, GraphPartsToStore partsAvailable)
        {
            CheckParameter.ForNull(_graphObjects, "_graphLayout");

            lock (_key)
            {
                bool success = false;

                Title title = graphObject as Title;

                if (title != null)
                {
                    // With no live title, false is returned, so the chain moves on and the loaded
                    // title is left unused.
                    if (_title != null)
                    {
                        ElteVan.CopySettings(title, _title, partsAvailable);

                        _graphObjects.Add(_title);

                        success = true;
                    }
                }

                return success;
            }
        }

        /// <summary>
        /// Copies settings into the existing _informationText; its visibility is set afterwards in
        /// CopyGraphObjects.
        /// </summary>
        private bool TryLoadInformationText(IGraphBaseObject graphObject, GraphPartsToStore partsAvailable)
        {
            CheckParameter.ForNull(_graphObjects, "_graphLayout");
            CheckParameter.ForNull(_informationText, "_informationText");

            lock (_key)
            {
                bool success = false;

                InformationText informationText = graphObject as InformationText;

                if (informationText != null)
                {
                    ElteVan.CopySettings(informationText, _informationText, partsAvailable);

                    _graphObjects.Add(_informationText);

                    success = true;
                }

                return success;
            }
        }

        /// <summary>
        /// Adopts the loaded annotation instance itself. One tied to axis coordinates is hidden
        /// when its curve's results matrix is not among the current curves, but it is still added,
        /// so the loaded object is kept either way.
        /// </summary>
        private bool TryLoadAnnotation(IGraphBaseObject graphObject)
        {
            CheckParameter.ForNull(_curves, "_curves");
            CheckParameter.ForNull(_annotations, "_annotations");

            lock (_key)
            {
                bool success = false;

                Annotation annotation = graphObject as Annotation;

                if (annotation != null)
                {
                    if (annotation.UsesAxisCoordinates)
                    {
                        if (annotation.Visible)
                        {
                            if (_curves.Find(annotation.CurveDefinition.ResultsMatrixId) == null)
                            {
                                annotation.Visible = false;
                            }
                        }
                        
                        _annotations.AddAnnotation(annotation);
                    }
                    else
                    {
                        _annotations.AddAnnotation(annotation);
                    }

                    success = true;
                }

                return success;
            }
        }

        /// <summary>
        /// The same loaded instance goes into both _insetGraphs and _graphObjects.
        /// </summary>
        private bool TryLoadInsetGraph(IGraphBaseObject graphObject)
        {
            CheckParameter.ForNull(_graphObjects, "_graphLayout");
            CheckParameter.ForNull(_insetGraphs, "_insetGraphs");

            lock (_key)
            {
                bool success = false;

                InsetGraph insetGraph = graphObject as InsetGraph;

                if (insetGraph != null)
                {
                    _insetGraphs.Add(insetGraph);
                    _graphObjects.Add(insetGraph);

                    success = true;
                }

                return success;
            }
        }

        /// <summary>
        /// Creates a new DrawingObject owned by this graph and fills it from the loaded one; only
        /// the new object is stored, in _drawingObjects.
        /// </summary>
        private bool TryLoadDrawingObject(IGraphBaseObject graphObject)
        {
            CheckParameter.ForNull(_drawingObjects, "_graphLayout");

            lock (_key)
            {
                bool success = false;
                DrawingObject drawingObject = graphObject as DrawingObject;

                if (drawingObject != null)
                {
                    DrawingObject drawingObjectToUse = new DrawingObject(this);
                    drawingObjectToUse.SetFromSource(drawingObject);
                    _drawingObjects.Add(drawingObjectToUse);

                    success = true;
                }

                return success;
            }
        }

        /// <summary>
        /// A shading object with a LoadedObject is hidden if its curves are missing and then
        /// registered in the shading list, the graph objects and the display. Without a
        /// LoadedObject it is still reported as handled, so it ends the chain but is not kept.
        /// </summary>
        private bool TryLoadShading(IGraphBaseObject graphObject)
        {
            CheckParameter.ForNull(_mainGraphDisplay, "_mainGraphDisplay");
            CheckParameter.ForNull(_graphObjects, "_graphLayout");
            CheckParameter.ForNull(_shadingObjects, "_shadingObjects");

            lock (_key)
            {
                bool success = false;

                ShadingObject shadingObject = graphObject as ShadingObject;

                if (shadingObject != null)
                {
                    if (shadingObject.LoadedObject != null)
                    {
                        if (shadingObject.Visible)
                        {
                            if (!shadingObject.LoadedObject.CurvesExist(_curves))
                            {
                                shadingObject.Visible = false;
                            }
                        }

                        _shadingObjects.Add(shadingObject);
                        _graphObjects.Add(shadingObject);
                        _mainGraphDisplay.AddDisplayObject(shadingObject);
                    }
                    success = true;
                }

                return success;
            }
        }

        /// <summary>
        /// Returns false once the graph is disposed. A fixed set of commands is answered here, some
        /// of them gated on zoom state or on a selection rectangle being shown; any other command
        /// is asked, in order, of the first selected object's menu, the legend and the zoom
        /// handler.
        /// </summary>
        public bool IsCommandSupported(string command)
        {
            if (!AlreadyDisposed)
            {
                bool commandSupported = false;

                switch (command)
                {
                    case "GraphAddAnnotation":
                    case "GraphDeleteAllAnnotations":
                    case "GraphAddInsetGraph":
                    case "GraphStackAxes":
                    case "GraphShowLegend":
                    case "GraphShowTitle":
                    case "GraphShowHeader":
                        {
                            commandSupported = true;
                            break;
                        }
                    case "GraphZoomOut":
                    case "GraphZoomIn":
                        {
                            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");

                            commandSupported = ZoomHandler.ZoomingAllowedSelectedAxes;
                            break;
                        }
                    case "GraphFullScaleAxis":
                        {
                            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");

                            commandSupported = ZoomHandler.ZoomingAllowedSelectedAxes && ZoomHandler.IsZooming;
                            break;
                        }
                    case "GraphFullScaleAll":
                        {
                            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");

                            commandSupported = ZoomHandler.ZoomingAllowed && ZoomHandler.IsZooming;
                            break;
                        }
                    case "GraphScaling":
                        {
                            commandSupported = true;
                            break;
                        }
                    case "GraphZoom":
                        {
                            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");

                            commandSupported = SelectionRectangleDisplayed && ZoomHandler.ZoomingAllowedSelectedAxes;
                            break;
                        }
                    case "GraphZoomAll":
                        {
                            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");

                            commandSupported = SelectionRectangleDisplayed && ZoomHandler.ZoomingAllowedAllAxes;
                            break;
                        }
                    case "GraphZoomExactScalingX":
                    case "GraphZoomExactScalingY":
                        {
                            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");

                            commandSupported = ZoomHandler.ZoomingAllowed;
                            break;
                        }
                    case "GraphSelectObjects":
                        {
                            commandSupported = SelectionRectangleDisplayed;
                            break;
                        }
                    case "GraphSelectAllObjects":
                        {
                            commandSupported = true;
                            break;
                        }
                    case "GraphDraw":
                    case "GraphDrawLine":
                    case "GraphDrawArrow":
                    case "GraphDrawRectangle":
                    case "GraphDrawEllipse":
                        {
                            commandSupported = true;
                            break;
                        }
                    // With a selection, the first object's CanEdit decides, and a null first entry
                    // leaves the answer false; with no selection the command counts as supported.
                    case "GraphObjectEdit":
                        {
                            if ((Selection != null) && (Selection.Count > 0))
                            {
                                IGraphObject graphObject = Selection[0];

                                if (graphObject != null)
                                {
                                    commandSupported = graphObject.CanEdit;
                                }
                            }
                            else
                            {
                                commandSupported = true;
                            }
                            
                            break;
                        }
                    case "GraphVariablesSetup":
                        {
                            commandSupported = true;
                            break;
                        }
                    default:
                        {
                            // Set when the first selected object is a legend, which has then
                            // already answered, so the legend is not asked a second time.
                            bool skipFix = false;
                            IGraphSelectionCollection selection = SelectionInternal;

                            if ((selection != null) && (selection.Count > 0))
                            {
                                IGraphObjectMenu graphObjectMenu = selection[0] as IGraphObjectMenu;

                                if (graphObjectMenu != null)
                                {
                                    commandSupported = graphObjectMenu.IsCommandSupported(command, Selection);
                                    skipFix = (selection[0] is LegendDefinition);
                                }
                            }

                            // The legend is asked only when the selected object either did not
                            // support the command or was not a legend.
                            if (!commandSupported && !skipFix)
                            {
                                CheckParameter.ForNull(_legend, "_legend");
                                commandSupported = _legend.IsCommandSupported(command, Selection);
                            }

                            if (!commandSupported)
                            {
                                CheckParameter.ForNull(ZoomHandler, "ZoomHandler");
                                commandSupported = ZoomHandler.IsCommandSupported(command);
                            }

                            break;
                        }
                }

                return commandSupported;
            }

            return false;
        }

        /// <summary>
        /// Uses the same fallback order as IsCommandSupported but starts with the curve settings
        /// ribbon handler and has no fixed command list: the ribbon handler, then the first
        /// selected object's menu, then the legend unless that object was the legend, then the zoom
        /// handler. Returns false once disposed.
        /// </summary>
        public bool IsCommandPreviewable(string command)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_curveSettingsRibbonHandler, "_curveSettingsRibbonHandler");
                bool commandReacted = _curveSettingsRibbonHandler.IsCommandPreviewable(command);

                if (!commandReacted)
                {
                    bool skipFix = false;
                    IGraphSelectionCollection selection = SelectionInternal;

                    if ((selection != null) && (selection.Count > 0))
                    {
                        IGraphObjectMenu graphObjectMenu = selection[0] as IGraphObjectMenu;

                        if (graphObjectMenu != null)
                        {
                            commandReacted = graphObjectMenu.IsCommandPreviewable(command, selection);
                            // Marks that the legend was the selected object and has already been
                            // asked, so the legend step is skipped.
                            skipFix = (selection[0] is LegendDefinition);
                        }
                    }

                    if (!commandReacted && !skipFix)
                    {
                        CheckParameter.ForNull(_legend, "_legend");
                        commandReacted = _legend.IsCommandPreviewable(command, selection);
                    }

                    if (!commandReacted)
                    {
                        CheckParameter.ForNull(ZoomHandler, "ZoomHandler");
                        commandReacted = ZoomHandler.IsCommandPreviewable(command);
                    }
                }

                return commandReacted;
            }

            return false;
        }
        #endregion
    }
}
