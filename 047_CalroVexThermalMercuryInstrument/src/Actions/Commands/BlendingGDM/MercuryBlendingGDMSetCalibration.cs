/*
 * Builds a set-calibration request for one sensor and gas type and writes it after the base
 * command data. WriteToBinary writes three zero words, then the sensor, the gas type, the point
 * count, all keys, all values and zero padding. CopyFrom copies the table into a new dictionary,
 * and Clone is built on CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
   public class MercuryBlendingGDMSetCalibration : MercuryCommand
   {
      public MercuryBlendingGDMSetCalibration()
         : base(0x03017007, InstrumentCommandType.Set, "MercuryBlendingGDMSetCalibration")
      {
      }

      public uint SensorNumber { get; set; }
      public CalibrationGasType GasType { get; set; }

      /// <summary>
      /// Must be non-null before WriteToBinary, which reads its Count; since these are dictionary
      /// keys, no two points can share a key.
      /// </summary>
      public Dictionary<float, float> CalibrationPoints { get; set; }

      public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         base.WriteToBinary(writer, instrumentVersion);

         // This was time lsb/msb, and is not a field to worry about. 
         // Currently, we just write 0s into those fields and the 
         // firmware will assign a valid ones later.
         writer.Write((uint)0);
         writer.Write((uint)0);
         writer.Write((uint)0); //unused 

         writer.Write(SensorNumber);
         writer.Write((uint)GasType);
         writer.Write(CalibrationPoints.Count);

         // Both loops walk the same unchanged dictionary, so the i-th value written below belongs
         // to the i-th key written here.
         foreach (var point in CalibrationPoints)
         {
            writer.Write(point.Key);
         }
         foreach (var point in CalibrationPoints)
         {
            writer.Write(point.Value);
         }
         // Pads with two zero floats per missing point up to 25. With 3 points this adds 22 pairs,
         // so 3 + 3 + 44 = 50 floats are written; with more than 25 points no padding is written.
         for (int i = CalibrationPoints.Count; i < 25; i++)
         {
            writer.Write((float)0);
            writer.Write((float)0);
         }
      }

      public override string ToString()
      {
         return "MercuryBlendingGDMSetCalibration";
      }

      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);
         CheckParameter.ForNull(o);
         MercuryBlendingGDMSetCalibration ot = o as MercuryBlendingGDMSetCalibration;
         CheckParameter.ForAsFailure(ot);

         SensorNumber = ot.SensorNumber;
         GasType = ot.GasType;
         // A new dictionary is built from the source, so editing the copy's table leaves the
         // source unchanged.
         CalibrationPoints = ot.CalibrationPoints == null ? null : new Dictionary<float, float>(ot.CalibrationPoints);
      }

      public override object Clone()
      {
         MercuryBlendingGDMSetCalibration clone = new MercuryBlendingGDMSetCalibration();
         clone.CopyFrom(this);
         return clone;
      }
   }
}
