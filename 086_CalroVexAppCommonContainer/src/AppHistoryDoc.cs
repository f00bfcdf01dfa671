/*
 * Presents an instrument's history as a document that holds a single history table view and
 * supports no undo, redo, view removal or menu commands. The constructor stores the instrument
 * first, because building the default view asks that instrument for its view factory. The undo and
 * redo members take the base class key lock but return only fixed empty or false values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.AppCommonContainer
{
   public class AppHistoryDoc : AppDocBase
   {
      #region Private Fields

      private readonly IInstrument _instrument;
      #endregion

      #region Public Constructors

      public AppHistoryDoc( IInstrument instrument )
      {
         // Must come before CreateDefaultViews, which reaches Instrument.AppViewFactory through
         // GetOrCreateAppViewFactory; with the field still null, that call would throw.
         _instrument = instrument;
         CreateDefaultViews();
         HideSingleTab = true;
      }

      #endregion Public Constructors

      #region Public Properties

      public IInstrument Instrument
      {
         get { return _instrument; }
      }



      public override int Type
      {
         get { return (int)DocumentType.History; }
      }

      public override string Context
      {
         get { return "History"; }
      }

      protected override IAppViewFactory GetOrCreateAppViewFactory()
      {
         // Each call reads the instrument's factory anew, and the AppCommonInstrument getter
         // throws unless the instrument overrides it.
         return Instrument.AppViewFactory;
      }

      public override string UndoDescription
      {
         get
         {
            // The shared key lock is still taken, so these members wait on other holders of that
            // lock even though the value they return is constant.
            lock ( key )
            {
               return string.Empty;
            }
         }
      }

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

      public override bool Do( IUndoRedoCommand cmd )
      {
         lock ( key )
         {
            // Every command is rejected, so nothing is recorded and Undo and Redo have nothing to
            // act on.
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



      public override void Flush()
      {
         lock ( key )
         {

         }
      }

      /// <summary>
      /// Unlike the parameterless Flush, this overload does not take the key lock.
      /// </summary>
      public override void Flush( List<object> toRemove )
      {
      }
      #endregion Public Properties

      #region Public virtual Functions

      #region Get/Set Member Variables
      public override bool CanRemoveView( IAppViewSettings view )
      {
         // Views can never be removed through these checks, so the default history view added in
         // the constructor stays in place.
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

      // Explicitly block this event.  We don't do asynchronous file loading.
      public override sealed event EventHandler<ProgressChangeEventArgs> LoadProgressChanged
      {
         add { }
         remove { }
      }

      public override Image Image16
      {
         get { return Resources.TableView16; }
      }

      #endregion Get/Set Member Variables

      #region Standard interface implementations

      public override bool TweakMenuItem( MenuItemWrapper mi )
      {
         bool retVal = false;
         // retVal starts false, so the base class always decides the result.
         if ( !retVal ) { retVal = base.TweakMenuItem( mi ); }
         return retVal;
      }

      /// <summary> Request to handle a menu command. </summary>
      /// <param name="mi"> The menu item. </param>
      public override bool HandleCmd( MenuItemWrapper mi )
      {
         // Returns false for every menu item, so this document handles no command itself.
         return false;
      }

      public override sealed void CreateDefaultViews()
      {
         // Because this method is sealed, a derived document cannot change which view the
         // constructor creates; the view settings come from the instrument's factory.
         IAppViewSettings tab = GetOrCreateAppViewFactory().CreateViewSettings( AppViewType.MercuryHistory );
         AddView( tab );
      }
      #endregion Standard interface implementations
  

      #endregion Public Functions
   }
}
