/*
 * Defines a humidity verification standard built on MercuryStandard. It holds a default and a user
 * deliquescence point plus a built-in table of salt defaults. Write emits the base data, a legacy
 * "Versioned" marker with version 1, and the user point. ReadFromBinary reverses that order after
 * the base read. It accepts data with or without the marker and then restores the default point
 * from the table by Standard. Clone and CopyFrom keep both points in step under a lock on Key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Marks itself as MercuryHumidityVerification and stores one user-adjustable point against a
    /// fixed default.
    /// </summary>
    public class MercuryHumidityStandard : MercuryStandard
    {
        public float HighHumidityLimit { get; set; }

        public float LowHumidityLimit { get; set; }

        #region New Properties added in Version 1.

        public float DefaultDeliquescencePoint { get; set; }
        public float UserDeliquescencePoint { get; set; }

        /// <summary>
        /// Compares floats exactly. After ReadFromBinary, a Custom standard, or one missing from
        /// DefaultHumidityVerificationList, has default equal to user, so this reports false.
        /// </summary>
        public bool HasUserModifiedDeliquescencePoint => DefaultDeliquescencePoint != UserDeliquescencePoint;

        #endregion
        #region  CONSTANT

        /// <summary>
        /// Built-in defaults, one per salt enum value; ReadFromBinary takes the first entry whose
        /// Standard matches to rebuild DefaultDeliquescencePoint, since that value is never
        /// written.
        /// </summary>
        public static List<MercuryHumidityStandard> DefaultHumidityVerificationList = new List<MercuryHumidityStandard>
        {
            new MercuryHumidityStandard(DefaultStandardsEnum.LithiumChloride, Resources.LithiumChloride, 11.3f),
            new MercuryHumidityStandard(DefaultStandardsEnum.MagnesiumChloride, Resources.MagnesiumChloride, 32.8f),
            new MercuryHumidityStandard(DefaultStandardsEnum.SodiumBromide, Resources.SodiumBromide, 57.6f),
            new MercuryHumidityStandard(DefaultStandardsEnum.PotassiumIodide, Resources.PotassiumIodide, 68.9f),
            new MercuryHumidityStandard(DefaultStandardsEnum.SodiumChloride, Resources.SodiumChloride, 75.3f),
            new MercuryHumidityStandard(DefaultStandardsEnum.PotassiumChloride, Resources.PotassiumChloride, 84.2f),
            new MercuryHumidityStandard(DefaultStandardsEnum.PotassiumNitrate, Resources.PotassiumNitrate, 93.6f),
        };
        #endregion

        #region Private

        /// <summary>
        /// The marker ReadFromBinary looks for. The leading tab has value 9, the length of
        /// "Versioned", which is how a length-prefixed string begins.
        /// </summary>
        private static readonly byte[] VersionedStringBytes = new byte[]
        {
            (byte) '\t',
            (byte) 'V',
            (byte) 'e',
            (byte) 'r',
            (byte) 's',
            (byte) 'i',
            (byte) 'o',
            (byte) 'n',
            (byte) 'e',
            (byte) 'd'
        };

        #endregion

        /// <summary>
        /// User point starts equal to the default, so HasUserModifiedDeliquescencePoint is false
        /// until it is changed.
        /// </summary>
        public MercuryHumidityStandard(DefaultStandardsEnum standard, string userName, float defaultDeliquescencePoint)
            : base(standard, userName)
        {
            StandardType = MercuryStandardType.MercuryHumidityVerification;
            DefaultDeliquescencePoint = defaultDeliquescencePoint;
            UserDeliquescencePoint = DefaultDeliquescencePoint;
        }

        /// <summary>
        /// Used by Clone and by readers that fill the object through ReadFromBinary.
        /// </summary>
        public MercuryHumidityStandard()
        {
        }

        /// <summary>
        ///  Inherited method used to write this MercuryHumidityStandard to a binary file.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            // Get or create an EntityId for writing this specific object.
            var entityId = writer.GetNextEntityId(entityIdToUse);

            // Write values to the file.
            base.Write(writer, context, entityId);

            // Must use the same versioned string and typeid that MercuryTemperatureKCell and MercuryHumidityVerification uses.
            writer.WriteLegacyFormatOnly("Versioned");
            // ReadFromBinary reads this version number and discards it; only the marker's presence
            // matters for this class.
            writer.WriteLegacyFormatOnly(1);
            // Only the user point is stored; the default comes back from the table on read.
            writer.WriteField(entityId, Fields.UserDeliquescencePoint, UserDeliquescencePoint, TargetFormatFlags.TriFile);

            return entityId;
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Saved so any bytes consumed while probing for the marker can be given back.
            long baseStreamPosition = reader.BaseStream.Position;

            try // Needed to handle automation sequence files.
            {
                if (reader.ReadBytes(VersionedStringBytes.Length).SequenceEqual(VersionedStringBytes))
                {
                    // Skips the version int that follows the marker.
                    reader.ReadInt32();
                }
                else
                {
                    // No marker: rewind so the float below is read straight after the base data.
                    reader.BaseStream.Position = baseStreamPosition;
                }
            }
            catch (Exception)
            {
                // Added for safe parsing of wrong time machine files.
                //   It has the Version string but not the version. We want to make sure that it doesnt change the read position (BUG : 23671)
                reader.BaseStream.Position = baseStreamPosition;
            }

            // Default is first set equal to user, which keeps the value for Custom standards or
            // ones not in the table. Example: SodiumBromide read as 60.0 gets default 57.6 and
            // reports modified. A Custom standard read as 60.0 reports unmodified.
            UserDeliquescencePoint = reader.ReadSingle();
            DefaultDeliquescencePoint = UserDeliquescencePoint;

            if (Standard != DefaultStandardsEnum.Custom)
            {
                var def = DefaultHumidityVerificationList.FirstOrDefault(x => x.Standard == Standard);
                if (def != null)
                {
                    DefaultDeliquescencePoint = def.DefaultDeliquescencePoint;
                }
            }
        }

        public override object Clone()
        {
            // CopyFrom takes the same lock again on the same thread, which a C# lock allows.
            lock (Key)
            {
                var result = new MercuryHumidityStandard();
                result.CopyFrom(this);
                return result;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // Base fields are copied before the type check, so an argument of another type
                // fails only after base copying has run.
                base.CopyFrom(o);
                CheckParameter.ForNull(o);
                var m = o as MercuryHumidityStandard;
                CheckParameter.ForAsFailure(m);
                DefaultDeliquescencePoint = m.DefaultDeliquescencePoint;
                UserDeliquescencePoint = m.UserDeliquescencePoint;
            }
        }
    }
}
