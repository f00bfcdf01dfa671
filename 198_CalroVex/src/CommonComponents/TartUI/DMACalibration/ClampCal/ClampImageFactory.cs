/*
 * Picks the illustration bitmap shown for a clamp during calibration, with one method for mass
 * calibration and one for compliance calibration. Both methods branch on clamp.GeomType. For some
 * types they also branch on whether GeomSet is Submersion, and for DmaTens on ScrewType. Any
 * geometry type without a case drops out of the switch and gets Resources.NGDMA. The class holds
 * no state, so the methods can be called in any order.
 */
using System.Drawing;

using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal
{
    class ClampImageFactory
    {
        static internal Bitmap MassCalImage(IDmaClamp clamp)
        {
            // Only the Submersion geometry set makes this true. Cases without a ternary ignore it
            // and return the same image in either set.
            bool flag = (clamp.GeomSet == SimpleStepGeomSet.Submersion);
            switch (clamp.GeomType)
            {
                case SimpleStepGeomType.DmaSngl:
                    return DMACalResources.Dual_Cantilever_01;

                case SimpleStepGeomType.DmaTens:
                    // Submersion is checked before screw type, so a submersion film clamp gets the
                    // submersion image whatever its screw. Otherwise only
                    // FilmClampScrewType.Single selects the single image, and every other screw
                    // value selects the dual one.
                    return flag ? DMACalResources.Submersion_Film_Mass_Cal :
                                   clamp.ScrewType == FilmClampScrewType.Single ? DMACalResources.FilmTension_1_single :
                                                                     DMACalResources.FilmTension_1_dual;
                case SimpleStepGeomType.DmaComp:
                    return flag ? DMACalResources.Submersion_Compression_Mass_Cal :
                                  DMACalResources.Compression_01;

                case SimpleStepGeomType.DmaShr1:
                    return DMACalResources.Shear_Sandwich_01;

                case SimpleStepGeomType.Dma3Pb:
                    return flag ? DMACalResources.Submersion_3_Point_Bend_01 :
                                   DMACalResources._3_Point_Bend_Std_01;
                case SimpleStepGeomType.DmaFbr:
                    // In submersion, DmaFbr reuses the same submersion film image as DmaTens.
                    return flag ? DMACalResources.Submersion_Film_Mass_Cal : 
                                   DMACalResources.Special_Fiber_Tension_01;
                case SimpleStepGeomType.DmaCant:
                    return DMACalResources.Dual_Cantilever_01;
                case SimpleStepGeomType.DmaPene:
                    return DMACalResources.Penetration_Clamp_05;                   
                default:
                    break;
            }
            // Reached through the default branch. For example, DmaShr1 has a case here but none in
            // ComplianceCalImage, so there it falls through to NGDMA.
            return Resources.NGDMA;
        }
        static internal Bitmap ComplianceCalImage(IDmaClamp clamp)
        {
            bool flag = (clamp.GeomSet == SimpleStepGeomSet.Submersion);
            switch (clamp.GeomType)
            {
                case SimpleStepGeomType.DmaSngl:
                    return DMACalResources.Dual_Cantilever_03;

                case SimpleStepGeomType.DmaTens:
                    return flag ? DMACalResources.Submersion_Film_Compliance_Cal :
                                  clamp.ScrewType == FilmClampScrewType.Single ? DMACalResources.FilmTension_2_single :
                                                                DMACalResources.FilmTension_2_dual;
                case SimpleStepGeomType.DmaFbr:
                    // Unlike the mass image, this case does not consult the submersion flag.
                    return DMACalResources.Special_Fiber_Tension_02;

                case SimpleStepGeomType.DmaComp:
                    return flag ? DMACalResources.Submersion_Compression_Compliance_Cal :
                                  DMACalResources.Compression_02;

                case SimpleStepGeomType.Dma3Pb:
                    return flag ? DMACalResources.Submersion_3_Point_Bend_Compliance_Cal :
                                   DMACalResources._3_Point_Bend_Std_03;

                case SimpleStepGeomType.DmaCant:
                    return DMACalResources.Single_Cantilever_01;
                case SimpleStepGeomType.DmaPene:
                    return DMACalResources.Penetration_Clamp_03;
                default:
                    break;
            }
            return Resources.NGDMA;
        }

    }
}
