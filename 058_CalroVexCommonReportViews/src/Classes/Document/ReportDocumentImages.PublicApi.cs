namespace CalroVex.Common.ReportViews.Classes.Document
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.Common.PublicInterfaces.Core.Interfaces;
    using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
    using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
    using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using CalroVex.Common.ReportViews.Classes.Blocks;
    using CalroVex.Common.ReportViews.Interfaces;
    using TXTextControl;
    using Unity;

    partial class ReportDocumentImages<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext>
        where TEnum : struct, IComparable, IConvertible, IFormattable
        where TObjectPositions : ILegacyObjectPositionsDeserializer<TObjectPositionsLoadContext>, IWritable, new()
    {
        /// <summary>
        /// Inserts a chart from the adapter at the input position, sized to fit the narrowest
        /// column and the page height without margins, and records it in GraphBlocks. The whole
        /// insert is one undo step.
        /// </summary>
        public virtual void Create(IGraphAdapter<TEnum> adapter)
        {
            if (adapter == null)
            {
                // A null adapter is rejected before the cursor or the undo action changes, so
                // nothing needs restoring.
                throw new ArgumentNullException();
            }

            Cursor.Current = Cursors.WaitCursor;
            _txCommon.BeginUndoAction("Insert Graph");

            try
            {
                // Measure before inserting the newline. The size comes from the section at the
                // current input position.
                ISize<float> maxImageSize = GetMaxImageSize();

                int oldTextPosition = _txCommon.InputPosition.TextPosition;
                // A paragraph break goes in first so the chart gets its own line. The position
                // after it is kept so input can be placed past the chart later.
                InsertText("\n");
                int newTextPosition = _txCommon.InputPosition.TextPosition;

                ISize<float> targetImageSize = null;
                ISize<int> actualSourceSize = null;
                // Return to the start of the new line so the image is anchored before the break,
                // not after it.
                PositionInput(oldTextPosition);

                TXTextControl.Image image = null;
                try
                {
                    // Passing -1 as the text position means the current input position. A freshly
                    // resolved size is passed, so the adapter picks its own source size. Matching
                    // the source aspect ratio is requested.
                    image = AddImageToControl(
                        adapter,
                        maxImageSize,
                        Container.Resolve<ISize<int>>(),
                        -1,
                        true,
                        out targetImageSize,
                        out actualSourceSize);
                }
                catch (Exception e) when (e is ArgumentException || e is System.Runtime.InteropServices.ExternalException || e is IOException)
                {
                    // This can happen when the metafile/image is invalid.
                    var rIds = Container.IsRegistered<IReportNotificationIds>() ? Container.Resolve<IReportNotificationIds>().NotifyReportImageSizedFailed : (ushort)12629;
                    // Notification id 12629 is the fallback used when no IReportNotificationIds is
                    // registered. The failure is reported without a dialog so the insert can still
                    // finish.
                    Notifier.NotifyNoDialog(NotificationLevel.Medium, rIds, "Graph image could not be rendered; placeholder text was inserted instead.", e);
                    // Text stands in for the chart. Because image stays null, no record is added
                    // and no orphan block is left behind.
                    InsertText("\r\n[Graph image unavailable]\r\n");
                }

                // Make the picture position one character so that it can be selected and sized if the user desires.
                // This also makes it easier to delete a single image by just deleting one character.
                if (image != null)
                {
                    // A vertical tab takes up the one character the image sits on.
                    _txFormatted.Selection.Text = "\v";
                    // The +1 skips the character just typed, which pushes the newline saved
                    // earlier forward by one.
                    PositionInput(newTextPosition + 1);
                    // The record is added only after the image has an ID, because the block is
                    // keyed by image.ID.
                    AddImageRecord(adapter, image, targetImageSize, actualSourceSize);
                }
            }
            finally
            {
                // Runs even if the adapter throws anything not caught above, so the wait cursor
                // and the open undo action are never left behind.
                Cursor.Current = Cursors.Default;
                _txCommon.EndUndoAction();
            }
        }

        /// <summary>
        /// Creates an image using the information stored in a single node from our report collection.
        /// We save the size that the graph adapter actually had when it was created, and when we create
        /// the image on file reload, we create the graph adapter with named parameters size and
        /// changeAspect set to false. This ensures it creates the image taking up the same space it
        /// did when it was saved.
        /// </summary>
        /// <param name="definition">Node object from report file.</param>
        /// <param name="imageSize">Size to create the image.</param>
        /// <param name="sourceGraphSize">Size to make the image that the adapter adds to the report.</param>
        public virtual void Create(IGraphBlock<TEnum> definition, ISize<float> imageSize, ISize<int> sourceGraphSize)
        {
            if (definition == null)
            {
                throw new ArgumentNullException();
            }

            Cursor.Current = Cursors.WaitCursor;
            _txCommon.BeginUndoAction("Insert Graph");

            try
            {
                // On reload the image is already in the document under its saved ID. If it is
                // missing, the definition is dropped and never added to GraphBlocks.
                var image = _txFormatted.Images.GetItem(definition.Id);
                if (image != null)
                {
                    // Redraws the image in place at the saved size and source size. It does not
                    // scroll or force full width.
                    UpdateImage(definition, image, imageSize, sourceGraphSize, false, false);
                    GraphBlocks.Add(definition);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                _txCommon.EndUndoAction();
            }
        }

        /// <summary>
        /// Redraws every graph flagged NeedsUpdating. Graphs whose image is no longer in the
        /// document are skipped, but their flag is still cleared.
        /// </summary>
        public void CheckForUpdatesRequired()
        {
            foreach (IGraphBlock<TEnum> graph in GraphBlocks)
            {
                if (graph.NeedsUpdating)
                {
                    // Try Finally just makes sure that we reset the flag.
                    try
                    {
                        // InUpdate is set before anything can throw, and the outer finally always
                        // calls UpdateComplete.
                        graph.InUpdate = true;
                        var imageToUpdate = _txFormatted.Images.GetItem(graph.Id);
                        if (imageToUpdate != null)
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            _txCommon.BeginUndoAction("Update Graph");

                            try
                            {
                                // A twin adapter is synced before the source size is measured, so
                                // both views render from the same state.
                                if (graph.SyncRequired)
                                {
                                    var twinGraph = graph.Source as ITwinGraphAdapter<TEnum>;
                                    if (twinGraph != null)
                                    {
                                        twinGraph.SyncTwin();
                                    }
                                }

                                // UpdateImage moves the selection to the image, so the caret is
                                // put back afterwards to avoid jumping the user to each refreshed
                                // chart.
                                int oldTextPosition = _txCommon.InputPosition.TextPosition;
                                ISize<int> sourceImageSize = GetSourceImageSize(graph, graph.ImageSize, graph.Source as ITwinGraphAdapter<TEnum>);
                                UpdateImage(graph, imageToUpdate, graph.ImageSize, sourceImageSize, false, false);
                                _txCommon.InputPosition = new TXTextControl.InputPosition(oldTextPosition);
                            }
                            finally
                            {
                                Cursor.Current = Cursors.Default;
                                _txCommon.EndUndoAction();
                            }
                        }
                    }
                    finally
                    {
                        // We are done updating.
                        graph.UpdateComplete();
                    }
                }
            }
        }

        /// <summary>
        /// Removes every image and record tied to a closed view. The loop walks backwards over the
        /// list it gets from Find so removals cannot skip entries.
        /// </summary>
        public void ViewRemoved(Guid viewId)
        {
            IList<IGraphBlock<TEnum>> items = GraphBlocks.Find(viewId);
            for (int i = items.Count - 1; i >= 0; i--)
            {
                IGraphBlock<TEnum> block = items[i];
                if (_txFormatted.Images.GetItem(block.Id) != null)
                {
                    _txFormatted.Images.Remove(_txFormatted.Images.GetItem(block.Id));
                }

                GraphBlocks.RemoveImage(block);
            }
        }

        public void ClearBlocks()
        {
            GraphBlocks.Clear();
        }

        public IBlockDefinitions<TEnum> GetBlockDefinitions()
        {
            // A new definitions set is built on each call. Graphs whose image is missing from the
            // document are left out of the saved output.
            var definitions = Container.Resolve<IBlockDefinitions<TEnum>>();

            foreach (var graph in GraphBlocks)
            {
                // Resolved per graph so each definition is a separate instance. If the
                // registration is some other type, the graph is silently skipped.
                var definition = Container.Resolve<IBlockDefinition<TEnum>>("ReportBlockGraphDefinition") as GraphBlockDefinition<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext>;

                if(definition != null)
                {
                    definition.ViewId = graph.Source.ViewId;
                    definition.ElementType = graph.Source.ElementType;

                    var image = _txFormatted.Images.GetItem(graph.Id);

                    if (image != null)
                    {
                        definition.CopySettings(graph);
                        // The image's current ID is written so that on reload Create(definition,
                        // ...) can find the image again by ID.
                        definition.Id = image.ID;

                        var twinGraph = graph.Source as ITwinGraphAdapter2<TEnum, TObjectPositions, TObjectPositionsLoadContext>;
                        if (twinGraph != null)
                        {
                            definition.ObjectPositions = twinGraph.GetObjectPositions();
                        }

                        definitions.Add(definition);
                    }
                }
            }

            return definitions;
        }

        /// <summary>
        /// Finds the graph block that belongs to the given image.
        /// </summary>
        /// <param name="image">Image to look up.</param>
        /// <returns>Image block found to update. Null if not found.</returns>
        public IGraphBlock<TEnum> FindGraphForImage(TXTextControl.Image image)
        {
            return GraphBlocks.FindGraphForImage(image);
        }

        /// <summary>
        /// Use this to set the currently selected graph block to full width.
        /// </summary>
        public void MakeGraphFullWidth()
        {
            TXTextControl.Image image = _txFormatted.Images.GetItem();
            if (image != null)
            {
                // A copy is taken because the nested call moves both the input position and the
                // selection.
                TXTextControl.InputPosition oldPosition = new TXTextControl.InputPosition(_txCommon.InputPosition.TextPosition);
                TXTextControl.Selection oldSelection = new TXTextControl.Selection(_txFormatted.Selection.Start, _txFormatted.Selection.Length);

                MakeGraphFullWidth(image);

                _txCommon.InputPosition = oldPosition;
                _txFormatted.Selection = oldSelection;
            }
        }

        /// <summary>
        /// Use this to set a specific graph block to full width.
        /// </summary>
        /// <param name="image">Graph image to make full width.</param>
        public void MakeGraphFullWidth(TXTextControl.Image image)
        {
            // Locks on the shared text wrapper so two resize requests cannot interleave their
            // remove-and-add steps.
            lock (_txCommon)
            {
                if (image != null)
                {
                    IGraphBlock<TEnum> graph = FindGraphForImage(image);

                    if (graph != null)
                    {
                        PositionAtImage(image);
                        // Get rid of margins and make the graph as wide as it can be.
                        ISize<float> pageSize = GetMaxImageSize();
                        ISize<int> targetImageSizeInPixels;
                        // Start with default dpi and image size.
                        ISize<int> sourceGraphSize = Container.Resolve<ISize<int>>();
                        // An empty source size lets the adapter choose its default size and dpi.
                        sourceGraphSize.Width = System.Drawing.Size.Empty.Width;
                        sourceGraphSize.Height = System.Drawing.Size.Empty.Height;
                        ISize<float> maxImageSize = Container.Resolve<ISize<float>>();
                        maxImageSize.Width = pageSize.Width;
                        maxImageSize.Height = pageSize.Height;
                        // Width is capped at the narrowest column and height at the page minus
                        // header, footer and margins. The adapter then returns a size that keeps
                        // the chart's aspect.
                        ISize<float> targetImageSize = graph.Source.GetActualTargetSize(sourceGraphSize, maxImageSize, out targetImageSizeInPixels);
                        graph.ImageSize = targetImageSize;
                        ISize<int> sourceImageSize = GetSourceImageSize(graph, targetImageSize, graph.Source);
                        // Scroll to the chart and pin it to the left edge (X = 0), keeping its
                        // vertical position.
                        UpdateImage(graph, image, targetImageSize, sourceImageSize, true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Use this to set the graph to the full size of the page's printable area without changing the aspect ratio.
        /// </summary>
        public void MakeGraphFullSize()
        {
            TXTextControl.Image image = _txFormatted.Images.GetItem();
            if (image != null)
            {
                MakeGraphFullSize(image);
            }
        }

        /// <summary>
        /// Stretches the chart to the whole printable area. Unlike full width, the aspect ratio is
        /// not recomputed here; the page size is passed straight through.
        /// </summary>
        public void MakeGraphFullSize(TXTextControl.Image image)
        {
            lock (_txCommon)
            {
                if (image != null)
                {
                    IGraphBlock<TEnum> graph = FindGraphForImage(image);

                    if (graph != null)
                    {
                        ISize<float> pageSize = GetCurrentPageSizeWithoutMargins();
                        graph.ImageSize = pageSize;
                        ISize<int> sourceImageSize = GetSourceImageSize(graph, pageSize, graph.Source as ITwinGraphAdapter<TEnum>);
                        UpdateImage(graph, image, pageSize, sourceImageSize, true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns information needed to size the source image so that it matches the graph's targed image size and dpi.
        /// </summary>
        /// <param name="graph">Graph block.</param>
        /// <param name="imageSize">Image size.</param>
        /// <param name="graphAdapter">Graph adapter.</param>
        /// <returns>Image size in points.</returns>
        public ISize<int> GetSourceImageSize(IGraphBlockDefinition<TEnum> graph, ISize<float> imageSize, IGraphAdapter<TEnum> graphAdapter)
        {
            // The size is copied into a fresh instance so GetSourceSize cannot change the caller's
            // imageSize. DpiX and DpiY are truncated to whole numbers.
            var sourceSize = Container.Resolve<ISize<float>>();
            sourceSize.Width = imageSize.Width;
            sourceSize.Height = imageSize.Height;
            return graph.GetSourceSize(sourceSize, (int)graph.DpiX, (int)graph.DpiY);
        }

        /// <summary>
        /// Remove all graphs from the control. Make sure you call before clearing your adapters and nodes.
        /// </summary>
        public void RemoveAllGraphs(IFormattedText txFormatted)
        {
            // Images are collected first, because removing them while enumerating the collection
            // would change it mid-loop.
            List<TXTextControl.Image> imagesToRemove = new List<TXTextControl.Image>();

            foreach (TXTextControl.Image image in txFormatted.Images)
            {
                // ID 0 is left alone. Every chart added here gets an ID of 10 or more, so plain
                // pictures with ID 0 stay in place.
                if (image.ID != 0)
                {
                    imagesToRemove.Add(image);
                }
            }

            foreach (TXTextControl.Image image in imagesToRemove)
            {
                txFormatted.Images.Remove(image);
            }
        }

        public void Dispose()
        {
            // Handlers are detached first so no sizing or move event reaches blocks that are being
            // disposed.
            DisconnectImageEvents();

            foreach (IGraphBlock<TEnum> retVal in GraphBlocks)
            {
                (retVal as IDisposable).Dispose();
            }
        }
    }
}
