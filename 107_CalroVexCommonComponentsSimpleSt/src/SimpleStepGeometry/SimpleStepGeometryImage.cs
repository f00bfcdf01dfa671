/*
 * Maps a clamp geometry type, together with its set, to an icon resource for display.
 */
using System.Drawing;
using CalroVex.CommonComponents.SimpleStep.Properties;

namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
  public static class SimpleStepGeometryImage
  {
    /// <summary>
    /// For Film, Compression, ThreePtBend and Fiber, the Submersion set selects the submersion
    /// variant and any other set selects the standard icon. SingleCantilever, ShearSandwich,
    /// Penetration, Manual and Cantilever ignore the set.
    /// </summary>
    public static Icon GetIcon(SimpleStepGeomType geometryType, SimpleStepGeomSet setType)
    {
      Icon image;
      switch (geometryType)
      {
        case SimpleStepGeomType.SingleCantilever:
          {
            image = Resources.SingleCantilever;   
            break;
          }

        case SimpleStepGeomType.Film:
          {
            image = setType == SimpleStepGeomSet.Submersion ? Resources.SubFilm : Resources.TensionFilm;
            break;
          }

        case SimpleStepGeomType.Compression:
          {           
            image = setType == SimpleStepGeomSet.Submersion ? Resources.SubCompression : Resources.Compression;
            break;
          }

        case SimpleStepGeomType.ShearSandwich:
          {
            image = Resources.ShearSandwich;
            break;
          }

        case SimpleStepGeomType.ThreePtBend:
          {
            image = setType == SimpleStepGeomSet.Submersion ? Resources.Sub3PointBending : Resources._3PointBending;
            break;
          }

        case SimpleStepGeomType.Fiber:
          {            
            image = setType == SimpleStepGeomSet.Submersion ? Resources.SubFiber : Resources.TensionFiber;
            break;
          }

        case SimpleStepGeomType.Penetration:
          {
            image = Resources.penetration;
            break;
          }

        case SimpleStepGeomType.Manual:
          {
            image = Resources.manualFactor;
            break;
          }

        case SimpleStepGeomType.Cantilever:
          {
            // Cantilever is drawn with the dual-cantilever icon.
            image = Resources.DualCantilever;         
            break;
          }
        // Types without their own case fall back to the same manual-factor icon that Manual uses.
        default:
          {
            image = Resources.manualFactor; 
            break;
          }
      }
      return image;
    }
  }
}
