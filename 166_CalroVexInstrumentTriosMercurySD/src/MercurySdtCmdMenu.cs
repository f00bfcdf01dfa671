/*
 * Holds the string constants that identify the Mercury SDT add-in's menu commands; the class has
 * no state or behavior of its own.
 */
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.ApplicationSupport;

namespace CalroVex.InstrumentTriosMercurySDT
{
    public class MercurySdtCmdMenu
    {
        #region Menu Item Constants

        /// <important>
        /// These MUST be unique to each model add-in. 
        /// </important>
        public const string StopAndGo = "HeatCapCal";
        /// <summary>
        /// Unlike StopAndGo, whose value is HeatCapCal, each of the following constants has a value
        /// equal to its own name.
        /// </summary>
        public const string StopAfterRun = "StopAfterRun";
        public const string StopAndContinueNext = "StopAndContinueNext";

        public const string FurnaceAction = "FurnaceAction";
        #endregion
    }

}
