/*
 * Exposes the microscope settings recorded for one zone by reading them from a scalar pool, with
 * the results file supplying the geometry. Most members read a single scalar by id. For 3D stacks,
 * a per-stack counts scalar describes flat arrays of piezo positions and frame counts.
 * GetStartPositionForStack turns a stack number into an offset and a length within those arrays.
 * Shear rates and geometry settings need the results file's geometry. Without it they fall back to
 * the raw speed, or to zeros and a -1 type.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    internal class MicroscopeZoneWrapper : IMicroscopeSettingsProvider
    {
        /// <summary>
        /// May be null, and the geometry members check for that. When set, it is cast to
        /// IHasGeometry, so it must implement that interface or the cast throws.
        /// </summary>
        private IResultsFile ResultsFile { get; set; }
        private IScalarAccessor Scalars { get; set; }

        public MicroscopeZoneWrapper(IResultsFile resultsFile, ScalarPool scalars)
        {
            ResultsFile = resultsFile;
            // The same pool is passed as both arguments of the accessor.
            Scalars = new ScalarAccessor(scalars, scalars);
        }

        public double ThreeDStackCount
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscope3dStackCount);
            }
        }

        /// <summary>
        /// Reads this stack's slice of the flat piezo position array. The list is empty when the
        /// counts scalar has no entry for the stack, or when no piezo positions were stored.
        /// </summary>
        public List<double> Get3DStackPiezoPositions(int stackNumber)
        {
            int count;
            var position = GetStartPositionForStack(stackNumber, out count);

            var returnValue = new List<double>(count);
            if (Scalars.ContainsScalar(ARScalarIds.ArMicroscopePiezoPositions))
            {
                for (int i = 0; i < count; ++i)
                {
                    // The index is the stack's start offset plus i, so with counts [3,4,2], stack
                    // 1 reads indices 3 to 6.
                    returnValue.Add(Scalars.GetParameter(ARScalarIds.ArMicroscopePiezoPositions, i + position));
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Uses the same slicing as Get3DStackPiezoPositions, so frame count k of a stack shares
        /// its index with position k.
        /// </summary>
        public List<int> Get3DStackFrameCounts(int stackNumber)
        {
            int count;
            var position = GetStartPositionForStack(stackNumber, out count);

            var returnValue = new List<int>(count);
            if (Scalars.ContainsScalar(ARScalarIds.ArMicroscopeFrameCounts))
            {
                for (int i = 0; i < count; ++i)
                {
                    returnValue.Add(Scalars.GetIntParameter(ARScalarIds.ArMicroscopeFrameCounts, i + position));
                }
            }
            return returnValue;
        }

        public double FrameRate
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscopeFrameRate);
            }
        }

        public double ExposureTime
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscopeExposureTime);
            }
        }

        public double Gain
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscopeGain);
            }
        }

        public int GainAuto
        {
            get
            {
                return Scalars.GetIntParameter(ARScalarIds.ArMicroscopeGainAuto);
            }
        }
        
        public MicroscopeVideoRecordingType RecordingType
        {
            get
            {
                // The stored integer is cast straight to the enum, so the scalar must hold the
                // enum's numeric values.
                return (MicroscopeVideoRecordingType) Scalars.GetIntParameter(ARScalarIds.ArMicroscopeRecordingType);
            }
        }

        public double Illumination
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscopeIllumination);
            }
        }

        public double DhrSpeed
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscopeDhrSpeed);
            }
        }

        /// <summary>
        /// Converts DhrSpeed through the geometry and Gap. See VelocityToShearRate for what happens
        /// without a geometry.
        /// </summary>
        public double DhrShearRate
        {
            get
            {
                return VelocityToShearRate(DhrSpeed);
            }
        }

        public double CounterRotateSpeed
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscopeCounterRotateSpeed);
            }
        }

        public double CounterRotateShearRate
        {
            get
            {
                return VelocityToShearRate(CounterRotateSpeed);
            }
        }

        public double Gap
        {
            get
            {
                return Scalars.GetParameter(RheologyScalarIds.Gap);
            }
        } 

        public int StoredFrameCount
        {
            get
            {
                return Scalars.GetIntParameter(ARScalarIds.ArMicroscopeFrameCount);
            }
        }

        public double InitialLocationOffset
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscopeInitialLocationOffset);
            }
        }

        public double DelayTime
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscopeRecordingDelayTime);
            }
        }

        public double RecordingLength
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscopeRecordingLength);
            }
        }

        public double TimeBetweenImages
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscopeRecordingTimeLapse);
            }
        }

        public bool TimeLapseRecordingVideo
        {
            get
            {
                return Scalars.GetBoolParameter(ARScalarIds.ArMicroscopeRecordingTimeLapseImageOrVideo); 
            }
        }

        public double ThreeDStackStepSize
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscope3dStackStepSize);
            }
        }

        public double ThreeDStackStepRecordingLength
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscope3dStackStepRecordingLength);
            }
        }

        public double ThreeDStackInitialLocation
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscope3dStackInitialLocation);
            }
        }

        public double ThreeDStackFinalLocation
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscope3dStackFinalLocation);
            }
        }

        public double ObjectiveCalibrationValue
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscopeObjectiveCalibration);
            }
        }

        public double ObjectiveRadialPosition
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscopeObjectiveRadialPosition);
            }
        }

        public double FocusCorrectionFactor
        {
            get
            {
                return Scalars.GetParameter(ARScalarIds.ArMicroscopeFocusCorrectionFactor);
            }
        }

        public bool PolarizationOn
        {
            get
            {
                return Scalars.GetBoolParameter(ARScalarIds.ArMicroscopePolarizationOn);
            }
        }

        public int Filter
        {
            get
            {
                return Scalars.GetIntParameter(ARScalarIds.ArMicroscopeFilter);
            }
        }

        /// <summary>
        /// The outputs start at 0.0, so callers get defined values when no geometry is available.
        /// In that case the return value is the cast of -1, which serves as the no-geometry result.
        /// </summary>
        public GeometryType GetGeometrySettings(out double diameter, out double angle, out double gap)
        {
            diameter = 0.0;
            angle = 0.0;
            gap = 0.0;
            if (ResultsFile != null && ((IHasGeometry)ResultsFile).Geometry != null)
            {
                // The zone's Gap scalar is passed along with the geometry.
                return MicroscopeAccessory.GetGeometrySettings(((IHasGeometry)ResultsFile).Geometry, Gap, out diameter, out angle, out gap);
            }
            return (GeometryType)(-1);
        }

        /// <summary>
        /// Sums the per-stack counts before stackNumber to get that stack's offset, and returns the
        /// stack's own count in countThisStack. For example, counts [3,4,2] with stackNumber 2 give
        /// offset 7 and count 2, while stackNumber 3 gives offset 9 and count 0. Without the counts
        /// scalar, both values are 0.
        /// </summary>
        private int GetStartPositionForStack(int stackNumber, out int countThisStack)
        {
            int returnValue = 0;
            countThisStack = 0;
            if (Scalars.ContainsScalar(ARScalarIds.ArMicroscopeStackPositionsCounts))
            {
                for (int i = 0; i < stackNumber; ++i)
                {
                    // Counts missing for earlier stacks are skipped rather than failing.
                    if (i < Scalars.GetParameterCount(ARScalarIds.ArMicroscopeStackPositionsCounts))
                    {
                        returnValue += Scalars.GetIntParameter(ARScalarIds.ArMicroscopeStackPositionsCounts, i);
                    }
                }
                if (stackNumber < Scalars.GetParameterCount(ARScalarIds.ArMicroscopeStackPositionsCounts))
                {
                    countThisStack += Scalars.GetIntParameter(ARScalarIds.ArMicroscopeStackPositionsCounts, stackNumber);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Converts with ArInstrumentConversion, using the Gap scalar and the results file's
        /// geometry. With no results file, or a geometry that is not a RheologyGeometry, speed
        /// comes back unchanged, so the value is still a speed and not a shear rate.
        /// </summary>
        private double VelocityToShearRate(double speed)
        {
            var geometry = ResultsFile != null ? ((IHasGeometry)ResultsFile).Geometry as RheologyGeometry : null;
            if (geometry != null)
            {
                return ArInstrumentConversion.VelocityToShearRate(speed, new GapValue(Gap), geometry);
            }
            return speed;
        }
    }
}
