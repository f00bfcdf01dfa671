using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Ensures that at most one graph control generates its bitmap at a time. ActiveControl and
    /// PendingControls are guarded by Key. Each instance carries one control's job, which runs
    /// through ThreadPoolCallback.
    /// </summary>
    class BitmapGenerator
    {
        #region Pending Control Definition & Data

        delegate void StartBitmapGeneratorDelegate(ElteVan control);

        /// <summary>
        /// The control at index 0 is started next.
        /// </summary>
        static readonly List<ElteVan> PendingControls = new List<ElteVan>();
        static readonly object Key = new object();

        #endregion

        #region Properties

        /// <summary>
        ///   The graph control that is active, and that is thus currently blocking any graph update control from being started
        ///   in a thread. Can be NULL.
        /// </summary>
        public static ElteVan ActiveControl { get; set; }

        private ElteVan Control { get; set; }

        private MainGraph Graph { get; set; }

        private Bitmap UpdatingBitmap { get; set; }

        private GraphObjectsEnabled WhatToDraw { get; set; }
        
        #endregion

        private static string LastExceptionPosted { get; set; }
        private static DateTime TimeLastExceptionPosted { get; set; }

        #region Construction

        public BitmapGenerator(ElteVan control, MainGraph graph, Bitmap updatingBitmap, GraphObjectsEnabled whatToDraw)
        {
            Control = control;
            this.Graph = graph;
            UpdatingBitmap = updatingBitmap;            
            WhatToDraw = whatToDraw;
            // This is a sequence number taken from a shared counter: the first generator gets 0
            // and the next gets 1.
            ThisCount = _objectCount++;
        }
        static int _objectCount;
        public int ThisCount { get; private set; }

        #endregion Construction

        #region Control/Thread Contention Management

        /// <summary>
        ///   Called when a graph control needs to have its bitmap generated. The guarantee required is that only one graph
        ///   control is ever one the ActiveControl status at any given time.
        /// </summary>
        public static void StartGenerator(ElteVan control, Graphics graphics)
        {
            // If no control is active, the caller becomes active and its generator starts
            // synchronously while the lock is held. Otherwise the control is queued. The active
            // control itself is never queued.
            lock (Key)
            {
                if (ActiveControl == null)
                {
                    ActiveControl = control;
                    control.StartBitmapGenerator(graphics);
                }
                else
                {
                    // This can happen quite often, because as soon as a control finishes, someone stretches the graph again, thus changing the graph control,
                    // and they often don't wait for the previous one to complete.
                    if (control != ActiveControl)
                    {
                        // A control is queued only once, so the Disposed handler is attached only
                        // once per queue entry.
                        if (PendingControls.Contains(control))
                        {
                            // Move it to the front of the list. This way the control that we're waiting to start have the latest geometry
                            // measurements. Move to front, however, only if it's not at the front already.
                            int index = PendingControls.IndexOf(control);
                            if (index > 0)
                            {
                                PendingControls.RemoveAt(index);
                                PendingControls.Insert(0, control);
                            }
                        }
                        else
                        {
                            PendingControls.Add(control);
                            control.Disposed += ControlDisposed;    // Remove the control from the list if it gets disposed.
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   Called by the ElteVan after it is done generating its bitmap. We clear the active control value and check to see
        ///   if there is another control waiting to generate its bitmap.
        /// </summary>
        /// <param name="control">Control that has just completed its bitmap generation.</param>
        /// <param name="stopDraw">Specifies whether the draw has been stopped or not so that it can know to start generating bitmap again.</param>
        public static void CompleteGenerator(ElteVan control, StopDrawState stopDraw)
        {
            // The next control is chosen under the lock, but it is started outside the lock so
            // that marshalling to the UI thread never holds Key.
            ElteVan nextControl = null;
            lock (Key)
            {
                // Setting this value to something other than null allows a new graph control to
                // start its bitmap generating. We will then go through the process of starting
                // the next control's bitmap generator, if there are any pending
                if (ActiveControl == control)
                {
                    ActiveControl = null;
                }

                // Restart gives the same control the active slot again and bypasses the queue.
                if (control != null && stopDraw == StopDrawState.Restart)
                {
                    nextControl = control;
                    ActiveControl = control;
                    control.ForceRegenerateBitmap(RequireRegenerateBitmap.Yes);                    
                }
                else
                {
                    if (ActiveControl == null && PendingControls.Count > 0)
                    {
                        nextControl = PendingControls[0];
                        RemovePendingControl(nextControl);
                        ActiveControl = nextControl;
                    }
                }
            }

            if (nextControl != null)
            {
                if (!nextControl.IsDisposed)
                {
                    // When this runs on a pool thread, the start is marshalled to the UI thread.
                    if (MainApp.App.InvokeRequiredForUI)
                    {
                        MainApp.App.InvokeForUI(new StartBitmapGeneratorDelegate(StartBitmapGenerator), new object[] { nextControl });
                    }
                    else
                    {
                        StartBitmapGenerator(nextControl);
                    }
                }
                else
                {
                    // A disposed control gives up the slot at once, which lets the next pending
                    // control start. The recursion goes at most one level per disposed control in
                    // the queue.
                    CompleteGenerator(nextControl, StopDrawState.No);
                }
            }
        }

        public static bool IsBitmapGenerationPending(ElteVan control)
        {
            lock (Key)
            {
                return PendingControls.Contains(control);
            }
        }

        /// <summary>
        ///   If the given control exists in the list of waiting controls, it is removed.
        /// </summary>
        public static void RemovePendingControl(ElteVan control)
        {
            if (control == null)
            {
                return;
            }

            // Monitor locks are re-entrant, so callers that already hold Key, such as
            // CompleteGenerator and ControlDisposed, can call this.
            lock (Key)
            {
                if (PendingControls.Contains(control))
                {
                    PendingControls.Remove(control);
                    control.Disposed -= ControlDisposed;    // Don't need to do this anymore because we're not going to do it.
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///   Method gets called when a thread is available be the thread pool. this allows us to do things asynchronously when
        ///   needed.
        /// </summary>
        /// <param name="threadContext"></param>
        public void ThreadPoolCallback(object threadContext)
        {
            CheckParameter.ForNull(UpdatingBitmap != null, "UpdatingBitmap");
            CheckParameter.ForNull(Control, "BitmapUpdate control");

            var stopWatch = new Stopwatch();
            stopWatch.Start();

            bool success = false;
            bool storedStop = false;
            
            // This stays true for the whole draw and is reset after the finally block.
            Graph.GeneratingBitmap = true;

            try
            {
                if (UpdatingBitmap != null)
                {
                    using (Graphics g = Graphics.FromImage(UpdatingBitmap))
                    {
                        // If we are drawing to the updating bitmap (which is a transparent background with no axes side labels), leave these
                        // graph objects out because a graph might be using more of the background than is available on the updating bitmap. This will
                        // cause the graph to be cut off. We'll draw these types of graph parts using the object when the graph is printed, and forgo
                        // updating the bitmap as specified by the UpdateBackground method's contract.
                        GraphObjectsEnabled drawThese = new GraphObjectsEnabled(WhatToDraw);
                        drawThese.Set(DrawingPart.SelectionRectangle, false);
                        drawThese.Set(DrawingPart.SelectionHandles, false);

                        RectangleF otherRectAsRectangleF = new RectangleF(Control.GraphRectangle.X, Control.GraphRectangle.Y,
                                                                          Control.GraphRectangle.Width, Control.GraphRectangle.Height);

                        Graph.CreateUpdateInformation();

                        Graph.DrawToBitmap(g, 
                                           otherRectAsRectangleF, 
                                           Control.GraphRectangle, 
                                           drawThese, 
                                           UpdatingBitmap);
                        
                        // Abandon set during the draw makes the completion report failure even
                        // though no exception occurred.
                        if (Graph.StopDraw == StopDrawState.Abandon)
                        {
                            storedStop = true;
                        }
                    }
                }

                Graph.CompleteUpdateBackground();

                // An abandoned draw leaves the control's current display as it is.
                if (Graph.StopDraw != StopDrawState.Abandon)
                {
                    Control.Invalidate();
                }
                
                success = true;
            }
            catch (Exception e)
            {
                string err = e.ToString();

                // The hope is that this only gets called at most once per run.
                bool postError = true;
                // Identical exception text within 300 seconds is reported only once, although it
                // is always traced. For example, the same error at 0 s and 120 s produces one
                // notification, and a repeat at 400 s produces another.
                if (!string.IsNullOrEmpty(LastExceptionPosted))
                {
                    if (string.Compare(err, LastExceptionPosted, false, System.Globalization.CultureInfo.CurrentCulture) == 0)
                    {
                        // Only post errors that aren't constantly being repeated. Post them anyway if a long time
                        // has gone by.
                        if ((DateTime.Now - TimeLastExceptionPosted).TotalSeconds < 300)
                        {
                            postError = false;
                        }
                    }
                }

                Trace.WriteLine("BitmapUpdateMethod exception " + err);
                if (postError)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.ComponentUnrecoverable, 13000, "BitmapUpdateMethod exception " + err, null, false);
                    TimeLastExceptionPosted = System.DateTime.Now;
                    LastExceptionPosted = err;
                }
            }
            finally
            {
                // This runs after both success and failure, on the thread that drew.
                Graph.GraphRichTextHandler.DisposeControlsForThread();
            }

            Graph.GeneratingBitmap = false;

            // Call this method on another object so that we have a chance to process a different graph control's request. No items will be modified unless there are other controls
            // that have requested a start just now. If another control is waiting for a background thread, take the thread from the current bitmap generator and give it to the waiting
            // control. It will see that we have suspended its bitmap generation operation so it will start a new update (then go back to the deferred state until we're done with this
            // background operation.
            StopDrawState storedStopDraw = Graph.StopDraw;
            // Restart is left on the graph so that CompleteGenerator can re-run this control.
            // Every other state is cleared so that the next draw starts out not stopped.
            if (Graph.StopDraw != StopDrawState.Restart)
            {
                Graph.StopDraw = StopDrawState.No;
            }

            // This reports success only when no exception occurred and the draw was not abandoned.
            Control.CompleteUpdateBitmap(success && !storedStop, storedStopDraw);
        }

        /// <summary>
        /// This runs on the UI thread and uses the control's start overload that takes no Graphics.
        /// A disposed control releases the slot.
        /// </summary>
        private static void StartBitmapGenerator(ElteVan control)
        {
            if (!control.IsDisposed)
            {
                control.StartBitmapGenerator();
            }
            else
            {
                CompleteGenerator(control, StopDrawState.No);
            }
        }

        private static void ControlDisposed(object sender, EventArgs e)
        {
            // Key is taken again inside RemovePendingControl, which is allowed because Monitor is
            // re-entrant.
            lock (Key)
            {
                RemovePendingControl(sender as ElteVan);
            }
        }        

        #endregion
    }
}
