/*
 * Maps each MercuryPanTypesEnum value to a display description held in one static list, and looks
 * up in either direction by a linear search over that list. The resource strings are read once,
 * when the list initializer runs, so both lookups compare against the descriptions captured at
 * that moment. Each lookup returns the first match in list order, so GetName followed by GetEnum
 * gives back the original type only when no earlier entry shares the same description.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using Resources = CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public static class MercuryPanTypes
    {

        /// <summary>
        /// Returns null rather than throwing when the list has no entry for panType, because
        /// FirstOrDefault over a sequence of strings yields null. For example, an integer cast to
        /// the enum that no entry uses gives null, so callers that display the result must handle
        /// it.
        /// </summary>
        public static string GetName(MercuryPanTypesEnum panType)
        {
            var panTypeString =
                MercuryPanTypeList.Where(pan => pan.PanType == panType).Select(pan => pan.UserDescription)
                    .FirstOrDefault();
            return panTypeString;
        }

        /// <summary>
        /// Uses the string == operator, which is an exact, case-sensitive ordinal comparison. A
        /// name in a different language from the stored descriptions, or one that differs only in
        /// case or spacing, finds no entry.
        /// </summary>
        public static MercuryPanTypesEnum GetEnum(string localizedName)
        {
            var type = MercuryPanTypeList.Find(name => name.UserDescription == localizedName);

            // A miss falls back to None rather than Unknown, so callers cannot tell an
            // unrecognised name from the None entry itself. For example, both the None description
            // and "xyz" return MercuryPanTypesEnum.None.
            if (type != null)
            {
                return type.PanType;
            }
            return MercuryPanTypesEnum.None;
        }

        /// <summary>
        /// The field is public and mutable, so adding or removing entries at run time changes the
        /// results of both lookups. Order matters, because the earlier of two entries with the same
        /// type or description wins. Several entries use the same resource strings that
        /// StandardStrings returns for standards: Aluminum, Copper, Gold, Sapphire, None and
        /// Unknown.
        /// </summary>
        public static List<MercuryPanType> MercuryPanTypeList = new List<MercuryPanType>
        {
            new MercuryPanType(MercuryPanTypesEnum.None, Resources.None),
            new MercuryPanType(MercuryPanTypesEnum.TzeroAlum, Resources.TzeroAluminum),
            new MercuryPanType(MercuryPanTypesEnum.TzeroAlumHermetic, Resources.TzeroAluminumHermetic),
            new MercuryPanType(MercuryPanTypesEnum.TzeroAlumPinHoleHermetic, Resources.TzeroAluminumPinHoleHermetic),
            new MercuryPanType(MercuryPanTypesEnum.TzeroAlodAlumHermetic, Resources.TzeroAlodAluminumHermetic),
            new MercuryPanType(MercuryPanTypesEnum.TZeroAluminumLowMass, Resources.TZeroAluminumLowMass),
            new MercuryPanType(MercuryPanTypesEnum.Aluminum, Resources.Aluminum),
            new MercuryPanType(MercuryPanTypesEnum.AluminumHermetic, Resources.AluminumHermetic),
            new MercuryPanType(MercuryPanTypesEnum.AluminumPinHoleHermetic, Resources.AluminumPinHoleHermetic),
            new MercuryPanType(MercuryPanTypesEnum.AlodAluminumHermetic, Resources.AlodAluminumHermetic),
            new MercuryPanType(MercuryPanTypesEnum.HighVolume, Resources.HighVolume),
            new MercuryPanType(MercuryPanTypesEnum.PressureCapsule, Resources.PressureCapsule),
            new MercuryPanType(MercuryPanTypesEnum.Gold, Resources.Gold),
            new MercuryPanType(MercuryPanTypesEnum.GoldHermetic, Resources.GoldHermetic),
            new MercuryPanType(MercuryPanTypesEnum.Copper, Resources.Copper),
            new MercuryPanType(MercuryPanTypesEnum.Platinum, Resources.Platinum),
            new MercuryPanType(MercuryPanTypesEnum.Graphite, Resources.Graphite),
            new MercuryPanType(MercuryPanTypesEnum.GlassCapillary, Resources.GlassCapillary),
            new MercuryPanType(MercuryPanTypesEnum.SfiAluminum, Resources.SFIAluminum),
            new MercuryPanType(MercuryPanTypesEnum.Other, Resources.Other),
            new MercuryPanType(MercuryPanTypesEnum.Platinum110ul, Resources.Platinum110ul),
            new MercuryPanType(MercuryPanTypesEnum.Alumina90ul, Resources.Alumina90ul),
            new MercuryPanType(MercuryPanTypesEnum.Alumina40ul, Resources.Alumina40ul),
            new MercuryPanType(MercuryPanTypesEnum.Platinum100ul, Resources.Platinum100ul),
            new MercuryPanType(MercuryPanTypesEnum.Alumina100ul, Resources.Alumina100uL),
            new MercuryPanType(MercuryPanTypesEnum.Alumina250ul, Resources.Alumina250uL),
            new MercuryPanType(MercuryPanTypesEnum.Platinum50ul, Resources.Platinum50uL),
            new MercuryPanType(MercuryPanTypesEnum.Platinum40ul, Resources.Platinum40uL),
            new MercuryPanType(MercuryPanTypesEnum.PlatinumHT, Resources.PlatinumHT),
            new MercuryPanType(MercuryPanTypesEnum.SealedAluminum, Resources.SealedAluminum),
            new MercuryPanType(MercuryPanTypesEnum.Glass, Resources.Glass),
            new MercuryPanType(MercuryPanTypesEnum.MetalizedQuartz, Resources.MetalizedQuartz),
            new MercuryPanType(MercuryPanTypesEnum.HTPressureCapsule, Resources.HighPressureCapsule),
            new MercuryPanType(MercuryPanTypesEnum.Hemispherical180ul, Resources.Hemispherical180ul),
            new MercuryPanType(MercuryPanTypesEnum.Alumina80ul, Resources.Alumina80uL),
            new MercuryPanType(MercuryPanTypesEnum.Sapphire, Resources.Sapphire),
            new MercuryPanType(MercuryPanTypesEnum.SealedCopper, Resources.SealedCopper),
            new MercuryPanType(MercuryPanTypesEnum.Inert, Resources.InertPan),
            new MercuryPanType(MercuryPanTypesEnum.ClassicAluminum20mm, Resources.ClassicAluminum20mm),
            new MercuryPanType(MercuryPanTypesEnum.CyclingCapsule, Resources.CyclingCapsule),
            new MercuryPanType(MercuryPanTypesEnum.StandardCapsule, Resources.StandardCapsule),
            new MercuryPanType(MercuryPanTypesEnum.Unknown, Resources.Unknown),
        };
    }
}
