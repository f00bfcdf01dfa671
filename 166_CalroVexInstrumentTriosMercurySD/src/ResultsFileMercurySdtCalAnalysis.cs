/*
 * Results file for a Mercury SDT calibration analysis. The constructor tags each instance as
 * MercurySDT, and ObjectTypeId supplies its own type id. Both clone methods build a fresh instance
 * and copy state into it while holding the lock on Key, so the copy cannot overlap other code that
 * locks Key.
 */
namespace CalroVex.InstrumentTriosMercurySDT {
   using System;
   using System.Collections.Generic;

   using CalroVex.CommonComponents.General;
   using CalroVex.CommonComponents.ResultsHandler;
   using CalroVex.Mercury.General;

   ///<summary>
   ///  Mercury-SDT Calibration Analysis Results File.
   ///</summary>
   public class ResultsFileMercurySdtCalAnalysis : ResultsFileMercuryCalAnalysis {

      #region Constructors

      /// <summary>
      /// Initializes a new instance of the ResultsFileMercurySdtCalAnalysis class.
      /// </summary>
      public ResultsFileMercurySdtCalAnalysis() {
         InstrumentType = CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.MercurySDT;
      }

      #endregion Constructors

      #region Other Protected Methods

      protected override Int16 ObjectTypeId {
         get { return (Int16)ThermalCommon.ObjectTypeIds.ResultsFileMercurySdtCalAnalysis; }
      }
      #endregion Other Protected Methods

      public bool InvalidDeltaTSignal;

      /// <summary>
      /// Creates a copy of this object.
      /// </summary>
      /// <returns>A clone of this object.</returns>
      public override object Clone() {
         lock (Key) {
            // Creating this derived type, rather than the base, keeps the clone's SDT object type
            // id.
            ResultsFileMercurySdtCalAnalysis obj = new ResultsFileMercurySdtCalAnalysis();
            obj.CopyFrom(this);
            return obj;
         }
      }

      public override object CloneSelectedZones(List<int> zoneIndices) {
         lock (Key) {
            ResultsFileMercurySdtCalAnalysis obj = new ResultsFileMercurySdtCalAnalysis();
            // Only the zones listed in zoneIndices are copied from this object into the new one.
            obj.CopyFromSelectedZones(this, zoneIndices);
            return obj;
         }
      }
   }

}
