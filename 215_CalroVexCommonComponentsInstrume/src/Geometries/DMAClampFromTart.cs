/*
 * Moves DMA clamp settings between the instrument's tart database and a DMAClampGeometry.
 * CreateFromTart builds the geometry, loads its dimension array and reads scalar entries. Mass,
 * compliance and reference displacement are divided by 1000 on reading, and HandleClampGap
 * multiplies mass and compliance by 1000 before pushing them back. Each push waits for its
 * transmission before the next one starts. Compliance maps to the film field for film or fiber
 * clamps and to the clamp field otherwise, in both directions.
 */
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
   public class DMAClampFromTart
   {
      //This function sets basic DMA Clamp info. The rest of the info must be obtained by subsequent read of specific clamp
      public static DMAClampGeometry CreateFromTart(ISuperTartDB superTart, GeometryType geomType)
      {
         // The factory is always asked for the AresG2DMAClampTGAA type; the caller's geomType is
         // applied only through the helper on the next line.
         DMAClampGeometry dmaClamp=new GeometryAresG2Factory().Create(GeometryType.AresG2DMAClampTGAA,InstrumentType.DMARSA) as DMAClampGeometry;

         DMAClampHelpers.SetSimpleStepType(dmaClamp, geomType);

         float [] clampDims=superTart.GetObject(TocDef.TOC_CLAMPDIM) as float[];
          dmaClamp.FromArray(clampDims);

         // Dividing by 0.001 multiplies by 1000, so a stored 0.002 becomes 2.
         dmaClamp.GapTemperatureCompensation = superTart.TartDic[TocDef.TOC_GAP_TEMP_COMPENSATION].GetDouble() / 0.001;
         dmaClamp.PoissonsRatio = superTart.TartDic[TocDef.TOC_DMACLAMP_POIS_RATIO].GetDouble();
         dmaClamp.Mass = superTart.TartDic[TocDef.TOC_DMACLAMP_MASS].GetDouble() / 1000;

         //compliance
         if (IsFilmFiber(dmaClamp))
            dmaClamp.FilmCompliance =superTart.TartDic[TocDef.TOC_DMACLAMP_COMPLIANCE].GetDouble()/1000;
         else
            dmaClamp.ClampCompliance = superTart.TartDic[TocDef.TOC_DMACLAMP_COMPLIANCE].GetDouble()/1000;

         dmaClamp.ClampRefDisplacement = superTart.TartDic[TocDef.TOC_DMACAL_REF_DISPLACEMENT].GetDouble()/1000;

         dmaClamp.PreloadDir = (superTart.TartDic[TocDef.TOC_DMACLAMP_MOTOR_MODE] as TartValue).GetInt() == 1 ? Preload.Tension : Preload.Compression;

        return dmaClamp;
      }

      #region write to tart
      public static void HandleClampGap(ITartInstrument tartInstr, IDmaClamp dmaClamp)
      {
         ISuperTartDB  superTart = tartInstr.SuperTart;
          
         // protective shortcut
         if (tartInstr.IsRunning)
            return;

         double mass = dmaClamp.Mass * 1000;
         pushFloat(superTart, TocDef.TOC_DMACLAMP_MASS, mass);
         pushFloat(superTart, TocDef.TOC_CURRENTLY_USED_GEOM_MASS, mass);
         
         //compliance in nm/N
         double comply = 1000 * (IsFilmFiber(dmaClamp)? dmaClamp.FilmCompliance: dmaClamp.ClampCompliance);
         pushFloat(superTart, TocDef.TOC_DMACLAMP_COMPLIANCE, comply);
         pushFloat(superTart, TocDef.TOC_CURRENT_GEOM_COMPLIANCE, comply);

         int vPreloadDir = dmaClamp.PreloadDir == Preload.Tension ? 1 : 0;
         pushInt(superTart, TocDef.TOC_DMACLAMP_MOTOR_MODE, vPreloadDir);

         // digital logic motor direction
         int vFDirDL = dmaClamp.PreloadDir == Preload.Compression ? -1 : 1;
         pushInt(superTart, TocDef.TOC_DMACLAMP_MOTOR_POLARITY, vFDirDL);

         MotorDirectionOverride fdirA = dmaClamp.ClampMotorDirection;
         var fdir = DMAClampHelpers.GapDirection(dmaClamp);
         // from manual :  Specifies the direction the clamp actuator will move(1 = Reverse, -1 = Forward) when activated.
         int ival=fdir == -1 ? 1 : 0;
         pushInt(superTart, TocDef.TOC_DMATOOLSSET_ACT_MOVE_FORWARD, ival);    // push Actuator move reverse

         // Taring runs after mass, compliance and direction have been pushed and acknowledged.
         DMACalHelper.TareClampGap(tartInstr, dmaClamp);

         // for DMA-TGA AA we use gr warning
         int classicalGripHints=0;
         if (dmaClamp.GeomSet == SimpleStepGeomSet.DmaTga)
            classicalGripHints |= 1;  // equivalent to hex 0x1
         
         pushInt(superTart, TocDef.TOC_DMA_REQUIRED_GR_LOGIC, classicalGripHints); // (0 is normal grip)

         // The fixture command is issued last, once every value above has been sent.
         superTart.SetCmdOpRemote(OpId.RUNCMD_CLAMP_FIXTURE);
      }

      /// <summary>
      /// Returns the offset scaled up by 1000; a NaN reference displacement falls back to 0 for
      /// compression or 25 for tension, and 0.025 gives 25.
      /// </summary>
      public static double GetGapOffset(IDmaClamp dmaClamp)
      {
         if (double.IsNaN(dmaClamp.ClampRefDisplacement))
            return dmaClamp.PreloadDir == Preload.Compression ? 0 :25;     // 0 hardcoded for compr, 25 for tension
         else
            return dmaClamp.ClampRefDisplacement * 1000;
      }
      #endregion


      /// <summary>
      /// The double is narrowed to float before being stored, and the result is whatever WaitTx
      /// reports.
      /// </summary>
      private static bool pushFloat(ISuperTartDB tart, TocDef td, double d)
      {
         tart.SetObject(td, (float)d);
         tart.PushObjectToServer(td);
         return tart.WaitTx(td);
      }

      /// <summary>
      /// Unlike pushFloat, this first checks that the entry exists and returns false without
      /// writing when it does not.
      /// </summary>
      private static bool pushInt(ISuperTartDB tart, TocDef td, int ival)
      {
         if (tart.HasTocDef(td))
         {
            tart.SetObject(td, ival);
            tart.PushObjectToServer(td);
            return tart.WaitTx(td);
         }
         else
         {
            return false; // should  not  occur
         }

      }

      public static bool IsFilmFiber(IDmaClamp dmaClamp)
      {
         return dmaClamp.GeomType == SimpleStepGeomType.Film || dmaClamp.GeomType == SimpleStepGeomType.Fiber ;

      }
   }


}
