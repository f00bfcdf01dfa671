/*
 * Gives derived instruments a shared base that wires them into request handling, results and
 * run-state events, tool windows and unit preference overrides. The constructor registers the
 * instance with the request center. The service properties read the bootstrapper held by
 * BootstrapperSingleton on every access, so that bootstrapper must be set before they are used.
 * Most IInstrument members are virtual and throw NotImplementedException here, so a derived
 * instrument overrides the ones its callers use. The one tool window this class knows, keyed
 * HistoryTableProperties, is built once through the ToolWindowProvider delegate and then reused.
 */
using RequestCenter;

using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using CalroVex.Common.PrismUtility;
using CalroVex.AppCommonBootstrapper;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.General;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.AppCommonContainer
{
   #region Public Delegates

   /// <summary>
   /// Factory for a dockable tool window; CreateToolWindow passes it the shared bootstrapper and
   /// caches the control it returns.
   /// </summary>
   public delegate IDockCntrl CreateToolWindow( Bootstrapper bootstrapper );

   #endregion Public Delegates

   /// <summary>
   /// Derived classes must supply the three abstract members TheMercuryInstrument,
   /// TheMercurySegmentFactory and InstrumentType.
   /// </summary>
   public abstract class AppCommonInstrument : NotificationObject, IInstrument, IToolWindowProvider, ISupportUnitPrefOverrides, IRequestHandler
   {
      #region consts
      /// <summary>
      /// Name of the embedded resource that GetUnitsPrefOverride reads; it is looked up in the
      /// assembly containing this class and must match the embedded name exactly.
      /// </summary>
      public const string ConverterOverrideListResourceName = "CalroVex.Common.MvvmApp.Container.AppCommonContainer.ConverterOverrideList.xml";

      #endregion consts


      #region Public Constructors

      public AppCommonInstrument()
      {
         // Registration runs in the base constructor, before any derived constructor body, so the
         // handler is registered while derived fields still hold their defaults.
         RequestCenter.RequestCenter.Manager.RegisterHandler( this );
      }
      #endregion Public Constructors
      #region Public Properties

      /// <summary>
      /// Must be assigned before CreateToolWindow is first asked for HistoryTableProperties,
      /// because that call invokes the delegate with no null check.
      /// </summary>
      public CreateToolWindow ToolWindowProvider { get; set; }

      /// <summary>
      /// Cache for the history table panel; once set it is returned on every later request, so one
      /// instrument yields one panel.
      /// </summary>
      private IDockCntrl HistoryTablePropertiesPanel { get; set; }

      #endregion Public Properties
      #region Public virtual functions
      protected virtual void RaiseNewResultsEvent()
      {
         // Reads the virtual Results property, so a derived class must override Results before
         // raising this event; the event names Table as the default view type.
         NewResults?.Invoke( this, new NewResultsEventArgs( Results, ResultsDocDefaultViewType.Table, true ) );
      }

      protected virtual void RaiseRunStateChangedEvent( RunState oldState, RunState newState )
      {
         // Subscribers receive both the old and the new state; nothing is raised when no handler
         // is attached.
         RunStateChanged?.Invoke( this, new RunStateEventArgs( oldState, newState ) );
      }
      #endregion Public virtual functions
      #region event handlers

      #endregion event handlers

      #region IInstrument implementation
      // implement RequestCenter.IRequestHandler
      public virtual bool HandleRequest( IRequest request ) { return false; }


      #region Events
      public event EventHandler<NewResultsEventArgs> NewResults;

      public event EventHandler<RunStateEventArgs> RunStateChanged;

      // Mercury doesn't really have a concept of master/slave, but we need to implement the event.
      public event EventHandler<EventArgs> MasterChanged
      {
         // Added handlers are discarded, so no subscriber is ever called through this event.
         add { }
         remove { }
      }
      #endregion Events
      #region Properties

      public virtual IResultsFile Results
      {
         // Both base accessors throw NotImplementedException; an instrument that produces results
         // must override them.
         get { throw new NotImplementedException(); }
         set { throw new NotImplementedException(); }
      }

      public virtual string InstrumentTypeName
      {
         get { throw new NotImplementedException(); }
      }

      public virtual string Name
      {
         get { throw new NotImplementedException(); }
      }

      public virtual string SerialNumber
      {
         get { throw new NotImplementedException(); }
      }

      public virtual string ConnectionPoint
      {
         get { throw new NotImplementedException(); }
      }

      public virtual bool CanCreateExperiments
      {
         get { throw new NotImplementedException(); }
      }

      public virtual IAppViewFactory AppViewFactory
      {
         get { throw new NotImplementedException(); }
      }

      public virtual bool CanRun
      {
         get { throw new NotImplementedException(); }
      }

      public virtual bool IsRunning
      {
         get { throw new NotImplementedException(); }
      }

      public virtual bool IsOnline
      {
         get { throw new NotImplementedException(); }
      }

      public virtual bool IsMaster
      {
         get { throw new NotImplementedException(); }
      }

      public virtual UserLevels UserLevel
      {
         get { throw new NotImplementedException(); }
         set { throw new NotImplementedException(); }
      }

      public virtual RunState RunState
      {
         get { throw new NotImplementedException(); }
         set { throw new NotImplementedException(); }
      }

      public virtual bool IsBusy
      {
         get { throw new NotImplementedException(); }
         set { throw new NotImplementedException(); }
      }
      #endregion Properties

      #region Functions
      public virtual object GetUIRequest()
      {
         throw new NotImplementedException();
      }

      public virtual IResultsFile CreateExperiment()
      {
         throw new NotImplementedException();
      }

      public virtual void CloseConnection()
      {
         throw new NotImplementedException();
      }

      public virtual bool RunTest( IAppDoc runDoc )
      {
         throw new NotImplementedException();
      }

      public virtual bool StopTest( bool stopOnError = false )
      {
         throw new NotImplementedException();
      }

      #endregion Functions
      #endregion IInstrument implementation

      #region Version 2 Instrument

      // Mercury's IInstrument supports the 'singleton' pattern.  This could be overridden in a derived instrument.
      public virtual bool SingleInstanceOnly
      {
         get { throw new NotImplementedException(); }
      }

      #region Cross-Component References

      public Bootstrapper Bootstrapper
      {
         // Read fresh on each access, so this is null until BootstrapperSingleton.TheBootstrapper
         // has been set.
         get { return BootstrapperSingleton.TheBootstrapper; }
      }

      public INotificationService TheNotificationService
      {
         // This property and the next two dereference the bootstrapper, so reading any of them
         // before it is set throws NullReferenceException.
         get { return BootstrapperSingleton.TheBootstrapper.NotificationService; }
      }

      public IApplicationService TheApplicationService
      {
         get { return BootstrapperSingleton.TheBootstrapper.ApplicationService; }
      }

      public IHistoryService TheHistoryService
      {
         get { return BootstrapperSingleton.TheBootstrapper.HistoryService; }
      }

      /// <summary>
      /// Each concrete instrument supplies its own Mercury instrument and segment factory.
      /// </summary>
      public abstract IMercuryInstrument TheMercuryInstrument { get; }
      public abstract IInstrumentItemSegmentFactory TheMercurySegmentFactory { get; }
      #endregion Cross-Component References

      public abstract InstrumentType InstrumentType { get; }
      #endregion Version 2 Instrument

      #region IToolWindowProvider
      // IToolWindowProvider
      public virtual bool HandlesToolWindow( string key )
      {
         // Only this key is claimed; CreateToolWindow returns null for every other key.
         return key == "HistoryTableProperties";
      }

      public virtual bool ShouldRestoreToolWindow( string key )
      {
         // Returns true for every key, including keys that HandlesToolWindow rejects.
         return true;
      }

      public virtual IDockCntrl CreateToolWindow( string key )
      {
         IDockCntrl newTool = null;
         if ( key == "HistoryTableProperties" )
         {
            // The panel is created lazily on the first request, and repeated calls return the same
            // control.
            if ( HistoryTablePropertiesPanel == null )
               HistoryTablePropertiesPanel = ToolWindowProvider( Bootstrapper );
            newTool = HistoryTablePropertiesPanel;
         }
         return newTool;
      }

      public virtual bool CanCloseToolWindow( IDockCntrl control )
      {
         // Closing is never blocked; the cached panel is not cleared, so a later request returns
         // the same control again.
         return true;
      }
      #endregion IToolWindowProvider

      #region ISupportUnitPrefOverrides
      public virtual List<ConverterOverride> GetUnitsPrefOverride()
      {
         // GetExecutingAssembly is the assembly holding this base class, even when a derived class
         // in another assembly calls it; if the resource is not found, the stream is null.
         Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream( ConverterOverrideListResourceName );
         // The stream, which may be null, is passed straight to GetConverterOderList, which builds
         // the returned override list.
         return ConverterManager.Instance.GetConverterOderList(  stream );
      }
      #endregion ISupportUnitPrefOverrides
      protected IUIHandler UIHandler { get; set; }
   }
}
