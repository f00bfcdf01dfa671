/*
 * A document for the Mercury calibration tab. Its constructor keeps the instrument and adds a
 * single MercuryCalibration view taken from the instrument's view factory, then makes that view
 * active. Undo and redo, view removal, progress events and menu commands all answer with fixed
 * values, so the document holds no command history and always keeps its one view. The undo and
 * flush members take the base class's key lock before returning.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.Common.ResultsHandler;
using Microsoft.Win32.SafeHandles;

namespace CalroVex.Mercury.General
{
    public class MercuryCalibrationDoc : AppDocBase
    {
        private readonly IInstrument _instrument;

        /// <summary>
        /// CreateDefaultViews runs after _instrument is assigned, because GetOrCreateAppViewFactory
        /// reads Instrument.AppViewFactory. Calling it first would read an unassigned field.
        /// </summary>
        public MercuryCalibrationDoc( IInstrument instrument )
        {
            _instrument = instrument;
            CreateDefaultViews();
            HideSingleTab = true;
        }

        private void MercuryExperimentDocs_LoadProgressChanged( object sender, ProgressChangeEventArgs e )
        {
           
        }

        public IInstrument Instrument
        {
            get { return _instrument; }
        }

       
        #region IAppDoc Members

        public override int Type
        {
            get { return AppDocType.Calibration; }
        }

        public override string Context
        {
            get { return "Calibration"; }
        }

        protected override IAppViewFactory GetOrCreateAppViewFactory() { return Instrument.AppViewFactory; }

        #region Undo / redo

        /// <summary>
        /// Description of the command that will be undone by the next call to Undo.
        /// </summary>
        /// <returns>Description of the command that will be undone by the next call to Undo.</returns>
        public override string UndoDescription
        {
            get
            {
                // Takes the lock like the other document members but always returns an empty
                // description, since this document keeps no command history.
                lock ( key )
                { 
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Description of the command that will be redone by the next call to Redo.
        /// </summary>
        /// <returns>Description of the command that will be redone by the next call to Redo.</returns>
        public override string RedoDescription
        {
            get
            {
                lock ( key )
                { 
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Commands are refused, so nothing is ever recorded for Undo or Redo.
        /// </summary>
        public override bool Do( IUndoRedoCommand cmd )
        {
            lock ( key )
            {
                return false;
            }
        }

        public override bool Undo()
        {
            lock ( key )
            {
                return false;
            }
        }

        public override bool Redo()
        {
            lock ( key )
            {
                return false;
            }
        }

        public override bool CanUndo()
        {
            lock ( key )
            {
                return false;
            }
        }

        public override bool CanRedo()
        {
            lock ( key )
            {
                return false;
            }
        }

        #endregion Undo / redo


        /// <summary>
        /// Holds the lock without doing anything, so a caller still waits for any other locked
        /// member that is running.
        /// </summary>
        public override void Flush()
        {
            lock ( key )
            {
            }
        }

        public override void Flush( List<object> toRemove )
        {
        }

        /// <summary>
        /// No view can be removed, so the single calibration view created in the constructor stays
        /// open.
        /// </summary>
        public override bool CanRemoveView( IAppViewSettings view )
        {
            return false;
        }

        public override bool CanRemoveAllViewsButOne( IAppViewSettings view )
        {
            return false;
        }

        public override bool CanRemoveAllViews()
        {
            return false;
        }

        /// <summary>
        /// The accessors discard handlers, so subscribers never receive load progress notifications
        /// from this document.
        /// </summary>
        public sealed override event System.EventHandler<ProgressChangeEventArgs> LoadProgressChanged
        {
            add { }
            remove {}
        }
        
        #region DocTabPage Menu Connection
        public override Image Image16 { get { return Resources.TableView16; } }
        #endregion

        #region GUI Aspects

        /// <summary>
        /// rtn starts false, so the base TweakMenuItem always decides the result.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool rtn = false;
            if( !rtn )
            {
                rtn = base.TweakMenuItem(mi);
            }
            return rtn;
        }

        public override bool HandleCmd( MenuItemWrapper mi )
        {

            return false;
        }

        #endregion

        /// <summary>
        /// Sealed, so the call in the constructor cannot reach an override in a derived class.
        /// </summary>
        public sealed override void CreateDefaultViews()
        {
            IAppViewSettings newView = GetOrCreateAppViewFactory().CreateViewSettings( AppViewType.MercuryCalibration );
            AddView( newView );
            ActiveView = newView;
        }
        #endregion
    }
}
