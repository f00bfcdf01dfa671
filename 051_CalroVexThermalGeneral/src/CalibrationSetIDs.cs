/*
 * Holds the temperature calibration identifier as a serializable experiment node; with no
 * identifier and no copy source, it defaults to a "none" resource key.
 */
using System;
using CalroVex.XmlRpc.BaseInterface;
namespace CalroVex.ThermalGeneral
{
[Serializable]
public class CalibrationSetIDs:ExperimentBase
{
  public TAStringSet TemperatureCalGUID;
  public CalibrationSetIDs()
  {
    initialize();
  }
  public CalibrationSetIDs(string defautlCalID)
  {
    TemperatureCalGUID = new TAStringSet(defautlCalID);
  }
  public CalibrationSetIDs(bool instOffline, CalibrationSetIDs source)
    : base(instOffline, source)
  {
    this.instOffline = instOffline;
    // A null source gives nothing to copy, so the default key is set here instead.
    if (source == null)
      initialize();
  }
  private void initialize()
  {
    TemperatureCalGUID  = new TAStringSet("Common.Strings.CalGuidNone");
  }
}
}
