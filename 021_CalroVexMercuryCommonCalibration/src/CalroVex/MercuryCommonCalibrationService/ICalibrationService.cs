/*
 * Declares the calibration service's contract: the summaries it holds (all and selected), the
 * default and user calibration sets, its file directory, and the instrument, test service and
 * plug-in delegate it depends on. Its methods turn calibration types or sets into tests or
 * summaries, queue tests, save and reload the last used tests and load a calibration set file by
 * set type. It also reports property changes and is disposable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonCalibrationService.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonCalibrationService
{
    /// <summary>
    /// The calibration service: keeps the instrument's calibrations and calibration sets and
    /// queues calibration tests.
    /// </summary>
    public interface ICalibrationService : IService, INotifyPropertyChanged, IDisposable
    {
        void AddCalibrationSet(ICalSet set);
        List<ICalibrationSummaryBase> AllCalibrations { get; set; }
        ICalSet DefaultCalibrationSet { get; set; }
        string FileDirectory { get; set; }
        List<ITest> GatherTests();
        List<ICalibrationSummaryBase> GetCalSummariesFromCalSet(ICalSet set);
        IMercuryInstrument Instrument { get; set; }
        bool LoadCalibrationSetFile(CalSetType type);
        void LoadLastUsedTests();
        ICommand QueueAll { get; set; }
        void QueueCalibrations(List<ITest> tests);
        void SaveTestsToLastUsedFile();
        List<ITest> SelectCalibrationTypes(CalibrationTypes[] calibrationTypes);
        SelectedCalibrationTab SelectedCalTab { get; set; }
        List<ICalibrationSummaryBase> SelectedCalibrations { get; set; }
        ITestService TestService { get; set; }
        ICalibrationServiceTriosPluginDelegate TriosPluginDelegate { get; set; }
        void UpdateDefaultSet();
        List<ICalSet> UserCalibrationSets { get; set; }
    }
}
