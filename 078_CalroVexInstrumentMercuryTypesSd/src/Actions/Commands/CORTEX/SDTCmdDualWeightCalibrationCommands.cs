// The SDT cortex dual weight calibration get and set commands named in the file name, written
// from their caller (SDTCortexNode); the reply is SDTCmdGetDualWeightCalibrationResponse. The get
// id 0x03000009 is the substatus the SDT results file reads the dual weight record from; the set id
// 0x03010009 pairs with it as the other SDT set ids pair with their get ids.
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Asks the instrument for the dual weight calibration.
    /// </summary>
    public class SDTCmdGetDualWeightCalibrationCommand : MercuryCommand
    {
        public SDTCmdGetDualWeightCalibrationCommand() : base(0x03000009u, InstrumentCommandType.GetProperty, nameof(SDTCmdGetDualWeightCalibrationCommand))
        { }

        public override string ToString()
        {
            return nameof(SDTCmdGetDualWeightCalibrationCommand);
        }

        public override object Clone()
        {
            SDTCmdGetDualWeightCalibrationCommand command = new SDTCmdGetDualWeightCalibrationCommand();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }

    /// <summary>
    /// Sends a dual weight calibration; its field order matches SDTCmdGetDualWeightCalibrationResponse.ReadFromBinary.
    /// </summary>
    public class SDTCmdSetDualWeightCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        public SDTCmdSetDualWeightCalibrationCommand(IMercuryCalibration response = null)
            : base(0x03010009u, InstrumentCommandType.Action, nameof(SDTCmdSetDualWeightCalibrationCommand))
        {
            DualWeightList = new List<SDTDualWeightPoints>();
            if (response != null)
            {
                InitWithCalibration(response);
                return;
            }

            GUID = Guid.NewGuid();
        }

        public void InitWithCalibration(IMercuryCalibration response)
        {
            SDTCmdGetDualWeightCalibrationResponse calResponse = response as SDTCmdGetDualWeightCalibrationResponse;
            if (calResponse == null)
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO SDTCmdSetDualWeightCalibrationCommand COMMAND!");
            }

            DualWeightList = calResponse.DualWeightList;
            GUID = calResponse.GUID;
            TimeApplied = calResponse.TimeApplied;
        }

        public Guid GUID { get; set; }

        public List<SDTDualWeightPoints> DualWeightList { get; set; }

        public DateTime TimeApplied { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(GUID.ToByteArray());
            writer.Write(DualWeightList.Count);
            foreach (SDTDualWeightPoints point in DualWeightList)
            {
                writer.Write(point.Temperature);
                writer.Write(point.SampleWeight);
                writer.Write(point.ReferenceWeight);
            }
            if (instrumentVersion >= 2)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return nameof(SDTCmdSetDualWeightCalibrationCommand);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdSetDualWeightCalibrationCommand cmd = o as SDTCmdSetDualWeightCalibrationCommand;
            CheckParameter.ForAsFailure(cmd);

            GUID = cmd.GUID;
            DualWeightList = cmd.DualWeightList.Clone() as List<SDTDualWeightPoints>;
            TimeApplied = cmd.TimeApplied;
        }

        public override object Clone()
        {
            SDTCmdSetDualWeightCalibrationCommand clone = new SDTCmdSetDualWeightCalibrationCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
