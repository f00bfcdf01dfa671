/*
 * Maps view types and numeric object type ids to AR-specific calibration, service and
 * experiment-details tabs and to their default settings, and hands anything unmatched to the base
 * rheology factory. CreateView builds the tab from a document and settings, while the two
 * CreateViewSettings overloads make default settings from either an AppViewType or a short object
 * type id. The three switches list the same six tabs, so a tab added to one but not the others is
 * handled by the base factory for the missing lookups.
 */
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI
{
  /// <summary>
  /// Factory for creating ArInstrument - specific tabs
  /// </summary>
  public class ArAppViewFactory : CommonComponents.RheologyGeneral.RheologyAppViewFactory
  {
    /// <summary>
    /// Ids matched by CreateViewSettings(short); each one leads to the same default settings as the
    /// AppViewType case of the same name in the other overload.
    /// </summary>
    private const short GeometryCalibrationObjectTypeId = 9480;
    private const short InstrumentCalibrationObjectTypeId = 10789;
    private const short TemperatureSystemsCalibrationObjectTypeId = 10790;
    private const short AccessoriesCalibrationObjectTypeId = 10791;
    private const short ServiceObjectTypeId = 10792;
    private const short ExperimentDetailsObjectTypeId = 10796;

    /// <summary>
    /// Factory for creating tabs in this application
    /// </summary>
    /// <returns>the appropriate tab view</returns>
    public override IDocTab CreateView ( IAppDoc document , IAppViewSettings settings )
    {
      IDocTab view;

      // The settings' Type is cast to AppViewType without a check, so any value not listed below
      // goes to the base factory.
      switch (( AppViewType ) settings.Type)
      {
        // The view built here is the AR-specific ArGeometryCalibrationTab, while the settings for
        // this type come from the shared GeometryCalibrationTab.
        case AppViewType.GeometryCalibration:
          view = new GeometrySupport.ArGeometryCalibrationTab ( document , settings );
          break;

        // Non-geometry calibrations
        case AppViewType.InstrumentCalibration:
          view = new NonGeometryCalibrations.InstrumentCalibrationTab ( document , settings );
          break;
        
        case AppViewType.TemperatureSystemCalibration:
          view = new NonGeometryCalibrations.TemperatureSystemsCalibrationTab ( document , settings );
          break;

        case AppViewType.AccessoryCalibration:
          view = new NonGeometryCalibrations.AccessoriesCalibrationTab ( document , settings );
          break;

        case AppViewType.Service:
          view = new NonGeometryCalibrations.ServiceTab(document, settings);
          break;

        case AppViewType.ThermalExperimentDetails:
          view = new Tabs.ArExperimentDetailsTab(document, settings);
          break;

        // Returns the base result at once, so view is only assigned on the matched cases.
        default:
          return base.CreateView ( document , settings );
      }

      return view;
    }

    /// <summary>
    /// Gives each tab's own default settings for a view type, such as InstrumentCalibration leading
    /// to InstrumentCalibrationTab.CreateDefaultViewSettings; other types use the base factory's
    /// defaults.
    /// </summary>
    public override IAppViewSettings CreateViewSettings ( AppViewType type )
    {
      IAppViewSettings settings;

      switch (type)
      {
        case AppViewType.GeometryCalibration:
          settings = CommonComponents.RheologyGeneralUI.GeometrySupport.GeometryCalibrationTab.CreateDefaultViewSettings ( );
          break;

        // Non-geometry calibrations
        case AppViewType.InstrumentCalibration:
          settings = NonGeometryCalibrations.InstrumentCalibrationTab.CreateDefaultViewSettings ( );
          break;

        case AppViewType.TemperatureSystemCalibration:
          settings = NonGeometryCalibrations.TemperatureSystemsCalibrationTab.CreateDefaultViewSettings ( );
          break;

        case AppViewType.AccessoryCalibration:
          settings = NonGeometryCalibrations.AccessoriesCalibrationTab.CreateDefaultViewSettings ( );
          break;

        case AppViewType.Service:
          settings = NonGeometryCalibrations.ServiceTab.CreateDefaultViewSettings();
          break;

        case AppViewType.ThermalExperimentDetails:
          settings = Tabs.ArExperimentDetailsTab.CreateDefaultViewSettings();
          break;

        default:
          return base.CreateViewSettings ( type );
      }

      return settings;
    }

    /// <summary>
    /// Same mapping as the AppViewType overload, keyed by object type id instead; case labels must
    /// be constants, so the ids are held as const fields.
    /// </summary>
    public override IAppViewSettings CreateViewSettings ( short objectTypeId )
    {
      IAppViewSettings settings;

      switch (objectTypeId)
      {
        case GeometryCalibrationObjectTypeId:
          settings = CommonComponents.RheologyGeneralUI.GeometrySupport.GeometryCalibrationTab.CreateDefaultViewSettings ( );
          break;

        // Non-geometry calibrations
        case InstrumentCalibrationObjectTypeId:
          settings = NonGeometryCalibrations.InstrumentCalibrationTab.CreateDefaultViewSettings ( );
          break;

        case TemperatureSystemsCalibrationObjectTypeId:
          settings = NonGeometryCalibrations.TemperatureSystemsCalibrationTab.CreateDefaultViewSettings ( );
          break;

        case AccessoriesCalibrationObjectTypeId:
          settings = NonGeometryCalibrations.AccessoriesCalibrationTab.CreateDefaultViewSettings ( );
          break;

        case ServiceObjectTypeId:
          settings = NonGeometryCalibrations.ServiceTab.CreateDefaultViewSettings();
          break;

        case ExperimentDetailsObjectTypeId:
          settings = Tabs.ArExperimentDetailsTab.CreateDefaultViewSettings();
          break;

        default:
          return base.CreateViewSettings ( objectTypeId );
      }

      return settings;
    }
  }
}
