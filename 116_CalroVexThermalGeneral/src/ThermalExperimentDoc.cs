/*
 * Serves as the base for thermal experiment documents and keeps the instrument and an undo helper
 * for each document. Do, Undo, Redo, CanUndo, CanRedo, Flush and the two descriptions pass to that
 * helper under a lock on key. The Edit Undo and Edit Redo menu commands reach the helper without
 * that lock. Views come from a new ThermalAppViewFactory, no view may be removed, and
 * load-progress subscriptions are discarded.
 */
using ActiproSoftware.UIStudio.Dock;
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral
{
	public abstract partial class ThermalExperimentDoc : AppDocBase
	{
		readonly private IUndoableHelper undoHelper;

		readonly private IThermalInstrument instrument;

		/// <summary>
		/// Keeps the instrument the document belongs to and gives it its own undo history.
		/// </summary>
		protected ThermalExperimentDoc(IThermalInstrument instrument)
		{
			this.instrument = instrument;
			this.undoHelper = new Utils.UndoableHelper();
		}

		private void ThermalExperimentDoc_LoadProgressChanged(object sender, ProgressChangeEventArgs e) => throw new Exception(ThermalResources.Properties.Resources.ThermalExperimentDoc_ThermalExperimentDoc_LoadProgressChanged_The_method_or_operation_is_not_implemented_);
		static string activeDocumentName = "";
		/// <summary>
		/// The static field is shared by all documents and starts empty. The setter keeps the old
		/// name while iiAccessor.IsResultsManagerIgnoreDocChange() returns true.
		/// </summary>
		public static string ActiveDocumentName { get => activeDocumentName; set => activeDocumentName = iiAccessor.IsResultsManagerIgnoreDocChange() ? activeDocumentName : value; }

		public IThermalInstrument Instrument => instrument;

		public override int Type => 5;

		public override string Context => "Experiments";

		/// <summary>
		/// Removing views is refused in all three forms: a single view, all views but one, or every
		/// view.
		/// </summary>
		public override bool CanRemoveView(IAppViewSettings view) => false;

		public override bool CanRemoveAllViewsButOne(IAppViewSettings view) => false;

		public override bool CanRemoveAllViews() => false;

		/// <summary>
		/// Handlers are neither stored nor raised, so subscribing to load progress has no effect.
		/// </summary>
		public sealed override event EventHandler<ProgressChangeEventArgs> LoadProgressChanged
		{
			add
			{ /* Do nothing */ }
			remove
			{ /* Do nothing */ }
		}

		public override Image Image16 => ThermalResources.Properties.Resources.experiment16;

		/// <summary>
		/// Returns a fresh factory on each call, for example when SyteRobleDoc builds its default
		/// view.
		/// </summary>
		protected override IAppViewFactory GetOrCreateAppViewFactory() => new ThermalAppViewFactory();

		public override bool Do(IUndoRedoCommand cmd)
		{
			// The same key guards each undo member below, so a command cannot run while another
			// thread is undoing, redoing or flushing through these members.
			lock (key)
			{
				return undoHelper.Do(cmd);
			}
		}

		public override bool Undo()
		{
			lock (key)
			{
				return undoHelper.Undo();
			}
		}

		public override bool Redo()
		{
			lock (key)
			{
				return undoHelper.Redo();
			}
		}

		public override bool CanUndo()
		{
			lock (key)
			{
				return undoHelper.CanUndo();
			}
		}

		public override bool CanRedo()
		{
			lock (key)
			{
				return undoHelper.CanRedo();
			}
		}

		public override void Flush()
		{
			lock (key)
			{
				undoHelper.Flush();
			}
		}

		public override void Flush(List<object> toRemove)
		{
			lock (key)
			{
				undoHelper.Flush(toRemove);
			}
		}

		public override string UndoDescription
		{
			get
			{
				lock (key)
				{
					return undoHelper.UndoDescription;
				}
			}
		}

		public override string RedoDescription
		{
			get
			{
				lock (key)
				{
					return undoHelper.RedoDescription;
				}
			}
		}
        /// <summary>
        /// Only Edit Undo and Edit Redo go to the helper. When the helper returns false, or for any
        /// other command, the base class handles the item.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool result = false;
            switch (mi.MenuCmd)
            {
                case "EditUndo":
                case "EditRedo":
                    /* Only call when needed to prevent events from firing */
                    result = undoHelper.TweakMenuItem(mi);
                    break;
            }
            if (!result)
                result = base.TweakMenuItem(mi);
            return result;
        }
        /// <summary>
        /// Unlike TweakMenuItem, this has no fallback to the base class, so any other command
        /// returns false.
        /// </summary>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            var ll_Cmd = mi.MenuCmd;
            bool result = false;
            switch (ll_Cmd)
            {
                case "EditUndo":
                case "EditRedo":
                    /* Only call when needed to prevent events from firing */
                    result = undoHelper.HandleCmd(mi);
                    break;
            }
            return result;
        }
    }
}
