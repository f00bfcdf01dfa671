/*
 * Keeps a second preview graph control, EvilTwin, as a copy of the adapter's Graph and renders
 * report images from that copy. The constructor configures the copy to hide labels, markers,
 * header and footers and to allow no commands. It also hooks content-change events on both graphs.
 * SyncTwin rebuilds the copy by writing Graph to a memory stream and reading it back into the
 * preview, then restores object positions. On the first sync these come from the constructor
 * argument; on later syncs they are the preview's own positions captured before the rebuild. The
 * first SetSize call triggers a sync, and StartEdit and EndEdit hold back preview change notices
 * until the edit ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.CommonComponents.Graph;
using static CalroVex.CommonComponents.Graph.Capabilities;
using CalroVex.CommonComponents.Graph.Other;
using Trios.Reports.Enums;
using Trios.Reports.Classes.ViewSupport;

namespace Trios.Reports.Classes.Adapters
{


  internal class TwinGraphAdapter<TEnum, TObjectPositions> : GraphAdapter, ITwinGraphAdapter2<ElementType, PreviewGraphControl, GraphPresentationLoadInformation>
  {
    public TwinGraphAdapter(IFactory factory, ViewInformation viewInformation, bool fromTemplate, byte[] initialObjectPositions = null, List<Guid> originalModelIds = null, List<Guid> newModelIds = null)
      :base(factory, viewInformation, fromTemplate)
    {
      // FirstSync makes the first SyncTwin use InitialObjectPositions instead of serializing the
      // still-empty preview.
      FirstSync = true;
      TweakFonts = !fromTemplate;
      InitialObjectPositions = initialObjectPositions;

      // The two id lists are paired by index, and ReinstatePositions removes matching entries from
      // both at the same index.
      OriginalModelIds = originalModelIds;
      NewModelIds = newModelIds;
      var evilTwin = new PreviewGraphControl();
      EvilTwin = evilTwin;
      evilTwin.VariablesHandler = Graph.VariablesHandler;
      evilTwin.WhatToDraw.Set(DrawingPart.PointLabels, false);
      evilTwin.WhatToDraw.Set(DrawingPart.PointMarkers, false);
      evilTwin.WhatToDraw.Set(DrawingPart.Header, false);
      evilTwin.WhatToDraw.Set(DrawingPart.Footers, false);
      evilTwin.WhatToDraw.Set(DrawingPart.GuidedPoints, false);
      evilTwin.WhatCanBeSelected.Set(DrawingPart.Curve, true);
      evilTwin.WhatCanBeSelected.Set(DrawingPart.PointLabelBackground, false);
      evilTwin.WhatCanBeSelected.Set(DrawingPart.CurvePointsLinearization, false);

      // The preview permits no commands at all, so its content changes come only from syncing and
      // object repositioning.
      evilTwin.Capabilities.AllAllowed = false;
      evilTwin.Capabilities.ClearCommands();
      evilTwin.Capabilities.AllowListedCommands = ListedCommands.None;

    
      evilTwin.InformationAllowed = Graph.InformationAllowed;
      evilTwin.InformationOnScreenDefault = Graph.InformationOnScreenDefault;
      evilTwin.InformationOnPrinterDefault = Graph.InformationOnPrinterDefault;
    
      evilTwin.Header.Items = Graph.Header.Items;
      ConnectEvents();
      evilTwin.Enabled = true;
    }

    private bool FirstSync { get; set; }
    private bool Editing { get; set; }
    private bool Syncing { get; set; }
    private bool SizeSet { get; set; }
    private byte[] InitialObjectPositions { get; set; }
    private bool TweakFonts { get; set; }

    private List<Guid> OriginalModelIds { get; set; }
    private List<Guid> NewModelIds { get; set; }

    private void ConnectEvents()
    {

      // Changes to Graph always forward with true. Preview changes forward with false, and only
      // outside editing and syncing.
      Graph.GraphContentsChanged += Graph_GraphContentsChanged;
      (EvilTwin as PreviewGraphControl).GraphContentsChanged += EvilTwin_GraphContentsChanged;
    

    }


    private void DisconnectEvents()
    {
     
      if (Graph != null)
      {
        Graph.GraphContentsChanged -= Graph_GraphContentsChanged;
      }
      if (EvilTwin != null)
      {
        (EvilTwin as PreviewGraphControl).GraphContentsChanged -= EvilTwin_GraphContentsChanged;
      }
    }

    private void Graph_GraphContentsChanged(object sender, EventArgs e)
    {

      OnGraphContentsChanged(true);

    }

    private void EvilTwin_GraphContentsChanged(object sender, EventArgs e)
    {
      // During a sync the rebuild itself would fire this event, and during an edit EndEdit reports
      // a single change instead.
      if (!Editing && !Syncing)
      {
        OnGraphContentsChanged(false);
      }

    }

    public override ISize<int> GraphSize
    {
      get
      {
        // Before the first SetSize, the base graph size applies; afterwards, the preview's pixel
        // size applies.
        return SizeSet ? ConvertSizeToISizeInt.Convert((EvilTwin as PreviewGraphControl).Size) : base.GraphSize;
      }
    }

    public void SyncTwin()
    {

      // Guards against re-entry, for example when a content-change handler calls back into
      // SyncTwin.
      if (!Syncing)
      {
        byte[] objectPositions = null;
        Syncing = true;
        try
        {
          // Positions are captured before the preview is overwritten, so objects moved on the
          // preview survive the rebuild.
          if (!FirstSync)
          {
            objectPositions = ((PreviewGraphControl)EvilTwin).Serialize();

          }
          else
          {
            // An empty initial array is treated the same as null, and no positions are restored.
            if ((InitialObjectPositions != null && InitialObjectPositions.Length > 0))
            {
              objectPositions = InitialObjectPositions;
            }

          }
          FirstSync = false;
          var preview = (EvilTwin as PreviewGraphControl);
          // The caller's SuspendEvents value is saved and restored in the finally block, so a
          // nested caller's suspension is preserved.
          bool suspendEvents = preview.SuspendEvents;
          try
          {
            preview.SuspendEvents = true;

            // Shading is not reinstated during Read; it is restored explicitly after the results
            // have been copied to the preview.
            var graphLoadInfo = new GraphPresentationLoadInformation() { DeferReinstateShading = true }; 

            using (var stream = new MemoryStream())
            {

              // Both writer and reader leave the stream open, so the serialized graph is still
              // readable after the writer is disposed. The stream is rewound before reading.
              using (var bw = new BinaryWriter(stream, new UTF8Encoding(), true))
              {
                using (var writer = new LegacyTriFileFormatWriter(bw, true))
                {
                  Graph.Write(writer, null);
                }
              }
              stream.Seek(0, SeekOrigin.Begin);
              using (var br = new BinaryReader(stream, new UTF8Encoding(), true))
              {
                preview.Read(br, null, graphLoadInfo); 
              }
            }
            preview.CopyResultsToPreview(Graph);

            // Reinstate information, shading, etc.
            preview.ReinstatePointStampsAndShading();

            if (objectPositions != null)
            {
              ReinstatePositions(objectPositions);
            }
            preview.Title.AutoSize = AutoSizeType.Height;

          }
          finally
          {
            preview.SuspendEvents = suspendEvents;
          }

        }
        finally
        {
          Syncing = false; 
        }
      }

    }

    /// <summary>
    /// Call this after deserializing graph (with SyncTwin()) to use serialized position data
    /// and assign correct models to volatile shaded areas or point stamps
    /// </summary>

    protected void ReinstatePositions(byte[] positionsData)
    {

     // For each processed new id, the entry at the same index is removed from both lists, so each
     // mapping is applied once. For example, New [a, b] and Original [x, y] with b processed
     // become [a] and [x].
     var info = LoadPositionsIntoGraph(positionsData, (EvilTwin as PreviewGraphControl), OriginalModelIds, NewModelIds);
      // Remove processed data elements from the model id lists
      if (info.ProcessedNewModelIds != null)
      {
        foreach (Guid id in info.ProcessedNewModelIds)
        {
          int i = NewModelIds.IndexOf(id);
          NewModelIds.RemoveAt(i);
          OriginalModelIds.RemoveAt(i);
        }
      }

    }


    private static GraphPresentationLoadInformation LoadPositionsIntoGraph(byte[] positionsData, PreviewGraphControl graph,List<Guid> originalModelIds, List<Guid> newModelIds)
    {
      return graph.Deserialize(positionsData, ctx =>
      {
        ctx.OriginalModelIds = originalModelIds;
        ctx.NewModelIds = newModelIds;
        return ctx;
      });

    }



    public byte[] GetObjectPositions()
    {
      byte[] objectPositions= (EvilTwin as PreviewGraphControl).Serialize();
      return objectPositions;
    }

    public object EvilTwin { get; protected set; }

    /// <summary>
    /// The float dimensions are truncated to whole pixels, so 300.7 becomes 300. The first call
    /// performs a full sync, while later calls only raise a contents change.
    /// </summary>
    public void SetSize(ISize<float> size)
    {

      (EvilTwin as PreviewGraphControl).Size = new System.Drawing.Size((int)size.Width, (int)size.Height);
      bool first = !SizeSet;
      SizeSet = true;
      if (first)
      {
        SyncTwin();
      }
      else
      {
        (EvilTwin as PreviewGraphControl).RaiseContentsChanged();
      }


    }

    public void StartEdit()
    {
      Editing = true;
    }

    /// <summary>
    /// Reports one change with false only if an edit was actually in progress, so an unmatched
    /// EndEdit does nothing.
    /// </summary>
    public void EndEdit()
    {
      if (Editing)
      {
        Editing = false;
        OnGraphContentsChanged(false);
      }
    }


    public override void GetDpi(out float dpiX, out float dpiY)
    {
      // The DPI comes from the preview control's graphics context, which is disposed right after
      // reading.
      using (var g = (EvilTwin as PreviewGraphControl).CreateGraphics())
      {

        dpiX = g.DpiX;

        dpiY = g.DpiY;

      }

    }

    public override byte[] GetImage(ISize<float> maxImageSize, ISize<int> sourceGraphSize, out ISize<float> targetImageSize, out int imageScaling, out ISize<int> actualSourceSize)
    {

      // The preview is sized to the resolved source size before rendering, which also runs the
      // first sync if it has not happened yet.
      actualSourceSize = GetSourceImageSize(sourceGraphSize);
      ISize<float> size = Factory.Resolve<ISize<float>>();
      size.Width = actualSourceSize.Width;
      size.Height = actualSourceSize.Height;
      SetSize(size);
      return GetImage(EvilTwin as PreviewGraphControl, actualSourceSize, maxImageSize,  out targetImageSize, out imageScaling);


    }

    public override byte[] GetImage(ISize<float> imageSize, ISize<int> sourceGraphSize, out int imageScaling, out ISize<int> actualSourceSize)
    {

      actualSourceSize = GetSourceImageSize(sourceGraphSize);
      ISize<float> size = Factory.Resolve<ISize<float>>();
      size.Width = actualSourceSize.Width;
      size.Height = actualSourceSize.Height;
      SetSize(size);
      return GetImage(EvilTwin as PreviewGraphControl, actualSourceSize, imageSize, out imageScaling);

    }

    public override void Dispose()
    {
      // Events are unhooked before the preview is disposed, so no handler runs against a disposed
      // control, and then the base cleanup runs.
      DisconnectEvents();
      if (EvilTwin != null)
      {
        (EvilTwin as IDisposable).Dispose();
      }
      base.Dispose();
    }
  }
}
