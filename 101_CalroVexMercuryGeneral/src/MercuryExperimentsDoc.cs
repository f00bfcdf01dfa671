/*
 * Provides an application document for an instrument that holds a single experiments view, created
 * at construction from the instrument's view factory and made active. Undo, redo and flush do
 * nothing and report false or empty text while holding the base lock. Views can never be removed,
 * load-progress subscriptions are ignored and menu commands are left unhandled.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.Mercury.General
{
    public class MercuryExperimentsDoc : AppDocBase
    {
        private readonly IInstrument _instrument;

        /// <summary>
        /// _instrument is assigned before CreateDefaultViews because the factory comes from
        /// Instrument; a null instrument throws there.
        /// </summary>
        public MercuryExperimentsDoc(IInstrument instrument)
        {
            _instrument = instrument;
            CreateDefaultViews();
            base.HideSingleTab = true;
        }

        public IInstrument Instrument
        {
            get
            {
                return _instrument;
            }
        }

        public override int Type
        {
            get
            {
                return 5;
            }
        }

        public override string Context
        {
            get
            {
                return "Experiments";
            }
        }

        protected override IAppViewFactory GetOrCreateAppViewFactory()
        {
            return Instrument.AppViewFactory;
        }

        public override string UndoDescription { get { lock (key) { return "";}}}

        public override string RedoDescription { get { lock (key) { return ""; } } }

        public override bool Do(IUndoRedoCommand cmd) { lock (key) { return false; } }

        public override bool Undo() { lock (key) { return false; } }

        public override bool Redo() { lock (key) { return false; } }

        public override bool CanUndo() { lock (key) { return false; } }

        public override bool CanRedo() { lock (key) { return false; } }

        public override void Flush()
        {
            lock (key) { ;}
        }

        public override void Flush(List<object> toRemove)
        {
            lock (key) { ;}
        }

        /// <summary>
        /// Removal is refused in every form, so the default view always stays.
        /// </summary>
        public override bool CanRemoveView(IAppViewSettings view)
        {
            return false;
        }

        public override bool CanRemoveAllViewsButOne(IAppViewSettings view)
        {
            return false;
        }

        public override bool CanRemoveAllViews()
        {
            return false;
        }

        /// <summary>
        /// Adding or removing a handler does nothing, so subscribers are never notified.
        /// </summary>
        public sealed override event System.EventHandler<ProgressChangeEventArgs> LoadProgressChanged
        {
            add { }
            remove { }
        }

        public override System.Drawing.Image Image16
        {
            get { return CalroVex.ThermalResources.Properties.Resources.TableView16; }
        }

        /// <summary>
        /// handled starts false, so the base class always decides.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool handled = false;
            if (!handled)
            {
                handled = base.TweakMenuItem(mi);
            }
            return handled;
        }

        public override bool HandleCmd(MenuItemWrapper mi)
        {
            return false;
        }

        /// <summary>
        /// Sealed, so the constructor's call can't reach a subclass override; it adds the one
        /// experiments view and makes it active.
        /// </summary>
        public sealed override void CreateDefaultViews()
        {
            IAppViewSettings settings = GetOrCreateAppViewFactory()
                       .CreateViewSettings(AppViewType.MercuryExperiments);

            base.AddView(settings);
            base.ActiveView = settings;
        }
    }
}
