using System;
using System.Collections.Generic;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Produces the scalars and scalar name replacements for the AresG2 geometries that must not be printed. The 
    /// default must-not-print behavior for geometries is to suppress printing of scalars that represent details not shown to
    /// the user on the setup page. For some geometries -- such as the Aluminum Parallel Plate -- this logic 
    /// is turned on its head. That is, a scalar is not printed if it does not represent a detail shown to the user
    /// on the setup page. This class is a utility class that applies this inverted convention.
    /// </summary>
    internal class AresG3GeometryPrintHelper : GeometryPrintHelper
    {
        /// <summary>
        /// Returns the scalars to not print based upon the specified geometry
        /// type, with the specified constants being used to suppress particular scalars.
        /// </summary>
        /// <param name="showConstants"></param>
        /// <param name="geometryType"></param>
        /// <returns></returns>
        public override List<Guid> GetScalarsMustNotPrint(IGeometryConstantsShow showConstants, GeometryType geometryType)
        {
            // The base list comes first so the AresG2-specific suppressions are added to it rather
            // than replacing it.
            List<Guid> toReturn = base.GetScalarsMustNotPrint(showConstants, geometryType);
            // Each AddMustNotPrint call suppresses its scalar according to the matching show flag,
            // so the thermal-comp and stress-factor settings print only when the constants page
            // shows them.
            AddMustNotPrint(RheologyScalarIds.GeometryThermalCompMode, showConstants.ShowGeometryThermalCompMode, toReturn);
            AddMustNotPrint(RheologyScalarIds.GeometryLinearStressConstantFactor, showConstants.ShowStressConstantFactor, toReturn);
            // Handle the orientation angle
            if (showConstants is IGeometryConstantsShowAresG3)
            {
                // Only AresG2 show constants carry an orientation-angle flag, so the cast is
                // guarded by the type test above.
                AddMustNotPrint(RheologyScalarIds.GeometryOrientationAngle, ((IGeometryConstantsShowAresG3)showConstants).ShowOrientationAngle, toReturn);
            }
            else
            {
                // Show constants without an AresG2 flag never print the orientation angle.
                toReturn.Add(RheologyScalarIds.GeometryOrientationAngle);
            }

            return toReturn;
        }

        /// <summary>
        /// Return the name repacements to use for the this type of geometry.
        /// </summary>
        public override List<ScalarNameReplacement> ScalarNameReplacements 
        {
            get
            {
                List<ScalarNameReplacement> toReturn = base.ScalarNameReplacements;
                // The thermal compensation mode prints under the "move stage to maintain starting
                // gap" wording instead of its scalar name.
                toReturn.Add(new ScalarNameReplacement(RheologyScalarIds.GeometryThermalCompMode, Resources.MoveStageToMaintainStartingGap));
                return toReturn;
            }
        }
    }
}
