/*
 * Holds a zone manipulator's saved settings: the base definition's variables, axis and zones, plus
 * two cursor x positions.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;

namespace Trios.Analysis
{
   public class CurveManipulatorZoneDefinition : CurveManipulatorDefinition
   {
      public CurveManipulatorZoneDefinition(
         Guid xVariableId,
         int xAxisIndex,
         IEnumerable<ManipulatorVariableSettings> ySettings,
         IEnumerable<Guid> originalZoneIds, 
         IEnumerable<Guid> adjustedZoneIds,
         CurveManipulationType manipulationType)
         : base(xVariableId,
         xAxisIndex,
         ySettings,
                originalZoneIds,
         adjustedZoneIds,
         manipulationType)
      {
      }

      /// <summary>
      /// Both positions are in base units; ShiftCursorXPosition holds the rotate cursor's position,
      /// restored at cursor index 0.
      /// </summary>
      public double AnchorCursorXPosition { get; set; }

      public double ShiftCursorXPosition { get; set; }
   }
}
