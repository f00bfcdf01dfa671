/*
 * Declares the contract for TGA temperature-calibration summary data. It combines change
 * notification, writing, cloning, deep copy, disposal and legacy reading with analyses grouped per
 * default standard and one method that returns a flat list of analyses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga;

public interface IRuboTempCalData : ICalibrationSummaryBase, INotifyPropertyChanged, IWritable, ICloneable, IDeepCopyableFrom, IDisposable, ILegacyFormatReadable
{
	Dictionary<DefaultStandardsEnum, List<TempCalRuboAnalysis>> TemperatureKCellInputAnalysis { get; set; }

	List<TempCalRuboAnalysis> FillResponseWithAverageApplied();
}
