/*
 * Stores a schedule as separate year-to-second fields plus a frequency text and a retry window,
 * each wrapped in a typed value set.
 */
using System;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.ThermalGeneral
{
[Serializable]public class ScheduleTime : ExperimentBase
{
  public TAIntSet Year; public TAIntSet Month; public TAIntSet Day;
  public TAIntSet Hour; public TAIntSet Minute; public TAIntSet Second;
  public TAStringSet Frequency; public TADoubleSet RetryWindow;
  public ScheduleTime(bool instOffline, ScheduleTime source)
    : base(instOffline, source)
  {
    this.instOffline = instOffline;
  }
  public ScheduleTime()
  {
    // Fills in a fixed default start at midnight, a monthly frequency taken from resources and a
    // zero retry window, so that no field is left null.
    Year = new TAIntSet(2009, ""); Month = new TAIntSet(1, "");  Day = new TAIntSet(1, "");
    Hour = new TAIntSet(0, ""); Minute = new TAIntSet(0, "");    Second = new TAIntSet(0, "");
    Frequency = new TAStringSet( Resources.ScheduleTime_ScheduleTime_Monthly);
    RetryWindow = new TADoubleSet(0, "");
  }
  /// <summary>
  /// Takes every part exactly as given and checks no ranges, so a month of 13, for example, is
  /// stored unchanged.
  /// </summary>
  public ScheduleTime(int year, int mon, int day, int hour, int min, int second, string frequence, double retryTimeWindow)
  {
    Year = new TAIntSet(year, "");
    Month = new TAIntSet(mon, "");
    Day = new TAIntSet(day, "");
    Hour = new TAIntSet(hour, "");
    Minute = new TAIntSet(min, "");
    Second = new TAIntSet(second, "");
    Frequency = new TAStringSet( frequence);
    RetryWindow = new TADoubleSet(retryTimeWindow, "");
  }
}
}
