/*
 * Humidity chamber contract that adds temperature calibration to the shared humidity contract. It
 * covers bool-returning start and get calls, the method, criteria, step and status text settings,
 * and separate top and bottom sensor tables. It also carries temperature-control switches and the
 * time a calibration was applied.
 */
using System;
using System.Collections.Generic;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.HumidityChamber.Temperature_Calibration;
using CalroVex.InstrumentMercuryTypesSa.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySa.Nodes
{
    public interface IMercurySAHumidity: IMercuryHumidity
    {
        bool OnStartTempCal();
        bool OnGetTempCal();
        float Criteria{get;set;}
        string TempCalStatusText { get;set; }
        CalibrationMethodEnum CalibrationMethod{get;set;}
       
        /// <summary>
        /// Read-only here, unlike the other calibration settings, which are all settable.
        /// </summary>
        CalibrationStateEnum TempCalibrationState { get; }
        uint Step{get;set;}
        double StepTemperature{get;set;}
        TestMethodEnum TestMethod{get;set;}
        List<SATemperatureTable> TopSensorCalibrationPoints { get; set; }
        List<SATemperatureTable> BottomSensorCalibrationPoints { get; set; }
        
        bool TemperatureControlEnable{get;set;}
        float StandbyTemperature{get;set;}
        DateTime TempCalTimeApplied{get;set;}
        bool ExternalTempControlEnable { get; set; }
    }
       
}
