/*
 * Gives fixed Guid keys for common limit rules, such as value ranges, time and temperature, along
 * with one numeric ceiling. Every member is static readonly, so each key is set once when the type
 * initializes and is shared by all code that refers to it. The comment above each key gives the
 * range or quantity it stands for.
 */
using System;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.CommonComponents.General;
using System.Diagnostics.CodeAnalysis;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Instances hold no state, so the public constructor has no use beyond creating an empty
    /// object; callers use the static fields directly.
    /// </summary>
    public sealed class GeneralLimitID
    {
        public GeneralLimitID()
        {
            // nothing to do here.
        }

        // Common ids here.

        // System temperature.
        public readonly static Guid Temperature = new Guid("C452CED7-8C55-4b04-9691-DA303A9C04E2 ");
        
        // Use specified temperature.
        public readonly static Guid UserTemperature = new Guid("89C906C1-E373-425B-AD7E-733176F7041E");

        // System Time.
        public readonly static Guid Time = new Guid("E224AC8C-54A8-4799-83F6-E65E9DD4A759");

        // Points per Zone.
        public readonly static Guid PPZ = new Guid("051072F6-F3A5-4234-AE4F-361CA7E0AEFC");

        // Points Per decade.
        public readonly static Guid PointsPerDecade = new Guid("5BCF0F99-C815-4e33-AE3F-6918C02482A0");

        // Positive value.
        public readonly static Guid PositiveValue = new Guid("C44BDCC4-EEEC-4565-9094-76C0808E299F");

        // Sample rate.
        public readonly static Guid SamplesPerSecondDefault = new Guid("D6659E3D-AEAB-49CC-820C-90C06D2D6591");
        /// <summary>
        /// This key sits under the same sample-rate heading as SamplesPerSecondDefault but is a
        /// separate key.
        /// </summary>
        public readonly static Guid SecondsPerSampleDefault = new Guid("45D23D09-AEB4-46E8-B615-69B2716114D9");

        //------------------------

        // Zero or positive integer value.
        [SuppressMessage("Microsoft.Design", "CA1700:DoNotNameEnumValuesReserved")]
        public readonly static Guid ZeroOrPositiveValue = new Guid("8E50405E-973B-4b70-9EB7-C7C65959984F");

        // >= 2 (Integer)
        public readonly static Guid GreaterThanOrEqualToTwo = new Guid("D0FFBADC-52FB-44b1-9A6B-42B6F1E14560");

        // >= 1 (Integer)
        public readonly static Guid GreaterThanOrEqualToOne = new Guid("EACBC311-3254-4D0B-ABCE-003E99B67E17");

        //Temperature rate.
        public readonly static Guid TemperatureRate = new Guid("197D830A-2295-431b-877A-58C215AD11EE");

        // 0 - 2*PI
        public readonly static Guid ZeroTwoPi = new Guid("D7FE389A-FA0E-4A1B-9742-69D32C5E6FAB");
        // .0001 - 1E10
        public readonly static Guid PositiveFiniteValue = new Guid("7F1B9833-D368-4C01-93D2-12B16D7BF5DE");

        // 0 - 100.
        public readonly static Guid ZeroToOneHundred = new Guid("051422C7-4C07-440C-8384-727CAC3AB46D");

        public readonly static Guid OneToOneHundredTwenty = new Guid("5D3D617E-3D7A-4C6E-B6E8-EDE75160E9D6");


        // 0 - 10.
        public readonly static Guid ZeroToTen = new Guid("7F021E11-50FF-43D3-BFCD-8263553998AF");

        // 1 - oo
        public readonly static Guid OneToMaxInt32 = new Guid("E01127B2-70E0-4FE1-97DD-843FF34D9B2E");
        /// <summary>
        /// Unlike OneToMaxInt32 just above it, this key has no range comment of its own.
        /// </summary>
        public readonly static Guid ZeroToMaxInt32 = new Guid("76B430AE-6A00-4BE4-9675-6520AF02D2DB");
        
        /// <summary>
        /// 2E9 is below Int32.MaxValue (2,147,483,647), so converting this value to int does not
        /// overflow.
        /// </summary>
        public readonly static double MaxIntLimitDouble = 2E9;
    }
}
