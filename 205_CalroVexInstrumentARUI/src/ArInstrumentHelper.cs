using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentARUI
{
  /// <summary>
  /// Provides methods to convert an instrument object to one of the
  /// object support interfaces
  /// </summary>
  public static class ArInstrumentHelper
  {
    /// <summary>
    /// Throws an exception if one of the object helper methods fails
    /// </summary>
    /// <returns>Hopefully, the object supports the object specific interface</returns>
    public static IInstrumentAr GetArInstrument ( IInstrument instrument )
    {
      var arInstrument = instrument as IInstrumentAr;
      CheckParameter.ForAsFailure ( arInstrument );

      return arInstrument;
    }

    /// <summary>
    /// tries to cast the object to IArInstrumentAccessories
    /// </summary>
    public static IArInstrumentAccessories GetInstrumentAccessories(IInstrument instrument)
    {
      var arInstrumentAccessories = instrument as IArInstrumentAccessories;
      CheckParameter.ForAsFailure(arInstrumentAccessories);

      return arInstrumentAccessories;
    }

    /// <summary>
    /// Returns the current activity of the instrument
    /// </summary>
    public static RheologyInstrumentActivity GetActivity(IInstrument instrument)
    {
      var rheoLogyInstrument = instrument as IRheologyInstrumentActivity;
      CheckParameter.ForAsFailure(rheoLogyInstrument);

      // Only this helper falls back to a default; the others return whatever the cast gave.
      return rheoLogyInstrument?.Activity ?? RheologyInstrumentActivity.None;
    }

    /// <summary>
    /// tries to cast the object to IArInstrumentControllers
    /// </summary>
    public static IArInstrumentControllers GetInstrumentControllers(this IInstrument instrument)
    {
      var arInstrument = instrument as IArInstrumentControllers;
      CheckParameter.ForAsFailure(arInstrument);

      return arInstrument;
    }

    /// <summary>
    /// tries to cast the object to IArOptions
    /// </summary>
    public static IArOptions GetInstrumentOptions(IInstrument instrument)
    {
      var arOptions = instrument as IArOptions;
      CheckParameter.ForAsFailure(arOptions);

      return arOptions;
    }

    /// <summary>
    /// tries to cast the object to IArInstrumentGeometry
    /// </summary>
    public static IArInstrumentGeometry GetInstrumentGeometry(this IInstrument instrument)
    {
      var arInstGeo = instrument as IArInstrumentGeometry;
      CheckParameter.ForAsFailure(arInstGeo);

      return arInstGeo;
    }


    /// <summary>
    /// tries to cast the object to IInstrumentDataSupport
    /// </summary>
    public static IInstrumentDataSupport GetInstrumentDataSupport(this IInstrument instrument)
    {
      var arInstrDataSupport = instrument as IInstrumentDataSupport;
      CheckParameter.ForAsFailure(arInstrDataSupport);

      return arInstrDataSupport;
    }

    /// <summary>
    /// tries to cast the object to IInstrumentScalars
    /// </summary>
    public static IInstrumentScalars GetScalars(this IInstrument instrument)
    {
      var arInstruScalars = instrument as IInstrumentScalars;
      CheckParameter.ForAsFailure(arInstruScalars);

      return arInstruScalars;
    }

    /// <summary>
    /// tries to cast the object to IInstrumentPointData
    /// </summary>
    public static IInstrumentPointData GetInstrumentPointData(IInstrument instrument)
    {
      var arIpointData = instrument as IInstrumentPointData;
      CheckParameter.ForAsFailure(arIpointData);

      return arIpointData;
    }

    /// <summary>
    /// tries to cast the object to IArInstrumentSettings
    /// </summary>
    public static IArInstrumentSettings GetSettings(IInstrument instrument)
    {
      var arInstruSettings = instrument as IArInstrumentSettings;
      CheckParameter.ForAsFailure(arInstruSettings);

      return arInstruSettings;
    }
  }
}
