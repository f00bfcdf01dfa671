/*
 * Groups the instrument's transducer, exhaust heater, room-temperature calibration and
 * serial-number settings as typed value sets. Every field is created when the object is built, so
 * none of them starts out null.
 */
using System;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;
namespace CalroVex.ThermalGeneral
{
[Serializable]
public class CustomDataObjects:ExperimentBase {

  public TADoubleSet Transducer_USBSetting_BalanceHse_Temperature = new TADoubleSet();
  /// <summary>
  /// The thermocouple type choices are held as a list of strings, not as a single value.
  /// </summary>
  public TAListSet<string> Transducer_TGAThermoTypeList =new TAListSet<string>();
  public TADoubleSet Transducer_USBSetting_RoomTempCal_HeaterCalTemp = new TADoubleSet();
  public TADoubleSet Transducer_USBSetting_RoomTempCal_SampleCalTemp = new TADoubleSet();
  public TAIntSet Transducer_USBSetting_ExhaustHtr_ExHtrEnable = new TAIntSet();
  public TADoubleSet Transducer_USBSetting_ExhaustHtr_ExHtrPercent = new TADoubleSet();

  public TAStringSet Transducer_USBSetting_BalanceSerialNumber = new TAStringSet();
  public TAStringSet Transducer_USBSetting_FurnaceSerialNumber = new TAStringSet();
  public TAStringSet Transducer_USBSetting_ThermocoupleSerialNumber = new TAStringSet();
  public TAStringSet AutoSampler_SerialNumber = new TAStringSet();

}
}
