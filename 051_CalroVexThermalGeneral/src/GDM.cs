/*
 * Holds the GDM settings: a serial number, calibration flow tables for helium and nitrogen on
 * three channels each, two flow rates and the blending settings.
 */
using System;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;
namespace CalroVex.ThermalGeneral
{
[Serializable]public class GDM: ExperimentBase {
  public TAStringSet SerialNumber = new TAStringSet();

  /// <summary>
  /// There is one table per gas and channel, six in all, each created with its parameterless
  /// constructor so none starts out null.
  /// </summary>
  public TADoubleArraySet Flow_HeliumCalibrationFlowChannel1_Table = new TADoubleArraySet();
  public TADoubleArraySet Flow_HeliumCalibrationFlowChannel2_Table = new TADoubleArraySet();
  public TADoubleArraySet Flow_HeliumCalibrationFlowChannel3_Table = new TADoubleArraySet();
  public TADoubleArraySet Flow_NitrogenCalibrationFlowChannel1_Table = new TADoubleArraySet();
  public TADoubleArraySet Flow_NitrogenCalibrationFlowChannel2_Table = new TADoubleArraySet();
  public TADoubleArraySet Flow_NitrogenCalibrationFlowChannel3_Table = new TADoubleArraySet();
  public TADoubleSet USBSetting_Flow1Rate = new TADoubleSet();
  public TADoubleSet USBSetting_Flow2Rate = new TADoubleSet();
  public TAIntSet USBSetting_BlendingLinePresent = new TAIntSet();
  public TAIntSet USBSetting_BlendFlow2Percent = new TAIntSet();
  public TAIntSet USBSetting_BlendFlow3Percent = new TAIntSet();
  public GDM ( ) {

  }

  /// <summary>
  /// Passes the source to the base copy constructor, then sets the offline flag.
  /// </summary>
  public GDM ( bool instOffline,GDM source )
    : base ( instOffline,source ) {
    this.instOffline = instOffline;
  }
}
}
