/*
 * Tracks one geometry calibration run on an AresG2Instrument: its current GeomCalState, active
 * mode, start time and last error. Setting GeomState is the one place a state change is traced and
 * pushed to OnCalStateChanged subscribers, and the IsCalibrating and IsCompletingCalibration flags
 * read that same field. Perform only records the start time and reports success, and Cancel
 * reports success without touching the state.
 */
#region Using directives
using System;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

#endregion

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    public class TartGeometryCalWrapper
    {
        public delegate void CalStateChanged(GeomCalState cs);

        private DateTime dtStart;
        private int calTime = 0;

        private GeomCalState geomState = GeomCalState.None;

        public TartGeometryCalWrapper(AresG2Instrument ares)
        {
            Ares = ares;
        }

        public bool IsCalibrating
        {
            get
            {
                return geomState == GeomCalState.Calibrate;
            }
        }

        /// <summary>
        /// True for both end states, so callers can tell that a run has finished whether it passed
        /// or failed.
        /// </summary>
        public bool IsCompletingCalibration
        {
            get
            {
                return geomState == GeomCalState.CalDone || geomState == GeomCalState.CalFailed;
            }
        }

        public int CalibrationTime
        {
            get
            {
                return calTime;
            }
        }

        public DateTime TimeStarted
        {
            get
            {
                return dtStart;
            }
        }

        public ushort ErrorCodeFromErrorState
        {
            get
            {
                // Shifts the LastError enum value into a range starting at 1000, so an error with
                // underlying value 5 gives 1005.
                return (ushort)(1000 + (int)LastError);
            }
        }

        public AresG2Instrument Ares { get; private set; }

        public RheologyGeometry InstrGeom { get; set; }

        public GeomCalState GeomState
        {
            get
            {
                return geomState;
            }
            set
            {
                geomState = value;

                // The trace includes ActiveCalMode, so it shows whatever mode is set when the
                // state changes.
                System.Diagnostics.Trace.WriteLine("TartGeometryCalWrapper.GeomState = " + geomState.ToString() + " ActiveCalMode: " + ActiveCalMode.ToString());

                // Subscribers are notified only after the field is updated, so a handler that
                // reads GeomState sees the new value.
                if (OnCalStateChanged != null)
                    OnCalStateChanged(geomState);
            }
        }

        public GeomCalMode ActiveCalMode { get; set; }

        public bool Perform(GeomCalMode calMode)
        {
            dtStart = DateTime.Now;
            return true;
        }

        public bool Cancel()
        {
            return true;
        }

        public LastErrorState LastError { get; private set; }

        public event CalStateChanged OnCalStateChanged;
    }
}
