/*
 * Builds an action command with the code 0x03010006u that carries a heat flow calibration. It is
 * filled from a SDTCmdGetHeatFlowCalibrationResponse, taking that response's identifier, points
 * and applied time. Without one, it starts with an empty list and a new random identifier.
 * WriteToBinary lays the data out after the base command bytes in the order the response's
 * ReadFromBinary parses: 16 identifier bytes, a 32-bit count, three floats per point and, for
 * version 2 and later, the timestamp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    public class SDTCmdSetHeatFlowCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        public SDTCmdSetHeatFlowCalibrationCommand(IMercuryCalibration response = null)
            : base(0x03010006u, InstrumentCommandType.Action, "SDTCmdSetHeatFlowCalibrationCommand")
        {
            ListOfCalibrationPoints = new System.Collections.Generic.List<MercuryHeatFlowCalibrationPoint>();
            // When a calibration is given, the GUID comes from it and no new identifier is
            // generated.
            if (response != null)
            {
                InitWithCalibration(response);
                return;
            }

            // A random identifier is made only when no calibration is supplied, as when Clone
            // calls the parameterless constructor.
            GUID = Guid.NewGuid();
        }

        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Any other IMercuryCalibration, including the weight response, is rejected; a null
            // argument also fails this test and throws.
            if (!(response is SDTCmdGetHeatFlowCalibrationResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO SDTCmdSetHeatFlowCalibrationCommand COMMAND!");
            }
            SDTCmdGetHeatFlowCalibrationResponse calResponse = (response as SDTCmdGetHeatFlowCalibrationResponse);

            // The list is assigned by reference, so later changes to the response's points also
            // show in this command.
            this.ListOfCalibrationPoints = calResponse.ListOfCalibrationPoints;
            this.GUID = response.GUID;
            // A response read at version 1 supplies the default DateTime here.
            this.TimeApplied = calResponse.TimeApplied;
        }

        public Guid GUID { get; set; }

        public List<MercuryHeatFlowCalibrationPoint> ListOfCalibrationPoints { get; set; }

        #region IBinaryReadWrite Methods

        #region Binary Constructor and IBinaryReadWrite methods

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Base mercury commnd
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write(this.GUID.ToByteArray());

            // Count is an int, so BinaryWriter writes 4 bytes, the same width the response reads
            // back as UInt32.
            writer.Write(ListOfCalibrationPoints.Count);

            // Each point writes 12 bytes in Temperature, ECurve, Baseline order; three points take
            // 36 bytes.
            foreach (var calPoint in this.ListOfCalibrationPoints)
            {
                writer.Write(calPoint.Temperature);
                writer.Write(calPoint.ECurve);
                writer.Write(calPoint.Baseline);
            }

            // No timestamp is written below version 2, which matches the version test the response
            // uses when reading.
            if (instrumentVersion >= 2)
            {
                writer.Write(this.TimeApplied.ToBinary());
            }
        }

        #endregion Binary Constructor and IBinaryReadWrite methods

        #endregion IBinaryReadWrite Methods

        #region IMercuryCalibration Methods

        public override string ToString()
        {
            return "SDTCmdGetHeatFlowCalibrationResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            SDTCmdSetHeatFlowCalibrationCommand cmd = o as SDTCmdSetHeatFlowCalibrationCommand;
            CheckParameter.ForAsFailure(cmd);

            // The identifier is rebuilt from its bytes, which gives an equal Guid.
            GUID = new Guid(cmd.GUID.ToByteArray());
            ListOfCalibrationPoints.Clear();
            ListOfCalibrationPoints = cmd.ListOfCalibrationPoints.Clone() as List<MercuryHeatFlowCalibrationPoint>;
            TimeApplied = cmd.TimeApplied;
        }

        public override object Clone()
        {
            // The constructor first makes a new identifier, and CopyFrom then overwrites it with
            // the source's.
            SDTCmdSetHeatFlowCalibrationCommand clone = new SDTCmdSetHeatFlowCalibrationCommand();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion IMercuryCalibration Methods

        public DateTime TimeApplied { get; set; }
    }
}
