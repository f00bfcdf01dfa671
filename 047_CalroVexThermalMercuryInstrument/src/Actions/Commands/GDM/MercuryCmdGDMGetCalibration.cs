using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
    /// <summary>
    /// MercuryGDMSetCalibration
    /// Command used to set the GDM sensor calibration
    /// </summary>
    public class MercuryGDMSetCalibration : MercuryCommand
    {
        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryGDMSetCalibration()
            : base((uint)MercuryCommandsEnum.MercuryGDMCmdSetCalibration, InstrumentCommandType.Set, "MercuryGDMSetCalibration")
        {
        }

        /// <summary>
        /// The physical sensor number.
        /// </summary>
        public uint SensorNumber { get; set; }

        /// <summary>
        /// Gas Type.
        /// </summary>
        public CalibrationGasType GasType { get; set; }

        /// <summary>
        /// Calibration points for the sensor
        /// </summary>
        public Dictionary<float, float> CalibrationPoints { get; set; }

        #region Write to binary
        /// <summary>
        /// Write to Binary.
        /// Requires different implementation because legacy instrument software expects this command to have different structure.
        /// This structure matches the original first generation mercury.
        /// </summary>
        /// <param name="writer">BinaryWriter</param>
        /// <param name="instrumentVersion">InstrumentVersion</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Call Base
            base.WriteToBinary(writer, instrumentVersion);

            // Write three unused uints
            writer.Write((uint)0);
            // The three zero words hold fixed positions, so the sensor number always starts 12
            // bytes after the base fields. The layout that follows is: sensor uint, gas uint, int
            // count, all keys, all values, then zero pairs up to 25 entries. For example, 3 points
            // give 3 keys, 3 values and 22 zero pairs, which is 50 floats (200 bytes) after 24
            // bytes of header words. The key and value loops enumerate the same unchanged
            // dictionary, so the i-th key lines up with the i-th value. With more than 25 points
            // no padding is written and the block grows past 25 entries. A null CalibrationPoints
            // throws when its Count is read.
            writer.Write((uint)0);
            writer.Write((uint)0);

            // Write the sensor number
            writer.Write(SensorNumber);

            // Write the gas type
            writer.Write((uint)GasType);

            // Write actual count of calibration points.
            writer.Write(CalibrationPoints.Count);

            // Write flow rate keys first, this is what the original sw did
            foreach (KeyValuePair<float, float> flowRateResultPair in CalibrationPoints)
            {
                // Write flow rate key
                writer.Write(flowRateResultPair.Key);
            }

            // Write Sensor Values
            foreach (KeyValuePair<float, float> flowRateResultPair in CalibrationPoints)
            {
                // Write flow rate value
                writer.Write(flowRateResultPair.Value);
            }

            // Write out remaining structure members whether they are used or not, calibration points MUST be 25
            for (int unusedCount = CalibrationPoints.Count; unusedCount < 25; unusedCount++)
            {
                // Write Dummy Flow Rate Key
                writer.Write((float)0);

                // Write Dummy Sensor Value Key
                writer.Write((float)0);
            }
        }
        #endregion

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Calibration if ToString(), superceded here</returns>
        public override string ToString()
        {
            // The same fixed text is returned for every instance; the points themselves are not
            // shown.
            return "MercuryGDMSetCalibration";
        }

        /// <summary>
        /// CopyFrom - needed by Clone()
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            // A source of any other type gives null here, and ForAsFailure checks for that before
            // the fields are copied.
            MercuryGDMSetCalibration command = o as MercuryGDMSetCalibration;
            CheckParameter.ForAsFailure(command);

            SensorNumber = command.SensorNumber;
            GasType = command.GasType;
            // The calibration points are copied into a new dictionary, so the clone and the source
            // each hold their own set.
            CalibrationPoints = command.CalibrationPoints == null ? null : new Dictionary<float, float>(command.CalibrationPoints);
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone</returns>
        public override object Clone()
        {
            // The constructor sets the type id, Set kind and name; CopyFrom then brings over
            // SensorNumber, GasType and the shared points.
            MercuryGDMSetCalibration newCommand = new MercuryGDMSetCalibration();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }

    /// <summary>
    /// MercuryGDMGetCalibration
    /// Command used to get the Calibration Type command
    /// ID matches the original first generation mercury which is 0000000000011010 = 26
    /// </summary>
    public class MercuryGDMGetCalibration : MercuryCommand
    {
        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryGDMGetCalibration()
            : base((uint)MercuryCommandsEnum.MercuryGDMCmdGetCalibration, InstrumentCommandType.Get, "MercuryGDMGetCalibration")
        {
        }

        /// <summary>
        /// The physical sensor number.
        /// </summary>
        public uint SensorNumber { get; set; }

        /// <summary>
        /// Gas Type.
        /// </summary>
        public CalibrationGasType GasType { get; set; }

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Calibration if ToString(), superceded here</returns>
        public override string ToString()
        {
            // The same fixed text is returned for every instance; the sensor and gas are not
            // shown.
            return "MercuryGDMGetCalibration";
        }

        #region Write to binary
        /// <summary>
        /// WriteToBinary sends it to the UC
        /// Override because base uses reflection explicitly calls using IsClientBinaryField.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Call Base
            base.WriteToBinary(writer, instrumentVersion);

            // Write the sensor number
            writer.Write(SensorNumber);

            // Write the gas type
            writer.Write((uint)GasType);
        }
        #endregion

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone of this command</returns>
        public override object Clone()
        {
            // The constructor sets the type id, Get kind and name on the clone.
            MercuryGDMGetCalibration newCommand = new MercuryGDMGetCalibration();

            // Throws if the two instances differ in type, which guards against a derived type
            // using this Clone unchanged.
            CheckParameter.ForMismatchedType(newCommand, this);

            // Base state is copied here, then SensorNumber and GasType are copied as well.
            newCommand.CopyFrom(this);
            newCommand.SensorNumber = SensorNumber;
            newCommand.GasType = GasType;

            return newCommand;
        }
    }
}
