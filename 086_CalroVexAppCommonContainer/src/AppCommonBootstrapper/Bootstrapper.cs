using System.Windows;
using System.Windows.Controls;
using Prism.Regions;
using Prism.Unity;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;

namespace CalroVex.AppCommonBootstrapper
{
   /// <summary>
   /// The Prism bootstrapper shared by the applications hosted in AppCommon: it holds the services
   /// the instrument plugins reach through BootstrapperSingleton and hands out the history panels.
   /// Run builds the container; Init, called after Run, takes the services from it.
   /// </summary>
   public abstract class Bootstrapper : UnityBootstrapper
   {
      protected IExecutionService _theExecutionService;
      protected ICalibrationService _theCalibrationService;
      protected ISchedulingService _theSchedulingService;

      public INotificationService NotificationService { get; private set; }

      public IApplicationService ApplicationService { get; private set; }

      public IHistoryService HistoryService { get; private set; }

      public ITestService TestService { get; private set; }

      public IUnitsService UnitsService { get; private set; }

      public IExecutionService ExecutionService
      {
         get { return _theExecutionService; }
      }

      public ICalibrationService CalibrationService
      {
         get { return _theCalibrationService; }
      }

      public ISchedulingService SchedulingService
      {
         get { return _theSchedulingService; }
      }

      public UIElement HistoryPanel
      {
         get { return CreateRegionPanel( "HistoryRegion" ); }
      }

      public UIElement HistoryTabPanel
      {
         get { return CreateRegionPanel( "HistoryTabRegion" ); }
      }

      public UIElement HistoryPropertiesPanel
      {
         get { return CreateRegionPanel( "HistoryPropertiesRegion" ); }
      }

      /// <summary>
      /// The views live in a WinForms host, where no WPF Application exists until one is made;
      /// the modules merge their resources into Application.Current. The application stays alive
      /// when its windows close, since the host owns the process.
      /// </summary>
      protected void InitApp()
      {
         if ( Application.Current == null )
         {
            new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
         }
      }

      /// <summary>
      /// Takes the shared services from the container built by Run.
      /// </summary>
      public virtual void Init()
      {
         NotificationService = Container.TryResolve<INotificationService>();
         ApplicationService = Container.TryResolve<IApplicationService>();
         HistoryService = Container.TryResolve<IHistoryService>();
         TestService = Container.TryResolve<ITestService>();
         UnitsService = Container.TryResolve<IUnitsService>();
      }

      private UIElement CreateRegionPanel( string regionName )
      {
         InitApp();
         ContentControl panel = new ContentControl();
         RegionManager.SetRegionName( panel, regionName );
         RegionManager.SetRegionManager( panel, Container.TryResolve<IRegionManager>() );
         RegionManager.UpdateRegions();
         return panel;
      }
   }
}
