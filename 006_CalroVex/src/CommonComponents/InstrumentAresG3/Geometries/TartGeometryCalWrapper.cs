using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Holds the geometry calibration state of one ARES-G3 instrument, shared by the calibration
    /// sections of a geometry: which section owns it (ActiveCalMode), its state and last error.
    /// </summary>
    public class TartGeometryCalWrapper
    {
        public delegate void CalStateChanged(GeomCalState cs);

        private GeomCalState geomState = GeomCalState.None;

        public TartGeometryCalWrapper(AresG3Instrument ares)
        {
            Ares = ares;
        }

        public AresG3Instrument Ares { get; private set; }

        public RheologyGeometry InstrGeom { get; set; }

        /// <summary>
        /// Listeners are told on every assignment, even when the new state equals the old one.
        /// </summary>
        public GeomCalState GeomState
        {
            get
            {
                return geomState;
            }
            set
            {
                geomState = value;

                System.Diagnostics.Trace.WriteLine("TartGeometryCalWrapper.GeomState = " + geomState.ToString() + " ActiveCalMode: " + ActiveCalMode.ToString());

                if (OnCalStateChanged != null)
                    OnCalStateChanged(geomState);
            }
        }

        public GeomCalMode ActiveCalMode { get; set; }

        public LastErrorState LastError { get; private set; }

        /// <summary>
        /// Notification code of the last error: 1000 plus the LastError value.
        /// </summary>
        public ushort ErrorCodeFromErrorState
        {
            get
            {
                return (ushort)(1000 + (int)LastError);
            }
        }

        public event CalStateChanged OnCalStateChanged;
    }
}
