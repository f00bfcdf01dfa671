/*
 * Answers microscope settings queries for one still image, reading each live value from a
 * MicroscopeAccessory at the moment the property is read. Recording-specific values are fixed for
 * a single frame: SingleVideo type, one stored frame, and zero times, steps and locations. With no
 * microscope each live value reads 0 or false, and Gap reads NaN. GetGeometrySettings is the
 * exception: it calls into the microscope without checking.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    internal class SingleImageMetadata : IMicroscopeSettingsProvider
    {
        MicroscopeAccessory Microscope
        {
            get; set; 
        }

        public SingleImageMetadata(MicroscopeAccessory microscope)
        {
            Microscope = microscope;
        }

        public double FrameRate
        {
            get { return Microscope != null ? Microscope.FrameRate : 0; }
        }

        public double ExposureTime
        {
            get { return Microscope != null ? Microscope.ExposureTime : 0; }
        }

        public double Gain
        {
            get { return Microscope != null ? Microscope.Gain : 0; }
        }

        public int GainAuto
        {
            get { return Microscope != null ? (int)Microscope.GainAuto : 0; }
        }

        public MicroscopeVideoRecordingType RecordingType
        {
            get { return MicroscopeVideoRecordingType.SingleVideo; }
        }

        public double Illumination
        {
            get { return Microscope != null ? Microscope.Illumination : 0; }
        }

        /// <summary>
        /// Reads the speed from the microscope's Bucket only when the key is present, otherwise
        /// returns 0. The stored value must be a SuperValue for the cast to succeed.
        /// </summary>
        public double DhrSpeed
        {
            get
            {
                double speed = 0;
                if (Microscope != null)
                {
                    if (Microscope.Bucket.Contains(ARScalarIds.ArMicroscopeDhrSpeed))
                    {
                        speed = ((SuperValue)Microscope.Bucket[ARScalarIds.ArMicroscopeDhrSpeed]).GetDouble();
                    }
                }
                return speed;
            }
        }

        /// <summary>
        /// Takes the same DHR speed entry as DhrSpeed and converts it to a shear rate with the
        /// current instrument gap wrapped in a GapValue. A missing key returns 0 without calling
        /// the conversion.
        /// </summary>
        public double DhrShearRate
        {
            get
            {
                double shearRate = 0;
                if (Microscope != null)
                {
                    if (Microscope.Bucket.Contains(ARScalarIds.ArMicroscopeDhrSpeed))
                    {
                        var speed = ((SuperValue)Microscope.Bucket[ARScalarIds.ArMicroscopeDhrSpeed]).GetDouble();
                        shearRate = ArInstrumentConversion.VelocityToShearRate(speed, new GapValue(Gap), Microscope.Instrument);
                    }
                }
                return shearRate;
            }
        }

        /// <summary>
        /// Same pattern as DhrSpeed, using the counter-rotate speed key.
        /// </summary>
        public double CounterRotateSpeed
        {
            get
            {
                double speed = 0;
                if (Microscope != null)
                {
                    if (Microscope.Bucket.Contains(ARScalarIds.ArMicroscopeCounterRotateSpeed))
                    {
                        speed = ((SuperValue)Microscope.Bucket[ARScalarIds.ArMicroscopeCounterRotateSpeed]).GetDouble();
                    }
                }
                return speed;
            }
        }

        /// <summary>
        /// Mirrors DhrShearRate for counter-rotation; both read the gap through the Gap property,
        /// so they always use the same gap.
        /// </summary>
        public double CounterRotateShearRate
        {
            get
            {
                double shearRate = 0;
                if (Microscope != null)
                {
                    if (Microscope.Bucket.Contains(ARScalarIds.ArMicroscopeCounterRotateSpeed))
                    {
                        var speed = ((SuperValue)Microscope.Bucket[ARScalarIds.ArMicroscopeCounterRotateSpeed]).GetDouble();
                        shearRate = ArInstrumentConversion.VelocityToShearRate(speed, new GapValue(Gap), Microscope.Instrument);
                    }
                }
                return shearRate;
            }
        }

        /// <summary>
        /// NaN marks the case with no microscope. The shear-rate properties read Gap only when a
        /// microscope exists, so they never pass NaN to the conversion.
        /// </summary>
        public double Gap
        {
            get
            {
                if (Microscope != null)
                {
                    return Microscope.Instrument.InstrumentGap;
                }
                return double.NaN;
            }
        }

        /// <summary>
        /// A still image is one frame, so this count and the time, step and location values below
        /// are constants.
        /// </summary>
        public int StoredFrameCount
        {
            get { return 1; }
        }

        public double DelayTime
        {
            get { return 0; }
        }

        public double RecordingLength
        {
            get { return 0; }
        }

        public double TimeBetweenImages
        {
            get { return 0; }
        }

        public bool TimeLapseRecordingVideo
        {
            get { return false; }
        }

        public double ThreeDStackStepSize
        {
            get { return 0; }
        }

        public double ThreeDStackStepRecordingLength
        {
            get { return 0; }
        }

        public double ThreeDStackInitialLocation
        {
            get { return 0; }
        }

        public double ThreeDStackFinalLocation
        {
            get { return 0; }
        }

        /// <summary>
        /// Returns the calibration of whichever objective is selected at the time of the call, or 0
        /// without a microscope.
        /// </summary>
        public double ObjectiveCalibrationValue
        {
            get
            {
                var calibrationValue = 0D;
                if (Microscope != null)
                {
                    calibrationValue = Microscope.Objectives.SelectedCalibrationValue;
                }
                return calibrationValue;
            }
        }

        public double ObjectiveRadialPosition
        {
            get { return Microscope != null ? Microscope.ObjectiveRadialPosition : 0; }
        }

        public double FocusCorrectionFactor
        {
            get { return Microscope != null ? Microscope.FocusCorrectionFactor : 0; }
        }

        public bool PolarizationOn
        {
            get { return Microscope != null && Microscope.PolarizationOn; }
        }

        public int Filter
        {
            get { return Microscope != null ? Microscope.Filter : 0; }
        }

        public double InitialLocationOffset
        {
            get { return Microscope != null ? Microscope.InitialLocationOffset : 0; }
        }

        /// <summary>
        /// Requires a microscope. The diameter, angle and gap come straight from it.
        /// </summary>
        public CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType GetGeometrySettings(out double diameter, out double angle, out double gap)
        {
            return Microscope.GetGeometrySettings(out diameter, out angle, out gap);
        }
    }
}
