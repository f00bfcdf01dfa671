/*
 * Turns a DefaultStandardsEnum value into its display name. Most named members map to the resource
 * string of the same name. The three nickel-cobalt alloy members, and any value the switch does
 * not list, return the enum's own name instead.
 */
using CalroVex.Common.LegacyTriFileFormat;
using Resources = CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    ///     Static class for getting the localized names for DefaultStandardsEnum
    /// </summary>
    public static class StandardStrings
    {
        /// <summary>
        ///     Gets the localized string for the standard.
        /// </summary>
        /// <param name="standard">The standard.</param>
        /// <returns></returns>
        public static string GetLocalizedString(DefaultStandardsEnum standard)
        {
            switch (standard)
            {
                case DefaultStandardsEnum.Adamantane:
                    return Resources.Adamantane;
                case DefaultStandardsEnum.Alumel:
                    return Resources.Alumel;
                case DefaultStandardsEnum.Aluminum:
                    return Resources.Aluminum;
                case DefaultStandardsEnum.Cobalt:
                    return Resources.Cobalt;
                case DefaultStandardsEnum.Copper:
                    return Resources.Copper;
                case DefaultStandardsEnum.Custom:
                    return Resources.Custom;
                case DefaultStandardsEnum.Cyclopentane:
                    return Resources.Cyclopentane;
                case DefaultStandardsEnum.Gold:
                    return Resources.Gold;
                case DefaultStandardsEnum.Indium:
                    return Resources.Indium;
                case DefaultStandardsEnum.Lead:
                    return Resources.Lead;
                case DefaultStandardsEnum.Mercury:
                    return Resources.Mercury;
                // These three return the identifier itself, for example "Ni37Co63". Their text is
                // therefore the same in every language and never comes from the resource file.
                case DefaultStandardsEnum.Ni37Co63:
                    return DefaultStandardsEnum.Ni37Co63.ToString();
                case DefaultStandardsEnum.Ni63Co37:
                    return DefaultStandardsEnum.Ni63Co37.ToString();
                case DefaultStandardsEnum.Ni83Co17:
                    return DefaultStandardsEnum.Ni83Co17.ToString();
                case DefaultStandardsEnum.Nickel:
                    return Resources.Nickel;
                // None and Unknown use the same resource strings as the pan list in
                // MercuryPanTypes, so "no standard" and "no pan" display identical text.
                case DefaultStandardsEnum.None:
                    return Resources.None;
                case DefaultStandardsEnum.Polystyrene:
                    return Resources.Polystyrene;
                case DefaultStandardsEnum.Sapphire:
                    return Resources.Sapphire;
                case DefaultStandardsEnum.Silver:
                    return Resources.Silver;
                case DefaultStandardsEnum.Tin:
                    return Resources.Tin;
                case DefaultStandardsEnum.Unknown:
                    return Resources.Unknown;
                case DefaultStandardsEnum.Water:
                    return Resources.Water;
                case DefaultStandardsEnum.Zinc:
                    return Resources.Zinc;
            }
            // Reached for any member with no case above and for an integer cast to the enum that
            // has no named member. In the second case ToString yields the number as text, such as
            // "42" when 42 is undefined. A member without a case shows its bare identifier,
            // unlocalized.
            return standard.ToString();
        }
    }
}
