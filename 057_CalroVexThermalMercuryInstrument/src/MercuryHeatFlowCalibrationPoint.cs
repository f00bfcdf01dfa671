/*
 * Holds one heat-flow calibration point as three floats (Temperature, ECurve, Baseline) and
 * supports copying. Clone builds an empty point and fills it through CopyFrom, so both paths share
 * one copy routine.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public class MercuryHeatFlowCalibrationPoint : ICloneable, IDeepCopyableFrom
    {
        public float Temperature { get; set; }
        public float ECurve { get; set; }
        public float Baseline { get; set; }

        #region IDeepCopyableFrom Members

        /// <summary>
        /// Runs both CheckParameter checks before any field is assigned, then copies the three
        /// floats; they are value types, so the copy shares nothing with the source afterwards.
        /// </summary>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            var srcAsMercuryHeatFlowCalibrationPoint = o as MercuryHeatFlowCalibrationPoint;
            CheckParameter.ForAsFailure(srcAsMercuryHeatFlowCalibrationPoint, null);
            Temperature = srcAsMercuryHeatFlowCalibrationPoint.Temperature;
            ECurve = srcAsMercuryHeatFlowCalibrationPoint.ECurve;
            Baseline = srcAsMercuryHeatFlowCalibrationPoint.Baseline;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            var cloneInstance = new MercuryHeatFlowCalibrationPoint();
            cloneInstance.CopyFrom(this);
            return cloneInstance;
        }

        #endregion
    }
}
