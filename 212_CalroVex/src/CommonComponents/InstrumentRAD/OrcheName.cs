/*
 * Maps variable ids to the short column names used in Orche files, through one shared instance
 * built once when the type is first used. The private constructor takes the rows from build in
 * table order and adds each id with its name. The integer code in each row stays inside the struct
 * and is not stored in the dictionary. Several ids share a name (both Force ids map to "Force",
 * and both Displacement ids map to "Displacement"), so the map only works from id to name: a name
 * does not identify a single id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentRAD
{
    /// <summary>
    /// Dictionary of names from Orche.xys and .xyt files keyed by the variable id.
    /// </summary>
    public class OrcheName : Dictionary<Guid, String>
    {
        /// <summary>
        /// One table row: the variable id, an integer code, and the name to emit. Only id and
        /// OrcheName are read outside the struct.
        /// </summary>
        struct triosOrche
        {
            internal readonly Guid id;
            int dt;
            public readonly string OrcheName;
            /// <summary>
            /// The name is marked not localizable, so tools keep it as literal text.
            /// </summary>
            public triosOrche(Guid id, int dt, [Localizable(false)] string orcheName)
            {
                this.id = id;
                this.dt = dt;
                this.OrcheName = orcheName;
            }
        }
        /// <summary>
        /// Ids for variables not defined in VariableConstants, so the table can refer to them. C#
        /// runs static initializers in textual order, so these must stay above instance; if
        /// instance came first, build would see Guid.Empty for each of them, and the second Add of
        /// Guid.Empty would throw.
        /// </summary>
        public static Guid OscForce = new Guid(" 01676A4D-0959-4fe3-8613-EB5F44BF9339");
        public static Guid DynDispStrainCmdData = new Guid(" e9a490ee-74ca-4f96-9f76-a141611fdf25");
        public static Guid OscAxialDisp = new Guid(" BC4C41C1-0A12-4601-B2AF-BCF9A50307C4");
        public static Guid TransForceMagData = new Guid(" a3cc3ee2-09fd-4d25-bac8-eeed1ce76449");
        public static Guid TransDispMagData = new Guid(" 00df1759-df13-4e86-aad9-d4af3f6448a2");
        public static Guid AresG2TransducerRange = new Guid(" 21AA125A-6507-43c0-A1E7-1B13DE2A64AF");
        public static Guid TransDispRateData = new Guid(" 590f45fb-2804-4348-9344-bf951c83b67b");

        /// <summary>
        /// Created during type initialization. If build yields a repeated id, Add throws, type
        /// initialization fails, and every later use of Instance fails as well.
        /// </summary>
        private static readonly OrcheName instance = new OrcheName();

        public static OrcheName Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Private, so Instance is the only way to reach the table.
        /// </summary>
        private OrcheName()
        {
            triosOrche[] orcheArray = build();

            // Add throws on a duplicate key, so every id in the table must be distinct. Names and
            // codes may repeat.
            foreach (triosOrche entry in orcheArray) Add(entry.id, entry.OrcheName);
        }

        private triosOrche[] build()
        {
            // The codes are neither unique nor sorted: 26 and 69 each appear twice, and 21 comes
            // before 20. Only the ids act as keys.
            return new[] {
                new triosOrche(VariableConstants.GPrime,  1, "G'"),
                new triosOrche(VariableConstants.GDoublePrime,  2, "G\""),
                new triosOrche(VariableConstants.GStar,  3, "G*"),
                new triosOrche(VariableConstants.EtaStar,  4, "Eta*"),
                new triosOrche(VariableConstants.OscillatoryTorque,  5, "Torque"),
                new triosOrche(VariableConstants.TanDelta,  6, "tan_delta"),
                new triosOrche(VariableConstants.EtaPrime,  7, "Eta'"),
                new triosOrche(VariableConstants.EtaDoublePrime,  8, "Eta\""),
                new triosOrche(VariableConstants.JPrime,  9, "J'"),
                new triosOrche(VariableConstants.JDoublePrime, 10, "J\""),
                new triosOrche(VariableConstants.TimeSeconds, 11, "time"),
                new triosOrche(VariableConstants.AngularFrequency, 12, "Freq"),
                new triosOrche(VariableConstants.Temperature, 13, "Temp"),
                new triosOrche(VariableConstants.OscillatoryStrain, 14, "Strain"),
                new triosOrche(VariableConstants.CalculateAlpha, 15, "Alpha"),
                new triosOrche(VariableConstants.TimeHoursMinutesSeconds, 16, "ClockTime"),
                new triosOrche(VariableConstants.DeltaLength, 17, "DeltaL"),
                new triosOrche(VariableConstants.OscillatoryStress, 18, "Stress"), // NOT SHEAR STRESS OSCILLATORY
                new triosOrche(VariableConstants.Delta, 19, "PhaseAngle"),
                new triosOrche(VariableConstants.OscillatoryStrainCommanded, 21, "CMD_Strain"),
                new triosOrche(VariableConstants.ExtensionalOscillatoryStress, 20, "Stress"),
                new triosOrche(VariableConstants.ShearStressCommanded, 23, "CMD_Stress"),
                new triosOrche(VariableConstants.Displacement, 24, "theta"),
                new triosOrche(OscAxialDisp, 26, "Displacement"), // spelled out
                new triosOrche(TransDispMagData, 26, "Displacement"), // spelled out
                new triosOrche(VariableConstants.Gap, 27, "Gap"),
                new triosOrche(VariableConstants.ShearStress, 33, "stress(t)"), //shear Stress transient SHEAR
                new triosOrche(VariableConstants.NormalStressCoefficient, 34, "N1"),
                new triosOrche(VariableConstants.NormalForce, 35, "NormalForce"),
                new triosOrche(VariableConstants.Viscosity, 36, "Eta"), // not transient but rotational
                new triosOrche(VariableConstants.Strain, 37, "Strain(t)"), // shear transient
                new triosOrche(VariableConstants.RecoverableStrain, 40, "Rec_Strain"),
                new triosOrche(VariableConstants.ShearRate, 44, "Rate"),
                new triosOrche(VariableConstants.RecoverableCompliance, 46, "J(t)"),
                new triosOrche(VariableConstants.EPrime, 65, "E'"),
                new triosOrche(VariableConstants.EDoublePrime, 66, "E\""),
                new triosOrche(VariableConstants.EStar, 67, "E*"),
                new triosOrche(OscForce, 69, "Force"), // spelled out
                new triosOrche(TransForceMagData, 69, "Force"), // spelled out
                new triosOrche(VariableConstants.DPrime, 72, "D'"),
                new triosOrche(VariableConstants.DDoublePrime, 73, "D\""),
                new triosOrche(VariableConstants.ExtensionalOscillatoryStrain, 74, "strain"),
                new triosOrche(DynDispStrainCmdData, 75, "CMD_Strain"), // spelled out
                new triosOrche(RheologyVariableConstants.ControlAxialForce, 76, "PreTension"),
                new triosOrche(VariableConstants.ExtensionalStrain, 77, "strain(t)"), //transient but tensile
                new triosOrche(VariableConstants.HenckyStrain, 79, "HenckyStrn"),
                new triosOrche(VariableConstants.Modulus, 98, "G(t)"),
                new triosOrche(VariableConstants.ExtensionalModulus, 99, "E(t)"),
                new triosOrche(VariableConstants.ExtensionalStress, 102, "stress(t)"), // transient and tensile
                new triosOrche(AresG2TransducerRange, 156, "Transducer")
            };
        }
    }
}
