/*
 * Builds the AR list of geometry scalar ids kept off printouts: it starts from the base helper's
 * list and passes each extra scalar, with its show flag, to AddMustNotPrint.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
   using System;
   using System.Collections.Generic;
   using ResultsHandler.InstrumentGeneral;
   using RheologyGeneral;
   using RheologyGeneral.Geometries;
   using CalroVex.CommonComponents.General;

   internal class ArGeometryPrintHelper : GeometryPrintHelper
   {
      public override List<Guid> GetScalarsMustNotPrint (IGeometryConstantsShow showConstants, GeometryType geometryType)
      {
         List<Guid> notToPrint = base.GetScalarsMustNotPrint (showConstants, geometryType);
         AddMustNotPrint (RheologyScalarIds.GapTemperatureCompensationEnabled, showConstants.ShowGeometryThermalCompMode, notToPrint);
         AddMustNotPrint (RheologyScalarIds.SerialNumber, showConstants.ShowSerialNumber, notToPrint);

         // Bearing friction is checked only when the object also exposes geometry scalars;
         // otherwise neither friction scalar is passed on.
         IGeometryScalars s = showConstants as IGeometryScalars;

         if (s != null)
         {
            // One stored flag, read as off when near zero, governs both friction scalars.
            bool show = !s.GetMiscellaneous (ARScalarIds.ARShowBearingFriction).IsZeroish ();
            AddMustNotPrint (ARScalarIds.BearingFriction, show, notToPrint);
            AddMustNotPrint (ARScalarIds.BearingFrictionCorrection, show, notToPrint);
         }

         return notToPrint;
      }
   }
}
