/*
 * Base experiment-history document that binds one instrument to its own undo helper. EditUndo and
 * EditRedo menu commands are routed to the helper, and menu tweaking falls back to the base
 * document when the helper declines. Every undo, redo, flush and description member forwards to
 * the helper while holding a lock on this.key, so those calls are serialized. The view factory is
 * read from the instrument's "AppViewFactory" object property, and the static ActiveDocumentName
 * is shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.ThermalGeneral.ExperimentHistory
{


    public class ThermalHistoryBaseDoc : AppDocBase
    {
        /// <summary>
        /// Static, so one value is shared by every history document. The setter silently drops the
        /// assignment while iiAccessor.IsResultsManagerIgnoreDocChange() returns true.
        /// </summary>
        [CanBeNull]
        public static string ActiveDocumentName { get => activeDocumentName; set { if (!iiAccessor.IsResultsManagerIgnoreDocChange()) activeDocumentName = value; } }
        /// <summary>
        /// Starts as an empty string, so the getter returns empty rather than null until a set is
        /// accepted.
        /// </summary>
        [NotNull] private static string activeDocumentName = "";

        #region Fields and Properties

        public IThermalInstrument Instrument
        {
            get { return instrument; }
        }
        [NotNull] private readonly IThermalInstrument instrument;

        [NotNull]
        private readonly IUndoableHelper undoHelper;

        #endregion

        #region Instance Methods and overrides

        /// <summary>The tweak menu item.</summary>
        /// <param name="mi">The mi.</param>
        /// <returns>The tweak menu item.</returns>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool result = false;

            // Only the undo and redo commands are offered to the helper. If the helper returns
            // false, or the command is anything else, base.TweakMenuItem decides.
            switch (mi.MenuCmd)
            {
                case "EditUndo":
                case "EditRedo":
                    {
                        // Let the undo helper have a go.
                        result = this.undoHelper.TweakMenuItem(mi);
                        break;
                    }
            }

            if (!result)
            {
                result = base.TweakMenuItem(mi);
            }

            return result;
        }

        public override bool HandleCmd(MenuItemWrapper mi)
        {
            var mCmd = mi.MenuCmd;
            bool handled = false;
            // Unlike TweakMenuItem, commands other than EditUndo and EditRedo return false here
            // without consulting the base class.
            switch (mCmd)
            {
                case "EditUndo":
                case "EditRedo":
                    {
                        handled = this.undoHelper.HandleCmd(mi);
                        break;
                    }
            }

            return handled;
        }
        #endregion
        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="ThermalHistoryBaseDoc"/> class.</summary>
        /// <param name="instrument">The instrument.</param>
        public ThermalHistoryBaseDoc(IThermalInstrument instrument)
        {

            this.instrument = instrument;

            
            // Each document gets a new helper, so each document keeps its own undo and redo
            // history.
            this.undoHelper = new Utils.UndoableHelper();
        }

        #endregion

        #region Methods and overrides
        /// <summary>The get or create AppViewFactory.</summary>
        /// <returns>The <see cref="IAppViewFactory"/>.</returns>
        protected override IAppViewFactory GetOrCreateAppViewFactory()
        {
            var appViewFactory = iiAccessor.GetObjectProperty("AppViewFactory", this.Instrument);
            // The as-cast yields null when the returned object is not an IAppViewFactory. Callers
            // such as CreateDefaultViews use the result directly.
            return appViewFactory as IAppViewFactory;
        }

        /// <summary>Gets the type of this doc.</summary>
        public override int Type
        {
            get
            {
                return (int)AppDocType.ExperimentHistoryDoc;
            }
        }

        /// <summary>Gets the context.</summary>
        public override string Context
        {
            get
            {
                return "History";
            }
        }

        /// <summary>Gets the image.</summary>
        public override Image Image16
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public override event EventHandler<ProgressChangeEventArgs> LoadProgressChanged
        {
            // Handlers are accepted and discarded, so subscribers to load progress are never
            // notified by this document.
            add { }
            remove { }
        }

        public override bool Do(IUndoRedoCommand cmd)
        {
            // All helper access goes through the same lock, so a Do on one thread cannot
            // interleave with Undo, Redo, Flush or a description read on another.
            lock (this.key)
            {
                return this.undoHelper.Do(cmd);
            }
        }



        public override bool Undo()
        {
            lock (this.key)
            {
                return this.undoHelper.Undo();
            }
        }

        public override bool Redo()
        {
            lock (this.key)
            {
                return this.undoHelper.Redo();
            }
        }

        public override bool CanUndo()
        {
            lock (this.key)
            {
                return this.undoHelper.CanUndo();
            }
        }

        public override bool CanRedo()
        {
            lock (this.key)
            {
                return this.undoHelper.CanRedo();
            }
        }

        public override void Flush()
        {
            lock (this.key)
            {
                this.undoHelper.Flush();
            }
        }

        public override void Flush(List<object> toRemove)
        {
            lock (this.key)
            {
                this.undoHelper.Flush(toRemove);
            }
        }

        public override string UndoDescription
        {
            get
            {
                lock (this.key)
                {
                    // Read under the lock so the text reflects the helper's state rather than one
                    // that a concurrent Do or Undo is changing.
                    return this.undoHelper.UndoDescription;
                }
            }
        }

        public override string RedoDescription
        {
            get
            {
                lock (this.key)
                {
                    return this.undoHelper.RedoDescription;
                }
            }
        }
        #endregion
    }
}
