using System.Collections.Generic;
using System.Linq;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryTypesTga
{
    public static class TgaPanTypes
    {
        /// <summary>
        /// The main list of pan types for TGA.
        /// </summary>
        public static List<MercuryPanType> TgaPanTypeList = new List<MercuryPanType>()
        {
        };

        /// <summary>
        /// Return the user string for a pan type.
        /// </summary>
        /// <param name="panType"></param>
        /// <returns></returns>
        public static string GetName(MercuryPanTypesEnum panType)
        {
            // The list is empty as declared, so this returns null for every pan type until entries
            // are added to it.
            return TgaPanTypeList.Where<MercuryPanType>((pan) => { return pan.PanType == panType; })
                .Select((pan) => { return pan.UserDescription; })
                .FirstOrDefault();
        }
    }
}
