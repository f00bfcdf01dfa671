/*
 * Drives manual oscillation on a DMA instrument by turning the DMA control's settings into integer
 * and double script scalars, pushing them to the instrument, and starting a named script.
 * DoManualOscillation is the full path: check the active document, marshal the settings, send the
 * clamp geometry, push the scalars, then start the script. UpdateManualOscillation re-sends the
 * scalars, and ClearManualOscillation pushes zeros. The static and event handlers reach the live
 * instance through the main app's instrument and act only while its ManualFlag is set. DirtyFlag
 * and MeasureOscStartFlag share one lock because they are read and written from the UI thread and
 * from other callers.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2.DMACommand
{
    using System;
    using AresLink.TartDBWrapper;
    using ApplicationSupport;
    using General;
    using CalroVex.CommonComponents.InstrumentAresG2.Properties;
    using ResultsHandler;
    using ResultsHandler.InstrumentGeneral;
    using System.Collections.Generic;
    using Utils;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;

    public class DMAManualScalar
    {
        /// <summary>
        /// Static, so it resolves the instance through isDMAManual. The UI-thread action clears
        /// ManualFlag and then issues ControlStart, so the start runs as a normal test rather than
        /// a manual one.
        /// </summary>
        public static void HandleManualOscStart()
        {
            DMAManualScalar manualInstance;
            if (isDMAManual(out manualInstance))
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.InfoStat, (ushort)29282,
                    Resources.DMAManualScalar_StartTest, null, false);
                MainApp.App.InvokeForUI((Action)(() =>
                {
                    // The flag is true only while the ControlStart command runs and is reset as
                    // soon as HandleCmd returns.
                    manualInstance.MeasureOscStartFlag = true;
                    manualInstance.dmaCntrl.ManualFlag = false;
                    (MainApp.App as ICmdConsumer).HandleCmd(new MenuItemWrapper("ControlStart"));
                    manualInstance.MeasureOscStartFlag = false;
                }));
            }
        }

        /// <summary>
        /// Manual oscillation is stopped only when the changed scalar is General.ScalarIds.Name and
        /// manual mode is active. DirtyFlag is set for every change, including that one.
        /// </summary>
        public void HandleManualOscProcedureScalarChanged(Guid scalarChngId)
        {
            if (scalarChngId == General.ScalarIds.Name)
            {
                DMAManualScalar manual;
                if (isDMAManual(out manual))
                {
                    manual.dmaCntrl.DoCmd(DMAControlCmd.StopManualOsc);
                }
            }
            DirtyFlag = true;
        }

        public void HandleDMAExit()
        {
            DMAManualScalar manual;
            if (isDMAManual(out manual))
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.InfoStat, (ushort)29283,
                    Resources.DMAManualScalar_KillMeasure, null, false);
                manual.dmaCntrl.DoCmd(DMAControlCmd.StopManualOsc);
            }
        }

        #region Constructure and helper properties
        /// <summary>
        /// Both maps are rebuilt by clearDictionary with one zero entry per ScriptScalar in a
        /// contiguous enum range. updateManualOscillation and handlePreloadForce then overwrite
        /// entries by key.
        /// </summary>
        private Dictionary<ScriptScalar, double> manOscDblDict = new Dictionary<ScriptScalar, double>();
        private Dictionary<ScriptScalar, int> manOscIntDict = new Dictionary<ScriptScalar, int>();

        /// <summary>
        /// dmaCntrl must be assigned first because the instrument and scalar pool are read through
        /// it. If Instr is not an AresG2Instrument, `as` yields null and reading SuperTart throws.
        /// </summary>
        public DMAManualScalar(DMAMainControl dmaMainControl)
        {
            dmaCntrl = dmaMainControl;
            dmaInstr = dmaCntrl.Instr as AresG2Instrument;
            tartScalars = dmaInstr.SuperTart.TartScalars;
            clearDictionary();
        }

        private object lockObj = new object();
        public bool MeasureOscStartFlag
        {
            get { lock (lockObj) return _measureStartFlag; }
            private set { lock (lockObj) _measureStartFlag = value; }
        }
        public bool DirtyFlag
        {
            get { lock (lockObj) return _dirty; }
            private set { lock (lockObj) _dirty = value; }
        }
        #endregion

        #region Public entry points
        /// <summary>
        /// Returns false when there is no active IResultsDoc, the document cannot run, marshalling
        /// fails or the scalar push fails. Otherwise it returns the result of startScript. The
        /// geometry is refreshed and sent before the scalars are built, because the tension mode
        /// and preload sign are read from DmaClampSelected.
        /// </summary>
        public bool DoManualOscillation()
        {
            var doc = ApplicationHelper.DocViewApp.ActiveDoc as IResultsDoc;
            if (doc == null || !doc.CheckCanRun())
            {
                return false;
            }

            if (ManualOscMarshaller.ToManualOsc(dmaInstr, dmaCntrl, out procType))
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.InfoStat, (ushort)29280,
                    Resources.DMAManualScalar_StartMeasure, null, false);
                DmaClampSelected.UpdateFromInstrument(dmaInstr);
                dmaInstr.SendGeometry(DmaClampSelected);
                if (updateManualOscillation())
                {
                    return startScript();
                }
            }
            return false;
        }

        /// <summary>
        /// The notification is sent before marshalling, so it appears even when the update fails.
        /// Marshalling also refreshes procType, which the cooling flags depend on.
        /// </summary>
        public bool UpdateManualOscillation()
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.InfoStat, (ushort)29281,
                Resources.DMAManualScalar_UpdateMeasure, null, false);
            if (!ManualOscMarshaller.ToManualOsc(dmaInstr, dmaCntrl, out procType))
                return false;
            return updateManualOscillation();
        }

        /// <summary>
        /// Rebuilds both maps with zeros and pushes every entry. The result is whatever
        /// PushScalarsToInstrument reports.
        /// </summary>
        public bool ClearManualOscillation()
        {
            clearDictionary();
            foreach (var s in manOscIntDict)
                tartScalars.SetInt(s.Key, s.Value);
            foreach (var s in manOscDblDict)
                tartScalars.SetDouble(s.Key, s.Value);
            return tartScalars.PushScalarsToInstrument();
        }

        /// <summary>
        /// Acts only when the instrument is running and ManualFlag is set. The flag is cleared
        /// before StopTest, and in every other case the method returns false.
        /// </summary>
        public bool StopManualOscillation()
        {
            if (isRunning && dmaCntrl.ManualFlag)
            {
                dmaCntrl.ManualFlag = false;
                return dmaInstr.StopTest(false);
            }
            return false;
        }

        /// <summary>
        /// The update result is discarded, so this always reports true.
        /// </summary>
        public bool DoSendTestParameters()
        {
            updateManualOscillation();
            return true;
        }

        /// <summary>
        /// Works on the main app's instrument's DMAControl, not on this instance's dmaCntrl.
        /// </summary>
        public bool TransitionMeasureToStart()
        {
            var mainDmaCtrl = ((MainApp.App as IHasInstrument).Instrument as AresG2Instrument).DMAControl;
            mainDmaCtrl.DoEquilibrationSkip();
            return true;
        }
        #endregion

        #region Static Helpers
        /// <summary>
        /// Any exception on the lookup chain, such as a null cast result, is swallowed. The method
        /// then returns false with manualInstance still null.
        /// </summary>
        private static bool isDMAManual(out DMAManualScalar manualInstance)
        {
            manualInstance = null;
            try
            {
                var mainDmaCtrl = ((MainApp.App as IHasInstrument).Instrument as AresG2Instrument).DMAControl;
                if (mainDmaCtrl.ManualFlag)
                {
                    manualInstance = mainDmaCtrl.DMAManual;
                    return true;
                }
            }
            catch (Exception) { }
            return false;
        }
        #endregion

        #region Script and dictionary helpers
        /// <summary>
        /// Scales ControlDMAForceTrack in handlePreloadForce, so a track value of 50 becomes 0.5.
        /// </summary>
        private const double autoTensionWindow = 0.01;
        private const double autoTensionRange = 0.025;
        private const double autoTensRateMax = 0.001;
        private const string manualOscScriptName = "dmaManStart";
        private DMAMainControl dmaCntrl;
        private AresG2Instrument dmaInstr;
        private ITartScalarPool tartScalars;
        private ProcedureType procType;
        private bool _measureStartFlag = false;
        private bool _dirty = false;
        /// <summary>
        /// ManualFlag is set before the script is launched and rolled back if DoScript fails. The
        /// method needs the instrument to be idle and online.
        /// </summary>
        private bool startScript()
        {
            if (!isRunning && dmaInstr.IsOnline)
            {
                dmaCntrl.ManualFlag = true;
                if (dmaInstr.TartUI.DoScript(manualOscScriptName))
                    return true;
                dmaCntrl.ManualFlag = false;
            }
            return false;
        }

        private void clearDictionary()
        {
            manOscIntDict.Clear();
            manOscDblDict.Clear();
            // Casting through ushort walks every enum value from ManualOscillationMode to
            // ManualTensionMode, giving each one a 0 entry.
            for (int i = (ushort)ScriptScalar.ManualOscillationMode;
                i <= (ushort)ScriptScalar.ManualTensionMode; i++)
                manOscIntDict.Add((ScriptScalar)i, 0);
            for (int i = (ushort)ScriptScalar.ManualFreqRad;
                i <= (ushort)ScriptScalar.ManualAxialForce; i++)
                manOscDblDict.Add((ScriptScalar)i, (double)0);
        }
        #endregion

        #region Geometry helpers
        /// <summary>
        /// Yields null when the selected geometry is not a DMAClampGeometry.
        /// </summary>
        internal Geometries.DMAClampGeometry DmaClampSelected
        {
            get
            {
                var geom = dmaInstr.GeometryManager.SelectedGeometry;
                return geom as Geometries.DMAClampGeometry;
            }
        }
        private bool isRunning { get { return dmaInstr.IsRunning; } }
        #endregion

        #region Update procedure
        /// <summary>
        /// handlePreloadForce runs first to fill ManualForceTrack and ManualAxialForce. The integer
        /// and double maps are then written to the pool in a single push.
        /// </summary>
        private bool updateManualOscillation()
        {
            handlePreloadForce();
            var superTart = dmaInstr.SuperTart;
            var oscMode = dmaCntrl.ControlDMAOscMode;

            // Oscillation mode and flags
            manOscIntDict[ScriptScalar.ManualOscillationMode] = 1; // Stress control
            manOscIntDict[ScriptScalar.ManualFrequencyMode] = 1; // Advanced mode
            // 1 only when the marshalled procedure is DMACool, otherwise 0.
            manOscIntDict[ScriptScalar.ManualCoolingStart] = (procType == ProcedureType.DMACool) ? 1 : 0; // Are we cooling?
            manOscIntDict[ScriptScalar.ManualOscMode] = (int)oscMode; // Flexure mode
            manOscIntDict[ScriptScalar.ManualAmplitudeMode] = (dmaCntrl.ControlDMADisplMode) ? 1 : 0; // Target amplitude, False = Strain, True = Displacement
            // 0 when the selected clamp can use auto tension, otherwise 1.
            manOscIntDict[ScriptScalar.ManualTensionMode] = (Geometries.DMAClampHelpers.CanUseAutoTension(DmaClampSelected)) ? 0 : 1; // Tension mode

            // Values
            manOscDblDict[ScriptScalar.ManualFreqRad] = (dmaCntrl.ControlDMAFreqMode == 0) ? 2 * System.Math.PI * dmaCntrl.ControlDMAFreqHz : dmaCntrl.ControlDMAFreqRadSec;  // rad/s
            // For example, an amplitude of 0.05 is sent as 50.
            manOscDblDict[ScriptScalar.ManualAmplitude] = 1000 * dmaCntrl.ControlDMAAmplitude;  // umpeak
            manOscDblDict[ScriptScalar.ManualStrain] = dmaCntrl.ControlDMAStrain; // %
            // For example, a force of 2 is sent as 203.9432426.
            manOscDblDict[ScriptScalar.ManualOscStress] = 101.9716213 * dmaCntrl.ControlDMAForce;
            manOscDblDict[ScriptScalar.ManualStress] = 10 * dmaCntrl.ControlDMAStress; // dPa

            // Commit values
            foreach (var s in manOscIntDict)
                tartScalars.SetInt(s.Key, s.Value);
            foreach (var s in manOscDblDict)
                tartScalars.SetDouble(s.Key, s.Value);

            // On a failed push the method returns early, so ControlDMAUpdateFlag and DirtyFlag
            // keep their current values.
            if (!tartScalars.PushScalarsToInstrument())
                return false;
            // Update the geom interface
            tartScalars.PushScalarIntToInstrument((int)ScriptScalar.TargetStress, 1);

            // Clear the flags in the test manager
            dmaCntrl.ControlDMAUpdateFlag = false;
            // Cleared only after a successful push, so a later check still sees pending changes
            // after a failure.
            DirtyFlag = false;
            return true;
        }

        /// <summary>
        /// For example, a force track of 50 and an axial force of 1 give 0.5 and 101.9716213. With
        /// a tension preload both are negated to -0.5 and -101.9716213.
        /// </summary>
        private void handlePreloadForce()
        {
            double forceTrack = autoTensionWindow * dmaCntrl.ControlDMAForceTrack;
            double preload = dmaCntrl.ControlDMAAxialForce;

            // When cooling, force tracking survives only in PreloadRatio mode, and the preload is
            // zeroed when the track mode is None.
            if (procType == ProcedureType.DMACool)
            {
                if (dmaCntrl.ForceTrackMode != DMAForceTrackMode.PreloadRatio)
                    forceTrack = 0.0;
                if (dmaCntrl.ForceTrackMode == DMAForceTrackMode.None)
                    preload = 0.0;
            }

            preload *= 101.9716213;
            if (DmaClampSelected.PreloadDir == Geometries.DMAClampGeometry.Preload.TensionPreload)
            {
                forceTrack *= -1;
                preload *= -1;
            }
            manOscDblDict[ScriptScalar.ManualForceTrack] = forceTrack;
            manOscDblDict[ScriptScalar.ManualAxialForce] = preload;
        }
        #endregion
    }
}
