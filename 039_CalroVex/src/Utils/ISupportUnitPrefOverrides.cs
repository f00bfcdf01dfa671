using System.Collections.Generic;

namespace CalroVex.Utils
{
  public interface ISupportUnitPrefOverrides
  {
    //this will override the UnitsPreferences mechanism and force clients to use a different set of preferences 
    //this is used by the Thermal Diffusivity analysis model
    List<ConverterOverride> GetUnitsPrefOverride();
  }
}
