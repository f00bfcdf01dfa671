/*
 * Declares gap and normal-force operations over the instrument link: reading and sending the gap
 * and its temperature compensation, normal-force control, and head moves. Most members report the
 * exchange as an ActualCommsError. Reads return a CommsReply or pass the value back through an out
 * parameter, so a caller checks the error before trusting the value. CommsRequestFlags let each
 * request be shaped, and several members default them to CommsRequestFlags.None.
 */
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
    public interface IArGapControlBackground
    {
        /// <summary>
        /// The default of true means a caller who passes no argument also asks for the normal-force
        /// control part to be refreshed.
        /// </summary>
        void ForceUpdate(bool updateNormalForceControl = true);
        void ForceUpdateNormalForce(double tolerance, double gapChangeLimitDown, double gapChangeLimitUp);

        ActualCommsError InvalidateZeroPoint(CommsRequestFlags flags);

        CommsReply<bool> IsControlNormalForceActive(CommsRequestFlags flags);
        ActualCommsError SendNormalForceControl(AutoTensionMode mode, TensionOrCompression tensionOrCompression, double normalForce, double normalForceTolerance, double gapChangeLimitDown, double gapChangeLimitUp, ControlNormalForceOptions options, CommsRequestFlags flags = CommsRequestFlags.None);

        CommsReply<GapValue> ReadGap();
        CommsReply<GapValue> ReadGap(CommsRequestFlags flags);
        CommsReply<GapValue> ReadGap(string gapCommand, CommsRequestFlags flags);
        ActualCommsError SendGap(double gap, CommsRequestFlags flags = CommsRequestFlags.None);
        /// <summary>
        /// Takes its parameters by ref, so the implementation can write back into the caller's
        /// SendGapParameters variable; read that variable after the call, not a copy made before
        /// it.
        /// </summary>
        void SendGapAndWait(ref SendGapParameters parameters);

        ActualCommsError ReadGapTemperatureCompensationEnabled(CommsRequestFlags flags, out bool enabled);
        ActualCommsError SendGapTemperatureCompensationEnabled(bool enabled, CommsRequestFlags flags);
        ActualCommsError SendGapTemperatureCompensationEnabled(CommsRequestFlags flags);
        ActualCommsError ReadGapTemperatureCompensation(CommsRequestFlags flags, out double gapTemperatureCompensation);
        ActualCommsError SendGapTemperatureCompensation(CommsRequestFlags flags);
        ActualCommsError SendGapTemperatureCompensation(double gapTemperatureCompensation, CommsRequestFlags flags);

        ActualCommsError SendGapMonitorOff(GapMonitorOffSetting settings);
        ActualCommsError SendSampleCompressionMode(SampleCompressionMode mode);
        ActualCommsError SendSampleCompressionNormalForce(double normalForce);

        ActualCommsError ZeroGap(bool allowUserMovement, ZeroGapRaiseHeadAction raiseHeadAction);
        ActualCommsError RaiseHead(bool doWait);
        ActualCommsError GoToCurrentGeometryGap(bool doWait);
        ActualCommsError GoToCurrentGeometryTrimGap(bool doWait);
        ActualCommsError ReduceGapUntilNormalForceOrTimeOut(double normalForce, double timeoutTimeSeconds);
        ActualCommsError SetNormalForceAndWait(TensionOrCompression movingDirection, double normalForce, double maxGapChangeDown, double maxGapChangeUp, double tolerance, string waitStatusText);
    }
}
