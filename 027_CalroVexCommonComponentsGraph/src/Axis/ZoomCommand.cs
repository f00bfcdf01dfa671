/*
 * Makes a zoom on one or more graph axes undoable. StoreMementoPrevious and StoreMementoNew
 * capture snapshots into PreviousValue and NewValue: three flags about the zoom control, then each
 * axis's scaling and tick-mark calculation. Undo and Redo of a Zoom action read the matching
 * snapshot back into the same axes in the same order, then rescale and show the zoom control;
 * other actions are passed to the base command. The first axis in the list is the one used to
 * reach the graph, to mark undoing and to raise the change notification.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System.Text;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph.Axis
{
    internal class ZoomCommand : GraphCommand
    {
        private readonly List<AxisDefinition> _axes = new List<AxisDefinition>();

        /// <summary>
        /// The x axis goes first, so it is the one used for the graph lookup, the Undoing flag and
        /// notifications.
        /// </summary>
        public ZoomCommand(AxisDefinition xAxis, AxisDefinition yAxis, GraphAction action, string actionName)
            : base(action)
        {
            CheckParameter.ForNull(xAxis, null);
            CheckParameter.ForNull(yAxis, null);
            _axes.Add(xAxis);
            _axes.Add(yAxis);
            ActionName = actionName;
        }

        public ZoomCommand(AxisDefinition axis, GraphAction action, string actionName)
            : base(action)
        {
            CheckParameter.ForNull(axis, null);
            _axes.Add(axis);
            ActionName = actionName;
        }

        public ZoomCommand(AxisDefinition[] axes, GraphAction action, string actionName)
            : base(action)
        {
            CheckParameter.ForNull(axes, null);
            // At least one axis is required, because every later step works through _axes[0].
            CheckParameter.ForMinimum(axes.Length, 1, null);
            foreach (var axis in axes)
            {
                _axes.Add(axis);
            }
            ActionName = actionName;
        }

        public override bool Redo()
        {
            CheckParameter.ForNull(_axes, null);
            CheckParameter.ForMinimum(_axes.Count, 1, null);

            bool returnValue = true;
            // Undoing stays set on the first axis while the snapshot loads, and finally clears it
            // even if loading throws.
            _axes[0].Undoing = true;

            try
            {
                switch (Action)
                {
                    case GraphAction.Zoom:
                        // NewValue must have been stored by StoreMementoNew; Redo always asks for
                        // the zoom control to be shown, whether or not the snapshot had one.
                        LoadMementoIntoAxes(NewValue as MemoryStream, true);
                        break;
                    default:
                        returnValue = base.Redo();
                        break;
                }
            }
            finally
            {
                _axes[0].Undoing = false;
            }
            if (returnValue)
            {
                // Listeners are told of the change only after Undoing is cleared, and only when
                // the restore succeeded.
                _axes[0].OnPropertiesChanged();
            }
            return returnValue;
        }

        public override bool Undo()
        {
            CheckParameter.ForNull(_axes, null);
            CheckParameter.ForMinimum(_axes.Count, 1, null);

            bool returnValue = true;
            _axes[0].Undoing = true;

            try
            {
                switch (Action)
                {
                    case GraphAction.Zoom:
                        // Undo shows the zoom control only if the earlier snapshot had one.
                        LoadMementoIntoAxes(PreviousValue as MemoryStream, false);
                        break;
                    default:
                        returnValue = base.Undo();
                        break;
                }
            }
            finally
            {
                _axes[0].Undoing = false;
            }
            if (returnValue)
            {
                _axes[0].OnPropertiesChanged();
            }
            return returnValue;
        }

        internal void StoreMementoPrevious()
        {
            // Call this before the zoom is applied and StoreMementoNew afterwards, so that Undo
            // and Redo each have a snapshot to load.
            PreviousValue = CreateMemento();
        }

        internal void StoreMementoNew()
        {
            NewValue = CreateMemento();
        }

        private MemoryStream CreateMemento()
        {
            CheckParameter.ForNull(_axes, null);

            // Layout: three booleans for whether a zoom control exists, its AllAxes setting and
            // whether it is open, then each axis's scaling followed by its tick-mark calculation.
            // The stream is left at its end, and the loader rewinds it.
            MemoryStream memento = new MemoryStream();

            FastBinaryFormatter formatter = new FastBinaryFormatter();
            BinaryWriter writer = new BinaryWriter(memento, Encoding.UTF8);

            //Write whether we have a zoom control, its state etc.

            bool hasZoomControl = false;
            bool horizontalAxesSelected = false;
            bool isOpen = false;

            // The zoom control is reached through the first axis's parent; when there is no zoom
            // control, all three flags are written as false.
            if (_axes.Count > 0)
            {
                CheckParameter.ForNull(_axes[0], null);
                CheckParameter.ForNull(_axes[0].Parent, null);
                CheckParameter.ForNull(_axes[0].Parent.ZoomHandler, null);
                ZoomControl zoomControl = _axes[0].Parent.ZoomHandler.ZoomControl;

                hasZoomControl = zoomControl != null;
                if (zoomControl != null)
                {
                    horizontalAxesSelected = zoomControl.AllAxes;
                    isOpen = zoomControl.IsOpen;
                }
            }
            writer.Write(hasZoomControl);
            writer.Write(horizontalAxesSelected);
            writer.Write(isOpen);

            foreach (AxisDefinition axis in _axes)
            {
                formatter.FastSerialize(memento, axis.Scaling as IWritable, null);
                formatter.FastSerialize(memento, axis.TickMarkCalculation as IWritable, null);
            }

            return memento;
        }

        private void LoadMementoIntoAxes(MemoryStream stream, bool mustShowZoomControl)
        {
            bool success = true;
            // A snapshot is left at its end when written, so reading starts by rewinding.
            stream.Seek(0, SeekOrigin.Begin);

            BinaryReader reader = new BinaryReader(stream, Encoding.UTF8);
            bool hasZoomControl = reader.ReadBoolean();
            bool horizontalAxesSelected = reader.ReadBoolean();
            bool isOpen = reader.ReadBoolean();

            // Entries are read in the order CreateMemento wrote them, and reading stops at the
            // first object that fails to load.
            for (int i = 0; i < _axes.Count && success; i++)
            {
                success = LoadMementoNoRewind(stream, _axes[i].Scaling as ILegacyFormatReadable);
                if (success)
                {
                    success = LoadMementoNoRewind(stream, _axes[i].TickMarkCalculation as ILegacyFormatReadable);
                }
            }

            if (success)
            {
                foreach (AxisDefinition axis in _axes)
                {
                    // Each axis is flagged for recalculation and marked zoomed only if the
                    // snapshot had a zoom control; then one Rescale on the first axis applies the
                    // change.
                    axis.RecalculateScaleRequired = true;
                    axis.Zoomed = hasZoomControl;
                }

                _axes[0].Rescale();

                if (_axes[0].Parent != null)
                {
                    _axes[0].Parent.ShowZoomControl(hasZoomControl || mustShowZoomControl, horizontalAxesSelected, isOpen);
                }
            }
            else
            {
                // A snapshot that failed partway is reported by throwing instead of rescaling.
                throw new InvalidOperationException(Resources.ZoomCommand_LoadMementoIntoAxes_The_undo_memento_was_not_loaded_);
            }
        }
    }
}
