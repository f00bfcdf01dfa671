/*
 * Runs rheometer calibrations through GeometryCalibrationHandler and reports their age and display
 * values for the instrument passed to the constructor. RunCalibration first requires the
 * instrument to be online, then blocks every calibration except instrument inertia until an
 * instrument inertia calibration exists. Failures are posted through InstrControlNotify. Ages come
 * from GetCalibrationDate, which reads geometry dates for the current geometry, the rotational
 * mapping date from the instrument's handler, or the instrument inertia date from the instrument
 * settings. A missing date is DateTime.MinValue and turns into an age of int.MaxValue.
 */
using System;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;

namespace CalroVex.CommonComponents.InstrumentAR.CmdProxy
{
    // class to implement the calibration proxy for the rheometer
    public sealed class ArCalibrationProxy : IRheoCalibrationProxy
    {
        private ArInstrument arInstr;
        public ArCalibrationProxy(ArInstrument instr) : base()
        {
            arInstr = instr;
        }

        #region IRheoCalibrationProxy Members

        /// <summary>
        /// Returns true only when the chosen handler run reports true; a false or null result posts
        /// a calibration error before returning false.
        /// </summary>
        public bool RunCalibration(RheometerCalType calType, object[] obj = null)
        {
            if (!arInstr.IsOnline)
            {
                InstrControlNotify.PostForbiddenAbort(PyNotifyInstr.InstrumentOffline, null);
                return false;
            }

            if (!CanCalibrate)
            {
                return false;           // callers don't check for failure return
            }
            // Stays false for any calibration type not matched below, or for a rotational map
            // without valid arguments, so those cases post the error and return false.
            bool? runResult = false;

            // cal.11935 - pass the warning message to notification center for warning
            if (calType != RheometerCalType.INSTR_INERTIA)
            {
                // CalibrationAge returns int.MaxValue only when no instrument inertia date exists,
                // so that marker means the calibration is missing.
                int age = CalibrationAge(RheometerCalType.INSTR_INERTIA);
                if (age == Int32.MaxValue)
                {
                    InstrControlNotify.PostForbiddenAbort(PyNotifyInstr.InstrumentCalMissing, null);
                    return false;
                }
            }

            GeometryCalibrationHandler cal = new GeometryCalibrationHandler(arInstr);
            // check the type of calibration and execute the correct method
            if (calType == RheometerCalType.GEOM_INERTIA)
            {
                runResult = cal.RunRotationalInertia();
            }
            else if (calType == RheometerCalType.GEOM_FRICTION)
            {
                runResult = cal.RunFriction();
            }
            else if (calType == RheometerCalType.GEOM_ROTMAP)
            {
                if (obj != null)
                {
                    // A rotational map expects two elements: element 0 is parsed by name as a
                    // BearingMappingType and element 1 is the iteration count, which stays 0
                    // unless it is boxed as an int.
                    Type objType = obj.GetType();
                    if (objType.IsArray && ((Array)obj).Length == 2)
                    {
                        BearingMappingType bearingMapMethod = BearingMappingType.Standard;
                        Enum.TryParse<BearingMappingType>(obj[0].ToString(), out bearingMapMethod);

                        int numIter = 0;
                        if (obj[1].GetType() == typeof(int))
                        {
                            numIter = (int)obj[1];
                        }

                        runResult = cal.RunRotationalMapping(bearingMapMethod, numIter);
                    }
                }
            }
            else if (calType == RheometerCalType.INSTR_INERTIA)
            {
                runResult = cal.RunInstrumentInertia();
            }

            if (!runResult.GetValueOrDefault())
                InstrControlNotify.PostErrorAbort(PyNotifyInstr.InstrumentCalError, null);

            return runResult.GetValueOrDefault();
        }

        public int CalibrationAge(RheometerCalType calType, bool waitForInstrumentResponse = false)
        {
            DateTime calDate = GetCalibrationDate(calType, waitForInstrumentResponse);

            if (calDate != DateTime.MinValue)
            {
                // Counts whole elapsed days, truncated: a calibration made 36 hours ago gives 1.
                return (int)(DateTime.UtcNow - calDate).TotalDays;
            }
            else
            {
                // This marker is what RunCalibration tests to detect a missing instrument inertia
                // calibration.
                return int.MaxValue;
            }
        }

        public double GetCalibrationDisplayValue(RheometerCalType calType)
        {
            switch (calType)
            {
                case RheometerCalType.INSTR_INERTIA:
                    return GetInstrumentInertiaDisplayValue();
                case RheometerCalType.GEOM_INERTIA:
                    return GetCalibrationValue(ArGeometryCalibrationState.Inertia);
                case RheometerCalType.GEOM_FRICTION:
                    return GetCalibrationValue(ArGeometryCalibrationState.BearingFriction);
            }
            // GEOM_ROTMAP and any other type have no display value and give 0.
            return 0;
        }

        public int GetCalibrationAgeBasedOnDate(RheometerCalType calType, bool waitForInstrumentResponse)
        {
            DateTime calDate = GetCalibrationDate(calType, waitForInstrumentResponse);
            if (calDate != DateTime.MinValue)
            {
                // Compares calendar dates instead of elapsed time: 23:00 yesterday to 01:00 today
                // gives 1 day, although only 2 hours passed.
                TimeSpan calAge = DateTime.UtcNow.Date - calDate.Date;
                return calAge.Days;
            }
            else
            {
                return int.MaxValue;
            }
        }

        private DateTime GetCalibrationDate(RheometerCalType calType, bool waitForInstrumentResponse)
        {
            DateTime calDate = DateTime.MinValue;

            switch (calType)
            {
                case RheometerCalType.GEOM_FRICTION:
                    calDate = GeomCalDatetime(ArGeometryCalibrationState.BearingFriction);
                    break;
                case RheometerCalType.GEOM_INERTIA:
                    calDate = GeomCalDatetime(ArGeometryCalibrationState.Inertia);
                    break;
                case RheometerCalType.GEOM_ROTMAP:
                    // When the instrument is not connected, no rotational mapping date is read, so
                    // the date stays MinValue.
                    if (arInstr.IsConnected)
                    {
                        RotationalMappingHandler rotMapHandler = arInstr.GetHandler("ARRotationalMapping") as RotationalMappingHandler;
                        rotMapHandler.ReadInitial();
                        // Without waiting, LastMappingDate is read right after the read is
                        // started, without waiting for it to finish.
                        if (waitForInstrumentResponse)
                        {
                            // Blocks the calling thread until the asynchronous initial read
                            // completes.
                            rotMapHandler.WaitForInitialReadToCompleteAsync().GetAwaiter().GetResult();
                        }
                        calDate = rotMapHandler.LastMappingDate;
                    }
                    break;
                case RheometerCalType.INSTR_INERTIA:
                    calDate = InstrumentSettings.InstrumentInertiaCalibrationDate;
                    break;
            }

            return calDate;
        }

        public bool CanCalibrate
        { 
            get 
            { 
                return true;             
            } 
        }
        #endregion

        private DateTime GeomCalDatetime(ArGeometryCalibrationState calType)
        {
            DateTime calDate = GeometryArHelper.GetCalibrationDate(calType, currentGeometry);
            return calDate;

        }

        private double GetCalibrationValue(ArGeometryCalibrationState calType)
        {
            return GeometryArHelper.GetCalibrationResultsDisplayValue(calType, currentGeometry);
        }

        private double GetInstrumentInertiaDisplayValue()
        {
            return VariablesManager.Instance
                .FindVariable(RheologyVariableConstants.Inertia)
                .ConvertToDisplay(
                    InstrumentSettings.InstrumentInertia,
                    ApplicationHelper.VariablesHandler.VariablePreferences,
                    null);
        }

        /// <summary>
        /// Exposes the instrument through its settings interface, after it is passed to
        /// CheckParameter.ForAsFailure.
        /// </summary>
        private IArInstrumentSettings InstrumentSettings
        {
            get
            {
                IArInstrumentSettings instrumentSettings = arInstr;
                CheckParameter.ForAsFailure(instrumentSettings, null);
                return instrumentSettings;
            }
        }

        /// <summary>
        /// Read from the instrument on each access, so geometry dates and values follow the
        /// geometry that is current at call time.
        /// </summary>
        private RheologyGeometry currentGeometry => arInstr.CurrentGeometry;
    }
}
