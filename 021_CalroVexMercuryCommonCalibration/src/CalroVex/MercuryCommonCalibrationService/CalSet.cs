/*
 * Keeps one calibration set and round-trips it through a binary stream. FastWrite and the
 * BinaryReader constructor must keep the same field order, because the reader trusts the stored
 * count and reads each GUID as exactly 16 bytes. Only Name raises PropertyChanged. Type and the
 * dictionary reference are fixed once constructed, though entries can still be added or removed.
 * AreCalibrationsEqual compares in one direction only, so a set equals any dictionary that holds
 * all of its entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using CalroVex.MercuryCommonCalibrationService.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonCalibrationService
{
    /// <summary>
    /// A named calibration set: the GUID of the calibration used for each calibration type.
    /// Layout written by FastWrite and read by the BinaryReader constructor: Int32 set type,
    /// the name, an Int32 count, then for each entry an Int32 calibration type and the 16 GUID
    /// bytes.
    /// </summary>
    public class CalSet : ICalSet
    {
        private string _name;

        public CalSet(CalSetType type, string name)
            : this(type, name, null)
        {
        }

        public CalSet(CalSetType type, string name, Dictionary<CalibrationTypes, Guid> calibrations)
        {
            Type = type;
            _name = name;
            // A null dictionary becomes an empty one, so Calibrations is never null and FastWrite
            // then writes a count of 0.
            Calibrations = calibrations ?? new Dictionary<CalibrationTypes, Guid>();
        }

        public CalSet(BinaryReader reader)
        {
            Type = (CalSetType)reader.ReadInt32();
            // ReadString reads the length-prefixed string that BinaryWriter.Write(string)
            // produces; FastWrite writes an empty string for a null name, so a null name reads
            // back as empty.
            _name = reader.ReadString();
            int count = reader.ReadInt32();
            Calibrations = new Dictionary<CalibrationTypes, Guid>();
            for (int i = 0; i < count; i++)
            {
                CalibrationTypes type = (CalibrationTypes)reader.ReadInt32();
                // Indexer assignment means a calibration type repeated in the stream keeps its
                // last GUID instead of throwing.
                Calibrations[type] = new Guid(reader.ReadBytes(16));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Name"));
            }
        }

        public CalSetType Type { get; }

        public Dictionary<CalibrationTypes, Guid> Calibrations { get; }

        public bool AreCalibrationsEqual(Dictionary<CalibrationTypes, Guid> calibrations)
        {
            if (calibrations == null)
            {
                return false;
            }
            // Only this set's entries are checked: with this set {A: g1} and the argument {A: g1,
            // B: g2} the result is true, and an empty set matches any non-null dictionary.
            foreach (KeyValuePair<CalibrationTypes, Guid> calibration in Calibrations)
            {
                Guid guid;
                if (!calibrations.TryGetValue(calibration.Key, out guid) || guid != calibration.Value)
                {
                    return false;
                }
            }
            return true;
        }

        public void FastWrite(BinaryWriter writer, object o)
        {
            writer.Write((int)Type);
            writer.Write(_name ?? string.Empty);
            writer.Write(Calibrations.Count);
            foreach (KeyValuePair<CalibrationTypes, Guid> calibration in Calibrations)
            {
                writer.Write((int)calibration.Key);
                writer.Write(calibration.Value.ToByteArray());
            }
        }
    }
}
