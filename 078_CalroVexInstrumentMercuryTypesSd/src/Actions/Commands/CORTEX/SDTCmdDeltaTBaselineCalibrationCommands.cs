// The SDT cortex delta T baseline calibration get and set commands named in the file name,
// written from their caller (SDTCortexNode); the reply is SDTCmdGetDeltaTBaselineCalibrationResponse.
// The get id 0x0300000A is the substatus the SDT results file reads the delta T record from; the
// set id 0x0301000A pairs with it as the other SDT set ids pair with their get ids.
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Asks the instrument for the delta T baseline calibration.
    /// </summary>
    public class SDTCmdGetDeltaTBaselineCalibrationCommand : MercuryCommand
    {
        public SDTCmdGetDeltaTBaselineCalibrationCommand() : base(0x0300000Au, InstrumentCommandType.GetProperty, nameof(SDTCmdGetDeltaTBaselineCalibrationCommand))
        { }

        public override string ToString()
        {
            return nameof(SDTCmdGetDeltaTBaselineCalibrationCommand);
        }

        public override object Clone()
        {
            SDTCmdGetDeltaTBaselineCalibrationCommand command = new SDTCmdGetDeltaTBaselineCalibrationCommand();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }

    /// <summary>
    /// Sends a delta T baseline calibration: GUID, point count, then each temperature/baseline
    /// pair of the list, then the time applied from version 2.
    /// </summary>
    public class SDTCmdSetDeltaTBaselineCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        public SDTCmdSetDeltaTBaselineCalibrationCommand(IMercuryCalibration response = null)
            : base(0x0301000Au, InstrumentCommandType.Action, nameof(SDTCmdSetDeltaTBaselineCalibrationCommand))
        {
            CalPoints = new List<SdtDeltaTBaselineValues>();
            if (response != null)
            {
                InitWithCalibration(response);
                return;
            }

            GUID = Guid.NewGuid();
        }

        public void InitWithCalibration(IMercuryCalibration response)
        {
            SDTCmdGetDeltaTBaselineCalibrationResponse calResponse = response as SDTCmdGetDeltaTBaselineCalibrationResponse;
            if (calResponse == null)
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO SDTCmdSetDeltaTBaselineCalibrationCommand COMMAND!");
            }

            NumberofPoints = calResponse.NumberofPoints;
            CalPoints = calResponse.CalPoints;
            GUID = calResponse.GUID;
            TimeApplied = calResponse.TimeApplied;
        }

        public Guid GUID { get; set; }

        public int NumberofPoints { get; set; }

        public List<SdtDeltaTBaselineValues> CalPoints { get; set; }

        public DateTime TimeApplied { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(GUID.ToByteArray());
            writer.Write(NumberofPoints);
            foreach (SdtDeltaTBaselineValues point in CalPoints)
            {
                writer.Write(point.Temp);
                writer.Write(point.Baseline);
            }
            if (instrumentVersion >= 2)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return nameof(SDTCmdSetDeltaTBaselineCalibrationCommand);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdSetDeltaTBaselineCalibrationCommand cmd = o as SDTCmdSetDeltaTBaselineCalibrationCommand;
            CheckParameter.ForAsFailure(cmd);

            GUID = cmd.GUID;
            NumberofPoints = cmd.NumberofPoints;
            CalPoints = cmd.CalPoints.Clone() as List<SdtDeltaTBaselineValues>;
            TimeApplied = cmd.TimeApplied;
        }

        public override object Clone()
        {
            SDTCmdSetDeltaTBaselineCalibrationCommand clone = new SDTCmdSetDeltaTBaselineCalibrationCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
