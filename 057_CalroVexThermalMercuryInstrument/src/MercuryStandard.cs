/*
 * Holds calibration standards and coin cell rules for them. CoinCellReferenceStandards drops
 * excluded built-in standards from lists and picks a fallback, preferring Indium.
 * CoinCellTemperatureCalLimits turns a melt temperature, pan type and ramp rate into procedure and
 * analysis temperature windows. MercuryTemperatureKCellStandard keeps default and user temperature
 * and enthalpy plus a Curie flag. Its DefaultTempCal table restores defaults by Standard after
 * reading. Write and ReadFromBinary share a layout: base data, an optional "Versioned" marker with
 * version 2, then temperature, enthalpy and, from version 2, the Curie flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    ///     CoinCell standards policy: <see cref="DefaultStandardsEnum.Cyclopentane"/> and
    ///     <see cref="DefaultStandardsEnum.Aluminum"/> are excluded from coin cell always.
    /// </summary>
    public static class CoinCellReferenceStandards
    {
        /// <summary>
        /// Enum values that IsExcluded rejects; Filter and FilterStandards drop matching entries.
        /// </summary>
        private static readonly DefaultStandardsEnum[] ExcludedStandards =
        {
            DefaultStandardsEnum.Cyclopentane,
            DefaultStandardsEnum.Aluminum,
        };

        /// <summary> Whether <paramref name="standard"/> is excluded for coin cell configurations. </summary>
        public static bool IsExcluded(DefaultStandardsEnum standard)
        {
            return ExcludedStandards.Contains(standard);
        }

        /// <summary> Whether <paramref name="standard"/> is a known <see cref="MercuryStandard"/> with an excluded enum value. </summary>
        public static bool IsExcluded(MercuryStandard standard)
        {
            // Null gives false, and Custom is never excluded even if its enum matched, so only
            // built-in standards are filtered.
            return standard != null
                && standard.Standard != DefaultStandardsEnum.Custom
                && IsExcluded(standard.Standard);
        }

        /// <summary> Returns the temperature standards that are not excluded for coin cell. </summary>
        public static List<MercuryTemperatureKCellStandard> Filter(IEnumerable<MercuryTemperatureKCellStandard> source)
        {
            // A null source gives an empty list, and null items are dropped along with excluded
            // ones.
            return (source ?? Enumerable.Empty<MercuryTemperatureKCellStandard>())
                .Where(x => x != null && !IsExcluded(x))
                .ToList();
        }

        /// <summary> Returns the standards that are not excluded for coin cell. </summary>
        public static List<MercuryStandard> FilterStandards(IEnumerable<MercuryStandard> source)
        {
            return (source ?? Enumerable.Empty<MercuryStandard>())
                .Where(x => x != null && !IsExcluded(x))
                .ToList();
        }

        /// <summary>
        ///     Picks a fallback standard (prefers Indium, else first candidate).
        /// </summary>
        public static MercuryStandard ResolveFallback(IReadOnlyList<MercuryStandard> available)
        {
            // A null or empty list gives null. Otherwise Indium is chosen when present, else the
            // first item whatever its kind.
            var preferred = available?.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.Indium);

            return preferred ?? available?.FirstOrDefault();
        }
    }

    /// <summary>
    /// Temperatures in °C. The capsule values are larger than the aluminum ones.
    /// </summary>
    public static class CoinCellTemperatureCalLimits
    {
        public const float CalibrationDefaultRampRateCPerMin = 2f;
        public const double AnalysisLeftOffsetC = 10d;
        public const double LeftOffsetC = 10d;
        public const double ProcedureOffsetAluminum20mmC = 50d;
        public const double ProcedureOffsetCapsuleC = 75d;
        public const float AdamantaneProcedureLowerLimitC = -80f;
        public const double AnalysisRightOffsetLowRampAluminumC = 30d;
        public const double AnalysisRightRampMultiplierAluminum = 6d;
        public const double AnalysisRightOffsetLowRampCapsuleC = 40d;
        public const double AnalysisRightRampMultiplierCapsule = 8d;
        public const double LowRampThresholdCPerMin = 5d;

        /// <summary>
        /// Window is melt ± pan offset. Example: Indium 156.598 in StandardCapsule (offset 75)
        /// gives 81.598 to 231.598. Adamantane always gets a fixed lower limit of -80. Pan types
        /// other than the three listed throw.
        /// </summary>
        public static void GetProcedureLimits(float meltTempC, MercuryPanTypesEnum panType,
            DefaultStandardsEnum standard, out float lowerC, out float upperC)
        {
            double offset = GetProcedureOffsetC(panType);
            upperC = meltTempC + (float)offset;
            lowerC = standard == DefaultStandardsEnum.Adamantane
                ? AdamantaneProcedureLowerLimitC
                : meltTempC - (float)offset;
        }

        /// <summary>
        /// Any pan that is not a capsule uses the aluminum values and does not throw here. The ramp
        /// is given per second and converted to per minute.
        /// </summary>
        public static double GetAnalysisRightLimitC(float meltTempC, double rampRateDegPerSec,
            MercuryPanTypesEnum panType)
        {
            bool isCapsule = panType == MercuryPanTypesEnum.CyclingCapsule ||
                             panType == MercuryPanTypesEnum.StandardCapsule;
            double lowRampOffset = isCapsule ? AnalysisRightOffsetLowRampCapsuleC : AnalysisRightOffsetLowRampAluminumC;
            double rampMultiplier = isCapsule ? AnalysisRightRampMultiplierCapsule : AnalysisRightRampMultiplierAluminum;
            double rampRateCPerMin = rampRateDegPerSec * 60d;

            // Below 5 °C/min a fixed offset is added; at 5 or above the offset scales with ramp.
            // At exactly 5 the two agree: aluminum 6×5=30, capsule 8×5=40. Example: aluminum at 10
            // °C/min gives melt+60.
            if (rampRateCPerMin < LowRampThresholdCPerMin)
            {
                return meltTempC + lowRampOffset;
            }

            return meltTempC + rampMultiplier * rampRateCPerMin;
        }

        private static double GetProcedureOffsetC(MercuryPanTypesEnum panType)
        {
            switch (panType)
            {
                case MercuryPanTypesEnum.ClassicAluminum20mm:
                    return ProcedureOffsetAluminum20mmC;
                case MercuryPanTypesEnum.CyclingCapsule:
                case MercuryPanTypesEnum.StandardCapsule:
                    return ProcedureOffsetCapsuleC;
                default:
                    throw new ArgumentOutOfRangeException(nameof(panType), panType,
                        "Coin Cell procedure limits require ClassicAluminum20mm, CyclingCapsule, or StandardCapsule.");
            }
        }
    }

    /// <summary>
    /// A temperature calibration standard whose user temperature and enthalpy can differ from
    /// built-in defaults.
    /// </summary>
    public class MercuryTemperatureKCellStandard : MercuryStandard
    {
        public float DefaultTemperature { get; set; }
        public float DefaultEnthalpy { get; set; }
        public float UserTemperature { get; set; }
        public float UserEnthalpy { get; set; }

        /// <summary>
        /// Exact float compare.
        /// </summary>
        public bool HasUserModifiedTemp
        {
            get { return DefaultTemperature != UserTemperature; }
        }

        public bool HasUserModifiedEnthalpy
        {
            get
            {
                // NaN marks an unknown enthalpy; such a standard never counts as having a modified
                // enthalpy.
                if (float.IsNaN(DefaultEnthalpy))
                {
                    return false;
                }

                return !DefaultEnthalpy.Equals(UserEnthalpy);
            }
        }

        /// <summary>
        /// Built-in defaults. Entries built without an enthalpy get NaN, and the last six are
        /// flagged as Curie points. ReadFromBinary looks up defaults here by Standard.
        /// </summary>
        public static List<MercuryTemperatureKCellStandard> DefaultTempCal =
            new List<MercuryTemperatureKCellStandard>
        {
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Indium, Resources.Indium, 156.598f, 28.71f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Cyclopentane, Resources.Cyclopentane, -93.5f,
                8.6f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Adamantane, Resources.Adamantane, -65.54f,
                20.57f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Mercury, Resources.Mercury, -38.83f, 11.44f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Water, Resources.Water, 0.01f,
                335f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Tin, Resources.Tin, 231.93f, 60.6f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Lead, Resources.Lead, 327.5f, 23.1f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Zinc, Resources.Zinc, 419.53f, 108f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Silver, Resources.Silver, 961.93f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Gold, Resources.Gold, 1064.43f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Aluminum, Resources.Aluminum,
                660.33f, 400.1f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Alumel, Resources.Alumel, 152.6f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Nickel, Resources.Nickel, 358.2f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Ni83Co17, Resources.Ni83Co17, 554.4f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Ni63Co37, Resources.Ni63Co37, 746.4f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Ni37Co63, Resources.Ni37Co63, 930.8f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Cobalt, Resources.Cobalt, 1116f, true)
        };

        #region New Properties added in Version 2.

        /// <summary>
        /// Only present in data written with version 2 or later; older data reads as false.
        /// </summary>
        public bool IsCurie { get; set; }
        #endregion

        #region Private

        /// <summary>
        /// The marker ReadFromBinary looks for; its leading tab has value 9, the length of
        /// "Versioned".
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

        public MercuryTemperatureKCellStandard(DefaultStandardsEnum standard, string userName, float defaultTemperature,
            float defaultEnthalpy) :
            base(standard, userName)
        {
            StandardType = MercuryStandardType.MercuryTemperatureKCell;
            DefaultTemperature = defaultTemperature;
            // User values start equal to defaults, so neither modified flag is set.
            UserTemperature = DefaultTemperature;
            DefaultEnthalpy = defaultEnthalpy;
            UserEnthalpy = DefaultEnthalpy;
        }

        /// <summary>
        /// Used when we don't have a known value.
        /// </summary>
        public MercuryTemperatureKCellStandard(DefaultStandardsEnum standard, string userName, float defaultTemperature, bool isCurie = false) :
          base(standard, userName)
        {
            StandardType = MercuryStandardType.MercuryTemperatureKCell;
            DefaultTemperature = defaultTemperature;
            // NaN stands for no known enthalpy; see HasUserModifiedEnthalpy.
            DefaultEnthalpy = float.NaN;
            UserTemperature = DefaultTemperature;
            UserEnthalpy = DefaultEnthalpy;
            IsCurie = isCurie;
        }

        public MercuryTemperatureKCellStandard()
        {
        }

        /// <summary>
        ///  Inherited method used to write this MercuryTemperatureKCellStandard to a binary file.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            // Get or create an EntityId for writing this specific object.
            var entityId = writer.GetNextEntityId(entityIdToUse);

            // Write values to the file.
            base.Write(writer, context, entityId);

            writer.WriteLegacyFormatOnly("Versioned");
            // Version 2 tells ReadFromBinary to expect IsCurie after the two floats; the order
            // here must match its reads.
            writer.WriteLegacyFormatOnly(2);
            writer.WriteField(entityId, Fields.UserTemperature, UserTemperature, TargetFormatFlags.TriFile);
            writer.WriteField(entityId, Fields.UserEnthalpy, UserEnthalpy, TargetFormatFlags.TriFile);
            writer.WriteField(entityId, Fields.IsCurie, IsCurie, TargetFormatFlags.TriFile);

            return entityId;
        }

        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            // Data without the marker is treated as version 1, meaning no Curie flag follows.
            int version = 1;
            base.ReadFromBinary(reader, instrumentVersion);
            // Saved so bytes consumed by the probe can be given back.
            var baseStreamPosition = reader.BaseStream.Position;

            try // Needed to handle automation sequence files.
            {
                if (reader.ReadBytes(VersionedStringBytes.Length).SequenceEqual(VersionedStringBytes))
                {
                    version = reader.ReadInt32();
                }
                else
                {
                    // No marker: rewind so the floats below follow the base data directly.
                    reader.BaseStream.Position = baseStreamPosition;
                }
            }
            catch (System.Exception)
            {
                // Added for safe parsing of wrong time machine files.
                //   It has the Version string but not the version. We want to make sure that it doesnt change the read position (BUG : 23671)
                reader.BaseStream.Position = baseStreamPosition;
            }

            UserTemperature = reader.ReadSingle();
            UserEnthalpy = reader.ReadSingle();
            // Defaults first copy the read values, which is what Custom or unknown standards keep.
            // Known standards then take defaults from DefaultTempCal. For Silver that sets the
            // default enthalpy to NaN, so a changed enthalpy is not reported.
            DefaultEnthalpy = UserEnthalpy;
            DefaultTemperature = UserTemperature;

            if (Standard != DefaultStandardsEnum.Custom)
            {
                var def = DefaultTempCal.FirstOrDefault(x => x.Standard == Standard);
                if (def != null)
                {
                    DefaultTemperature = def.DefaultTemperature;
                    DefaultEnthalpy = def.DefaultEnthalpy;
                }
            }

            // Reset first so a version 1 read never keeps a Curie flag from earlier state.
            IsCurie = false;
            if (version > 1)
            {
                IsCurie = reader.ReadBoolean();
            }
        }

        public override object Clone()
        {
            lock (Key)
            {
                var result = new MercuryTemperatureKCellStandard();
                result.CopyFrom(this);
                return result;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // Base fields are copied before the type check, so a wrong type fails after base
                // copying has run.
                base.CopyFrom(o);
                CheckParameter.ForNull(o);
                var m = o as MercuryTemperatureKCellStandard;
                CheckParameter.ForAsFailure(m);

                DefaultTemperature = m.DefaultTemperature;
                DefaultEnthalpy = m.DefaultEnthalpy;
                UserTemperature = m.UserTemperature;
                UserEnthalpy = m.UserEnthalpy;
                IsCurie = m.IsCurie;
            }
        }
    }
}
