/*
 * Maps the G3-specific view types to their settings objects and their document tabs, and hands
 * every other type to RheologyAppViewFactory. A caller first gets settings, either from an
 * AppViewType or from a numeric object type id. CreateView then reads settings.Type to choose the
 * tab class, so the type a settings object reports decides which tab is built for it. The
 * calibration tabs resolve to the G3 classes named in the aliases below, not to the G2 classes of
 * the same names in TartUI.DocTabs.
 */
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral;

using CalroVex.CommonComponents.TartUI.GeometrySupport;
using CalroVex.CommonComponents.TartUI.DocTabs;
// The G3 calibration tabs and their settings (the G2 ones of the same names stand in TartUI.DocTabs).
using CalDocTab = CalroVex.CommonComponents.TartUI.G3.DocTabs.CalDocTab;
using CalDocTabSettings = CalroVex.CommonComponents.TartUI.G3.DocTabs.CalDocTabSettings;
using SplinePhaseCalTab = CalroVex.CommonComponents.TartUI.G3.DocTabs.SplinePhaseCalTab;
using SplinePhaseCalViewSettings = CalroVex.CommonComponents.TartUI.G3.DocTabs.SplinePhaseCalViewSettings;
using OspPhaseCalTab = CalroVex.CommonComponents.TartUI.G3.DocTabs.OspPhaseCalTab;
using OspPhaseCalViewSettings = CalroVex.CommonComponents.TartUI.G3.DocTabs.OspPhaseCalViewSettings;
using OspForcePosCal = CalroVex.CommonComponents.TartUI.G3.DocTabs.OspForcePosCal;
using OspForcePosCalViewSettings = CalroVex.CommonComponents.TartUI.G3.DocTabs.OspForcePosCalViewSettings;
using ADGainCalTab = CalroVex.CommonComponents.TartUI.G3.DocTabs.ADGainCalTab;
using ADGainCalViewSettings = CalroVex.CommonComponents.TartUI.G3.DocTabs.ADGainCalViewSettings;

namespace CalroVex.CommonComponents.TartUI
{
  public class AresG3AppViewFactory : RheologyAppViewFactory
  {
    //-----------------------------------------------------------------------
    public override IAppViewSettings CreateViewSettings(AppViewType type)
    {
      IAppViewSettings settings;

      switch (type)
      {
        case AppViewType.AresGeomCalTab:
          // AresGeomCalTab gets its defaults from a static method on the tab class, while the
          // other six cases construct their settings classes directly.
          settings = AresGeomCalTab.CreateDefaultViewSettings();
          break;

        case AppViewType.AresExperimentDetailsTab:
          settings = new AresExperimentDetailsViewSettings();
          break;

        case AppViewType.CalDocTab:
          settings = new CalDocTabSettings();
          break;

        case AppViewType.SplinePhaseCal:
          settings = new SplinePhaseCalViewSettings();
          break;

        case AppViewType.OspPhaseCalTab:
          settings = new OspPhaseCalViewSettings();
          break;

        case AppViewType.OspForcePosCalTab:
          settings = new  OspForcePosCalViewSettings();
          break;

        case AppViewType.ADGainCalTab:
          settings = new ADGainCalViewSettings();
          break;

        default:
          // Any type without a case here falls through to the base factory. A new G3 view
          // therefore needs a case here and a matching case in CreateView.
          settings = base.CreateViewSettings(type);
          break;
      }

      return settings;
    }

    /// <summary>
    /// Does the same mapping, keyed by a numeric object type id instead of the enum. Ids are
    /// matched literally, so 11059 yields SplinePhaseCalViewSettings. This overload also yields
    /// AresParameterViewSettings for 11050, which has no case in the enum overload.
    /// </summary>
    public override IAppViewSettings CreateViewSettings(short objectTypeId)
    {
      IAppViewSettings settings;

      switch (objectTypeId)
      {
        case 9480:
          settings = AresGeomCalTab.CreateDefaultViewSettings();
          break;
        case 11049:
          settings = new AresExperimentDetailsViewSettings();
          break;
        case 11050:
          settings = new AresParameterViewSettings();
          break;
        case 11051:
          settings = new CalDocTabSettings();
          break;
        case 11059:
          settings = new SplinePhaseCalViewSettings();
          break;
        case 11060:
          settings = new OspPhaseCalViewSettings();
          break;
        case 11055:
          settings = new ADGainCalViewSettings();
          break;

        default:
          // Ids not listed above go to the base factory's numeric overload.
          settings = base.CreateViewSettings(objectTypeId);
          break;
      }

      return settings;
    }

    //-----------------------------------------------------------------------
    public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
    {
      IDocTab tab;

      // settings.Type is cast to AppViewType, so it has to hold a value of that enum. The seven
      // cases mirror those of the enum overload of CreateViewSettings, pairing each settings class
      // with its tab.
      switch ((AppViewType)settings.Type)
      {
        case AppViewType.AresGeomCalTab:
          tab = new AresGeomCalTab(document, settings);
          break;

        case AppViewType.AresExperimentDetailsTab:
          tab = new AresExperimentDetails(document, settings);
          break;

        case AppViewType.CalDocTab:
          tab = new CalDocTab(document, settings);
          break;

        case AppViewType.SplinePhaseCal:
          tab = new SplinePhaseCalTab(document, settings);
          break;

        case AppViewType.OspPhaseCalTab:
          tab = new OspPhaseCalTab(document, settings);
          break;

        case AppViewType.OspForcePosCalTab:
          tab = new OspForcePosCal(document, settings);
          break;

        case AppViewType.ADGainCalTab:
          tab = new ADGainCalTab(document, settings);
          break;

        default:
          // Unmatched types are built by the base factory from the same document and settings.
          tab = base.CreateView(document, settings);
          break;
      }

      return tab;
    }
  }
}
