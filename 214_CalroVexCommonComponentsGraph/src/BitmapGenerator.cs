using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.Graph {
    /// <summary>
    /// The Bitmap Generator is a singleton class.  To use it, call the StartGenerator method.  To Complete
    /// the generator after using it, call CompleteGenerator.
    /// Note that the generator only allows one control to use it at a time.  The first control that calls
    /// StartGenerator will be the one that the generator actually attempts to use.  The others will
    /// be added to a queue of controls that are pending bitmap generation.  This queue is serviced and removed
    /// when the generator thread completes.
    /// </summary>
    internal class BitmapGenerator {
        private delegate void StartBitmapGeneratorDelegate(ElteVan control);
        private static int _objectCount;


        static readonly List<ElteVan> PendingControls = new List<ElteVan>();  // Controls queued to use the bitmap generator
        static readonly object Key = new object();

        public int ThisCount { get; private set; }

        public BitmapGenerator(ElteVan control, MainGraph graph, Bitmap updatingBitmap, GraphObjectsEnabled whatToDraw) {
            Control = control;
            Graph = graph;
            UpdatingBitmap = updatingBitmap;
            WhatToDraw = whatToDraw;
            ThisCount = _objectCount++;
        }

        /// <summary>
        /// Gets or sets the active control that will use the generator to create a bitmap.
        /// Note that the generator can not be called to generate a bitmap by more than one
        /// control at a time.  If multiple calls are made, other controls will be added to
        /// a PendingControls queue.  This queue will be serviced when the active control's
        /// bitmap is generated.
        /// </summary>
        public static ElteVan ActiveControl { get; set; }
        private static string LastExceptionPosted { get; set; }
        private static DateTime TimeLastExceptionPosted { get; set; }

        private ElteVan Control { get; set; }
        private MainGraph Graph { get; set; }
        private Bitmap UpdatingBitmap { get; set; }
        private GraphObjectsEnabled WhatToDraw { get; set; }

        /// <summary>
        /// Starts the bitmap generator.  If the generator is already active with another control,
        /// calling this method adds this control to the PendingControls queue.  The control
        /// will be removed from the queue and it's bitmap generated when the active control's
        /// bitmap generation has completed.
        /// </summary>
        /// <param name="control">Control that wants to use the bitmap generator.</param>
        public static void StartGenerator(ElteVan control, Graphics graphics) {
            // All queue and ActiveControl changes happen under Key, so two controls cannot both
            // become active.
            lock (Key) {
                if (ActiveControl == null) {
                    ActiveControl = control;
                    control.StartBitmapGenerator(graphics);
                }
                else if (control != ActiveControl) {
                    // A control that asks again while already queued is moved to the front, so the
                    // most recent repeat request is served next.
                    if (PendingControls.Contains(control)) {
                        int index = PendingControls.IndexOf(control);
                        if (index > 0) {
                            PendingControls.RemoveAt(index);
                            PendingControls.Insert(0, control);
                        }
                    }
                    else {
                        PendingControls.Add(control);
                        // Subscribed only when first queued, and unsubscribed in
                        // RemovePendingControl, so each control holds at most one handler.
                        control.Disposed += ControlDisposed;
                    }
                }
            }
        }

        /// <summary>
        /// Completes the current update.  If the PendingControls contains a control
        /// it will be removed from the queue and it's bitmap generated.
        /// </summary>
        /// <param name="control">Control that issuing the completion.</param>
        /// <param name="stopDraw">State of the stoped drawing.</param>
        public static void CompleteGenerator(ElteVan control, StopDrawState stopDraw) {
            ElteVan next = null;
            // The next control is chosen under the lock, but started outside it so the UI invoke
            // cannot block other callers waiting on Key.
            lock (Key) {
                if (ActiveControl == control) {
                    ActiveControl = null;
                }
                // A restart keeps the same control active and regenerates its bitmap instead of
                // serving the queue.
                if (control != null && stopDraw == StopDrawState.Restart) {
                    next = control;
                    ActiveControl = control;
                    control.ForceRegenerateBitmap(Interfaces.RequireRegenerateBitmap.Yes);
                }
                else {
                    // Only serves the queue when no control is active; a completion from a
                    // non-active control leaves the current one running.
                    if (ActiveControl == null && PendingControls.Count > 0) {
                        next = PendingControls[0];
                        RemovePendingControl(next);
                        ActiveControl = next;
                    }
                }
            }
            if (next != null) {
                if (!next.IsDisposed) {
                    // Starting a generator must run on the UI thread, so it is marshalled when
                    // called from the pool thread.
                    if (App.InvokeRequiredForUI) {
                        App.InvokeForUI(new StartBitmapGeneratorDelegate(StartBitmapGenerator), new object[] { next });
                    }
                    else {
                        StartBitmapGenerator(next);
                    }
                }
                else {
                    // A disposed control is completed immediately so the queue moves on to the
                    // next pending control.
                    CompleteGenerator(next, StopDrawState.No);
                }
            }
        }

        /// <summary>
        /// Determines if a bitmap is pending for the specified control.
        /// </summary>
        /// <param name="control">Control to check.</param>
        /// <returns>Boolean.</returns>
        public static bool IsBitmapGenerationPending(ElteVan control) {
            lock (Key) {
                return PendingControls.Contains(control);
            }
        }

        /// <summary>
        /// Removes the specified control from the PendingControls queue.
        /// </summary>
        /// <param name="control">Control to remove.</param>
        public static void RemovePendingControl(ElteVan control) {
            if (control != null) {
                lock (Key) {
                    if (PendingControls.Contains(control)) {
                        PendingControls.Remove(control);
                        control.Disposed -= ControlDisposed;
                    }
                }
            }
        }

        /// <summary>
        /// This is the thread pool callback that actually creates the bitmap.  It is called by the 
        /// main generator thread
        /// </summary>
        /// <param name="threadContext"></param>
        public void ThreadPoolCallback(object threadContext) {
            CheckParameter.ForNull(UpdatingBitmap, "UpdatingBitmap");
            CheckParameter.ForNull(Control, "BitmapUpdate control");
            Stopwatch timer = new Stopwatch();
            timer.Start();
            bool drawComplete = false;
            bool abandonDraw = false;

            // GeneratingBitmap stays true for the whole draw and is cleared after the finally
            // block, even after an exception.
            Graph.GeneratingBitmap = true;
            try {
                // Draw the objects into a bitmap
                if (UpdatingBitmap != null) {
                    using (Graphics updateGraphics = Graphics.FromImage(UpdatingBitmap)) {
                        // We always draw everything expect the selection rectangle and handle
                        // when we draw everything to the bitmap.
                        GraphObjectsEnabled graphObjectsToDraw = new GraphObjectsEnabled(WhatToDraw);
                        // Selection rectangle and handles are turned off on a copy, leaving
                        // WhatToDraw unchanged.
                        graphObjectsToDraw.Set(DrawingPart.SelectionRectangle, false);
                        graphObjectsToDraw.Set(DrawingPart.SelectionHandles, false);

                        RectangleF graphZoomRectangle = new RectangleF(Control.GraphRectangle.X, Control.GraphRectangle.Y, Control.GraphRectangle.Width, (float)Control.GraphRectangle.Height);
                        Graph.CreateUpdateInformation();
                        Graph.DrawToBitmap(updateGraphics, graphZoomRectangle, Control.GraphRectangle, graphObjectsToDraw, UpdatingBitmap);
                        if (Graph.StopDraw == StopDrawState.Abandon) {
                            abandonDraw = true;

                        }
                    }
                }
                Graph.CompleteUpdateBackground();
                // An abandoned draw skips the repaint so the partial bitmap is not shown.
                if (Graph.StopDraw != StopDrawState.Abandon) {
                    // Force a control repaint.
                    Control.Invalidate();
                }
                drawComplete = true;
            }
            catch (Exception e) {
                string newEx = e.ToString();
                bool sendEx = true;
                // The same exception text is posted at most once every 300 seconds; repeats within
                // that window only go to the trace output.
                if (!string.IsNullOrEmpty(LastExceptionPosted) && (string.Compare(newEx, LastExceptionPosted, false, CultureInfo.CurrentCulture) == 0)) {
                    if ((DateTime.Now - TimeLastExceptionPosted).TotalSeconds < 300) {
                        sendEx = false;
                    }
                }
                Trace.WriteLine("BitmapUpdateMethod exception " + newEx);
                if (sendEx) {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.High, (ushort)13000, "BitmapUpdateMethod exception " + newEx, null, false);
                    TimeLastExceptionPosted = DateTime.Now;
                    LastExceptionPosted = newEx;
                }
            }
            finally {
                // Rich text controls made on this thread are disposed whether or not the draw
                // succeeded.
                Graph.GraphRichTextHandler.DisposeControlsForThread();
            }
            Graph.GeneratingBitmap = false;
            StopDrawState state = Graph.StopDraw;
            // Restart is left in place so CompleteGenerator can reuse the control; any other state
            // is reset for the next draw.
            if (Graph.StopDraw != StopDrawState.Restart)
                Graph.StopDraw = StopDrawState.No;
            // The bitmap counts as finished only if drawing ran to the end and was not abandoned.
            Control.CompleteUpdateBitmap(drawComplete && !abandonDraw, state);
        }

        private static void StartBitmapGenerator(ElteVan control) {
            if (!control.IsDisposed) {
                control.StartBitmapGenerator();
            }
            else {
                CompleteGenerator(control, StopDrawState.No);
            }
        }

        /// <summary>
        /// Handles a controls Dispose event. Removes the control from the PendingControls queue
        /// if it is currently in the queue.
        /// </summary>
        /// <param name="sender">Control object.</param>
        /// <param name="e">Event arguments</param>
        static void ControlDisposed(object sender, EventArgs e) {
            // Key is reentrant for the same thread, so taking it here and again inside
            // RemovePendingControl does not deadlock.
            lock (Key) {
                RemovePendingControl(sender as ElteVan);
            }
        }
    }
}
