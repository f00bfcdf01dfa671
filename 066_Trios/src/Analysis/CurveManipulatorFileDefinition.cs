/*
 * Defines the stored form of a file-bound curve manipulator. Every argument is passed to the base
 * definition unchanged, and the only addition is IsFileDefinition returning true.
 * CurveManipulatorFile.Definition builds this type.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.Graph;
using CalroVex.Utils;

namespace Trios.Analysis
{
    [TypeName("MC3D_687F3D5B-0582-443F-BD97-F3AA5E91FE44")]
    public class CurveManipulatorFileDefinition : CurveManipulatorDefinition
    {
        public CurveManipulatorFileDefinition(System.Guid xVariableId, int xAxisIndex,
            IEnumerable<ManipulatorVariableSettings> ySettings, IEnumerable<System.Guid> originalZoneIds,
            IEnumerable<System.Guid> adjustedZoneIds, CurveManipulationType manipulationType)
            : base(xVariableId, xAxisIndex, ySettings, originalZoneIds, adjustedZoneIds, manipulationType)
        {
        }

        public override bool IsFileDefinition => true;
    }
}
